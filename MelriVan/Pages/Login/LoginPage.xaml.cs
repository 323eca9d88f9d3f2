/*
 * Runs the tabbed login screen. The constructor creates the client core and the view model, then
 * subscribes to cancel messages and APK download progress messages. Each time the page appears, it
 * reloads the profile list and then restores the saved tab, user name and profile. Progress
 * messages update the view model's busy and progress state.
 */
using MelriVan.Models.Core;
using MelriVan.Pages.Login;
using MelriVan.Services;
using MelriVan.Services.Interface;
using MelriVan.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Login
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : TabbedPage
	{
		internal LoginViewModel viewModel;
        internal ClientCoreBase clientCoreBase;

		public LoginPage()
		{
			InitializeComponent();
            BarBackgroundColor = Color.FromHex("#505050");

			 clientCoreBase = ClientCore.CreateInstance(null);
			 viewModel = new LoginViewModel();

			 // Set to true here and cleared in OnAppearing after profiles first load, so it is
			 // true only until the first appearance.
			 ClientCoreBase.This.Props.FirstViewLoginPage = true;

			 MessagingCenter.Subscribe<CancelTaskMessage>(this, "CancelTaskMessage", CancelConnecting) ;
			 MessagingCenter.Subscribe<ApplicationUpdateProgressMessage>(this, "ApplicationUpdateProgressMessage", ApkFileDownloadingCallback);

		}


		protected override async void OnAppearing()
		{
			base.OnAppearing();
			BindingContext = viewModel;

			// Profiles must load before the restore below, because the saved profile is looked up
			// by Id in ProfileList.
			await loadProfiles();

			if(ClientCoreBase.This.Props.FirstViewLoginPage)
            {
                ClientCoreBase.This.Props.FirstViewLoginPage = false;
            }

			// A value of 1 opens the first tab and restores the user name. A value of 2 opens the
			// second tab. Any other value leaves the current tab as it is.
			if(AppPropRuntime.AppConfig.LastLoginTabPage == 1)
			{
				LoginPageTabPage.CurrentPage = LoginPageTabPage.Children[0];
				viewModel.UserName = AppPropRuntime.AppConfig.LastUserName; 

				// FirstOrDefault returns null when no Id matches, which clears the selection. The
				// branch for tab 2 keeps the current selection in that case.
				if (viewModel.ProfileList !=null) viewModel.SelectedProfile = viewModel.ProfileList.Where(w => w.Id == AppPropRuntime.AppConfig.LastLoginProfileId).FirstOrDefault();
			}
			else if(AppPropRuntime.AppConfig.LastLoginTabPage == 2)
			{
				LoginPageTabPage.CurrentPage = LoginPageTabPage.Children[1];
				if (viewModel.ProfileList != null) 
				{
					var profile = viewModel.ProfileList.Where(w => w.Id == AppPropRuntime.AppConfig.LastLoginProfileId).FirstOrDefault();
					if (profile != null)
					{
						viewModel.SelectedProfile = profile;
					}
				}
			}
		}



		private async System.Threading.Tasks.Task loadProfiles()
		{			
			try
			{	
				if(viewModel.ProfileList == null)
				{
					viewModel.ProfileList = new System.Collections.ObjectModel.ObservableCollection<ClientConfigItemURL>();
				}
				viewModel.ProfileList.Clear();

				IProfileService profileService = DependencyService.Resolve<IProfileService>();
				viewModel.ProfileList = await profileService.LoadProfilesAsync();
				
			}
			catch (Exception ex)
			{
				// Any failure is rethrown wrapped, so OnAppearing stops before restoring the tab.
				throw new AppException(ex);
			}
		}

		private void CancelConnecting(CancelTaskMessage cancelConnecting)
		{
			
			ClientCoreBase.This.CancelCurrentAction();
		}
				
		/// <summary>
		/// Zobrazení průběhu stahování aktualizace (APK souboru)
		/// </summary>
		private void ApkFileDownloadingCallback(ApplicationUpdateProgressMessage updateProgressMessage)
		{
			if (updateProgressMessage == null) return;
			lock (this)
			{
				viewModel.DownloadingProgressByte = updateProgressMessage.BytesReceived.ToString();
				// For example, 512000 received of 1024000 gives 0.5.
				viewModel.DownloadingProgressValue = (double)updateProgressMessage.BytesReceived / (double)updateProgressMessage.TotalBytesToReceive; 
				viewModel.IsBusy = viewModel.IsDownloading = updateProgressMessage.IsApkFileDownloading;
				if (viewModel.IsBusy)
				{
					viewModel.BusyText = "Probíhá stahování";
				}
				else
				{
					viewModel.BusyText = null;
				}
			}
		}


	}
}
