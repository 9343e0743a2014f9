/*
 * Edits default thumbnail settings as a buffered form. Values are copied from the setting provider
 * into fields, edited through properties that validate and mark the form dirty, and written back
 * only by OK. Cancel reloads the stored values and Restore Default resets the provider first, and
 * both clear the dirty flag. Validation results drive OK's enabled state and the IDataErrorInfo
 * messages shown by bindings.
 */
using System.ComponentModel.Composition;
using Galmeria.VideoFrameExplorer.Common;
using System.ComponentModel;
using Galmeria.VideoFrameExplorer.Common.Providers.Interfaces;
using Microsoft.Practices.Prism.Commands;
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.ViewModel.Dialogs;
using Galmeria.VideoFrameExplorer.Properties;

namespace Galmeria.VideoFrameExplorer.ViewModel.FilePanels
{
    [Export]
    public class SettingsPanelViewModel : ViewModelBase, IDataErrorInfo
    {
        private ISettingProvider settingProvider;
        /// <summary>
        /// Queried by CanOk, Ok and the indexer, and updated through the Validate helpers.
        /// </summary>
        private readonly Validator validator = new Validator();

        [ImportingConstructor]
        public SettingsPanelViewModel(ISettingProvider settingProvider)
        {
            this.settingProvider = settingProvider;

            RestoreDefaultCommand = new DelegateCommand(RestoreDefault);
            OkCommand = new DelegateCommand(Ok, CanOk);
            CancelCommand = new DelegateCommand(Cancel, CanCancel);
            ExportCommand = new DelegateCommand(Export);
            ImportCommand = new DelegateCommand(Import);

            // Pairs each numeric property with its range rule from ValidationRule.
            validator.RegisterRule(() => ImageWidth, ValidationRule.GetImageWidthValidation);
            validator.RegisterRule(() => RowCount, ValidationRule.GetRowsValidation);
            validator.RegisterRule(() => ColumnCount, ValidationRule.GetColumnsValidation);

            // Writes fields directly, so construction runs no validation and leaves the dirty flag
            // false, keeping OK and Cancel disabled.
            RestoreFromSettings();
        }

        #region Commands

        public DelegateCommand ExportCommand { get; private set; }
        public DelegateCommand ImportCommand { get; private set; }

        private void Export()
        {
            ViewService.ShowMessageBox("Not available yet");
        }

        private void Import()
        {
            ViewService.ShowMessageBox("Not available yet");
        }

        #endregion

        #region Ok & Cancel

        /// <summary>
        /// Enabled only when something changed and no rule has failed; e.g. ImageWidth 40 keeps it
        /// disabled even though the form is dirty.
        /// </summary>
        private bool CanOk()
        {
            return !validator.WasAnyValidationFailed() && wasAnyChangesMade;
        }

        private bool CanCancel()
        {
            return wasAnyChangesMade;
        }

        /// <summary>
        /// No rule applies to this value; edits only mark the form dirty.
        /// </summary>
        private string advertisement;

        public string Advertisement
        {
            get
            {
                return advertisement;
            }

            set
            {
                if (advertisement != value)
                {
                    advertisement = value;
                    ChangesWereMade();

                    RaisePropertyChanged(() => Advertisement);
                }
            }
        }

        private bool showFacebookAds;

        public bool ShowFacebookAds
        {
            get
            {
                return showFacebookAds;
            }

            set
            {
                if (showFacebookAds != value)
                {
                    showFacebookAds = value;
                    ChangesWereMade();

                    RaisePropertyChanged(() => ShowFacebookAds);
                }
            }
        }

        /// <summary>
        /// Sets the flag without comparing to stored settings, so changing ImageWidth from 800 to
        /// 900 and back to 800 still counts as a change; then re-queries both commands.
        /// </summary>
        private void ChangesWereMade(bool changed = true)
        {
            wasAnyChangesMade = changed;

            OkCommand.RaiseCanExecuteChanged();
            CancelCommand.RaiseCanExecuteChanged();
        }

        #endregion // Ok & Cancel

        private bool wasAnyChangesMade;

        #region Default Settings

        private int imageWidth;

