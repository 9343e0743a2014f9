using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace GeneratingWpfApplication
{
    /// <summary>
    /// Progress setters called from OnExecute raise PropertyChanged on the worker thread, so
    /// handlers run off the user-interface thread.
    /// </summary>
    public abstract class ProgressAsyncCommand : INotifyPropertyChanged
    {
        private string progressText;

        public string ProgressText
        {
            get { return progressText; }
            protected set
            {
                // Strings compare by value, so setting the same text again raises no event.
                if (value != progressText)
                {
                    progressText = value;
                    NotifyPropertyChanged("ProgressText");
                }
            }
        }

        private string percentText;

        public string PercentText
        {
            get { return percentText; }
            protected set
            {
                if (value != percentText)
                {
                    percentText = value;
                    NotifyPropertyChanged("PercentText");
                }
            }
        }


        private int progressPercentage;

        public int ProgressPercentage
        {
            get { return progressPercentage; }
            set
            {
                if (value != progressPercentage)
                {
                    progressPercentage = value;
                    NotifyPropertyChanged("ProgressPercentage");
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Sends events to all Observers
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }


        #region Execute Command

        /// <summary>
        /// Override voor de executie van de Task. Let op: 
        /// deze wordt direct aangeroepen, dus eventuele
        /// initialisatie moet in de funcitie zelf afgehandeld
        /// worden.
        /// </summary>
        protected abstract void OnExecute();

        /// <summary>
        /// Start taak asynchroon op. Hiervoor wordt een nieuwe taak gestart.
        /// </summary>
        public Task Execute()
        {
            // OnExecute runs on a thread-pool thread. Any exception it throws is stored in the
            // returned Task instead of being thrown here, so callers must wait on or continue from
            // the Task to see it.
            return Task.Factory.StartNew(() => OnExecute());
        }

        #endregion
        
    }
}
