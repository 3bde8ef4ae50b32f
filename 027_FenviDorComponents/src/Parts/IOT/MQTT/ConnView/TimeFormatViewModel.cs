/*
 * Backs a dialog that edits one TimeFormatInfo. The constructor fills two lookup dictionaries from
 * enums and watches the model so IsOkEnabled is re-evaluated. It also keeps the sibling collection
 * and an id that tells a new entry from an edit. Ok checks that a name and format are present and
 * that the name is unique among the siblings, then closes with true; Cance closes with false.
 * TimeFormatPreview renders the model's format against the current clock and shows the result in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig;
using FenviDor.View;

using ICSharpCode.Core;

namespace FenviDor.Components.Parts.IOT.MQTT.ConnView
{
	public class TimeFormatViewModel : ScreenBase<TimeFormatInfo>
	{
		#region Properties

		/// <summary>
		/// Maps display text to the enum member name. The display text is the member's Description,
		/// or the member name when it has none. BasicDataInit fills it.
		/// </summary>
		private Dictionary<string, string> timeFormats;

		public Dictionary<string, string> TimeFormats
		{
			get
			{
				return this.timeFormats;
			}
			set
			{
				this.timeFormats = value;
				this.NotifyOfPropertyChange(() => this.TimeFormats);
			}
		}

		private Dictionary<string, string> timeZones;

		public Dictionary<string, string> TimeZones
		{
			get
			{
				return this.timeZones;
			}
			set
			{
				this.timeZones = value;
				this.NotifyOfPropertyChange(() => this.TimeZones);
			}
		}

		/// <summary>
		/// Computed on each read, so the view only refreshes it after NotifyOfPropertyChange, which
		/// the constructor, Model_PropertyChanged and Ok raise.
		/// </summary>
		public bool IsOkEnabled
		{
			get
			{
				return this.EnabledCheck();
			}
		}

		/// <summary>
		/// Whether the save button is triggered or not
		/// </summary>
		private bool EnabledCheck()
		{
			// A null name and an empty name both disable OK, as does a null or empty format.
			if (string.IsNullOrEmpty(this.Model.Name))
			{
				return false;
			}
			if (string.IsNullOrEmpty(this.Model.TimeFormat))
			{
				return false;
			}

			return true;
		}
        #endregion Properties

        #region  InnerContent

        public ObservableCollection<TimeFormatInfo> TimeFormatsData { get; set; }
        
        /// <summary>
        /// Guid.Empty marks a new entry, and any other value marks an edit; Ok uses this to choose
        /// its duplicate-name check.
        /// </summary>
        public Guid TimeId { get; set; }

        #endregion

        #region Initialize form
        protected override object CreateView()
		{
			return new TimeFormatView();
        }
        #endregion

        public TimeFormatViewModel(TimeFormatInfo timeFormat, ObservableCollection<TimeFormatInfo> timeFormatInfos, Guid timeId)
		{
			this.Model = timeFormat;

			this.BasicDataInit();
			// Removing the handler before adding it leaves exactly one subscription of this
			// instance's handler on the model.
			this.Model.PropertyChanged -= this.Model_PropertyChanged;
			this.Model.PropertyChanged += this.Model_PropertyChanged;
			this.NotifyOfPropertyChange(() => this.IsOkEnabled);

			this.DisplayName = StringParser.Parse("${res:iotmqtt.conn_time.format}");

			this.TimeFormatsData = timeFormatInfos;
			this.TimeId = timeId;
        }

		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.NotifyOfPropertyChange(() => this.IsOkEnabled);
		}

		/// <summary>
		/// Basic data source initialization
		/// </summary>
		private void BasicDataInit()
		{
			this.TimeFormats = new Dictionary<string, string>();
			this.TimeZones = new Dictionary<string, string>();

			// Dictionary.Add throws ArgumentException on a repeated key, so every member's
			// description must be distinct.
			foreach (var field in Enum.GetValues(typeof(TimeFormatType)))
			{
				var attribute = field.GetType().GetField(field.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
				var desc = attribute != null ? attribute.Description : field.ToString();
				var v = (int)field;
				this.TimeFormats.Add(desc, ((TimeFormatType)field).ToString());
			}

			foreach (var field in Enum.GetValues(typeof(TimeZoneType)))
			{
				var attribute = field.GetType().GetField(field.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
				var desc = attribute != null ? attribute.Description : field.ToString();
				var v = (int)field;
				this.TimeZones.Add(desc, ((TimeZoneType)field).ToString());
			}
        }

		/// <summary>
		///  Ok
		/// </summary>
		public void Ok()
		{
			this.NotifyOfPropertyChange(() => this.IsOkEnabled);
			if (this.IsOkEnabled)
			{
				// For a new entry, any sibling with the same name counts as a duplicate; ==
				// compares ordinally, so case matters.
				if (this.TimeId == Guid.Empty)
				{
					if (this.TimeFormatsData.FirstOrDefault(x => x.Name == this.Model.Name) != null)
					{
						var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
						MessageBox.Show(string.Format(StringParser.Parse("${res:iotmqtt.Mqtt.Duplicate.time.name}"), this.Model.Name), caption);
						return;
					}
				}
				else
				{
					// When editing, the entry with the model's own Id is skipped, so keeping the
					// unchanged name passes the check.
					if (this.TimeFormatsData.FirstOrDefault(x => x.Name == this.Model.Name && x.Id != this.Model.Id) != null)
					{
						string caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
						MessageBox.Show(string.Format(StringParser.Parse("${res:iotmqtt.Mqtt.Duplicate.time.name}"), this.Model.Name), caption);
						return;
					}
				}

				// Reached only when the name is free. A failed check returns earlier and leaves
				// the dialog open.
				this.TryClose(true);
			}
		}

		/// <summary>
		///Cancel
		/// </summary>
		public void Cance()
		{
			this.TryClose(false);
		}

		/// <summary>
		/// Preview
		/// </summary>
		public void TimeFormatPreview()
		{
			// Any exception, such as one from a null TimeFormat, is swallowed and no message box
			// appears.
			try
			{
				var now = DateTime.Now;

				// Milliseconds since the Unix epoch in UTC. The seconds tokens divide this value
				// as a decimal, so 1500 ms previews as 1.5.
				var unixTimestamp = DateTimeOffset.UtcNow - new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);
				var unixTotalMilliseconds = (long)unixTimestamp.TotalMilliseconds;

				// Tokens are replaced in order: the unix tokens come first, and longer date tokens
				// come before shorter ones, so "yyyy" is used up whole before "yy" or "y" can
				// match. Single letters widen to two digits, h and hh give 24-hour HH, and t, tt
				// and ttt give tenths, hundredths and milliseconds. For example, "HH:mm:ss"
				// becomes the current 24-hour time.
				var formatDate = this.Model.TimeFormat.Replace("unix-long-m-utc", System.Convert.ToDecimal(unixTotalMilliseconds).ToString())
					.Replace("unix-long-s-utc", (System.Convert.ToDecimal(unixTotalMilliseconds) / System.Convert.ToDecimal(1000)).ToString())
					.Replace("unix-string-m-utc", unixTotalMilliseconds.ToString())
					.Replace("unix-string-s-utc", (System.Convert.ToDecimal(unixTotalMilliseconds) / System.Convert.ToDecimal(1000)).ToString())
					.Replace("unix-float-m-utc", unixTotalMilliseconds.ToString() + ".0")
					.Replace("yyyy", now.ToString("yyyy"))
					.Replace("yyy", now.ToString("yyy"))
					.Replace("yy", now.ToString("yy"))
					.Replace("y", now.ToString("yy"))

					.Replace("MM", now.ToString("MM"))
					.Replace("M", now.ToString("MM"))
					.Replace("dd", now.ToString("dd"))
					.Replace("d", now.ToString("dd"))
					.Replace("HH", now.ToString("HH"))
					.Replace("hh", now.ToString("HH"))
					.Replace("h", now.ToString("HH"))
					.Replace("mm", now.ToString("mm"))
					.Replace("m", now.ToString("mm"))
					.Replace("ss", now.ToString("ss"))
					.Replace("s", now.ToString("ss"))

					.Replace("ttt", now.ToString("fff"))
					.Replace("tt", now.ToString("ff"))
					.Replace("t", now.ToString("f"));
				string caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
				MessageBox.Show(formatDate, caption);
			}
			catch (Exception)
			{
			}
		}
	}
}
