// Stand-in for Android's Toast and the window manager that shows it: a toast stays in WindowManager.Toasts
// for its length (2 s short, 3.5 s long); dialogs stay in WindowManager.Dialogs while shown.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast
    {
        Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }

        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        public void Show()
        {
            // Android checks this in MakeText and throws a Java RuntimeException; this stub checks
            // in Show and throws InvalidOperationException.
            if (Looper.MyLooper() == null)
                throw new InvalidOperationException("Can't toast on a thread that has not called Looper.prepare()");
            Views.WindowManager.Add(this);
        }
    }
}

namespace Android.Views
{
    /// <summary>Device side: what is shown over the activity.</summary>
    public static class WindowManager
    {
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly List<(Widget.Toast Toast, DateTime Until)> toasts = new List<(Widget.Toast, DateTime)>();

        public static IReadOnlyList<Dialog> Dialogs
        {
            get
            {
                lock (dialogs)
                    return dialogs.ToList();
            }
        }

        public static IReadOnlyList<Widget.Toast> Toasts
        {
            get
            {
                lock (toasts)
                {
                    toasts.RemoveAll(t => t.Until < DateTime.Now);
                    return toasts.Select(t => t.Toast).ToList();
                }
            }
        }

        internal static void CheckMainThread()
        {
            if (Looper.MyLooper() != Looper.MainLooper)
                throw new InvalidOperationException("Only the original thread that created a view hierarchy can touch its views.");
        }

        internal static void Add(Dialog dialog)
        {
            lock (dialogs)
                dialogs.Add(dialog);
        }

        internal static void Remove(Dialog dialog)
        {
            lock (dialogs)
                dialogs.Remove(dialog);
        }

        internal static void Add(Widget.Toast toast)
        {
            // Each toast's time starts at its own Show, so several show at once; Android queues
            // toasts and shows them one by one.
            lock (toasts)
                toasts.Add((toast, DateTime.Now.AddMilliseconds(toast.Duration == Widget.ToastLength.Long ? 3500 : 2000)));
        }
    }
}
