/*
 * Handles a PIN login tab: keypad buttons build a PIN string in a view model shared with the
 * parent login page, and the login button sends the selected profile name and that PIN to the
 * client core. On each appearance the page takes the view model and client core from its parent,
 * re-subscribes to login messages so they show as busy text, preselects the last used profile and
 * refreshes the environment. A login attempt runs only when both profile name and PIN are
 * non-empty; otherwise a toast is shown.
 */
using MelriVan.Models.Core;
using MelriVan.Pages.AppSettings;
using MelriVan.Services.Interface;
using MelriVan.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginByPinTabPage : ContentPage
    {
        private LoginViewModel viewModel;
        private Services.ClientCoreBase clientCoreBase;

        private IToast _toastService { get; }

        private bool firstAppear = true;

        public LoginByPinTabPage()
        {
            InitializeComponent();

            _toastService = DependencyService.Resolve<IToast>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (viewModel == null)
            {
                // Parent must be a LoginPage; the cast throws otherwise. The reference is fetched
                // once and reused on later appearances.
                viewModel = ((LoginPage)Parent).viewModel;
            }

            if (clientCoreBase == null)
            {
                clientCoreBase = ((LoginPage)Parent).clientCoreBase;
            }

            // Removing before adding keeps exactly one subscription, so repeated appearances don't
            // attach the handler twice.
            clientCoreBase.LoginMessageChanged -= OnLoginMessageChanged;
            clientCoreBase.LoginMessageChanged += OnLoginMessageChanged;

            if (viewModel.ProfileList != null)
            {
                // Picks the profile whose Id equals the saved last login profile Id; if none
                // matches, the current selection is left unchanged.
                var profile = viewModel.ProfileList.Where(w => w.Id == AppPropRuntime.AppConfig.LastLoginProfileId).FirstOrDefault();
                if (profile != null)
                {
                    viewModel.SelectedProfile = profile;
                }
            }

            viewModel.RefreshEnvironment();

            firstAppear = false;
        }

        async void MenuItemSettingsClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AppSettingsPage());
        }

        private void OnLoginMessageChanged(object sender, string message)
        {
            viewModel.BusyText = message;
        }

        private void addCharToPassword(string charToAdd)
        {
            if (string.IsNullOrEmpty(viewModel.UserPin))
            {
                viewModel.UserPin = "";
            }
            // Each keypress appends one digit with no length limit, e.g. "12" plus "3" gives
            // "123".
            viewModel.UserPin += charToAdd;
        }

        void OnButton0Clicked(object sender, EventArgs e)
        {
            addCharToPassword("0");
        }

        void OnButton1Clicked(object sender, EventArgs e)
        {
            addCharToPassword("1");
        }

        void OnButton2Clicked(object sender, EventArgs e)
        {
            addCharToPassword("2");
        }

        void OnButton3Clicked(object sender, EventArgs e)
        {
            addCharToPassword("3");
        }

        void OnButton4Clicked(object sender, EventArgs e)
        {
            addCharToPassword("4");
        }

        void OnButton5Clicked(object sender, EventArgs e)
        {
            addCharToPassword("5");
        }

        void OnButton6Clicked(object sender, EventArgs e)
        {
            addCharToPassword("6");
        }

        void OnButton7Clicked(object sender, EventArgs e)
        {
            addCharToPassword("7");
        }

        void OnButton8Clicked(object sender, EventArgs e)
        {
            addCharToPassword("8");
        }

        void OnButton9Clicked(object sender, EventArgs e)
        {
            addCharToPassword("9");
        }

        void OnButtonCClicked(object sender, EventArgs e)
        {
            // Clears the whole PIN rather than removing only the last digit.
            viewModel.UserPin = "";
        }

        async void OnLoginButtonClicked(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(viewModel.SelectedProfile?.Name) && !String.IsNullOrEmpty(viewModel.UserPin))
            {
                // Records this tab as the last used login tab before the attempt, so it is stored
                // whether or not login succeeds.
                AppPropRuntime.AppConfig.LastLoginTabPage = 2;

                // Busy state with a cancel option covers the awaited login; messages raised
                // meanwhile replace BusyText through OnLoginMessageChanged.
                viewModel.IsBusy = true;
                viewModel.BusyText = "Přihlašování";
                viewModel.CancelTaskVisible = true;
                await clientCoreBase.Login(viewModel.SelectedProfile.Name, LoginTypeEnum.PIN, null, viewModel.UserPin, Navigation);
                viewModel.IsBusy = false;
                viewModel.BusyText = null;
                viewModel.CancelTaskVisible = false;
            }
            else
            {
                // Asks the user to enter a PIN and select a profile.
                await _toastService.ShowAlert("Zadejte pin a vyberte profil.");
            }
        }
    }
}
