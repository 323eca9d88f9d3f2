// Stand-in for Android's Activity, its [Activity] attribute and the Instrumentation through which the system
// drives an activity's life cycle.
using System;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Activity : Context
    {
        public bool IsFinishing { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            // Unlike Android, which runs onPause and onStop before onDestroy, this stub posts only
            // OnDestroy.
            new Handler(Looper.MainLooper).Post(OnDestroy);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }
    }

    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);

        public void CallActivityOnResume(Activity activity) => activity.OnResume();
    }
}
