/*
 * Pairs a list of frame view models with a ThumbnailInfo, starting from an empty list and
 * ThumbnailInfo.Empty so neither property is null after construction.
 */
using Galmeria.VideoFrameExplorer.Common.Thumbnails;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace BitmapWpfApplication1
{
    public class Thumbnail
    {
        public Thumbnail()
        {
            Frames = new List<VideoFrameViewModel>();
            Info = ThumbnailInfo.Empty;
        }

        public List<VideoFrameViewModel> Frames { get; set; }        
        public ThumbnailInfo Info { get; set; }
    }
}
