using System.Windows;

namespace Galmeria.DotNetExtras.WPF.MefDialogService
{
    /// <summary>
    /// Opens dialogs, message boxes and file choosers for view models.
    /// </summary>
    public interface IViewService
    {
        ViewModelDialogResult ShowDialog(string viewName, IDialogViewModel viewModel);

        MessageBoxResult ShowMessageBox(string text, string caption = null, MessageBoxButton button = MessageBoxButton.OK);

        IOpenFileDialog GetOpenFileDialog();

        ISaveFileDialog GetSaveFileDialog();

        IFolderBrowserDialog GetFolderBrowserDialog();
    }
}
