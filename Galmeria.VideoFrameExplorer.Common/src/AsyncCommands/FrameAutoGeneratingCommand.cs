/*
 * Extracts a set number of frames from one video file through the video service and inserts each
 * reported frame, in Interval order, into an observable collection. The constructor subscribes a
 * handler to an EventProgress: the handler counts the frame, refreshes ProgressText and
 * ProgressPercentage, then inserts the frame. Execute passes that progress object to AutoGetFrames
 * and keeps the returned VideoInfo.
 */
using Galmeria.VideoFrameExplorer.Common.Thumbnails;
using Galmeria.VideoFrameExplorer.DotNet45;
using Galmeria.VideoFrameExplorer.Video;
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace Galmeria.VideoFrameExplorer.Common.AsyncCommands
{
    public class FrameAutoGeneratingCommand : AsyncCommand
    {
        private string fileName;
        private int count;
        /// <summary>
        /// Starts at 1 so the text names the frame being extracted; once it exceeds Count the
        /// completion text is shown.
        /// </summary>
        private int processedCount;
        private ObservableCollection<VideoFrameViewModel> frames;
        private IVideoService videoService;
        private IProgress<ExtractFrameAsyncProgress> progress;

        public int Count
        {
            get { return count; }
            private set { count = value; }
        }

        public FrameAutoGeneratingCommand(IVideoService videoService, string fileName, int count, ObservableCollection<VideoFrameViewModel> frames)
        {
            this.videoService = videoService;
            this.fileName = fileName;
            this.count = count;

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
        }

        private void UpdateProgressText()
        {
            // With count 3, three reports raise processedCount from 1 to 4, which exceeds 3 and
            // selects the completion text.
            if (this.processedCount > count)
            {
                ProgressText = "Completed successfully";
                return;
            }

            ProgressText = string.Format("Extracting Frame(s) {0} of {1}", processedCount, count);
        }

        public VideoInfo VideoInfo { get; private set; }
        public override void Execute(CancellationTokenSource tokenSource)
        {
            VideoInfo = videoService.AutoGetFrames(fileName, count, progress, tokenSource);
        }
    }
}
