/*
 * Holds one RestauraceStoly table and five boolean visibility flags that a dialog binds to.
 * Nothing in this class sets them itself, so the code that opens the dialog must assign
 * SelectedTable and each flag. Every setter hands its backing field by reference to the inherited
 * SetProperty, which does the storing.
 */
using MelriVan.Models.Core;
using MelriVan.Models.Pokladna;

namespace MelriVan.Pages.TablesOverview
{
    public class TableClickedSelectDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields should be written only through their properties, because a direct
        /// assignment skips SetProperty.
        /// </summary>
        RestauraceStoly selectedTable;
        bool detailVisible;
        bool presaditVisible;
        bool rozdelitVisible;
        bool castecnaPlatbaVisible;
        bool platbaVisible;

        public RestauraceStoly SelectedTable
        {
            get => selectedTable;
            set => SetProperty(ref selectedTable, value);
        }

        /// <summary>
        /// The flags are independent: none reads SelectedTable or another flag, so any combination
        /// is accepted, including all false.
        /// </summary>
        public bool DetailVisible
        {
            get => detailVisible;
            set => SetProperty(ref detailVisible, value);
        }
        public bool PresaditVisible
        {
            get => presaditVisible;
            set => SetProperty(ref presaditVisible, value);
        }
        public bool RozdelitVisible
        {
            get => rozdelitVisible;
            set => SetProperty(ref rozdelitVisible, value);
        }
        public bool CastecnaPlatbaVisible
        {
            get => castecnaPlatbaVisible;
            set => SetProperty(ref castecnaPlatbaVisible, value);
        }
        public bool PlatbaVisible
        {
            get => platbaVisible;
            set => SetProperty(ref platbaVisible, value);
        }
    }
}
