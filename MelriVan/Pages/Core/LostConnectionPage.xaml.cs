/*
 * Page whose button click broadcasts a CancelReconnectingMessage through MessagingCenter; the page
 * keeps no state and leaves the response to subscribers.
 */
using MelriVan.Models.Core;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LostConnectionPage : ContentPage
    {
        public LostConnectionPage()
        {
            InitializeComponent();
        }

        private void CancelReconecting_Clicked(object sender, EventArgs e)
        {
            // Subscribers must listen for this exact message type and string key, or they will not
            // receive it.
            MessagingCenter.Send(new CancelReconnectingMessage(), "CancelReconnectingMessage");
        }
    }
}
