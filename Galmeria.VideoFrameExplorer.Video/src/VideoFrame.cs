/*
 * Holds a frozen bitmap of one frame with its time in the video, and can write it out as a PNG.
 */
using System;
using System.Windows.Media.Imaging;

namespace Galmeria.VideoFrameExplorer.Video
{
    public class VideoFrame
    {
        public VideoFrame(BitmapSource bitmapSource, TimeSpan interval)
        {
            this.Image = bitmapSource;
            // Freezing lets a bitmap made on a worker task be read from another thread; the
            // caller's own object is frozen as well.
            bitmapSource.Freeze();
            this.Interval = interval;
        }

        public BitmapSource Image { get; private set; }

        public TimeSpan Interval { get; private set; }

        public void SaveAsPNG(string filePath)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(this.Image));

            // FileMode.Create overwrites any existing file.
            using (var stream = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
                encoder.Save(stream);
        }
    }
}
