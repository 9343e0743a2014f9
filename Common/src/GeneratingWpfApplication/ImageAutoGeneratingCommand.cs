/*
 * Extracts a requested number of thumbnails from a video file, as an asynchronous command that
 * reports progress. The constructor subscribes to an EventProgress, so each report bumps the
 * processed count, refreshes the status and percent text, and appends the reported frame to the
 * caller's collection. OnExecute opens the file, asks GetAutomaticThumbnails for count frames with
 * that progress object, and stores the returned VideoInfo.
 */
using System;
using System.Collections.ObjectModel;
using Video;
using Progress;

namespace GeneratingWpfApplication
{
    public class ImageAutoGeneratingCommand : ProgressAsyncCommand
    {
        private string fileName;
        private int processedCount;
        private ObservableCollection<VideoFrame> frames;
        private IProgress<ExtractFrameAsyncProgress> progress;

        private int count;
        public int Count
        {
            get
            {
                return count;
            }
            private set
            {
                count = value;
            }
        }

        public ImageAutoGeneratingCommand(string fileName, int count, ObservableCollection<VideoFrame> frames)
        {
            this.fileName = fileName;
            this.count = count;
            var progress = new EventProgress<ExtractFrameAsyncProgress>();
            // Counts the frame being extracted, not the ones finished: with count 3 the text
            // starts as "1 of 3", and after the third report processedCount is 4.
            this.processedCount = 1;
            UpdateProgressText();
            this.PercentText = "0%";
            progress.ProgressChanged += (s, e1) =>
            {
                processedCount++;
                UpdateProgressText();
                PercentText = e1.Value.ProgressPercentage + "%";
                ProgressPercentage = e1.Value.ProgressPercentage;
                frames.Add(e1.Value.VideoFrame);
            };
            this.progress = progress;
        }

        private void UpdateProgressText()
        {
            // A value above count means every requested frame has been reported.
            if (processedCount > count)
                ProgressText = "Completed successfully";
            else ProgressText = string.Format("Extracting Frame(s) {0} of {1}", processedCount, count);
        }

        private VideoInfo videoInfo;
        public VideoInfo VideoInfo
        {
            get
            {
                return videoInfo;
            }
            private set
            {
                videoInfo = value;
            }
        }

        protected override void OnExecute()
        {
            VideoFile vidFile = new VideoFile(fileName);
            VideoInfo = vidFile.GetAutomaticThumbnails(count, progress);
        }
    }
}
