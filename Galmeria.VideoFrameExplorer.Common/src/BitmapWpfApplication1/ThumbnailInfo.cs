/*
 * Holds display strings describing a video file: name, size, duration, resolution and an
 * advertisement text. The public constructor reads the file's length from disk and formats the
 * video's duration and natural dimensions. Empty builds an instance whose strings are all empty.
 */
using Galmeria.DotNetExtras.IO;
using Galmeria.VideoFrameExplorer.Video;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace BitmapWpfApplication1
{
    public class ThumbnailInfo
    {
        private ThumbnailInfo()
        {

        }

        public ThumbnailInfo(string path, VideoInfo videoInfo, string advertisement)
        {
            FileName = System.IO.Path.GetFileName(path);

            // FileInfo.Length throws FileNotFoundException when the path does not exist.
            var fileInfo = new System.IO.FileInfo(path);            
            var size = DigitalInfoSize.FromBytes(fileInfo.Length);
            FileSize = string.Format("{0} ({1})", size.ToMegabytes().ToString(), size.ToString());

            // For example, 1 hour 5 minutes 9 seconds formats as 01:05:09.
            Duration = videoInfo.Duration.ToString(@"hh\:mm\:ss");

            // A 1920 by 1080 video gives "1920x1080".
            Resolution = string.Format("{0}x{1}", videoInfo.NaturalVideoWidth, videoInfo.NaturalVideoHeight);

            Advertisement = advertisement;
        }

        public string FileName { get; private set; }
        public string Duration { get; private set; }
        public string Resolution { get; private set; }
        public string FileSize { get; private set; }
        public string Advertisement { get; set; }

        /// <summary>
        /// Builds a new instance on each access, so setting Advertisement on one result leaves
        /// later results unchanged.
        /// </summary>
        public static ThumbnailInfo Empty
        {
            get
            {
                var tinfo = new ThumbnailInfo();

                tinfo.FileName = tinfo.Resolution = tinfo.FileSize = tinfo.Duration = tinfo.Advertisement = "";

                return tinfo;
            }
        }
    }
}
