/*
 * Holds the login screen's bindable state: the message, credentials, PIN, the profile list with
 * its selection, and the download progress fields, each set through SetProperty so that bound
 * views are notified. The environment badge is derived from the shared app configuration on every
 * read. It therefore has no backing field, and views refresh it only when RefreshEnvironment
 * raises the change for both Environment and EnvironmentLabelVisible.
 */
using MelriVan.Models.Core;
using MelriVan.Services.Interface;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace MelriVan.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
		public string LoginMessage
			{
				get => loginMessage;
				set => SetProperty(ref loginMessage, value);
			}
		private string loginMessage;
		public string UserName
		{
			get => userName;
			set => SetProperty(ref userName, value);
		}
		private string userName;
		public string UserPassword
			{
				get => userPassword;
				set => SetProperty(ref userPassword, value);
			}
		private string userPassword;
		public string UserPin
			{
				get => userPin;
				set => SetProperty(ref userPin, value);
			}
		private string userPin;
		public bool UserNameReadOnly
		{
			// Plain auto-property: setting it raises no change notification, unlike the
			// SetProperty-backed properties around it.
			get;
			set;
		}
		public System.Collections.ObjectModel.ObservableCollection<ClientConfigItemURL> ProfileList
        {
			get => profileList;
			set => SetProperty(ref profileList, value);
        }
		private System.Collections.ObjectModel.ObservableCollection<ClientConfigItemURL> profileList;
		public ClientConfigItemURL SelectedProfile
		{
			get => selectedProfile;
			set => SetProperty(ref selectedProfile, value);
		}
		private ClientConfigItemURL selectedProfile;

		public RunEnvironment Environment
		{
			get => AppPropRuntime.AppConfig.Environment;
		}

		public bool EnvironmentLabelVisible
        {
			get
            {
                // A null environment hides the badge; otherwise the badge shows only for RC and
                // Test.
                if (Environment != null)
                {
					if (Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test)
					{
						return true;
					}
				}
				return false;
            }
        }

		public LoginViewModel()
        {
			Title = "Přihlášení";
		}

		/// <summary>
		/// Po tlačítku Nastavení URL > mohl se změnit titulek prostředí
		/// </summary>
		public void RefreshEnvironment()
        {
			// Both must be raised: EnvironmentLabelVisible is computed from Environment, and
			// neither has a setter that would notify on its own.
			OnPropertyChanged(nameof(Environment));
			OnPropertyChanged(nameof(EnvironmentLabelVisible));
		}
		private double _downloadingProgressValue;
        public double DownloadingProgressValue
        {
			get => _downloadingProgressValue;
			set => SetProperty(ref _downloadingProgressValue, value);
        }

		private string _downloadingProgressByte;
        public string DownloadingProgressByte
        {
			get => _downloadingProgressByte;
			set => SetProperty(ref _downloadingProgressByte, value);
        }

		private bool _isDownloading;
        public bool IsDownloading
        {
			get => _isDownloading;
			set => SetProperty(ref _isDownloading, value);
        }

    }
}
