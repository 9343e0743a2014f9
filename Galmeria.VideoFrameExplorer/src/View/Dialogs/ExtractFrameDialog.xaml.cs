/*
 * Window that IViewService.ShowDialog shows under the ExtractFrameDialog view name. NonShared
 * makes MEF build a new instance for each request, because WPF cannot show a closed window again.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.Common;

namespace Galmeria.VideoFrameExplorer.View.Dialogs
{
    /// <summary>
    /// Interaction logic for ExtractFrameDialog.xaml
    /// </summary>
    [ExportView(ViewNames.ExtractFrameDialog)]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ExtractFrameDialog : Window
    {
        public ExtractFrameDialog()
        {
            InitializeComponent();
        }
    }
}
