/*
 * Describes fixed stages of thumbnail generation, each pairing a percentage with a prefixed status
 * text. The constructor is private, so instances come only from the static properties. Each
 * property returns a fresh object on every access. The stages advance in 20-point steps, from 0
 * for calculations to 100 when finished.
 */
namespace Galmeria.VideoFrameExplorer.Common.Thumbnails
{
    public class GeneratingThumbnailAsyncProgress
    {
        private GeneratingThumbnailAsyncProgress(int progressPercentage, string progressText)
        {
            ProgressPercentage = progressPercentage;
            ProgressText = progressText;
        }

        /// <summary>
        /// Setters are public, but since each stage property builds a new instance, changes to one
        /// object never carry over to later reads.
        /// </summary>
        public int ProgressPercentage { get; set; }
        public string ProgressText { get; set; }

        private static string GetProgressText(string text)
        {
            // Names the stage after a common prefix, e.g. "Generating Thumbnail: Drawing Frames".
            return string.Format("Generating Thumbnail: {0}", text);
        }

        public static GeneratingThumbnailAsyncProgress MakeCalculation
        {
            get { return new GeneratingThumbnailAsyncProgress(0, GetProgressText("Make Calculations")); }
        }

        public static GeneratingThumbnailAsyncProgress CreatingBitmap
        {
            get { return new GeneratingThumbnailAsyncProgress(20, GetProgressText("Creating Bitmap")); }
        }

        public static GeneratingThumbnailAsyncProgress DrawingBorder
        {
            get { return new GeneratingThumbnailAsyncProgress(40, GetProgressText("Drawing Border")); }
        }

        public static GeneratingThumbnailAsyncProgress DrawingFrames
        {
            get { return new GeneratingThumbnailAsyncProgress(60, GetProgressText("Drawing Frames")); }
        }

        public static GeneratingThumbnailAsyncProgress DrawingText
        {
            get { return new GeneratingThumbnailAsyncProgress(80, GetProgressText("Drawing Text")); }
        }

        /// <summary>
        /// Produces "Generating Thumbnail: Completed successfully" at 100 percent.
        /// </summary>
        public static GeneratingThumbnailAsyncProgress Finished
        {
            get { return new GeneratingThumbnailAsyncProgress(100, GetProgressText("Completed successfully")); }
        }
    }
}
