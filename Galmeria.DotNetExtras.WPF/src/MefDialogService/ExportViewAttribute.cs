using System.ComponentModel.Composition;
using System.Windows;

namespace Galmeria.DotNetExtras.WPF.MefDialogService
{
    /// <summary>
    /// Exports a window under the given view name, for IViewService.ShowDialog.
    /// </summary>
    public class ExportViewAttribute : ExportAttribute
    {
        public ExportViewAttribute(string viewName)
            : base(viewName, typeof(Window))
        {
        }
    }
}
