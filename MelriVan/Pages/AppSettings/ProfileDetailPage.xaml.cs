using MelriVan.Common;
using MelriVan.Models.Core;
using MelriVan.Services.Interface;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.AppSettings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileDetailPage : ContentPage
    {
        /// <summary>
        /// Editable copy of the profile's fields; it is the page's BindingContext, so the save and
        /// delete handlers read back whatever the user has edited.
        /// </summary>
        ProfileDetailViewModel viewModel;

        IToast _toastService { get; }

        public ProfileDetailPage(ClientConfigItemURL clientProfileItem)
        {
            InitializeComponent();

            viewModel = new ProfileDetailViewModel();

            // A new profile gets a fixed title; an existing profile named "Office" gets "Detail
            // profilu Office".
            viewModel.Title = clientProfileItem.IsNewProfile ? "Nový profil" : "Detail profilu " + clientProfileItem.Name;
            viewModel.Id = clientProfileItem.Id;
            viewModel.Name = clientProfileItem.Name;
            viewModel.Addr = clientProfileItem.Addr;
            viewModel.Port = clientProfileItem.Port;
            viewModel.Secured = clientProfileItem.Secured;
            viewModel.IsCloud = clientProfileItem.IsCloud;
            viewModel.IsTest = clientProfileItem.IsTest;

            BindingContext = viewModel;

            _toastService = DependencyService.Resolve<IToast>();

            if (clientProfileItem.IsNewProfile)
            {
                // When the profile is new, the page drops whichever toolbar item is declared first
                // in the XAML; existing profiles keep every item.
                ToolbarItems.RemoveAt(0);
            }
        }

        async void SaveProfileButtonClicked(object sender, EventArgs e)
        {
            // A null or empty name stops the save with a toast; a name of only spaces still
            // passes.
            if (string.IsNullOrEmpty(viewModel.Name) || viewModel.Name.Length < 1)
            {
                _toastService.Show("Název profilu nemůže být prázdný.");
                return;
            }

            // A fresh item is built from the edited values, leaving the object passed to the
            // constructor unchanged.
            ClientConfigItemURL item = new ClientConfigItemURL
            {
                Id = viewModel.Id,
                Name = viewModel.Name,
                Addr = viewModel.Addr,
                Port = viewModel.Port,
                Secured = viewModel.Secured,
                IsCloud = viewModel.IsCloud,
                IsTest = viewModel.IsTest,
            };

            // MessagingCenter.Send runs subscribers synchronously, so listeners get the item
            // before the page is popped.
            MessagingCenter.Send(this, AppConstants.AddEditProfileMessage, item);
            await Navigation.PopAsync();
        }

        async void DeleteProfileClicked(object sender, EventArgs e)
        {
            // DisplayAlert returns true only for "Ano"; choosing "Ne" leaves the page open with
            // nothing sent.
            if (await DisplayAlert("Smazat profil?", "Opravdu chcete smazat profil " + viewModel.Name, "Ano", "Ne"))
            {
                ClientConfigItemURL item = new ClientConfigItemURL
                {
                    Id = viewModel.Id,
                    Name = viewModel.Name,
                    Addr = viewModel.Addr,
                    Port = viewModel.Port,
                    Secured = viewModel.Secured,
                    IsCloud = viewModel.IsCloud,
                    IsTest = viewModel.IsTest,
                };

                // The payload has the same shape as a save, but goes under the delete message key.
                MessagingCenter.Send(this, AppConstants.DeleteProfileMessage, item);
                await Navigation.PopAsync();
            }
        }
    }
}
