/*
 * Adds a PositionChanged event to MediaElement by polling Position on a DispatcherTimer, which
 * Play starts and Stop or Pause stop; each tick compares Position with the value seen on the
 * previous tick. Play, Stop and Pause hide the base methods rather than override them, so calls
 * made through a MediaElement reference skip the timer.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;

namespace Galmeria.VideoFrameExplorer.CustomControls
{
    public class MediaElementEx : MediaElement
    {
        private TimeSpan oldPosition;

        public event Action<TimeSpan> PositionChanged;

        static MediaElementEx()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MediaElementEx), new FrameworkPropertyMetadata(typeof(MediaElementEx)));
        }

        private DispatcherTimer timer = new DispatcherTimer();
        public MediaElementEx()
        {
            timer.Interval = TimeSpan.FromMilliseconds(1);
            timer.Tick += new EventHandler(timer_Tick);
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // The event is raised only when Position differs from the last tick's value, and
            // oldPosition is updated even when nothing is subscribed.
            if (Position != oldPosition && PositionChanged != null)
            {
                PositionChanged(Position);
            }

            oldPosition = Position;
        }

        public new void Play()
        {
            oldPosition = Position;
            base.Play();
            Position = oldPosition;
            timer.Start();
        }

        public new void Stop()
        {
            base.Stop();
            timer.Stop();
        }

        public new void Pause()
        {
            base.Pause();
            timer.Stop();
        }
    }
}
