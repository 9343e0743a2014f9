/*
 * Drives the new-thumbnail tab. Its properties read and write straight into a shared
 * ThumbnailData, and each validated setter re-queries the Generate command. Generate runs frame
 * extraction and thumbnail rendering as one combined command behind a progress dialog and hands
 * the resulting image to the Generated callback. Selected reloads the data from settings and
 * re-runs every validation and notification.
 */
using System;
using System.ComponentModel.Composition;
using Galmeria.VideoFrameExplorer.Common;
using BitmapWpfApplication1;
using System.ComponentModel;
using Microsoft.Practices.Prism.Commands;
using Galmeria.VideoFrameExplorer.Common.Thumbnails;
using System.Windows.Media.Imaging;
using Galmeria.VideoFrameExplorer.Common.AsyncCommands;
using System.IO;

namespace Galmeria.VideoFrameExplorer.ViewModel
{
    [Export]
    public class NewTabViewModel : TabViewModel, IDataErrorInfo
    {
        private readonly Validator validator = new Validator();
        /// <summary>
        /// Injected instance holds all tab state; this class keeps no copies, so writes through
        /// these properties change it directly.
        /// </summary>
        private ThumbnailData thumbnailData;

        [ImportingConstructor]
        public NewTabViewModel(ThumbnailData thumbnailData)
        {
            GenerateCommand = new DelegateCommand(Generate, CanGenerate);
            ChooseFileCommand = new DelegateCommand(OpenNewFile);

            this.thumbnailData = thumbnailData;
            // Loads settings into the data, but no Validate call is made here; the first ones come
            // from a setter or Selected.
            this.thumbnailData.InitFromSettings();

            validator.RegisterRule(() => ImageWidth, ValidationRule.GetImageWidthValidation);
            validator.RegisterRule(() => RowCount, ValidationRule.GetRowsValidation);
            validator.RegisterRule(() => ColumnCount, ValidationRule.GetColumnsValidation);
            validator.RegisterRule(() => FilePath, ValidationRule.GetFilePathValidation);
        }

        #region Commands

        public DelegateCommand GenerateCommand { get; set; }
        public DelegateCommand ChooseFileCommand { get; set; }

        #endregion // Commands

        #region Properties

        public string FilePath
        {
            get
            {
                if (string.IsNullOrEmpty(thumbnailData.FilePath))
                {
                    // Returned for a null or empty path, so anything reading FilePath sees this
                    // text rather than an empty string.
                    return "<Video File Path>";
                }
                else
                {
                    return thumbnailData.FilePath;
                }
            }

            set
            {
                // Compares against the stored path, not the getter, so assigning the placeholder
                // text to an empty path counts as a change.
                if (thumbnailData.FilePath != value)
                {
                    thumbnailData.FilePath = value;

                    // Validation precedes RaiseCanExecuteChanged so CanGenerate sees this change's
                    // result.
                    ValidateFilePath();
                    GenerateCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => FilePath);
                }
            }
        }

