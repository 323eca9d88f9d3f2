/*
 * A payment tab page that takes its view model from the parent PaymentPage the first time it
 * appears. It sets the NetisknoutUctenku and TiskUctenkyVisible defaults from the session's
 * PlatbaUctenkaTisk setting, then calls CalculateHotoveKartou. Button handlers and the hardware
 * back button forward to commands and methods on that shared view model.
 */
using MelriVan.Models.Core;
using MelriVan.Services;
using MelriVan.Services.Interface;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentInfoTabPage : ContentPage
    {
        /// <summary>
        /// A get-only auto-property, so it can be assigned only in the constructor.
        /// </summary>
        private IToast _toastService { get; }
        private PaymentViewModel viewModel;

        public PaymentInfoTabPage()
        {
            InitializeComponent();
            _toastService = DependencyService.Resolve<IToast>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Initialization runs only on the first appearance, so later returns to this tab keep
            // the user's choices.
            if (viewModel == null)
            {
                // Assumes the parent is a PaymentPage; any other or missing parent throws here.
                viewModel = ((PaymentPage)this.Parent).viewModel;
                // If the session value matches neither branch below, the print toggle stays hidden
                // with NetisknoutUctenku true.
                viewModel.TiskUctenkyVisible = false;
                viewModel.NetisknoutUctenku = true;

                if (ClientCoreBase.This.CisnikAppSessionInfo.PlatbaUctenkaTisk == Models.Network.Contracts.JXCisnikSessionInfo.PlatbaUctenkaTiskEnum.UctenkyTiskVychoziNetisknout)
                {
                    viewModel.NetisknoutUctenku = true;
                    viewModel.TiskUctenkyVisible = true;
                } else if (ClientCoreBase.This.CisnikAppSessionInfo.PlatbaUctenkaTisk == Models.Network.Contracts.JXCisnikSessionInfo.PlatbaUctenkaTiskEnum.UctenkyTiskVychoziTisknout)
                {
                    viewModel.NetisknoutUctenku = false;
                    viewModel.TiskUctenkyVisible = true;
                }

                viewModel.CalculateHotoveKartou(bNewHotovoSelected: true);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            viewModel.ZrusitPlatbu.Execute(null);
            // Returning true consumes the back press, so the page is not popped directly and
            // ZrusitPlatbu handles leaving.
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            viewModel.ZrusitPlatbu.Execute(null);
        }

        private void PlatbaSSebouButton_Clicked(object sender, EventArgs e)
        {
            viewModel.ZaplatitCommand.Execute(PaymentTypeEnum.PlatbaSSebou);
        }

        private void PlatbaNaMisteButton_Clicked(object sender, EventArgs e)
        {
            viewModel.ZaplatitCommand.Execute(PaymentTypeEnum.PlatbaNaMiste);
        }

        private void PlatbaHotovostClicked(object sender, EventArgs e)
        {
            viewModel.CalculateHotoveKartou(bNewHotovoSelected: true);
        }

        private void PlatbaKartouClicked(object sender, EventArgs e)
        {
            viewModel.CalculateHotoveKartou(bNewHotovoSelected: false);
        }

        private void TiskUctenkyButton_Clicked(object sender, EventArgs e)
        {
            viewModel.NetisknoutUctenku = !viewModel.NetisknoutUctenku;
        }


    }
}
