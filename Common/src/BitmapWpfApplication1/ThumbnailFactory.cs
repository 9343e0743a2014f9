/*
 * Turns a thumbnail, meaning a list of video frames plus file details, into one contact-sheet
 * bitmap. The work happens in two passes. DraftFactory first computes every position and cell size
 * and scales each frame, storing the results in the plain Draft, FrameDraft and InfoDraft holders.
 * ImageFactory then reads that draft and renders three DrawingVisual layers (background, framed
 * images, text) into a RenderTargetBitmap. Both passes share the static margins, the timestamp
 * font size and the typeface, so a change to any of these moves the layout and the drawing
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Media;
using Video;
using Common;
using System.Globalization;
using System.Windows.Media.Effects;

namespace BitmapWpfApplication1
{
    /// <summary>
    /// Only GetThumbnailImage and the class itself are public; the nested holders and factories are
    /// private, so callers reach layout and rendering only through that one method.
    /// </summary>
    public class ThumbnailFactory
    {
        /// <summary>
        /// Margin between the sheet's edges and the grid and header text. It also sets how far the
        /// advertisement's right edge sits from the sheet's right side, and it enters both the
        /// Width and Height formulas twice.
        /// </summary>
        private const int FromBorder = 10;
        /// <summary>
        /// Gap between neighbouring cells, both across a row and between rows; a sheet with n
        /// columns has n - 1 such gaps.
        /// </summary>
        private const int BetweenImages = 10;

        /// <summary>
        /// Size of each frame's timestamp text in device-independent units. It also sets where that
        /// text sits and how tall its black backing box is.
        /// </summary>
        private static readonly double TimeFontSize;
        /// <summary>
        /// One Verdana typeface is shared by every piece of text on the sheet.
        /// </summary>
        private static readonly Typeface font;

        /// <summary>
        /// Runs once, before the class is first used, so both readonly fields are set before any
        /// layout or drawing reads them.
        /// </summary>
        static ThumbnailFactory()
        {
            TimeFontSize = GetDeviceIndependentPixelsFromPt(7);
            font = new Typeface("Verdana");
        }

        /// <summary>
        /// Throws when the thumbnail has no frames, because the first frame sets the cell size for
        /// every frame.
        /// </summary>
        public static BitmapSource GetThumbnailImage(Thumbnail thumbnail, int imageWidth, int imageHeight, int widthImageCount)
        {
            // A null thumbnail or a null Frames collection throws NullReferenceException here,
            // before the count is compared.
            if (thumbnail.Frames.Count <= 0)
                throw new Exception("There are no images");
            // The draft holds only positions, sizes and scaled images; nothing is drawn until
            // ImageFactory reads it.
            var thumbnailDraft = DraftFactory.GetDraft(thumbnail, imageWidth, imageHeight, widthImageCount);
            // The bitmap's pixel size is the draft's Width by Height.
            return ImageFactory.GetImage(thumbnailDraft);
        }

        /// <summary>
        /// Converts points to pixels at 96 per inch: 7 pt gives 7 * 96 / 72 = 9.33 px.
        /// </summary>
        private static double GetDeviceIndependentPixelsFromPt(double pt)
        {
            // 96 / 72 is 4 / 3, so the 9 pt header text becomes 12 units and the 32 pt
            // advertisement becomes about 42.67.
            return pt * 96 / 72;
        }

        /// <summary>
        /// Holds the whole layout: cell size, sheet size, one FrameDraft per frame and the header
        /// positions. GetDraft fills it and ImageFactory only reads it.
        /// </summary>
        private class Draft
        {
            /// <summary>
            /// Kept in input frame order, so entry i sits in row i / widthImageCount and column i %
            /// widthImageCount.
            /// </summary>
            private List<FrameDraft> frameDrafts;

            public Draft()
            {
                // The list is created up front so that GetDraft can Add to it without a null
                // check.
                FrameDrafts = new List<FrameDraft>();
            }

            public List<FrameDraft> FrameDrafts
            {
                get
                {
                    return frameDrafts;
                }
                set
                {
                    frameDrafts = value;
                }
            }

            /// <summary>
            /// Stays null until the very end of GetDraft, so anything reading the header positions
            /// must run after GetDraft returns.
            /// </summary>
            private InfoDraft infoDraft;

            public InfoDraft InfoDraft
            {
                get
                {
                    return infoDraft;
                }
                set
                {
                    infoDraft = value;
                }
            }

            /// <summary>
            /// The cell width every frame is scaled to. It is a double because it comes from a WPF
            /// Size, while the sheet Width is truncated to an int.
            /// </summary>
            private double imageWidth;

            public double ImageWidth
            {
                get
                {
                    return imageWidth;
                }
                set
                {
                    imageWidth = value;
                }
            }

            private double imageHeight;

            public double ImageHeight
            {
                get
                {
                    return imageHeight;
                }
                set
                {
                    imageHeight = value;
                }
            }

            /// <summary>
            /// Sheet width in pixels. It is an int because RenderTargetBitmap takes whole pixel
            /// sizes.
            /// </summary>
            private int width;

            public int Width
            {
                get
                {
                    return width;
                }
                set
                {
                    width = value;
                }
            }

            /// <summary>
            /// Sheet height in pixels, including the header band above the grid.
            /// </summary>
            private int height;

            public int Height
            {
                get
                {
                    return height;
                }
                set
                {
                    height = value;
                }
            }
        }

        /// <summary>
        /// Per-cell layout: where the scaled image goes and where its caption and caption box are
        /// anchored.
        /// </summary>
        private class FrameDraft
        {
            /// <summary>
            /// Top-left corner of the cell; the outline is drawn one unit outside it.
            /// </summary>
            private Point imageLeftTop;

            public Point ImageLeftTop
            {
                get
                {
                    return imageLeftTop;
                }
                set
                {
                    imageLeftTop = value;
                }
            }

            /// <summary>
            /// The frame after it has been scaled to the shared cell size, so drawing it needs no
            /// further resize.
            /// </summary>
            private ImageSource image;

            public ImageSource Image
            {
                get
                {
                    return image;
                }
                set
                {
                    image = value;
                }
            }

            /// <summary>
            /// Anchor for right-to-left text, so the text extends leftwards from this x.
            /// </summary>
            private Point textLeftTop;

            public Point TextLeftTop
            {
                get
                {
                    return textLeftTop;
                }
                set
                {
                    textLeftTop = value;
                }
            }

            /// <summary>
            /// Caption drawn in white over a black box at the cell's lower right.
            /// </summary>
            private string text;

            public string Text
            {
                get
                {
                    return text;
                }
                set
                {
                    text = value;
                }
            }

            /// <summary>
            /// Holds the cell's bottom-right corner; GetTextRect measures the caption box back from
            /// this point.
            /// </summary>
            private Point leftBottom;

            public Point LeftBottom
            {
                get
                {
                    return leftBottom;
                }
                set
                {
                    leftBottom = value;
                }
            }
        }

        /// <summary>
        /// Positions of the four header lines, plus the info object their values are read from.
        /// </summary>
        private class InfoDraft
        {
            private Point leftTopFileName;

            public Point LeftTopFileName
            {
                get
                {
                    return leftTopFileName;
                }
                set
                {
                    leftTopFileName = value;
                }
            }

            private Point leftTopFileSize;

            public Point LeftTopFileSize
            {
                get
                {
                    return leftTopFileSize;
                }
                set
                {
                    leftTopFileSize = value;
                }
            }

            private Point leftTopResolution;

            public Point LeftTopResolution
            {
                get
                {
                    return leftTopResolution;
                }
                set
                {
                    leftTopResolution = value;
                }
            }

            private Point leftTopDuration;

            public Point LeftTopDuration
            {
                get
                {
                    return leftTopDuration;
                }
                set
                {
                    leftTopDuration = value;
                }
            }

            private ThumbnailInfo thumbnailInfo;

            public ThumbnailInfo ThumbnailInfo
            {
                get
                {
                    return thumbnailInfo;
                }
                set
                {
                    thumbnailInfo = value;
                }
            }
        }

        /// <summary>
        /// Computes all geometry and scaled images without touching a drawing context.
        /// </summary>
        private static class DraftFactory
        {
            /// <summary>
            /// Lays frames out row by row with widthImageCount per row, starting below a 95 px
            /// header that holds the file info.
            /// </summary>
            public static Draft GetDraft(Thumbnail thumbnail, int imageWidth, int imageHeight, int widthImageCount)
            {
                Draft thumbnailDraft = new Draft();
                // Every cell uses the first frame's proportions, so frames of another aspect ratio
                // are stretched to fit.
                Size imageSize = GetImageSize(thumbnail.Frames[0].Image, imageWidth, imageHeight);

                // Columns start at the left border and move right by one cell width plus the gap.
                double left = FromBorder;
                double top = 95;

                var frameDrafts = GetResizedImages(thumbnail.Frames, imageSize).ToList();
                // With a widthImageCount of zero and more than one frame, i % 0 throws
                // DivideByZeroException when i reaches 1.
                for (int i = 0; i < frameDrafts.Count; i++)
                {
                    var frameDraft = frameDrafts[i];
                    // A new row starts after every widthImageCount frames. With 3 per row, frames
                    // 3 and 6 go back to the left border.
                    if (i != 0 && i % widthImageCount == 0)
                    {
                        left = FromBorder;
                        // Each new row moves down by one cell height plus the gap: with 150-high
                        // cells, rows start at 95, 255 and 415.
                        top += imageSize.Height + BetweenImages;
                    }
                    frameDraft.ImageLeftTop = new Point(left, top);
                    // Text is drawn right to left, so this point marks the text's right edge, one
                    // pixel past the image's right side and just above its bottom.
                    frameDraft.TextLeftTop = new Point(left + imageSize.Width + 1, top + imageSize.Height - TimeFontSize - 1);
                    // Used by GetTextRect to place the caption's black box flush with the image's
                    // bottom-right corner.
                    frameDraft.LeftBottom = new Point(left + imageSize.Width, top + imageSize.Height);
                    // With 200-wide cells the columns start at 10, 220 and 430.
                    left += imageSize.Width + BetweenImages;

                    thumbnailDraft.FrameDrafts.Add(frameDraft);
                }

                // Stored once on the draft because every cell has the same size; GetImageLayer
                // reads it for each outline and image.
                thumbnailDraft.ImageWidth = imageSize.Width;
                thumbnailDraft.ImageHeight = imageSize.Height;
                // Width covers the borders, the gaps and the cells. For 3 cells of 200 px: 2 * 10
                // + 20 + 600 = 640.
                thumbnailDraft.Width = (widthImageCount - 1) * BetweenImages + 2 * FromBorder + (int)(widthImageCount * imageSize.Width);
                // The row count rounds up, so 7 frames with 3 per row need 3 rows.
                var imagesHeight = (int)Math.Ceiling((double)thumbnailDraft.FrameDrafts.Count / widthImageCount);
                // 85 plus the top border gives the 95 px header offset used for the first row.
                thumbnailDraft.Height = 85 + (imagesHeight - 1) * BetweenImages + FromBorder * 2 + (int)(imagesHeight * imageSize.Height);

                // Header lines are 20 units apart, at y 10, 30, 50 and 70, all at the left border.
                thumbnailDraft.InfoDraft = new InfoDraft()
                {
                    LeftTopFileName = new Point(FromBorder, FromBorder),
                    LeftTopFileSize = new Point(FromBorder, FromBorder + 20),
                    LeftTopResolution = new Point(FromBorder, FromBorder + 40),
                    LeftTopDuration = new Point(FromBorder, FromBorder + 60),
                    ThumbnailInfo = thumbnail.Info,
                };

                // Traced for 7 frames, 3 per row and 200x150 cells: Width is 640, and Height is 85
                // + 20 + 20 + 450 = 575. The last row starts at 415 and ends at 565, leaving the
                // 10 px border below.
                return thumbnailDraft;
            }

            /// <summary>
            /// Builds a box that ends at the frame's bottom-right corner and sits behind the
            /// timestamp, as wide as the text.
            /// </summary>
            public static Rect GetTextRect(FrameDraft draft, double textWidth)
            {
                // The box is as wide as the measured text and TimeFontSize - 1 tall (about 8.33).
                // A corner at (210, 245) with text 30 wide gives Rect(180, 236.67, 30, 8.33).
                double x = textWidth;
                double y = TimeFontSize - 1;
                return new Rect(draft.LeftBottom.X - x, draft.LeftBottom.Y - y, x, y);
            }

            /// <summary>
            /// Fits the longer side to 300 and keeps the ratio, truncating the shorter side. A
            /// 1280x720 bitmap gives 300x168, since 168.75 drops its fraction. Squares take the
            /// else branch.
            /// </summary>
            private static BitmapSource ResizeImage(BitmapImage bitmapImage)
            {
                int imageSize = 300;
                int resizedWidth;
                int resizedHeight;
                if (bitmapImage.Width > bitmapImage.Height)
                {
                    resizedWidth = imageSize;
                    resizedHeight = (int)(bitmapImage.Height * imageSize / bitmapImage.Width);
                }
                else
                {
                    resizedHeight = imageSize;
                    resizedWidth = (int)(bitmapImage.Width * imageSize / bitmapImage.Height);
                }

                // The scale factors are the target size over the source size, e.g. 300 / 1280 and
                // 168 / 720.
                return new TransformedBitmap(bitmapImage, new ScaleTransform(resizedWidth / bitmapImage.Width, resizedHeight / bitmapImage.Height, 0, 0));
            }

            /// <summary>
            /// Fits the longer side to 200 px and keeps the aspect ratio. A 640x480 frame becomes
            /// 200x150. The imageWidth and imageHeight arguments are not read here.
            /// </summary>
            private static Size GetImageSize(BitmapSource bitmapImage, int imageWidth, int imageHeight)
            {
                int imageSize = 200;
                int resizedWidth;
                int resizedHeight;
                // Portrait and square sources take the else branch: 480x640 gives 150x200. The int
                // cast truncates, so 1280x720 gives 200x112 rather than 112.5.
                if (bitmapImage.Width > bitmapImage.Height)
                {
                    resizedWidth = imageSize;
                    resizedHeight = (int)(bitmapImage.Height * imageSize / bitmapImage.Width);
                }
                else
                {
                    resizedHeight = imageSize;
                    resizedWidth = (int)(bitmapImage.Width * imageSize / bitmapImage.Height);
                }
                return new Size(resizedWidth, resizedHeight);
            }

            /// <summary>
            /// Lazy, so each frame is scaled only when enumerated. The caller calls ToList to scale
            /// each one only once.
            /// </summary>
            private static IEnumerable<FrameDraft> GetResizedImages(IEnumerable<VideoFrame> videoFrames, Size imageSize)
            {
                foreach (var videoFrame in videoFrames)
                {
                    var bitmapImage = videoFrame.Image;
                    FrameDraft frameDraft = new FrameDraft()
                    {
                        Image = new TransformedBitmap(bitmapImage, new ScaleTransform(imageSize.Width / bitmapImage.Width, imageSize.Height / bitmapImage.Height, 0, 0)),
                        Text = videoFrame.Text,
                    };
                    yield return frameDraft;
                }
            }
        }

        /// <summary>
        /// Turns a finished Draft into pixels; it does no layout of its own beyond measuring
        /// caption widths.
        /// </summary>
        private static class ImageFactory
        {
            public static BitmapSource GetImage(Draft thumbnailDraft)
            {
                // The pixel size comes from the draft, at 96 dpi so that device-independent units
                // map one to one onto pixels.
                RenderTargetBitmap bmpCopied =
                        new RenderTargetBitmap(thumbnailDraft.Width,
                                               thumbnailDraft.Height,
                                               96, 96, PixelFormats.Pbgra32);

                // Layers are rendered in order, so text is drawn over the images and the images
                // over the white background.
                bmpCopied.Render(GetBackgroundLayer(thumbnailDraft));
                // The shadow effect sits on this layer alone, so the white background gets no
                // shadow and the text layer drawn next covers the frames' shadows.
                bmpCopied.Render(GetImageLayer(thumbnailDraft));
                bmpCopied.Render(GetTextLayer(thumbnailDraft));

                return bmpCopied;
            }

            /// <summary>
            /// A white sheet filling the bitmap, with a 1 px black outline.
            /// </summary>
            private static Visual GetBackgroundLayer(Draft thumbnailDraft)
            {
                DrawingVisual backgroundLayer = new DrawingVisual();
                using (DrawingContext drawingContext = backgroundLayer.RenderOpen())
                {
                    var brush = new SolidColorBrush(Colors.White);
                    // One pixel is taken off so that the 1 px border stays inside the bitmap's
                    // bounds.
                    DrawRectangle(drawingContext, new Pen(Brushes.Black, 1), brush, new Rect(0, 0, thumbnailDraft.Width - 1, thumbnailDraft.Height - 1));

                }

                return backgroundLayer;
            }

            private static Visual GetImageLayer(Draft thumbnailDraft)
            {
                DrawingVisual imageLayer = new DrawingVisual();
                // The shadow is offset 6 units and drawn in light grey, behind the frame outlines
                // and images.
                var shadowEffect = new DropShadowEffect();
                shadowEffect.ShadowDepth = 6;
                shadowEffect.Color = Color.FromRgb(190, 190, 190);
                // The effect is on the whole layer, so the shadow falls under every frame and its
                // outline.
                imageLayer.Effect = shadowEffect;

                using (DrawingContext drawingContext = imageLayer.RenderOpen())
                {
                    // Each frame is drawn as an outline followed by its image, so the image paints
                    // over the inner half of the outline's stroke.
                    for (int i = 0; i < thumbnailDraft.FrameDrafts.Count; i++)
                    {
                        var frameDraft = thumbnailDraft.FrameDrafts[i];
                        // The outline sits one pixel outside the image so that it frames the
                        // picture without covering its edge pixels.
                        DrawRectangle(drawingContext, new Pen(new SolidColorBrush(Colors.Black), 1), null, new Rect(frameDraft.ImageLeftTop.X - 1, frameDraft.ImageLeftTop.Y - 1, thumbnailDraft.ImageWidth + 1, thumbnailDraft.ImageHeight + 1));
                        // Drawn at exactly the shared cell size from the draft, matching the size
                        // the frame was scaled to in GetResizedImages.
                        drawingContext.DrawImage(frameDraft.Image, new Rect(frameDraft.ImageLeftTop.X, frameDraft.ImageLeftTop.Y, thumbnailDraft.ImageWidth, thumbnailDraft.ImageHeight));
                    }
                }

                return imageLayer;
            }

            /// <summary>
            /// Draws every caption with its black box, then the advertisement, then the four header
            /// lines, all in one drawing context.
            /// </summary>
            private static Visual GetTextLayer(Draft thumbnailDraft)
            {
                DrawingVisual textLayer = new DrawingVisual();

                using (DrawingContext drawingContext = textLayer.RenderOpen())
                {
                    for (int i = 0; i < thumbnailDraft.FrameDrafts.Count; i++)
                    {
                        var frameDraft = thumbnailDraft.FrameDrafts[i];
                        // With RightToLeft flow the origin passed to DrawText marks the text's
                        // right edge, which is what lets TextLeftTop line the caption up with the
                        // image's right side.
                        var textDraw = new FormattedText(frameDraft.Text,
                            CultureInfo.GetCultureInfo("en-us"),
                            FlowDirection.RightToLeft,
                            font,
                            TimeFontSize,
                            Brushes.White,
                            null,
                            TextFormattingMode.Display);

                        textDraw.SetFontWeight(FontWeights.Bold);
                        var greyBrush = new SolidColorBrush(Colors.Black);
                        // The black box is drawn first so that the white timestamp stays readable
                        // on any frame.
                        DrawRectangle(drawingContext, null, greyBrush, DraftFactory.GetTextRect(frameDraft, textDraw.WidthIncludingTrailingWhitespace));
                        // The black box is drawn just before this text in the same context, so
                        // each caption lands on its own box.
                        drawingContext.DrawText(textDraw, frameDraft.TextLeftTop);
                    }

                    // Fixed text at 32 pt (about 42.67 units) in light grey, in Ideal mode rather
                    // than the Display mode the other text uses.
                    var advertisementText = new FormattedText("Your Advertisment",
                            CultureInfo.GetCultureInfo("en-us"),
                            FlowDirection.RightToLeft,
                            font,
                            GetDeviceIndependentPixelsFromPt(32),
                            new SolidColorBrush(Color.FromRgb(200, 200, 200)),
                            null,
                            TextFormattingMode.Ideal);
                    advertisementText.SetFontWeight(FontWeights.Bold);

                    // Right to left text anchored here is right aligned against the sheet's right
                    // border.
                    drawingContext.DrawText(advertisementText, new Point(thumbnailDraft.Width - FromBorder, 18));

                    // The header lines come last in this layer and sit at the positions GetDraft
                    // stored in InfoDraft.
                    DrawFileName(drawingContext, thumbnailDraft.InfoDraft);
                    DrawFileSize(drawingContext, thumbnailDraft.InfoDraft);
                    DrawResolution(drawingContext, thumbnailDraft.InfoDraft);
                    DrawDuration(drawingContext, thumbnailDraft.InfoDraft);
                }

                return textLayer;
            }

            /// <summary>
            /// The four header helpers differ only in label, value and position. Each draws bold
            /// black 9 pt text, and a null ThumbnailInfo throws NullReferenceException.
            /// </summary>
            private static void DrawFileName(DrawingContext dc, InfoDraft infoDraft)
            {
                // string.Format writes a null value as an empty string, so a missing file name
                // leaves only the label.
                FormattedText text = new FormattedText(
                    string.Format("File Name: {0}", infoDraft.ThumbnailInfo.FileName),
                   CultureInfo.GetCultureInfo("en-us"),
                   FlowDirection.LeftToRight,
                   font,
                   GetDeviceIndependentPixelsFromPt(9),
                   Brushes.Black,
                   null,
                   TextFormattingMode.Display);
                text.SetFontWeight(FontWeights.Bold);

                dc.DrawText(text, infoDraft.LeftTopFileName);
            }

            private static void DrawFileSize(DrawingContext dc, InfoDraft infoDraft)
            {
                FormattedText text = new FormattedText(
                    string.Format("File Size: {0}", infoDraft.ThumbnailInfo.FileSize),
                   CultureInfo.GetCultureInfo("en-us"),
                   FlowDirection.LeftToRight,
                   font,
                   GetDeviceIndependentPixelsFromPt(9),
                   Brushes.Black,
                   null,
                   TextFormattingMode.Display);
                text.SetFontWeight(FontWeights.Bold);

                dc.DrawText(text, infoDraft.LeftTopFileSize);
            }

            private static void DrawResolution(DrawingContext dc, InfoDraft infoDraft)
            {
                FormattedText text = new FormattedText(
                    string.Format("Resoltion: {0}", infoDraft.ThumbnailInfo.Resolution),
                   CultureInfo.GetCultureInfo("en-us"),
                   FlowDirection.LeftToRight,
                   font,
                   GetDeviceIndependentPixelsFromPt(9),
                   Brushes.Black,
                   null,
                   TextFormattingMode.Display);
                text.SetFontWeight(FontWeights.Bold);

                dc.DrawText(text, infoDraft.LeftTopResolution);
            }

            private static void DrawDuration(DrawingContext dc, InfoDraft infoDraft)
            {
                FormattedText text = new FormattedText(
                    string.Format("Duration: {0}", infoDraft.ThumbnailInfo.Duration),
                   CultureInfo.GetCultureInfo("en-us"),
                   FlowDirection.LeftToRight,
                   font,
                   GetDeviceIndependentPixelsFromPt(9),
                   Brushes.Black,
                   null,
                   TextFormattingMode.Display);
                text.SetFontWeight(FontWeights.Bold);

                dc.DrawText(text, infoDraft.LeftTopDuration);
            }

            /// <summary>
            /// A null pen gives a fill with no outline and a zero offset; a null brush gives an
            /// outline only.
            /// </summary>
            private static void DrawRectangle(DrawingContext drawingContext, Pen pen, Brush brush, Rect rect)
            {
                // Snapping guidelines are shifted by half the pen width so that a 1 px line falls
                // on whole pixels and is not blurred across two.
                var offset = pen != null ? pen.Thickness / 2 : 0;
                var guidelines = new GuidelineSet();
                guidelines.GuidelinesX.Add(rect.Left + offset);
                guidelines.GuidelinesX.Add(rect.Right + offset);
                guidelines.GuidelinesY.Add(rect.Top + offset);
                guidelines.GuidelinesY.Add(rect.Bottom + offset);
                // The guidelines apply only to this one rectangle, because Pop removes them before
                // the next drawing call.
                drawingContext.PushGuidelineSet(guidelines);
                drawingContext.DrawRectangle(brush, pen, rect);
                drawingContext.Pop();
            }
        }


    }
}
