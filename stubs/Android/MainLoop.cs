// Stand-in for Android's main looper: the app's UI thread as one queue, which also counts the app's async-void operations and timers so that "idle" is exact.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using Xamarin.Forms.Platform.Android;

namespace Android.OS
{
    public sealed class MainLoop : SynchronizationContext
    {
        readonly object gate = new object();
        readonly Queue<(SendOrPostCallback callback, object state)> queue = new Queue<(SendOrPostCallback, object)>();
        readonly Thread thread;
        int operations, timers;
        bool running, ran, stopped;

        public MainLoop()
        {
            Instance = this;
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static MainLoop Instance { get; private set; }

        public bool IsMainThread => Thread.CurrentThread == thread;

        // Runs on the main thread each time the queue has run empty after some work (the platform draws then).
        public event Action Drained;

        // An exception nothing in the app caught (on a device the app would stop).
        public event Action<Exception> Crashed;

        // Idle: nothing queued or running, no timer pending, and every async-void operation still open waits for the user (an open alert).
        public bool IsIdle
        {
            get
            {
                lock (gate)
                    return IdleLocked;
            }
        }

        bool IdleLocked => queue.Count == 0 && !running && !ran && timers == 0 && operations <= Dialogs.AppWaits;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (gate)
            {
                queue.Enqueue((d, state));
                Monitor.PulseAll(gate);
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted()
        {
            lock (gate)
                operations++;
        }

        public override void OperationCompleted()
        {
            lock (gate)
            {
                operations--;
                Monitor.PulseAll(gate);
            }
        }

        // Device.StartTimer: the callback runs on this thread after each interval while it returns true.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (gate)
                timers++;
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                Post(__ =>
                {
                    bool again = false;
                    try
                    {
                        again = callback();
                    }
                    finally
                    {
                        lock (gate)
                            timers--;
                        if (again)
                            StartTimer(interval, callback);
                    }
                }, null);
            }, null, interval, Timeout.InfiniteTimeSpan);
        }

        public bool WaitIdle(TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            lock (gate)
            {
                while (!IdleLocked)
                {
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        return false;
                    Monitor.Wait(gate, left);
                }
                return true;
            }
        }

        public void Stop()
        {
            lock (gate)
            {
                // Android's main looper cannot be quit (it throws), but this one can: it stops
                // here and drops whatever is still queued, since Run checks the stop flag before
                // it takes the next item.
                stopped = true;
                Monitor.PulseAll(gate);
            }
            if (!IsMainThread)
                thread.Join();
            if (Instance == this)
                Instance = null;
        }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                (SendOrPostCallback callback, object state) item;
                lock (gate)
                {
                    while (queue.Count == 0 && !ran && !stopped)
                        Monitor.Wait(gate);
                    if (stopped)
                        return;
                    running = true;
                    if (queue.Count == 0)
                    {
                        ran = false;
                        item = (_ => Drained?.Invoke(), null);
                    }
                    else
                    {
                        ran = true;
                        item = queue.Dequeue();
                    }
                }
                try
                {
                    item.callback(item.state);
                }
                catch (Exception e)
                {
                    // On a device an exception left uncaught here ends the app; this loop reports
                    // it and goes on to the next item.
                    Crashed?.Invoke(e);
                }
                lock (gate)
                {
                    running = false;
                    Monitor.PulseAll(gate);
                }
            }
        }
    }
}
