/*
 * Base view model for dialogs. Close first runs the OnClose hook for subclasses and then raises
 * Closed. ClosedCommand invokes Close, guarded by the overridable CanClose, which allows closing
 * by default.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.ComponentModel.Composition;
using Galmeria.DotNetExtras.WPF.MefDialogService;

namespace Galmeria.VideoFrameExplorer.Common
{
    public class DialogViewModelBase : ViewModelBase, IDialogViewModel
    {
        public DialogViewModelBase()
        {
            ClosedCommand = new DelegateCommand(Close, CanClose);
        }

        public DelegateCommand ClosedCommand { get; private set; }

        public ViewModelDialogResult DialogResult { get; protected set; }

        public event Action Closed;

        public void Close()
        {
            OnClose();

            // Closed is null while no listener is attached, hence the check.
            if (Closed != null)
                Closed();
        }

        protected virtual void OnClose()
        { }

        protected virtual bool CanClose()
        {
            return true;
        }
    }
}
