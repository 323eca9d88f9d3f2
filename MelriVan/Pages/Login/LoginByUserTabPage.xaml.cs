/*
 * Logs the user in with a chosen profile, user name and password, as one tab of the parent
 * LoginPage. The page has no view model or client core of its own: on appearing it takes both from
 * that parent and reuses them. It routes the client core's login progress messages into the view
 * model's busy text. It preselects the last used profile and refreshes the environment. The login
 * button sets a busy state around the awaited Login call.
 */
using MelriVan.Models.Core;
using MelriVan.Services;
using MelriVan.Services.Interface;
using MelriVan.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;
using static MelriVan.ViewModels.LoginViewModel;

namespace MelriVan.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginByUserTabPage : ContentPage
    {
        /// <summary>
        /// Both fields are filled from the parent page on first appearance, so they stay null until
        /// OnAppearing runs.
        /// </summary>
        LoginViewModel viewModel;
        ClientCoreBase clientCoreBase;
        private IToast _toastService { get; }
        public LoginByUserTabPage()
        {
            InitializeComponent();
            _toastService = DependencyService.Resolve<IToast>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (viewModel == null)
            {
                // The cast assumes the page sits directly inside a LoginPage; any other parent
                // type throws here.
                viewModel = ((LoginPage)Parent).viewModel;
            }

            if (clientCoreBase == null)
            {
                clientCoreBase = ((LoginPage)Parent).clientCoreBase;
            }

            // Removing the handler before adding it leaves one subscription, however many times
            // the page reappears.
            clientCoreBase.LoginMessageChanged -= OnLoginMessageChanged;
            clientCoreBase.LoginMessageChanged += OnLoginMessageChanged;
            //úprava profilu dle naposlední k načtnému profilu
            if (viewModel.ProfileList != null)
            {
                // If no profile has the stored id, the current selection is kept.
                var lastProfile = viewModel.ProfileList.Where(w => w.Id == AppPropRuntime.AppConfig.LastLoginProfileId)
                    .FirstOrDefault();

                if (lastProfile != null) viewModel.SelectedProfile = lastProfile;
            }

            viewModel.RefreshEnvironment();
        }

        async void MenuItemSettingsClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AppSettings.AppSettingsPage());
        }

        private void OnLoginMessageChanged(object sender, string message)
        {
            viewModel.BusyText = message;
        }

        async void OnLoginButtonClicked(object sender, EventArgs e)
        {
            // Only the profile name and user name are checked here; the password is passed on as
            // entered.
            if (!string.IsNullOrEmpty(viewModel.SelectedProfile?.Name) && !string.IsNullOrEmpty(viewModel.UserName))
            {
                //přihlašování
                AppPropRuntime.AppConfig.LastLoginTabPage = 1;

                viewModel.IsBusy = true;
                viewModel.BusyText = "Přihlašování";
                viewModel.CancelTaskVisible = true;

                await clientCoreBase.Login(viewModel.SelectedProfile.Name, LoginTypeEnum.User,
                    viewModel.UserName, viewModel.UserPassword, Navigation);

                // This reset runs only after the awaited Login call returns.
                viewModel.IsBusy = false;
                viewModel.BusyText = null;
                viewModel.CancelTaskVisible = false;
            }
            else
            {
                await _toastService.ShowAlert("Zadejte uživatelské jméno, heslo a vyberte profil.");
            }
        }
    }
}
