using System;
using System.Windows;
using Galmeria.VideoFrameExplorer.DotNet45;
using System.Threading;
using System.Threading.Tasks;

namespace Galmeria.VideoFrameExplorer.Video
{
    public class VideoServiceAdapter : IVideoService
    {
        private ISyncVideoService syncVideoService;

        public VideoServiceAdapter(ISyncVideoService syncVideoService)
        {
            this.syncVideoService = syncVideoService;
        }

        #region Implementation of IVideoService

        public VideoInfo AutoGetFrames(string filePath, int count, Galmeria.VideoFrameExplorer.DotNet45.IProgress<ExtractFrameAsyncProgress> progress, CancellationTokenSource tokenSource)
        {
            var videoInfo = syncVideoService.GetVideoInfo(filePath);

            int startInterval = videoInfo.Duration.TotalSeconds > 10 ? 10 : 0;
            // Frames start 10 seconds in and share the rest evenly: a 110-second video with count
            // 4 gives 25-second steps, at 10, 35, 60 and 85 seconds. A video of ten seconds or
            // less, or one whose duration could not be read, is shared from its start.
            double interval = (videoInfo.Duration.TotalSeconds - startInterval) / count;

            // Work runs on a long-running task but Wait blocks the caller until every frame is
            // reported; a cancelled token stops it before the next frame and makes Wait throw.
            Task.Factory.StartNew(() =>
                {
                    for (int i = 0; i < count; i++)
                    {
                        tokenSource.Token.ThrowIfCancellationRequested();
                        TimeSpan timeSpan = TimeSpan.FromSeconds(startInterval + (i * interval));
                        var bitmapSource = syncVideoService.GetFrame(filePath, timeSpan);
                        
                        var eventArgs = new ExtractFrameAsyncProgress();
                        // Integer division: with count 3 this reports 33, 66, 100, so the last
                        // frame always reports 100.
                        eventArgs.ProgressPercentage = (((i + 1) * 100) / count);
                        eventArgs.VideoFrame = new VideoFrame(bitmapSource, timeSpan);
                        progress.Report(eventArgs);
                    }
                },
                tokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Wait();

            return videoInfo;
        }

        public void GetFrame(string filePath, TimeSpan timeSpan, Galmeria.VideoFrameExplorer.DotNet45.IProgress<ExtractFrameAsyncProgress> progress)
        {
            var bitmapImage = syncVideoService.GetFrame(filePath, timeSpan);

            var eventArgs = new ExtractFrameAsyncProgress();
            eventArgs.ProgressPercentage = 100;
            eventArgs.VideoFrame = new VideoFrame(bitmapImage, timeSpan);
            progress.Report(eventArgs);
        }

        #endregion
    }
}
