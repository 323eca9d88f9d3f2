/*
 * Contract for loading, saving and selecting client configuration profiles, where a selection can
 * be made by profile name or by numeric id.
 */
using MelriVan.Models.Core;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace MelriVan.Services.Interface
{
    public interface IProfileService
    {
        Task<ObservableCollection<ClientConfigItemURL>> LoadProfilesAsync();
        /// <summary>
        /// Returns an AppException value describing the outcome of the save.
        /// </summary>
        Task<AppException> SaveProfilesAsync(ObservableCollection<ClientConfigItemURL> profilesToSave);
        Task<ClientConfigItemURL> GetSelectedProfile();
        Task<ClientConfigItemURL> SetSelectedProfile(string profileName);
        Task<ClientConfigItemURL> SetSelectedProfile(int profileId);
    }
}
