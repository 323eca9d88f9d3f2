/*
 * View model for editing one connection profile: id, name, address, optional port, and the
 * secured, cloud and test flags, each set through SetProperty. Two commands flip the cloud and
 * test flags. Each command is created on first use and then reused.
 */
using System.Windows.Input;
using Xamarin.Forms;
using MelriVan.Models.Core;
using MelriVan.Common;
using MelriVan.Services;
using MelriVan.Pages.AppSettings;
using MelriVan.Models;
using MelriVan.Models.Pokladna;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;

namespace MelriVan.Pages.AppSettings
{
    public class ProfileDetailViewModel : BaseViewModel
    {
        ICommand _changeIsCloud;
        public ICommand ChangeIsCloudCommand
        {
            // Built on first read and kept in the field, so every binding that reads the property
            // gets the same command instance.
            get => _changeIsCloud ?? (_changeIsCloud = new Command(changeIsCloud));
        }

        ICommand _changeIsTest;
        public ICommand ChangeIsTestCommand
        {
            get => _changeIsTest ?? (_changeIsTest = new Command(changeIsTest));
        }

        int id;
        public int Id
        {
            get => id;
            set => SetProperty(ref id, value);
        }

        string name;
        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        string addr;
        public string Addr
        {
            get => addr;
            set => SetProperty(ref addr, value);
        }

        /// <summary>
        /// Nullable, so a profile can leave the port unset.
        /// </summary>
        int? port;
        public int? Port 
        {
            get => port;
            set => SetProperty(ref port, value);
        }

        bool secured;
        public bool Secured {
            get => secured;
            set => SetProperty(ref secured, value);
        }

        bool isCloud;
        public bool IsCloud
        {
            get => isCloud;
            set => SetProperty(ref isCloud, value);
        }

        bool isTest;
        public bool IsTest
        {
            get => isTest;
            set => SetProperty(ref isTest, value);
        }
        
        public ProfileDetailViewModel()
        {
        }

        /// <summary>
        /// Toggles through the property rather than the field, so the change goes through
        /// SetProperty like any other edit.
        /// </summary>
        private void changeIsTest()
        {
            IsTest = !IsTest;
        }

        private void changeIsCloud()
        {
            IsCloud = !IsCloud;
        }
    }
}
