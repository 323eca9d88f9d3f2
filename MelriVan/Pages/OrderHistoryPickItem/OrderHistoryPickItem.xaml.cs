/*
 * Lets the user move quantities of order rows from one table's list to a paired list for another
 * table. The constructor copies each source row into a target row with zero quantity and links the
 * two through PolozkaRef in both directions. Tapping a row or pressing its All, Add or Back button
 * shifts MnozstviObj between the row and its linked partner. OK raises OnProcessClicked with the
 * view model as sender and closes the page, while Cancel or the back button raises CancelProcess
 * before closing.
 */
using MelriVan.Models.Pokladna;
using MelriVan.Models.Core;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;

namespace MelriVan.Pages.OrderHistoryPickItem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderHistoryPickItem : ContentPage
    {
        /// <summary>
        /// The same view model is the page's BindingContext and the sender of both events, so
        /// subscribers read the edited lists from it.
        /// </summary>
        OrderHistoryPickItemViewModel viewModel;
        public event EventHandler OnProcessClicked;
        public event EventHandler CancelProcess;

        public OrderHistoryPickItem()
		{
			InitializeComponent();

			this.BindingContext = viewModel = new OrderHistoryPickItemViewModel();

            // Fills any member the new view model left null with an empty object; the
            // four-argument constructor chains here and then replaces all four.
            if (viewModel.FromTable == null)
            {
                viewModel.FromTable = new Models.Pokladna.RestauraceStoly();
            }
            if (viewModel.ToTable == null)
            {
                viewModel.ToTable = new Models.Pokladna.RestauraceStoly();
            }
            if (viewModel.FromTableOrderList == null)
            {
                viewModel.FromTableOrderList = new System.Collections.ObjectModel.ObservableCollection<StulPolozka>();
            }
            if (viewModel.ToTableOrderList == null)
            {
                viewModel.ToTableOrderList = new System.Collections.ObjectModel.ObservableCollection<StulPolozka>();
            }

        }
		public OrderHistoryPickItem(Models.Pokladna.RestauraceStoly fromTable, Models.Pokladna.RestauraceStoly toTable, List<StulPolozka> fromTableOrderList
            ,OrderHistoryPickItemTypeEnum pageType):this()
        {
            viewModel.PageType = pageType;
            viewModel.FromTable = fromTable;
            viewModel.ToTable = toTable;
            viewModel.FromTableOrderList = new ObservableCollection<StulPolozka>(fromTableOrderList);
            viewModel.ToTableOrderList = new ObservableCollection<StulPolozka>();
            // Each source row starts with a move amount of 1, and its copy starts with
            // MnozstviPolozka and CenaSlevaPolozka at 0.
            foreach (var item in viewModel.FromTableOrderList)
            {
                item.MnozstviKPresunu = 1;
                var newObject = item.Copy();
                newObject.MnozstviPolozka = 0;
                newObject.CenaSlevaPolozka = 0;

                // Linking both ways lets a move from either side find its partner without
                // searching the other list.
                newObject.PolozkaRef = item;
                item.PolozkaRef = newObject;
                viewModel.ToTableOrderList.Add(newObject);
            }
            foreach (var item in viewModel.ToTableOrderList)
            {
                item.MnozstviPolozka = 0;
            }

            // ChangeOrderList is set to true after every change to the lists.
            viewModel.ChangeOrderList = true;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the page closes only
            // through the main-thread callback, after CancelProcess has run.
            base.OnBackButtonPressed();
            Device.BeginInvokeOnMainThread(async () =>
            {
                CancelProcess?.Invoke(viewModel, null);
                await Navigation.PopAsync();
            });

            return true;
        }

        private void FromTableOrderList_ItemTapped(object sender, EventArgs e)
        {
            moveQuantity((StulPolozka)((ItemTappedEventArgs)e).Item, moveItemFrom);
        }

        private void FromTableOrderList_ItemSelected(object sender, EventArgs e)
        {
            // Clears the selection after each selection change.
            FromTableOrderListControl.SelectedItem = null;
        }

        private void ToTableOrderList_ItemTapped(object sender, EventArgs e)
        {
            moveQuantity((StulPolozka)((ItemTappedEventArgs)e).Item, moveItemTo);
        }

        /// <summary>
        /// The keypad page asks how much of the tapped row to move, at most what the row has; its OK
        /// moves that amount.
        /// </summary>
        private async void moveQuantity(StulPolozka polozka, Action<StulPolozka, decimal?> move)
        {
            // The cast to int drops any fraction, so a row holding 2.5 offers at most 2 on the
            // keypad.
            var quantity = new MoveQuantityViewModel { Title = polozka.Nazev, IdKod = polozka.IdKod, MaxQuantity = (int)polozka.DerMnozstviPolozkaPlusObj };
            var page = new MoveQuantity(quantity);
            // The chosen amount is read only when OK is clicked, so edits made on the keypad page
            // are the ones applied.
            page.OKClicked += (s, e) => move(polozka, quantity.Quantity);
            await Navigation.PushModalAsync(page);
        }

        private void ToTableOrderList_ItemSelected(object sender, EventArgs e)
        {
            ToTableOrderListControl.SelectedItem = null;
        }

        private void moveItemFrom(StulPolozka polozkaZ, decimal? quantity)
        {
            // A row without a partner cannot take part in a move.
            if (polozkaZ?.PolozkaRef == null)
                return;
            // A null amount means the whole of the row's DerMnozstviPolozkaPlusObj. For example, a
            // row with 3 and a request for 2 lowers its MnozstviObj by 2 and raises the partner's
            // by 2. A request for 5 or for 0 leaves both rows unchanged.
            if (quantity == null)
            {
                quantity = polozkaZ.DerMnozstviPolozkaPlusObj;
            }
            if (quantity <= polozkaZ.DerMnozstviPolozkaPlusObj && quantity > 0)
            {

                polozkaZ.MnozstviObj = polozkaZ.MnozstviObj - quantity.Value;
                polozkaZ.PolozkaRef.MnozstviObj = polozkaZ.PolozkaRef.MnozstviObj + quantity.Value;
            }

            viewModel.ChangeOrderList = true;
            // Keeps the row's move amount no larger than what it still holds after the move.
            if(polozkaZ.DerMnozstviPolozkaPlusObj < polozkaZ.MnozstviKPresunu)
            {
                polozkaZ.MnozstviKPresunu = polozkaZ.DerMnozstviPolozkaPlusObj;
            }
        }

        private void moveItemTo(StulPolozka polozkaDo, decimal? quantity)
        {
            if (polozkaDo?.PolozkaRef == null)
                return;
            if (quantity == null)
            {
                quantity = polozkaDo.DerMnozstviPolozkaPlusObj;
            }

            polozkaDo.MnozstviObj = polozkaDo.MnozstviObj - quantity.Value;
            polozkaDo.PolozkaRef.MnozstviObj = polozkaDo.PolozkaRef.MnozstviObj + quantity.Value;

            // When the source row holds something again and its move amount is 0, the amount is
            // reset to 1 so that Add has something to move.
            if (polozkaDo.PolozkaRef.MnozstviKPresunu == 0 && polozkaDo.PolozkaRef.DerMnozstviPolozkaPlusObj > 0)
            {
                polozkaDo.PolozkaRef.MnozstviKPresunu = 1;
            }

            viewModel.ChangeOrderList = true;
        }

        /// <summary>
        /// All and Back pass null, which moves the whole row. Add moves the row's current
        /// MnozstviKPresunu.
        /// </summary>
        private void All_Clicked(object sender, EventArgs e)
        {
            var item = (StulPolozka)((Button)sender).BindingContext;
            moveItemFrom(item, null);
        }
        private void Add_Clicked(object sender, EventArgs e)
        {
            var item = (StulPolozka)((Button)sender).BindingContext;
            moveItemFrom(item, item.MnozstviKPresunu);
        }
        private void Back_Clicked(object sender, EventArgs e)
        {
            var item = (StulPolozka)((Button)sender).BindingContext;
            moveItemTo(item, null);
        }

        private void OkButton_Clicked(object sender, EventArgs e)
        {
            OnProcessClicked?.Invoke(viewModel, null);
            this.Navigation.PopAsync();
        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            CancelProcess?.Invoke(viewModel, null);
            await Navigation.PopAsync();
        }

        private void MoveQty_TextChanged(object sender, TextChangedEventArgs e)
        {
            var item = (StulPolozka)((Entry)sender).BindingContext;
            // Caps a typed move amount at what the row holds.
            if(item.DerMnozstviPolozkaPlusObj < item.MnozstviKPresunu)
            {
                item.MnozstviKPresunu = item.DerMnozstviPolozkaPlusObj;
            }
        }
    }
}
