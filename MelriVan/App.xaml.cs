/*
 * Sets up the application shell: a navigation page that starts at the login page, Xamarin.Forms
 * dependency resolution routed to an Autofac container, and handlers for app-wide messages and
 * barcode scans. Types are registered into a shared static builder through RegisterType, and
 * BuildContainer must run before anything is resolved, because the resolver reads the static
 * container when it is called. Login completion and reconnect cancelling clear busy state. An
 * upgrade notice is turned into an update-download message. A scanned EAN opens a coupon detail
 * page.
 */
using Autofac;
using MelriVan.Common;
using MelriVan.Models;
using MelriVan.Models.Core;
using MelriVan.Pages.Coupon;
using MelriVan.Pages.Login;
using MelriVan.Pages.Payment;
using MelriVan.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MelriVan
{
    public partial class App : Application
    {
        /// <summary>
        /// Shared by every App instance; registrations pile up here until BuildContainer builds
        /// them.
        /// </summary>
        private static readonly ContainerBuilder builder = new ContainerBuilder();
        /// <summary>
        /// Stays null until BuildContainer runs; the resolver set in the constructor dereferences
        /// it on every resolve.
        /// </summary>
        private static IContainer container;
        protected AppViewModel viewModel;

        public static bool CancelLoading { get; set; }

        public App()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // The lambda runs at resolve time, not now. Unregistered types yield null instead
                // of an Autofac exception.
                Xamarin.Forms.Internals.DependencyResolver.ResolveUsing(type => container.IsRegistered(type) ? container.Resolve(type) : null);
                StartupInfo.Init("Pokladna Droid", null, AppInfo.Version, "Pokladna Droid", "Pokladna Droid", "Client", null, null, true, false, null, null, "console", StartupInfo.DefNetworkPort, null, null, null, null, null);

                // Every handler below casts Current.MainPage to NavigationPage, so the root must
                // stay a NavigationPage.
                MainPage = new NavigationPage(new LoginPage());
                ((NavigationPage)Current.MainPage).BarBackgroundColor = Color.FromHex("#505050");
                BindingContext = viewModel = new AppViewModel();

                // Subscriptions match on these message-name strings, so senders must use exactly
                // the same names.
                MessagingCenter.Subscribe<ConnectivityChangeMessage>(this, "ConnectivityChangeMessage", ConnectivityChanged);
                MessagingCenter.Subscribe<CancelReconnectingMessage>(this, "CancelReconnectingMessage", CancelReconnecting);
                MessagingCenter.Subscribe<LoginCompletedMessage>(this, "LoginCompletedMessage", HideReconnecting);
                MessagingCenter.Subscribe<UpgradeNeededMessage>(this, nameof(UpgradeNeededMessage), RunAutoUpdate);
                BarCodeReceiver.BarCodeReceivedEvent += EANReceived;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        public static void RegisterType<TInterface, T>() where TInterface : class where T : class, TInterface
        {
            // Calls made after BuildContainer are not seen, since the container is built only
            // once.
            builder.RegisterType<T>().As<TInterface>();
        }

        public static void BuildContainer()
        {
            // The guard makes repeated calls harmless; the builder is never built a second time.
            if (container == null)
            {
                container = builder.Build(Autofac.Builder.ContainerBuildOptions.None);
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override async void OnResume()
        {
        }

        private void ShowReconnecting()
        {
            Page curretPage = ((NavigationPage)Current.MainPage).CurrentPage;
            if (curretPage.BindingContext is BaseViewModel vm)
            {
                vm.IsBusy = true;
                vm.BusyText = "Obnova připojení";
            }
        }

        /// <summary>
        /// The default null lets it be called directly as well as serve as the
        /// LoginCompletedMessage callback.
        /// </summary>
        private void HideReconnecting(LoginCompletedMessage loginCompletedMessage = null)
        {
            // Only the page on top of the navigation stack has its busy state cleared.
            Page curretPage = ((NavigationPage)Current.MainPage).CurrentPage;
            if (curretPage.BindingContext is BaseViewModel vm)
            {
                vm.IsBusy = false;
                vm.BusyText = null;
            }
        }

        private async void ConnectivityChanged(ConnectivityChangeMessage connectivityChange)
        {
            Page curretPage = ((NavigationPage)Current.MainPage).CurrentPage;
            if (curretPage.BindingContext is BaseViewModel vm)
            {
            }
        }

        private async void CancelReconnecting(CancelReconnectingMessage cancelReconnectingMessage)
        {
            // Returns to the root page first, then clears the busy state of the app's own view
            // model rather than a page's.
            await ((NavigationPage)Current.MainPage).Navigation.PopToRootAsync();
            viewModel.BusyText = null;
            viewModel.IsBusy = false;
        }

        private void RunAutoUpdate(UpgradeNeededMessage upgradeNeededMessage)
        {
            // Builds the download address from the major and minor version carried by the upgrade
            // message.
            var appUpdateMessage = new ApplicationUpdateMessage
            {
                FileName = AppConstants.UpdateFileName,
                FullFilePath = AppConstants.UpdateApkUrl(upgradeNeededMessage.MajorVersion, upgradeNeededMessage.MinorVersion)
            };

            // The download itself is left to whatever subscribes to "ApplicationUpdateMessage".
            MessagingCenter.Send(appUpdateMessage, "ApplicationUpdateMessage");
        }

        private void CancelTask_Clicked(object sender, EventArgs e)
        {
            // Only broadcasts; subscribers to "CancelTaskMessage" do the actual cancelling.
            MessagingCenter.Send(new CancelTaskMessage(), "CancelTaskMessage");
        }

        async private void EANReceived(object sender, BarCodeReceiver.BarCodeReceivedEventArgs e)
        {
            NavigationPage navigationPage = ((NavigationPage)Current.MainPage);
            // Scans are ignored on payment, discount-card and coupon-detail pages, so a scan never
            // stacks a second CouponDetail, and before login, when there is no connection to look
            // the card up on.
            if (!(navigationPage.CurrentPage is PaymentPage) && !(navigationPage.CurrentPage is DiscountAddCardPage) && !(navigationPage.CurrentPage is CouponDetail)
                && ClientCore.This.NetworkClient.ConnectState.State == ConnectStateEnum.ConnectedAuthorized)
            {
                // The scanned EAN is passed to the detail page as text.
                await navigationPage.Navigation.PushAsync(new CouponDetail(e.EAN.ToString()));
            }
        }

        ~App()
        {
            // Detaches from the static scan event so it no longer calls into this instance.
            BarCodeReceiver.BarCodeReceivedEvent -= EANReceived;
        }
    }
}
