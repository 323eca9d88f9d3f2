/*
 * Serves as the order-history tab of a table detail screen, and every handler reaches the parent
 * TableDetail page through Parent to act on its viewModel or call its order methods. The plus and
 * minus buttons change the quantity of the item in SeletedOrderHistoryList by one within
 * StulPolozky_WorkCopy, then recompute the total. List selection keeps the IsSelected flags in
 * OrderHistoryList matched to the tapped row.
 */
using MelriVan.Common;
using MelriVan.Models.Pokladna;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.TableDetail {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableDetailHistoryOrderList : ContentPage, IActiveAware {
        bool _isActive;
        public event EventHandler IsActiveChanged;
        public bool IsActive {
            get { return _isActive; }
            set {
                // The event fires only on a real change, so setting the same value again raises
                // nothing.
                if (_isActive != value) {
                    _isActive = value;
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public TableDetailHistoryOrderList() {
            InitializeComponent();
        }

        public void Add_Clicked(object sender, EventArgs e) {
            // The page must be a direct child of TableDetail, or this cast throws
            // InvalidCastException.
            TableDetail tableDetail = (TableDetail)Parent;
            StulPolozka stulPolozka = tableDetail.viewModel.SeletedOrderHistoryList;
            // With no item selected, the button does nothing.
            if (stulPolozka != null) {
                StulObjednavkyWorker.Akce_PolozkaMnozstviZmena(stulPolozka, tableDetail.viewModel.StulPolozky_WorkCopy, 1);
                // The sum is recomputed after each change so the shown total matches the edited
                // quantity.
                tableDetail.viewModel.CastkaSumaRefresh();
            }
        }
        public void Minus_Clicked(object sender, EventArgs e) {
            TableDetail tableDetail = (TableDetail)Parent;
            StulPolozka stulPolozka = tableDetail.viewModel.SeletedOrderHistoryList;
            if (stulPolozka != null) {
                // This follows the same path as Add_Clicked, with a delta of -1.
                StulObjednavkyWorker.Akce_PolozkaMnozstviZmena(stulPolozka, tableDetail.viewModel.StulPolozky_WorkCopy, -1);
                tableDetail.viewModel.CastkaSumaRefresh();
            }
        }
        public async void Settings_Clicked(object sender, EventArgs e) {
            TableDetail tableDetail = (TableDetail)Parent;
            StulPolozka stulPolozka = tableDetail.viewModel.SeletedOrderHistoryList;
            if (stulPolozka != null) {
                await tableDetail.EditOrder(stulPolozka);
            }
        }

        private void OrderHistoryList_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            // SelectedItem is null when the selection is cleared, and then there is nothing to
            // sync.
            if (e.SelectedItem == null)
                return;
            TableDetail tableDetail = (TableDetail)Parent;
            var lstOrderHistory = tableDetail.viewModel.OrderHistoryList;
            int idPolozkaClicked = ((StulPolozka)e.SelectedItem).IdPolozka;

            // Rows are matched by IdPolozka, so every row sharing the tapped id becomes selected
            // and all others are cleared. For example, tapping id 5 clears a selected id 3 and
            // selects id 5.
            foreach (StulPolozka sp in lstOrderHistory) {
                if (sp.IsSelected == true && sp.IdPolozka != idPolozkaClicked) {
                    sp.IsSelected = false;
                } else if (sp.IsSelected == false && sp.IdPolozka == idPolozkaClicked) {
                    sp.IsSelected = true;
                }
            }

            ((StulPolozka)e.SelectedItem).IsSelected = true;
        }

        private async void CancelOrder_Clicked(object sender, EventArgs e) {
            TableDetail tableDetail = (TableDetail)Parent;
            // These three handlers only delegate to TableDetail and change no local state.
            await tableDetail.CancelOrder();
        }
        private async void FinishOrder_Clicked(object sender, EventArgs e) {
            TableDetail tableDetail = (TableDetail)Parent;
            await tableDetail.FinishOrder();
        }
        private async void Payment_Clicked(object sender, EventArgs e) {
            TableDetail tableDetail = (TableDetail)Parent;
            await tableDetail.PayOrder();
        }
    }
}
