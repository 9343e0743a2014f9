/*
 * Wraps the WPF open and save file dialogs and the Windows Forms folder browser behind small
 * interfaces, so view models can get a chooser from IViewService and read the chosen path without
 * touching a UI type. Each wrapper creates its platform dialog when the wrapper itself is created
 * and passes every property straight through to it. Settings made before ShowDialog therefore
 * apply to that call, and the chosen path is read back from the same dialog afterwards.
 */
namespace Galmeria.DotNetExtras.WPF.MefDialogService
{
    /// <summary>
    /// ShowDialog of each dialog is true only when the user confirmed it.
    /// </summary>
    public interface IOpenFileDialog
    {
        string FileName { get; }

        bool ShowDialog();
    }

    public interface ISaveFileDialog
    {
        string Filter { get; set; }

        int FilterIndex { get; set; }

        string FileName { get; set; }

        string InitialDirectory { get; set; }

        bool RestoreDirectory { get; set; }

        bool ShowDialog();
    }

    public interface IFolderBrowserDialog
    {
        string SelectedPath { get; set; }

        bool ShowDialog();
    }

    internal class OpenFileDialog : IOpenFileDialog
    {
        private readonly Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

        public string FileName
        {
            get { return dialog.FileName; }
        }

        public bool ShowDialog()
        {
            // The WPF dialog returns a nullable bool, so comparing with true turns both false and
            // null into false.
            return dialog.ShowDialog() == true;
        }
    }

    internal class SaveFileDialog : ISaveFileDialog
    {
        private readonly Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();

        public string Filter
        {
            get { return dialog.Filter; }
            set { dialog.Filter = value; }
        }

        public int FilterIndex
        {
            get { return dialog.FilterIndex; }
            set { dialog.FilterIndex = value; }
        }

        public string FileName
        {
            get { return dialog.FileName; }
            set { dialog.FileName = value; }
        }

        public string InitialDirectory
        {
            get { return dialog.InitialDirectory; }
            set { dialog.InitialDirectory = value; }
        }

        public bool RestoreDirectory
        {
            get { return dialog.RestoreDirectory; }
            set { dialog.RestoreDirectory = value; }
        }

        public bool ShowDialog()
        {
            // As with the open dialog, a null or false result counts as not confirmed.
            return dialog.ShowDialog() == true;
        }
    }

    internal class FolderBrowserDialog : IFolderBrowserDialog
    {
        private readonly System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

        public string SelectedPath
        {
            get { return dialog.SelectedPath; }
            set { dialog.SelectedPath = value; }
        }

        public bool ShowDialog()
        {
            // The folder browser reports a DialogResult rather than a bool, so only OK counts as
            // confirmed; Cancel or any other result gives false.
            return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }
    }
}
