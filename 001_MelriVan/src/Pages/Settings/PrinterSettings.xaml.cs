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

        async void Save_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void Cancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
