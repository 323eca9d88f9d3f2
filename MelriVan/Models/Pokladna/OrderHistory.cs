/*
 * Holds one bindable row of an order's history, with the item text, quantities, prices, discount
 * and note for a line on a table. Most settable values go through SetProperty from BaseViewModel.
 * The identifier properties and OriginalQuantity are plain auto-properties that bypass it.
 * OrderHistoryUpdate reuses the whole row and adds an Action to it.
 */
using MelriVan.Models.Core;
using System;

namespace MelriVan.Models.Pokladna
{
    public class OrderHistory : BaseViewModel
    {
        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }

        private bool separator;
        public bool Separator
        {
            get => separator;
            set => SetProperty(ref separator, value);
        }

        /// <summary>
        /// Computed on every read from Item. Setting Item raises no separate notice for HasHistory.
        /// </summary>
        public bool HasHistory { get => Item != null; }

        public int IdKod { get; set; }

        public int IdMenu { get; set; }

        public int IdPolozkaAktualni { get; set; }

        public int? IdStul { get; set; }

        private string item;

        public string Item
        {
            get { return item; }
            set { SetProperty(ref item, value); }
        }

        /// <summary>
        /// Plain auto-property: unlike Quantity, changing it does not go through SetProperty.
        /// </summary>
        public decimal? OriginalQuantity { get; set; }

        private decimal? quantity;
        public decimal? Quantity
        {
            get { return quantity; }
            set { SetProperty(ref quantity, value); }
        }

        private decimal? price;

        public decimal? Price
        {
            get { return price; }
            set { SetProperty(ref price, value); }
        }

        private decimal? unitPrice;
        public decimal? UnitPrice
        {
            get => unitPrice;
            set => SetProperty(ref unitPrice, value);
        }

        private int? moveQty;

        public int? MoveQty
        {
            get { return moveQty; }
            set { SetProperty(ref moveQty, value); }
        }

        private decimal discount;

        public decimal Discount
        {
            get { return discount; }
            set { SetProperty(ref discount, value); }
        }

        private string note;

        public string Note
        {
            get { return note; }
            set { SetProperty(ref note, value); }
        }

    }

    /// <summary>
    /// Carries the same fields as a history row, plus the Action value of
    /// OrderHistoryUpdateActionEnum.
    /// </summary>
    public class OrderHistoryUpdate : OrderHistory
    {
        public OrderHistoryUpdateActionEnum Action { get; set; }
    }

}
