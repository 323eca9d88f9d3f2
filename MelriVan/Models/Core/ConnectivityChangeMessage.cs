/*
 * Carries whether an internet connection exists and which Xamarin.Essentials connection profile is
 * active.
 */
using Xamarin.Essentials;

namespace MelriVan.Models.Core
{
    public class ConnectivityChangeMessage
    {
        public const string Name = "ConnectivityChangeMessage";

        public bool IsInternetConnection { get; set; }
        public ConnectionProfile ActiveConnectionProfile { get; set; }


    }
}
