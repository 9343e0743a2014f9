/*
 * Defines a user control exported under a view name, whose view model is supplied by MEF and set
 * as its data context so the XAML bindings resolve against it.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Galmeria.VideoFrameExplorer.Common;
using Galmeria.VideoFrameExplorer.Common.ViewService;
using Galmeria.VideoFrameExplorer.ViewModel.FilePanels;

namespace Galmeria.VideoFrameExplorer.View.FilePanels
{
    /// <summary>
    /// Interaction logic for SettingsPanelControl.xaml
    /// </summary>
    [ExportUserControlViewAttribute(ViewNames.SettingsPanelControl)]
    public partial class SettingsPanelControl : UserControl
    {
        #region Constructors

        public SettingsPanelControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Write-only import with no getter, so the view model can only be read back through
        /// DataContext.
        /// </summary>
        [Import]
        public SettingsPanelViewModel ViewModel
        {
            set
            {
                this.DataContext = value;
            }
        }

        #endregion Public Properties
    }
}
