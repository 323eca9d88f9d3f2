// Stand-in for Android's Context, Intent, broadcasts and bound services: receivers registered by the app get
// each matching broadcast on the main thread, as Android delivers them; a bound service's binder comes the same way.
using System;
using System.Collections.Generic;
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

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
                receivers.RemoveAll(r => r.Receiver == receiver);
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
            new Handler(Looper.MainLooper).Post(() => conn.OnServiceConnected(new ComponentName(service.Action), binder));
            return true;
        }

        public void UnbindService(IServiceConnection conn)
        {
        }
    }

    public interface IServiceConnection : IJavaObject, IDisposable, IJavaPeerable
    {
        void OnServiceConnected(ComponentName name, IBinder service);

        void OnServiceDisconnected(ComponentName name);
    }

    public sealed class ComponentName
    {
        internal ComponentName(string className) => ClassName = className;

        public string ClassName { get; }
    }

    [Flags]
    public enum Bind
    {
        AutoCreate = 1
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter
    {
        internal readonly List<string> Actions = new List<string>();

        public IntentFilter(string action) => Actions.Add(action);

        public void AddAction(string action) => Actions.Add(action);
    }

    public class Intent
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent(string action) => Action = action;

        public string Action { get; set; }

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
