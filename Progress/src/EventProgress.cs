using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Progress
{
    /// <summary>An IProgress that invokes callbacks for each reported progress value.</summary>
    /// <typeparam name="T">Specifies the type of the progress report value.</typeparam>
    public sealed class EventProgress<T> : IProgress<T>
    {
        /// <summary>The task scheduler that was current at the time of construction.</summary>
        private TaskScheduler ts;

        /// <summary>Initializes the progress event.</summary>
        public EventProgress()
        {
            // Store the current synchronization context; a thread without one raises the events
            // on the default scheduler.
            ts = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;
        }

        private EventHandler<EventArgs<T>> progressChanged; 
        public event EventHandler<EventArgs<T>> ProgressChanged 
        { 
            add 
            { 
                EventHandler<EventArgs<T>> comparand; 
                EventHandler<EventArgs<T>> oldHandler = progressChanged; 
                do { 
                    comparand = oldHandler; 
                    EventHandler<EventArgs<T>> newHandler = (EventHandler<EventArgs<T>>) 
                       Delegate.Combine(comparand, value); 
                    // CompareExchange stores newHandler only if the field still holds comparand.
                    // Otherwise it returns the value another thread stored, and the loop retries
                    // with that value, so no concurrent add is lost.
                    oldHandler = Interlocked.CompareExchange<EventHandler<EventArgs<T>>>(ref progressChanged, newHandler, comparand); 
                } while ((object)oldHandler != (object)comparand); 
            } 
            remove
            {
                EventHandler<EventArgs<T>> comparand;
                EventHandler<EventArgs<T>> oldHandler = progressChanged;
                do
                {
                    comparand = oldHandler;
                    EventHandler<EventArgs<T>> newHandler = (EventHandler<EventArgs<T>>)
                       Delegate.Remove(comparand, value);
                    // This uses the same retry as add, so a concurrent add or remove is never
                    // overwritten.
                    oldHandler = Interlocked.CompareExchange<EventHandler<EventArgs<T>>>(ref progressChanged, newHandler, comparand);
                } while ((object)oldHandler != (object)comparand);
            }
        }
        void IProgress<T>.Report(T value) 
        {
            Action action = () =>
            {
                // Reading the field once into a local means that a remove on another thread
                // between the null check and the call cannot make the invocation fail.
                var handler = progressChanged;
                if (handler != null)
                    handler(this, new EventArgs<T>(value));
            };

            // Have the captured synchronization context invoke the provided callback.
            Task t = new Task(action);
            // Runs the handlers through the scheduler captured at construction. Reports made from
            // any thread are raised in that context, and Report returns without waiting for them.
            t.Start(ts);
        }
    }    
}
