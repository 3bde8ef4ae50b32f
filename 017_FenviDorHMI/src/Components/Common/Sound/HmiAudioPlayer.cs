/*
 * Wraps NAudio playback of a WAV or MP3 file in dependency properties so a view can bind to its
 * duration, position, play state and path. Setting FileName stops and closes any open file. Play
 * then opens the file, feeds a sample chain from the file reader into a WaveOut device, and starts
 * a dispatcher timer that copies the stream position into NotifyPosition. Outside writes to
 * NotifyPosition seek the stream, while a flag masks the timer's own writes. End of playback and
 * Stop rewind the position to zero and stop the timer.
 */
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
namespace FenviDor.Hmi.Components.Common.Sound
{
    /// <summary>
    /// 封装了播放声音的方法
    /// </summary>
    public class HmiAudioPlayer : DependencyObject, IDisposable
    {
        //设备
        private IWavePlayer _playbackDevice;
        //文件流
        private WaveStream _fileStream;
        /// <summary>
        /// Copies the stream position into NotifyPosition on the UI thread. Play starts it; Pause,
        /// Stop and the end-of-playback handler stop it.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        //此控制变量控制NotifyPosition的改变是由设备改变引起的还是用户手动改变的
        private bool _notifyPostionChange = true;

        /// <summary>
        /// 音频文件打开失败时产生
        /// </summary>
        public event EventHandler<HmiMediaOpenFailedArgs> MediaOpenFiled;

        /// <summary>
        /// 音频播放结束时产生
        /// </summary>
        public event EventHandler MediaEnded;

        public HmiAudioPlayer()
        {
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 1);
            _timer.Tick += TimerTick;
            // The device is created up front. Stop disposes it, and Play creates a new one before
            // it reopens a file.
            EnsureDeviceCreated();
        }


