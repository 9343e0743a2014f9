/*
 * Backs a dialog that lets the user opt out of seeing it again. The stored show flag is read
 * inverted into DoNotShow, and OK writes it back inverted and saves.
 */
using System.ComponentModel.Composition;
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.Common;
using Galmeria.VideoFrameExplorer.Common.Providers.Interfaces;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;
using Galmeria.DotNetExtras.IO.Uris;
using System.Windows;

namespace Galmeria.VideoFrameExplorer.ViewModel.Dialogs
{
    [Export]
    class FacebookGroupViewModel : DialogViewModelBase
    {
        private ISettingProvider settingProvider;
        private readonly Validator validator = new Validator();

        [ImportingConstructor]
        public FacebookGroupViewModel(ISettingProvider settingProvider)
        {
            // Defaults to Cancel so any close other than OK reports cancellation.
            DialogResult = ViewModelDialogResult.Cancel;
            OkCommand = new DelegateCommand(OkClick);

            this.settingProvider = settingProvider;

            // The stored flag means show and this one means hide, hence the inversion here and in
            // OkClick.
            DoNotShow = !settingProvider.ShowFacebookDialog;

            NavigateToUrlCommand = new NavigateToUrlCommand();
        }

        public bool DoNotShow { get; set; }

        public DelegateCommand OkCommand { get; set; }
        public ICommand NavigateToUrlCommand { get; private set; }

        #region Actions

        private void OkClick()
        {
            // Saved only on OK; closing any other way keeps the stored flag even if the box was
            // toggled.
            settingProvider.ShowFacebookDialog = !DoNotShow;
            settingProvider.Save();

            DialogResult = ViewModelDialogResult.OK;
            Close();
        }

        #endregion // Actions
    }
}
