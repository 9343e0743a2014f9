using System.Windows.Controls;
using Galmeria.VideoFrameExplorer.Common.ViewService;

namespace Galmeria.VideoFrameExplorer.View
{
    /// <summary>
    /// Interaction logic for FileTabControl.xaml: shows the file panel that FileTabViewModel
    /// chooses.
    /// </summary>
    public partial class FileTabControl : UserControl, IFileTabView
    {
        public FileTabControl()
        {
            InitializeComponent();
        }

        public UserControl CurrentPanelView
        {
            get { return (UserControl)panelHost.Content; }
            set { panelHost.Content = value; }
        }
    }
}
