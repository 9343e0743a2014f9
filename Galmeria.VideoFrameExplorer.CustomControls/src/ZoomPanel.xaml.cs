/*
 * Shows a slider popup above a toggle button (sizeButton) and keeps the button's checked state,
 * the popup's IsOpen and the IsZoomPanelOpen property in step. Checking the button opens the
 * popup, the popup's Opened handler sets the property, and the property callback writes the
 * button's IsChecked; closing the popup clears the property and unchecks the button. A slider
 * value change made outside a mouse drag closes the popup at once, and a drag closes it when
 * capture is released. Mouse moves over the popup record whether the pointer lies over the
 * button's bounds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Galmeria.VideoFrameExplorer.CustomControls
{
    /// <summary>
    /// Interaction logic for ZoomPanel.xaml
    /// </summary>
    public partial class ZoomPanel : UserControl
    {
        public static readonly DependencyProperty ImageSizeProperty =
            DependencyProperty.Register(
                "ImageSize",
                typeof(double),
                typeof(ZoomPanel),
                new UIPropertyMetadata(100.0)
                );

        public static readonly DependencyProperty IsZoomPanelOpenProperty =
            DependencyProperty.Register(
                "IsZoomPanelOpen",
                typeof(bool),
                typeof(ZoomPanel),
                new PropertyMetadata(
                    (d, e) =>
                    {
                        ZoomPanel zoomPanel = (ZoomPanel)d;
                        // Setting IsChecked raises the button's Checked or Unchecked handler, so a
                        // true value opens the popup and a false value closes it.
                        zoomPanel.sizeButton.IsChecked = (bool)e.NewValue;

                        Console.WriteLine("ZoomPanel.ValueProperty: {0}", e.NewValue);
                    }));

        /// <summary>
        /// True while the slider holds mouse capture, such as during a thumb drag, so value changes
        /// from dragging leave the popup open.
        /// </summary>
        bool isSliderCaptured = false;

        public ZoomPanel()
        {
            InitializeComponent();

            popup.CustomPopupPlacementCallback = PlacePopup;
        }

        public CustomPopupPlacement[] PlacePopup(Size popupSize, Size targetSize, Point offset)
        {
            // Places the popup's top-left corner the target's height plus 5 pixels above the
            // target's top-left; for a 20-pixel-high target the offset is (0, -25).
            return new CustomPopupPlacement[]
            {
                new CustomPopupPlacement(new Point(0, -targetSize.Height - 5), PopupPrimaryAxis.Vertical)
            };
        }

        private void popup_Opened(object sender, EventArgs e)
        {
            if (!IsZoomPanelOpen)
            {
                IsZoomPanelOpen = true;
            }
        }

        private void popup_Closed(object sender, EventArgs e)
        {
            if (IsZoomPanelOpen)
            {
                IsZoomPanelOpen = false;
            }

            // Unchecking the button runs sizeButton_Unchecked, which sets IsOpen false on the
            // already closed popup with this handler detached, so it does not run again.
            sizeButton.IsChecked = false;
        }

        private void sizeButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void slider_GotMouseCapture(object sender, MouseEventArgs e)
        {
            isSliderCaptured = true;
        }

        private void slider_LostMouseCapture(object sender, MouseEventArgs e)
        {
            isSliderCaptured = false;

            popup.IsOpen = false;
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!isSliderCaptured)
            {
                popup.IsOpen = false;
            }
        }

        public double ImageSize
        {
            get { return (double)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

        public bool IsZoomPanelOpen
        {
            get { return (bool)GetValue(IsZoomPanelOpenProperty); }
            set { SetValue(IsZoomPanelOpenProperty, value); }
        }

        private void sizeButton_Checked(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = true;
        }

        private void sizeButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // popup_Closed is detached for this close, so closing from the button does not run it;
            // the property is cleared here instead.
            popup.Closed -= new EventHandler(popup_Closed);
            popup.IsOpen = false;
            popup.Closed += new EventHandler(popup_Closed);
            IsZoomPanelOpen = false;
        }

        private void popup_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(sizeButton);
            // The comparisons are strict, so a point exactly on the button's edge counts as
            // outside.
            if (p.X > 0 && p.X < sizeButton.ActualWidth && p.Y > 0 && p.Y < sizeButton.ActualHeight)
            {
                sizeButton.IsPopupMouseOver = true;
            }
            else
            {
                sizeButton.IsPopupMouseOver = false;
            }
        }
    }
}
