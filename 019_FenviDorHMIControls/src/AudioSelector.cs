/*
 * Lets the user pick a sound from the project's audio library and preview it. AudioId, which binds
 * two-way by default, drives the rest: changing it looks the id up in the current library and
 * fills AudioName, AudioFilePath and the player's file. The player is created lazily, on the first
 * id change or on Loaded, and disposed on Unloaded. The template's PlayBtn toggle plays and stops
 * the player, and AudioLibBtn opens the library picker through AppService.
 */
using System;
using Torvoto.Obdetor.Commons;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Torvoto.Core;

namespace FenviDor.HMI.Controls
{
	[TemplatePart(Name = "PlayBtn", Type = typeof(ToggleButton))]
	[TemplatePart(Name = "AudioLibBtn", Type = typeof(Button))]
	public class AudioSelector : Control
	{
		public static readonly DependencyProperty AudioNameProperty;
		public static readonly DependencyProperty AudioFilePathProperty;
		public static readonly DependencyProperty AudioIdProperty;

		public string AudioName
		{
			get { return (string)this.GetValue(AudioNameProperty); }
			private set { this.SetValue(AudioNameProperty, value); }
		}

		public string AudioFilePath
		{
			get { return (string)this.GetValue(AudioFilePathProperty); }
			set { this.SetValue(AudioFilePathProperty, value); }
		}

		public Guid AudioId
		{
			get { return (Guid)this.GetValue(AudioIdProperty); }
			set { this.SetValue(AudioIdProperty, value); }
		}

		private static void AudioIdCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as AudioSelector).OnAudioIdChanged((Guid)e.OldValue, (Guid)e.NewValue);
		}

		private void OnAudioIdChanged(Guid oldValue, Guid newValue)
		{
			var audioService = AppService.Invoke<AudioLibInfo>("GetCurrentAudioLib");

			if (_player == null)
			{
				_player = new AudioPlayer();
				_player.MediaEnded += (o, args) => _playBtn.IsChecked = false;
			}

			if (audioService != null && _player != null)
			{
				// Every id change opens an edit on the library, then applies and saves it, even
				// when no file matches.
				audioService.BeginEdit();

				// Cleared first so an id missing from the library leaves the name empty and no
				// file loaded.
				AudioName = string.Empty;
				AudioFilePath = null;
				_player.FileName = null;

				// The loop does not stop at a match, so with duplicate ids the last match wins.
				foreach (AudioFileInfo audioFile in audioService.FileCollection)
				{
					if (audioFile.FileId == newValue)
					{
						AudioFilePath = AppService.Invoke<string>("HMI.GetHMIAudioFilePathById", newValue);

						_player.FileName = AudioFilePath;

						AudioName = audioFile.Name;
					}
				}

				audioService.ApplyEdit();
				audioService.Save();
			}
		}

		private ToggleButton _playBtn;
		private AudioPlayer _player;

		public AudioSelector()
		{
			this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(AudioSelector_IsEnabledChanged);
			this.Loaded += new RoutedEventHandler(AudioSelector_Loaded);
			this.Unloaded += new RoutedEventHandler(AudioSelector_Unloaded);
		}

		static AudioSelector()
		{
			AudioNameProperty = DependencyProperty.Register("AudioName", typeof(string), typeof(AudioSelector));

			AudioFilePathProperty = DependencyProperty.Register("AudioFilePath", typeof(string), typeof(AudioSelector),
				new PropertyMetadata(null));

			AudioIdProperty = DependencyProperty.Register("AudioId", typeof(Guid), typeof(AudioSelector),
				new FrameworkPropertyMetadata(Guid.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, AudioIdCallback));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(AudioSelector), new FrameworkPropertyMetadata(typeof(AudioSelector)));
		}

		private void AudioSelector_Loaded(object sender, RoutedEventArgs e)
		{
			if (_player == null)
			{
				_player = new AudioPlayer();

				_player.MediaEnded += (o, args) => _playBtn.IsChecked = false;

				// Restores the file after an Unloaded has disposed the previous player.
				if (!string.IsNullOrWhiteSpace(AudioFilePath))
				{
					_player.FileName = AudioFilePath;
				}
			}
		}

		private void AudioSelector_Unloaded(object sender, RoutedEventArgs e)
		{
			if (_player != null)
			{
				if (_playBtn != null)
				{
					// Unchecking first raises Unchecked, which stops the player while it still
					// exists, before it is disposed.
					_playBtn.IsChecked = false;
				}

				_player.Dispose();
				_player = null;
			}
		}

		public override void OnApplyTemplate()
		{
			// The template must supply both named parts with these types, or the casts or the
			// event subscriptions throw.
			_playBtn = (ToggleButton)GetTemplateChild("PlayBtn");
			_playBtn.Checked += new RoutedEventHandler(playBtn_Checked);
			_playBtn.Unchecked += new RoutedEventHandler(playBtn_Unchecked);

			Button audioLibBtn = (Button)GetTemplateChild("AudioLibBtn");
			audioLibBtn.Click += new RoutedEventHandler(audioLibBtn_Click);

			base.OnApplyTemplate();
		}

		private void AudioSelector_VisibilityChanged(object sender, EventArgs e)
		{
			if (Visibility != Visibility.Visible && _player != null && _player.IsPlaying)
			{
				_player.Stop();
			}
		}

		/// <summary>
		/// Only stops playback; the player and its file are kept for when the control is enabled
		/// again.
		/// </summary>
		private void AudioSelector_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (!this.IsEnabled && _player != null && _player.IsPlaying)
			{
				_player.Stop();
			}
		}

		private void audioLibBtn_Click(object sender, RoutedEventArgs e)
		{
			if (_player != null)
			{
				string filePath = _player.FileName;

				// The current file is remembered and playback stopped before the picker opens.
				_player.FileName = null;
				_player.Stop();
				_playBtn.IsChecked = false;

				var audioFile = AppService.Invoke<AudioFileInfo>("HMI.SelectHMIAudioFile");

				if (audioFile != null)
				{
					AudioId = audioFile.FileId;

					// Set directly as well, because assigning the same AudioId again fires no
					// change callback.
					_player.FileName = AppService.Invoke<string>("HMI.GetHMIAudioFilePathById", AudioId);
				}
				else
				{
					// Picker cancelled: if the current id no longer resolves, it is reset to
					// Guid.Empty, which re-runs the id lookup; otherwise the earlier file is
					// restored.
					audioFile = AppService.Invoke<AudioFileInfo>("HMI.GetHMIAudioFileById", AudioId);
					if (audioFile == null)
					{
						AudioId = Guid.Empty;
					}
					else
					{
						_player.FileName = filePath;
					}
				}
			}
		}

		private void playBtn_Unchecked(object sender, RoutedEventArgs e)
		{
			if (_player != null)
			{
				_player.Stop();
			}
		}

		private void playBtn_Checked(object sender, RoutedEventArgs e)
		{
			if (_player != null)
			{
				_player.Play();
			}
		}
	}
}
