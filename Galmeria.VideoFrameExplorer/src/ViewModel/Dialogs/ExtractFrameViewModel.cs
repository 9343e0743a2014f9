/*
 * View model for a dialog that asks for a frame count. Its OK command marks the result as OK and
 * closes the dialog.
 */
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.Common;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel.Composition;

namespace Galmeria.VideoFrameExplorer.ViewModel.Dialogs
{
    public class ExtractFrameViewModel : DialogViewModelBase
    {
        private int frameCount;

        public ExtractFrameViewModel()
        {
            // Starts at None, so a dialog closed any way other than the OK command keeps that
            // result.
            DialogResult = ViewModelDialogResult.None;
            OkCommand = new DelegateCommand(OkClick);
        }

        #region Command

        public DelegateCommand OkCommand { get; set; }

        #endregion

        #region Public Fields

        public int FrameCount
        {
            get { return frameCount; }
            // Raises no change notification, so the view only sees values set before binding or
            // entered through the view itself.
            set { frameCount = value; }
        }

        #endregion

        #region Private Methods

        private void OkClick()
        {
            DialogResult = ViewModelDialogResult.OK;
            Close();
        }

        #endregion
    }
}
