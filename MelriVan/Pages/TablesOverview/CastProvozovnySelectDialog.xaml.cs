/*
 * Shows a popup listing parts of an establishment and closes it with the one the user picks. The
 * constructor sets a view model as binding context and hands it the collection. Each button click
 * ends the popup with a result.
 */
using MelriVan.Models.Core;
using System;
using System.Collections.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.TablesOverview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CastProvozovnySelectDialog : Xamarin.CommunityToolkit.UI.Views.Popup
    {
        CastProvozovnySelectDialogViewModel viewModel;

        public CastProvozovnySelectDialog(ObservableCollection<ProvozovnaCastItem> castiProvozovny)
        {
            InitializeComponent();

            this.viewModel = new CastProvozovnySelectDialogViewModel();
            this.BindingContext = viewModel;
            viewModel.CastiProvozovny = castiProvozovny;
        }

        private void CastProvozovnyButton_Clicked(object sender, EventArgs e)
        {
            // The clicked button's BindingContext is passed to Dismiss unchanged, with no cast to
            // ProvozovnaCastItem.
            var item = ((Button)sender).BindingContext;
            Dismiss(item);
        }

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            // A null result tells the caller the dialog was cancelled rather than a part being
            // chosen.
            Dismiss(null);
        }
    }

    class CastProvozovnySelectDialogViewModel : BaseViewModel
    {
        ObservableCollection<ProvozovnaCastItem> _castiProvozovny;
        public ObservableCollection<ProvozovnaCastItem> CastiProvozovny
        {
            get { return _castiProvozovny; }
            // Assigned through BaseViewModel's SetProperty.
            set { SetProperty(ref _castiProvozovny, value); }
        }
    }
}
