using System;

namespace Galmeria.DotNetExtras.WPF.MefDialogService
{
    /// <summary>
    /// A view model shown as a dialog: the view closes when Closed is raised.
    /// </summary>
    public interface IDialogViewModel
    {
        ViewModelDialogResult DialogResult { get; }

        event Action Closed;
    }
}