        public int ImageWidth
        {
            get
            {
                return thumbnailData.ImageWidth;
            }

            set
            {
                if (thumbnailData.ImageWidth != value)
                {
                    thumbnailData.ImageWidth = value;

                    ValidateImageWidth();
                    GenerateCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => ImageWidth);
                }
            }
        }

        public int RowCount
        {
            get
            {
                return thumbnailData.RowCount;
            }

            set
            {
                if (thumbnailData.RowCount != value)
                {
                    thumbnailData.RowCount = value;

                    ValidateRowCount();
                    GenerateCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => RowCount);
                }
            }
        }

        public int ColumnCount
        {
            get
            {
                return thumbnailData.ColumnCount;
            }

            set
            {
                if (thumbnailData.ColumnCount != value)
                {
                    thumbnailData.ColumnCount = value;

                    ValidateColumnCount();
                    GenerateCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => ColumnCount);
                }
            }
        }

        public string Advertisement
        {
            get
            {
                return thumbnailData.Advertisement;
            }

            set
            {
                // Advertisement has no rule and does not re-query Generate.
                if (thumbnailData.Advertisement != value)
                {
                    thumbnailData.Advertisement = value;

                    RaisePropertyChanged(() => Advertisement);
                }
            }
        }

        #endregion // Properties

        #region Validation

        private void ValidateColumnCount()
        {
            validator.Validate(() => ColumnCount);
        }

        private void ValidateRowCount()
        {
            validator.Validate(() => RowCount);
        }

        private void ValidateImageWidth()
        {
            validator.Validate(() => ImageWidth);
        }

        private void ValidateFilePath()
        {
            validator.Validate(() => FilePath);
        }

        #endregion

        #region Commands Implementation

        /// <summary>
        /// Only a confirmed dialog assigns FilePath, which runs the setter's validation; cancelling
        /// leaves the path unchanged.
        /// </summary>
        public void OpenNewFile()
        {
            var openFileDialog = ViewService.GetOpenFileDialog();
            if (openFileDialog.ShowDialog())
            {
                FilePath = openFileDialog.FileName;
            }
        }

        #region Generate

        /// <summary>
        /// Public delegate field invoked with the rendered image after a successful Generate; null
        /// means no listener.
        /// </summary>
        public Action<BitmapSource> Generated;

        private bool CanGenerate()
        {
            return !validator.WasAnyValidationFailed();
        }

        private void Generate()
        {
            // Frame count is the grid size, e.g. 4 columns by 5 rows asks for 20 frames;
            // thumbnailData.Frames is passed to the command and later copied into the thumbnail.
            FrameAutoGeneratingCommand generatingFrameCommand = new FrameAutoGeneratingCommand(VideoService,
                FilePath, ColumnCount * RowCount, thumbnailData.Frames);

            // Lazy defers building the thumbnail until its value is first read, so it takes the
            // frames and VideoInfo present at that moment rather than at this call.
            ThumbnailGeneratingCommand thumbnailGeneratingCommand = new ThumbnailGeneratingCommand(new Lazy<Thumbnail>(() =>
            {
                Thumbnail thumbnail = new Thumbnail();
                thumbnail.Frames.AddRange(thumbnailData.Frames);

                thumbnail.Info = new ThumbnailInfo(thumbnailData.FilePath, generatingFrameCommand.VideoInfo, thumbnailData.Advertisement);

                return thumbnail;
            }), ImageWidth, 300, ColumnCount);

            // Both commands run as one unit under the progress dialog, frame extraction listed
            // first.
            CombineCommand combineCommand = new CombineCommand(new AsyncCommand[] { generatingFrameCommand, thumbnailGeneratingCommand });

            // Only a true result stores VideoInfo and raises Generated; a false one stores and
            // raises nothing here.
            if (ShowProgress(combineCommand, "Generating Thumbnail"))
            {
                thumbnailData.VideoInfo = generatingFrameCommand.VideoInfo;

                if (Generated != null)
                {
                    Generated(thumbnailGeneratingCommand.ThumbnailImage);
                }
            }
        }

        /// <summary>
        /// Reloads settings into the shared data, then notifies all five properties and re-runs all
        /// four rules before re-querying Generate.
        /// </summary>
        public void Selected()
        {
            thumbnailData.InitFromSettings();

            RaisePropertyChanged(() => FilePath);
            RaisePropertyChanged(() => ImageWidth);
            RaisePropertyChanged(() => RowCount);
            RaisePropertyChanged(() => ColumnCount);
            RaisePropertyChanged(() => Advertisement);

            ValidateImageWidth();
            ValidateRowCount();
            ValidateColumnCount();
            ValidateFilePath();

            GenerateCommand.RaiseCanExecuteChanged();

            // The three numeric properties are notified a second time only when every rule passes.
            if (!validator.WasAnyValidationFailed())
            {
                RaisePropertyChanged(() => ImageWidth);
                RaisePropertyChanged(() => RowCount);
                RaisePropertyChanged(() => ColumnCount);
            }
        }

        #endregion // Generate

        #endregion // Commands Implementation

        #region IDataErrorInfo

        /// <summary>
        /// No object-level error; messages come per property through the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the validator's message for a failing property, else null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (validator.IsValidationFailed(columnName))
                {
                    return validator[columnName];
                }

                return null;
            }
        }

        #endregion // IDataErrorInfo
    }
}
