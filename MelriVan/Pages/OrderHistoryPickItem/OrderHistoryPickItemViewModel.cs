/*
 * Backs a page that shows the items of a source table and a target list, either for moving items
 * to another table or, when PageType is Payment, for a partial payment. Totals and titles are
 * computed from the current tables and lists rather than stored. Changes to the lists' contents do
 * not refresh the totals by themselves, so callers set ChangeOrderList after moving items to
 * rebind both sums.
 */
using System;
using Xamarin.Forms;
using MelriVan.Services.Interface;
using System.Collections.ObjectModel;
using MelriVan.Models.Pokladna;
using System.Linq;
using MelriVan.Models.Core;

namespace MelriVan.Pages.OrderHistoryPickItem
{
    public class OrderHistoryPickItemViewModel : BaseViewModel
    {
        IToast _toastService { get; }

        public OrderHistoryPickItemTypeEnum PageType { get; set; }
        public string PageTitle
        {
            get
            {
                // PageType raises no change notification, so it should be set before the page
                // binds to this caption.
                if (PageType != OrderHistoryPickItemTypeEnum.Payment)
                {
                    return "Přesazení ze stolu";
                }
                else
                {
                    return "Částečná platba";
                }
            }
        }

        private RestauraceStoly _fromTable;
        public RestauraceStoly FromTable
        {
            get
            {
                return _fromTable;
            }
            set
            {
                SetProperty(ref _fromTable, value);
                // FromTableTitle is derived from FromTable, so its change is raised here by hand.
                OnPropertyChanged("FromTableTitle");
            }
        }

        public decimal? FromTableTotalPrice
        {
            get
            {
                // A null list yields null, an empty list yields 0; items priced 120 and 80 give
                // 200.
                return FromTableOrderList?.Sum(s => s.CenaSlevaPolozka);
            }
        }

        public string FromTableTitle
        {
            get 
            { 
                return FromTable?.Stul; 
            }
        }

        /// <summary>
        /// Write-only trigger: the assigned value is ignored and only both total notifications are
        /// raised.
        /// </summary>
        public bool ChangeOrderList
        {
            set
            {
                OnPropertyChanged("FromTableTotalPrice");
                OnPropertyChanged("ToTableTotalPrice");
            }
        }

        private ObservableCollection<StulPolozka> _fromTableOrderList;

        public ObservableCollection<StulPolozka> FromTableOrderList
        {
            get { return _fromTableOrderList;  }
            set
            {
                // Replacing the list does not notify FromTableTotalPrice; set ChangeOrderList
                // afterwards.
                SetProperty(ref _fromTableOrderList, value);
            }
        }

        private RestauraceStoly _toTable;
        public RestauraceStoly ToTable
        {
            get
            {
                return _toTable;
            }
            set
            {
                SetProperty(ref _toTable, value);
                OnPropertyChanged("ToTableTitle");
            }
        }
		public RunEnvironment Environment => AppPropRuntime.AppConfig.Environment;
        public bool EnvironmentLabelVisible
        {
            get
            {
                // The label shows only in the RC and Test environments.
                return Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test;
            }
        }

        private ObservableCollection<StulPolozka> _toTableOrderList;

        public ObservableCollection<StulPolozka> ToTableOrderList
        {
            get { return _toTableOrderList; }
            set
            {
                SetProperty(ref _toTableOrderList, value);
            }
        }

        public decimal? ToTableTotalPrice
        {
            get
            {
                return ToTableOrderList?.Sum(s => s.CenaSlevaPolozka);
            }
        }

        public string ToTableTitle
        {
            get
            {
                // Outside Payment mode ToTable must be set, since its Stul is read without a null
                // check.
                if (PageType != OrderHistoryPickItemTypeEnum.Payment)
                {
                    return ToTable.Stul;
                }
                // In Payment mode ToTable is not read, so it may be null.
                return "Částečná platba";
            }
        }
        public OrderHistoryPickItemViewModel()
        {
            _toastService = DependencyService.Resolve<IToast>();
        }
    }
}
