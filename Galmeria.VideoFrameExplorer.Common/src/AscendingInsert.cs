/*
 * Inserts a frame into a collection kept in ascending Interval order, appending it when no
 * existing frame has a larger Interval.
 */
using Galmeria.VideoFrameExplorer.Common.Thumbnails;
using System.Collections.ObjectModel;
namespace Galmeria.VideoFrameExplorer.Common {
	public class AscendingInsert {
		public static void Insert(ObservableCollection<VideoFrameViewModel> frames, VideoFrameViewModel frame) {
			for (int i = 0; i < frames.Count; i++) {
				VideoFrameViewModel item = frames[i];
				// Strict > places a new frame after any frames with an equal Interval.
				if (item.Interval > frame.Interval) {
					frames.Insert(i, frame);
					return;
				}
			}
			frames.Add(frame);
		}
	}
}
