/*
 * Base view model for a tab. It tracks whether the tab is selected and visible, raises change
 * notifications for both, and calls the OnTabSelected hook only when the tab becomes selected. The
 * New command shows an open-file dialog and passes the chosen path to any NewClick subscriber. The
 * Help command opens a help page. ShowProgress lets derived tabs run an async command behind a
 * modal progress dialog.
 */
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.Common.AsyncCommands;
using Galmeria.VideoFrameExplorer.Common.Providers.Interfaces;
using Galmeria.VideoFrameExplorer.ViewModel.Dialogs;
using Microsoft.Practices.Prism.Commands;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Windows;

namespace Galmeria.VideoFrameExplorer.Common
{
    public class TabViewModel : ViewModelBase
    {
        /// <summary>
        /// Public delegate field that owners such as MainViewModel subscribe to. It is null when
        /// nobody subscribes, and it is invoked only after the file dialog returns true.
        /// </summary>
        public Action<string> NewClick;

        public DelegateCommand HelpCommand { get; set; }
        public DelegateCommand NewCommand { get; set; }

        private bool isTabSelected;
        private bool isTabVisible = true;

        public TabViewModel()
        {
            NewCommand = new DelegateCommand(New);
            HelpCommand = new DelegateCommand(ShowHelp);
        }

        public virtual void OnInit()
        {
        }

        protected virtual void OnTabSelected()
        {
        }

        public bool IsTabSelected
        {
            get { return isTabSelected; }
            set
            {
                // Assigning the same value does nothing, so no duplicate notification is raised
                // and OnTabSelected does not run again.
                if (isTabSelected != value)
                {
                    isTabSelected = value;
                    RaisePropertyChanged(() => IsTabSelected);

                    // The hook runs only on a change from false to true, never when the tab is
                    // deselected.
                    if (value)
                        OnTabSelected();
                }
            }
        }

        public bool IsTabVisible
        {
            get { return isTabVisible; }
            set
            {
                if (isTabVisible != value)
                {
                    isTabVisible = value;
                    RaisePropertyChanged(() => IsTabVisible);
                }
            }
        }

        protected bool ShowProgress(AsyncCommand command, string title)
        {
            var progressViewModel = new ProgressViewModel(command, title);

            // Runs composition on the new view model before its ViewService is read below.
            AttributedModelServices.SatisfyImportsOnce(CompositionService, progressViewModel);

            // Returns true only for an OK dialog result; any other result gives false.
            return progressViewModel.ViewService.ShowDialog(ViewNames.ProgressDialog, progressViewModel) == ViewModelDialogResult.OK;
        }

        private void New()
        {
            var openFileDialog = ViewService.GetOpenFileDialog();

            if (openFileDialog.ShowDialog())
            {
                if (NewClick != null)
                    NewClick(openFileDialog.FileName);
            }
        }

        private void ShowHelp()
        {
            Process.Start("http://vfexplorer-help.example/");
        }
    }
}
