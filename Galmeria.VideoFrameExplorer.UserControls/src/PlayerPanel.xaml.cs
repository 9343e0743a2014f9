/*
 * Code-behind of the player controls. It turns button clicks and slider changes into plain events
 * for the host and exposes the timeline, volume and time text as properties. IsSliderCaptured lets
 * handlers tell a user drag from other timeline changes, and the end of a drag is reported through
 * TimelineSliderLostMouseCapture after the flag is cleared.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Galmeria.VideoFrameExplorer.UserControls
{
    /// <summary>
    /// The video player's buttons, timeline, volume and time text.
    /// </summary>
    public partial class PlayerPanel
    {
        public PlayerPanel()
        {
            InitializeComponent();
        }

        public event Action PlayClick;
        public event Action PauseClick;
        public event Action FrameClick;
        public event Action TimelineSliderLostMouseCapture;
        public event Action TimelineSliderValueChanged;
        public event Action<double> VolumeChange;

        /// <summary>
        /// True while the user holds the timeline slider with the mouse.
        /// </summary>
        public bool IsSliderCaptured { get; private set; }

        public double TimelineValue
        {
            get { return timelineSlider.Value; }
            set { timelineSlider.Value = value; }
        }

        public double TimelineMaximum
        {
            get { return timelineSlider.Maximum; }
            set { timelineSlider.Maximum = value; }
        }

        public double VolumeValue
        {
            get { return volumeSlider.Value; }
        }

        public string TimeValue
        {
            set { timeText.Text = value; }
        }

        /// <summary>
        /// The event field's value is passed in, so this checks a snapshot of it. A handler removed
        /// in between cannot turn it null after the check.
        /// </summary>
        private static void Raise(Action action)
        {
            if (action != null)
                action();
        }

        private void playButton_Click(object sender, RoutedEventArgs e)
        {
            Raise(PlayClick);
        }

        private void pauseButton_Click(object sender, RoutedEventArgs e)
        {
            Raise(PauseClick);
        }

        private void frameButton_Click(object sender, RoutedEventArgs e)
        {
            Raise(FrameClick);
        }

        private void timelineSlider_GotMouseCapture(object sender, MouseEventArgs e)
        {
            // The flag stays true from mouse capture until capture is lost, so handlers of
            // TimelineSliderValueChanged can check it during a drag.
            IsSliderCaptured = true;
        }

        private void timelineSlider_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // The flag is cleared before the event is raised, so its handlers already see the
            // slider as released.
            IsSliderCaptured = false;
            Raise(TimelineSliderLostMouseCapture);
        }

        private void timelineSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This is raised for every change, including ones made through the TimelineValue
            // setter. The event alone does not say who moved the slider.
            Raise(TimelineSliderValueChanged);
        }

        private void volumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Unlike the other events, this one carries the new volume, taken from the event
            // arguments.
            if (VolumeChange != null)
                VolumeChange(e.NewValue);
        }
    }
}
