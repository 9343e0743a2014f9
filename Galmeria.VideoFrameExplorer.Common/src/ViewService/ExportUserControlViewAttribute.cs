/*
 * MEF export attribute that registers a class under a given view name, with UserControl as the
 * contract type.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace Galmeria.VideoFrameExplorer.Common.ViewService
{
    public class ExportUserControlViewAttribute : ExportAttribute    {
        public ExportUserControlViewAttribute(string viewName)
            : base(viewName, typeof(UserControl))
        {
        }
    }
}
