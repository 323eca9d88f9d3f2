// Stand-in for Android's Dialog and AlertDialog: a shown dialog stays in WindowManager.Dialogs until one of
// its buttons is clicked (device side: PerformClick) or it is cancelled (back, when cancelable).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class Dialog
    {
        bool cancelable = true;

        public bool IsShowing { get; private set; }

        public event EventHandler CancelEvent;

        public void SetCancelable(bool flag) => cancelable = flag;

        public void Show()
        {
            WindowManager.CheckMainThread();
            if (IsShowing)
                return;
            IsShowing = true;
            WindowManager.Add(this);
        }

        public void Dismiss()
        {
            // Android's Dialog.dismiss may be called from any thread, but this stub requires the
            // main thread here.
            WindowManager.CheckMainThread();
            IsShowing = false;
            WindowManager.Remove(this);
        }

        public void Cancel()
        {
            if (!IsShowing)
                return;
            Dismiss();
            CancelEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Device side: the back key while the dialog is on top.</summary>
        public void OnBackPressed()
        {
            if (cancelable)
                Cancel();
        }
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Positive = -1
    }

    public class AlertDialog : Dialog
    {
        readonly SortedDictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons =
            new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

        public string Title { get; private set; }

        public string Message { get; private set; }

        /// <summary>Device side: the buttons (positive first), as they are shown.</summary>
        public IReadOnlyList<(int Which, string Text)> Choices => buttons.Reverse().Select(b => (b.Key, b.Value.Text)).ToList();

        /// <summary>Device side: a click on a button (DialogButtonType).</summary>
        public void PerformClick(int which)
        {
            Dismiss();
            if (buttons.TryGetValue(which, out var button))
                button.Handler?.Invoke(this, new DialogClickEventArgs(which));
        }

        public class Builder
        {
            readonly AlertDialog dialog;

            public Builder(Context context) => dialog = new AlertDialog();

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, text, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Negative, text, handler);

            public Builder SetCancelable(bool cancelable)
            {
                dialog.SetCancelable(cancelable);
                return this;
            }

            /// <summary>
            /// Android's Builder makes a new AlertDialog on each Create, but this stub hands back
            /// the one instance it fills, so later builder calls still change a dialog already
            /// created.
            /// </summary>
            public AlertDialog Create() => dialog;

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }

            Builder SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons[(int)which] = (text, handler);
                return this;
            }
        }
    }
}
