using System;

namespace Galmeria.VideoFrameExplorer.Video
{
    /// <summary>
    /// What the video service reads of a video file.
    /// </summary>
    public class VideoInfo
    {
        public string FilePath { get; set; }

        /// <summary>
        /// The tool's whole output that the other values were read from.
        /// </summary>
        public string RawInfo { get; set; }

        public string AudioFormat { get; set; }

        public string VideoFormat { get; set; }

        public TimeSpan Duration { get; set; }

        public double BitRate { get; set; }

        public int NaturalVideoWidth { get; set; }

        public int NaturalVideoHeight { get; set; }
    }
}
