/*
 * Page listing payment history: one view model serves as binding context, each appearance reloads
 * the history through its command, and the buttons act on the selected entry, either reprinting
 * its receipt through a detail view model or opening the detail page, both keyed by IdStul and
 * IdStulOp.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentHistory : ContentPage
    {
        private PaymentHistoryViewModel viewModel;
        public PaymentHistory()
        {
            InitializeComponent();
            // The same instance stays in the field so the handlers read the selection that the
            // bindings update.
            BindingContext = viewModel = new PaymentHistoryViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including the return from the detail page, so the list
            // reloads then too.
            viewModel.GetPaymentHistoryCommand.Execute(null);
        }

        void BackButton_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
        }

        async void TiskUctenkyButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // With no selected entry the click does nothing.
            if (viewModel.SelectedPaymentHistory != null)
            {
                PaymentDetailViewModel vm = new PaymentDetailViewModel(viewModel.SelectedPaymentHistory.IdStul, viewModel.SelectedPaymentHistory.IdStulOp);
                await vm.Reprint();
            }
        }

        void DetailPlatby_Clicked(System.Object sender, System.EventArgs e)
        {
            if (viewModel.SelectedPaymentHistory != null)
            {
                Navigation.PushAsync(new PaymentDetail(viewModel.SelectedPaymentHistory.IdStul, viewModel.SelectedPaymentHistory.IdStulOp));
            }
        }
    }
}
