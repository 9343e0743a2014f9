/*
 * Runs an async command behind a progress dialog and closes with OK or Cancel depending on how the
 * command's task ends. Loading starts the work, and the cancel command forwards to the command's
 * own cancellation.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.Common;
using Galmeria.VideoFrameExplorer.Common.AsyncCommands;
using Microsoft.Practices.Prism.Commands;

namespace Galmeria.VideoFrameExplorer.ViewModel.Dialogs
{
    public class ProgressViewModel : DialogViewModelBase
    {
        public string Title { get; private set; }
        public AsyncCommand ProgressCommand { get; private set; }

        public DelegateCommand LoadedCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }

        public ProgressViewModel(AsyncCommand progressCommand, string title)
        {
            this.ProgressCommand = progressCommand;
            this.Title = title;

            LoadedCommand = new DelegateCommand(Loaded);
            CancelCommand = new DelegateCommand(Cancel);
        }

        private void Loaded()
        {
            // A canceled or faulted command skips both OnlyOnRanToCompletion continuations, which
            // end canceled, so the OnlyOnCanceled one closes with Cancel; on success it waits half
            // a second off the UI thread, then closes with OK. The UI steps use the context
            // current when Loaded runs, so Loaded must be called on the UI thread.
            Task starter = ProgressCommand.ExecuteAsync().ContinueWith(t =>
            {
                Thread.Sleep(500);
            }, TaskContinuationOptions.OnlyOnRanToCompletion)
            .ContinueWith(t =>
            {
                DialogResult = ViewModelDialogResult.OK;
                Close();
            }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext())
            .ContinueWith(t =>
            {
                DialogResult = ViewModelDialogResult.Cancel;
                Close();
            }, CancellationToken.None, TaskContinuationOptions.OnlyOnCanceled, TaskScheduler.FromCurrentSynchronizationContext());

            // starter is the last continuation, so this fires only if the cancel-closing step
            // itself throws.
            starter.ContinueWith(t =>
            {
                AggregateException aggregateException = t.Exception;

                DialogResult = ViewModelDialogResult.Cancel;
                Close();
            }, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.FromCurrentSynchronizationContext());
        }

        protected override void OnClose()
        {
            base.OnClose();

            Stop();
        }

        private void Cancel()
        {
            ProgressCommand.Cancel();
        }

        private void Stop()
        {
        }
    }
}
