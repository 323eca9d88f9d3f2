/*
 * A coupon detail page that binds to its own view model and passes the email entry to it, first to
 * refresh info whenever the page appears and then to activate on the button click.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace MelriVan.Pages.Coupon
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CouponDetail : ContentPage
    {      
        internal CouponDetailViewModel viewModel;

        public CouponDetail()
        {
            InitializeComponent();

            BindingContext = viewModel = new CouponDetailViewModel();
        }

        /// <summary>
        /// Chaining to the parameterless constructor creates the view model before IdEan is
        /// assigned.
        /// </summary>
        public CouponDetail(string idEan) : this()
        {
            viewModel.IdEan = idEan;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, including returns from pages pushed above this one.
            await viewModel.InfoRefresh(EmailEntry);
        }

        void Cancel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        async void Aktivovat_Clicked(object sender, EventArgs e)
        {
            await viewModel.Activate(EmailEntry);
        }
    }
}
