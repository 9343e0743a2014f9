/*
 * Exposes one command, created per instance, that the about panel can bind to for navigating to a
 * URL.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using Galmeria.DotNetExtras.IO.Uris;
using Galmeria.VideoFrameExplorer.Common;

namespace Galmeria.VideoFrameExplorer.ViewModel.FilePanels
{
    [Export]
    public class AboutPanelViewModel : ViewModelBase   
    {
        public ICommand NavigateToUrlCommand { get; private set; }

        public AboutPanelViewModel()
        {
            NavigateToUrlCommand = new NavigateToUrlCommand();
        }
    }
}
