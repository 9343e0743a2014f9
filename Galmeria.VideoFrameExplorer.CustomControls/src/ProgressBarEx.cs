/*
 * Subclasses ProgressBar only to point its default style key at its own type, so a theme style
 * keyed by ProgressBarEx applies.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galmeria.VideoFrameExplorer.CustomControls
{
    public class ProgressBarEx : ProgressBar
    {
        static ProgressBarEx()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgressBarEx), new FrameworkPropertyMetadata(typeof(ProgressBarEx)));
        }
    }
}
