/*
 * Captures video frames as bitmaps by opening the file in a WPF MediaPlayer on a dedicated thread
 * that runs its own dispatcher loop. The calling thread polls flags on a shared context object
 * every 100 ms for up to 30 seconds. It then shuts that dispatcher down and throws on timeout or
 * failure. Frames are drawn and reported through the progress callback from the MediaOpened
 * handler, on the worker thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Progress;

namespace Video
{
	public class VideoFile
	{
		/// <summary>
		/// Turned into a Uri on each capture call, so a relative path throws there rather than in
		/// the constructor.
		/// </summary>
		private string filePath;

		public VideoFile(string filePath)
		{
			this.filePath = filePath;
		}

		/// <summary>
		/// Blocks until the frame at timeSpan has been reported, the media fails, or 30 seconds
		/// pass; throws in the last two cases.
		/// </summary>
		public void GetThumbnail(TimeSpan timeSpan, IProgress<ExtractFrameAsyncProgress> progress)
		{
			var context = new MediaData { MediaUri = new Uri(this.filePath), TimeSpan = timeSpan, Progress = progress };
			var thread = new Thread(GetThumbnailThreadStart);
			DateTime whenToTimeOut = DateTime.Now.Add(maxTimeToWait);
			thread.Start(context);
			// In the worst case this loop blocks the caller for about 30 seconds.
			while (!context.Done && DateTime.Now < whenToTimeOut)
				Thread.Sleep(100);
			// Ends the worker's Dispatcher.Run loop so its thread can exit, whether or not capture
			// finished.
			Dispatcher.FromThread(thread).InvokeShutdown();
			// Timeout is checked before Failure, so an unfinished capture is reported as a
			// timeout.
			if (!context.Done)
				throw new Exception(string.Format("GetMediaDuration timed out after {0}", maxTimeToWait));
			if (context.Failure)
				throw new Exception(string.Format("MediaFailed {0}", this.filePath));
		}

		/// <summary>
		/// Written by the worker thread and read by the polling caller; Done is true once either
		/// flag is set.
		/// </summary>
		private class MediaData
		{
			public Uri MediaUri;

			public IProgress<ExtractFrameAsyncProgress> Progress { get; set; }

			public TimeSpan TimeSpan { get; set; }

			public bool Success;

			public bool Failure;

			public bool Done
			{
				get
				{
					return Success || Failure;
				}
			}
		}

		static readonly TimeSpan maxTimeToWait = TimeSpan.FromSeconds(30);

		/// <summary>
		/// Dispatcher.Run at the end pumps this thread's messages, which lets MediaOpened or
		/// MediaFailed fire here.
		/// </summary>
		private static void GetThumbnailThreadStart(object context)
		{
			var mediaData = (MediaData)context;
			// ScrubbingEnabled lets a paused player show the frame at a newly set Position.
			var mediaPlayer = new MediaPlayer { Volume = 0, ScrubbingEnabled = true };
			mediaPlayer.MediaOpened += (object sender, EventArgs args) =>
				{
					try
					{
						TimeSpan ts = mediaData.TimeSpan;
						mediaPlayer.Position = ts;

						// The frame drawn is whatever the player shows after this one-second wait
						// following the seek.
						Thread.Sleep(1000);

						// Natural pixel size at 96 DPI, so device-independent units equal pixels.
						var renderTarget = new RenderTargetBitmap(mediaPlayer.NaturalVideoWidth, mediaPlayer.NaturalVideoHeight, 96, 96, PixelFormats.Pbgra32);

						var ourVisual = new DrawingVisual();

						using (var ctx = ourVisual.RenderOpen())
						{
							ctx.DrawVideo(mediaPlayer, new Rect(0, 0, mediaPlayer.NaturalVideoWidth, mediaPlayer.NaturalVideoHeight));
						}

						// Rendering a visual that draws the player turns its current frame into
						// bitmap pixels.
						renderTarget.Render(ourVisual);

						ExtractFrameAsyncProgress progress = new ExtractFrameAsyncProgress();
						progress.ProgressPercentage = 100;
						progress.VideoFrame = new VideoFrame(renderTarget, ts);
						mediaData.Progress.Report(progress);

						mediaData.Success = true;
						mediaPlayer.Close();
					}
					catch
					{
						mediaData.Failure = true;
						// Any exception, including one from Report, ends as Failure so the caller
						// throws rather than waiting out the timeout.
						mediaPlayer.Close();
					}
				};
			mediaPlayer.MediaFailed += (object sender, ExceptionEventArgs e) =>
				{
					mediaData.Failure = true;
					mediaPlayer.Close();
				};
			mediaPlayer.Open(mediaData.MediaUri);
			// Pausing right after Open keeps playback from running once the media loads.
			mediaPlayer.Pause();
			Dispatcher.Run();
		}

		/// <summary>
		/// Captures count frames spread over the video, reporting each with a rising percentage,
		/// and returns its duration and size.
		/// </summary>
		public VideoInfo GetAutomaticThumbnails(int count, IProgress<ExtractFrameAsyncProgress> progress)
		{
			var context = new AutoMediaData { MediaUri = new Uri(this.filePath), Count = count, Progress = progress };
			var thread = new Thread(GetAutomaticThumbnailsThreadStart);
			DateTime whenToTimeOut = DateTime.Now.Add(maxTimeToWait);
			thread.Start(context);
			while (!context.Done && DateTime.Now < whenToTimeOut)
				Thread.Sleep(100);
			Dispatcher.FromThread(thread).InvokeShutdown();
			if (!context.Done)
				throw new Exception(string.Format("GetMediaDuration timed out after {0}", maxTimeToWait));
			if (context.Failure)
				throw new Exception(string.Format("MediaFailed {0}", this.filePath));
			return context.VideoInfo;
		}

		private class AutoMediaData : MediaData
		{
			public int Count { get; set; }

			public VideoInfo VideoInfo { get; set; }
		}

		private static void GetAutomaticThumbnailsThreadStart(object context)
		{
			var mediaData = (AutoMediaData)context;
			var mediaPlayer = new MediaPlayer { Volume = 0, ScrubbingEnabled = true };
			mediaPlayer.MediaOpened += (object sender, EventArgs args) =>
				{
					try
					{
						int i;
						int count = mediaData.Count;
						int offset = mediaPlayer.NaturalDuration.TimeSpan.TotalSeconds > 10 ? 10 : 0;
						// Frames are spread over the time after the first 10 seconds, e.g. a 130 s
						// video with count 4 gives an interval of 30 s and frames at 10, 40, 70
						// and 100 s; a video of 10 s or less is spread from its start. A count of
						// zero throws inside the try and ends as a failure.
						double interval = (mediaPlayer.NaturalDuration.TimeSpan.TotalSeconds - offset)/count;
						var videoInfo = new VideoInfo();
						videoInfo.Duration = mediaPlayer.NaturalDuration.TimeSpan;
						videoInfo.NaturalVideoWidth = mediaPlayer.NaturalVideoWidth;
						videoInfo.NaturalVideoHeight = mediaPlayer.NaturalVideoHeight;
						mediaData.VideoInfo = videoInfo;
						for (i = 0; i < count; i++)
						{
							// Each frame needs its own seek and one-second wait, so capture takes
							// about count seconds.
							TimeSpan ts = TimeSpan.FromSeconds(offset + i * interval);
							mediaPlayer.Position = ts;

							Thread.Sleep(1000);

							int naturalVideoWidth = mediaPlayer.NaturalVideoWidth;
							int naturalVideoHeight = mediaPlayer.NaturalVideoHeight;
							var renderTargetBitmap = new RenderTargetBitmap(naturalVideoWidth, naturalVideoHeight, 96, 96, PixelFormats.Pbgra32);
							var ourVisual = new DrawingVisual();
							using (var ctx = ourVisual.RenderOpen())
							{
								ctx.DrawVideo(mediaPlayer, new Rect(0, 0, naturalVideoWidth, naturalVideoHeight));
							}
							renderTargetBitmap.Render(ourVisual);

							var progress = new ExtractFrameAsyncProgress();
							// Integer division, e.g. count 3 reports 33, 66 and 100.
							progress.ProgressPercentage = (i+1)*100/count;
							progress.VideoFrame = new VideoFrame(renderTargetBitmap, ts);
							mediaData.Progress.Report(progress);
						}

						mediaData.Success = true;
						mediaPlayer.Close();
					}
					catch
					{
						mediaData.Failure = true;
						mediaPlayer.Close();
					}
				};
			mediaPlayer.MediaFailed += (object sender, ExceptionEventArgs e) =>
				{
					mediaData.Failure = true;
					mediaPlayer.Close();
				};
			mediaPlayer.Open(mediaData.MediaUri);
			mediaPlayer.Pause();
			Dispatcher.Run();
		}
	}

	/// <summary>
	/// Carried by each progress report: percent done and the frame just captured.
	/// </summary>
	public class ExtractFrameAsyncProgress
	{
		public int ProgressPercentage { get; set; }

		public VideoFrame VideoFrame { get; set; }
	}
}
