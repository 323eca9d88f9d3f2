/*
 * Shows the venue's open tables as rows built in code inside StolyStack and runs the per-table
 * actions (detail, PresaditZ, RozdelitZ, part payment, payment) through IApiService.
 * viewModel.ListRestauraceStoly is the local copy of the server's StulAktualni records. stulSync
 * and deleteStul merge API results and push messages into it, and refreshRestauraceStolyFiltered
 * narrows it to the chosen section and rebuilds the rows. viewModel.PendingOpType holds a two-step
 * operation: a table is first opened on the server and recorded as the source, then the next table
 * tap or NewTable finishes it through ProcessPresaditZ. Push messages arrive through
 * PushMessageReceived, which also reloads sections and checks lock validity after a server
 * authorization.
 */
using System;
using System.Threading.Tasks;
using MelriVan.Common;
using MelriVan.Models;
using MelriVan.Models.Api;
using MelriVan.Models.Core;
using MelriVan.Models.Pokladna;
using MelriVan.Models.Network;
using static MelriVan.Models.Network.Contracts.JXGPokladna;
using MelriVan.Pages.TableDetail;
using MelriVan.Pages.NewTable;
using MelriVan.Pages.TablesOverview;
using MelriVan.Services;
using MelriVan.Services.Interface;
using MelriVan.ViewModels;
using MelriVan.Models.Network.Messages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.UI.Views;
using MelriVan.Pages.OrderHistoryPickItem;
using Xamarin.CommunityToolkit.Extensions;
using MelriVan.Pages.Payment;

