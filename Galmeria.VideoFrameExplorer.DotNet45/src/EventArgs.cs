using System;

namespace Galmeria.VideoFrameExplorer.DotNet45
{
    /// <summary>
    /// Event data that carries one reported value.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
