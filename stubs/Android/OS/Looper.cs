// Stand-in for Android's main Looper and Handler: the app's one UI thread, running posted work in order, with
// the SynchronizationContext that Xamarin.Android installs on it. An exception that escapes stops the app.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public sealed class Looper
    {
        readonly Queue<Action> queue = new Queue<Action>();
        readonly Thread thread;
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly TaskCompletionSource<bool> stopped = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        long lastWorkMs;
        bool working;
        bool quitting;

        [ThreadStatic] static Looper current;

        Looper()
        {
            thread = new Thread(Loop) { Name = "main", IsBackground = true };
        }

        public static Looper MainLooper { get; private set; }

        /// <summary>Device side: why the app stopped, once an exception escaped on the main thread.</summary>
        public Exception Crash { get; private set; }

        public static Looper MyLooper() => current;

        /// <summary>Device side: starts the process's main thread.</summary>
        public static void PrepareMainLooper()
        {
            // A second call here starts another main thread, where Android throws once the main
            // Looper has been prepared.
            MainLooper = new Looper();
            MainLooper.thread.Start();
        }

        internal void Post(Action action)
        {
            lock (queue)
            {
                if (Crash != null || quitting)
                    return;
                queue.Enqueue(action);
                Monitor.Pulse(queue);
            }
        }

        /// <summary>Device side: runs work on the main thread and waits for it, as input events do.</summary>
        public T Invoke<T>(Func<T> work)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                    throw;
                }
            });
            Task.WaitAny(done.Task, stopped.Task);
            if (!done.Task.IsCompleted)
                throw new InvalidOperationException("The app has stopped.", Crash);
            return done.Task.GetAwaiter().GetResult();
        }

        public void Quit()
        {
            // The main looper can quit in this stub, where Android's main Looper refuses to quit
            // and throws.
            lock (queue)
            {
                quitting = true;
                queue.Clear();
                Monitor.Pulse(queue);
            }
        }

        /// <summary>Device side: true once no work has run or waited for the given time.</summary>
        public bool WaitIdle(int quietMs, int timeoutMs)
        {
            var end = clock.ElapsedMilliseconds + timeoutMs;
            while (clock.ElapsedMilliseconds < end)
            {
                lock (queue)
                {
                    if (Crash != null || (queue.Count == 0 && !working && clock.ElapsedMilliseconds - lastWorkMs >= quietMs))
                        return true;
                }
                Thread.Sleep(20);
            }
            return false;
        }

        void Loop()
        {
            current = this;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            while (true)
            {
                Action action;
                lock (queue)
                {
                    working = false;
                    lastWorkMs = clock.ElapsedMilliseconds;
                    while (queue.Count == 0 && !quitting)
                        Monitor.Wait(queue);
                    if (quitting)
                    {
                        stopped.TrySetResult(true);
                        return;
                    }
                    action = queue.Dequeue();
                    working = true;
                }
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    lock (queue)
                    {
                        Crash = ex;
                        queue.Clear();
                        working = false;
                    }
                    Console.Error.WriteLine("FATAL EXCEPTION: main\n" + ex);
                    stopped.TrySetResult(true);
                    return;
                }
            }
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper) => this.looper = looper;

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (MyLooper() == looper)
                    d(state);
                else
                    looper.Invoke(() => { d(state); return true; });
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler
    {
        static readonly HashSet<Timer> pending = new HashSet<Timer>();
        readonly Looper looper;

        public Handler(Looper looper) => this.looper = looper;

        public bool Post(Action action)
        {
            // This stub always returns true, even when the looper is quitting or has stopped,
            // where Android returns false and drops the work.
            looper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (pending)
                    pending.Remove(timer);
                timer.Dispose();
                looper.Post(action);
            });
            lock (pending)
                pending.Add(timer);
            // The delay is timed on a thread-pool timer, not in the looper's queue, so work due at
            // the same time need not run in posting order as it does on Android.
            timer.Change(Math.Max(0, delayMillis), Timeout.Infinite);
            return true;
        }
    }
}
