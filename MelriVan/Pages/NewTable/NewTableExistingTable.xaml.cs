/*
 * Shows a page of existing tables and hands each choice, and the back action, to its parent page,
 * which must be a NewTable or the casts throw.
 */
using MelriVan.Models.Core;
using MelriVan.ViewModels;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.NewTable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTableExistingTable : ContentPage
    {
        private NewTableViewModel viewModel;

        public NewTableExistingTable()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The parent's view model is fetched on the first appearance only; later appearances
            // keep that instance.
            if (viewModel == null)
            {
                viewModel = ((NewTable)Parent ).viewModel;
            }
        }

        public void Table_Clicked(object sender, EventArgs e)
        {
            // Each table button must carry a ProvozovnaStulItem as its BindingContext, or this
            // cast throws.
            ProvozovnaStulItem item = (ProvozovnaStulItem)((Button)sender).BindingContext;
            ((NewTable)Parent).OpenExistingTable(item);
        }

         public void Back_Clicked(object sender, EventArgs e)
        {
            ((NewTable)Parent).OnBackButtonClicked(sender, e);
        }
    }
}
