/*
 * Holds one captured video image with its time offset, and lets a WPF view bind to the frame's
 * selection state and time label and write the image to a PNG file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;

namespace Video {
    public class VideoFrame : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        public System.Windows.Media.Imaging.BitmapSource Image { get; private set; }
        public System.TimeSpan Interval { get; set; }

        bool isSelected = false;
        public bool IsSelected {
            get { return isSelected; }
            set {
                // Raises the change event only on a real change, so bound views aren't notified
                // when the same value is reassigned.
                if (isSelected == value) return;
                isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Shows only the hours component, minutes and seconds, so 1:02:03.5 reads "01:02:03" and
        /// 25 hours reads "01:00:00".
        /// </summary>
        public string Text => Interval.ToString(@"hh\:mm\:ss");

        public VideoFrame(System.Windows.Media.Imaging.BitmapSource bitmapSource, System.TimeSpan interval) {
            Image = bitmapSource;
            // Freezing makes the bitmap read-only so other threads can use it.
            bitmapSource.Freeze();

            Interval = interval;
        }

        public void SaveAsPNG(string filePath) {
            var encoder = new PngBitmapEncoder();

            encoder.Frames.Add(BitmapFrame.Create(Image));

            // FileMode.Create replaces any existing file at the path.
            using (Stream stream = new FileStream(filePath, FileMode.Create)) {
                encoder.Save(stream);
            }
        }

        private void NotifyPropertyChanged(string info) {
            // The local copy keeps the null check and the call on the same delegate if a
            // subscriber detaches in between.
            var handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
