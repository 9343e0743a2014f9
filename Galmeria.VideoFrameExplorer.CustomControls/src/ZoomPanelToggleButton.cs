using System.Windows.Controls.Primitives;

namespace Galmeria.VideoFrameExplorer.CustomControls
{
    /// <summary>
    /// The button that opens the zoom popup.
    /// </summary>
    public class ZoomPanelToggleButton : ToggleButton
    {
        /// <summary>
        /// True while the mouse, over the open popup, is within the button's bounds.
        /// </summary>
        public bool IsPopupMouseOver { get; set; }
    }
}
