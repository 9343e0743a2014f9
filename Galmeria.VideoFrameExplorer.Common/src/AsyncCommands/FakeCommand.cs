/*
 * Simulates a three-step thumbnail job. It sets progress text and advances ProgressPercentage to
 * 25, 50 and 100 with one-second sleeps between steps.
 */
namespace Galmeria.VideoFrameExplorer.Common.AsyncCommands
{
    using System.Threading;
    using Galmeria.VideoFrameExplorer.DotNet45;

    public class FakeCommand : AsyncCommand
    {
        public FakeCommand()
        {
        }

        /// <summary>
        /// The token source is never checked, so a cancellation requested during the three seconds
        /// does not stop this command.
        /// </summary>
        public override void Execute(CancellationTokenSource tokenSource)
        {
            this.ProgressText = "Generating Thumbnail: Creating Empty Bitmap";
            Thread.Sleep(1000);
            this.UpdatePercent(25);

            this.ProgressText = "Generating Thumbnail: Drawing Frames";
            Thread.Sleep(1000);
            this.UpdatePercent(50);

            this.ProgressText = "Generating Thumbnail: Drawing Text";
            Thread.Sleep(1000);
            this.UpdatePercent(100);

            this.ProgressText = "Completed successfully";
        }

        private void UpdatePercent(int percent)
        {
            this.ProgressPercentage = percent;
        }
    }
}
