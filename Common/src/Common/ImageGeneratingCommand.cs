/*
 * Extracts one thumbnail frame at a given time offset from a video file, as an asynchronous
 * command that reports progress. The constructor wires an EventProgress whose ProgressChanged
 * handler updates the text and percentage properties and appends each reported frame to the
 * collection passed in. OnExecute then opens the file and calls GetThumbnail with that progress
 * object.
 */
using System;
using System.Collections.ObjectModel;
using GeneratingWpfApplication;
using System.Windows;
using Video;
using Progress;

namespace Common
{
    public class ImageGeneratingCommand : ProgressAsyncCommand
    {
        private string fileName;
        private int processedCount;
        private ObservableCollection<VideoFrame> frames;
        private TimeSpan timeSpan;
        private IProgress<ExtractFrameAsyncProgress> progress;

        public ImageGeneratingCommand(string fileName, TimeSpan timeSpan, ObservableCollection<VideoFrame> frames)
        {
            this.fileName = fileName;
            var progress = new EventProgress<ExtractFrameAsyncProgress>();
            // Starts at 1 so the text reads "1 of 1"; the first report raises it to 2, which
            // switches the text to the completion message.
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
            this.timeSpan = timeSpan;
        }

        private void UpdateProgressText()
        {
            if (processedCount > 1)
                ProgressText = "Completed successfully";
            else ProgressText = string.Format("Extracting Frame(s) {0} of {1}", processedCount, 1);
        }

        protected override void OnExecute()
        {
            VideoFile vidFile = new VideoFile(fileName);
            vidFile.GetThumbnail(timeSpan, progress);
        }
    }
}
