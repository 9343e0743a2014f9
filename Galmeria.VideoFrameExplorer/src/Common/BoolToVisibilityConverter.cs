/*
 * Maps a boolean to Visible (true) or Collapsed (false) for one-way WPF bindings. A null value is
 * returned unchanged. A non-bool value fails the unboxing cast.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Galmeria.VideoFrameExplorer.Common
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && ((bool)value))
            {
                return Visibility.Visible;
            }
            else if (value != null)
            {
                return Visibility.Collapsed;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always null, so changes are never written back to the source.
            return null;
        }
    }
}
