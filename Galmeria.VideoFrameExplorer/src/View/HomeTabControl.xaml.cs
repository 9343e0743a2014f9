using System.Windows.Controls;

namespace Galmeria.VideoFrameExplorer.View {
    /// <summary>
    ///     Interaction logic for HomeTabControl.xaml
    /// </summary>
    public partial class HomeTabControl : UserControl {
        public HomeTabControl() {
            // Loads the XAML; named elements like thumbnailImage stay null before this.
            InitializeComponent();
        }
    }
}