namespace MelriVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TablesOverview : ContentPage
    {
        /// <summary>
        /// Resolved once in the constructor. Alerts are awaited in the flows here, but not inside
        /// the lock in PushMessageReceived.
        /// </summary>
        private IToast _toastService { get; }
        /// <summary>
        /// Every server call on this page goes through this service: create, open, cancel order,
        /// PresaditRozdelit, and payment start and cancel.
        /// </summary>
        private IApiService _apiService { get; }

        /// <summary>
        /// OnAppearing reads this so that the first section is activated only on the first
        /// appearance. Coming back from the detail, picker or payment pages keeps the section the
        /// user picked.
        /// </summary>
        private bool bFirstAppear = true;
        /// <summary>
        /// Also the page's BindingContext. It holds the table list, the filtered list, the section
        /// filter and the pending operation, and every handler in this class shares that state.
        /// </summary>
        TablesOverviewViewModel viewModel;
        /// <summary>
        /// m_Lock serialises push message handling, and m_ProvozovnaLock guards merging of sections and venue
        /// tables. They are separate objects, so a section merge nested inside push handling takes
        /// both.
        /// </summary>
        object m_Lock = new object();
        /// <summary>
        /// In this class SyncProvozovna is the only taker of this lock, and it is reached only from
        /// PushMessageReceived while m_Lock is held. The two locks are therefore always taken in
        /// the order m_Lock, then m_ProvozovnaLock.
        /// </summary>
        object m_ProvozovnaLock = new object();

        /// <summary>
        /// One TableDetail page is created on the first open and then reused for every later table,
        /// refreshed through SetOnlyTableInfo instead of being rebuilt.
        /// </summary>
        TableDetail tableDeatilCached = null;
        /// <summary>
        /// Blocks re-entry in OnTableDetailInvoked while an OpenTableDeatil or OpenSplitTable call
        /// is still awaiting, so a double tap does not push two pages.
        /// </summary>
        private bool isDetailStoluOpen = false;

        public TablesOverview()
        {
            InitializeComponent();
            _toastService = DependencyService.Resolve<IToast>();
            _apiService = DependencyService.Resolve<IApiService>();

            // Both lists start empty rather than null, so that stulSync, FindIndex and the LINQ
            // filters work on a push that arrives before any data has loaded.
            BindingContext = viewModel = new TablesOverviewViewModel();
            viewModel.RestauraceStolyFiltered = new List<RestauraceStoly>();
            viewModel.ListRestauraceStoly = new List<RestauraceStoly>();

            // From here on, push messages and finished orders from the shared ClientCore can reach
            // this page at any time, including before it first appears.
            ClientCore.This.PushMessageReceived += PushMessageReceived;
            ClientCore.This.ObjednavkaDokoncenaEvent += ObjednavkaDokoncena;
        }

        /// <summary>
        /// Removes the two ClientCore subscriptions made in the constructor.
        /// </summary>
        ~TablesOverview()
        {
            ClientCore.This.PushMessageReceived -= PushMessageReceived;
            ClientCore.This.ObjednavkaDokoncenaEvent -= ObjednavkaDokoncena;
        }

        /// <summary>
        /// Only the first appearance does any work. It marks the first entry of CastiProvozovny
        /// active and copies that entry's name and colour into the header properties.
        /// AktualniCastProvozovnyId is not changed here.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (bFirstAppear == true)
            {
                bFirstAppear = false;
                viewModel.IsBusy = false;

                // refresh UI
                if (viewModel.CastiProvozovny != null && viewModel.CastiProvozovny.Count > 0)
                {
                    viewModel.CastiProvozovny[0].IsActive = true;
                    viewModel.ActiveCastProvozovnyNazev = viewModel.CastiProvozovny[0].Nazev;
                    viewModel.ActiveCastProvozovnyBgColor = viewModel.CastiProvozovny[0].Barva;
                }
            }
        }

        /// <summary>
        /// Builds the row for one table. The outer stack, plus the name, note and price labels, are
        /// stored on the RestauraceStoly itself. refreshCastiProvozovnyLines can then reuse the
        /// row, and refreshStul can change its text and colour without rebuilding it. The nesting
        /// is outer stack, then coloured row stack, then a grid with name and note in column 0 and
        /// open time and price in column 1.
        /// </summary>
        private void StulCreateUI(RestauraceStoly stul)
        {
            // BindingContext = stul is what refreshStul and deleteStul cast back to
            // RestauraceStoly to find the row that belongs to a table id.
            StackLayout stackLayout = new StackLayout()
            {
                BindingContext = stul,
                BackgroundColor = Color.AliceBlue,
                Orientation = StackOrientation.Horizontal
            };
            // This stack is Children[0] of the outer stack. refreshStul recolours it, red while
            // the table is locked and StulBackgroundColor otherwise.
            StackLayout stackRowLayout = new StackLayout()
            {
                BackgroundColor = stul.StulBackgroundColor,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // The columns are star width for name and note, 105 units for time and price, and 32
            // units that this method leaves empty.
            Grid gridLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,             
                HeightRequest = 60,
                Padding = new Thickness(5,0,0,0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = 105 },
                    new ColumnDefinition { Width = 32 }
                }
            };
            StackLayout nazevStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
            };

            // One recognizer is shared by the name area and the time and price area, so a tap on
            // either opens Table_Clicked for the captured stul, not for the tapped view.
            TapGestureRecognizer selectStul = new TapGestureRecognizer();
            selectStul.Tapped += (s, e) => {
                Table_Clicked(s, stul);
            };

            nazevStackLayout.GestureRecognizers.Add(selectStul);            

            // Kept on the table object so that refreshStul can later replace the Text when the
            // name changes.
            stul.UINazev = new Label
            {
                FontSize = 24,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                Text = stul.Stul,
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            nazevStackLayout.Children.Add(stul.UINazev);

            StackLayout stackLayoutPoznamka = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = 0,
            };

            // Kept on the table object like UINazev, so that a note change from a push can be
            // shown in place.
            stul.UIPoznamka = new Label
            {
                FontSize = 13,
                TextColor = Color.Black,
                Text = stul.Poznamka,
                Padding = 0,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            stackLayoutPoznamka.Children.Add(stul.UIPoznamka);

            nazevStackLayout.Children.Add(stackLayoutPoznamka);

            gridLayout.Children.Add(nazevStackLayout, 0, 0);

            StackLayout stackLayoutAsOpenTime = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            StackLayout stackLayoutAsOpen = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            stackLayoutAsOpen.Children.Add(new Image()
            {
                Source = "Alarm_Black_16.png",
                HeightRequest = 12,
                WidthRequest = 12,
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            });
            // The open-time label is not stored on stul, so refreshStul never updates it. The time
            // shown is the value of Otevreno when the row was built.
            stackLayoutAsOpen.Children.Add(new Label
            {
                FontSize = 13,
                TextColor = Color.Black,
                Text = stul.Otevreno.ToString(AppConstants.TimeFormat),
                HorizontalOptions = LayoutOptions.End,
            });
            stackLayoutAsOpenTime.Children.Add(stackLayoutAsOpen);

            StackLayout stackLayoutAsCost = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            stackLayoutAsCost.Children.Add(new Image()
            {
                Source = "Finance_Black_16.png",
                HeightRequest = 12,
                WidthRequest = 12,
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            // Kept on the table so that refreshStul can reformat a new amount. "C2" uses the
            // current culture's currency symbol and two decimals, so a Cena of 125.5 shows as
            // 125.50 with that culture's separators and symbol.
            stul.UICena = new Label
            {
                FontSize = 13,
                TextColor = Color.Black,
                Text = stul.Cena.ToString("C2"),
                HorizontalOptions = LayoutOptions.End,
            };
            stackLayoutAsCost.Children.Add(stul.UICena);
            stackLayoutAsOpenTime.Children.Add(stackLayoutAsCost);
            stackLayoutAsOpenTime.GestureRecognizers.Add(selectStul);
            gridLayout.Children.Add(stackLayoutAsOpenTime, 1, 0);
            stackRowLayout.Children.Add(gridLayout);
            stackLayout.Children.Add(stackRowLayout);
            // Storing the finished row here means refreshCastiProvozovnyLines builds each row at
            // most once per RestauraceStoly object.
            stul.UIStack = stackLayout;
        }

        /// <summary>
        /// Clears StolyStack and adds the rows again in filtered order. An existing row is reused.
        /// A row is built only for a table object that has none yet, such as the new objects
        /// stulSync creates after Push_Reconnect clears the list.
        /// </summary>
        private void refreshCastiProvozovnyLines()
        {
            StolyStack.Children.Clear();

            foreach (RestauraceStoly stul in viewModel.RestauraceStolyFiltered)
            {
                if (stul.UIStack == null)
                {
                    StulCreateUI(stul);
                }

                StolyStack.Children.Add(stul.UIStack);
            }
        }


        /// <summary>
        /// Filters the full list to the active section and sorts it by table name. An
        /// AktualniCastProvozovnyId of -1 keeps every table. Sorting uses string CompareTo, so
        /// names compare character by character: "A10" comes before "A2" because '1' sorts before
        /// '2'. The rows are then rebuilt.
        /// </summary>
        private void refreshRestauraceStolyFiltered()
        {
            viewModel.IsBusy = true;

            viewModel.RestauraceStolyFiltered = viewModel.ListRestauraceStoly.Where(w => w.IdProvozovny == viewModel.AktualniCastProvozovnyId || viewModel.AktualniCastProvozovnyId == -1).ToList();
            viewModel.RestauraceStolyFiltered.Sort(delegate (RestauraceStoly x, RestauraceStoly y)
            {
                return x.Stul.CompareTo(y.Stul);
            });


            refreshCastiProvozovnyLines();

            viewModel.IsBusy = false;
        }

        /// <summary>
        /// A purely local step with no server call. It makes the given table the current one and
        /// flags its list entry as locked. A null table gives false and changes nothing.
        /// </summary>
        private bool actionStulOtevritInternal(StulAktualni aktualniStul)
        {
            if (aktualniStul == null)
            {
                return false;
            }

            viewModel.StulAktualni = aktualniStul;


            // setTableColor sets only the Zamek flag. The row turns red later, when refreshStul or
            // a rebuild runs.
            setTableColor(aktualniStul.IdStul, true);
            return true;
        }

        /// <summary>
        /// Creates the table on the server. The first table in the response becomes
        /// viewModel.StulAktualni and is flagged locked in the local list. A null or failed
        /// response returns false after the busy state has been cleared, and leaves StulAktualni
        /// unchanged.
        /// </summary>
        internal async Task<bool> StulNovy(StulAktualni stulAktualni)
        {
            viewModel.IsBusy = true;
            viewModel.BusyText = "Vytváření stolu";
            var res = await _apiService.VytvoritStul(new VytvoritStulRequest { Stul = stulAktualni });
            viewModel.BusyText = null;
            viewModel.IsBusy = false;

            if (res == null || res.IsSuccess == false)
            {
                return false;
            }

            viewModel.StulAktualni = res.PrvniStul;
            setTableColor(viewModel.StulAktualni.IdStul, true);

            return true;
        }

        /// <summary>
        /// Opens an existing table on the server for an order, which takes the lock that
        /// ActionZamkyZrusit later releases. It attaches the shared layout codes and links each
        /// item to its code. The detail, PresaditZ, RozdelitZ and part payment flows all start
        /// here, and each stops when this returns false.
        /// </summary>
        private async Task<bool> actionStulOtevritInternal(int idStulAktualni)
        {
            viewModel.IsBusy = true;
            viewModel.BusyText = "Otevírání stolu";
            var res = await _apiService.OtevritStul(new OtevritStulRequest { IdStul = idStulAktualni, OpType = StulAktualniOpTypeEnum.Objednavka });
            viewModel.IsBusy = false;
            viewModel.BusyText = null;

            if (res == null || res.IsSuccess == false)
            {
                return false;
            }

            viewModel.StulAktualni = res.PrvniStul;
            // Every table returned by the open carries the current KodyRozlozeni from the client
            // properties. The loop below then needs both Kody and Polozky to be present.
            viewModel.StulAktualni.KodyRozlozeni = ClientCoreBase.This.Props.KodyRozlozeni;

            if ( viewModel.StulAktualni.Polozky != null && ClientCoreBase.This.Props.KodyRozlozeni != null && ClientCoreBase.This.Props.KodyRozlozeni.Kody != null )
            {
                foreach (StulPolozka polozky in viewModel.StulAktualni.Polozky)
                {
                    // Matched by IdKod, first hit wins. An item with IdKod 17 gets the Kody entry
                    // whose IdKod is 17, and with no match its Kod becomes null.
                    polozky.Kod = ClientCoreBase.This.Props.KodyRozlozeni.Kody.Where(w => w.IdKod == polozky.IdKod).FirstOrDefault();
                }
            }

            setTableColor(viewModel.StulAktualni.IdStul, true);

            return true;
        }

        /// <summary>
        /// Asks the server to cancel the order on the table, which releases the lock taken when the
        /// table was opened. The returned table goes through stulSync, so the row is updated, or
        /// removed when the server reports the table closed. On failure the local state is left as
        /// it was.
        /// </summary>
        private async Task<bool> ActionZamkyZrusit(int idStulAktualni)
        {
            viewModel.IsBusy = true;
            viewModel.BusyText = "Rušení objednávky";
            var res = await _apiService.ZrusitObjednavku(new ZrusitObjednavkuRequest { IdStul = idStulAktualni });
            viewModel.IsBusy = false;
            viewModel.BusyText = null;

            if (res == null || res.IsSuccess == false)
            {
                return false;
            }

            // bSkipRefresh is false, so if the table was missing locally, it is added and the rows
            // are rebuilt at once.
            stulSync(res.Objednavka.Stul, false);
            return true;
        }

        /// <summary>
        /// Finishes a pending PresaditZ or RozdelitZ. The source table comes from the state set by
        /// ChangeTableInvoked or SplitableInvoked. The target is either an existing table
        /// (idStulCil) or a table not created yet, given by idNaProvStul, kodStolu and poznamka.
        /// For example, with source 12, a tap on table 12 only shows an alert, while a tap on table
        /// 15 sends IdZeStolu 12 and IdNaStul 15.
        /// </summary>
        private async Task<bool> ProcessPresaditZ(int? idStulCil, int? idNaProvStul, string kodStolu, string poznamka, bool presaditNaNovy, List<JXIdPolozkaRequest> polozky)
        {
            int? idZeStulu = null;

            if (viewModel.PendingOpType == StulAktualniOpTypeEnum.PresaditZ)
            {
                if (idStulCil == viewModel.RestauraceStolyChangeTable.IdStul)
                {
                    await _toastService.ShowAlert("Přesazujete ze stejného stolu na stejný stůl");
                    return false;
                }
                viewModel.BusyText = "Přesazení";
                // The source id is read from the recorded table, not from viewModel.StulAktualni,
                // so it stays correct even if the UI shows something else.
                idZeStulu = viewModel.RestauraceStolyChangeTable.IdStul;
            } 
            else if(viewModel.PendingOpType == StulAktualniOpTypeEnum.RozdelitZ)
            {
                if (idStulCil == viewModel.RestauraceStolySplitTable.IdStul)
                {
                    await _toastService.ShowAlert("Rozdělujete ze stejného stolu na stejný stůl");
                    return false;
                }
                viewModel.BusyText = "Rozdělování";
                idZeStulu = viewModel.RestauraceStolySplitTable.IdStul;
            }

            viewModel.IsBusy = true;

            // Polozky is null for the whole-table calls from OnTableDetailInvoked and
            // NewTable_Clicked. SplitTable_Callback passes the picked items with their quantities.
            var request = new PresaditRozdelitRequest
            {
                IdZeStolu = (int)idZeStulu,
                IdNaStul = idStulCil,
                ProvIdNaStul = idNaProvStul,
                KodStolu = kodStolu,
                Poznamka = poznamka,
                OpType = viewModel.PendingOpType,
                Polozky = polozky
            };

            var res = await _apiService.PresaditRozdelit(request);
            viewModel.BusyText = null;
            viewModel.IsBusy = false;

            // On failure PendingOpType stays set, so the user can pick another target or cancel,
            // and cancelling releases the source lock.
            if (res == null || res.IsSuccess == false)
            {
                return false;
            }

            // The response lists every affected table. stolySync adds, updates or removes each of
            // them and then rebuilds the rows.
            stolySync(res.Stoly);

            // The pending state is cleared only after the server has accepted the operation.
            setToNormalState();
            return true;
        }

        private async void SettingsButton_Clicked(object sender, EventArgs e)
        {
            var settingMenu = new Pages.Settings.SettingsMenu();

            await Navigation.PushAsync(settingMenu);
        }
       
        private void StolyListControl_ItemTapped(object sender, ItemTappedEventArgs e)
        {

        }

        private void StolyListControl_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        /// <summary>
        /// Opens the section picker. Any result other than a ProvozovnaCastItem, such as a
        /// dismissed popup, leaves the filter unchanged. A chosen section becomes the filter id, is
        /// marked active in the list, supplies the header name and colour, and the rows are
        /// rebuilt.
        /// </summary>
        private async void CastProvozovny_OnTapped(object sender, EventArgs e)
        {
            var castSelectDialog = new CastProvozovnySelectDialog(viewModel.CastiProvozovny);

            var result = await Navigation.ShowPopupAsync(castSelectDialog);

            if (result is ProvozovnaCastItem && result != null)
            {
                viewModel.AktualniCastProvozovnyId = ((ProvozovnaCastItem)result).IdCast;

                foreach (ProvozovnaCastItem castProvozovny in viewModel.CastiProvozovny)
                {
                    // The same pass clears IsActive on the section that was active before, so only
                    // entries whose IdCast equals the new id stay active.
                    castProvozovny.IsActive = (castProvozovny.IdCast == viewModel.AktualniCastProvozovnyId);
                    if (castProvozovny.IsActive)
                    {
                        viewModel.ActiveCastProvozovnyNazev = castProvozovny.Nazev;
                        viewModel.ActiveCastProvozovnyBgColor = castProvozovny.Barva;
                    }
                }

                refreshRestauraceStolyFiltered();
            }
        }

        /// <summary>
        /// Pushes the NewTable page and waits for it to complete the TaskCompletionSource passed to
        /// it. PendingOpType decides what the result means: None creates the table and opens its
        /// detail, PresaditZ moves the source table to the new table, and RozdelitZ opens the item
        /// picker aimed at the new table.
        /// </summary>
        private async void NewTable_Clicked(object sender, EventArgs e)
        {
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();

            NewTable newTable = new NewTable(viewModel.AktualniCastProvozovnyId, viewModel.PendingOpType , taskCompletionSource);
            await Navigation.PushAsync(newTable);
            // Awaiting the task, not the push, means the code continues only once NewTable sets a
            // result. A result of false ends the flow with no server call.
            var result = await taskCompletionSource.Task;
            if (!result)
            {
                return;
            }

            if (newTable.AktualniStul != null && viewModel.PendingOpType == StulAktualniOpTypeEnum.None)
            {
                // zvolil normálně otevřít stůl
                if (!await StulNovy(newTable.AktualniStul))
                {
                    return;
                }

                // Uses the StulAktualni overload, which opens the detail without a second server
                // open, because StulNovy has already stored the created table.
                await OpenTableDeatil(viewModel.StulAktualni);
            }
            else if (newTable.NovyStul != null && viewModel.PendingOpType == StulAktualniOpTypeEnum.PresaditZ)
            {
                //presadit
                await ProcessPresaditZ(null, newTable.NovyStul.IdStul, newTable.NovyStul.Stul, newTable.NovyStul.Poznamka, true, null);
            }
            else if (newTable.NovyStul != null && viewModel.PendingOpType == StulAktualniOpTypeEnum.RozdelitZ)
            {
                //rozdelit
                await OpenSplitTable(newTable.NovyStul, OrderHistoryPickItemTypeEnum.PartMoveNewTable);
            }
        }

        /// <summary>
        /// Shows the action popup for the tapped table, with PendingOpType passed in, and
        /// dispatches on the returned TableActionEnum. A dismissal or any other result does
        /// nothing. The handlers are async void, so this method returns before their server calls
        /// finish.
        /// </summary>
        async void Table_Clicked(object sender, RestauraceStoly currentObj)
        {
            Popup tableClicked = new TableClickedSelectDialog(viewModel.PendingOpType, currentObj);

            var result = await Navigation.ShowPopupAsync(tableClicked);

            if (result != null && result is TableActionEnum)
            {
                switch ((TableActionEnum)result)
                {
                    case TableActionEnum.Detail:
                        OnTableDetailInvoked(sender, currentObj);
                        break;
                    case TableActionEnum.Presadit:
                        ChangeTableInvoked(sender, currentObj);
                        break;
                    case TableActionEnum.Rozdelit:
                        SplitableInvoked(sender, currentObj);
                        break;
                    case TableActionEnum.CastecnaPlatba:
                        PartPaymentInvoked(sender, currentObj);
                        break;
                    case TableActionEnum.Platba:
                        PaymentInvoked(sender, currentObj);
                        break;
                }
            }
        }

        /// <summary>
        /// What a detail tap means depends on PendingOpType. With None it opens the table's detail.
        /// With PresaditZ the tapped table becomes the target. With RozdelitZ it opens the item
        /// picker with the tapped table as target. A null table only shows an alert.
        /// </summary>
        private async void OnTableDetailInvoked(object sender, RestauraceStoly currentObj)
        {

            if (currentObj != null)
            {
                if (viewModel.PendingOpType == StulAktualniOpTypeEnum.None && !isDetailStoluOpen)
                {
                    // PushAsync completes once the page is shown, not when it closes. The flag
                    // therefore guards only the open and push, not the whole time the page is in
                    // use.
                    isDetailStoluOpen = true;
                    await OpenTableDeatil(currentObj);
                    isDetailStoluOpen = false;
                }
                else if (viewModel.PendingOpType == StulAktualniOpTypeEnum.PresaditZ)
                {
                    // This branch is not guarded by isDetailStoluOpen. ProcessPresaditZ itself
                    // refuses a target equal to the source.
                    await ProcessPresaditZ(currentObj.IdStul, null, null, null, false, null);
                }
                else if (viewModel.PendingOpType == StulAktualniOpTypeEnum.RozdelitZ && !isDetailStoluOpen)
                {
                    isDetailStoluOpen = true;
                    await OpenSplitTable(currentObj, OrderHistoryPickItemTypeEnum.PartMoveTable);
                    isDetailStoluOpen = false;
                }                
            }
            else
            {
                await _toastService.ShowAlert("Stůl nenalezen");
            }
        }

        /// <summary>
        /// Used for a table that StulNovy has already created and locked on the server, so only the
        /// local open is done here. The cached detail page is created on first use, otherwise
        /// refreshed, and then pushed.
        /// </summary>
        private async Task OpenTableDeatil(StulAktualni curentTable)
        {
            viewModel.IsBusy = true;
            viewModel.BusyText = "Otevírání stolu";

            if (!actionStulOtevritInternal(curentTable))
            {
                return;
            }

            if (tableDeatilCached == null)
            {
                tableDeatilCached = new TableDetail(viewModel.StulAktualni);
            }
            else
            {
                tableDeatilCached.SetOnlyTableInfo(viewModel.StulAktualni);
            }

            await Navigation.PushAsync(tableDeatilCached);

            viewModel.BusyText = null;
            viewModel.IsBusy = false;
        }

        /// <summary>
        /// Used for an existing table. actionStulOtevritInternal(int) opens it on the server first.
        /// When that fails, no page is pushed and only the busy state is reset.
        /// </summary>
        private async Task OpenTableDeatil(RestauraceStoly curentTable)
        {
            viewModel.IsBusy = true;

            if (await actionStulOtevritInternal(curentTable.IdStul.Value))
            {
                if (tableDeatilCached == null)
                {
                    tableDeatilCached = new TableDetail(viewModel.StulAktualni);
                }
                else
                {
                    tableDeatilCached.SetOnlyTableInfo(viewModel.StulAktualni);
                }

                await Navigation.PushAsync(tableDeatilCached);
            }

            viewModel.IsBusy = false;
        }

        /// <summary>
        /// Starts PresaditZ, but only when no operation is pending. The source table is opened on
        /// the server before the state changes, so a failed open leaves PendingOpType at None. The
        /// other two recorded tables are cleared, so only the PresaditZ source remains.
        /// </summary>
        private async void ChangeTableInvoked(object sender, RestauraceStoly curentTable)
        {
            if (viewModel.PendingOpType != StulAktualniOpTypeEnum.None)
            {
                return;
            }

            if (!await actionStulOtevritInternal(curentTable.IdStul.Value))
            {
                return;
            }

            viewModel.PendingOpType = StulAktualniOpTypeEnum.PresaditZ;
            viewModel.RestauraceStolyChangeTable = curentTable;
            viewModel.RestauraceStolySplitTable = null;
            viewModel.RestauraceStolyPaymentTable = null;
        }

        /// <summary>
        /// Starts RozdelitZ the same way. The server open also loads
        /// viewModel.StulAktualni.Polozky, which OpenSplitTable later passes to the picker as the
        /// source items.
        /// </summary>
        private async void SplitableInvoked(object sender, RestauraceStoly curentTable)
        {
            if (viewModel.PendingOpType != StulAktualniOpTypeEnum.None)
            {
                return;
            }

            if (!await actionStulOtevritInternal(curentTable.IdStul.Value))
            {
                return;
            }

            viewModel.PendingOpType = StulAktualniOpTypeEnum.RozdelitZ;
            viewModel.RestauraceStolySplitTable = curentTable;
            viewModel.RestauraceStolyChangeTable = null;
            viewModel.RestauraceStolyPaymentTable = null;
        }

        /// <summary>
        /// While RozdelitZ is pending, every action that replaces viewModel.StulAktualni requires
        /// PendingOpType None, so StulAktualni is still the source table opened in
        /// SplitableInvoked. Each picker instance gets its own subscriptions to the process and
        /// cancel events.
        /// </summary>
        private async Task OpenSplitTable(RestauraceStoly curentTable, OrderHistoryPickItemTypeEnum splitType)
        {
            var orderPage = new OrderHistoryPickItem(viewModel.RestauraceStolySplitTable, curentTable, viewModel.StulAktualni.Polozky, splitType);
            orderPage.OnProcessClicked += SplitTable_Callback;
            orderPage.CancelProcess += SplitTableCancel_Callback;

            await Navigation.PushAsync(orderPage);
        }

        /// <summary>
        /// Runs when the split picker confirms. The sender must be the picker's view model, and any
        /// other sender is ignored. Items with a quantity of zero are dropped: quantities 2, 0 and
        /// 1 give two request entries. A new-table target sends ToTable.IdStul as ProvIdNaStul, and
        /// an existing table sends it as IdNaStul with its IdProvStul.
        /// </summary>
        private async void SplitTable_Callback(object sender, EventArgs e)
        {
            if (sender is OrderHistoryPickItemViewModel)
            {
                var vm = (sender as OrderHistoryPickItemViewModel);

                var polozkyResponse = new List<JXIdPolozkaRequest>(vm.ToTableOrderList.Count);

                foreach (StulPolozka stulPolozka in vm.ToTableOrderList)
                {
                    if (stulPolozka.MnozstviObj != decimal.Zero)
                    {
                        polozkyResponse.Add(new JXIdPolozkaRequest()
                        {
                            idkod = stulPolozka.IdKod,
                            idpolozka = stulPolozka.IdPolozka,
                            mnozstvi = stulPolozka.MnozstviObj
                        });
                    }
                }

                // PageType tells apart a picker opened from NewTable_Clicked (PartMoveNewTable)
                // and one opened from a table tap (PartMoveTable).
                bool bNewTable = vm.PageType == OrderHistoryPickItemTypeEnum.PartMoveNewTable;

                if (bNewTable)
                {
                    await ProcessPresaditZ(null, vm.ToTable.IdStul, vm.ToTable.Stul, vm.ToTable.Poznamka, bNewTable, polozkyResponse);
                }
                else
                {
                    await ProcessPresaditZ(vm.ToTable.IdStul, vm.ToTable.IdProvStul, vm.ToTable.Stul, vm.ToTable.Poznamka, bNewTable, polozkyResponse);
                }
            }
        }

        /// <summary>
        /// Cancelling the split picker releases the source lock and returns to the normal state,
        /// through the same path as the RozdelitZ cancel handler.
        /// </summary>
        private void SplitTableCancel_Callback(object sender, EventArgs e)
        {
            CancelSplitableInvoked(null, null);
        }

        /// <summary>
        /// Sets Zamek on the first list entry with this id. A table that is not in the list is
        /// ignored, and no row is redrawn here.
        /// </summary>
        private void setTableColor(int idStul, bool bZamek)
        {
            int index = viewModel.ListRestauraceStoly.FindIndex(w => w.IdStul == idStul);

            if (index >= 0)
            {
                viewModel.ListRestauraceStoly[index].Zamek = bZamek;
            }
        }

        /// <summary>
        /// RestauraceStolyPaymentTable is not touched, because the payment callbacks still read it
        /// after their pickers close.
        /// </summary>
        private void setToNormalState()
        {
            viewModel.PendingOpType = StulAktualniOpTypeEnum.None;
            viewModel.RestauraceStolySplitTable = null;
            viewModel.RestauraceStolyChangeTable = null;
        }

        /// <summary>
        /// Releases the source table's server lock only while RozdelitZ is pending. The state is
        /// reset whether or not the server call succeeds, so a failed cancel still returns the page
        /// to None.
        /// </summary>
        private async void CancelSplitableInvoked(object sender, EventArgs e)
        {
            if (viewModel.PendingOpType == StulAktualniOpTypeEnum.RozdelitZ)
            {
                int idStul = viewModel.RestauraceStolySplitTable.IdStul.Value;

                await ActionZamkyZrusit(idStul);
            }

            setToNormalState();
        }

        /// <summary>
        /// Same as the RozdelitZ cancel, for a pending PresaditZ: the ChangeTable source lock is
        /// released first, then the state is reset.
        /// </summary>
        private async void CancelChangeTableInvoked(object sender, EventArgs e)
        {
            if (viewModel.PendingOpType == StulAktualniOpTypeEnum.PresaditZ)
            {
                int idStul = viewModel.RestauraceStolyChangeTable.IdStul.Value;

                await ActionZamkyZrusit(idStul);
            }

            setToNormalState();
        }

        /// <summary>
        /// Starts a part payment when nothing is pending. The table is opened on the server, which
        /// loads its items and takes the lock, and then the picker opens in Payment mode with the
        /// same table as source and target. PendingOpType stays None throughout this flow.
        /// </summary>
        private async void PartPaymentInvoked(object sender, RestauraceStoly curentTable)
        {
            if (viewModel.PendingOpType != StulAktualniOpTypeEnum.None)
            {
                return;
            }
            if (!await actionStulOtevritInternal(curentTable.IdStul.Value))
            {
                return;
            }

            viewModel.RestauraceStolySplitTable = null;
            viewModel.RestauraceStolyChangeTable = null;
            viewModel.RestauraceStolyPaymentTable = curentTable;

            var orderPage = new OrderHistoryPickItem(curentTable, curentTable, viewModel.StulAktualni.Polozky, OrderHistoryPickItemTypeEnum.Payment);
            orderPage.OnProcessClicked += PartPayement_Callback;
            orderPage.CancelProcess += PartPaymentCancel_Callback;

            await Navigation.PushAsync(orderPage);
        }

        /// <summary>
        /// Cancelling the item picker releases the lock that opening the table took.
        /// </summary>
        private async void PartPaymentCancel_Callback(object sender, EventArgs e)
        {
            // RestauraceStolyPaymentTable was set by PartPaymentInvoked before the picker opened.
            // PaymentInvoked is blocked only by PendingOpType, so it can overwrite that field in
            // the meantime.
            await ActionZamkyZrusit(viewModel.RestauraceStolyPaymentTable.IdStul.Value);
        }

        /// <summary>
        /// Runs when the payment picker confirms. With no picked items it shows a message and the
        /// picker stays open. Otherwise the payment starts on the server for the picked items only,
        /// without idkod. A failed start releases the lock. A successful one pushes PaymentPage,
        /// and a false result from that page cancels the payment on the server.
        /// </summary>
        private async void PartPayement_Callback(object sender, EventArgs e)
        {
            if (sender is OrderHistoryPickItemViewModel)
            {
                var vm = (sender as OrderHistoryPickItemViewModel);

                if (vm.ToTableOrderList.Count == 0)
                {
                    _toastService.Show("Žádné položky k platbě");
                    return;
                }

                var polozkyResponse = new List<JXIdPolozkaRequest>(vm.ToTableOrderList.Count - 1);

                foreach (StulPolozka stulPolozka in vm.ToTableOrderList)
                {
                    if (stulPolozka.MnozstviObj != decimal.Zero)
                    {
                        polozkyResponse.Add(new JXIdPolozkaRequest()
                        {
                            idpolozka = stulPolozka.IdPolozka,
                            mnozstvi = stulPolozka.MnozstviObj
                        });
                    }
                }

                // IdZeStolu comes from the recorded payment table, not from the view model, so a
                // picker covering other tables still pays the table it was opened for.
                var req = new ZahajeniPlatbyRequest() 
                { 
                    IdZeStolu = viewModel.RestauraceStolyPaymentTable.IdStul.Value, 
                    OpType = StulAktualniOpTypeEnum.Platba, 
                    Polozky = polozkyResponse 
                };
                
                viewModel.BusyText = "Zahajování platby";
                viewModel.IsBusy = true;
                var res = await _apiService.ZahajeniPlatby(req);
                viewModel.BusyText = null;
                viewModel.IsBusy = false;

                if (res == null || res.IsSuccess == false || res.ResultStul == null || res.ResultStul.Kupony == null)
                {
                    // The picker is gone, so the lock that opening the table took is released.
                    await ActionZamkyZrusit(viewModel.RestauraceStolyPaymentTable.IdStul.Value);
                    return;
                }

                TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();

                // PaymentPage receives the table id, the two amounts from Kupony
                // (PlatbaCastkaNezaok and PlatbaCastkaZaok) and true, which marks this call as the
                // part-payment path. PaymentInvoked passes false.
                var paymentPage = new PaymentPage(viewModel.RestauraceStolyPaymentTable.IdStul,
                                                  res.ResultStul.Kupony.PlatbaCastkaNezaok, 
                                                  res.ResultStul.Kupony.PlatbaCastkaZaok, true,
                                                  taskCompletionSource);

                await Navigation.PushAsync(paymentPage);
                // The page completes this task. true means the page finished the payment flow
                // itself, and nothing more happens here.
                bool bPage = await taskCompletionSource.Task;
                if ( bPage == false)
                {
                    viewModel.IsBusy = true;
                    viewModel.BusyText = "Rušení platby";
                    await _apiService.ZruseniPlatby(new ZruseniPlatbyRequest { IdStul = viewModel.RestauraceStolyPaymentTable.IdStul.Value });
                    viewModel.BusyText = null;
                    viewModel.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Pays the whole table, with Polozky null. There is no server open first and no picker. A
        /// null response, or one without ResultStul or Kupony, just returns, because this path took
        /// no lock to release.
        /// </summary>
        private async void PaymentInvoked(object sender, RestauraceStoly curentTable)
        {
            if (viewModel.PendingOpType != StulAktualniOpTypeEnum.None)
            {
                return;
            }

            viewModel.RestauraceStolySplitTable = null;
            viewModel.RestauraceStolyChangeTable = null;
            viewModel.RestauraceStolyPaymentTable = curentTable;

            var req = new ZahajeniPlatbyRequest() 
            { 
                IdZeStolu = viewModel.RestauraceStolyPaymentTable.IdStul.Value, 
                OpType = StulAktualniOpTypeEnum.Platba, 
                Polozky = null };

            viewModel.BusyText = "Zahajování platby";
            viewModel.IsBusy = true;
            var res = await _apiService.ZahajeniPlatby(req);
            viewModel.BusyText = null;
            viewModel.IsBusy = false;

            if (res == null || res.ResultStul == null || res.ResultStul.Kupony == null)
            {
                return;
            }

            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
            var paymentPage = new PaymentPage(viewModel.RestauraceStolyPaymentTable.IdStul,
                                              res.ResultStul.Kupony.PlatbaCastkaNezaok, 
                                              res.ResultStul.Kupony.PlatbaCastkaZaok, false, 
                                              taskCompletionSource);
            
            await Navigation.PushAsync(paymentPage);
            // A result of false from the payment page cancels the started payment on the server,
            // and the busy overlay shows during that call.
            if (await taskCompletionSource.Task == false)
            {
                viewModel.IsBusy = true;
                viewModel.BusyText = "Rušení platby";
                await _apiService.ZruseniPlatby(new ZruseniPlatbyRequest { IdStul = viewModel.RestauraceStolyPaymentTable.IdStul.Value });
                viewModel.BusyText = null;
                viewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Handles every server push. Each payload is deserialized by RequestType and dispatched
        /// while m_Lock is held. C# forbids await inside a lock, so alerts there are not awaited,
        /// and the lock-expiry handling runs after the lock is released. Types without a case are
        /// ignored. Any exception shows the message with its stack trace and pops one page.
        /// </summary>
        private async void PushMessageReceived(object sender, MessageReceived pushMessage)
        {
            try
            {
                AppException ex = null;

                bool bShowAlert = false;

                lock (m_Lock)
                {
                    switch (pushMessage.RequestType)
                    {
                        case MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit:
                            // For the Push_* cases the out error is not checked here. Each of
                            // those handlers returns on a null payload.
                            Push_StulNovy((StulAktualni)pushMessage.DeserializeToJSONObject(typeof(StulAktualni), out ex));
                            break;
                        case MessageRequestTypeEnum.App_Pokladna_StulObjednavkaDokoncit:
                            Push_StulUpdate((ResultObjednavka)pushMessage.DeserializeToJSONObject(typeof(ResultObjednavka), out ex));
                            break;
                        case MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZrusit:
                            Push_StulUpdate((ResultObjednavka)pushMessage.DeserializeToJSONObject(typeof(ResultObjednavka), out ex));
                            break;
                        // The order matters. The logo loads first, and any error stops the
                        // handling. Sections and venue tables are merged before Push_Reconnect,
                        // because stulSync looks up each table's section through
                        // ProvozovnaCastiStoly, which SyncStoly fills.
                        case MessageRequestTypeEnum.Server_ServerAuthorization:
                            //nejdriv logo
                            ResultStolyExtList resLogin = (ResultStolyExtList)pushMessage.DeserializeToJSONObject(typeof(ResultStolyExtList), out ex);
                            if (ex != null)
                            {
                                _toastService.ShowAlert(ex.GetAllMessages());
                                break;
                            }
                            ClientCoreBase.This.LoadLogoIfNeeded(resLogin.Logo, ref ex);
                            if (ex != null)
                            {
                                _toastService.ShowAlert(ex.GetAllMessages());
                                break;
                            }

                            SyncProvozovna(resLogin.ProvModel);
                            // True when the page in front no longer holds the server lock it
                            // depends on, which triggers the pop and the alert after the lock
                            // block.
                            bShowAlert = Push_Reconnect(resLogin);
                            // The payment list is replaced with the server's list, dropping
                            // entries added from earlier StulPlatbaInfo pushes.
                            ClientCoreBase.This.Props.Platby = resLogin.Platby;

                            break;
                        case MessageRequestTypeEnum.App_Provozovna_Stul:
                            // Table changes and section changes both carry a full
                            // ProvozovnaCastiStolyModel and go through the same merge.
                            // SyncProvozovna skips the merge when nothing has changed.
                            ProvozovnaCastiStolyModel provozovnaStoly = (ProvozovnaCastiStolyModel)pushMessage.DeserializeToJSONObject(typeof(ProvozovnaCastiStolyModel), out ex);
                            if (ex != null)
                            {
                                _toastService.ShowAlert(ex.GetAllMessages());
                                break;
                            }

                            SyncProvozovna(provozovnaStoly);
                            break;
                        case MessageRequestTypeEnum.App_Provozovna_Cast:
                            ProvozovnaCastiStolyModel provozovnaCasti = (ProvozovnaCastiStolyModel)pushMessage.DeserializeToJSONObject(typeof(ProvozovnaCastiStolyModel), out ex);
                            if (ex != null)
                            {
                                _toastService.ShowAlert(ex.GetAllMessages());
                                break;
                            }

                            SyncProvozovna(provozovnaCasti);
                            break;
                        case MessageRequestTypeEnum.App_Pokladna_StulDetailPoznamkaZmenit:
                            Push_PoznamkaZmena((StulAktualni)pushMessage.DeserializeToJSONObject(typeof(StulAktualni), out ex));
                            break;
                        case MessageRequestTypeEnum.App_Pokladna_StulPresaditRozdelitDokoncit:                            
                            Push_PresaditRozdelit((ResultStolyExtList)pushMessage.DeserializeToJSONObject(typeof(ResultStolyExtList), out ex));
                            break;
                        case MessageRequestTypeEnum.App_Pokladna_StulPlatbaZahajit:               
                            Push_StulPlatbaZahajitZrusit((StulAktualni)pushMessage.DeserializeToJSONObject(typeof(StulAktualni), out ex));
                            break;
                        case MessageRequestTypeEnum.App_Pokladna_StulPlatbaZrusit:
                            Push_StulPlatbaZahajitZrusit((StulAktualni)pushMessage.DeserializeToJSONObject(typeof(StulAktualni), out ex));
                            break;
                        case MessageRequestTypeEnum.App_Pokladna_StulPlatbaInfo:
                            // Reads only the first row, by column position: 0 table id, 1
                            // operation id, 2 table code, 3 amount, 4 timestamp, 5 device name. A
                            // column of another type throws on the cast, and the outer catch
                            // handles it.
                            var resRowInfo = ((Models.Network.Contracts.JXGCollection.JXDataMultiresultResponse)pushMessage.DeserializeToJSONObject(typeof(Models.Network.Contracts.JXGCollection.JXDataMultiresultResponse), out ex)).GetFirstRow();
                            if (ClientCoreBase.This.Props.Platby == null)
                            {
                                ClientCoreBase.This.Props.Platby = new List<PlatbaInfo_DC>();
                            }
                            // Entries are appended without a duplicate check, so a repeated
                            // message adds a second entry for the same table.
                            ClientCoreBase.This.Props.Platby.Add(new PlatbaInfo_DC() 
                            { 
                                StulId = (int)resRowInfo[0], 
                                StulOpId = (int)resRowInfo[1], 
                                KodStolu = (string)resRowInfo[2], 
                                KUhrade = (decimal)resRowInfo[3], 
                                Zadano = DateTime.ParseExact(resRowInfo[4].ToString(), "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture),
                                ZarizeniNazev = (string)resRowInfo[5],
                            });
                            break;
                        case MessageRequestTypeEnum.App_Pokladna_StulPlatbaDokoncit:
                            // Uses the same payload type and handling as PresaditRozdelit: tables
                            // the server reports closed are removed, and the rest are updated.
                            Push_PresaditRozdelit((ResultStolyExtList)pushMessage.DeserializeToJSONObject(typeof(ResultStolyExtList), out ex));
                            break;
                    }
                }


                if (bShowAlert)
                {
                    // Pops pages until the NavigationPage's current page is a TablesOverview or
                    // the stack is empty, which closes any detail, picker or payment page whose
                    // lock has expired.
                    while (((NavigationPage)Application.Current.MainPage).CurrentPage.GetType() != typeof(TablesOverview) && Navigation.NavigationStack.Count > 0)
                    {
                        await Navigation.PopAsync();
                    }

                    // The popped pages include a split picker, so a pending RozdelitZ is cleared
                    // here as well.
                    if (viewModel.PendingOpType == StulAktualniOpTypeEnum.RozdelitZ)
                    {
                        setToNormalState();
                    }

                    await _toastService.ShowAlert("Vypršela platnost zámku, prosím opakujte akci");
                }

            }
            catch (Exception eEx)
            {
                await _toastService.ShowAlert("Došlo k neočekávané chybě. Zkopírujte tuto chybu a zašlete vydavateli aplikace: " + eEx.Message + ". Trace: " + eEx.StackTrace);

                await Navigation.PopAsync();
            }

        }

        /// <summary>
        /// A null table, or one with IdStul 0, is ignored. Any other table is merged, and a new one
        /// immediately triggers a row rebuild.
        /// </summary>
        private void Push_StulNovy(StulAktualni stulRemote)
        {
            if (stulRemote == null || stulRemote.IdStul == 0)
            {
                return;
            }

            stulSync(stulRemote, false);
        }

        /// <summary>
        /// If the server says the table is being removed (StulSeRusi), it is deleted locally by
        /// IdStul. Otherwise the returned table is merged.
        /// </summary>
        private void Push_StulUpdate(ResultObjednavka resObjednavka)
        {
            if (resObjednavka == null)
            {
                return;
            }

            if (resObjednavka.StulSeRusi == true)
            {
                deleteStul(resObjednavka.IdStul);
            }
            else
            {
                stulSync(resObjednavka.Stul, false);
            }
        }

        /// <summary>
        /// Uses the same rule as Push_StulUpdate, but for ClientCore's order-completed event. It
        /// does not take m_Lock.
        /// </summary>
        private void ObjednavkaDokoncena(object sender, ResultObjednavkaEvent resObjednavka)
        {
            if (resObjednavka.ResultObjednavka.StulSeRusi == true)
            {
                deleteStul(resObjednavka.ResultObjednavka.IdStul);
            }
            else
            {
                stulSync(resObjednavka.ResultObjednavka.Stul, false);
            }
        }

        private void Push_PoznamkaZmena(StulAktualni resStulPoznamka)
        {
            if (resStulPoznamka == null)
            {
                return;
            }
            stulSync(resStulPoznamka, false);
        }

        /// <summary>
        /// Applies each table in the result. Null entries are skipped, closed tables are deleted
        /// together with their rows, and open ones are merged, with a rebuild for each newly added
        /// table.
        /// </summary>
        private void Push_PresaditRozdelit(ResultStolyExtList result)
        {
            if (result == null)
            {
                return;
            }

            if (result.Stoly != null)
            {
                //each table refresh
                foreach (StulAktualni stul in result.Stoly)
                {
                    if (stul == null)
                    {
                        continue;
                    }

                    if (stul.JeClosed == false)
                    {
                        stulSync(stul);
                    }
                    else
                    {
                        deleteStul(stul.IdStul);
                    }
                }
            }
        }

        private void Push_StulPlatbaZahajitZrusit(StulAktualni resStul)
        {
            if (resStul == null)
            {
                return;
            }
            stulSync(resStul);
        }

        /// <summary>
        /// A linear scan returning the first entry with the matching id, or null. stulSync uses the
        /// result to decide between adding and updating.
        /// </summary>
        RestauraceStoly OpFindStulInList(int idStulAktualni)
        {
            foreach (RestauraceStoly stul in viewModel.ListRestauraceStoly)
            {
                if (stul.IdStul == idStulAktualni)
                {
                    return stul;
                }
            }

            return null;
        }


        /// <summary>
        /// Merges the server's sections into CastiProvozovny. If no entry has IdCast -1, the
        /// collection is replaced by a new one that holds only a NEZAŘAZENO entry with PCId -1.
        /// Sections and their tables are merged only when something has changed, and the new batch
        /// id is stored.
        /// </summary>
        void SyncProvozovna(ProvozovnaCastiStolyModel provModel)
        {
            lock (m_ProvozovnaLock)
            {
                if (viewModel.CastiProvozovny == null)
                {
                    viewModel.CastiProvozovny = new System.Collections.ObjectModel.ObservableCollection<ProvozovnaCastItem>();
                }

                var castiProvozovnyNEZAROZENO = viewModel.CastiProvozovny.Where(w => w.IdCast == -1).FirstOrDefault<ProvozovnaCastItem>();
                if (castiProvozovnyNEZAROZENO == null)
                {
                    viewModel.CastiProvozovny = new System.Collections.ObjectModel.ObservableCollection<ProvozovnaCastItem>()
                    {
                        new ProvozovnaCastItem()
                        {
                            PCId = -1,
                            Nazev = "NEZAŘAZENO",
                            Barva = Color.LightGray,
                            Skryt = true
                        }
                    };
                }

                // The merge runs when the batch id differs or the section count differs from the
                // local count minus the extra entry. For example, 4 server sections against 5
                // local entries with the same batch id are skipped.
                if (ClientCoreBase.This.Props.ProvStolyBatchId != provModel.ProvStolyBatchId ||
                    provModel.Casti.Count != viewModel.CastiProvozovny.Count - 1)
                {
                    ClientCoreBase.This.Props.ProvStolyBatchId = provModel.ProvStolyBatchId;

                    // A new section is added unless it is marked deleted, and an existing one
                    // marked deleted is removed. An existing section that is not deleted keeps its
                    // local object.
                    foreach (ProvozovnaCastItem castProvozovny in provModel.Casti)
                    {
                        var checkMe = viewModel.CastiProvozovny.Where(w => w.IdCast == castProvozovny.IdCast).FirstOrDefault<ProvozovnaCastItem>();
                        if (checkMe == null)
                        {
                            //neexistuje lokalne
                            if (castProvozovny.SysDeleted == false)
                            {
                                viewModel.CastiProvozovny.Add(castProvozovny);
                            }
                        }
                        else
                        {
                            if (castProvozovny.SysDeleted == true)
                            {                                
                                viewModel.CastiProvozovny.Remove(checkMe);
                            }
                        }
                        // Tables are merged for every section in the model, including deleted
                        // ones, so their table entries are still added, replaced or removed.
                        SyncStoly(castProvozovny.Stoly, castProvozovny);
                    }
                }
            }
        }

        /// <summary>
        /// Merges the server's tables for one section into ProvozovnaCastiStoly.Stoly by PSId. New
        /// tables are added unless they are marked deleted, tables marked deleted are removed, and
        /// the others replace their local item. Every incoming item gets its Cast back-reference first, so section lookups from a table
        /// work.
        /// </summary>
        void SyncStoly(List<ProvozovnaStulItem> provStoly, ProvozovnaCastItem castProvozovny)
        {
            if (provStoly == null)
            {
                return;
            }

            foreach (ProvozovnaStulItem stul in provStoly)
            {
                stul.Cast = castProvozovny;

                // Tables are matched by PSId, first match only. Replacing the matched item by
                // index keeps its position in Stoly.
                var checkStul = ClientCoreBase.This.Props.ProvozovnaCastiStoly.Stoly.Where(w => w.PSId == stul.PSId).FirstOrDefault<ProvozovnaStulItem>();

                if (checkStul == null)
                {
                    //neexistuje lokalne
                    if (stul.SysDeleted == false)
                    {
                        ClientCoreBase.This.Props.ProvozovnaCastiStoly.Stoly.Add(stul);
                    }
                }
                else
                {
                    if (stul.SysDeleted == true)
                    {
                        ClientCoreBase.This.Props.ProvozovnaCastiStoly.Stoly.Remove(checkStul);
                    }
                    else
                    {
                        ClientCoreBase.This.Props.ProvozovnaCastiStoly.Stoly[ClientCoreBase.This.Props.ProvozovnaCastiStoly.Stoly.IndexOf(checkStul)] = stul;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list after a server authorization. The list is cleared and refilled without
        /// per-table rebuilds, the first section becomes active and the filter, and the rows are
        /// rebuilt once. The return value is true when the current page's table has no lock for
        /// this session. A null Stoly returns false and leaves the list empty.
        /// </summary>
        private bool Push_Reconnect(ResultStolyExtList result)
        {
            // After this Clear every table comes back as a new RestauraceStoly object without
            // UIStack, so refreshRestauraceStolyFiltered builds fresh rows.
            viewModel.ListRestauraceStoly.Clear();

            if (result.Stoly == null)
            {
                return false;
            }

            foreach (StulAktualni stul in result.Stoly)
            {
                stulSync(stul, true);
            }

            // refresh UI
            if (viewModel.CastiProvozovny != null && viewModel.CastiProvozovny.Count > 0)
            {
                viewModel.CastiProvozovny[0].IsActive = true;
                // Unlike OnAppearing, this also sets the filter id, so after a reconnect the
                // filter points at the first section.
                viewModel.AktualniCastProvozovnyId = viewModel.CastiProvozovny[0].IdCast;
                viewModel.ActiveCastProvozovnyNazev = viewModel.CastiProvozovny[0].Nazev;
                viewModel.ActiveCastProvozovnyBgColor = viewModel.CastiProvozovny[0].Barva;
            }

            refreshRestauraceStolyFiltered();

            // kontrola locku
            bool bLockValid = true;
            var currentPage = ((NavigationPage)Application.Current.MainPage).CurrentPage;
            var vmPage = currentPage.BindingContext;

            // A missing lock list counts as expired whatever page is in front, even when that page
            // is this overview.
            if (result.Locks == null)
            {
                bLockValid = false;
            }
            else if (vmPage is TableDetailViewModel)
            {
                var vm = (TableDetailViewModel)vmPage;
                // With session S and a detail for table 8, only a lock whose RelaceUId is S and
                // whose IdStul is 8 counts. Another session's lock on table 8 does not.
                var lockMy = result.Locks.Where(w => w.RelaceUId == ClientCoreBase.This.Props.SessionId && w.IdStul == vm.IdStul);
                if (lockMy.FirstOrDefault() == null)
                {
                    bLockValid = false;
                }
            }
            else if (vmPage is OrderHistoryPickItemViewModel)
            {
                var vm = (OrderHistoryPickItemViewModel)vmPage;
                // For a picker, the lock must be on its source table (FromTable), which is the
                // table that was opened before the picker.
                var lockMy = result.Locks.Where(w => w.RelaceUId == ClientCoreBase.This.Props.SessionId && w.IdStul == vm.FromTable.IdStul);
                if (lockMy.FirstOrDefault() == null)
                {
                    bLockValid = false;
                }
            }
            else if (vmPage is PaymentViewModel)
            {
                var vm = (PaymentViewModel)vmPage;
                var lockMy = result.Locks.Where(w => w.RelaceUId == ClientCoreBase.This.Props.SessionId && w.IdStul == vm.IdStul);
                if (lockMy.FirstOrDefault() == null)
                {
                    bLockValid = false;
                }
            }

            // Pages other than detail, picker and payment do not need a lock, so they return false
            // unless Locks is null.
            return !bLockValid;
        }

        /// <summary>
        /// Merges a batch in two passes around one rebuild. The first pass updates or adds tables
        /// without rebuilding. The rebuild then creates rows for the new ones. The second pass
        /// finds every table in the list, so refreshStul paints the lock colour and texts onto the
        /// rows that were just built.
        /// </summary>
        private void stolySync(ResultStolyExtList resultStoly)
        {
            if (resultStoly == null || resultStoly.Stoly == null)
            {
                return;
            }

            foreach (StulAktualni stul in resultStoly.Stoly)
            {
                stulSync(stul, true);
            }

            refreshRestauraceStolyFiltered();

            foreach (StulAktualni stul in resultStoly.Stoly)
            {
                stulSync(stul, true);
            }
        }

        /// <summary>
        /// Applies one server table to the local list. Open tables are added or updated, and closed
        /// tables are removed together with their row. A table counts as locked exactly when
        /// ZamekSsnIdent has a value. With bSkipRefresh true, a newly added table does not trigger
        /// a filter and rebuild, so batch callers can refresh once after their loop.
        /// </summary>
        private void stulSync(StulAktualni stulRemote, bool bSkipRefresh = false)
        {
            if (stulRemote == null)
            {
                return;
            }

            RestauraceStoly stulLocal = OpFindStulInList(stulRemote.IdStul);

            if (stulRemote.JeClosed == false)
            {
                // The section id comes from the venue table IdProvStul in ProvozovnaCastiStoly, so
                // it depends on SyncStoly having loaded that venue table.
                int? idProvozovny = ClientCoreBase.This.Props.ProvozovnaCastiStoly.GetIdCastProvozovny(stulRemote.IdProvStul);

                if (stulLocal == null)
                {
                    var res = new RestauraceStoly();
                    res.IdStul = stulRemote.IdStul;
                    res.IdProvStul = stulRemote.IdProvStul;
                    res.IdProvozovny = idProvozovny;
                    
                    res.Stul = stulRemote.Nazev;

                    res.Poznamka = stulRemote.Poznamka;

                    // The open time and IdProvStul are set only when the entry is created. The
                    // update branch below leaves both unchanged.
                    res.Otevreno = stulRemote.CasOtevreni;
                    res.Cena = stulRemote.Castka;

                    res.ZamekSsnIdent = stulRemote.ZamekSsnIdent;
                    res.Zamek = stulRemote.ZamekSsnIdent.HasValue;
                    

                    viewModel.ListRestauraceStoly.Add(res);
                    if (!bSkipRefresh)
                    {
                        refreshRestauraceStolyFiltered();
                    }
                }
                else
                {
                    // zmena nazvu
                    stulLocal.IdProvozovny = idProvozovny;
                    stulLocal.Stul = stulRemote.Nazev;

                    stulLocal.Poznamka = stulRemote.Poznamka;

                    stulLocal.Cena = stulRemote.Castka;

                    stulLocal.ZamekSsnIdent = stulRemote.ZamekSsnIdent;
                    stulLocal.Zamek = stulRemote.ZamekSsnIdent.HasValue;

                    stulLocal.ZamekSsnIdent = stulRemote.ZamekSsnIdent;

                    if (viewModel.ListRestauraceStoly.Where(w => w.IdStul == stulLocal.IdStul).FirstOrDefault() == null)
                    {
                        viewModel.ListRestauraceStoly.Add(stulLocal);
                    }

                    // refreshStul repaints only a row that is in StolyStack now. A table moved to
                    // another section is not refiled until the next
                    // refreshRestauraceStolyFiltered.
                    refreshStul(stulLocal);
                }
            }
            else
            {
                // stul uzavren
                if (stulLocal != null)
                {
                    // deleteStul then removes the row. Its own list lookup finds nothing, because
                    // the entry was removed here.
                    viewModel.ListRestauraceStoly.Remove(stulLocal);

                    if (stulLocal.IdStul != null)
                    {
                        deleteStul(stulLocal.IdStul.Value);
                    }
                }
            }
        }


        /// <summary>
        /// Finds the row whose bound table has this id and updates it in place. The row stack turns
        /// red while Zamek is true and uses StulBackgroundColor otherwise, and the name, note and
        /// price labels get the new values. It stops at the first match and never adds a missing
        /// row.
        /// </summary>
        private void refreshStul(RestauraceStoly stul)
        {
            foreach (View stack in StolyStack.Children)
            {
                // The labels changed below belong to the object bound to the row, which can differ
                // from the stul argument. The values come from the argument.
                RestauraceStoly currentObj = (RestauraceStoly)stack.BindingContext;

                if (currentObj.IdStul == stul.IdStul)
                {
                    if (stack is StackLayout)
                    {
                        var stackForNazev = (StackLayout)((StackLayout)stack).Children[0];

                        if (stul.Zamek == true)
                        {
                            stackForNazev.BackgroundColor = Color.Red;
                        }
                        else
                        {
                            stackForNazev.BackgroundColor = stul.StulBackgroundColor;
                        }

                        if (currentObj.UINazev != null)
                        {
                            currentObj.UINazev.Text = stul.Stul;
                        }

                        if (currentObj.UIPoznamka != null)
                        {
                            currentObj.UIPoznamka.Text = stul.Poznamka;
                        }

                        if (currentObj.UICena != null)
                        {
                            currentObj.UICena.Text = stul.Cena.ToString("C2");
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first list entry with this id, if there is one, then removes the first row
        /// bound to this id. No rebuild is done, so the other rows keep their order. A table that
        /// is in neither place is ignored.
        /// </summary>
        private void deleteStul(int idStul)
        {
            bool bFoundUI = false;
            int i = 0;
            // UI

            var stulLocal = viewModel.ListRestauraceStoly.Where(w => w.IdStul == idStul).FirstOrDefault<RestauraceStoly>();
            if (stulLocal != null)
            {
                viewModel.ListRestauraceStoly.Remove(stulLocal);
            }

            // Searches by index so that RemoveAt runs after the loop, not while the children are
            // being enumerated.
            while (StolyStack.Children.Count > i && StolyStack.Children[i] != null)
            {

                if (((RestauraceStoly)StolyStack.Children[i].BindingContext).IdStul == idStul)
                {
                    bFoundUI = true;
                    break;
                }
                ++i;
            }

            if (bFoundUI == true)
            {
                StolyStack.Children.RemoveAt(i);
            }
        }
    }
}
