using MelriVan.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPayment : ContentPage
    {
        /// <summary>
        /// Kept as a property so the click handlers call the same view model instance that the XAML
        /// bindings use.
        /// </summary>
        public TestPaymentViewModel viewModel { get; private set; }
        public TestPayment()
        {
            InitializeComponent();
            // One assignment sets both the property and BindingContext, so the two start out as
            // the same object.
            BindingContext = viewModel = new TestPaymentViewModel();
        }

        void PaymentOk_Clicked(object sender, EventArgs args)
        {
            // Each preset handler passes a fixed number to DoPayment.
            viewModel.DoPayment(1111);
        }
        void PaymentDeclined_Clicked(object sender, EventArgs args)
        {
            viewModel.DoPayment(1122);
        }
        void PaymentTimeout_Clicked(object sender, EventArgs args)
        {
            viewModel.DoPayment(1123);
        }
        void PaymentError_Clicked(object sender, EventArgs args)
        {
            viewModel.DoPayment(1124);
        }

        void CustomPayment_Clicked(object sender, EventArgs args)
        {
            // CustomAmount is read when the button is clicked, so whatever value the view model
            // holds at that moment is used.
            viewModel.DoPayment(viewModel.CustomAmount);
        }
    }
}
