/*
 * Keeps the list of server connection profiles as one JSON file in the user's documents folder and
 * reports which profile is selected. Loading waits while a save is flagged as in progress. Every
 * failure is shown as a toast alert and turned into null or an AppException rather than thrown.
 * The selection methods load a fresh copy and change flags on that copy only; nothing is written
 * back until SaveProfilesAsync is called with the list.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MelriVan.Common;
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Services.Interface;
using Xamarin.Forms;

namespace MelriVan.Services
{
    public class ProfileService : IProfileService
    {
        /// <summary>
        /// Set for the span of a save so LoadProfilesAsync can wait instead of reading a
        /// half-written file.
        /// </summary>
        private bool savingFile;
        private string settingFilepath;
        /// <summary>
        /// Cancelling this ends a load that is waiting on a save; the resulting exception is caught
        /// in LoadProfilesAsync and shown as a toast.
        /// </summary>
        public CancellationTokenSource CancellationToken;

        public ProfileService()
        {
            settingFilepath = Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments),
                AppConstants.ProfilesFileName);

            savingFile = false;
            CancellationToken = new CancellationTokenSource();
        }

        public async Task<ObservableCollection<ClientConfigItemURL>> LoadProfilesAsync()
        {
            try
            {
                int tryCount = 0;
                while (savingFile)
                {
                    await Task.Delay(300, CancellationToken.Token);
					// Waits for up to 21 delays, about 6.3 seconds: the check runs after each
					// delay and throws once tryCount has reached 20.
					if (tryCount >= 20)
						throw new Exception("File " + settingFilepath + " is locked");

					tryCount++;
                }

                string fileContent = null;
                // A missing file throws here, which ends in the toast below with a null result.
                using (var reader = File.OpenText(settingFilepath))
                    fileContent = await reader.ReadToEndAsync();

                if (fileContent != null)
                    return (ObservableCollection<ClientConfigItemURL>)JSONHelper.NetDeserialize(fileContent, typeof(ObservableCollection<ClientConfigItemURL>), 0);

            }
            catch (Exception e)
            {
                await DependencyService.Resolve<IToast>(DependencyFetchTarget.GlobalInstance).ShowAlert($"Chyba při načítání profilů: {e.Message}");
            }

            return null;
        }

        public async Task<AppException> SaveProfilesAsync(ObservableCollection<ClientConfigItemURL> profilesToSave)
        {
            try
            {
                // Returns null on success and the wrapped exception on failure, and the flag is
                // cleared on both paths.
                savingFile = true;
                string fileContent = JSONHelper.NetSerialize(profilesToSave);

                using (StreamWriter sw = new StreamWriter(settingFilepath, false))
                {
                    sw.Write(fileContent);
                }

                savingFile = false;
            }
            catch (Exception ex)
            {
                savingFile = false;
                await DependencyService.Resolve<IToast>(DependencyFetchTarget.GlobalInstance).ShowAlert($"Chyba při ukládání profilů: {ex.Message}");

                return new AppException(ex);
            }

            return null;
        }

        public async Task<ClientConfigItemURL> GetSelectedProfile()
        {
            var profiles = await LoadProfilesAsync();
            if (profiles == null)
                return null;

            foreach (ClientConfigItemURL profile in profiles)
            {
                // The first selected profile wins; if none is flagged, the result is null.
                if (profile.IsSelected)
                {
                    return profile;
                }
            }

            return null;
        }

        public async Task<ClientConfigItemURL> SetSelectedProfile(string profileName)
        {
            ClientConfigItemURL selectedProfile = new ClientConfigItemURL();
            var profiles = await LoadProfilesAsync();
            if (profiles == null)
                return selectedProfile;

            foreach (ClientConfigItemURL profile in profiles)
            {
                // Every profile with a matching name is flagged and the last match is returned.
                // With no match, all flags are cleared and a new empty profile comes back, as it
                // also does when loading fails.
                if (profile.Name == profileName)
                {
                    profile.IsSelected = true;
                    selectedProfile = profile;
                }
                else
                {
                    profile.IsSelected = false;
                }
            }

            return selectedProfile;
        }

        public async Task<ClientConfigItemURL> SetSelectedProfile(int profileId)
        {
            ClientConfigItemURL selectedProfile = new ClientConfigItemURL();
            var profiles = await LoadProfilesAsync();
            if (profiles != null)
            {
                foreach (ClientConfigItemURL profile in profiles)
                {
                    // Same rules as the name overload, matched on Id.
                    if (profile.Id == profileId)
                    {
                        profile.IsSelected = true;
                        selectedProfile = profile;
                    }
                    else
                    {
                        profile.IsSelected = false;
                    }
                }
            }

            return selectedProfile;
        }

        public static string FormatEndpoint(NetworkProtocolTypeEnum protocolType, ClientConfigItemURL clientConfigItemURL, string suffix)
        {
            // A null profile falls back to the shared empty profile, so GetUrl is always called on
            // an object.
            if (clientConfigItemURL == null)
            {
                clientConfigItemURL = ClientConfigItemURL.Empty;
            }

            return clientConfigItemURL.GetUrl(protocolType, suffix);
        }
    }
}
