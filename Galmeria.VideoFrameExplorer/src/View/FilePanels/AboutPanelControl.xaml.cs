/*
 * User control marked with ExportUserControlView for the AboutPanelControl view name. Its XAML
 * loads in the constructor; MEF then supplies the AboutPanelViewModel import, and the write-only
 * setter makes it the DataContext that the XAML bindings read.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Galmeria.VideoFrameExplorer.Common;
using Galmeria.VideoFrameExplorer.Common.ViewService;
using Galmeria.VideoFrameExplorer.ViewModel.FilePanels;

namespace Galmeria.VideoFrameExplorer.View.FilePanels
{
    /// <summary>
    /// Interaction logic for AboutPanelControl.xaml
    /// </summary>
    [ExportUserControlView(ViewNames.AboutPanelControl)]
    public partial class AboutPanelControl : UserControl
    {
        public AboutPanelControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by MEF after the constructor runs.
        /// </summary>
        [Import]
        public AboutPanelViewModel ViewModel
        {
            set
            {
                this.DataContext = value;
            }
        }
    }
}
