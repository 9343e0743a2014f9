/*
 * Writes a list of frames to a directory as PNG files, one per frame, updating the progress text
 * and percentage after each save.
 */
using Galmeria.DotNetExtras.IO;
using Galmeria.VideoFrameExplorer.Common.Thumbnails;
using System.Collections.Generic;
using System.Threading;
namespace Galmeria.VideoFrameExplorer.Common.AsyncCommands {
	public class SaveFramesCommand : AsyncCommand {
		private string directoryPath;
		public int processedCount;
		public int count;
		private List<VideoFrameViewModel> frames;
		public SaveFramesCommand(string directoryPath, List<VideoFrameViewModel> frames) {
			this.directoryPath = directoryPath;
			this.frames = frames;
			this.count = frames.Count;
			this.processedCount = 1;
			this.UpdateProgressText();
		}
		private void UpdateProgressText() {
			// For an empty list, the constructor already shows the completion text, since 1
			// exceeds 0.
			if (this.processedCount > this.count) {
				base.ProgressText = "Completed successfully";
				return;
			}
			base.ProgressText = string.Format("Save Frame(s) {0} of {1}", this.processedCount, this.count);
		}
		public override void Execute(CancellationTokenSource tokenSource) {
			for (int i = 0; i < this.count; i++) {
				// Files are named by zero-based position, so the third frame becomes "Frame
				// 2.png".
				string filePath = this.directoryPath.CombineAsPath("Frame " + i + ".png");
				this.frames[i].SaveAsPNG(filePath);
				this.processedCount++;
				this.UpdateProgressText();
				// Integer division: for 3 frames the percentages are 33, 66 and 100.
				base.ProgressPercentage = (i + 1) * 100 / this.count;
			}
		}
	}
}
