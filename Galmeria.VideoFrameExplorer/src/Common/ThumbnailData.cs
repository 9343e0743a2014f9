/*
 * Holds the per-video state used to build a thumbnail sheet: source path, video info, frames,
 * caption text and grid layout (image width, rows, columns). Layout and caption start from field
 * defaults, and InitFromSettings overwrites them from the injected setting provider. Clear resets
 * the per-video state but leaves the layout alone. Each read of Thumbnail builds a new snapshot of
 * the frames and info.
 */
using BitmapWpfApplication1;
using Galmeria.VideoFrameExplorer.Common.Thumbnails;
using Galmeria.VideoFrameExplorer.Common.Providers.Interfaces;
using Galmeria.VideoFrameExplorer.Video;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Galmeria.VideoFrameExplorer.Common
{
    [Export]
    public class ThumbnailData
    {
        /// <summary>
        /// Used only by InitFromSettings to read the caption and layout values.
        /// </summary>
        private ISettingProvider settingProvider { get; set; }

        private ObservableCollectionEx<VideoFrameViewModel> frames = new ObservableCollectionEx<VideoFrameViewModel>();
        private string filePath;
        private VideoInfo videoInfo;
        private string advertisement = "http://videoframeexplorer.example";
        /// <summary>
        /// These defaults (width 300, a 2-by-2 grid) apply until InitFromSettings runs.
        /// </summary>
        private int imageWidth = 300;
        private int rowCount = 2;
        private int columnCount = 2;
        /// <summary>
        /// Clear resets this to false; nothing else in this class reads or sets it.
        /// </summary>
        private bool needRefresh;

        [ImportingConstructor]
        public ThumbnailData(ISettingProvider settingProvider)
        {
            this.settingProvider = settingProvider;
        }

        public ObservableCollectionEx<VideoFrameViewModel> Frames
        {
            get { return frames; }
            // Replacing the collection means later calls to Clear act on the new instance, not the
            // old one.
            set { frames = value; }
        }

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public VideoInfo VideoInfo
        {
            get { return videoInfo; }
            set { videoInfo = value; }
        }

        public string Advertisement
        {
            get { return advertisement; }
            set { advertisement = value; }
        }

        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        public int RowCount
        {
            get { return rowCount; }
            set { rowCount = value; }
        }

        public int ColumnCount
        {
            get { return columnCount; }
            set { columnCount = value; }
        }

        public bool NeedRefresh
        {
            get { return needRefresh; }
            set { needRefresh = value; }
        }

        /// <summary>
        /// Clears only the per-video state. ImageWidth, RowCount and ColumnCount keep their values.
        /// The caption becomes empty rather than returning to its default, so it stays empty until
        /// InitFromSettings runs again.
        /// </summary>
        public void Clear()
        {
            NeedRefresh = false;
            frames.Clear();
            filePath = string.Empty;
            videoInfo = null;
            advertisement = string.Empty;
        }

        /// <summary>
        /// Copies four values from settings and leaves the frames, path and video info untouched.
        /// </summary>
        public void InitFromSettings()
        {
            advertisement = settingProvider.Advertisement;
            columnCount = settingProvider.ColumnCount;
            rowCount = settingProvider.RowCount;
            imageWidth = settingProvider.ImageWidth;
        }

        public Thumbnail Thumbnail
        {
            get 
            {
                // A new Thumbnail is built on every read. AddRange copies the current frame
                // references, so frames added to Frames afterwards are not in this snapshot, but
                // the frame objects themselves are shared.
                var thumbnail = new Thumbnail();

                thumbnail.Frames.AddRange(this.Frames);
                thumbnail.Info = new ThumbnailInfo(this.FilePath, this.VideoInfo, this.Advertisement);

                return thumbnail;
            }
        }
    }
}
