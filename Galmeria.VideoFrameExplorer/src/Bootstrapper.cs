/*
 * Sets up a Prism MEF bootstrapper for the application. Prism runs ConfigureAggregateCatalog
 * first, adding the executing assembly and the assemblies that hold the view, video, FFmpeg and
 * setting-provider types to the catalog. CreateShell then sets up the global size formatter and
 * exports view factories and the container itself. It resolves MainWindow from the container and
 * exports the window's FileTab. Only after that does InitializeShell make the shell the
 * application's main window and show it.
 */
using Galmeria.DotNetExtras.IO;
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.Common;
using Galmeria.VideoFrameExplorer.Common.Providers.Interfaces;
using Galmeria.VideoFrameExplorer.Common.ViewService;
using Galmeria.VideoFrameExplorer.Video;
using Galmeria.VideoFrameExplorer.Video.FFmpeg;
using Microsoft.Practices.Prism.MefExtensions;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Resources;

namespace Galmeria.VideoFrameExplorer
{
    class Bootstrapper : MefBootstrapper
    {
        protected override DependencyObject CreateShell()
        {
            // Reuses the global formatter when it is already a DigitalInfoSizeFormat. Any other
            // formatter type is replaced, so the ByteName setting below always lands on the
            // instance DigitalInfoSize uses.
            DigitalInfoSizeFormat digitalInfoFormatter = DigitalInfoSize.Formatter as DigitalInfoSizeFormat;
            if (digitalInfoFormatter == null)
            {
                digitalInfoFormatter = new DigitalInfoSizeFormat();
                DigitalInfoSize.Formatter = digitalInfoFormatter;
            }

            digitalInfoFormatter.ByteName = "bytes";

            #region Register services in container for resolving via Import attribute and ImportingConstructor

            // Each factory holds the container so it can resolve views of its type later.
            // Exporting them here lets parts receive them through Import or ImportingConstructor.
            AttributedModelServices.ComposeExportedValue<IViewFactory<Window>>(
                Container, new ViewFactory<Window>(Container));
            AttributedModelServices.ComposeExportedValue<IViewFactory<System.Windows.Controls.UserControl>>(
                Container, new ViewFactory<System.Windows.Controls.UserControl>(Container));
            AttributedModelServices.ComposeExportedValue<IViewFactory<IFileTabView>>(
                Container, new ViewFactory<IFileTabView>(this.Container));

            // Exports the container under ICompositionService so parts can compose objects they
            // create themselves.
            AttributedModelServices.ComposeExportedValue(Container, (ICompositionService)Container);

            #endregion

            // Resolved only after the exports above exist, because MainWindow or its imports may
            // depend on them.
            var shell = Container.GetExport<View.MainWindow>().Value;

            // FileTab exists only once the shell is built, so it is exported afterwards under the
            // ViewNames.FileTab contract name. Parts importing that contract must be composed
            // after this point.
            AttributedModelServices.ComposeExportedValue(Container, ViewNames.FileTab, (IFileTabView)shell.FileTab);

            return shell;
        }

        protected override void InitializeShell()
        {
            base.InitializeShell();

            // Shell holds the object returned by CreateShell, which is always a MainWindow here,
            // so the cast holds.
            Application.Current.MainWindow = (Window)this.Shell;
            Application.Current.MainWindow.Show();
        }

        protected override void ConfigureAggregateCatalog()
        {
            base.ConfigureAggregateCatalog();

            #region Register services from assemblyes for resolving via Import attribute and ImportingConstructor

            this.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(System.Reflection.Assembly.GetExecutingAssembly()));
            this.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(IViewService).Assembly));
            this.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(IVideoService).Assembly));
            this.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(VideoServiceAdapter).Assembly));
            this.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(FFmpegVideoService).Assembly));

            this.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ISettingProvider).Assembly)); 
           
            #endregion
        }
    }
}
