/*
 * Backs a dialog that adds or edits one MQTT time format entry held in Model. The constructor
 * fills the TimeFormats and TimeZones lookups from enum descriptions. It also hooks Model's
 * PropertyChanged so IsOkEnabled is raised again on each edit, and it keeps the existing entries
 * and the entry Id for later checks. Ok validates the fields, maps the chosen zone to a name and
 * rejects a name used by another entry. It then inserts or updates the row through IotMqttDAL and
 * closes with true. TimeFormatPreview shows the format text with its tokens replaced by the
 * current time.
 */
using Csla;
using FenviDor.DAL;
using FenviDor.Hmi.Configurations;
using FenviDor.Models;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.View;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace FenviDor.HMI.Controls.MqttLib
{
    public class MqttTimeFormatViewModel : ScreenBase<TimeFormatInfo>
    {
        public Dictionary<string, string> TimeFormats
        {
            get => timeFormats;
            set
            {
                timeFormats = value;
                NotifyOfPropertyChange(() => TimeFormats);
            }
        }
        public Dictionary<string, string> TimeZones
        {
            get => timeZones;
            set
            {
                timeZones = value;
                NotifyOfPropertyChange(() => TimeZones);
            }
        }
        /// <summary>
        /// This is evaluated again on every read. The view learns of a change only when
        /// NotifyOfPropertyChange is raised for it, which the constructor, Model_PropertyChanged
        /// and Ok do.
        /// </summary>
        public bool IsOkEnabled => EnabledCheck();

        Dictionary<string, string> timeFormats = null;
        Dictionary<string, string> timeZones = null;

        /// <summary>
        /// Passes only when Name has 1 to 32 characters and TimeFormat has 1 to 100. A null value
        /// fails the empty test before Length is read, so no exception is thrown.
        /// </summary>
        bool EnabledCheck()
        {
            if (string.IsNullOrEmpty(Model.Name)) return false;
            if (Model.Name.Length > 32) return false;
            if (string.IsNullOrEmpty(Model.TimeFormat)) return false;
            if (Model.TimeFormat.Length > 100) return false;
            return true;
        }

        public ObservableCollection<TimeFormatInfo> TimeFormatsData { get; set; }
        public Guid TimeId { get; set; }
        protected override object CreateView()
        {
            return new MqttTimeFormatView();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="timeFormat">时间格式对象引用</param>
        /// <param name="timeFormatInfos">时间格式列表</param>
        /// <param name="timeId">时间格式Id</param>
        public MqttTimeFormatViewModel(TimeFormatInfo timeFormat, ObservableCollection<TimeFormatInfo> timeFormatInfos, Guid timeId)
        {
            Model = timeFormat;

            BasicDataInit();


            // Removing the handler before adding it keeps this view model subscribed once. The
            // handler only raises IsOkEnabled again, so OK becomes enabled as soon as the fields
            // are valid. A null timeFormat throws here.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;

            NotifyOfPropertyChange(() => IsOkEnabled);
            DisplayName = StringParser.Parse("${res:iotmqtt.conn_time.format}");

            TimeFormatsData = timeFormatInfos;

            // Guid.Empty tells Ok this is a new entry; any other value means an existing entry is
            // being edited.
            TimeId = timeId;
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        /// <summary>
        /// 基础数据初始
        /// </summary>
        void BasicDataInit()
        {
            TimeFormats = new Dictionary<string, string>();
            TimeZones = new Dictionary<string, string>();

            Array timeFormats = Enum.GetValues(typeof(TimeFormatType));

            foreach (var _timeFormat in timeFormats)
            {

                // Each lookup maps the member's Description text, or its name when it has none, to
                // the member name. Dictionary.Add throws if two members produce the same text.
                var descriptionAttribute =
                    _timeFormat.GetType().GetField(_timeFormat.ToString()).
                      GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).
                      FirstOrDefault() as System.ComponentModel.DescriptionAttribute;

                string itemName = descriptionAttribute != null ? descriptionAttribute.Description : _timeFormat.ToString();
                int timeFormatEnumValue = (int)_timeFormat;
                TimeFormats.Add(itemName, ((TimeFormatType)_timeFormat).ToString());

            }

            // Time zones are built the same way from TimeFormatInfo.TimeZoneType.
            Array timeZones = Enum.GetValues(typeof(TimeFormatInfo.TimeZoneType));
            foreach (var _timeZone in timeZones)
            {

                var descriptionAttribute =
                    _timeZone.GetType().GetField(_timeZone.ToString()).
                      GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).
                      FirstOrDefault() as System.ComponentModel.DescriptionAttribute;

                string itemName = descriptionAttribute != null ? descriptionAttribute.Description : _timeZone.ToString();
                int timeFormatEnumValue = (int)_timeZone;
                 
                TimeZones.Add(itemName, ((TimeFormatInfo.TimeZoneType)_timeZone).ToString());
            }

        }


        public void Ok()
        {
            // IsOkEnabled is raised and checked again, so the command does nothing while the
            // fields are invalid.
            NotifyOfPropertyChange(() => IsOkEnabled);
            if (!IsOkEnabled)
                return;
                

            
            // Stays "UTC" for any zone value not listed below. Shanghai is stored as the zone
            // name "Shanghai".
            string timeZone = "UTC";
            switch (Model.TimeZone)
            {
                case TimeFormatInfo.TimeZoneType.UTC:
                    timeZone = "UTC";
                    break;
                case TimeFormatInfo.TimeZoneType.Shanghai:
                    timeZone = "Shanghai";
                    break;
                default:
                    break;
            }
            
            // For a new entry, any existing entry with the same name, compared case-sensitively,
            // blocks the insert and leaves the dialog open after the message.
            if (TimeId == Guid.Empty)
            {
                // 判断是名称是否重复
                var tmpTimeFormat = (from x in TimeFormatsData where x.Name == Model.Name
                                 select x).FirstOrDefault();
                if (tmpTimeFormat != null)
                {
                    string str = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(string.Format(StringParser.Parse("${res:iotmqtt.Mqtt.Duplicate.time.name}"), Model.Name), str);
                    return;
                }

                // The row is inserted with Model.Id as text and with the mapped zone name rather
                // than the enum value.
                IotMqttDAL.AddMqttTimeFormatInfo(Model.Id.ToString(),
                Model.Name,
                Model.TimeFormat,
                timeZone,
                Model.Describe,
                Model.IsSystem
                );
            }
            else
            {
                // 判断是名称是否重复
                var tmpTimeFormat = (from x in TimeFormatsData
                                     where x.Name == Model.Name && x.Id != Model.Id
                                     select x).FirstOrDefault();
                // When editing, the entry's own Id is excluded, so saving it with an unchanged
                // name is not reported as a duplicate.
                if (tmpTimeFormat != null)
                {
                    string str = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(string.Format(StringParser.Parse("${res:iotmqtt.Mqtt.Duplicate.time.name}"), Model.Name), str);
                    return;
                }

                // The update is keyed by Model.TimeId, not by the TimeId passed to the
                // constructor.
                IotMqttDAL.UpdMqttTimeFormatInfo(Model.TimeId,
                Model.Name,
                Model.TimeFormat,
                timeZone,
                Model.Describe,
                Model.IsSystem);
            }

            // Reached only when the DAL call returns. Closing with true tells the caller the entry
            // was saved.
            TryClose(true);
            return;
        }

        /// <summary>
        /// Closes with false and writes nothing. Edits already made to Model are not undone here.
        /// </summary>
        public void Cance()
        {
            TryClose(false);
        }

        public void TimeFormatPreview()
        {

            try
            {
                
                DateTime currDateTime = DateTime.Now;
                // Milliseconds since the Unix epoch come from UtcNow, while every date and time
                // token below uses local DateTime.Now. The cast drops fractional milliseconds.
                TimeSpan ts = DateTimeOffset.UtcNow - new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);
                long unixs = (long)ts.TotalMilliseconds;

               
                // The Unix tokens are replaced first because single letters such as s, m and t
                // occur inside their names and would otherwise break them. For example, 1500 ms
                // gives 1500 for the -m- tokens, 1.5 for the -s- tokens and 1500.0 for
                // unix-float-m-utc.
                string tmpStr = Model.TimeFormat;
                // 替换unix时间戳毫秒类
                tmpStr = tmpStr.Replace("unix-long-m-utc", Convert.ToDecimal(unixs).ToString());

                // 替换unix时间戳分类
                tmpStr = tmpStr.Replace("unix-long-s-utc", (Convert.ToDecimal(unixs) / Convert.ToDecimal(1000)).ToString());

                // 替换unix时间戳字符串毫秒类
                tmpStr = tmpStr.Replace("unix-string-m-utc", unixs.ToString());

                // 替换unix时间戳字符串分类
                tmpStr = tmpStr.Replace("unix-string-s-utc", (Convert.ToDecimal(unixs) / Convert.ToDecimal(1000)).ToString());

                // 替换unix时间戳浮点类
                tmpStr = tmpStr.Replace("unix-float-m-utc", unixs.ToString()+".0");

                // 替换标准年份格式
                tmpStr = tmpStr.Replace("yyyy", currDateTime.ToString("yyyy"));

                // 替换标准年份格式
                tmpStr = tmpStr.Replace("yyy", currDateTime.ToString("yyy"));

                // 替换标准年份格式
                tmpStr = tmpStr.Replace("yy", currDateTime.ToString("yy"));

                // 替换标准年份格式
                tmpStr = tmpStr.Replace("y", currDateTime.ToString("yy"));

                // 替换标准月份格式
                tmpStr = tmpStr.Replace("MM", currDateTime.ToString("MM"));

                // 替换标准月份格式
                tmpStr = tmpStr.Replace("M", currDateTime.ToString("MM"));


                // Day tokens follow the same order as the year and month ones: the longer form is
                // replaced first, and a single d also yields two digits.
                tmpStr = tmpStr.Replace("dd", currDateTime.ToString("dd"));

                tmpStr = tmpStr.Replace("d", currDateTime.ToString("dd"));

                // 替换以24小时为准标准小时格式
                tmpStr = tmpStr.Replace("HH", currDateTime.ToString("HH"));

                // 替换小时格式
                tmpStr = tmpStr.Replace("hh", currDateTime.ToString("HH"));

                // 替换小时格式
                tmpStr = tmpStr.Replace("h", currDateTime.ToString("HH"));

                // 替换标准分钟格式
                tmpStr = tmpStr.Replace("mm", currDateTime.ToString("mm"));

                tmpStr = tmpStr.Replace("m", currDateTime.ToString("mm"));

                // 替换标准秒格式
                tmpStr = tmpStr.Replace("ss", currDateTime.ToString("ss"));


                // A single s yields two-digit seconds, as a single m, h or d does above.
                tmpStr = tmpStr.Replace("s", currDateTime.ToString("ss"));

                // 替换毫秒格式(3位)
                tmpStr = tmpStr.Replace("ttt", currDateTime.ToString("fff"));
                // 替换毫秒格式(2位)
                tmpStr = tmpStr.Replace("tt", currDateTime.ToString("ff"));
                // 替换毫秒格式(1位)
                tmpStr = tmpStr.Replace("t", currDateTime.ToString("f"));


                // The result is only shown in a message box; Model.TimeFormat is not changed.
                string str = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(tmpStr, str);
            }
            catch (Exception)
            {
                // Any exception, such as a null TimeFormat reaching Replace, ends the preview
                // silently with no message.
                return;
            }

        }
    }
}
