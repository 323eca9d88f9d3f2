// Stand-in for Android's Context, Intent, broadcasts, bound services and the package installer: receivers registered
// by the app get each matching broadcast on the main thread, as Android delivers them; a bound service's binder comes
// the same way; an APK viewed through its content URI is installed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Java.Interop;

namespace Android.Content
{
    public class Context
    {
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
        static readonly Dictionary<string, IBinder> services = new Dictionary<string, IBinder>();

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
                receivers.Add((receiver, filter));
            return null;
        }

        public void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> matching;
            lock (receivers)
                matching = receivers.Where(r => r.Filter.Actions.Contains(intent.Action)).Select(r => r.Receiver).ToList();
            foreach (var receiver in matching)
                new Handler(Looper.MainLooper).Post(() => receiver.OnReceive(this, intent));
        }

        /// <summary>Device side: a service that another app on the device exports for binding, under its intent action.</summary>
        public static void InstallService(string action, IBinder binder)
        {
            lock (services)
                services[action] = binder;
        }

        /// <summary>False when no app exports the service; else the connection gets its binder on the main thread.</summary>
        public bool BindService(Intent service, IServiceConnection conn, Bind flags)
        {
            IBinder binder;
            lock (services)
                if (!services.TryGetValue(service.Action, out binder))
                    return false;
            new Handler(Looper.MainLooper).Post(() => conn.OnServiceConnected(new ComponentName(), binder));
            return true;
        }

        public void UnbindService(IServiceConnection conn)
        {
        }

        static string installed;

        /// <summary>Device side: the system's package installer, which keeps each package that it installs in the given folder.</summary>
        public static void InstallPackagesTo(string folder) => installed = folder;

        /// <summary>
        /// The one activity of another app on this device is the system's package installer (ACTION_VIEW of an APK): it
        /// reads the package through the content URI, if the intent grants that, and installs it.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            if (intent.Action != Intent.ActionView || intent.Type != "application/vnd.android.package-archive" || installed == null)
                throw new InvalidOperationException("No Activity found to handle the intent " + intent.Action);
            if (!intent.Flags.HasFlag(ActivityFlags.GrantReadUriPermission) || intent.Data?.File == null)
                throw new UnauthorizedAccessException("Permission denial: the package installer cannot read " + intent.Data);
            Directory.CreateDirectory(installed);
            File.Copy(intent.Data.File, Path.Combine(installed, Path.GetFileName(intent.Data.File)), true);
        }
    }

    public interface IServiceConnection : IJavaObject, IDisposable, IJavaPeerable
    {
        void OnServiceConnected(ComponentName name, IBinder service);

        void OnServiceDisconnected(ComponentName name);
    }

    public sealed class ComponentName
    {
    }

    [Flags]
    public enum Bind
    {
        AutoCreate = 1
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NewTask = 0x10000000
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter
    {
        internal readonly List<string> Actions = new List<string>();

        public IntentFilter(string action) => Actions.Add(action);
    }

    public class Intent
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action) => Action = action;

        public string Action { get; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value : null;
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;

        public int Which { get; }
    }
}
