/*
 * Starts the WPF application by running the standard startup first, then handing control to a
 * bootstrapper that sets up the rest.
 */
using System.Windows;

namespace Galmeria.VideoFrameExplorer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Override methods

        protected override void OnStartup(StartupEventArgs e)
        {
            // The base call keeps the default startup behaviour before any custom setup runs.
            base.OnStartup(e);

            Bootstrapper bootstrapper = new Bootstrapper();
            bootstrapper.Run();
        }

        #endregion Override methods
    }
}
