/*
 * View model for a MEF-exported tab that shows a generated thumbnail sheet. It edits the imported
 * ThumbnailData instance directly. Width and column edits are written into that data, checked by
 * the Validator, and reported to WPF through IDataErrorInfo. Refresh regenerates the image through
 * ShowProgress and is enabled only while no check fails and width or columns differ from the last
 * generated values. When the tab is selected, a pending ThumbnailData.NeedRefresh triggers
 * generation on a deferred dispatcher tick. Save writes the current image as PNG.
 */
using BitmapWpfApplication1;
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.Common;
using Galmeria.VideoFrameExplorer.Common.AsyncCommands;
using Galmeria.VideoFrameExplorer.Common.Thumbnails;
using Microsoft.Practices.Prism.Commands;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Galmeria.VideoFrameExplorer.ViewModel
{
    [Export]
    public class HomeTabViewModel : TabViewModel, IDataErrorInfo
    {
        #region Private Fields

        private Validator validator = new Validator();
        private ThumbnailData thumbnailData;
        private BitmapSource thumbnailImage;
        private LastGeneratedThumbnailParams lastGeneratedThumbnailParams;

        #endregion

        #region Constructor

        [ImportingConstructor]
        public HomeTabViewModel(ThumbnailData thumbnailData) : base()
        {
            SaveCommand = new DelegateCommand(Save);
            RefreshCommand = new DelegateCommand(Refresh, CanRefresh);
            this.thumbnailData = thumbnailData;
            // The snapshot is taken from the initial data, so Refresh starts disabled until width
            // or columns change.
            lastGeneratedThumbnailParams = new LastGeneratedThumbnailParams(this.thumbnailData);

            // Each rule is keyed by the property name and reads the property through its getter.
            // The getter reads thumbnailData, so values are validated only after they are stored.
            validator.RegisterRule(() => ImageWidth, ValidationRule.GetImageWidthValidation);
            validator.RegisterRule(() => ColumnCount, ValidationRule.GetColumnsValidation);
        }

        #endregion

        #region Command

        public DelegateCommand SaveCommand { get; private set; }

        public DelegateCommand RefreshCommand { get; private set; }

        #endregion

        #region Public Fields

        public BitmapSource ThumbnailImage
        {
            get { return thumbnailImage; }
            set
            {
                thumbnailImage = value;
                RaisePropertyChanged(() => ThumbnailImage);
            }
        }

        public int ImageWidth
        {
            get { return thumbnailData.ImageWidth; }
            set
            {
                if (thumbnailData.ImageWidth != value)
                {
                    thumbnailData.ImageWidth = value;
                    // Runs after the write so the rule sees the new value. The property keeps an
                    // invalid value; only the error is recorded.
                    ValidateImageWidth();

                    // CanRefresh depends on both the validation state and the changed width, so
                    // the command must be re-queried.
                    RefreshCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => ImageWidth);
                }
            }
        }

        /// <summary>
        /// Advertisement is not part of the refresh snapshot, so changing it alone never enables
        /// Refresh.
        /// </summary>
        public string Advertisement
        {
            get { return thumbnailData.Advertisement; }
            set
            {
                if (thumbnailData.Advertisement != value)
                {
                    thumbnailData.Advertisement = value;
                    RaisePropertyChanged(() => Advertisement);
                }
            }
        }

        public int ColumnCount
        {
            get { return thumbnailData.ColumnCount; }
            set
            {
                if (thumbnailData.ColumnCount != value)
                {
                    thumbnailData.ColumnCount = value;
                    ValidateColumnCount();

                    RefreshCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => ColumnCount);
                }
            }
        }

        #endregion

        #region Private Methods

        private void ValidateColumnCount()
        {
            validator.Validate(() => ColumnCount);
        }

        private void ValidateImageWidth()
        {
            validator.Validate(() => ImageWidth);
        }

        private void Refresh()
        {
            // Builds a fresh Thumbnail from the shared frames, file path, video info and
            // advertisement. The third generator argument is 600 here; OnTabSelected passes 300
            // with thumbnailData.Thumbnail.
            Thumbnail thumbnail = new Thumbnail();
            thumbnail.Frames.AddRange(thumbnailData.Frames);
            thumbnail.Info = new ThumbnailInfo(thumbnailData.FilePath, thumbnailData.VideoInfo, thumbnailData.Advertisement);
            ThumbnailGeneratingCommand thumbnailGeneratingCommand = new ThumbnailGeneratingCommand(thumbnail, ImageWidth, 600, ColumnCount);
            
            // The image and snapshot are updated only when ShowProgress returns true. Otherwise
            // the old image stays and Refresh remains enabled.
            if (ShowProgress(thumbnailGeneratingCommand, "Generating Thumbnail"))
            {
                ThumbnailImage = thumbnailGeneratingCommand.ThumbnailImage;
                lastGeneratedThumbnailParams.SaveParams();
                RefreshCommand.RaiseCanExecuteChanged();
            }
        }

        private bool CanRefresh()
        {
            // Example: last generated width 800 and the user enters 1000 that passes its rule, so
            // Refresh is enabled. Entering 800 again disables it, since NeedRefresh becomes false.
            return !validator.WasAnyValidationFailed() && lastGeneratedThumbnailParams.NeedRefresh;
        }

        private void Save()
        {
            ISaveFileDialog dialog = ViewService.GetSaveFileDialog();
            dialog.Filter = "Image (*.png)|*.png";
            dialog.FilterIndex = 0;

            if (dialog.ShowDialog())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(ThumbnailImage));

                // FileMode.Create overwrites an existing file of the chosen name.
                using (FileStream stream = new FileStream(dialog.FileName, FileMode.Create, FileAccess.Write))
                {
                    encoder.Save(stream);
                }
            }
        }

        #endregion

        #region Private classes

        /// <summary>
        /// Snapshot of the width and column count used for the last generated image. NeedRefresh
        /// compares it with the live ThumbnailData values.
        /// </summary>
        private class LastGeneratedThumbnailParams
        {
            private int imageWidth;
            private int columnCount;
            private ThumbnailData thumbnailData;

            public LastGeneratedThumbnailParams(ThumbnailData thumbnailData)
            {
                this.thumbnailData = thumbnailData;
                SaveParams();
            }

            public void SaveParams()
            {
                imageWidth = thumbnailData.ImageWidth;
                columnCount = thumbnailData.ColumnCount;
            }

            public bool NeedRefresh { get { return imageWidth != thumbnailData.ImageWidth || columnCount != thumbnailData.ColumnCount; } }
        }

        #endregion

        protected override void OnTabSelected()
        {
            if (thumbnailData.NeedRefresh)
            {
                // Generation runs on a dispatcher tick, so OnTabSelected returns before the
                // progress dialog opens. Stopping the timer inside Tick makes it run once.
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(1);

                timer.Tick += (x, y) =>
                {
                    timer.Stop();

                    ThumbnailGeneratingCommand thumbnailGeneratingCommand = new ThumbnailGeneratingCommand(
                        thumbnailData.Thumbnail, ImageWidth, 300, ColumnCount);
                    if (ShowProgress(thumbnailGeneratingCommand, "Generating Thumbnail"))
                    {
                        ThumbnailImage = thumbnailGeneratingCommand.ThumbnailImage;
                        // NeedRefresh is cleared only on success, so a failed or cancelled run is
                        // retried on the next selection.
                        thumbnailData.NeedRefresh = false;
                    }
                };

                timer.Start();
            }

            // Taken immediately rather than after the deferred generation, so the snapshot
            // reflects the values at selection time.
            lastGeneratedThumbnailParams.SaveParams();
            // The shared ThumbnailData may have been changed elsewhere while the tab was hidden,
            // so bindings are told to reread all three values.
            RaisePropertyChanged(() => ImageWidth);
            RaisePropertyChanged(() => ColumnCount);
            RaisePropertyChanged(() => Advertisement);
        }

        public string Error
        {
            // Null means no object-level error; errors are reported per property only.
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                // Checked first because the validator's indexer throws for properties without a
                // failure. Returning null tells WPF the property is valid.
                if (validator.IsValidationFailed(columnName))
                {
                    return validator[columnName];
                }

                return null;
            }
        }
    }
}
