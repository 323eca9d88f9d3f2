/*
 * Holds the tables overview screen's state: the full and filtered table lists, the premises
 * sections, the active section's name and colour, and the pending table operation. PendingOpType
 * drives which of the change-table and split-table panels is visible, and its setter raises both
 * flags. AktualniCastProvozovnyId is a public field that starts at -1, so updates to it raise no
 * notification. Color in this file is the Xamarin.Forms type, the only Color brought into scope
 * here.
 */
using System;
using MelriVan.Models.Api;
using MelriVan.Models.Core;
using MelriVan.Models.Pokladna;
using MelriVan.Services.Interface;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace MelriVan.ViewModels
{
    public partial class TablesOverviewViewModel : BaseViewModel
    {

        #region ICommands
        ICommand newTableCommand;
        /// <summary>
        /// Built on first read and cached in newTableCommand.
        /// </summary>
        public ICommand NewTableCommand => newTableCommand ?? (newTableCommand = new Command(NewTableClicked));
        #endregion ICommands

        private async void NewTableClicked()
        {
        }

        /// <summary>
        /// Plain auto-property, while the filtered list notifies on replacement. List&lt;T&gt;
        /// raises no collection events, so changes show only when a new list is assigned to
        /// RestauraceStolyFiltered.
        /// </summary>
        public List<RestauraceStoly> ListRestauraceStoly { get; set; }
        public List<RestauraceStoly> RestauraceStolyFiltered
        {
            get => _restauraceStolyFiltered;
            set => SetProperty(ref _restauraceStolyFiltered, value);
        }
        List<RestauraceStoly> _restauraceStolyFiltered;

        /// <summary>
        /// Cast provozovny - zalozky PLACU
        /// </summary>
 
        public ObservableCollection<ProvozovnaCastItem> CastiProvozovny 
        {
            get => _castiProvozovny;
            set => SetProperty(ref _castiProvozovny, value);
        }
        ObservableCollection<ProvozovnaCastItem> _castiProvozovny;

        public StulAktualniOpTypeEnum PendingOpType
        {
            get => _pendingOpType;
            set
            {
                // Both visibility flags are computed from PendingOpType, so they are raised here
                // by name after it changes.
                SetProperty(ref _pendingOpType, value);
                OnPropertyChanged(nameof(ChangeTableVisible));
                OnPropertyChanged(nameof(SplitTableVisible));
            }
        }
        StulAktualniOpTypeEnum _pendingOpType;

        /// <summary>
        /// Aktualni cast.
        /// </summary>
        public int AktualniCastProvozovnyId = -1;

        public RestauraceStoly RestauraceStolyChangeTable
        {
            get => _restauraceStolyChangeTable;
            set => SetProperty(ref _restauraceStolyChangeTable, value);
        }
        RestauraceStoly _restauraceStolyChangeTable;

        public bool ChangeTableVisible
        {
            // True only while PendingOpType is PresaditZ.
            get => PendingOpType == StulAktualniOpTypeEnum.PresaditZ;
        }

        public RestauraceStoly RestauraceStolySplitTable
        {
            get => _restauraceStolySplitTable;
            set => SetProperty(ref _restauraceStolySplitTable, value);
        }
        RestauraceStoly _restauraceStolySplitTable;

        public RestauraceStoly RestauraceStolyPaymentTable
        {
            get => _restauraceStolyPaymentTable;
            set => SetProperty(ref _restauraceStolyPaymentTable, value);
        }
        RestauraceStoly _restauraceStolyPaymentTable;

        public bool SplitTableVisible
        {
            // True only while PendingOpType is RozdelitZ.
            get => PendingOpType == StulAktualniOpTypeEnum.RozdelitZ;
        }

        public StulAktualni StulAktualni { get; set; }

        public RunEnvironment Environment => AppPropRuntime.AppConfig.Environment;
        /// <summary>
        /// True only for the RC and Test environments.
        /// </summary>
        public bool EnvironmentLabelVisible => Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test;

        public List<StulPolozka> StulPolozky_WorkCopy { get; set; }

        #region AdditionalProp
        public string ActiveCastProvozovnyNazev
        {
            get => _activeCastProvozovnyNazev;
            set => SetProperty(ref _activeCastProvozovnyNazev, value);
        }
        /// <summary>
        /// Public backing field: assigning it directly bypasses SetProperty and raises no change
        /// for ActiveCastProvozovnyNazev.
        /// </summary>
        public string _activeCastProvozovnyNazev;
        public Color ActiveCastProvozovnyBgColor { get => _activeCastProvozovnyBgColor; set => SetProperty(ref _activeCastProvozovnyBgColor, value); }
        Color _activeCastProvozovnyBgColor;
        #endregion

        #region ctor
        public TablesOverviewViewModel()
        {
        }
        #endregion

    }
}
