/*
 * Duration and natural pixel size of a video, set only inside its assembly.
 */
using System;

namespace Video
{
	public class VideoInfo
	{
		internal VideoInfo()
		{
		}

		public TimeSpan Duration { get; internal set; }

		public double NaturalVideoWidth { get; internal set; }

		public double NaturalVideoHeight { get; internal set; }
	}
}
