using System.Windows.Controls;

namespace Galmeria.VideoFrameExplorer.View
{
    /// <summary>
    /// Interaction logic for NewTabControl.xaml: the video and sheet layout to generate from.
    /// </summary>
    public partial class NewTabControl : UserControl
    {
        public NewTabControl()
        {
            InitializeComponent();
        }
    }
}
