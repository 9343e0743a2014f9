namespace Common
{
    using System;

    /// <summary>
    /// Interface to update the view of a Video player
    /// </summary>
    public interface IVideoPlayer
    {
        /// <summary>
        /// Gets or sets the media file address, either remote or locally
        /// </summary>
        Uri Source { get; set; }

        /// <summary>
        /// Event called when a video frame is extracted
        /// </summary>
        event Action<TimeSpan> ExtractFrame;
    }
}
