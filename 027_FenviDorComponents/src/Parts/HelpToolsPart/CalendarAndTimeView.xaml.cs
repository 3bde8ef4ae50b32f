/*
 * Drives the general tab of a calendar-and-time part by building a .NET date/time format string
 * from the model's display options and writing the current time, formatted with it, into the
 * model's EffactText as a preview. Each change to one of the listed display options runs
 * InitClockDisplayInfo again, which rebuilds the shared _timeFormat buffer and refreshes
 * EffactText. CreateView reuses the last built format. It also exposes the option lists the view
 * binds to and opens a dialog for picking a needle style.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Torvoto.Core;
using FenviDor.Components.DataSource;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    public sealed class CalendarAndTimeNormalViewModel : ScreenBase<CalendarAndTimeNormalInfo>
    {
        #region Fields
        
        /////// 格式化时间的显示
        private readonly CultureInfo _cultureInfo = new CultureInfo("en-US");
        /// <summary>
        /// Shared format buffer: InitClockDisplayInfo clears and refills it, and CreateView only
        /// reads it.
        /// </summary>
        private readonly StringBuilder _timeFormat = new StringBuilder();

        private bool _isNumbericCalender = false;

        #endregion

        #region Constructors

        public CalendarAndTimeNormalViewModel(CalendarAndTimeNormalInfo info)
        {
            

            CalenderDateTypes = CalenderDateTypeCollection.Fetch();
            CalenderTimeTypes = CalenderTimeTypeCollection.Fetch();
            DateSeparators = DateSeparatorCollection.Fetch();
            CalenderTimeSources = CalenderTimeSourceCollection.Fetch();
            CalenderClocksTypes = TimeZoneInfo.GetSystemTimeZones();

            Model = info;
            // The register address is optional; when present its word count is set to six.
            if (Model.TimeSourceRegisterAddress != null)
            {
                Model.TimeSourceRegisterAddress.SetWordCount(6);
            }

            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.Common}");

            NeedleStyleCollection = new NeedleStyleCollection();
            NotifyOfPropertyChange(() => SelectedNeedleStyle);

            // The preview is built once before subscribing, so EffactText matches the options even
            // if no change event ever arrives.
            InitClockDisplayInfo();
            Model.PropertyChanged += Model_PropertyChanged;
        }

        #endregion

        #region AppViewModel 重载

        protected override object CreateView()
        {
            if (Model == null) return new CalendarAndTimeNormalView(); //不然显示报错
            // With neither date, week nor time shown the buffer holds only a space, so EffactText
            // is left unchanged.
            if (!string.IsNullOrWhiteSpace(_timeFormat.ToString()))
            {
                Model.EffactText = GetCurrentTime().ToString(_timeFormat.ToString(), _cultureInfo);
            }

            return new CalendarAndTimeNormalView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();


            Model.DateAndTimeCheckRule();
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            Model.PropertyChanged -= Model_PropertyChanged;
        }

        

        #endregion

        #region 显示、绑定数据

        public ReadOnlyCollection<TimeZoneInfo> CalenderClocksTypes { get; set; }
        public CalenderDateTypeCollection CalenderDateTypes { get; set; }
        public CalenderTimeTypeCollection CalenderTimeTypes { get; set; }
        public DateSeparatorCollection DateSeparators { get; set; }
        public NeedleStyleCollection NeedleStyleCollection { get; set; }
        public CalenderTimeSourceCollection CalenderTimeSources { get; set; }
        

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name conventionally means all properties changed, so it also
            // forces a rebuild; any other property is ignored.
            if (e.PropertyName == CalendarAndTimeNormalInfo.CalenderDataTypeProperty.Name ||
                e.PropertyName == CalendarAndTimeNormalInfo.CalenderTimeTypeProperty.Name ||
                e.PropertyName == CalendarAndTimeNormalInfo.DateSeparatorProperty.Name ||
                e.PropertyName == CalendarAndTimeNormalInfo.ShowDataProperty.Name ||
                e.PropertyName == CalendarAndTimeNormalInfo.IsTweenthProperty.Name ||
                e.PropertyName == CalendarAndTimeNormalInfo.MonthDayProperty.Name ||
                e.PropertyName == CalendarAndTimeNormalInfo.ShowWeekProperty.Name ||
                e.PropertyName == CalendarAndTimeNormalInfo.ShowTimeProperty.Name ||
                e.PropertyName == CalendarAndTimeNormalInfo.ShowFourYearProperty.Name ||
                e.PropertyName == CalendarAndTimeNormalInfo.TimeZoneIdProperty.Name ||
                e.PropertyName == string.Empty)
            {
                InitClockDisplayInfo();
            }
        }

        /// <summary>
        /// Example: ShowFourYear true, MonthDay false, IsTweenth false, Line separator, YYMMDD,
        /// ShowWeek and HHMMSS produce "yyyy-MM-dd ddd HH:mm:ss"; with IsTweenth set, the time part
        /// becomes "tt hh:mm:ss".
        /// </summary>
        public void InitClockDisplayInfo()
        {
            ////////年份
            string year = (Model.ShowFourYear) ? "yyyy" : "yy";
            //分割符：斜杠、横杠、小数点
            string dateSeparater = string.Empty;

            //月份和天
            string month = (Model.MonthDay) ? "M" : "MM";
            string day = (Model.MonthDay) ? "d" : "dd";
            //小时
            string hour = (Model.IsTweenth) ? "hh" : "HH";
            //AM和PM
            string addPm = (Model.IsTweenth) ? "tt " : "" ; //考虑到格式化string替换空字符串会产生不少开销
            _timeFormat.Clear();
            //分割符类型
            switch (Model.DateSeparator)
            {
                // Any other separator value leaves dateSeparater empty, so the date parts run
                // together, e.g. "yyyyMMdd".
                case DateSeparator.Slash:       //斜杠显示符
                    dateSeparater = "/";
                    break;
                case DateSeparator.Line:   //横杠显示符
                    dateSeparater = "-";
                    break;
                case DateSeparator.Dot:       //小数点显示符
                    dateSeparater = ".";
                    break;
            }

            if (Model.ShowDate) //年月日是否显示
            {
                switch (Model.CalenderDateType) //年月日格式化显示类型
                {
                    case CalenderDateType.YYMMDD:
                        // Placeholders are {0} year, {1} separator, {2} month, {3} day; the cases
                        // only reorder them, e.g. MMDDYY gives "MM-dd-yyyy".
                        _timeFormat.Append(string.Format("{0}{1}{2}{1}{3}", year, dateSeparater, month, day));
                        break;
                    case CalenderDateType.MMDDYY:
                        _timeFormat.Append(string.Format("{2}{1}{3}{1}{0}", year, dateSeparater, month, day));
                        break;
                    case CalenderDateType.DDMMYY:
                        _timeFormat.Append(string.Format("{3}{1}{2}{1}{0}", year, dateSeparater, month, day));
                        break;
                }
            }
            // This is always appended, so a space or the weekday separates date and time.
            _timeFormat.Append(Model.ShowWeek ? " ddd " : " "); //周
            if (Model.ShowTime) //时分秒是否显示
            {
                switch (Model.CalenderTimeType)  //时间格式化显示类型
                {
                    case CalenderTimeType.HHMMSS:
                        _timeFormat.Append(string.Format("{1}{0}:mm:ss", hour, addPm));
                        break;
                    case CalenderTimeType.HHMM:
                        _timeFormat.Append(string.Format("{1}{0}:mm", hour, addPm));
                        break;
                }
            }

            // Trim removes the stray spaces left when the date or week is hidden, e.g. " HH:mm"
            // becomes "HH:mm". The fixed en-US culture keeps the tt and ddd text the same on every
            // machine.
            Model.EffactText = GetCurrentTime().ToString(_timeFormat.ToString().Trim(' '), _cultureInfo);
        }


        #endregion

        #region 动态属性

        public bool IsNumbericCalender
        {
            get { return _isNumbericCalender; }
            set
            {
                _isNumbericCalender = value;
                NotifyOfPropertyChange(() => IsNumbericCalender);
            }
        }
        
        public NeedleStyleInfo SelectedNeedleStyle
        {
            get
            {
                // The getter resets an out-of-range index to 0 before indexing, so reading this
                // property can change the model.
                if (Model.NeedleStyle < 0 || Model.NeedleStyle >= NeedleStyleCollection.Count)
                {
                    Model.NeedleStyle = 0;
                }
                return NeedleStyleCollection[Model.NeedleStyle];
            }
        }

        ////时间表 -> 指针样式
        public void NeedleStyle()
        {
            // Opens the needle-style dialog on the same model. Only a confirmed (true) result
            // re-raises SelectedNeedleStyle.
            var windowManager = IoC.Get<IWindowManager>();
            var viewmodel = new NeedleStyleViewModel(Model);
            var result = windowManager.ShowDialog(viewmodel);
            if (result == true)
            {
                NotifyOfPropertyChange(() => SelectedNeedleStyle);
            }
        }

        #endregion

        #region Method
        //计算时间偏移量
        private DateTime GetCurrentTime()
        {
            // Starts from local machine time. When a zone is found for Model.TimeZoneId, the
            // current UTC time converted into that zone replaces it.
            var time = DateTime.Now;
            TimeZoneInfo localZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(Model.TimeZoneId);
            if (localZoneInfo != null)
            {
                time = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, localZoneInfo);
            }
            return time;
        }
        #endregion

    }
}
