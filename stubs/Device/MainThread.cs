// The device program's main thread: the app's SynchronizationContext, and the wait until the app's background work is done.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Alvonia.TortaNiaMobile.Device
{
    /// <summary>
    ///     Runs what the app posts to its main thread, on the thread that runs the commands.
    /// </summary>
    class MainThread : SynchronizationContext
    {
        static readonly TimeSpan QuietPeriod = TimeSpan.FromMilliseconds(150);
        static readonly TimeSpan MostWait = TimeSpan.FromSeconds(60);

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly AsyncLocal<object> appWork;
        int pendingOperations;
        int workingThreads;
        long activity;

        public MainThread()
        {
            // Flows from the app's code into the threads, tasks and callbacks it starts: counts the threads running them.
            appWork = new AsyncLocal<object>(change =>
            {
                if (!change.ThreadContextChanged || (change.PreviousValue == null) == (change.CurrentValue == null))
                    return;
                Interlocked.Add(ref workingThreads, change.CurrentValue == null ? -1 : 1);
                Interlocked.Increment(ref activity);
            });
        }

        static MainThread()
        {
            DiagnosticListener.AllListeners.Subscribe(new HttpRequests());
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref activity);
            queue.Add(() => d(state));
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref pendingOperations);
            Interlocked.Increment(ref activity);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref pendingOperations);
            Interlocked.Increment(ref activity);
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        ///     Runs action as the main thread, then what it posts, until the app is idle: nothing queued, no
        ///     async void pending, no HTTP request in flight, no thread-pool work, no thread running the app's
        ///     work, and nothing changed for a while.
        /// </summary>
        public void Run(Action action)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            appWork.Value = this;
            try
            {
                action();
                var watch = Stopwatch.StartNew();
                var quietSince = TimeSpan.Zero;
                long seen = -1;
                while (watch.Elapsed < MostWait)
                {
                    if (queue.TryTake(out var posted, 10))
                    {
                        Execute(posted);
                        continue;
                    }
                    var now = Interlocked.Read(ref activity) + HttpRequests.Events;
                    if (now != seen || pendingOperations > 0 || workingThreads > 0 || HttpRequests.InFlight > 0 || ThreadPool.PendingWorkItemCount > 0)
                    {
                        seen = now;
                        quietSince = watch.Elapsed;
                    }
                    else if (watch.Elapsed - quietSince >= QuietPeriod)
                        break;
                }
            }
            finally
            {
                appWork.Value = null;
                SetSynchronizationContext(previous);
            }
        }

        static void Execute(Action posted)
        {
            try
            {
                posted();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("app error: " + e);
            }
        }

        /// <summary>
        ///     Counts the HTTP requests in flight (HttpClient's diagnostic events).
        /// </summary>
        class HttpRequests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public static int InFlight;
            public static long Events;

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                    Interlocked.Increment(ref InFlight);
                else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                    Interlocked.Decrement(ref InFlight);
                Interlocked.Increment(ref Events);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
