// Stand-in for Silverlight's dispatcher and DispatcherTimer: one queue of actions and the timers,
// run in real time on the thread that calls Run.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal static readonly Stopwatch Clock = Stopwatch.StartNew();
        static readonly TimeSpan Poll = TimeSpan.FromMilliseconds(50);
        internal readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();
        readonly Queue<Action> queue = new Queue<Action>();

        public void BeginInvoke(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
                Monitor.Pulse(queue);
            }
        }

        /// <summary>
        /// The host's loop, until done says so: queued actions in order, else the timer that is due.
        /// An exception that leaves one is raised as Application.UnhandledException, and ends the
        /// loop if no handler marks it Handled.
        /// </summary>
        public void Run(Func<bool> done)
        {
            while (!done())
            {
                Action next = null;
                lock (queue)
                {
                    DispatcherTimer timer = Timers.MinBy(t => t.Due);
                    TimeSpan wait = timer == null ? Poll : timer.Due - Clock.Elapsed;
                    if (queue.Count > 0)
                        next = queue.Dequeue();
                    else if (wait <= TimeSpan.Zero)
                        next = timer.Fire;
                    else
                        Monitor.Wait(queue, wait < Poll ? wait : Poll);
                }
                try
                {
                    next?.Invoke();
                }
                catch (Exception error)
                {
                    if (!Application.Current.Report(error))
                        throw;
                }
            }
        }
    }

    public class DispatcherTimer
    {
        readonly Dispatcher dispatcher = Deployment.Current.Dispatcher;
        internal TimeSpan Due;
        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            Due = Dispatcher.Clock.Elapsed + Interval;
            if (!dispatcher.Timers.Contains(this))
                dispatcher.Timers.Add(this);
        }

        public void Stop() => dispatcher.Timers.Remove(this);

        internal void Fire()
        {
            Due += Interval;
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
