/*
 * A modal keypad page that builds a quantity one digit at a time in its view model, which is also
 * the binding context. A digit that would push the value past MaxQuantity resets it to zero, and
 * the clear button also sets it to zero. OK raises OKClicked and then closes the modal page, while
 * Cancel only closes it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.OrderHistoryPickItem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoveQuantity : ContentPage
    {
        private MoveQuantityViewModel viewModel;

        /// <summary>
        /// Carries no value: handlers read the entered number from the view model's Quantity.
        /// </summary>
        public event EventHandler OKClicked;

        public MoveQuantity()
        {
            InitializeComponent();

            BindingContext = viewModel = new MoveQuantityViewModel();
            viewModel.Quantity = 0;
        }

       
        /// <summary>
        /// Runs the parameterless constructor first, then replaces its default view model, so the
        /// Quantity of the passed view model is kept as it is.
        /// </summary>
        public MoveQuantity(MoveQuantityViewModel viewModelToSet) : this()
        {
            BindingContext = viewModel = viewModelToSet;
        }

        private void addQuantity(int number)
        {
            // Appends a digit in decimal, e.g. Quantity 12 and digit 5 give 125; if MaxQuantity is
            // 100 that exceeds it and becomes 0.
            viewModel.Quantity = viewModel.Quantity * 10 + number;

            if (viewModel.Quantity > viewModel.MaxQuantity)
            {
                viewModel.Quantity = 0;
            }
        }

        void ClrButton_Clicked(object sender, EventArgs e)
        {
            viewModel.Quantity = 0;
        }

        void ZeroButton_Clicked(object sender, EventArgs e)
        {
            addQuantity(0);
        }

        void OneButton_Clicked(object sender, EventArgs e)
        {
            addQuantity(1);
        }

        void TwoButton_Clicked(object sender, EventArgs e)
        {
            addQuantity(2);
        }

        void ThreeButton_Clicked(object sender, EventArgs e)
        {
            addQuantity(3);
        }

        void FourButton_Clicked(object sender, EventArgs e)
        {
            addQuantity(4);
        }

        void FiveButton_Clicked(object sender, EventArgs e)
        {
            addQuantity(5);
        }

        void SixButton_Clicked(object sender, EventArgs e)
        {
            addQuantity(6);
        }

        void SevenButton_Clicked(object sender, EventArgs e)
        {
            addQuantity(7);
        }

        void EightButton_Clicked(object sender, EventArgs e)
        {
            addQuantity(8);
        }

        void NineButton_Clicked(object sender, EventArgs e)
        {
            addQuantity(9);
        }

        void OkButton_Clicked(object sender, EventArgs e)
        {
            // Raised before the pop so handlers see the final Quantity while the page is still on
            // the modal stack.
            OKClicked?.Invoke(this, EventArgs.Empty);

            //vrácení na předešlou stranu
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Digits were already written to the view model, so Cancel leaves the typed Quantity there
        /// but raises no event.
        /// </summary>
        void CancelButton_Clicked(object sender, EventArgs e)
        {
            //vrácení na předešlou stranu
            Navigation.PopModalAsync();
        }
    }
}
