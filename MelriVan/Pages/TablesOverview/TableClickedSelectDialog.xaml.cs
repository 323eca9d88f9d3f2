/*
 * Shows a popup of actions for a tapped table and returns the chosen action as the popup's result.
 * The constructor binds a new view model, stores the table on it and sets which buttons are
 * visible from the table operation already in progress. Each button handler closes the popup with
 * one TableActionEnum value, and Cancel closes it with null.
 */
using MelriVan.Models.Core;
using MelriVan.Models.Pokladna;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.TablesOverview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableClickedSelectDialog : Xamarin.CommunityToolkit.UI.Views.Popup
    {
        /// <summary>
        /// The same instance as BindingContext; the constructor sets its visibility flags and the
        /// selected table.
        /// </summary>
        private TableClickedSelectDialogViewModel viewModel;

        public TableClickedSelectDialog(StulAktualniOpTypeEnum aktualniOperace, RestauraceStoly selectedTable)
        {
            InitializeComponent();

            BindingContext = viewModel = new TableClickedSelectDialogViewModel();

            // Every action starts visible, so any operation value not matched by the switch below
            // leaves all five buttons shown.
            viewModel.DetailVisible = true;
            viewModel.PresaditVisible = true;
            viewModel.RozdelitVisible = true;
            viewModel.CastecnaPlatbaVisible = true;
            viewModel.PlatbaVisible = true;

            viewModel.SelectedTable = selectedTable;

            // Each of the four listed operations hides every action except Detail. For example,
            // while PresaditZ is in progress, only Detail can be picked.
            switch (aktualniOperace)
            {
                case StulAktualniOpTypeEnum.PresaditZ:
                    viewModel.PresaditVisible = false;
                    viewModel.RozdelitVisible = false;
                    viewModel.CastecnaPlatbaVisible = false;
                    viewModel.PlatbaVisible = false;
                    break;
                case StulAktualniOpTypeEnum.PresaditNa:
                    viewModel.PresaditVisible = false;
                    viewModel.RozdelitVisible = false;
                    viewModel.CastecnaPlatbaVisible = false;
                    viewModel.PlatbaVisible = false;
                    break;
                case StulAktualniOpTypeEnum.RozdelitZ:
                    viewModel.PresaditVisible = false;
                    viewModel.RozdelitVisible = false;
                    viewModel.CastecnaPlatbaVisible = false;
                    viewModel.PlatbaVisible = false;
                    break;
                case StulAktualniOpTypeEnum.RozdelitNa:
                    viewModel.PresaditVisible = false;
                    viewModel.RozdelitVisible = false;
                    viewModel.CastecnaPlatbaVisible = false;
                    viewModel.PlatbaVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Each handler ends the popup at once, and the value passed to Dismiss becomes the popup's
        /// result.
        /// </summary>
        private void Detail_Clicked(object sender, EventArgs e)
        {
            Dismiss(TableActionEnum.Detail);
        }

        private void Presadit_Clicked(object sender, EventArgs e)
        {
            Dismiss(TableActionEnum.Presadit);
        }

        private void Rozdelit_Clicked(object sender, EventArgs e)
        {
            Dismiss(TableActionEnum.Rozdelit);
        }

        private void CastecnaPlatba_Clicked(object sender, EventArgs e)
        {
            Dismiss(TableActionEnum.CastecnaPlatba);
        }

        private void Platba_Clicked(object sender, EventArgs e)
        {
            Dismiss(TableActionEnum.Platba);
        }

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            // A null result tells the caller that no action was chosen.
            Dismiss(null);
        }
    }
}
