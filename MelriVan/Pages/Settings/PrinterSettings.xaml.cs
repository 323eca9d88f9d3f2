using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Settings
{
    /// <summary>
    /// Where each report prints (server, client printer), the printer and the margins.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrinterSettings : ContentPage
    {
        PrinterSettingsViewModel viewModel;

        public PrinterSettings()
        {
            InitializeComponent();
            BindingContext = viewModel = new PrinterSettingsViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (viewModel.ReportSettingsList == null)
                await viewModel.Load();
        }

        async void Save_Clicked(object sender, EventArgs e)
        {
            // On failure the page stays open with the user's choices.
            if (await viewModel.Store())
            {
                await Navigation.PopAsync();
            }
        }

        async void Cancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
