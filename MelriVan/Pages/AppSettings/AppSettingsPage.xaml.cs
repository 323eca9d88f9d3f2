/*
 * Settings page code-behind that builds its view model once, on first appearance, and fills the
 * environment picker from every EnvironmentEnum value. Profiles are reloaded on every appearance.
 * Tapping a profile or the add button opens ProfileDetailPage. The update check downloads a JSON
 * manifest for the installed major.minor version and switches four visibility flags on the view
 * model; the install button only broadcasts an ApplicationUpdateMessage through MessagingCenter.
 * Five quick taps unlock advanced settings, and environment changes are saved to
 * AppPropRuntime.AppConfig at once. All handlers use viewModel, so they rely on OnAppearing having
 * run first.
 */
using System;
using System.Linq;
using System.Net.Http;
using Autofac;
using MelriVan.Models.Core;
using MelriVan.Services;
using MelriVan.Services.Interface;
using MelriVan.Common;
using MelriVan.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.AppSettings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppSettingsPage
    {
        private AppSettingsViewModel viewModel;

        /// <summary>
        /// Tap-counting state for ShowDeveloperOptions_Tapped. LastTap is null before the first tap
        /// and again after advanced settings are unlocked.
        /// </summary>
        private DateTime? LastTap = null;
        private byte NumberOfTaps = 0;
        private const int NumberOfTapsRequired = 5;
        private const int ToleranceInMs = 1000;

        private IToast _toastService { get; }
        /// <summary>
        /// Cleared on the first OnAppearing, so returning from ProfileDetailPage keeps the same
        /// view model and its update-check state.
        /// </summary>
        private bool bFirstAppear = true;

        public AppSettingsPage()
        {
            InitializeComponent();
            _toastService = DependencyService.Resolve<IToast>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (bFirstAppear)
            {
                bFirstAppear = false;
                BindingContext = viewModel = new AppSettingsViewModel();
                viewModel.SearchUpdateVisible = true;
                viewModel.CurrentVersionUpdatedVisible = false;
                viewModel.UpdateButtonVisible = false;
                viewModel.NewVersionAvailableVisible = false;
                viewModel.IsAdvancedSettingsVisible = AppPropRuntime.AppConfig.IsAdvancedOptionEnabled;
                viewModel.EnvironmentList = new System.Collections.ObjectModel.ObservableCollection<RunEnvironment>();

				foreach(EnvironmentEnum value in Enum.GetValues(typeof(EnvironmentEnum)))
				{
                    viewModel.EnvironmentList.Add(new RunEnvironment { EnvironmentItem = value });
				}

                // Matched by EnvironmentItem rather than by reference, because the saved config
                // holds its own RunEnvironment instance. If nothing matches, SelectedEnvironment
                // stays unset.
                var selectedEnv = viewModel.EnvironmentList.Where(w => w.EnvironmentItem == AppPropRuntime.AppConfig.Environment.EnvironmentItem).FirstOrDefault();

                if(selectedEnv != null)
				{
                    viewModel.SelectedEnvironment = selectedEnv;
				}    
            }
            
            // Runs on every appearance, so profile changes made in ProfileDetailPage show up when
            // the user navigates back.
            viewModel.GetProfilesCommand.Execute(null);
            // The saved environment is matched by EnvironmentItem again, so the picker gets an
            // instance from EnvironmentList.
            viewModel.SelectedEnvironment = viewModel.EnvironmentList.Where(w => w.EnvironmentItem == AppPropRuntime.AppConfig.Environment.EnvironmentItem).FirstOrDefault();
        }

        async void OnProfileSelected(object sender, SelectedItemChangedEventArgs args)
        {
            if (args.SelectedItem == null) return;
            if (!(args.SelectedItem is ClientConfigItemURL profile)) return;

            await Navigation.PushAsync(new ProfileDetailPage(profile));

            // Clearing the selection lets the same profile be opened again. The change event this
            // raises carries a null item, which the first check returns on.
            ProfilesList.SelectedItem = null;
        }

        async void AddProfileClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ProfileDetailPage(new ClientConfigItemURL { IsNewProfile = true }));
        }

        private void OnAutoUpdateButtonClicked(object sender, EventArgs e)
        {
            // VersionTracking.CurrentVersion must parse as a Version. For example, "2.3.1" gives
            // Major 2 and Minor 3, which select the update APK URL.
            var currentVersion = new Version(VersionTracking.CurrentVersion);

            MessagingCenter.Send<ApplicationUpdateMessage>(new ApplicationUpdateMessage
            {
                FileName = AppConstants.UpdateFileName,
                FullFilePath = AppConstants.UpdateApkUrl(currentVersion.Major, currentVersion.Minor)
            }, "ApplicationUpdateMessage");
        }

        async void OnSearchUpdateClicked(object sender, EventArgs e)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    viewModel.IsBusy = true;

                    var currentVersion = new Version(VersionTracking.CurrentVersion);
                    client.DefaultRequestHeaders.Add("User-Agent", AppConstants.IdProdApp);

                    // The manifest URL is built from the installed major and minor version only,
                    // so each major.minor line reads its own manifest.
                    using (HttpResponseMessage response = await client.GetAsync(new Uri(AppConstants.ServerManifestUrl(currentVersion.Major, currentVersion.Minor))))
                    {
                        using (HttpContent responseContent = response.Content)
                        {
                            var resultAsJson = await responseContent.ReadAsStringAsync();
                            // Any failure here or above (network, JSON, a null or unparsable
                            // manifest.Version) is caught below and shown as a toast.
                            var manifest = (PackageManifest)JSONHelper.NetDeserialize(resultAsJson, typeof(PackageManifest));
                            var serverVersion = new Version(manifest.Version);


                            // CompareTo returns -1 only when the installed version is older. An
                            // equal or newer installed version shows "up to date" and no update
                            // button.
                            if (currentVersion.CompareTo(serverVersion) == -1)
                            {
                                viewModel.SearchUpdateVisible = false;
                                viewModel.UpdateButtonVisible = true;
                                viewModel.CurrentVersionUpdatedVisible = false;
                                viewModel.NewVersionAvailableVisible = true;
                                viewModel.ServerAppVersion = serverVersion.ToString();
                            }
                            else
                            {
                                viewModel.SearchUpdateVisible = false;
                                viewModel.UpdateButtonVisible = false;
                                viewModel.CurrentVersionUpdatedVisible = true;
                                viewModel.NewVersionAvailableVisible = false;
                                viewModel.ServerAppVersion = serverVersion.ToString();
                            }
                        }
                    }

                    // IsBusy is reset on both the success path and the catch path, so the busy
                    // indicator never sticks.
                    viewModel.IsBusy = false;
                }
                catch (Exception ex)
                {
                    viewModel.IsBusy = false;
                    await _toastService.ShowAlert(ex.Message);
                }
            }
        }

        private void ShowDeveloperOptions_Tapped(object sender, EventArgs e)
        {
            // Taps less than 1000 ms apart count up, and a gap of 1000 ms or more restarts the
            // count at 1. The first tap has a null LastTap and goes to the else branch, taking the
            // count from 0 to 1. Taps two to four raise it to 4, and the fifth sees 4 == 5 - 1 and
            // unlocks.
            if (LastTap.HasValue && (DateTime.Now - LastTap.Value).TotalMilliseconds >= ToleranceInMs)
            {
                NumberOfTaps = 1;
                LastTap = DateTime.Now;
            }
            else
            {
                if (NumberOfTaps == NumberOfTapsRequired - 1)
                {
                    AppPropRuntime.AppConfig.IsAdvancedOptionEnabled = true;
                    viewModel.IsAdvancedSettingsVisible = true;
                    _toastService.Show("Aktivováno rozšiřující nastavení");
                    // Saved so the flag survives a restart; OnAppearing reads it when the page is
                    // next created.
                    ObjectHelper.SaveAppConfig();
                    // Both fields are reset so later taps start counting from scratch.
                    NumberOfTaps = 0;
                    LastTap = null;
                }
                else
                {
                    NumberOfTaps++;
                    LastTap = DateTime.Now;
                }
            }
        }

        private void Environment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The picked environment is written to the shared config and saved immediately, with
            // no confirmation step.
            AppPropRuntime.AppConfig.Environment = viewModel.SelectedEnvironment;
            ObjectHelper.SaveAppConfig();
        }
    }
}
