/*
 * Shows a payment's details bound to a view model; the two-id constructor sets the ids on it and
 * refreshes, and buttons go back, reprint or submit a storno.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetail : ContentPage
    {
        PaymentDetailViewModel viewModel;


        /// <summary>
        /// These fields are never assigned, so the parameterless constructor passes 0 for both ids.
        /// </summary>
        int idStul;
        int idStulOp;

        public PaymentDetail()
        {
            InitializeComponent();

            BindingContext = viewModel = new PaymentDetailViewModel(idStul, idStulOp);
        }

        /// <summary>
        /// Chaining to this() creates viewModel first, so the ids can be set on it before
        /// RefreshData.
        /// </summary>
        public PaymentDetail(int idStul, int idStulOp)
            : this()
        {
            this.viewModel.IdStul = idStul;
            this.viewModel.IdStulOp = idStulOp;
            this.viewModel.RefreshData();
        }

        void BackButton_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
        }

        async void TiskUctenkyButton_Clicked(System.Object sender, System.EventArgs e)
        {
           await viewModel.Reprint();
        }

        async void StornoPlatby_Clicked(System.Object sender, System.EventArgs e)
        {
            // The page closes only when StornoSubmit returns true.
            if (await viewModel.StornoSubmit())
            {
                await Navigation.PopAsync();
            }
        }
    }
}
