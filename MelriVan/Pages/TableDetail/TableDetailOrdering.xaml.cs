/*
 * Drives the ordering screen that lives inside a TableDetail parent page: it fills the parent's
 * view model with a three-level choice of skupina, podskupina and kod, taken from the shared
 * Services.ClientCoreBase.This.Props.KodyRozlozeni data. refreshSkupiny rebuilds the group list
 * and picks its first entry. It then calls refreshPodskupiny, which does the same for subgroups
 * and ends in refreshItems, so one call cascades down all three lists. The selected entry at each
 * level gets a red border and the rest a transparent one. Buttons hand their work to the parent
 * (cancel, finish, pay, edit last order), and the note button pushes an editor page and waits for
 * its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MelriVan.Common;
using MelriVan.ViewModels;
using MelriVan.Views;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.TableDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableDetailOrdering : ContentPage, IActiveAware
    {
        /// <summary>
        /// Borrowed from the parent on first appearance; apart from SelectFirstKod, the methods
        /// below use it without a null check, so OnAppearing must have run before they are called.
        /// </summary>
        private TableDetailViewModel viewModel;

        private bool _isActive;
        public event EventHandler IsActiveChanged;

        public bool IsActive
        {
            get => _isActive;
            // The IsActiveChanged event is raised only on a real change, so setting the same value
            // twice notifies nobody.
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    this.IsActiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// Makes the load in OnAppearing run once, so returning to this page keeps the user's
        /// current group, subgroup and code selection.
        /// </summary>
        private bool bFirstAppear = true;
        public TableDetailOrdering()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (bFirstAppear)
            {
                bFirstAppear = false;
                // Parent must be a TableDetail, otherwise the cast throws; the same holds for
                // every handler below that casts Parent.
                viewModel = ((TableDetail)Parent).viewModel;
                refreshSkupiny();
            }
        }

        /// <summary>
        /// Cancel, finish and payment only await the matching TableDetail method and add no logic
        /// of their own.
        /// </summary>
        private async void CancelOrder_Clicked(object sender, EventArgs e)
        {
            await ((TableDetail)Parent).CancelOrder();
        }

        private async void FinishOrder_Clicked(object sender, EventArgs e)
        {
            await ((TableDetail)Parent).FinishOrder();
        }
        
        //predani uctu
        private void BillOverview_Clicked(object sender, EventArgs e)
        {
            viewModel.BillOverviewCommand.Execute(null);
        }
        
        //platba
        private async void Payment_Clicked(object sender, EventArgs e)
        {
            await ((TableDetail)Parent).PayOrder();
        }

        /// <summary>
        /// Selects the first group in the already built list and rebuilds its subgroups and codes;
        /// with a null view model or an empty list it does nothing.
        /// </summary>
        public void SelectFirstKod()
        {
            if (viewModel != null)
            {
                if (viewModel.SkupinyList != null && viewModel.SkupinyList.Count >= 1)
                {
                    var firstItem = viewModel.SkupinyList[0];
                    viewModel.SkupinaSelected = firstItem.IdSkupina;

                    refreshPodskupiny(firstItem.IdSkupina);
                    drawSkupinaFrame();
                }
            }
        }
        
        
        //celý proces výběru 
        public void refreshSkupiny()
        {
            // The first entry added becomes the selection. Example: three KodyOblibene codes and
            // groups 5 and 7 give the list [-1, 5, 7] with -1 selected; with no KodyOblibene the
            // list is [5, 7] and 5 is selected.
            bool first = true;
            
            viewModel.SkupinaSelected = -1;
            viewModel.SkupinyList.Clear();
            // The -1 entry is offered only when KodyOblibene has items; if that is empty and
            // Skupiny is null too, the selection stays -1 and the lower levels come out empty.
            if (Services.ClientCoreBase.This.Props.KodyRozlozeni.KodyOblibene != null && Services.ClientCoreBase.This.Props.KodyRozlozeni.KodyOblibene.Count > 0)
            {
                viewModel.SkupinyList.Add(new TableDetailViewModel.OrderSkupina { IdSkupina = -1,  Nazev = "Oblíbené", BackgroundColor= Color.Gainsboro});
                if (first)
                {
                    viewModel.SkupinaSelected = -1;
                    first = false;
                }
            }
            var source = Services.ClientCoreBase.This.Props.KodyRozlozeni.Skupiny;
            if (source != null)
            {
                foreach (var item in source)
                {
                    viewModel.SkupinyList.Add(new TableDetailViewModel.OrderSkupina { IdSkupina = item.IdSkupina,  Nazev = item.Nazev, BackgroundColor= item.Barva});
                    if (first)
                    {
                        viewModel.SkupinaSelected = item.IdSkupina;
                        first = false;
                    }
                }
            }
            
            drawSkupinaFrame();
            refreshPodskupiny(viewModel.SkupinaSelected);
            
        }
        
        public void drawSkupinaFrame()
        {
            foreach (var item in viewModel.SkupinyList)
            {
                if (item.IdSkupina == viewModel.SkupinaSelected)
                {
                    item.BorderColor = Color.Red;//barva okraje pod vybranou skupinou
                }
                else
                {
                    item.BorderColor = Color.Transparent;//barva okraje ostatních skupin
                }
            }
        }
        
        /// <summary>
        /// Resets the subgroup selection and stores the given group before rebuilding, so callers
        /// need not set SkupinaSelected themselves.
        /// </summary>
        public void refreshPodskupiny(int idSkupina)
        {
            bool first = true;
            
            viewModel.PodskupinaSelected = -1;
            viewModel.SkupinaSelected = idSkupina;
            viewModel.PodskupinyList.Clear();

            // For group -1 the only subgroup is the -1 entry, which then makes refreshItems(-1,
            // -1) load the KodyOblibene codes.
            if (idSkupina == -1 && Services.ClientCoreBase.This.Props.KodyRozlozeni.KodyOblibene != null && Services.ClientCoreBase.This.Props.KodyRozlozeni.KodyOblibene.Count > 0)
            {
                viewModel.PodskupinyList.Add(new TableDetailViewModel.OrderPodskupina { IdSkupina= idSkupina, IdPodskupina = -1, Nazev = "Oblíbené", BackgroundColor = Color.Gainsboro});
                if (first)
                {
                    viewModel.PodskupinaSelected = -1;
                    first = false;
                }
            }
            else
            {
                // If several groups share the id, the subgroups of all of them are appended in
                // order and the first one found is selected.
                var source = Services.ClientCoreBase.This.Props.KodyRozlozeni.Skupiny?.Where(w => w.IdSkupina == idSkupina);
                if (source != null)
                {
                    foreach (var item in source)
                    {
                        if (item.Podskupiny != null)
                        {
                            foreach (var podskupina in item.Podskupiny)
                            {
                                viewModel.PodskupinyList.Add(new TableDetailViewModel.OrderPodskupina { IdSkupina=idSkupina, IdPodskupina = podskupina.IdPodskupina, Nazev = podskupina.Nazev, BackgroundColor = podskupina.Barva});
                                if (first)
                                {
                                    viewModel.PodskupinaSelected = podskupina.IdPodskupina;
                                    first = false;
                                }
                            }
                        }
                    }
                }
            }
            
            drawPodskupinaFrame();
            // Uses the values stored just above, so the codes always match the subgroup picked
            // here; when nothing was found both stay as set and the code list comes out empty.
            refreshItems(viewModel.SkupinaSelected, viewModel.PodskupinaSelected);
            
        }
        
        public void drawPodskupinaFrame()
        {
            foreach (var item in viewModel.PodskupinyList)
            {
                if (item.IdPodskupina == viewModel.PodskupinaSelected)
                {
                    item.BorderColor = Color.Red;
                }
                else
                {
                    item.BorderColor = Color.Transparent;
                }
            }
        }
        
        public void refreshItems(int idSkupina, int idPodskupina)
        {
            viewModel.KodyList.Clear();
            // KodSelected is not reset here, so a code id chosen earlier stays selected while
            // other subgroups are shown.
            viewModel.PodskupinaSelected = idPodskupina;
            viewModel.KodyList.Clear();

            IEnumerable<Models.Core.KodyKod> source;

            // KodyOblibene is used only when both ids are -1; every other pair filters Kody on its
            // group and subgroup ids.
            if (idSkupina == -1 && idPodskupina == -1 && Services.ClientCoreBase.This.Props.KodyRozlozeni.KodyOblibene != null && Services.ClientCoreBase.This.Props.KodyRozlozeni.KodyOblibene.Count > 0)
            {
                source = Services.ClientCoreBase.This.Props.KodyRozlozeni.KodyOblibene;
            }
            else
            {
                source = Services.ClientCoreBase.This.Props.KodyRozlozeni.Kody?.Where(w => w.Skupina.IdSkupina == idSkupina && w.Podskupina.IdPodskupina == idPodskupina);
            }
            
            if (source != null)
            {
                foreach (var item in source)
                {
                    // Disabled codes are still listed; JeAktivni is false for them, and
                    // OnItemsItem_Clicked refuses to order them.
                    viewModel.KodyList.Add(new TableDetailViewModel.OrderKod { IdSkupina=idSkupina, IdPodskupina=idPodskupina, IdKod = item.IdKod, Nazev = item.Nazev, Cena = item.CenaMJ, BackgroundColor = item.Barva, JeAktivni = !item.Zakazat});
                }
            }
        }
        
        public void drawKodFrame()
        {
            foreach (var item in viewModel.KodyList)
            {
                if (item.IdKod == viewModel.KodSelected)
                {
                    item.BorderColor = Color.Red;
                }
                else
                {
                    item.BorderColor = Color.Transparent;
                }
            }
        }
        
        /// <summary>
        /// The sender's BindingContext must be the OrderSkupina it shows. The group border is drawn
        /// afterwards, because refreshPodskupiny redraws only the lower levels.
        /// </summary>
        private void OnSkupinaItem_Clicked(object sender, EventArgs e)
        {
            TableDetailViewModel.OrderSkupina orderSkupina = (TableDetailViewModel.OrderSkupina)((StackLayout)sender).BindingContext;
            viewModel.SkupinaSelected = orderSkupina.IdSkupina;
            refreshPodskupiny(orderSkupina.IdSkupina);
            drawSkupinaFrame();
        }
        
        private void OnPodskupinaItem_Clicked(object sender, EventArgs e)
        {
            // Keeps the current group and only rebuilds the codes for the tapped subgroup before
            // moving the red border.
            TableDetailViewModel.OrderPodskupina orderPodskupina = (TableDetailViewModel.OrderPodskupina)((StackLayout)sender).BindingContext;
            viewModel.PodskupinaSelected = orderPodskupina.IdPodskupina;
            refreshItems(viewModel.SkupinaSelected, orderPodskupina.IdPodskupina);
            drawPodskupinaFrame();
        }

        private void OnItemsItem_Clicked(object sender, EventArgs e)
        {
            // Get the clicked items.
            var clickedKod = (TableDetailViewModel.OrderKod)((StackLayout)sender).BindingContext;

            // An inactive code only raises a toast: neither the selection nor the order changes.
            if (!clickedKod.JeAktivni)
            {
                ((TableDetail)this.Parent)._toastService.Show("Kód není aktivní");
            }
            else
            {
                viewModel.KodSelected = clickedKod.IdKod;
                // The full model is looked up in Kody by id, so a code listed from KodyOblibene
                // can be ordered only if Kody holds it as well.
                Models.Core.KodyKod selected = Services.ClientCoreBase.This.Props.KodyRozlozeni.Kody.Where(w => w.IdKod == clickedKod.IdKod).FirstOrDefault();

                if (selected == null)
                {
                    ((TableDetail)this.Parent)._toastService.Show("Kód nenalezen");
                }
                else
                {
                    ((TableDetail)this.Parent).OrderProcess(true, selected, 1, 0, null);
                }
                // Redraws even when the lookup failed, since KodSelected was already set to the
                // tapped code.
                drawKodFrame();
            }
        }
        
        //klik poznámka
        private async void OnPoznamka_Clicked(object sender, EventArgs e)
        {
            // This local viewModel hides the field and is read from the parent's BindingContext,
            // while the result is written through the parent's viewModel field.
            TableDetailViewModel tdViewModel = (TableDetailViewModel)((TableDetail)Parent).BindingContext;
            
            PoznamkaEditViewModel viewModel = new PoznamkaEditViewModel { IdTable = tdViewModel.IdStul, Note = tdViewModel.Poznamka, TableName = tdViewModel.Stul,  IsObjPoznamka = false};
            // The editor page completes this source: false means the edit was left unsaved, and
            // the note stays as it was.
            var taskCompletionSource = new TaskCompletionSource<bool>();
            PoznamkaEdit poznPage = new PoznamkaEdit(viewModel, taskCompletionSource);
            
            await Navigation.PushAsync(poznPage, true);

            // The push only shows the editor; this await is what holds the handler until the
            // editor reports a result.
            var resultEditPoznamka = await taskCompletionSource.Task;
            if (!resultEditPoznamka)
            {
                return;
            }

            ((TableDetail)Parent).viewModel.Poznamka = poznPage.ViewModel.Note;
        }
        
        private async void OnEditLastOrder_Clicked(object sender, EventArgs e)
        {
            //predani stolni polozky k editaci
            TableDetail parent = (TableDetail)this.Parent;
            // Does nothing when there is no LastOrder to edit.
            if (parent != null && parent.viewModel.LastOrder != null)
                await parent.EditOrder(parent.viewModel.LastOrder);
        }
    }
}
