/*
 * Page hosted in a NewTable parent: it takes the parent's view model on first appearance, requires
 * a table name before asking the parent to create the table, and hands back navigation to the
 * parent.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelriVan.Services.Interface;
using MelriVan.ViewModels;

namespace MelriVan.Pages.NewTable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTableCreateTable
    {
        private IToast _toastService { get; }
        private NewTableViewModel viewModel;
        public NewTableCreateTable()
        {
            InitializeComponent();
            _toastService = DependencyService.Resolve<IToast>();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Taken here rather than in the constructor, when Parent may not yet be set; later
            // appearances keep the first instance.
            if (viewModel == null)
            {
                viewModel = ((NewTable)Parent).viewModel;
            }
        }
        private void OnOpenButtonClicked(object sender, EventArgs e)
        {
            // A whitespace-only name passes this check.
            if (string.IsNullOrEmpty(viewModel.TableName))
            {
                _toastService.Show("Vyplňte název stolu");
                return;
            }
            ((NewTable)Parent).CreateNewTable();
        }

        public void Back_Clicked(object sender, EventArgs e)
        {
            ((NewTable)Parent).OnBackButtonClicked(sender, e);
        }

    }
}
