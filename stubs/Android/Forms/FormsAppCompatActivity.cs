// Stand-in for Xamarin.Forms' Android activity (FormsAppCompatActivity): shows the application's pages with no
// native views. It sends Appearing/Disappearing as pages come and go, forwards the back key to the shown page,
// and answers DisplayAlert with AlertDialogs, as the Android platform does.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application application;
        readonly List<Page> shown = new List<Page>();
        readonly HashSet<Page> watched = new HashSet<Page>();
        bool started;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    ShowPages();
            };
            application.ModalPushed += (s, e) => ShowPages();
            application.ModalPopped += (s, e) => ShowPages();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, arguments) =>
            {
                var builder = new AlertDialog.Builder(this).SetTitle(arguments.Title).SetMessage(arguments.Message);
                if (arguments.Accept != null)
                    builder.SetPositiveButton(arguments.Accept, (o, e) => arguments.SetResult(true));
                builder.SetNegativeButton(arguments.Cancel, (o, e) => arguments.SetResult(false));
                var alert = builder.Create();
                alert.CancelEvent += (o, e) => arguments.SetResult(false);
                alert.Show();
            });
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            if (!started)
            {
                started = true;
                application?.SendStart();
            }
            ShowPages();
        }

        public override void OnBackPressed()
        {
            var root = application?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? application?.MainPage;
            if (root != null && root.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }

        protected internal override void OnDestroy()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            if (shown.Count > 0)
                shown[0].SendDisappearing();
            shown.Clear();
            base.OnDestroy();
        }

        // The shown chain runs from the top modal page (or MainPage) down through each container's CurrentPage.
        // Where it changes, the old page disappears and the new one appears, with their current children.
        void ShowPages()
        {
            if (IsFinishing)
                return;
            var chain = new List<Page>();
            for (var page = application.MainPage?.Navigation.ModalStack.LastOrDefault() ?? application.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
            {
                chain.Add(page);
                page.IsPlatformEnabled = true;
                if (watched.Add(page))
                    page.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == "CurrentPage")
                            ShowPages();
                    };
            }
            int same = 0;
            while (same < chain.Count && same < shown.Count && chain[same] == shown[same])
                same++;
            var old = shown.Skip(same).FirstOrDefault();
            shown.Clear();
            shown.AddRange(chain);
            old?.SendDisappearing();
            if (same < chain.Count)
                chain[same].SendAppearing();
        }
    }
}
