/*
 * Couples a media element with a player panel whose timeline slider is kept in sync with the
 * playback position in both directions. A new source is loaded paused, and a flag makes the next
 * MediaOpened handle first-open setup: volume, scrubbing, a timeline range in milliseconds and a
 * midpoint start. Slider changes seek the media, except when the position handler itself moved the
 * slider, which a shared flag signals. The frame button sends the current position to a bound
 * command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galmeria.VideoFrameExplorer.CustomControls;

namespace Galmeria.VideoFrameExplorer.UserControls
{
    public partial class VideoPlayer
    {
        /// <summary>
        /// True only while the position handler writes the slider, so the slider handler does not
        /// seek back to the value it was just given.
        /// </summary>
        private bool dontRaiseMediaWindowEvent;

        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(Uri), typeof(VideoPlayer), new UIPropertyMetadata(null, OnUriChanged));

        public static readonly DependencyProperty ExtractFrameCommandProperty = DependencyProperty.Register(
            "ExtractFrameCommand", typeof(ICommand), typeof(VideoPlayer));

        public VideoPlayer()
        {
            InitializeComponent();
        }

        public event Action<TimeSpan> ExtractFrame;

        private TimeSpan Position
        {
            get { return mediaElement.Position; }
            set { mediaElement.Position = value; }
        }

        public Uri Source
        {
            get
            {
                return mediaElement.Source;
            }
            set
            {
                // Reassigning the same URI does nothing, so first-open setup is not repeated.
                if (mediaElement.Source != value)
                {
                    mediaElement.Source = value;
                    // Set before loading so the coming MediaOpened event runs first-open setup.
                    mediaOpened = true;
                    // Playing and then pausing at once opens the media while leaving it paused.
                    mediaElement.Play();
                    mediaElement.Pause();
                    RefreshMargin();
                }
            }
        }

        public static Uri GetSource(DependencyObject obj)
        {
            return (Uri)obj.GetValue(SourceProperty);
        }

        public static void SetSource(DependencyObject obj, Uri value)
        {
            obj.SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Forwards the dependency property's new value to the CLR Source setter, which loads it
        /// into the media element.
        /// </summary>
        private static void OnUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var videoPlayer = (VideoPlayer)d;
            videoPlayer.Source = (Uri)e.NewValue;
        }

        private void mediaElement_PositionChanged(TimeSpan position)
        {
            //Если пользователь не отпускает слайдер то ничего не делаем
            if (playerPanel.IsSliderCaptured)
                return;
            dontRaiseMediaWindowEvent = true;
            playerPanel.TimelineValue = position.TotalMilliseconds;
            dontRaiseMediaWindowEvent = false;
        }

        /// <summary>
        /// Tells a first open after a new source apart from later opens of the same media.
        /// </summary>
        private bool mediaOpened = false;
        private void mediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            if (mediaOpened)
            {
                InitializePropertyValues();
                mediaElement.ScrubbingEnabled = true;
                // Timeline values are milliseconds: a 90-second video gives a maximum of 90000 and
                // a starting value of 45000.
                playerPanel.TimelineMaximum = mediaElement.NaturalDuration.TimeSpan.TotalMilliseconds;
                playerPanel.TimelineValue = playerPanel.TimelineMaximum / 2;
                mediaOpened = false;
            }
            else
            {
                // Later opens keep the slider as the source of truth and restore the position from
                // it.
                SeekTo((int)playerPanel.TimelineValue);
            }
        }

        private void mediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
        }

        private void mediaElement_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }

        public void SeekTo(Int32 milliseconds)
        {
            mediaElement.Position = TimeSpan.FromMilliseconds(milliseconds);
        }

        private void PlayClick()
        {
            mediaElement.Play();
        }

        private void PauseClick()
        {
            mediaElement.Pause();
        }

        private void InitializePropertyValues()
        {
            mediaElement.Volume = playerPanel.VolumeValue;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RefreshMargin();
        }

        public void RefreshMargin()
        {
        }

        private void MediaVolumeChange(double volumeValue)
        {
            mediaElement.Volume = volumeValue;
        }

        public ICommand ExtractFrameCommand
        {
            get { return (ICommand)GetValue(ExtractFrameCommandProperty); }
            set { SetValue(ExtractFrameCommandProperty, value); }
        }

        private void FrameClick()
        {
            if (ExtractFrameCommand != null)
            {
                // CanExecute is asked with null, while Execute gets the current position as its
                // parameter.
                if (ExtractFrameCommand.CanExecute(null))
                    ExtractFrameCommand.Execute(Position);
            }
        }

        /// <summary>
        /// No seek happens while the slider is held, so releasing it seeks once to the final value.
        /// </summary>
        private void playerPanel_TimelineSliderLostMouseCapture()
        {
            SeekTo((int)playerPanel.TimelineValue);
        }

        private void playerPanel_TimelineSliderValueChanged()
        {
            //Если на слайдер нажал во время перемотки не пользователь,
            //а код в mediaElement_PositionChanged
            //или пользователь не зажал слайдер
            if (!dontRaiseMediaWindowEvent && !playerPanel.IsSliderCaptured)
            {
                SeekTo((int)playerPanel.TimelineValue);
            }
            // Values are truncated to whole seconds: 45500 of 90000 ms shows "00:00:45 /
            // 00:01:30".
            var timeSpanCur = new TimeSpan(0, 0, (Int32)(playerPanel.TimelineValue / 1000));
            var timeSpanMax = new TimeSpan(0, 0, (Int32)(playerPanel.TimelineMaximum / 1000));
            playerPanel.TimeValue = String.Format("{0} / {1}", timeSpanCur.ToString(), timeSpanMax.ToString());
        }
    }
}