        #region 依赖属性
        /// <summary>
        /// 音频时长
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(double), typeof(HmiAudioPlayer));
        /// <summary>
        /// 当前播放位置
        /// 具体播放位置会每隔一段时间设置一次这个属性，每次设置的值一般会相差几毫秒
        /// </summary>
        public static readonly DependencyProperty NotifyPositionProperty =
            DependencyProperty.Register("NotifyPosition", typeof(double), typeof(HmiAudioPlayer), new PropertyMetadata(0.0, NotifyPositionChanged));
        /// <summary>
        /// 是否正在播放
        /// </summary>
        public static readonly DependencyProperty IsPlayingProperty =
            DependencyProperty.Register("IsPlaying", typeof(bool), typeof(HmiAudioPlayer));
        /// <summary>
        /// 文件的完整路径
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof(string), typeof(HmiAudioPlayer), new PropertyMetadata(null, FileNameChanged));
        /// <summary>
        /// 表示只音频文件是否已经打开，当IsOpen属性为true时，Duration属性才有值
        /// </summary>
        public static readonly DependencyProperty IsOpenedProperty =
            DependencyProperty.Register("IsOpened", typeof(bool), typeof(HmiAudioPlayer));

        public double Duration
        {
            get => (double)GetValue(DurationProperty);
            private set => SetValue(DurationProperty, value);
        }

        public double NotifyPosition
        {
            get => (double)GetValue(NotifyPositionProperty);
            set => SetValue(NotifyPositionProperty, value);
        }
        private static void NotifyPositionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as HmiAudioPlayer)?.OnNotifyPositionChanged((double)e.NewValue);
        }
        /// <summary>
        /// Runs for every change, including the timer's writes. The flag check keeps those writes
        /// from seeking the stream onto itself. An outside write of 1500.9 seeks to 1500 ms because
        /// the cast truncates. With no open stream, the value is only stored.
        /// </summary>
        private void OnNotifyPositionChanged(double newValue)
        {
            if (_fileStream != null && _notifyPostionChange)
            {
                _fileStream.CurrentTime = new TimeSpan(0, 0, 0, 0, (int)newValue);
            }
        }

        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            private set => SetValue(IsPlayingProperty, value);
        }

        public string FileName
        {
            get => (string)GetValue(FileNameProperty);
            set => SetValue(FileNameProperty, value);
        }
        private static void FileNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as HmiAudioPlayer)?.OnFileNameChanged();
        }
        private void OnFileNameChanged()
        {
            Stop();
            CloseFile();
        }

        public bool IsOpened
        {
            get => (bool)GetValue(IsOpenedProperty);
            private set => SetValue(IsOpenedProperty, value);
        }
        #endregion
        /// <summary>
        /// Clearing the flag makes OnNotifyPositionChanged skip the seek. The property callback
        /// runs synchronously inside the setter, so restoring the flag right afterwards is enough.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            if (_fileStream != null)
            {
                _notifyPostionChange = false;
                NotifyPosition = _fileStream.CurrentTime.TotalMilliseconds;
                _notifyPostionChange = true;
            }
        }
        /// <summary>
        /// Disposes the stream if Stop left one, and clears IsOpened in every case.
        /// </summary>
        private void CloseFile()
        {
            if (IsPlaying)
                Stop();
            if (_fileStream != null)
            {
                _fileStream.Dispose();
                _fileStream = null;
            }
            IsOpened = false;
        }
        /// <summary>
        /// CreateInputStream assigns _fileStream as a side effect, which is why Duration can be
        /// read from it after Init. Any exception is reported through MediaOpenFiled instead of
        /// propagating.
        /// </summary>
        private void OpenFile(string fileName)
        {
            try
            {
                var inputStream = new SampleToWaveProvider(CreateInputStream(fileName));
                _playbackDevice.Init(inputStream);
                IsOpened = true;
                Duration = _fileStream.TotalTime.TotalMilliseconds;
            }
            catch
            {
                MediaOpenFiled?.Invoke(this, new HmiMediaOpenFailedArgs(fileName));
            }
        }
        /// <summary>
        /// The chain runs from the file reader, through a SampleChannel that yields float samples,
        /// to a NotifyingSampleProvider. The extension match is case-sensitive, so a name ending in
        /// .WAV reaches the throw, and OpenFile then reports it as an open failure.
        /// </summary>
        private ISampleProvider CreateInputStream(string fileName)
        {
            if (_fileStream != null)
            {
                _fileStream.Dispose();
                _fileStream = null;
            }
            if (fileName.EndsWith(".wav"))
                _fileStream = OpenWavStream(fileName);
            else if (fileName.EndsWith(".mp3"))
                _fileStream = new Mp3FileReader(fileName);
            else
                throw new InvalidOperationException("Unsupported extension");

            return new NotifyingSampleProvider(new SampleChannel(_fileStream));
        }
        private static WaveStream OpenWavStream(string fileName)
        {
            WaveStream baseStream = new WaveFileReader(fileName);
            // Compressed WAV encodings are converted to PCM. The block-align wrapper lets reads
            // and seeks fall on positions that are not whole blocks.
            if (baseStream.WaveFormat.Encoding != WaveFormatEncoding.Pcm)
            {
                baseStream = WaveFormatConversionStream.CreatePcmStream(baseStream);
                baseStream = new BlockAlignReductionStream(baseStream);
            }
            return baseStream;
        }
        private void EnsureDeviceCreated()
        {
            if (_playbackDevice == null)
            {
                CreateDevice();
            }
        }
        private void CreateDevice()
        {
            var device = new WaveOut();
            _playbackDevice = device;
            // Does nothing when a newer device has replaced this one, but still runs when the
            // field has been cleared to null. Setting NotifyPosition to 0 while the flag is set
            // also seeks any remaining stream back to the start.
            device.PlaybackStopped += (sender, e) =>
            {
                if (_playbackDevice != null && _playbackDevice != device)
                    return;
                NotifyPosition = 0;
                device.Stop();
                IsPlaying = false;
                MediaEnded?.Invoke(this,EventArgs.Empty);
                _timer.Stop();
                return;
            };
        }

        public void Play()
        {
            // With a missing path, or with File.Exists returning false for null, nothing is
            // opened, IsOpened stays false, the next block is skipped, and no event is raised.
            if(!IsOpened && System.IO.File.Exists(FileName))
            {
                EnsureDeviceCreated();
                OpenFile(FileName);
            }
            // Skipping while the device is already playing makes repeated calls harmless. A paused
            // device resumes from where it stopped.
            if (IsOpened && _playbackDevice != null && _fileStream != null && (_playbackDevice.PlaybackState != PlaybackState.Playing))
            {
                _playbackDevice.Play();
                IsPlaying = true;
                _timer.Start();
            }
        }

        public void Pause()
        {
            // IsPlaying stays true while paused; only Stop or the end-of-playback handler clear
            // it.
            if (IsOpened && _playbackDevice != null)
            {
                _playbackDevice.Pause();
                _timer.Stop();
            }
        }

        public void Stop()
        {
            // Acts only when a file is open. The device is disposed rather than stopped, so the
            // next Play must create a new one. The position is zeroed before the stream is
            // disposed, which seeks the stream to the start first.
            if (IsOpened && _playbackDevice != null && _fileStream != null)
            {
                _playbackDevice.Dispose();
                _playbackDevice = null;
                NotifyPosition = 0;
                IsPlaying = false;
                _timer.Stop();

                _fileStream.Dispose();
                _fileStream = null;
                IsOpened = false;
            }
        }

        /// <summary>
        /// The final block disposes the device only when Stop left it in place, for example when no
        /// file was open.
        /// </summary>
        public void Dispose()
        {
            Stop();
            CloseFile();
            if (_playbackDevice != null)
            {
                _playbackDevice.Dispose();
                _playbackDevice = null;
            }
        }
    }
    public class HmiMediaOpenFailedArgs : EventArgs
    {
        public string FileName { get; set; }

        public HmiMediaOpenFailedArgs(string fileName)
        {
            this.FileName = fileName;
        }
    }
}
