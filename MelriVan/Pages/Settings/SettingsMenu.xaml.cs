using MelriVan.Pages.Payment;
using MelriVan.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Settings
{
    /// <summary>
    /// Settings hub opened by the gear of the tables overview.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsMenu : ContentPage
    {
        public SettingsMenu()
        {
            InitializeComponent();
            BindingContext = new SettingsMenuViewModel();
        }

        async void PaymentHistory_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PaymentHistory());
        }

        async void ClientSettings_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ClientSettings());
        }

        async void PrinterSettings_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PrinterSettings());
        }

        async void TestPayment_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new TestPayment());
        }

        async void Logout_Tapped(object sender, EventArgs e)
        {
            // Closes the socket and returns to the login page at the root.
            await ClientCore.This.Logout();
        }
    }
}
