/*
 * Runs the file tab. OnInit gets the tab's view from one factory, then fills that view's
 * CurrentPanelView with panel controls from a second factory, picked by view name. The name of the
 * panel on show is kept, and the two selection flags are worked out from it. Commands switch
 * between the settings and about panels, or shut the application down. OnInit must run before any
 * switch, because ChangeTab writes to the view fetched there.
 */
namespace Galmeria.VideoFrameExplorer.ViewModel
{
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using Galmeria.VideoFrameExplorer.Common;
    using Galmeria.VideoFrameExplorer.Common.ViewService;
    using Galmeria.DotNetExtras.WPF.MefDialogService;
    using System.Windows.Controls;

    /// <summary>
    /// The file tab view model
    /// </summary>
    [Export]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "MEF is call dispose()")]
    public class FileTabViewModel : TabViewModel
    {
        private IViewFactory<IFileTabView> fileTabViewfactory = null;
        private IViewFactory<UserControl> panelViewFactory = null;
        /// <summary>
        /// Set only in OnInit; ChangeTab needs it to be non-null.
        /// </summary>
        private IFileTabView fileTabView;
        /// <summary>
        /// Name of the panel on show. It starts null, so both selection flags are false until
        /// OnInit picks a panel.
        /// </summary>
        private string currentTabViewName;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTabViewModel"/> class.
        /// </summary>
        [ImportingConstructor]
        public FileTabViewModel(IViewFactory<IFileTabView> fileTabViewfactory, IViewFactory<UserControl> panelViewFactory)
        {
            this.panelViewFactory = panelViewFactory;
            this.fileTabViewfactory = fileTabViewfactory;

            // Each command passes a fixed view name. Selecting the panel already on show changes
            // nothing.
            this.SettingsSelectCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(() => this.ChangeTab(ViewNames.SettingsPanelControl));
            this.AboutSelectCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(() => this.ChangeTab(ViewNames.AboutPanelControl));
            this.ExitCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(Exit);
        }

        /// <summary>
        /// Perform on init view
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();

            this.fileTabView = this.fileTabViewfactory.GetView(ViewNames.FileTab);
            // The settings panel is the default. After this IsSettingsPanelSelected is true and
            // IsAboutPanelSelected is false.
            this.ChangeTab(ViewNames.SettingsPanelControl);
        }

        private void ChangeTab(string panelViewName)
        {
            // For an unchanged name, this skips the factory call and the change notifications.
            if (this.currentTabViewName != panelViewName)
            {
                this.fileTabView.CurrentPanelView = this.panelViewFactory.GetView(panelViewName);
                this.currentTabViewName = panelViewName;

                // Both flags are raised because one switch flips both, for example from settings
                // to about.
                this.RaisePropertyChanged(() => this.IsSettingsPanelSelected);
                this.RaisePropertyChanged(() => this.IsAboutPanelSelected);
            }
        }

        /// <summary>
        /// Gets the command that shows the settings panel.
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand SettingsSelectCommand { get; private set; }

        /// <summary>
        /// Gets the command that shows the about panel.
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand AboutSelectCommand { get; private set; }

        /// <summary>
        /// Gets the exit command.
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand ExitCommand { get; private set; }

        /// <summary>
        /// Gets the IsSettingsPanelSelected.
        /// </summary>
        public bool IsSettingsPanelSelected { get { return this.currentTabViewName == ViewNames.SettingsPanelControl; } }

        /// <summary>
        /// Gets the IsAboutPanelSelected.
        /// </summary>
        public bool IsAboutPanelSelected { get { return this.currentTabViewName == ViewNames.AboutPanelControl; } }

        private void Exit()
        {
            // Ends the whole application, not just this tab.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Called when [tab selected].
        /// </summary>
        protected override void OnTabSelected()
        {
        }
    }
}
