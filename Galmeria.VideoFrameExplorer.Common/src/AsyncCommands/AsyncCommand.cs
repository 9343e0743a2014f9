/*
 * Runs a subclass's long work on a background task and exposes progress text and a percentage that
 * raise PropertyChanged, so bound observers can follow it. ExecuteAsync and Cancel share one token
 * source per instance, and Execute receives that source so the subclass can poll it.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Galmeria.VideoFrameExplorer.Common.AsyncCommands
{
    public abstract class AsyncCommand : INotifyPropertyChanged
    {
        private string progressText;

        private int progressPercentage;

        /// <summary>
        /// This source is never replaced, so after Cancel every later ExecuteAsync call ends
        /// cancelled.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        public abstract void Execute(CancellationTokenSource tokenSource);

        public Task ExecuteAsync() =>
            Task.Factory.StartNew(() =>
                                  {
                                      tokenSource.Token.ThrowIfCancellationRequested();
                                      this.Execute(tokenSource);
                                  }, tokenSource.Token);

        public virtual string ProgressText
        {
            get => progressText;
            protected set
            {
                // Equal values raise no event. Setters called from Execute run on the task's
                // thread, so handlers run there too.
                if (value != this.progressText)
                {
                    this.progressText = value;
                    this.NotifyPropertyChanged("ProgressText");
                }
            }
        }

        public virtual int ProgressPercentage
        {
            get => progressPercentage;
            set
            {
                if (value != this.progressPercentage)
                {
                    this.progressPercentage = value;
                    this.NotifyPropertyChanged("ProgressPercentage");
                }
            }
        }

        public void Cancel()
        {
            tokenSource.Cancel();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            // The names passed in are literal strings and must match the property names exactly
            // for bindings to update.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
    }
}
