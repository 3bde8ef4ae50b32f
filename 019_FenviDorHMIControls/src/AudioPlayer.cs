/*
 * Plays a .wav or .mp3 file through an NAudio WaveOut device and exposes its state as WPF
 * dependency properties for binding. Setting FileName stops and closes whatever is open. The file
 * is opened only when Play is called, which builds a sample chain over the file reader and hands
 * it to the device. While playing, a DispatcherTimer copies the reader's position into
 * NotifyPosition, and an outside write to NotifyPosition seeks the reader. Stop disposes both the
 * device and the reader, so the next Play creates a new device and reopens the file if it exists.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using NAudio.Wave;

namespace  FenviDor.HMI.Controls
{
    public class AudioPlayer : DependencyObject, IDisposable
    {
        /// <summary>
        /// Set to null by Stop and Dispose; EnsureDeviceCreated builds a new one when Play needs
        /// it.
        /// </summary>
        private IWavePlayer playbackDevice;
        /// <summary>
        /// Started by Play and stopped by Pause, Stop and the end-of-playback handler, so
        /// NotifyPosition only follows the reader while it is running.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// The reader the device plays from. CreateInputStream, CloseFile and Stop all dispose it
        /// and set it to null.
        /// </summary>
        private WaveStream fileStream;

        /// <summary>
        /// Raised from the catch in OpenFile, so any exception during opening ends up here, whether
        /// it is an unsupported extension, a reader error or a device Init error.
        /// </summary>
        public event EventHandler<MediaOpenFailedArgs> MediaOpenFiled;
        public event EventHandler MediaEnded;

        /// <summary>
        /// Cleared while timer_Tick writes NotifyPosition, so OnNotifyPositionChanged does not seek
        /// the reader to the position it was just read from.
        /// </summary>
        private bool _notifyPostionChange = true;

        public AudioPlayer()
        {
            // Each tick reads the reader's position, so this interval sets how often
            // NotifyPosition follows playback.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 1);
            _timer.Tick += timer_Tick; 

            EnsureDeviceCreated();
        }

        public static readonly DependencyProperty DurationProperty =
             DependencyProperty.Register("Duration", typeof(double), typeof(AudioPlayer));

        public double Duration
        {
            get { return (double)GetValue(DurationProperty); }
            private set { SetValue(DurationProperty, value); }
        }

        /// <summary>
        /// Position in milliseconds in both directions: the timer writes the playback time here,
        /// and any other write seeks. For example, setting 1500 moves CurrentTime to 1.5 seconds.
        /// </summary>
        public static readonly DependencyProperty NotifyPositionProperty =
          DependencyProperty.Register("NotifyPosition", typeof(double), typeof(AudioPlayer), new PropertyMetadata((double)0, NotifyPositionChanged));

        public double NotifyPosition
        {
            get { return (double)GetValue(NotifyPositionProperty); }
            set { SetValue(NotifyPositionProperty, value); }
        }

        private static void NotifyPositionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as AudioPlayer).OnNotifyPositionChanged((double)e.NewValue);
        }

        private void OnNotifyPositionChanged(double newValue)
        {
            // There is nothing to seek before a file is open. The int cast truncates, so 1500.7
            // seeks to 1500 ms.
            if (fileStream != null && _notifyPostionChange)
                fileStream.CurrentTime = new TimeSpan(0, 0, 0, 0, (int)newValue); ;
        }


        public static readonly DependencyProperty IsPlayingProperty =
  DependencyProperty.Register("IsPlaying", typeof(bool), typeof(AudioPlayer));

        public bool IsPlaying
        {
            get { return (bool)GetValue(IsPlayingProperty); }
            private set { SetValue(IsPlayingProperty, value); }
        }


        public static readonly DependencyProperty FileNameProperty =
DependencyProperty.Register("FileName", typeof(string), typeof(AudioPlayer), new PropertyMetadata(null, FileNameChanged));

        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        private static void FileNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as AudioPlayer).OnFileNameChanged((string)e.NewValue);
        }

        /// <summary>
        /// The new file is not opened here; Play opens it on its next call because IsOpened is now
        /// false.
        /// </summary>
        private void OnFileNameChanged(string newValue)
        {
            Stop();
            CloseFile();
        }

        public static readonly DependencyProperty IsOpenedProperty =
            DependencyProperty.Register("IsOpened", typeof(bool), typeof(AudioPlayer));

        public bool IsOpened
        {
            get { return (bool)GetValue(IsOpenedProperty); }
            private set { SetValue(IsOpenedProperty, value); }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (fileStream != null)
            {
                _notifyPostionChange = false;
                NotifyPosition = fileStream.CurrentTime.TotalMilliseconds;
                _notifyPostionChange = true;
            }
        }

        /// <summary>
        /// Stops playback if it is running, releases the reader and leaves IsOpened false.
        /// </summary>
        private void CloseFile()
        {
            if (IsPlaying)
                Stop();
            if (fileStream != null)
            {
                fileStream.Dispose();
                fileStream = null;
            }
            IsOpened = false;
        }

        /// <summary>
        /// Marks the file open and records its length only after the device has accepted the chain.
        /// Any failure is swallowed and reported through MediaOpenFiled, so IsOpened stays false
        /// and Play does not start the device.
        /// </summary>
        private void OpenFile(string fileName)
        {
            try
            {
                // Converts the sample-provider chain back into an IWaveProvider, the form that
                // Init accepts.
                var inputStream = new NAudio.Wave.SampleProviders.SampleToWaveProvider(CreateInputStream(fileName));
                playbackDevice.Init(inputStream);
                IsOpened = true;
                // fileStream was set by CreateInputStream just above, so TotalTime is the length
                // of the newly opened file.
                Duration = fileStream.TotalTime.TotalMilliseconds;
            }
            catch
            {
                if (MediaOpenFiled != null)
                    MediaOpenFiled(this, new MediaOpenFailedArgs(fileName));
            }
        }

        /// <summary>
        /// The extension check is case-sensitive, so a path ending in ".MP3" reaches the throw. The
        /// reader is wrapped in a SampleChannel and then a NotifyingSampleProvider.
        /// </summary>
        private ISampleProvider CreateInputStream(string fileName)
        {
            if (fileStream != null)
            {
                fileStream.Dispose();
                fileStream = null;
            }
            if (fileName.EndsWith(".wav"))
            {
                fileStream = OpenWavStream(fileName);
            }
            else if (fileName.EndsWith(".mp3"))
            {
                fileStream = new Mp3FileReader(fileName);
            }
            else
            {
                throw new InvalidOperationException("Unsupported extension");
            }

            return new NAudio.Wave.SampleProviders.NotifyingSampleProvider(new NAudio.Wave.SampleProviders.SampleChannel(fileStream));
        }

        /// <summary>
        /// A PCM wav is returned as read. Any other encoding is converted to PCM and wrapped in a
        /// BlockAlignReductionStream.
        /// </summary>
        private static WaveStream OpenWavStream(string fileName)
        {
            WaveStream waveStream = new WaveFileReader(fileName);
            if (waveStream.WaveFormat.Encoding != WaveFormatEncoding.Pcm)
            {
                waveStream = WaveFormatConversionStream.CreatePcmStream(waveStream);
                waveStream = new BlockAlignReductionStream(waveStream);
            }

            return waveStream;
        }

        private void EnsureDeviceCreated()
        {
            if (playbackDevice == null)
            {
                CreateDevice();
            }
        }

        private void CreateDevice()
        {
            playbackDevice = new WaveOut();
            // Events from an older device are ignored once a newer device is in the field. With
            // the field null after Stop, the event is still handled. The handler resets the
            // position, clears IsPlaying, raises MediaEnded and stops the timer.
            playbackDevice.PlaybackStopped += (sender, e) =>
            {
                if (playbackDevice != null && playbackDevice != sender)
                    return;
                NotifyPosition = 0;
                ((IWavePlayer)sender).Stop();//必须显式调用停止
                IsPlaying = false;
                if (MediaEnded != null)
                    MediaEnded(this, EventArgs.Empty);
                _timer.Stop();
            };
        }

        /// <summary>
        /// Opens the file first if needed and its path exists. The device is started only when a
        /// file is open and it is not already playing, so a second call does nothing and a call
        /// after Pause resumes.
        /// </summary>
        public void Play()
        {
            if (!IsOpened && System.IO.File.Exists(FileName))
            {
                EnsureDeviceCreated();
                OpenFile(FileName);
            }
            if (IsOpened && playbackDevice != null && fileStream != null && playbackDevice.PlaybackState != PlaybackState.Playing)
            {
                playbackDevice.Play();
                IsPlaying = true;
                _timer.Start();
            }
        }

        /// <summary>
        /// Device and reader are kept, so Play continues from the same position. IsPlaying is left
        /// unchanged.
        /// </summary>
        public void Pause()
        {
            if (IsOpened && playbackDevice != null)
            {
                playbackDevice.Pause();
                _timer.Stop();
            }
        }

        /// <summary>
        /// Tears down playback rather than pausing it: the device and reader are disposed and the
        /// position is reset to 0, so the next Play starts from the beginning with a new device.
        /// Does nothing if no file is open.
        /// </summary>
        public void Stop()
        {
            if (IsOpened && playbackDevice != null && fileStream != null)
            {
                playbackDevice.Dispose();
                playbackDevice = null;
                NotifyPosition = 0;
                IsPlaying = false;
                _timer.Stop();
                fileStream.Dispose();
                fileStream = null;
                IsOpened = false;
            }
        }

        public void Dispose()
        {
            Stop();
            CloseFile();
            // Covers a device that exists without an open file, for example one built by the
            // constructor but never played.
            if (playbackDevice != null)
            {
                playbackDevice.Dispose();
                playbackDevice = null;
            }
        }
    }

    public class MediaOpenFailedArgs : EventArgs
    {
        public string FileName { get; set; }

        public MediaOpenFailedArgs(string fileName)
        {
            FileName = fileName;
        }
    }
}
