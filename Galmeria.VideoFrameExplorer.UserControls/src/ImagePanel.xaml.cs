/*
 * Keeps the image centered inside the control by giving it left and top margins equal to half the
 * unused width and height, recomputed on every resize and every new Source. The Source setter
 * forces a layout pass before measuring, so the image's actual size matches the new picture.
 */
using System.Windows.Media;

namespace Galmeria.VideoFrameExplorer.UserControls
{
    public partial class ImagePanel
    {
        public ImagePanel()
        {
            InitializeComponent();
        }

        public void RefreshMargin()
        {
            var userControlWidth = ActualWidth;
            var userControlHeight = ActualHeight;

            //Определяем ширину пробелов слева и справа
            var widthSpaces = userControlWidth - image.ActualWidth;
            //Определяем высоту пробелов вверху и внизу
            var heightSpaces = userControlHeight - image.ActualHeight;

            // Halves are truncated to whole pixels, for example a 801-wide control with a 600-wide
            // image gives 201 / 2 = 100.
            var marginLeft = (int)(widthSpaces / 2);
            var marginTop = (int)(heightSpaces / 2);

            // An image larger than the control leaves negative space, and clamping pins it to the
            // top-left corner.
            if (marginLeft < 0)
                marginLeft = 0;
            if (marginTop < 0)
                marginTop = 0;

            image.Margin = new System.Windows.Thickness(marginLeft, marginTop, 0, 0);
        }

        public ImageSource Source
        {
            get
            {
                return image.Source;
            }
            set
            {
                image.Source = value;
                image.UpdateLayout();
                RefreshMargin();
            }
        }

        private void UserControl_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            RefreshMargin();
        }
    }
}
