/*
 * Runs thumbnail rendering as an async command. It holds either a ready thumbnail or a lazily
 * built one, plus the layout sizes. Execute passes these to ThumbnailFactory and stores the bitmap
 * in ThumbnailImage. Stage reports from the factory are copied into this command's ProgressText
 * and ProgressPercentage.
 */
namespace Galmeria.VideoFrameExplorer.Common.AsyncCommands
{
    using System;
    using System.Threading;
    using System.Windows.Media.Imaging;

    using BitmapWpfApplication1;

    using Galmeria.VideoFrameExplorer.DotNet45;
    using Galmeria.VideoFrameExplorer.Common.Thumbnails;

    public class ThumbnailGeneratingCommand : AsyncCommand
    {
        private Thumbnail thumbnail;
        /// <summary>
        /// Set only by the lazy constructor; Execute uses it when thumbnail is null.
        /// </summary>
        private Lazy<Thumbnail> lazyThumbnail;

        private int imageWidth;
        private int imageHeight;
        private int columnCount;

        private DotNet45.IProgress<GeneratingThumbnailAsyncProgress> progress;

        public ThumbnailGeneratingCommand(Thumbnail thumbnail, int imageWidth, int imageHeight, int columnCount)
        {
            this.Fill(thumbnail, imageWidth, imageHeight, columnCount);
        }

        public ThumbnailGeneratingCommand(Lazy<Thumbnail> lazyThumbnail, int imageWidth, int imageHeight, int columnCount)
        {
            // Passing null as the thumbnail is what sends Execute down the lazy branch.
            this.Fill(null, imageWidth, imageHeight, columnCount);
            this.lazyThumbnail = lazyThumbnail;
        }

        private void Fill(Thumbnail thumbnail, int imageWidth, int imageHeight, int columnCount)
        {
            this.thumbnail = thumbnail;
            this.imageWidth = imageWidth;
            this.imageHeight = imageHeight;
            this.columnCount = columnCount;

            // The factory reports through this object, and the handler copies each reported text
            // and percentage onto the command. These replace the initial "Generating Thumbnail"
            // text and 0 set here.
            EventProgress<GeneratingThumbnailAsyncProgress> progress = new EventProgress<GeneratingThumbnailAsyncProgress>();
            this.ProgressText = "Generating Thumbnail";
            this.UpdatePercent(0);
            progress.ProgressChanged += (s, e) =>
            {
                this.ProgressText = e.Value.ProgressText;
                this.ProgressPercentage = e.Value.ProgressPercentage;
            };

            this.progress = progress;
        }

        public BitmapSource ThumbnailImage { get; private set; }

        /// <summary>
        /// The token source is not consulted, so rendering runs to the end once started.
        /// </summary>
        public override void Execute(CancellationTokenSource tokenSource)
        {
            if (this.thumbnail != null)
            {
                this.ThumbnailImage = ThumbnailFactory.GetThumbnailImage(this.thumbnail, this.imageWidth, this.imageHeight, this.columnCount, this.progress);
            }
            else
            {
                // Reading Value runs the lazy factory on whichever thread executes the command,
                // and only on first access.
                this.ThumbnailImage = ThumbnailFactory.GetThumbnailImage(this.lazyThumbnail.Value, this.imageWidth, this.imageHeight, this.columnCount, this.progress);
            }
        }

        private void UpdatePercent(int percent)
        {
            this.ProgressPercentage = percent;
        }
    }
}
