/*
 * Extracts the single frame at a given time position of a video file and inserts it, in Interval
 * order, into an observable collection. As in the automatic variant, the constructor subscribes a
 * handler to an EventProgress. The handler advances the counter, updates the progress text and
 * percentage, and inserts the frame. Execute hands that progress object to GetFrame.
 */
using Galmeria.VideoFrameExplorer.Common.Thumbnails;
using Galmeria.VideoFrameExplorer.DotNet45;
using Galmeria.VideoFrameExplorer.Video;
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace Galmeria.VideoFrameExplorer.Common.AsyncCommands
{
    public class FrameGeneratingCommand : AsyncCommand
    {
        private string fileName;
        private int processedCount;
        private ObservableCollection<VideoFrameViewModel> frames;
        private TimeSpan timeSpan;
        private IVideoService videoService;
        private IProgress<ExtractFrameAsyncProgress> progress;

        public FrameGeneratingCommand(IVideoService videoService, string fileName, TimeSpan timeSpan, ObservableCollection<VideoFrameViewModel> frames)
        {
            this.videoService = videoService;
            this.fileName = fileName;

            var progress = new EventProgress<ExtractFrameAsyncProgress>();

            processedCount = 1;
            UpdateProgressText();

            progress.ProgressChanged += (s, e) =>
            {
                processedCount++;
                UpdateProgressText();
                ProgressPercentage = e.Value.ProgressPercentage;
                AscendingInsert.Insert(frames, new VideoFrameViewModel(e.Value.VideoFrame));
            };

            this.progress = progress;
            this.timeSpan = timeSpan;
        }

        private void UpdateProgressText()
        {
            // The total is fixed at one frame, so the first report moves processedCount from 1 to
            // 2 and shows the completion text.
            if (this.processedCount > 1)
            {
                ProgressText = "Completed successfully";
                return;
            }

            ProgressText = string.Format("Extracting Frame(s) {0} of {1}", processedCount, 1);
        }

        public override void Execute(CancellationTokenSource tokenSource)
        {
            videoService.GetFrame(fileName, timeSpan, progress);
        }
    }
}
