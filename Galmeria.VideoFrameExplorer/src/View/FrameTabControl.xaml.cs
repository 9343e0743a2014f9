using System.Windows.Controls;

namespace Galmeria.VideoFrameExplorer.View
{
    /// <summary>
    /// Interaction logic for FrameTabControl.xaml: the video player and the extracted frames.
    /// </summary>
    public partial class FrameTabControl : UserControl
    {
        public FrameTabControl()
        {
            InitializeComponent();
        }
    }
}
