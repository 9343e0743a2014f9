/*
 * Wraps a VideoFrame for binding. Image, interval and PNG saving pass straight through to the
 * frame. Text formats the interval, and IsSelected adds a selection flag that raises a change
 * notification only when its value actually changes.
 */
namespace Galmeria.VideoFrameExplorer.Common.Thumbnails
{
    using System;
    using System.Windows.Media.Imaging;

    using Galmeria.DotNetExtras.IO;

    using Galmeria.VideoFrameExplorer.Video;

    public class VideoFrameViewModel : ViewModelBase
    {
        private VideoFrame videoFrame;
        private bool isSelected;

        public VideoFrameViewModel(VideoFrame videoFrame)
        {
            this.videoFrame = videoFrame;
        }

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.RaisePropertyChanged(() => this.IsSelected);
                }
            }
        }

        public BitmapSource Image { get { return this.videoFrame.Image; } }

        public TimeSpan Interval { get { return this.videoFrame.Interval; } }

        /// <summary>
        /// The hh:mm:ss format keeps only the hours, minutes and seconds parts. For example,
        /// 1:02:03.5 shows as 01:02:03, and any whole days are dropped.
        /// </summary>
        public string Text { get { return this.Interval.ToString(@"hh\:mm\:ss"); } }

        public void SaveAsPNG(string filePath)
        {
            this.videoFrame.SaveAsPNG(filePath);
        }
    }
}
