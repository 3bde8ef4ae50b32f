using System;
using System.IO;
using System.Windows.Threading;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace FenviDor.HMIConfiguration
{
    /// <summary>
    /// Plays one audio file (.wav or .mp3) of the audio library. Load opens the file and gives its
    /// Duration in milliseconds; setting FileName stops and closes the current file, and the next
    /// Play opens the new one. CloseFile releases the file so it can be copied over or deleted.
    /// </summary>
    public class MediaPlayerExtend : IDisposable
    {
        private IWavePlayer _device;
        private WaveStream _stream;
        private string _fileName;
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(50) };

        /// <summary>Raised when a file can't be opened; nothing is thrown.</summary>
        public event EventHandler<MediaOpenFailedArgs> MediaOpenFiled;

        /// <summary>Raised when playback reaches the end or is stopped.</summary>
        public event EventHandler MediaEnded;

        public MediaPlayerExtend()
        {
            _timer.Tick += (sender, e) => { if (_stream != null) Position = _stream.CurrentTime.TotalMilliseconds; };
        }

        /// <summary>Length of the open file in milliseconds (0 when none is open).</summary>
        public double Duration { get; private set; }

        /// <summary>Playback position in milliseconds.</summary>
        public double Position { get; private set; }

        public bool IsOpened => _stream != null;

        public bool IsPlaying => _device != null && _device.PlaybackState == PlaybackState.Playing;

        public string FileName
        {
            get => _fileName;
            set
            {
                CloseFile();
                _fileName = value;
            }
        }

        /// <summary>Opens the file so its Duration is known; a failure raises MediaOpenFiled.</summary>
        public void Load(string fileName)
        {
            CloseFile();
            _fileName = fileName;
            try
            {
                var extension = Path.GetExtension(fileName)?.ToLowerInvariant();
                if (extension == ".wav")
                {
                    _stream = new WaveFileReader(fileName);
                    if (_stream.WaveFormat.Encoding != WaveFormatEncoding.Pcm)
                        _stream = new BlockAlignReductionStream(WaveFormatConversionStream.CreatePcmStream(_stream));
                }
                else if (extension == ".mp3")
                    _stream = new Mp3FileReader(fileName);
                else
                    throw new InvalidOperationException("Unsupported extension");
                Duration = _stream.TotalTime.TotalMilliseconds;
            }
            catch
            {
                CloseFile();
                MediaOpenFiled?.Invoke(this, new MediaOpenFailedArgs(fileName));
            }
        }

        public void Play()
        {
            if (_stream == null && File.Exists(_fileName))
                Load(_fileName);
            if (_stream == null)
                return;
            if (_device == null)
            {
                _device = new WaveOut();
                _device.PlaybackStopped += OnPlaybackStopped;
                _device.Init(new SampleToWaveProvider(new SampleChannel(_stream)));
            }
            if (_device.PlaybackState != PlaybackState.Playing)
            {
                _device.Play();
                _timer.Start();
            }
        }

        /// <summary>Pause keeps the file and the position.</summary>
        public void Pause()
        {
            _device?.Pause();
            _timer.Stop();
        }

        /// <summary>Stop goes back to the start; the file stays open.</summary>
        public void Stop()
        {
            ReleaseDevice();
            if (_stream != null)
                _stream.CurrentTime = TimeSpan.Zero;
            Position = 0;
        }

        /// <summary>Stops playback and releases the file.</summary>
        public void CloseFile()
        {
            ReleaseDevice();
            _stream?.Dispose();
            _stream = null;
            Duration = 0;
            Position = 0;
        }

        public void Dispose()
        {
            CloseFile();
        }

        private void ReleaseDevice()
        {
            _timer.Stop();
            if (_device == null)
                return;
            var device = _device;
            _device = null;
            device.PlaybackStopped -= OnPlaybackStopped;
            device.Stop();
            device.Dispose();
        }

        private void OnPlaybackStopped(object sender, StoppedEventArgs e)
        {
            ReleaseDevice();
            if (_stream != null)
                _stream.CurrentTime = TimeSpan.Zero;
            Position = 0;
            MediaEnded?.Invoke(this, EventArgs.Empty);
        }
    }
}
