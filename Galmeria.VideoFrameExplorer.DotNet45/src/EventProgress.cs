/*
 * Turns progress reports into ProgressChanged events raised through the task scheduler captured at
 * construction, so handlers run in the constructing thread's synchronization context when one
 * exists. Subscriptions are swapped in with compare-and-exchange loops rather than locks. Each
 * Report queues a task that reads the handler list when it runs, not when reported.
 */
#region

using System;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace Galmeria.VideoFrameExplorer.DotNet45
{
    public sealed class EventProgress<T> : IProgress<T>
    {
        /// <summary>
        /// Fixed for the object's lifetime; every queued report runs through it.
        /// </summary>
        private readonly TaskScheduler _taskScheduler;
        private EventHandler<EventArgs<T>> _progressChanged;

        public EventProgress()
        {
            // Must be constructed on the thread whose context should raise events. When that
            // thread has no SynchronizationContext, events are raised on the default scheduler.
            _taskScheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;
        }

        public event EventHandler<EventArgs<T>> ProgressChanged
        {
            add
            {
                EventHandler<EventArgs<T>> oldHandler = _progressChanged;
                EventHandler<EventArgs<T>> comparand;
                do
                {
                    comparand = oldHandler;
                    var newHandler = (EventHandler<EventArgs<T>>)Delegate.Combine(comparand, value);
                    // Stores the combined list only if no other thread changed the field since it
                    // was read; otherwise the loop retries with the value that thread stored.
                    oldHandler = Interlocked.CompareExchange(ref _progressChanged, newHandler, comparand);
                } while (oldHandler != comparand);
            }
            remove
            {
                EventHandler<EventArgs<T>> oldHandler = _progressChanged;
                EventHandler<EventArgs<T>> comparand;
                do
                {
                    comparand = oldHandler;
                    // Removing the last handler yields null, which Report treats as no
                    // subscribers.
                    EventHandler<EventArgs<T>> newHandler = (EventHandler<EventArgs<T>>)Delegate.Remove(comparand, value);
                    oldHandler = Interlocked.CompareExchange(ref _progressChanged, newHandler, comparand);
                } while (oldHandler != comparand);
            }
        }

        void IProgress<T>.Report(T value)
        {
            Task.Factory.StartNew(() =>
            {
                if (_progressChanged != null)
                {
                    _progressChanged(this, new EventArgs<T>(value));
                }
            }, CancellationToken.None, TaskCreationOptions.None, _taskScheduler);
        }
    }
}
