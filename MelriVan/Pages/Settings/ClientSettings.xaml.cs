/*
 * Code-behind for a settings page: it creates a view model as the binding context, pops the page
 * after a successful save or on cancel, and lets the user choose StulBarvaUzamceny in a colour
 * picker popup.
 */
using MelriVan.Services.Interface;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientSettings
    {
        ClientSettingsViewModel viewModel;
        IToast _toastService { get; }

        public ClientSettings()
        {
            InitializeComponent();
            _toastService = DependencyService.Resolve<IToast>();
            viewModel = new ClientSettingsViewModel();
            this.BindingContext = viewModel;
        }

        async void Save_Clicked(object sender, EventArgs e)
        {
            // A false result from Store leaves the page open with its edits intact.
            if (await viewModel.Store())
            {
                await Navigation.PopAsync();
            }
        }

        async void Cancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void StulBarvaUzamceny_Clicked(object sender, EventArgs e)
        {
            // The picker opens preset to the current colour.
            var popup = new ColorPickerDialog(viewModel.StulBarvaUzamceny);
            // A null result (Zrušit) keeps the colour.
            if (await Navigation.ShowPopupAsync(popup) is Color color)
                viewModel.StulBarvaUzamceny = color;
        }
    }
}
