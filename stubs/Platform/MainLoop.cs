// Stand-in for the phone's main thread: one loop that runs posted work and timers in order.
// It is the SynchronizationContext of the thread that runs it, so awaits come back to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace SelteTec.Platform {
    public sealed class MainLoop : SynchronizationContext {
        class LoopTimer {
            public long Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        readonly object gate = new object();
        readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
        readonly List<LoopTimer> timers = new List<LoopTimer>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        int threadId = -1;

        /// <summary>Exceptions thrown by posted work; the loop goes on after each.</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        public bool IsLoopThread => Thread.CurrentThread.ManagedThreadId == threadId;

        public override void Post(SendOrPostCallback d, object state) {
            lock (gate) {
                queue.Enqueue((d, state));
                Monitor.PulseAll(gate);
            }
        }

        public override void Send(SendOrPostCallback d, object state) {
            if (IsLoopThread) {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim()) {
                Post(_ => { try { d(state); } finally { done.Set(); } }, null);
                done.Wait();
            }
        }

        /// <summary>Runs a function on the loop from another thread and returns its result.</summary>
        public T Invoke<T>(Func<T> function) {
            T result = default(T);
            Send(_ => result = function(), null);
            return result;
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback) {
            lock (gate) {
                timers.Add(new LoopTimer { Due = clock.ElapsedMilliseconds + (long)interval.TotalMilliseconds, Interval = interval, Callback = callback });
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs work until done() is true or the time is up; returns done().</summary>
        public bool RunUntil(Func<bool> done, TimeSpan timeout) {
            // Timers and posted work run only while some thread is inside RunUntil or Run, and
            // between calls nothing fires, unlike a phone's main thread, which runs all the time.
            var previous = Current;
            SetSynchronizationContext(this);
            threadId = Thread.CurrentThread.ManagedThreadId;
            long deadline = timeout == Timeout.InfiniteTimeSpan ? long.MaxValue : clock.ElapsedMilliseconds + (long)timeout.TotalMilliseconds;
            try {
                while (!done()) {
                    Action next = null;
                    lock (gate) {
                        long now = clock.ElapsedMilliseconds;
                        if (queue.Count > 0) {
                            var (d, state) = queue.Dequeue();
                            next = () => d(state);
                        } else {
                            LoopTimer first = null;
                            foreach (var timer in timers) {
                                if (first == null || timer.Due < first.Due) first = timer;
                            }
                            if (first != null && first.Due <= now) {
                                timers.Remove(first);
                                next = () => {
                                    if (first.Callback()) {
                                        lock (gate) {
                                            first.Due = clock.ElapsedMilliseconds + (long)first.Interval.TotalMilliseconds;
                                            timers.Add(first);
                                        }
                                    }
                                };
                            } else {
                                if (now >= deadline) break;
                                long wait = Math.Min(deadline, first?.Due ?? long.MaxValue) - now;
                                Monitor.Wait(gate, (int)Math.Min(wait, 50));
                                continue;
                            }
                        }
                    }
                    try {
                        next();
                    } catch (Exception e) {
                        // An exception from posted work is kept in Errors and logged, and the loop
                        // goes on; on Android an unhandled exception on the main thread ends the
                        // app.
                        Errors.Add(e);
                        Console.Error.WriteLine("error on the main thread: " + e);
                    }
                }
                return done();
            } finally {
                SetSynchronizationContext(previous);
            }
        }

        public void Run(TimeSpan time) => RunUntil(() => false, time);
    }
}
