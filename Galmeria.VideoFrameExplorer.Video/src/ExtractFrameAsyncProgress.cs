/*
 * Carries one extracted frame with how far extraction has got, in percent.
 */
namespace Galmeria.VideoFrameExplorer.Video
{
    public class ExtractFrameAsyncProgress
    {
        public int ProgressPercentage { get; set; }

        public VideoFrame VideoFrame { get; set; }
    }
}
