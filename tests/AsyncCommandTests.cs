/*
 * Tests CombineCommand, EventProgress and a thumbnail progress stage. StepCommand logs the text
 * the combined command shows right after each step reports, so a test can check that the combined
 * command follows the running step. CountingContext counts posts to show that EventProgress raises
 * its event through the context it captured when it was created.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Galmeria.VideoFrameExplorer.Common.AsyncCommands;
using Galmeria.VideoFrameExplorer.Common.Thumbnails;
using Galmeria.VideoFrameExplorer.DotNet45;
using Xunit;

namespace Galmeria.VideoFrameExplorer.Tests
{
    public class AsyncCommandTests
    {
        /// <summary>
        /// Shows its name as progress and notes which text the combined command shows then.
        /// </summary>
        private class StepCommand : AsyncCommand
        {
            private readonly string name;
            private readonly List<string> log;

            public StepCommand(string name, List<string> log)
            {
                this.name = name;
                this.log = log;
            }

            public AsyncCommand Owner { get; set; }

            /// <summary>
            /// Owner's text is read right after this step sets its own, so the log entry records
            /// whether the combined command had already forwarded the change. Owner must be set
            /// before the command runs.
            /// </summary>
            public override void Execute(CancellationTokenSource tokenSource)
            {
                ProgressText = name;
                ProgressPercentage = 100;
                log.Add(name + " shown as " + Owner.ProgressText);
            }
        }

        private class CountingContext : SynchronizationContext
        {
            /// <summary>
            /// This is a public field so Interlocked can take it by ref.
            /// </summary>
            public int PostCount;

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref PostCount);
                // The base Post queues the callback to the thread pool, so the handler runs on
                // another thread, not inside Report.
                base.Post(d, state);
            }
        }

        [Fact]
        public async Task ACombinedCommandRunsItsCommandsInOrderAndShowsTheRunningOne()
        {
            var log = new List<string>();
            var first = new StepCommand("Extracting", log);
            var second = new StepCommand("Drawing", log);
            var combineCommand = new CombineCommand(new AsyncCommand[] { first, second });
            // CombineCommand subscribes to the steps in its own constructor, so setting Owner
            // afterwards is enough.
            first.Owner = second.Owner = combineCommand;

            await combineCommand.ExecuteAsync();

            // Each entry pairs a step with the text shown right after it reported. The two
            // expected entries show that the steps ran in order and that each was forwarded while
            // it ran.
            Assert.Equal(new[] { "Extracting shown as Extracting", "Drawing shown as Drawing" }, log);
            // After the run, the combined command keeps the last step's values.
            Assert.Equal("Drawing", combineCommand.ProgressText);
            Assert.Equal(100, combineCommand.ProgressPercentage);
        }

        [Fact]
        public async Task ACancelInsideACombinedCommandCancelsItsTask()
        {
            var log = new List<string>();
            var after = new StepCommand("After", log);
            // The first command is expected to end in a cancel, so the step after it must never
            // run and its log stays empty.
            var combineCommand = new CombineCommand(new AsyncCommand[] { new FakeCancelCommand(), after });
            after.Owner = combineCommand;

            Task task = combineCommand.ExecuteAsync();

            await Assert.ThrowsAnyAsync<System.OperationCanceledException>(() => task);
            Assert.True(task.IsCanceled);
            Assert.Empty(log);
            // The progress shown before the cancel stays on the combined command afterwards.
            Assert.Equal(50, combineCommand.ProgressPercentage);
        }

        /// <summary>
        /// Makes the progress object on this thread while context is its current one.
        /// </summary>
        private static EventProgress<int> MakeProgressOn(SynchronizationContext context)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            // EventProgress is expected to capture the current context when it is constructed. The
            // context is set only around the constructor and restored in finally so the rest of
            // the test thread is unaffected.
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                return new EventProgress<int>();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        [Fact]
        public void EventProgressRaisesTheReportedValueThroughItsContext()
        {
            var context = new CountingContext();
            EventProgress<int> progress = MakeProgressOn(context);

            var raised = new ManualResetEvent(false);
            int reported = 0;
            progress.ProgressChanged += (s, e) =>
            {
                reported = e.Value;
                raised.Set();
            };

            ((IProgress<int>)progress).Report(42);

            // The wait is needed because the handler runs later on a pool thread through Post.
            // Five seconds bounds it so a handler that never runs fails the test instead of
            // hanging it.
            Assert.True(raised.WaitOne(5000));
            Assert.Equal(42, reported);
            // Exactly one post shows that the single report went through the captured context.
            Assert.Equal(1, context.PostCount);
        }

        [Fact]
        public void EventProgressMadeWithoutAContextRaisesOnThePool()
        {
            // With no current context there is nothing to capture, and the handler is still
            // expected to run on the thread pool.
            EventProgress<int> progress = MakeProgressOn(null);

            var raised = new ManualResetEvent(false);
            progress.ProgressChanged += (s, e) => raised.Set();

            ((IProgress<int>)progress).Report(1);

            Assert.True(raised.WaitOne(5000));
        }

        [Fact]
        public void AThumbnailStageNamesItsStage()
        {
            // The stage is a fixed value, so its text and percentage are checked as constants.
            Assert.Equal("Generating Thumbnail: Drawing Frames", GeneratingThumbnailAsyncProgress.DrawingFrames.ProgressText);
            Assert.Equal(60, GeneratingThumbnailAsyncProgress.DrawingFrames.ProgressPercentage);
        }
    }
}
