/*
 * Shows MEF-exported windows as modal dialogs for view models and hands out the file and folder
 * choosers. MEF supplies the window factory through the importing constructor, and the factory
 * finds each window by its view name. ShowDialog ties the window's lifetime to the view model's
 * Closed event and returns the result the view model holds once the window has closed.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace Galmeria.DotNetExtras.WPF.MefDialogService
{
    [Export(typeof(IViewService))]
    public class ViewService : IViewService
    {
        private readonly IViewFactory<Window> windowFactory;

        [ImportingConstructor]
        public ViewService(IViewFactory<Window> windowFactory)
        {
            this.windowFactory = windowFactory;
        }

        /// <summary>
        /// Shows the window exported under viewName modally, over the main window, with the view
        /// model as its DataContext; it closes when the view model raises Closed.
        /// </summary>
        public ViewModelDialogResult ShowDialog(string viewName, IDialogViewModel viewModel)
        {
            Window window = windowFactory.GetView(viewName);
            window.DataContext = viewModel;

            Window mainWindow = Application.Current.MainWindow;
            // Owner is set only when the main window exists, is not the dialog itself and is
            // visible, since WPF refuses the window itself or a window never shown as an owner.
            if (mainWindow != null && mainWindow != window && mainWindow.IsVisible)
            {
                window.Owner = mainWindow;
            }

            Action close = window.Close;
            viewModel.Closed += close;
            try
            {
                window.ShowDialog();
            }
            finally
            {
                // Unsubscribing in finally, even when ShowDialog throws, keeps the view model from
                // closing this window again if it raises Closed later.
                viewModel.Closed -= close;
            }

            // This is read after the window has closed. If the window was closed some other way
            // than through Closed, the view model's current value is returned.
            return viewModel.DialogResult;
        }

        public MessageBoxResult ShowMessageBox(string text, string caption = null, MessageBoxButton button = MessageBoxButton.OK)
        {
            // When no caption is given, MessageBox.Show gets an empty caption instead of null.
            return MessageBox.Show(text, caption ?? string.Empty, button);
        }

        public IOpenFileDialog GetOpenFileDialog()
        {
            return new OpenFileDialog();
        }

        public ISaveFileDialog GetSaveFileDialog()
        {
            return new SaveFileDialog();
        }

        public IFolderBrowserDialog GetFolderBrowserDialog()
        {
            return new FolderBrowserDialog();
        }
    }
}
