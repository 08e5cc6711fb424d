// Stands in for Android's main looper: the one UI thread that runs posted work in order, with its
// SynchronizationContext, its timers, and a way to wait until the app has settled after a user action.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LorbeTra.Device
{
    public sealed class UiLoop : IDisposable
    {
        readonly object gate = new object();
        readonly Queue<(Action Work, bool Background)> queue = new Queue<(Action, bool)>();
        readonly object timerGate = new object();
        readonly List<DeviceTimer> timers = new List<DeviceTimer>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly Thread thread;
        long lastActivity;
        bool running;
        bool stopped;
        long skippedMs;
        int timersFiring;
        int operations;
        int requests;
        IDisposable httpSubscription;

        public UiLoop()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            thread.Start();
            new Thread(RunTimers) { IsBackground = true, Name = "Timers" }.Start();
            httpSubscription = HttpWatch.Subscribe(delta => Interlocked.Add(ref requests, delta));
        }

        /// <summary>Exceptions that escaped the app's code on the UI thread (a crash on a phone).</summary>
        public event Action<Exception> Crashed;

        public bool IsUiThread => Thread.CurrentThread == thread;

        public void Post(Action work)
        {
            Enqueue(work, false);
        }

        /// <summary>Work that does not count as the app being busy (timer ticks, animation frames).</summary>
        public void PostBackground(Action work)
        {
            Enqueue(work, true);
        }

        void Enqueue(Action work, bool background)
        {
            lock (gate)
            {
                if (stopped)
                {
                    return;
                }
                queue.Enqueue((work, background));
                if (!background)
                {
                    lastActivity = clock.ElapsedMilliseconds;
                }
                Monitor.Pulse(gate);
            }
        }

        /// <summary>Runs the function on the UI thread and hands back its result (or exception).</summary>
        public Task<T> InvokeAsync<T>(Func<T> func)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task;
        }

        public T Invoke<T>(Func<T> func)
        {
            if (IsUiThread)
            {
                return func();
            }
            return InvokeAsync(func).GetAwaiter().GetResult();
        }

        public void Invoke(Action action)
        {
            Invoke(() =>
            {
                action();
                return true;
            });
        }

        /// <summary>Device.StartTimer: calls back on the UI thread after each interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (timerGate)
            {
                long ms = Math.Max(1, (long)interval.TotalMilliseconds);
                timers.Add(new DeviceTimer { Due = TimerNow() + ms, Interval = ms, Callback = callback });
                Monitor.PulseAll(timerGate);
            }
        }

        /// <summary>
        /// Lets the given time pass for the timers at once (the user waits): each timer due within it fires in turn,
        /// on the UI thread, as often as it would have, and is settled before the next one.
        /// </summary>
        public void AdvanceTimers(TimeSpan time)
        {
            lock (timerGate)
            {
                long target = TimerNow() + (long)time.TotalMilliseconds;
                while (!stopped)
                {
                    long now = TimerNow();
                    if (timersFiring == 0)
                    {
                        long next = timers.Count == 0 ? long.MaxValue : timers.Min(t => t.Due);
                        if (next > target)
                        {
                            skippedMs += Math.Max(0, target - now);
                            return;
                        }
                        skippedMs += Math.Max(0, next - now);
                        Monitor.PulseAll(timerGate);
                    }
                    Monitor.Wait(timerGate, 100);
                }
            }
        }

        /// <summary>The timers' clock: real time plus the time let pass at once.</summary>
        long TimerNow() => clock.ElapsedMilliseconds + skippedMs;

        void RunTimers()
        {
            lock (timerGate)
            {
                while (!stopped)
                {
                    long now = TimerNow();
                    var due = timers.Where(t => t.Due <= now).OrderBy(t => t.Due).FirstOrDefault();
                    if (due == null)
                    {
                        Monitor.Wait(timerGate, timers.Count == 0 ? Timeout.Infinite : (int)Math.Min(int.MaxValue, timers.Min(t => t.Due) - now));
                        continue;
                    }
                    timers.Remove(due);
                    timersFiring++;
                    PostBackground(() => Fire(due));
                }
            }
        }

        void Fire(DeviceTimer timer)
        {
            bool again = false;
            try
            {
                again = timer.Callback();
            }
            finally
            {
                lock (timerGate)
                {
                    timersFiring--;
                    if (again && !stopped)
                    {
                        timer.Due = TimerNow() + timer.Interval;
                        timers.Add(timer);
                    }
                    Monitor.PulseAll(timerGate);
                }
            }
        }

        sealed class DeviceTimer
        {
            public long Due;
            public long Interval;
            public Func<bool> Callback;
        }

        /// <summary>The app's HTTP requests in flight.</summary>
        public int RequestsInFlight => Volatile.Read(ref requests);

        /// <summary>
        /// Waits until the app has settled: nothing queued on the UI thread and then either no async work of the
        /// app's (async void methods, HTTP requests) left for a short quiet time, or nothing at all happening for a
        /// longer one (the app awaits a delay, an animation or the user); never longer than the cap.
        /// </summary>
        public void WaitUntilIdle(Func<bool> waitingOnUser, int quietMs = 150, int longQuietMs = 1500, int capMs = 30000)
        {
            var started = Stopwatch.StartNew();
            while (started.ElapsedMilliseconds < capMs)
            {
                Thread.Sleep(10);
                long idleFor;
                lock (gate)
                {
                    if (queue.Count > 0 || running)
                    {
                        continue;
                    }
                    idleFor = clock.ElapsedMilliseconds - lastActivity;
                }
                if (idleFor >= longQuietMs)
                {
                    return;
                }
                bool appBusy = Volatile.Read(ref operations) > 0 || Volatile.Read(ref requests) > 0;
                if (idleFor >= quietMs && (!appBusy || waitingOnUser()))
                {
                    return;
                }
            }
        }

        void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext(this));
            while (true)
            {
                (Action Work, bool Background) item;
                lock (gate)
                {
                    while (queue.Count == 0 && !stopped)
                    {
                        Monitor.Wait(gate);
                    }
                    if (stopped)
                    {
                        return;
                    }
                    item = queue.Dequeue();
                    running = true;
                }
                try
                {
                    item.Work();
                }
                catch (Exception e)
                {
                    // Unlike Android, where an exception that escapes the main thread ends the
                    // app's process, this loop reports the exception through Crashed and then goes
                    // on to the next queued work.
                    Crashed?.Invoke(e);
                }
                finally
                {
                    lock (gate)
                    {
                        running = false;
                        if (!item.Background)
                        {
                            lastActivity = clock.ElapsedMilliseconds;
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            lock (gate)
            {
                stopped = true;
                queue.Clear();
                Monitor.PulseAll(gate);
            }
            lock (timerGate)
            {
                timers.Clear();
                Monitor.PulseAll(timerGate);
            }
            httpSubscription?.Dispose();
            httpSubscription = null;
            if (!IsUiThread)
            {
                thread.Join(TimeSpan.FromSeconds(5));
            }
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            readonly UiLoop loop;

            public UiSynchronizationContext(UiLoop loop)
            {
                this.loop = loop;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                loop.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                loop.Invoke(() => d(state));
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref loop.operations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref loop.operations);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }

    /// <summary>Counts the HTTP requests in flight in this process, from HttpClient's diagnostic events.</summary>
    static class HttpWatch
    {
        public static IDisposable Subscribe(Action<int> change)
        {
            var inner = new List<IDisposable>();
            var outer = DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name != "HttpHandlerDiagnosticListener")
                {
                    return;
                }
                var subscription = listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                {
                    if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                    {
                        change(1);
                    }
                    else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                    {
                        change(-1);
                    }
                }), name => name.StartsWith("System.Net.Http.HttpRequestOut", StringComparison.Ordinal));
                lock (inner)
                {
                    inner.Add(subscription);
                }
            }));
            return new Disposer(() =>
            {
                outer.Dispose();
                lock (inner)
                {
                    inner.ForEach(s => s.Dispose());
                }
            });
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;

            public Observer(Action<T> next)
            {
                this.next = next;
            }

            public void OnNext(T value)
            {
                next(value);
            }

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }

        sealed class Disposer : IDisposable
        {
            readonly Action dispose;

            public Disposer(Action dispose)
            {
                this.dispose = dispose;
            }

            public void Dispose()
            {
                dispose();
            }
        }
    }
}