        public int ImageWidth
        {
            get
            {
                return imageWidth;
            }

            set
            {
                if (imageWidth != value)
                {
                    imageWidth = value;
                    // Validation runs before ChangesWereMade so CanOk, re-queried there, sees this
                    // value's result.
                    ValidateImageWidth();
                    ChangesWereMade();

                    RaisePropertyChanged(() => ImageWidth);
                }
            }
        }

        private int rowCount;

        public int RowCount
        {
            get
            {
                return rowCount;
            }

            set
            {
                if (rowCount != value)
                {
                    rowCount = value;
                    ValidateRowCount();
                    ChangesWereMade();

                    RaisePropertyChanged(() => RowCount);
                }
            }
        }

        private int columnCount;
        public int ColumnCount
        {
            get
            {
                return columnCount;
            }

            set
            {
                if (columnCount != value)
                {
                    columnCount = value;
                    ValidateColumnCount();
                    ChangesWereMade();

                    RaisePropertyChanged(() => ColumnCount);
                }
            }
        }

        #endregion // Default Settings

        #region Restore Default Command

        /// <summary>
        /// Reset then reload puts provider defaults into the fields; since setters are bypassed,
        /// validation and notifications are done here by hand, and the form counts as unchanged
        /// afterward.
        /// </summary>
        private void RestoreDefault()
        {
            settingProvider.Reset();
            RestoreFromSettings();
            ChangesWereMade(false);
            Validate();
            // Notifies every property last, after validation, so bindings re-query the indexer
            // against fresh results.
            RaiseAllPropertiesChanges();
        }

        private void RaiseAllPropertiesChanges()
        {
            RaisePropertyChanged(() => Advertisement);
            RaisePropertyChanged(() => RowCount);
            RaisePropertyChanged(() => ColumnCount);
            RaisePropertyChanged(() => ImageWidth);
            RaisePropertyChanged(() => ShowFacebookAds);
        }

        public DelegateCommand RestoreDefaultCommand { get; private set; }

        #endregion // Restore Default Command

        #region Ok

        /// <summary>
        /// The guard repeats CanOk's validation check in case Execute is invoked while a rule
        /// fails; then all five fields are written and saved.
        /// </summary>
        private void Ok()
        {
            if (!validator.WasAnyValidationFailed())
            {
                settingProvider.ColumnCount = columnCount;
                settingProvider.RowCount = rowCount;
                settingProvider.ImageWidth = imageWidth;
                settingProvider.Advertisement = advertisement;
                // ShowFacebookAds maps straight to ShowFacebookDialog, not inverted as in the
                // Facebook dialog.
                settingProvider.ShowFacebookDialog = showFacebookAds;
                settingProvider.Save();

                // Clearing the flag after saving disables OK and Cancel until the next edit.
                ChangesWereMade(false);
            }
        }

        public DelegateCommand OkCommand { get; private set; }

        #endregion // Ok

        #region Cancel

        /// <summary>
        /// Same as RestoreDefault without the provider reset: reload, revalidate, clear the dirty
        /// flag, notify.
        /// </summary>
        private void Cancel()
        {
            RestoreFromSettings();
            Validate();
            ChangesWereMade(false);
            RaiseAllPropertiesChanges();
        }

        private void Validate()
        {
            ValidateColumnCount();
            ValidateImageWidth();
            ValidateRowCount();
        }

        /// <summary>
        /// Assigns fields, not properties, so no validation, dirty marking or change notification
        /// happens; callers must do those.
        /// </summary>
        private void RestoreFromSettings()
        {
            columnCount = settingProvider.ColumnCount;
            rowCount = settingProvider.RowCount;
            imageWidth = settingProvider.ImageWidth;
            advertisement = settingProvider.Advertisement;
            showFacebookAds = settingProvider.ShowFacebookDialog;
        }

        public DelegateCommand CancelCommand { get; private set; }

        #endregion // Cancel

        #region Validation

        private bool ValidateColumnCount()
        {
            return validator.Validate(() => ColumnCount);
        }

        private bool ValidateRowCount()
        {
            return validator.Validate(() => RowCount);
        }

        private bool ValidateImageWidth()
        {
            return validator.Validate(() => ImageWidth);
        }


        /// <summary>
        /// Null means no object-level error; errors are reported per property only.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// WPF asks with each bound property name; returns the failing rule's message, or null
        /// otherwise.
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

        #endregion // Validation
    }
}
