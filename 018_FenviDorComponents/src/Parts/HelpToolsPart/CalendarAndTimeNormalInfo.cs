/*
 * Holds the editable settings of a calendar-and-time display element as CSLA managed properties
 * and maps them to and from a CalendarAndTimeNormalInfoDto. Instances come only from
 * CreateAsChild, which fills defaults in Child_Create, or from FetchAsChild, which copies a DTO in
 * Child_Fetch. Save writes the state back into a DTO that the caller supplies. Business rules flag
 * three cases: none of ShowDate, ShowWeek and ShowTime is set, TimeZoneId is not a system time
 * zone, or the register abbreviation is empty while the time source is AddressTime.
 * Property-change hooks, child-change hooks and project reference events rerun these rules so
 * their results follow the values they depend on.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 日历与时间基本信息
    /// </summary>
    [Serializable]
    
    public class CalendarAndTimeNormalInfo : XmlModelBase<CalendarAndTimeNormalInfo>, ICalendarAndTimeNormalModel
    {

        #region 属性声明

        /// <summary>
        /// Each property is backed by a static PropertyInfo registered with CSLA, and its accessors
        /// go through GetProperty and SetProperty. A set therefore raises property-changed
        /// notification and runs the rules attached to that PropertyInfo, except inside a
        /// BypassPropertyChecks block.
        /// </summary>
        public static readonly PropertyInfo<CalenderClocksType> CalenderClocksTypeProperty = RegisterProperty<CalenderClocksType>(c => c.CalenderClocksType);
        /// <summary>
        /// 日历指针类型
        /// </summary>
        public CalenderClocksType CalenderClocksType
        {
            get { return GetProperty(CalenderClocksTypeProperty); }
            set { SetProperty(CalenderClocksTypeProperty, value); }
        }



        public static readonly PropertyInfo<bool> AllowSetProperty = RegisterProperty<bool>(c => c.AllowSet);
        /// <summary>
        /// 允许用户设置
        /// </summary>
        public bool AllowSet
        {
            get { return GetProperty(AllowSetProperty); }
            set { SetProperty(AllowSetProperty, value); }
        }



        /// <summary>
        /// Registered for ShowDate even though the field is named ShowDataProperty. The dependency
        /// rules, the at-least-one-display rule and DateAndTimeCheckRule all refer to ShowDate
        /// through this field.
        /// </summary>
        public static readonly PropertyInfo<bool> ShowDataProperty = RegisterProperty<bool>(c => c.ShowDate);
        /// <summary>
        /// 显示日期
        /// </summary>
        public bool ShowDate
        {
            get { return GetProperty(ShowDataProperty); }
            set { SetProperty(ShowDataProperty, value); }
        }



        public static readonly PropertyInfo<CalenderDateType> CalenderDataTypeProperty = RegisterProperty<CalenderDateType>(c => c.CalenderDateType);
        /// <summary>
        /// 日期类型
        /// </summary>
        public CalenderDateType CalenderDateType
        {
            get { return GetProperty(CalenderDataTypeProperty); }
            set { SetProperty(CalenderDataTypeProperty, value); }
        }



        public static readonly PropertyInfo<DateSeparator> DateSeparatorProperty = RegisterProperty<DateSeparator>(c => c.DateSeparator);
        /// <summary>
        /// 日期分隔符
        /// </summary>
        public DateSeparator DateSeparator
        {
            get { return GetProperty(DateSeparatorProperty); }
            set { SetProperty(DateSeparatorProperty, value); }
        }


        public static readonly PropertyInfo<bool> ShowFourYearProperty = RegisterProperty<bool>(c => c.ShowFourYear);
        /// <summary>
        /// 显示完整年份
        /// </summary>
        public bool ShowFourYear
        {
            get { return GetProperty(ShowFourYearProperty); }
            set { SetProperty(ShowFourYearProperty, value); }
        }



        public static readonly PropertyInfo<bool> MonthDayProperty = RegisterProperty<bool>(c => c.MonthDay);
        /// <summary>
        /// 显示月份和日期
        /// </summary>
        public bool MonthDay
        {
            get { return GetProperty(MonthDayProperty); }
            set { SetProperty(MonthDayProperty, value); }
        }



        public static readonly PropertyInfo<bool> ShowWeekProperty = RegisterProperty<bool>(c => c.ShowWeek);
        /// <summary>
        /// 显示星期
        /// </summary>
        public bool ShowWeek
        {
            get { return GetProperty(ShowWeekProperty); }
            set { SetProperty(ShowWeekProperty, value); }
        }

        public static readonly PropertyInfo<bool> ShowTimeProperty = RegisterProperty<bool>(c => c.ShowTime);
        /// <summary>
        /// 显示时间
        /// </summary>
        public bool ShowTime
        {
            get { return GetProperty(ShowTimeProperty); }
            set { SetProperty(ShowTimeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsTweenthProperty = RegisterProperty<bool>(c => c.IsTweenth);
        /// <summary>
        /// 是否有中圈
        /// </summary>
        public bool IsTweenth
        {
            get { return GetProperty(IsTweenthProperty); }
            set { SetProperty(IsTweenthProperty, value); }
        }

        public static readonly PropertyInfo<string> EffactTextProperty = RegisterProperty<string>(c => c.EffactText);
        /// <summary>
        /// 特效文本
        /// </summary>
        public string EffactText
        {
            get { return GetProperty(EffactTextProperty); }
            set { SetProperty(EffactTextProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so the font object is managed as a child of this
        /// object. Child_Create always assigns it. Child_Fetch assigns it only when the DTO carries
        /// a font.
        /// </summary>
        public static readonly PropertyInfo<FontInfo> NumericCharFontProperty = RegisterProperty<FontInfo>(c => c.NumericCharFont, RelationshipTypes.Child);
        /// <summary>
        /// 文本字体
        /// </summary>
        public FontInfo NumericCharFont
        {
            get { return GetProperty(NumericCharFontProperty); }
            set { SetProperty(NumericCharFontProperty, value); }
        }

        public static readonly PropertyInfo<string> CenterColorProperty = RegisterProperty<string>(c => c.CenterColor);
        /// <summary>
        /// 颜色
        /// </summary>
        public string CenterColor
        {
            get { return GetProperty(CenterColorProperty); }
            set { SetProperty(CenterColorProperty, value); }
        }

        public static readonly PropertyInfo<int> CenterRadiusProperty = RegisterProperty<int>(c => c.CenterRadius);
        /// <summary>
        /// 半径
        /// </summary>
        public int CenterRadius
        {
            get { return GetProperty(CenterRadiusProperty); }
            set { SetProperty(CenterRadiusProperty, value); }
        }

        public static readonly PropertyInfo<string> HourPinColorProperty = RegisterProperty<string>(c => c.HourPinColor);
        /// <summary>
        /// 时针颜色
        /// </summary>
        public string HourPinColor
        {
            get { return GetProperty(HourPinColorProperty); }
            set { SetProperty(HourPinColorProperty, value); }
        }

        public static readonly PropertyInfo<int> HourPinLengthProperty = RegisterProperty<int>(c => c.HourPinLength);
        /// <summary>
        /// 时针长度
        /// </summary>
        public int HourPinLength
        {
            get { return GetProperty(HourPinLengthProperty); }
            set { SetProperty(HourPinLengthProperty, value); }
        }

        public static readonly PropertyInfo<int> HourPinWidthProperty = RegisterProperty<int>(c => c.HourPinWidth);
        /// <summary>
        /// 时针宽度
        /// </summary>
        public int HourPinWidth
        {
            get { return GetProperty(HourPinWidthProperty); }
            set { SetProperty(HourPinWidthProperty, value); }
        }

        public static readonly PropertyInfo<string> MinutePinColorProperty = RegisterProperty<string>(c => c.MinutePinColor);
        /// <summary>
        /// 分针颜色
        /// </summary>
        public string MinutePinColor
        {
            get { return GetProperty(MinutePinColorProperty); }
            set { SetProperty(MinutePinColorProperty, value); }
        }

        public static readonly PropertyInfo<int> MinutePinLengthProperty = RegisterProperty<int>(c => c.MinutePinLength);
        /// <summary>
        /// 分针长度
        /// </summary>
        public int MinutePinLength
        {
            get { return GetProperty(MinutePinLengthProperty); }
            set { SetProperty(MinutePinLengthProperty, value); }
        }

        public static readonly PropertyInfo<int> MinutePinWidthProperty = RegisterProperty<int>(c => c.MinutePinWidth);
        /// <summary>
        /// 分针宽度
        /// </summary>
        public int MinutePinWidth
        {
            get { return GetProperty(MinutePinWidthProperty); }
            set { SetProperty(MinutePinWidthProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseSecondPinProperty = RegisterProperty<bool>(c => c.UseSecondPin);
        /// <summary>
        /// 是否显示秒针
        /// </summary>
        public bool UseSecondPin
        {
            get { return GetProperty(UseSecondPinProperty); }
            set { SetProperty(UseSecondPinProperty, value); }
        }

        public static readonly PropertyInfo<string> SecondPinColorProperty = RegisterProperty<string>(c => c.SecondPinColor);
        /// <summary>
        /// 秒针颜色
        /// </summary>
        public string SecondPinColor
        {
            get { return GetProperty(SecondPinColorProperty); }
            set { SetProperty(SecondPinColorProperty, value); }
        }

        public static readonly PropertyInfo<int> SecondPinLengthProperty = RegisterProperty<int>(c => c.SecondPinLength);
        /// <summary>
        /// 秒针长度
        /// </summary>
        public int SecondPinLength
        {
            get { return GetProperty(SecondPinLengthProperty); }
            set { SetProperty(SecondPinLengthProperty, value); }
        }

        public static readonly PropertyInfo<int> SecondPinWidthProperty = RegisterProperty<int>(c => c.SecondPinWidth);
        /// <summary>
        /// 秒针宽度
        /// </summary>
        public int SecondPinWidth
        {
            get { return GetProperty(SecondPinWidthProperty); }
            set { SetProperty(SecondPinWidthProperty, value); }
        }

        public static readonly PropertyInfo<int> FocusOrderProperty = RegisterProperty<int>(c => c.FocusOrder);
        /// <summary>
        /// 焦点顺序
        /// </summary>
        public int FocusOrder
        {
            get { return GetProperty(FocusOrderProperty); }
            set { SetProperty(FocusOrderProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsFocusProperty = RegisterProperty<bool>(c => c.IsFocus);
        /// <summary>
        /// 是否有焦点
        /// </summary>
        public bool IsFocus
        {
            get { return GetProperty(IsFocusProperty); }
            set { SetProperty(IsFocusProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsFocusVisibleProperty = RegisterProperty<bool>(c => c.IsFocusVisible);
        /// <summary>
        /// 焦点是否可见
        /// </summary>
        public bool IsFocusVisible
        {
            get { return GetProperty(IsFocusVisibleProperty); }
            set { SetProperty(IsFocusVisibleProperty, value); }
        }

        public static readonly PropertyInfo<CalenderTimeType> CalenderTimeTypeProperty = RegisterProperty<CalenderTimeType>(c => c.CalenderTimeType);
        /// <summary>
        /// 时间类型
        /// </summary>
        public CalenderTimeType CalenderTimeType
        {
            get { return GetProperty(CalenderTimeTypeProperty); }
            set { SetProperty(CalenderTimeTypeProperty, value); }
        }

        /// <summary>
        /// The setter is private, so Position is replaced only by Child_Create and Child_Fetch.
        /// Callers can still change the fields of the GraphicsPosition object it holds.
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty = RegisterProperty<GraphicsPosition>(c => c.Position);
        /// <summary>
        /// 位置信息
        /// </summary>
        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        public static readonly PropertyInfo<int> NeedleStyleProperty = RegisterProperty<int>(c => c.NeedleStyle);
        /// <summary>
        /// 指针样式
        /// </summary>
        public int NeedleStyle
        {
            get { return GetProperty(NeedleStyleProperty); }
            set { SetProperty(NeedleStyleProperty, value); }
        }

        /// <summary>
        /// The value is checked against TimeZoneInfo.GetSystemTimeZones() by the rule in
        /// AddBusinessRules, not when it is set. A bad id therefore shows up as a broken rule
        /// rather than as an exception.
        /// </summary>
        public static readonly PropertyInfo<string> TimeZoneIdProperty = RegisterProperty<string>(c => c.TimeZoneId, RelationshipTypes.Child);
        /// <summary>
        /// 时间区域
        /// </summary>
        public string TimeZoneId
        {
            get { return GetProperty(TimeZoneIdProperty); }
            set { SetProperty(TimeZoneIdProperty, value); }
        }

        /// <summary>
        /// Decides whether the TimeSourceRegisterAddress rule applies. OnPropertyChanged rechecks
        /// that rule whenever this value changes.
        /// </summary>
        public static readonly PropertyInfo<CalenderTimeSourceType> CalenderTimeSourceSelectProperty = RegisterProperty<CalenderTimeSourceType>(c => c.CalenderTimeSourceSelect);
        /// <summary>
        /// 时间信号源
        /// </summary>
        public CalenderTimeSourceType CalenderTimeSourceSelect
        {
            get { return GetProperty(CalenderTimeSourceSelectProperty); }
            set { SetProperty(CalenderTimeSourceSelectProperty, value); }
        }

        /// <summary>
        /// Child_Create and Child_Fetch always give this a non-null AddressInfo forced to a Word
        /// address with UInt16 data type. OnChildChanged watches its Abbreviation.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TimeSourceRegisterAddressProperty = RegisterProperty<AddressInfo>(c => c.TimeSourceRegisterAddress);
        /// <summary>
        /// 时间源寄存器地址
        /// </summary>
        public AddressInfo TimeSourceRegisterAddress
        {
            get { return GetProperty(TimeSourceRegisterAddressProperty); }
            set { SetProperty(TimeSourceRegisterAddressProperty, value); }
        }

        #endregion

        #region 业务规则

        /// <summary>
        /// CSLA calls this once per type to attach rules to PropertyInfo fields. The rules then run
        /// whenever their property is set or checked explicitly.
        /// </summary>
        protected override void AddBusinessRules()
        {
            //地址校验
            AddAddressValidation();
            // The three Dependency rules make a change to any one of ShowDate, ShowWeek or
            // ShowTime also recheck the other two. Without them, the at-least-one error would stay
            // on a property the user did not touch.
            BusinessRules.AddRule(new Dependency(ShowDataProperty, ShowWeekProperty, ShowTimeProperty));
            BusinessRules.AddRule(new Dependency(ShowWeekProperty, ShowDataProperty, ShowTimeProperty));
            BusinessRules.AddRule(new Dependency(ShowTimeProperty, ShowDataProperty, ShowWeekProperty));

            // The rule fails when no system time zone has an id equal to TimeZoneId. A null
            // TimeZoneId matches nothing, so it fails too. The zone list is read from the
            // operating system each time the rule runs.
            var timeZoneRule = new Lambda(TimeZoneIdProperty, t =>
            {
                var info = (CalendarAndTimeNormalInfo)t.Target;
                if (TimeZoneInfo.GetSystemTimeZones().All(timeZone => timeZone.Id != info.TimeZoneId))
                {
                    t.AddErrorResult(CalendarAndTimeNormalChecker.TimeZoneNotExsit);    
                }
            });
            BusinessRules.AddRule(timeZoneRule);
            // The same check is attached to each of the three display flags so the error shows on
            // whichever one is inspected. Example: ShowDate=false, ShowWeek=false, ShowTime=true
            // passes. Clearing ShowTime breaks the rule on ShowTime, and through the dependencies
            // it also breaks on ShowDate and ShowWeek. Setting ShowWeek=true then clears all
            // three.
            var dateloadRule = new Lambda(ShowDataProperty, t =>
            {
                // The cast uses as, and the rule assumes the target is always this type.
                var info = t.Target as CalendarAndTimeNormalInfo;
                if (!info.ShowDate && !info.ShowWeek && !info.ShowTime)
                {
                    // The message text is resolved through the resource parser at the moment the
                    // rule breaks.
                    t.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_Calendar_Time_SelectTime}"));
                }
            });
            BusinessRules.AddRule(dateloadRule);
            var weekloadRule = new Lambda(ShowWeekProperty, t =>
            {
                var info = t.Target as CalendarAndTimeNormalInfo;
                if (!info.ShowDate && !info.ShowWeek && !info.ShowTime)
                {
                    t.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_Calendar_Time_SelectTime}"));
                }
            });
            BusinessRules.AddRule(weekloadRule);
            var timeloadRule = new Lambda(ShowTimeProperty, t =>
            {
                var info = t.Target as CalendarAndTimeNormalInfo;
                if (!info.ShowDate && !info.ShowWeek && !info.ShowTime)
                {
                    t.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse("${res:HMI_Calendar_Time_SelectTime}"));
                }
            });
            BusinessRules.AddRule(timeloadRule);
        }

        /// <summary>
        /// 时间日期显示校验
        /// </summary>
        public void DateAndTimeCheckRule()
        {
            BusinessRules.CheckRules(ShowDataProperty);
        }
        /// <summary>
        /// Attaches the rule on TimeSourceRegisterAddress that requires an abbreviation only when
        /// the time comes from a register.
        /// </summary>
        private void AddAddressValidation()
        {
            var addressvalidation = new Lambda(TimeSourceRegisterAddressProperty, t =>
            {

                CalendarAndTimeNormalInfo Temp = t.Target as CalendarAndTimeNormalInfo;
                // With SystemTime, or with a null address, the rule adds nothing. An abbreviation
                // left empty from a previous AddressTime setup is therefore not reported until the
                // source is switched back.
                if (Temp.CalenderTimeSourceSelect == CalenderTimeSourceType.AddressTime && Temp.TimeSourceRegisterAddress != null)
                {
                    // A null or empty Abbreviation counts as missing. Any non-empty text passes,
                    // because this rule does not check the address format.
                    if (string.IsNullOrEmpty(Temp.TimeSourceRegisterAddress.Abbreviation))
                    {
                        t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.AddressNotNull}"));
                    }
                }

            });

            BusinessRules.AddRule(addressvalidation);
        }
        #endregion


        /// <summary>
        /// Reruns the time-zone rule when the object becomes referenced by a project context, after
        /// the base class has handled the reference. The rule's result is refreshed at that point,
        /// not only when TimeZoneId is set.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(TimeZoneIdProperty);
        }

        /// <summary>
        /// Reruns the time-zone rule after the reference is removed, so the broken-rule state is
        /// recomputed in the unreferenced state as well.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            BusinessRules.CheckRules(TimeZoneIdProperty);
        }

        /// <summary>
        /// Public wrapper that exposes the protected base method to callers outside the class. It
        /// reruns the rules of one property and raises its change notification.
        /// </summary>
        public void CheckRulesAndNotifyChanged(IPropertyInfo property)
        {
            base.CheckRulesAndNotifyChanged(property);
        }

        /// <summary>
        /// The base call raises the notification first. A change of CalenderTimeSourceSelect then
        /// rechecks the address rule, because the rule's outcome depends on the source type.
        /// Example: switching from SystemTime to AddressTime with an empty abbreviation makes the
        /// error appear at once on TimeSourceRegisterAddress.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (CalenderTimeSourceSelectProperty.Name == propertyName)
            {
                CheckRulesAndNotifyChanged(TimeSourceRegisterAddressProperty);
            }
        }

        /// <summary>
        /// A change inside the address child does not set TimeSourceRegisterAddress itself, so its
        /// rule would not run on its own. Only an Abbreviation change on the same AddressInfo
        /// instance triggers the recheck. The recheck runs before the base handling passes the
        /// child change on.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Reference equality: a change from any other child, such as Position or
            // NumericCharFont, is ignored here.
            if (TimeSourceRegisterAddress == e.ChildObject && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                CheckRulesAndNotifyChanged(TimeSourceRegisterAddressProperty);
            }
            base.OnChildChanged(e);
        }
        #region 工厂方法
        /// <summary>
        /// The private constructor forces creation through CreateAsChild or FetchAsChild, so the
        /// object always passes through Child_Create or Child_Fetch.
        /// </summary>
        private CalendarAndTimeNormalInfo() { }
        /// <summary>
        /// Creates a new child object through the data portal, which calls Child_Create to fill the
        /// defaults.
        /// </summary>
        public static CalendarAndTimeNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<CalendarAndTimeNormalInfo>();
        }
        protected override void Child_Create()
        {
            // BypassPropertyChecks suppresses rule checks and change notifications while the
            // defaults are written, so partial states such as all display flags false do not
            // produce transient errors.
            using (BypassPropertyChecks)
            {
                CalenderClocksType = CalenderClocksType.NumberCalender;
                NumericCharFont = FontInfo.CreateAsChild();
                NumericCharFont.Alignment = FontAlignment.Left;
                // The preview text is the current local time as a long time string, so its format
                // follows the current culture.
                EffactText = DateTime.Now.ToLongTimeString();
                // Defaults to the machine's local zone id, which comes from the system zone list
                // and so passes the time-zone rule where it runs.
                TimeZoneId = TimeZoneInfo.Local.Id;
                // ShowTime is the only display flag set, which keeps the at-least-one-display rule
                // satisfied for a new object.
                ShowTime = true;
                ShowFourYear = true;
                Position = GraphicsPosition.CreateAsChild();
                // A new element starts as a 100 by 30 box that is not locked.
                Position.Height = 30;
                Position.Width = 100;
                Position.IsLocked = false;
                CenterColor = "Red";
                HourPinColor = "Red";
                MinutePinColor = "Red";
                SecondPinColor = "Red";
                CenterRadius = 8;
                HourPinLength = 8;
                MinutePinLength = 8;
                SecondPinLength = 8;
                HourPinWidth = 4;
                MinutePinWidth = 4;
                SecondPinWidth = 4;
                // SystemTime as the default source means the register abbreviation rule does not
                // apply to a new object.
                CalenderTimeSourceSelect = CalenderTimeSourceType.SystemTime;
                // The address exists even while unused, fixed to a Word address holding a UInt16
                // with its data type hidden, so switching to AddressTime only needs an
                // abbreviation.
                TimeSourceRegisterAddress = AddressInfo.CreateAsChild();
                TimeSourceRegisterAddress.AddressType = AddressType.Word;
                TimeSourceRegisterAddress.DataType = FenviDor.Hmi.DataType.UInt16;
                TimeSourceRegisterAddress.DataTypeIsVisible = false;
            }
            // The base Child_Create runs after the defaults are in place and outside the bypass
            // block.
            base.Child_Create();
        }

        /// <summary>
        /// Builds an object from a stored DTO. The data portal passes the DTO to Child_Fetch.
        /// </summary>
        public static CalendarAndTimeNormalInfo FetchAsChild(CalendarAndTimeNormalInfoDto calendarAndTimeNormalInfoDto)
        {
            return DataPortal.FetchChild<CalendarAndTimeNormalInfo>(calendarAndTimeNormalInfoDto);
        }
        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(CalendarAndTimeNormalInfoDto calendarAndTimeNormalInfoDto)
        {
            // A null DTO is rejected, because every field below is read from it.
            if (calendarAndTimeNormalInfoDto == null)
            { throw new ArgumentNullException("calendarAndTimeNormalInfoDto"); }
            // Values are loaded with rule checks and notifications suppressed, so broken rules are
            // not reported by the load itself. DateAndTimeCheckRule or the reference hooks can
            // rerun them.
            using (BypassPropertyChecks)
            {
                
                // Enum values are converted from their DTO forms through the extension FromDto and
                // FromDTO methods rather than cast.
                CalenderClocksType = CalenderClocksTypeExtension.FromDto(calendarAndTimeNormalInfoDto.CalenderClocksType);
                TimeZoneId = calendarAndTimeNormalInfoDto.TimeZoneId;
                AllowSet = calendarAndTimeNormalInfoDto.AllowSet;
                // The DTO field ShowData maps to ShowDate, and MouthDay further down maps to
                // MonthDay.
                ShowDate = calendarAndTimeNormalInfoDto.ShowData;
                CalenderDateType = CalenderDateTypeExtension.FromDto(calendarAndTimeNormalInfoDto.CalenderDataType);
                DateSeparator = DateSeparatorExtension.FromDTO(calendarAndTimeNormalInfoDto.DataSeparator);
                ShowFourYear = calendarAndTimeNormalInfoDto.ShowFourYear;
                MonthDay = calendarAndTimeNormalInfoDto.MouthDay;
                ShowWeek = calendarAndTimeNormalInfoDto.ShowWeek;
                ShowTime = calendarAndTimeNormalInfoDto.ShowTime;
                IsTweenth = calendarAndTimeNormalInfoDto.IsTweenth;
                EffactText = calendarAndTimeNormalInfoDto.EffactText;
                // When the DTO has no font, NumericCharFont is not assigned here.
                if (calendarAndTimeNormalInfoDto.NumericCharFont != null)
                {
                    NumericCharFont = FontInfo.FetchAsChild(calendarAndTimeNormalInfoDto.NumericCharFont);
                }
                CenterColor = calendarAndTimeNormalInfoDto.CenterColor;
                CenterRadius = calendarAndTimeNormalInfoDto.CenterRadius;
                HourPinColor = calendarAndTimeNormalInfoDto.HourPinColor;
                HourPinLength = calendarAndTimeNormalInfoDto.HourPinLength;
                HourPinWidth = calendarAndTimeNormalInfoDto.HourPinWidth;
                MinutePinColor = calendarAndTimeNormalInfoDto.MinutePinColor;
                MinutePinLength = calendarAndTimeNormalInfoDto.MinutePinLength;
                MinutePinWidth = calendarAndTimeNormalInfoDto.MinutePinWidth;
                UseSecondPin = calendarAndTimeNormalInfoDto.UseSecondPin;
                SecondPinColor = calendarAndTimeNormalInfoDto.SecondPinColor;
                SecondPinLength = calendarAndTimeNormalInfoDto.SecondPinLength;
                SecondPinWidth = calendarAndTimeNormalInfoDto.SecondPinWidth;
                FocusOrder = calendarAndTimeNormalInfoDto.FocusOrder;
                IsFocus = calendarAndTimeNormalInfoDto.IsFocus;
                IsFocusVisible = calendarAndTimeNormalInfoDto.IsFocusVisible;
                CalenderTimeType = CalenderTimeTypeExtension.FromDto(calendarAndTimeNormalInfoDto.CalenderTimeType);
                // Likewise, a DTO without Position leaves the Position property unassigned.
                if (calendarAndTimeNormalInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(calendarAndTimeNormalInfoDto.Position);
                }
                NeedleStyle = calendarAndTimeNormalInfoDto.NeedleStyle;
                CalenderTimeSourceSelect = CalenderTimeSourceTypeExtension.FromDto(calendarAndTimeNormalInfoDto.CalenderTimeSourceSelect);
                // Whatever a stored address says, AddressType, DataType and DataTypeIsVisible are
                // reset to Word, UInt16 and hidden. When the DTO has no address, a fresh one is
                // created with the same settings, so TimeSourceRegisterAddress is never null after
                // a fetch.
                if (calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress != null)
                {
                    TimeSourceRegisterAddress = AddressInfo.FetchAsChild(calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress);
                    TimeSourceRegisterAddress.AddressType = AddressType.Word;
                    TimeSourceRegisterAddress.DataType = FenviDor.Hmi.DataType.UInt16;
                    TimeSourceRegisterAddress.DataTypeIsVisible = false;
                }
                else
                {
                    TimeSourceRegisterAddress = AddressInfo.CreateAsChild();
                    TimeSourceRegisterAddress.AddressType = AddressType.Word;
                    TimeSourceRegisterAddress.DataType = FenviDor.Hmi.DataType.UInt16;
                    TimeSourceRegisterAddress.DataTypeIsVisible = false;
                }
            }
        }

        /// <summary>
        /// Copies the state into a DTO supplied by the caller, field by field, with enums converted
        /// through ToDto. A null DTO is rejected. Fields are overwritten, not cleared, so the DTO
        /// can be reused across saves.
        /// </summary>
        public void Save(CalendarAndTimeNormalInfoDto calendarAndTimeNormalInfoDto)
        {
            if (calendarAndTimeNormalInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeNormalInfoDto");
            }
            calendarAndTimeNormalInfoDto.CalenderClocksType = CalenderClocksType.ToDto();
            calendarAndTimeNormalInfoDto.TimeZoneId = TimeZoneId;
            calendarAndTimeNormalInfoDto.AllowSet = AllowSet;
            // ShowDate is written to the DTO field ShowData, matching the mapping in Child_Fetch.
            calendarAndTimeNormalInfoDto.ShowData = ShowDate;
            calendarAndTimeNormalInfoDto.CalenderDataType = CalenderDateType.ToDto();
            calendarAndTimeNormalInfoDto.DataSeparator = DateSeparator.ToDto();
            calendarAndTimeNormalInfoDto.ShowFourYear = ShowFourYear;
            calendarAndTimeNormalInfoDto.MouthDay = MonthDay;
            calendarAndTimeNormalInfoDto.ShowWeek = ShowWeek;
            calendarAndTimeNormalInfoDto.ShowTime = ShowTime;
            calendarAndTimeNormalInfoDto.IsTweenth = IsTweenth;
            calendarAndTimeNormalInfoDto.EffactText = EffactText;
            // A nested DTO is created only when the target lacks one, and the existing instance is
            // reused otherwise. When NumericCharFont is null, the DTO's font entry is left as it
            // was.
            if (NumericCharFont != null)
            {
                if (calendarAndTimeNormalInfoDto.NumericCharFont == null)
                {
                    calendarAndTimeNormalInfoDto.NumericCharFont = new FontInfoDto();
                }
                NumericCharFont.Save(calendarAndTimeNormalInfoDto.NumericCharFont);
            }
            calendarAndTimeNormalInfoDto.CenterColor = CenterColor;
            calendarAndTimeNormalInfoDto.CenterRadius = CenterRadius;
            calendarAndTimeNormalInfoDto.HourPinColor = HourPinColor;
            calendarAndTimeNormalInfoDto.HourPinLength = HourPinLength;
            calendarAndTimeNormalInfoDto.HourPinWidth = HourPinWidth;
            calendarAndTimeNormalInfoDto.MinutePinColor = MinutePinColor;
            calendarAndTimeNormalInfoDto.MinutePinLength = MinutePinLength;
            calendarAndTimeNormalInfoDto.MinutePinWidth = MinutePinWidth;
            calendarAndTimeNormalInfoDto.UseSecondPin = UseSecondPin;
            calendarAndTimeNormalInfoDto.SecondPinColor = SecondPinColor;
            calendarAndTimeNormalInfoDto.SecondPinLength = SecondPinLength;
            calendarAndTimeNormalInfoDto.SecondPinWidth = SecondPinWidth;
            calendarAndTimeNormalInfoDto.FocusOrder = FocusOrder;
            calendarAndTimeNormalInfoDto.IsFocus = IsFocus;
            calendarAndTimeNormalInfoDto.IsFocusVisible = IsFocusVisible;
            calendarAndTimeNormalInfoDto.CalenderTimeType = CalenderTimeType.ToDto();
            // Position follows the same pattern: it is skipped when null, and an existing
            // GraphicsPositionDto is reused and overwritten by Position.Save.
            if (Position != null)
            {
                if (calendarAndTimeNormalInfoDto.Position == null)
                {
                    calendarAndTimeNormalInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(calendarAndTimeNormalInfoDto.Position);
            }
            calendarAndTimeNormalInfoDto.NeedleStyle = NeedleStyle;
            calendarAndTimeNormalInfoDto.CalenderTimeSourceSelect = CalenderTimeSourceSelect.ToDto();
            // A newly created address DTO is preset to Word, UInt16 and hidden data type before
            // the child writes its own values into it through Save.
            if (TimeSourceRegisterAddress != null)
            {
                if (calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress == null)
                {
                    calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress = new AddressInfoDto();
                    calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress.AddressType = AddressTypeDto.Word;
                    calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress.DataType = DataTypeDto.UInt16;
                    calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress.DataTypeIsVisible = false;
                }
                TimeSourceRegisterAddress.Save(calendarAndTimeNormalInfoDto.TimeSourceRegisterAddress);
            }
        }
        #endregion
    }
}
