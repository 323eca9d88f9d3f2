/*
 * Backs a settings page with a list of server profiles, the installed app version, progress of an
 * app update download and an environment choice for advanced settings. The constructor pads the
 * installed version to four parts and subscribes this instance to three MessagingCenter messages.
 * Download progress messages update the progress fields and the shared IsBusy flag. Add/edit and
 * delete messages from ProfileDetailPage change Profiles, and each handler then saves the whole
 * list through IProfileService. GetProfilesCommand swaps Profiles for the list the same service
 * loads, and skips the load while IsBusy is set, including during a download.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

using MelriVan.Common;
using MelriVan.Models.Core;
using Xamarin.Essentials;
using MelriVan.Services.Interface;
 

namespace MelriVan.Pages.AppSettings
{
    public class AppSettingsViewModel : BaseViewModel
    {
        private ObservableCollection<ClientConfigItemURL> profiles;
        private ICommand _getProfilesCommand;

        #region Property | Poperties

        /// <summary>
        /// Can be replaced as a whole by LoadItemsCommand, so the message handlers read this
        /// property each time instead of keeping a reference.
        /// </summary>
        public ObservableCollection<ClientConfigItemURL> Profiles
        {
            get { return profiles; }
            set => SetProperty(ref profiles, value);
        }

        /// <summary>
        /// Created on first read and cached, so every binding gets the same Command instance.
        /// </summary>
        public ICommand GetProfilesCommand => _getProfilesCommand ?? (_getProfilesCommand = new Command(LoadItemsCommand));

        private string _appVersion;
        public string AppVersion
        {
            get { return _appVersion; }
            set => SetProperty(ref _appVersion, value);
        }

        private string _serverAppVersion;
        public string ServerAppVersion
        {
            get { return _serverAppVersion; }
            set => SetProperty(ref _serverAppVersion, value);
        }

        /// <summary>
        /// Parsed again on each read; the constructor pads AppVersion to four parts, so "1.2" gives
        /// Version 1.2.0.0.
        /// </summary>
        public Version AppVersionVersion => new Version(AppVersion);


        private bool _isDownloading;
        public bool IsDownloading
        {
            get { return _isDownloading; }
            set => SetProperty(ref _isDownloading, value);
        }

        private bool _searchUpdateVisible;
        public bool SearchUpdateVisible
        {
            get { return _searchUpdateVisible; }
            set => SetProperty(ref _searchUpdateVisible, value);
        }

        private bool _updateButtonVisible;
        public bool UpdateButtonVisible
        {
            get { return _updateButtonVisible; }
            set => SetProperty(ref _updateButtonVisible, value);
        }

        private bool _currentVersionUpdatedVisible;
        public bool CurrentVersionUpdatedVisible
        {
            get { return _currentVersionUpdatedVisible; }
            set => SetProperty(ref _currentVersionUpdatedVisible, value);
        }

        private bool _newVersionAvailableVisible;
        public bool NewVersionAvailableVisible
        {
            get { return _newVersionAvailableVisible; }
            set => SetProperty(ref _newVersionAvailableVisible, value);
        }

        private double _downloadingProgressValue;
        public double DownloadingProgressValue
        {
            get { return _downloadingProgressValue; }
            set => SetProperty(ref _downloadingProgressValue, value);
        }


        private string _downloadingProgressByte;
        public string DownloadingProgressByte
        {
            get { return _downloadingProgressByte; }
            set => SetProperty(ref _downloadingProgressByte, value);
        }

        #region pokrocile nastaveni
        private bool _isAdvancedSettingsVisible;
        public bool IsAdvancedSettingsVisible
        {
            get { return _isAdvancedSettingsVisible; }
            set => SetProperty(ref _isAdvancedSettingsVisible, value);
        }

        private ObservableCollection<RunEnvironment> environmentList;
        public ObservableCollection<RunEnvironment> EnvironmentList
        {
            get { return environmentList; }
            set => SetProperty(ref environmentList, value);
        }


        private RunEnvironment selectedEnvironment;
        public RunEnvironment SelectedEnvironment
        {
            get { return selectedEnvironment; }
            set => SetProperty(ref selectedEnvironment, value);
        }
        #endregion

        #endregion




        #region konstruktory|navraty


        public AppSettingsViewModel()
        {
            this.Title = "Nastavení";
            Profiles = new ObservableCollection<ClientConfigItemURL>();

            // Starts with no download running and zero progress shown.
            IsDownloading = false;
            DownloadingProgressValue = 0;
            DownloadingProgressByte = "0";

            #region appVersion
            string[] partsOfVersionName = VersionTracking.CurrentVersion?.Split('.');
            if (partsOfVersionName != null && partsOfVersionName.Length >= 2 && partsOfVersionName.Length <= 4)
            {
                // Filled up to four parts, e.g. "1.2" gives "1.2.0.0" and "1.2.3.4" stays.
                AppVersion = VersionTracking.CurrentVersion + string.Concat(Enumerable.Repeat(".0", 4 - partsOfVersionName.Length)); }
                else{
                        AppVersion = "0.0.0.0";
                    }
            #endregion


            #region odběr správ

            // The message type is also the sender type, so any sender of this message drives the
            // progress fields.
            MessagingCenter.Subscribe<ApplicationUpdateProgressMessage>(this, "ApplicationUpdateProgressMessage", ApkFileDownloadingCallback);


            // Profiles are matched by Id: no match means a new profile, and a match means an edit
            // of the entry already in the list.
            MessagingCenter.Subscribe<ProfileDetailPage, ClientConfigItemURL>(this, AppConstants.AddEditProfileMessage, async (obj, item) =>
            {
                if (this.Profiles == null)
                {
                    this.Profiles = new ObservableCollection<ClientConfigItemURL>();
                }

                var oldItem = this.Profiles.Where(w => w.Id == item.Id).FirstOrDefault();

                // Přidat nový profil do seznamu
                if (oldItem == null)
                {
                    item.IsNewProfile = false;

                    // New Ids are one above the current maximum, so Ids 1 and 3 give 4, and an
                    // empty list starts at 1.
                    if (this.Profiles.Count == 0)
                    {
                        item.Id = 1;
                    }
                    else
                    {
                        item.Id = this.Profiles.Max(x => x.Id) + 1;
                    }

                    this.Profiles.Add(item);
                }
                else
                // Upravení aktuálního a uložení
                {
                    // Only these six fields are copied onto the existing instance, so it stays the
                    // same object in the collection, and other fields of the incoming item are
                    // dropped.
                    oldItem.Name = item.Name;
                    oldItem.Addr = item.Addr;
                    oldItem.Port = item.Port;
                    oldItem.Secured = item.Secured;
                    oldItem.IsCloud = item.IsCloud;
                    oldItem.IsTest = item.IsTest;

                }
                // Runs after either branch and persists the entire collection, not just the
                // changed profile.
                await DependencyService.Resolve<IProfileService>().SaveProfilesAsync(this.Profiles);
            });

            // smazat profil
            MessagingCenter.Subscribe<ProfileDetailPage, ClientConfigItemURL>(this, AppConstants.DeleteProfileMessage, async (obj, item) =>
            {
                // A null item is ignored and nothing is saved.
                if (item != null)
                {
                    // The passed item is a fresh copy, so the entry with its Id is removed;
                    // the list is saved either way.
                    this.Profiles.Remove(this.Profiles.FirstOrDefault(w => w.Id == item.Id));
                    await DependencyService.Resolve<IProfileService>().SaveProfilesAsync(this.Profiles);
                }
            });
            #endregion


        }

        /// <summary>
        /// Guarded by IsBusy so overlapping taps don't start a second load.
        /// </summary>
        private async void LoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                if (this.Profiles == null)
                {
                    this.Profiles = new ObservableCollection<ClientConfigItemURL>();
                }

                // Clears the old collection first, which notifies its bound views, before the
                // setter swaps in the loaded one.
                this.Profiles.Clear();

                this.Profiles = await DependencyService.Resolve<IProfileService>().LoadProfilesAsync();
                }
            catch (Exception ex)
            {
                // Any load failure is rethrown wrapped in AppException; as this method is async
                // void, it surfaces on the caller's synchronization context and not to the
                // command.
                throw new AppException(ex);
            }
            finally
            {
                // Reset even when loading fails, so the command works again afterwards.
                IsBusy = false;
            }
        }


    #endregion


        private void ApkFileDownloadingCallback(ApplicationUpdateProgressMessage updateProgressMessage)
        {
            if (updateProgressMessage == null)
                return;

            // The lock keeps the progress fields of one message together when callbacks arrive on
            // different threads.
            lock (this)
            {
                this.DownloadingProgressByte = updateProgressMessage.BytesReceived.ToString();
                // Fraction from 0 to 1, e.g. 512 of 2048 bytes gives 0.25; a total of 0 gives
                // infinity or NaN, since the division is in floating point.
                this.DownloadingProgressValue = ((double)updateProgressMessage.BytesReceived) / updateProgressMessage.TotalBytesToReceive;
                // Both flags follow the message, so while a download runs IsBusy is true and
                // LoadItemsCommand returns at once.
                this.IsBusy =this.IsDownloading= updateProgressMessage.IsApkFileDownloading;

                // The busy text is shown only while a download is in progress and cleared once the
                // message reports it has stopped.
                if (IsBusy == true)
                {
                    this.BusyText = "Probíhá stahování";
                }
                else
                {
                    this.BusyText = null;
                }
            }
        }


    }
}
