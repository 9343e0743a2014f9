/*
 * Builds a contact-sheet bitmap from video frames in two passes. DraftFactory first computes a
 * layout: a grid of scaled frames with border rectangles and time-label anchors, plus positions
 * for four file-info lines. ImageFactory then renders that layout into a RenderTargetBitmap as
 * three stacked layers: a white bordered background, the framed images with a drop shadow, and all
 * text. The public overloads reject a thumbnail with no frames and run both passes. The progress
 * overload also reports each stage and freezes the result.
 */
namespace BitmapWpfApplication1
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;

    using Galmeria.VideoFrameExplorer.Common.Thumbnails;
    using Galmeria.VideoFrameExplorer.DotNet45;

    public class ThumbnailFactory
    {
        /// <summary>
        /// Margin in pixels between the bitmap edge and the grid; BetweenImages is the gap between
        /// neighbouring cells.
        /// </summary>
        private const int FromBorder = 9;
        private const int BetweenImages = 9;

        /// <summary>
        /// 7 pt becomes 7 × 4 / 3 ≈ 9.33 units, used for the time labels and for the height of
        /// their black boxes.
        /// </summary>
        private static readonly double TimeFontSize = GetDeviceIndependentPixelsFromPt(7);
        private static readonly Typeface font = new Typeface("Verdana");

        /// <summary>
        /// Throws when there are no frames, since the layout sizes every cell from the first frame.
        /// Unlike the progress overload, this one does not freeze the bitmap it returns.
        /// </summary>
        public static BitmapSource GetThumbnailImage(Thumbnail thumbnail, int imageWidth, int imageHeight, int widthImageCount)
        {
            if (thumbnail.Frames.Count <= 0)
            {
                throw new Exception("There are no images");
            }

            Draft draft = DraftFactory.GetDraft(thumbnail, imageWidth, imageHeight, widthImageCount);
            return ImageFactory.GetImage(draft);
        }

        /// <summary>
        /// Reports MakeCalculation before layout and Finished after freezing; ImageFactory reports
        /// the stages in between.
        /// </summary>
        public static BitmapSource GetThumbnailImage(Thumbnail thumbnail, int imageWidth, int imageHeight, int widthImageCount, IProgress<GeneratingThumbnailAsyncProgress> progress)
        {
            if (thumbnail.Frames.Count <= 0)
            {
                throw new Exception("There are no images");
            }

            progress.Report(GeneratingThumbnailAsyncProgress.MakeCalculation);
            Draft draft = DraftFactory.GetDraft(thumbnail, imageWidth, imageHeight, widthImageCount);
            var image = ImageFactory.GetImage(draft, progress);

            // A frozen bitmap is read-only and can be used from threads other than the one that
            // rendered it, which matters when this runs inside an async command.
            image.Freeze();
            progress.Report(GeneratingThumbnailAsyncProgress.Finished);
            return image;
        }

        /// <summary>
        /// A point is 1/72 inch and a WPF unit is 1/96 inch, hence 4/3. For example, 9 pt gives 12
        /// units and 32 pt about 42.67.
        /// </summary>
        private static double GetDeviceIndependentPixelsFromPt(double pt)
        {
            return pt * 4D / 3D;
        }

        /// <summary>
        /// Full layout of the output: pixel size, one FrameDraft per frame in input order, and the
        /// info text positions.
        /// </summary>
        private class Draft
        {
            public Draft()
            {
                this.FrameDrafts = new List<FrameDraft>();
            }

            public List<FrameDraft> FrameDrafts { get; set; }
            public InfoDraft InfoDraft { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        /// <summary>
        /// One grid cell: the border rectangle, the image rectangle one pixel inside it, the scaled
        /// image, its time text, and the anchors used to place that text and its box.
        /// </summary>
        private class FrameDraft
        {
            public Rect ImageRect { get; set; }
            public ImageSource Image { get; set; }
            public Rect ImageBorderRect { get; set; }
            public Point TextLeftTop { get; set; }
            public string Text { get; set; }
            public Point LeftBottom { get; set; }
        }

        private class InfoDraft
        {
            public Point LeftTopFileName { get; set; }
            public Point LeftTopFileSize { get; set; }
            public Point LeftTopResolution { get; set; }
            public Point LeftTopDuration { get; set; }
            public ThumbnailInfo ThumbnailInfo { get; set; }
        }

        private static class DraftFactory
        {
            /// <param name="thumbnail">Список изображений</param>
            /// <param name="imageWidth">Ширина изображения</param>
            /// <param name="imageHeight">Высота изображения</param>
            /// <param name="widthImageCount">Количество изображений в ширину</param>
            public static Draft GetDraft(Thumbnail thumbnail, int imageWidth, int imageHeight, int widthImageCount)
            {
                Draft draft = new Draft();

                // Every cell takes the first frame's aspect ratio; GetResizedImages stretches any
                // frame with a different ratio to this size.
                Size imageSize = GetImageSize(thumbnail.Frames[0].Image, imageWidth, imageHeight);

                double xBorder = FromBorder;
                // The grid starts 94 pixels down, below the four info lines placed at y 10, 30, 50
                // and 70.
                double yBorder = 94;
                // ToList runs the lazy iterator once, so each frame is scaled a single time before
                // positions are assigned.
                List<FrameDraft> frameDrafts = GetResizedImages(thumbnail.Frames, imageSize).ToList();
                for (int i = 0; i < frameDrafts.Count; i++)
                {
                    FrameDraft frameDraft = frameDrafts[i];

                    // Wraps to a new row after every widthImageCount frames; a count of zero
                    // divides by zero here.
                    if (i != 0 && i % widthImageCount == 0)
                    {
                        xBorder = FromBorder;
                        yBorder += imageSize.Height + BetweenImages;
                    }

                    // The image sits one pixel inside its border. The label's anchor is one pixel
                    // right of the image and one font height above its bottom. Because labels are
                    // drawn right-to-left, this anchor is the text's right edge, so the label ends
                    // near the image's bottom-right corner.
                    frameDraft.ImageBorderRect = new Rect(xBorder, yBorder, imageSize.Width, imageSize.Height);
                    frameDraft.ImageRect = new Rect(xBorder + 1, yBorder + 1, imageSize.Width - 1, imageSize.Height - 1);
                    frameDraft.TextLeftTop = new Point(frameDraft.ImageRect.Right + 1, frameDraft.ImageRect.Bottom - TimeFontSize - 1);
                    frameDraft.LeftBottom = new Point(frameDraft.ImageRect.Right, frameDraft.ImageRect.Bottom);

                    // Moves one cell width plus the gap to the right; the wrap check resets x to
                    // FromBorder at each new row.
                    xBorder += imageSize.Width + BetweenImages;

                    draft.FrameDrafts.Add(frameDraft);
                }

                // With 4 columns 160 wide: 3 × 9 + 2 × 9 + 640 = 685 pixels.
                draft.Width = (widthImageCount - 1) * BetweenImages + 2 * FromBorder + (int)(widthImageCount * imageSize.Width);
                // Rows round up, so 10 frames in 4 columns make 3 rows. The 85 plus the top
                // FromBorder of 9 equals the 94 grid offset. With 90-pixel rows the height is 85 +
                // 18 + 18 + 270 = 391, which puts the last row's bottom 9 pixels above the edge.
                int heightImageCount = (int)Math.Ceiling(draft.FrameDrafts.Count / (double)widthImageCount);
                draft.Height = 85 + (heightImageCount - 1) * BetweenImages + 2 * FromBorder + (int)(heightImageCount * imageSize.Height);

                // The info lines stack 20 pixels apart at the left margin, above the grid.
                draft.InfoDraft = new InfoDraft
                {
                    LeftTopFileName = new Point(FromBorder, 10),
                    LeftTopFileSize = new Point(FromBorder, 30),
                    LeftTopResolution = new Point(FromBorder, 50),
                    LeftTopDuration = new Point(FromBorder, 70),
                    ThumbnailInfo = thumbnail.Info
                };

                return draft;
            }


            /// <summary>
            /// Returns the label box, whose bottom-right corner is the image's bottom-right. It is
            /// textWidth wide and one unit shorter than the font size.
            /// </summary>
            public static Rect GetTextRect(FrameDraft draft, double textWidth)
            {
                double height = TimeFontSize - 1;

                return new Rect(draft.LeftBottom.X - textWidth, draft.LeftBottom.Y - height, textWidth, height);
            }

            private static BitmapSource ResizeImage(BitmapImage bitmapImage)
            {
                int maxSize = 300;

                int width;
                int height;
                if (bitmapImage.Width > bitmapImage.Height)
                {
                    width = maxSize;
                    height = (int)((bitmapImage.Height * maxSize) / bitmapImage.Width);
                }
                else
                {
                    height = maxSize;
                    width = (int)((bitmapImage.Width * maxSize) / bitmapImage.Height);
                }

                return new TransformedBitmap(bitmapImage, new ScaleTransform(width / bitmapImage.Width, height / bitmapImage.Height));
            }

            /// <summary>
            /// Keeps the requested width and derives the height from the frame's aspect ratio;
            /// imageHeight is not used. For example, a 1280×720 frame at width 160 gives 160×90.
            /// </summary>
            private static Size GetImageSize(BitmapSource bitmapImage, int imageWidth, int imageHeight)
            {
                return new Size(imageWidth, (bitmapImage.Height * imageWidth) / bitmapImage.Width);
            }

            /// <summary>
            /// Lazily yields one FrameDraft per frame, with the image scaled to exactly imageSize.
            /// GetDraft fills in the layout fields afterwards.
            /// </summary>
            private static IEnumerable<FrameDraft> GetResizedImages(IEnumerable<VideoFrameViewModel> videoFrames, Size imageSize)
            {
                foreach (VideoFrameViewModel viewModel in videoFrames)
                {
                    BitmapSource image = viewModel.Image;
                    yield return new FrameDraft
                    {
                        Image = new TransformedBitmap(image, new ScaleTransform(imageSize.Width / image.Width, imageSize.Height / image.Height)),
                        Text = viewModel.Text
                    };
                }
            }
        }

        private static class ImageFactory
        {
            public static BitmapSource GetImage(Draft thumbnailDraft)
            {
                // At 96 DPI one unit is one pixel, so the draft's pixel sizes apply directly. Each
                // layer is rendered over the previous one, so the order sets what appears on top.
                var bitmap = new RenderTargetBitmap(thumbnailDraft.Width, thumbnailDraft.Height, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(GetBackgroundLayer(thumbnailDraft));
                bitmap.Render(GetImageLayer(thumbnailDraft));
                bitmap.Render(GetTextLayer(thumbnailDraft));
                return bitmap;
            }

            public static BitmapSource GetImage(Draft thumbnailDraft, IProgress<GeneratingThumbnailAsyncProgress> progress)
            {
                // Each stage is reported before its work starts; the caller reports Finished after
                // this returns.
                progress.Report(GeneratingThumbnailAsyncProgress.CreatingBitmap);
                var bitmap = new RenderTargetBitmap(thumbnailDraft.Width, thumbnailDraft.Height, 96, 96, PixelFormats.Pbgra32);
                progress.Report(GeneratingThumbnailAsyncProgress.DrawingBorder);
                bitmap.Render(GetBackgroundLayer(thumbnailDraft));
                progress.Report(GeneratingThumbnailAsyncProgress.DrawingFrames);
                bitmap.Render(GetImageLayer(thumbnailDraft));
                progress.Report(GeneratingThumbnailAsyncProgress.DrawingText);
                bitmap.Render(GetTextLayer(thumbnailDraft));
                return bitmap;
            }

            private static Visual GetBackgroundLayer(Draft thumbnailDraft)
            {
                DrawingVisual background = new DrawingVisual();
                using (DrawingContext dc = background.RenderOpen())
                {
                    SolidColorBrush backgroundBrush = new SolidColorBrush(System.Windows.Media.Colors.White);

                    // The border rectangle is one pixel smaller than the bitmap, so its right and
                    // bottom strokes stay inside the image.
                    DrawRectangle(dc, new Pen(Brushes.Black, 1), backgroundBrush, new Rect(0, 0, thumbnailDraft.Width - 1, thumbnailDraft.Height - 1));
                }
                return background;
            }

            private static Visual GetImageLayer(Draft thumbnailDraft)
            {
                DrawingVisual imageLayer = new DrawingVisual();
                // The effect applies to the whole layer, so every frame border and image casts the
                // grey shadow.
                imageLayer.Effect = new DropShadowEffect() { ShadowDepth = 6, Color = System.Windows.Media.Color.FromRgb(190, 190, 190) };
                using (DrawingContext dc = imageLayer.RenderOpen())
                {
                    for (int i = 0; i < thumbnailDraft.FrameDrafts.Count; i++)
                    {
                        FrameDraft draft = thumbnailDraft.FrameDrafts[i];
                        // The black border is drawn first and the image is drawn over its inset
                        // interior.
                        DrawRectangle(dc, new Pen(new SolidColorBrush(System.Windows.Media.Colors.Black), 1), null, draft.ImageBorderRect);
                        dc.DrawImage(draft.Image, draft.ImageRect);
                    }
                }
                return imageLayer;
            }

            private static Visual GetTextLayer(Draft thumbnailDraft)
            {
                DrawingVisual textLayer = new DrawingVisual();
                using (DrawingContext dc = textLayer.RenderOpen())
                {
                    for (int i = 0; i < thumbnailDraft.FrameDrafts.Count; i++)
                    {
                        FrameDraft draft = thumbnailDraft.FrameDrafts[i];
                        // A white bold label flowing right-to-left, so TextLeftTop acts as its
                        // right edge.
                        var formattedText = new FormattedText(
                                                            draft.Text,
                                                            CultureInfo.GetCultureInfo("en-us"),
                                                            FlowDirection.RightToLeft,
                                                            font,
                                                            TimeFontSize,
                                                            Brushes.White,
                                                            null,
                                                            TextFormattingMode.Display);

                        formattedText.SetFontWeight(FontWeights.Bold);

                        SolidColorBrush rectangleTextBrush = new SolidColorBrush(Colors.Black);
                        // The black box is sized from the measured text width and drawn before the
                        // text, so the white label appears on it.
                        DrawRectangle(dc, null, rectangleTextBrush, DraftFactory.GetTextRect(draft, formattedText.WidthIncludingTrailingWhitespace));

                        dc.DrawText(formattedText, draft.TextLeftTop);
                    }

                    // The advertisement text is light grey at 32 pt. Right-to-left flow anchors it
                    // at the top-right margin.
                    FormattedText advText = new FormattedText(
                        thumbnailDraft.InfoDraft.ThumbnailInfo.Advertisement,
                        CultureInfo.GetCultureInfo("en-us"),
                        FlowDirection.RightToLeft, font,
                        GetDeviceIndependentPixelsFromPt(32),
                        new SolidColorBrush(System.Windows.Media.Color.FromRgb(200, 200, 200)),
                        null,
                        TextFormattingMode.Ideal);

                    advText.SetFontWeight(FontWeights.Bold);
                    dc.DrawText(advText, new Point(thumbnailDraft.Width - FromBorder, 18));
                    DrawFileName(dc, thumbnailDraft.InfoDraft);
                    DrawFileSize(dc, thumbnailDraft.InfoDraft);
                    DrawResolution(dc, thumbnailDraft.InfoDraft);
                    DrawDuration(dc, thumbnailDraft.InfoDraft);
                }
                return textLayer;
            }

            private static void DrawFileName(DrawingContext dc, InfoDraft infoDraft)
            {
                // The info lines share one style: 9 pt (12 units) black bold left-to-right text at
                // the InfoDraft position.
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
            /// Guidelines at each edge plus half the pen thickness snap the stroke to device
            /// pixels. A 1-pixel pen gives a 0.5 offset, so the line stays one crisp pixel instead
            /// of blurring across two. Popping the set limits it to this rectangle.
            /// </summary>
            private static void DrawRectangle(DrawingContext drawingContext, Pen pen, Brush brush, Rect rect)
            {
                double offset = pen != null ? pen.Thickness / 2 : 0;
                var guidelines = new GuidelineSet();
                guidelines.GuidelinesX.Add(rect.Left + offset);
                guidelines.GuidelinesX.Add(rect.Right + offset);
                guidelines.GuidelinesY.Add(rect.Top + offset);
                guidelines.GuidelinesY.Add(rect.Bottom + offset);
                drawingContext.PushGuidelineSet(guidelines);

                drawingContext.DrawRectangle(brush, pen, rect);

                drawingContext.Pop();
            }
        }
    }
}
