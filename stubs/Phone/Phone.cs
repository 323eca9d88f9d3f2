// Stand-in for the Android phone that runs the app: it installs and starts the app in a process of its own
// (an AssemblyLoadContext, so each start begins afresh, as a new Android process does), pairs its Bluetooth
// printer, and drives the screen. The Phone program and the tests both use this API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Threading;

namespace Devices
{
    public sealed class Phone : IDisposable
    {
        public const string App = "MelriVan.Droid";
        public const string Printer = "BT Printer";

        readonly object screen;

        Phone(string folder, string app)
        {
            Folder = Path.GetFullPath(folder);
            var process = new AppProcess();
            screen = Activator.CreateInstance(process.LoadFromAssemblyName(typeof(Phone).Assembly.GetName()).GetType(typeof(Touchscreen).FullName));
            Call("Launch", Folder, app, Printer);
            WaitIdle();
        }

        /// <summary>The device's folder: the app's data folder (files/, where MyDocuments points) and the printer's output (printer/).</summary>
        public string Folder { get; }

        public string PrinterFolder => Path.Combine(Folder, "printer");

        public static string DefaultFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".melrivan-phone");

        /// <summary>Starts the app on the phone whose device folder is given (a fresh folder is a new phone).</summary>
        public static Phone Start(string folder = null, string app = App) => new Phone(folder ?? DefaultFolder, app);

        public string Screen() => Call<string>("Screen");

        public void Tap(string text, int times = 1) => Act("Tap", text, times);

        public void Type(int entry, string text) => Act("Type", entry, text);

        public void Pick(int picker, string item) => Act("Pick", picker, item);

        public void Back() => Act("Back");

        /// <summary>Holds a code to the camera while the app scans with it, else to the hardware scanner.</summary>
        public void Scan(string code) => Act("Scan", code);

        /// <summary>Answers the open dialog: "ok" or "yes" (its positive button), or "no".</summary>
        public void Answer(string answer) => Act("Answer", answer);

        /// <summary>Waits until the app has done no work for a moment; false if it stayed busy past the timeout.</summary>
        public bool WaitIdle(int timeoutMs = 10000)
        {
            var idle = Call<bool>("WaitIdle", timeoutMs);
            var crash = Call<string>("get_Crash");
            if (crash != null)
                throw new InvalidOperationException("The app has stopped:\n" + crash);
            return idle;
        }

        /// <summary>Waits until the screen shows the text, and returns the screen.</summary>
        public string WaitFor(string text, int timeoutMs = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (true)
            {
                WaitIdle(Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds));
                var shown = Screen();
                if (shown.Contains(text))
                    return shown;
                if (DateTime.Now > end)
                    throw new TimeoutException($"The screen does not show \"{text}\":\n{shown}");
                Thread.Sleep(100);
            }
        }

        /// <summary>Stops the app's process (its main thread).</summary>
        public void Dispose() => Call("Quit");

        void Act(string name, params object[] args)
        {
            var error = Call<string>(name, args);
            if (error != null)
                throw new ArgumentException(error);
            WaitIdle();
        }

        T Call<T>(string name, params object[] args) => (T)Call(name, args);

        object Call(string name, params object[] args)
        {
            try
            {
                return screen.GetType().GetMethod(name).Invoke(screen, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // The app's process: the app and everything it uses load afresh here; the .NET framework is shared.
        sealed class AppProcess : AssemblyLoadContext
        {
            static readonly Dictionary<string, string> appAssemblies = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES"))
                .Split(Path.PathSeparator)
                .Where(path => !path.StartsWith(Path.GetDirectoryName(typeof(object).Assembly.Location)))
                .GroupBy(Path.GetFileNameWithoutExtension)
                .ToDictionary(g => g.Key, g => g.First());

            public AppProcess() : base("app")
            {
            }

            protected override Assembly Load(AssemblyName name) =>
                appAssemblies.TryGetValue(name.Name, out var path) ? LoadFromAssemblyPath(path) : null;
        }
    }
}
