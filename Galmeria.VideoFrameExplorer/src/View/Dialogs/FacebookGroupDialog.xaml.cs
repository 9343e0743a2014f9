/*
 * Defines a window exported to MEF under a view name for the dialog service and also by its own
 * type, with a new instance created on every import.
 */
using System.Windows;
using System.ComponentModel.Composition;
using Galmeria.DotNetExtras.WPF.MefDialogService;
using Galmeria.VideoFrameExplorer.Common;

namespace Galmeria.VideoFrameExplorer.View.Dialogs
{
    /// <summary>
    /// Interaction logic for FacebookGroupDialog.xaml
    /// </summary>
    [ExportView(ViewNames.FacebookGroupDialog)]
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FacebookGroupDialog : Window
    {
        #region Constructors

        public FacebookGroupDialog()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
