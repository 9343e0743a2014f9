namespace Galmeria.DotNetExtras.WPF.MefDialogService
{
    /// <summary>
    /// How a dialog's view model was closed.
    /// </summary>
    public enum ViewModelDialogResult
    {
        None,
        OK,
        Cancel
    }
}
