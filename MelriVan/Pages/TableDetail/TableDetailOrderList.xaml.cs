/*
 * Buttons on this page act on the current order history of the parent TableDetail page, and every
 * handler casts Parent to TableDetail, so the page must be hosted there. The item buttons all go
 * through itemAction, which changes the selected movement, consolidates the working copy and drops
 * the movement from the list when it was deleted, then refreshes the total. Cancel, finish and pay
 * are handed to the parent. The note button pushes an edit page and waits on a
 * TaskCompletionSource before copying the edited note back.
 */
using MelriVan.Common;
using MelriVan.Models.Core;
using MelriVan.Models.Pokladna;
using MelriVan.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.TableDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableDetailOrderList : ContentPage, IActiveAware
    {
        public event EventHandler IsActiveChanged;
        private bool _isActive;

        /// <summary>
        /// IsActiveChanged fires only when the value really changes, so setting the same value
        /// twice raises it once.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public TableDetailOrderList()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Returns false and changes nothing when no movement is selected; otherwise it returns
        /// true for every action, including an unknown one.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> itemAction(ListItemActionEnum listItemAction)
        {
            TableDetail parentView = ((TableDetail)this.Parent);
            StulPolozkaPohyb seletedItem = parentView.viewModel.SeletedCurrentOrderHistoryList;
            if (seletedItem == null)
            {
                return false;
            }
            // MnozstviUpdateDiff can set this flag through its ref parameter, so a plus or minus
            // may also lead to the deletion branch below.
            bool jeDelete = false;

            if (listItemAction == ListItemActionEnum.Plus)
            {
                seletedItem.MnozstviUpdateDiff(1, true, true, ref jeDelete);
            }
            else
            if (listItemAction == ListItemActionEnum.Minus)
            {
                seletedItem.MnozstviUpdateDiff(-1, true, true, ref jeDelete);
            }
            else
            if (listItemAction == ListItemActionEnum.Change)
            {
                await parentView.EditOrder(seletedItem);
            }
            else
            if (listItemAction == ListItemActionEnum.Sep)
            {
                seletedItem.Separator = !seletedItem.Separator;
            }
            else
            if (listItemAction == ListItemActionEnum.Remove)
            {
                seletedItem.Delete();
                jeDelete = true;
            }

            // The working copy is consolidated before the movement leaves the displayed list, so
            // both reflect the removal.
            if (jeDelete)
            {
                StulObjednavkyWorker.StulPohyby_AktualniObjednavka_KonsolidovatPohybyVznikleOdstranenim(parentView.viewModel.StulPolozky_WorkCopy);
                parentView.viewModel.CurrentOrderHistoryList.Remove(seletedItem);
            }
            // The total is recalculated after every action, even an edit or a separator toggle.
            parentView.viewModel.CastkaSumaRefresh();

            return true;
        }

        public async void Add_Clicked(object sender, EventArgs e)
        {
            await itemAction(ListItemActionEnum.Plus);
        }

        public async void Minus_Clicked(object sender, EventArgs e)
        {
            await itemAction(ListItemActionEnum.Minus);
        }

        public async void EditLastOrder_Clicked(object sender, EventArgs e)
        {
            await itemAction(ListItemActionEnum.Change);
        }

        public async void Separator_Clicked(object sender, EventArgs e)
        {
            await itemAction(ListItemActionEnum.Sep);
        }

        public async void RemoveItem_Clicked(object sender, EventArgs e)
        {
            await itemAction(ListItemActionEnum.Remove);
        }

        private void EditOrder(StulPolozka polozka)
        {
        }

        public void Storno_Clicked(object sender, EventArgs e)
        {
        }

        #region History List

        /// <summary>
        /// A null selection, as when the selection is cleared, is ignored.
        /// </summary>
        private void CurrentOrderHistoryList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            var items = ((TableDetail)this.Parent).viewModel.CurrentOrderHistoryList;
            int seq = ((StulPolozkaPohyb)e.SelectedItem).Seq;
            // Flags are synced by Seq: selecting Seq 3 clears a set flag on Seq 1 and sets it on
            // every item with Seq 3.
            foreach (var item in items)
            {
                if (item.IsSelected && item.Seq != seq)
                    item.IsSelected = false;
                else if (!item.IsSelected && item.Seq == seq)
                    item.IsSelected = true;
            }
            ((StulPolozkaPohyb)e.SelectedItem).IsSelected = true;
        }

        #endregion

        private async void CancelOrder_Clicked(object sender, EventArgs e)
        {
            await ((TableDetail)this.Parent).CancelOrder();
        }

        private async void FinishOrder_Clicked(object sender, EventArgs e)
        {
            await ((TableDetail)this.Parent).FinishOrder();
        }

        private async void Payment_Clicked(object sender, EventArgs e)
        {
            await ((TableDetail)this.Parent).PayOrder();
        }

        private async void OnPoznamkaObj_Clicked(object sender, EventArgs e)
        {
            // The note values are read from the parent's BindingContext, cast to
            // TableDetailViewModel.
            TableDetailViewModel tdViewModel = (TableDetailViewModel)((TableDetail)this.Parent).BindingContext;
            var viewModel = new Views.PoznamkaEditViewModel
            {
                IdTable = tdViewModel.IdStul,
                Note = tdViewModel.PoznamkaObj,
                TableName = tdViewModel.Stul,
                IsObjPoznamka = true,
            };
            // The edit page receives this source and completes it; awaiting its task holds this
            // handler until then, and a false result leaves the note unchanged.
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
            Views.PoznamkaEdit poznPage = new Views.PoznamkaEdit(viewModel, taskCompletionSource);
            await Navigation.PushAsync(poznPage);
            if (!await taskCompletionSource.Task)
                return;
            ((TableDetail)this.Parent).viewModel.PoznamkaObj = poznPage.ViewModel.Note;
        }

    }
}
