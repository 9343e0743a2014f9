/*
 * MEF export attribute that registers a class under a given view name, with IFileTabView as the
 * contract type.
 */
using System.ComponentModel.Composition;

namespace Galmeria.VideoFrameExplorer.Common.ViewService
{
    public class ExportFileTabViewAttribute : ExportAttribute
    {
        public ExportFileTabViewAttribute(string viewName)
            : base(viewName, typeof(IFileTabView))
        {
        }
    }
}
