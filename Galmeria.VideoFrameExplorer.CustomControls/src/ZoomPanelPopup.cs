/*
 * Popup that marks a left-button press as handled when that press closed it, so the press that
 * dismisses the popup goes no further.
 */
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Input;

namespace Galmeria.VideoFrameExplorer.CustomControls
{
    public class ZoomPanelPopup : Popup
    {
        static ZoomPanelPopup()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ZoomPanelPopup), new FrameworkPropertyMetadata(typeof(ZoomPanelPopup)));
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // IsOpen is read before the base call, since the base handling may close the popup.
            bool isOpen = IsOpen;

            base.OnPreviewMouseLeftButtonDown(e);

            if (isOpen && !IsOpen)
            {
                e.Handled = true;
            }
        }
    }
}
