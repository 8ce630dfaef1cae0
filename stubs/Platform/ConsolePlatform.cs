// Stand-in for the phone (the Xamarin.Forms platform, which is not served here): start-up of the
// platform services and the main-thread queue (BeginInvokeOnMainThread, await continuations, timers)
// that a console loop drains on the thread that called Init.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PrideRel.Platform
{
    public static class ConsolePlatform
    {
        static readonly object Gate = new object();
        static readonly Queue<Action> Work = new Queue<Action>();
        static readonly List<(DateTime Due, TimeSpan Every, Func<bool> Tick)> Timers = new List<(DateTime, TimeSpan, Func<bool>)>();
        static MainThreadContext context;
        static bool started;

        internal static Thread MainThread;
        internal static string DataFolder;
        internal static ConsoleScreen Screen;     // the screen that reads answers and prints
        internal static Action AfterWork;         // the screen's watch on the page on top
        internal static bool QuitRequested;

        /// <summary>How long the queue must stay empty before RunUntilIdle returns.</summary>
        public static TimeSpan QuietPeriod { get; set; } = TimeSpan.FromSeconds(1);

        public static void Init(string dataFolder)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(DataFolder);
            lock (Gate) { Work.Clear(); Timers.Clear(); }
            QuitRequested = false;
            Screen = null;
            AfterWork = null;
            MainThread = Thread.CurrentThread;
            context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            if (started) return;
            started = true;
            Device.PlatformServices = new ConsoleServices();
            Device.Info = new ConsoleDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new List<string>());
            DependencyService.Register<ISystemResourcesProvider, ConsoleResources>();
            DependencyService.Register<IDeserializer, PropertiesFile>();
            ConsoleScreen.SubscribeToDialogs();
        }

        /// <summary>Runs main-thread work until nothing has run for QuietPeriod and no async void
        /// method begun on the main thread is still going (the latter for at most a minute).</summary>
        public static void RunUntilIdle()
        {
            AfterWork?.Invoke();
            var last = DateTime.UtcNow;
            while (true)
            {
                Action next = null;
                DateTime now = DateTime.UtcNow, wake = last + QuietPeriod;
                lock (Gate)
                {
                    if (Work.Count > 0) next = Work.Dequeue();
                    else
                    {
                        int due = Timers.FindIndex(t => t.Due <= now);
                        if (due >= 0)
                        {
                            var timer = Timers[due];
                            Timers.RemoveAt(due);
                            next = () => { if (timer.Tick()) AddTimer(timer.Every, timer.Tick); };
                        }
                        else
                        {
                            bool busy = context.Pending > 0 && now - last < TimeSpan.FromMinutes(1);
                            if (!busy && now >= wake) return;
                            foreach (var t in Timers) if (t.Due < wake) wake = t.Due;
                            var wait = wake - now;
                            if (busy || wait < TimeSpan.FromMilliseconds(1)) wait = TimeSpan.FromMilliseconds(50);
                            Monitor.Wait(Gate, wait);
                            continue;
                        }
                    }
                }
                Guarded(next);
                Guarded(AfterWork);
                last = DateTime.UtcNow;
            }
        }

        /// <summary>Asks the console for a file path (camera and file picker stand-ins use it);
        /// null when no screen is running or the answer is empty.</summary>
        public static string AskPath(string prompt)
        {
            var answer = Screen?.Ask(prompt);
            return string.IsNullOrWhiteSpace(answer) ? null : answer.Trim();
        }

        internal static void Post(Action action)
        {
            lock (Gate) { Work.Enqueue(action); Monitor.PulseAll(Gate); }
        }

        internal static void AddTimer(TimeSpan every, Func<bool> tick)
        {
            lock (Gate) { Timers.Add((DateTime.UtcNow + every, every, tick)); Monitor.PulseAll(Gate); }
        }

        internal static void Guarded(Action action)
        {
            try { action?.Invoke(); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            while ((e is System.Reflection.TargetInvocationException || e is AggregateException) && e.InnerException != null)
                e = e.InnerException;
            Screen?.Out.WriteLine("error: " + e.Message);
            Console.Error.WriteLine("error: " + e);
        }

        /// <summary>The main thread's SynchronizationContext: posts go to the queue, and it counts
        /// the async void methods in progress.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            int pending;
            public int Pending => Volatile.Read(ref pending);
            public override void Post(SendOrPostCallback d, object state) => ConsolePlatform.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == MainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    ConsolePlatform.Post(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
                    done.Wait();
                    if (error != null) throw error;
                }
            }
            public override void OperationStarted() => Interlocked.Increment(ref pending);
            public override void OperationCompleted() => Interlocked.Decrement(ref pending);
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
