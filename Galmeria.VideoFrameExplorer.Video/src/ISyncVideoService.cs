/*
 * Declares blocking calls that read a video's details and take one frame at a given time.
 */
using System;
using System.Windows.Media.Imaging;

namespace Galmeria.VideoFrameExplorer.Video
{
    public interface ISyncVideoService
    {
        VideoInfo GetVideoInfo(string filePath);

        BitmapImage GetFrame(string filePath, TimeSpan timeSpan);
    }
}
