/*
 * A file tab exposing a current panel UserControl that can be read and replaced.
 */
using System.Windows.Controls;

namespace Galmeria.VideoFrameExplorer.Common.ViewService
{
    public interface IFileTabView 
    {
        UserControl CurrentPanelView { get; set; }
    }
}
