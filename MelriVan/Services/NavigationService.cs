/*
 * Implements the navigation service interface with an Initialize that does no work and returns
 * null.
 */
using System.Threading.Tasks;
using MelriVan.Services.Interface;

namespace MelriVan.Services
{
    public class NavigationService : INavigationService
    {
        public Task Initialize()
        {
            return null;
        }
    }
}
