/*
 * The view's code-behind. Double-clicking the file name asks the view model to play. Each
 * MediaOpened starts a one-second DispatcherTimer that copies the player position into
 * ProgressSlider, and releasing the mouse on the slider seeks back to the slider's value. When
 * playback ends, the player rewinds and stops, and the view model is marked as not playing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace FenviDor.Hmi.Components.Parts.MediaPlayerPart
{
    using System.Windows.Controls;

    /// <summary>
    /// MediaPlayerPreviewView.xaml 的交互逻辑
    /// </summary>
    [SuppressMessage("ReSharper", "NotAccessedField.Local")]
    public partial class MediaPlayerPreviewView
    {
        private DispatcherTimer timer;

        /// <inheritdoc />
        public MediaPlayerPreviewView()
        {
            InitializeComponent();
        }

        private void TxbFileName_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button double click counts; single clicks and other buttons are ignored.
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed && e.ClickCount == 2)
            {
                (DataContext as MediaPlayerPreviewViewModel).Play();
            }
        }

        private void MediaPlayer_OnMediaOpened(object sender, RoutedEventArgs e)
        {
            // Unhooking the previous timer's handler before a new timer is created keeps the
            // slider from being updated once per opened file every second.
            if (timer != null)
            {
                timer.Tick -= TimerTick;
            }

            ProgressSlider.Minimum = 0;
            // The slider range is in seconds, the same unit TimerTick writes and the seek handler
            // reads back.
            ProgressSlider.Maximum = MediaPlayer.NaturalDuration.TimeSpan.TotalSeconds;
            timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += TimerTick;
            timer.Start();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            ProgressSlider.Value = MediaPlayer.Position.TotalSeconds;
        }

        private void ProgressSlider_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MediaPlayer.Position = TimeSpan.FromSeconds(ProgressSlider.Value);
        }

        private void MediaPlayer_OnMediaEnded(object sender, RoutedEventArgs e)
        {
            MediaPlayer.Position = new TimeSpan(0, 0, 0, 1);
            MediaPlayer.Play();
            MediaPlayer.Stop();
            var viewModel = this.DataContext as MediaPlayerPreviewViewModel;
            if (viewModel != null)
            {
                // Clearing IsPlaying means the next click or Space press calls Play instead of
                // Pause.
                viewModel.IsPlaying = false;
            }
        }
    }
}
