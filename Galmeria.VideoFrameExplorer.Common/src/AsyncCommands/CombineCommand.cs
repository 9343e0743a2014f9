using System.Threading;

namespace Galmeria.VideoFrameExplorer.Common.AsyncCommands
{
    /// <summary>
    /// Runs its commands one after another under one progress dialog, showing the progress of
    /// the one that runs.
    /// </summary>
    public class CombineCommand : AsyncCommand
    {
        private AsyncCommand[] commands;
        private AsyncCommand running;

        public CombineCommand(AsyncCommand[] commands)
        {
            this.commands = commands;

            // Reports that arrive late from a command that has already finished are not shown.
            foreach (AsyncCommand command in commands)
            {
                command.PropertyChanged += (s, e) =>
                {
                    if (s == running)
                        ShowProgressOf(running);
                };
            }
        }

        /// <summary>
        /// Each command gets the same token source, so a cancel reaches the one that runs; an
        /// exception stops the ones after it.
        /// </summary>
        public override void Execute(CancellationTokenSource tokenSource)
        {
            foreach (AsyncCommand command in commands)
            {
                running = command;
                ShowProgressOf(command);
                command.Execute(tokenSource);
            }
        }

        private void ShowProgressOf(AsyncCommand command)
        {
            ProgressText = command.ProgressText;
            ProgressPercentage = command.ProgressPercentage;
        }
    }
}
