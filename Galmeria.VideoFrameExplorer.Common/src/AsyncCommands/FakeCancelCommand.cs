/*
 * Simulates a thumbnail job that cancels itself partway. It sets progress text and percentages
 * with short sleeps, then cancels the token source it was given and throws, so the third step and
 * the success text never run.
 */
namespace Galmeria.VideoFrameExplorer.Common.AsyncCommands
{
    using System.Threading;

    using Galmeria.VideoFrameExplorer.DotNet45;

    public class FakeCancelCommand : AsyncCommand
    {
        public FakeCancelCommand()
        {
        }

        public override void Execute(CancellationTokenSource tokenSource)
        {
            this.ProgressText = "Generating Thumbnail: Creating Empty Bitmap";
            Thread.Sleep(100);
            this.UpdatePercent(25);

            this.ProgressText = "Generating Thumbnail: Drawing Frames";
            Thread.Sleep(100);
            this.UpdatePercent(50);


            // Cancelling the caller's source and checking its token at once throws
            // OperationCanceledException here, every time, after progress reaches 50.
            tokenSource.Cancel();
            tokenSource.Token.ThrowIfCancellationRequested();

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
