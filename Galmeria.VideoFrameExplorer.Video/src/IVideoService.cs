/*
 * Declares frame extraction that hands each frame to a progress sink instead of returning it.
 */
using System;
using System.Threading;
using IProgress = Galmeria.VideoFrameExplorer.DotNet45.IProgress<Galmeria.VideoFrameExplorer.Video.ExtractFrameAsyncProgress>;

namespace Galmeria.VideoFrameExplorer.Video
{
    public interface IVideoService
    {
        /// <summary>
        /// The adapter blocks until every requested frame is reported or the token is cancelled,
        /// then returns the details.
        /// </summary>
        VideoInfo AutoGetFrames(string filePath, int count, IProgress progress, CancellationTokenSource tokenSource);

        void GetFrame(string filePath, TimeSpan timeSpan, IProgress progress);
    }
}
