/*
 * Loads payment history from the API service into an observable list for a Xamarin.Forms page. The
 * command starts an async load that skips if busy, clears the list, sends an empty request and
 * appends the returned items only on success.
 */
using MelriVan.Models.Api;
using MelriVan.Models.Core;
using MelriVan.Services.Interface;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace MelriVan.Pages.Payment
{
    public class PaymentHistoryViewModel : BaseViewModel
    {
        ICommand _getPaymentHistoryData;

        private IToast _toastService { get; }
        private IApiService _apiService { get; }


        ObservableCollection<PaymentHistoryItem> paymentHistoryList;

        /// <summary>
        /// Created lazily on first access, then reused.
        /// </summary>
        public ICommand GetPaymentHistoryCommand => _getPaymentHistoryData ?? (_getPaymentHistoryData = new Command(GetPaymentHistoryData));
        public ObservableCollection<PaymentHistoryItem> PaymentHistoryList
        {
            get => paymentHistoryList;
            set => SetProperty(ref paymentHistoryList, value);
        }
        public PaymentHistoryItem SelectedPaymentHistory { get; set; }

        public RunEnvironment Environment => AppPropRuntime.AppConfig.Environment;

        /// <summary>
        /// True only for the RC and Test environments.
        /// </summary>
        public bool EnvironmentLabelVisible => Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test;

        public PaymentHistoryViewModel()
        {
            _toastService = DependencyService.Resolve<IToast>();
            _apiService = DependencyService.Resolve<IApiService>();
            paymentHistoryList = new ObservableCollection<PaymentHistoryItem>();
        }


        private async void GetPaymentHistoryData()
        {
            if (IsBusy)
                return;

            // Cleared before the call, so a failed response leaves the list empty.
            paymentHistoryList.Clear();

            IsBusy = true;
            GetHistoriePlatebResponse response = await _apiService.GetHistoriePlateb(new GetHistoriePlatebRequest());
            IsBusy = false;

            if (!response.IsSuccess)
                return;

            // Items are appended to the existing collection rather than assigning a new one, so
            // bound views keep the same instance.
            foreach (PaymentHistoryItem item in response.PaymentHistoryList)
            {
                paymentHistoryList.Add(item);
            }
        }
    } 
}
