using System.ComponentModel.Composition;
using System.Windows;
using Galmeria.VideoFrameExplorer.ViewModel;

namespace Galmeria.VideoFrameExplorer.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: the shell, with the New, Home, Frame and File tabs.
    /// </summary>
    [Export]
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by MEF after the constructor runs.
        /// </summary>
        [Import]
        public MainViewModel ViewModel
        {
            set
            {
                this.DataContext = value;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)DataContext).LoadedCommand.Execute();
        }
    }
}
