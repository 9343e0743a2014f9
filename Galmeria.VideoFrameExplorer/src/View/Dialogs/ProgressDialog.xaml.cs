/*
 * Progress window exported under its view name for IViewService.ShowDialog, with a new instance
 * for each request. Once loaded, it starts the work through its ProgressViewModel.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.Common;
using Galmeria.VideoFrameExplorer.ViewModel.Dialogs;

namespace Galmeria.VideoFrameExplorer.View.Dialogs
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml: starts the command when shown.
    /// </summary>
    [ExportView(ViewNames.ProgressDialog)]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ProgressDialog : Window
    {
        public ProgressDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded fires inside ShowDialog, so the command starts while the modal window is open.
        /// The cast throws if DataContext is not a ProgressViewModel.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((ProgressViewModel)DataContext).LoadedCommand.Execute();
        }
    }
}
