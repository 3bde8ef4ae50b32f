/*
 * Holds the settings of a timer display tool as a CSLA child object: number parts for seconds,
 * minutes, hours and days, flags for which of those units are used, a word start address and a
 * font. New instances come from CreateAsChild, which builds default parts in Child_Create. Stored
 * instances come from FetchAsChild, which copies parts out of a transfer object in Child_Fetch,
 * and Save writes them back into one. After create, fetch or deserialization, Init listens to the
 * start address so that edits inside it rerun the rule requiring an abbreviation.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using ContinuousLinq;

using Csla;
using Csla.Core;

using ICSharpCode.Core;

using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 普通时间工具信息
    /// </summary>
    [Serializable]
    public class TimePieceNormalInfo : XmlModelBase<TimePieceNormalInfo>
    {
        /// <summary>
        /// The message is resolved from its resource key once, when the class is first used, and
        /// the rule below reuses that text for every instance.
        /// </summary>
        private static readonly string ADDRESS_IS_REQUIRED = StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}");
        #region Properties
        /// <summary>
        /// 秒数字信息
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> SecondProperty =
            RegisterProperty<NumberInfo>(c => c.Second, RelationshipTypes.Child);
        /// <summary>
        /// 秒数字信息
        /// </summary>
        public NumberInfo Second
        {
            get { return GetProperty(SecondProperty); }
            // The child parts have private setters, so only Child_Create and Child_Fetch replace
            // them. Callers change the contents of a part rather than swapping it.
            private set { SetProperty(SecondProperty, value); }
        }

        /// <summary>
        /// 使用分钟
        /// </summary>
        public static readonly PropertyInfo<bool> UseMinuteProperty =
            RegisterProperty<bool>(c => c.UseMinute);
        /// <summary>
        /// Within this class the flag is only set to true on create and copied to and from the
        /// transfer object. Nothing here links it to Minute.Enable.
        /// </summary>
        public bool UseMinute
        {
            get { return GetProperty(UseMinuteProperty); }
            set { SetProperty(UseMinuteProperty, value); }
        }

        /// <summary>
        /// 分钟数字信息
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> MinuteProperty =
            RegisterProperty<NumberInfo>(c => c.Minute, RelationshipTypes.Child);
        public NumberInfo Minute
        {
            get { return GetProperty(MinuteProperty); }
            private set { SetProperty(MinuteProperty, value); }
        }

        /// <summary>
        /// Child_Create never sets UseHour or UseDay, so new instances keep the default false for
        /// both. This matches Hour and Day being created with Enable false.
        /// </summary>
        public static readonly PropertyInfo<bool> UseHourProperty =
            RegisterProperty<bool>(c => c.UseHour);
        /// <summary>
        /// 使用小时
        /// </summary>
        public bool UseHour
        {
            get { return GetProperty(UseHourProperty); }
            set { SetProperty(UseHourProperty, value); }
        }
        /// <summary>
        /// 小时数字信息
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> HourProperty =
            RegisterProperty<NumberInfo>(c => c.Hour, RelationshipTypes.Child);
        public NumberInfo Hour
        {
            get { return GetProperty(HourProperty); }
            private set { SetProperty(HourProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseDayProperty =
            RegisterProperty<bool>(c => c.UseDay);
        /// <summary>
        /// 使用天
        /// </summary>
        public bool UseDay
        {
            get { return GetProperty(UseDayProperty); }
            set { SetProperty(UseDayProperty, value); }
        }
        /// <summary>
        /// 天数字信息
        /// </summary>
        public static readonly PropertyInfo<NumberInfo> DayProperty =
            RegisterProperty<NumberInfo>(c => c.Day, RelationshipTypes.Child);
        public NumberInfo Day
        {
            get { return GetProperty(DayProperty); }
            private set { SetProperty(DayProperty, value); }
        }

        /// <summary>
        /// 起始位地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> StartupAddressProperty =
            RegisterProperty<AddressInfo>(c => c.StartupAddress, RelationshipTypes.Child);
        /// <summary>
        /// 起始位地址
        /// </summary>
        public AddressInfo StartupAddress
        {
            get { return GetProperty(StartupAddressProperty); }
            private set { SetProperty(StartupAddressProperty, value); }
        }

        /// <summary>
        /// 字体信息
        /// </summary>
        public static readonly PropertyInfo<FontInfo> FontProperty =
            RegisterProperty<FontInfo>(c => c.Font, RelationshipTypes.Child);
        /// <summary>
        /// 字体信息
        /// </summary>
        public FontInfo Font
        {
            get { return GetProperty(FontProperty); }
            private set { SetProperty(FontProperty, value); }
        }
        #endregion

        #region Construction
        /// <summary>
        /// The private constructor means instances come only through the data portal factories
        /// below, which run Child_Create or Child_Fetch.
        /// </summary>
        private TimePieceNormalInfo() { }

        /// <summary>
        /// 创建作为子对象的新实例
        /// </summary>
        /// <returns><see cref="TimePieceNormalInfo"/>对象</returns>
        public static TimePieceNormalInfo CreateAsChild()
        {
            // CreateChild constructs the object through the data portal and then runs Child_Create
            // to fill in the default parts.
            return DataPortal.CreateChild<TimePieceNormalInfo>();
        }

        /// <summary>
        /// 当创建对象时
        /// </summary>
        protected override void Child_Create()
        {
            // Inside this block the private setters assign without running property checks or
            // business rules for each assignment.
            using (BypassPropertyChecks)
            {
                Second = NumberInfo.CreateAsChild();
                Second.Enable = true;
                // Every number part uses the memory data type, but only Second and Minute are
                // enabled. A new timer therefore shows minutes and seconds and leaves hours and
                // days off.
                Second.Variable.DataTypeCase = DataTypeCase.MemoryDataType;
                UseMinute = true;
                Minute = NumberInfo.CreateAsChild();
                Minute.Enable = true;
                Minute.Variable.DataTypeCase = DataTypeCase.MemoryDataType;
                Hour = NumberInfo.CreateAsChild();
                Hour.Enable = false;
                Hour.Variable.DataTypeCase = DataTypeCase.MemoryDataType;
                Day = NumberInfo.CreateAsChild();
                Day.Enable = false;
                Day.Variable.DataTypeCase = DataTypeCase.MemoryDataType;
                Font = FontInfo.CreateAsChild();
                // The start address must exist before Init runs, because Init subscribes to its
                // events. It is created as a word address.
                StartupAddress = AddressInfo.CreateAsChild();
                StartupAddress.AddressType = AddressType.Word;
                // Init has to come after StartupAddress is assigned, since it dereferences that
                // property.
                Init();
            }
            // The base call comes last, so any rules it checks see finished parts, including the
            // start address that the rule reads.
            base.Child_Create();
        }

        /// <summary>
        /// 当获取完成时，初始化数值属性对象，
        /// 并将其附加到数值属性值改变事件上
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            // Child_Fetch calls this at its end. Init therefore attaches to the address that the
            // fetch has just put in place.
            Init();
        }

        /// <summary>
        /// 当反序列化完成时，初始化数值属性对象，
        /// 并将其附加到数值属性值改变事件上
        /// </summary>
        /// <param name="context"></param>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // The handler on the address is attached again here, because the object rebuilt by
            // deserialization has to be reconnected to its start address.
            Init();
        }

        /// <summary>
        /// Each call adds one more handler to whichever address object is current at that moment.
        /// For that reason it is called once per path, after the address is set.
        /// </summary>
        private void Init()
        {
            //不能调用BusinessBase的PropertyChanged
            //否则会导致子对象的PropertyChanged事件不再触发
            StartupAddress.PropertyChanged += StartupAddress_PropertyChanged;
        }

        private void StartupAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change inside the address, such as its abbreviation, reruns the
            // StartupAddress rules and raises a change notification for that property. The
            // required-address error then follows the user's edits.
            CheckRulesAndNotifyChanged(StartupAddressProperty);
        }
        #endregion

        #region Business Rules
        /// <summary>
        /// 添加加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The start address check is the only rule this class adds beyond the base rules.
            AddStartupAddressBusinessRule();
        }

        private void AddStartupAddressBusinessRule()
        {
            // The rule is bound to StartupAddressProperty, so it runs whenever that property's
            // rules are checked, including from StartupAddress_PropertyChanged. For example, an
            // abbreviation of null or "" adds the error, and any non-empty abbreviation leaves the
            // rule with no result.
            var rule = new Csla.Rules.CommonRules.Lambda(StartupAddressProperty, t =>
            {
                // The rule reads StartupAddress.Abbreviation without a null check, so
                // StartupAddress must never be null when rules run. Child_Create always assigns
                // one, and Child_Fetch creates a default one when the transfer object has none.
                if (string.IsNullOrEmpty((t.Target as TimePieceNormalInfo).StartupAddress.Abbreviation))
                {
                    // The broken rule makes the object invalid until the abbreviation is filled
                    // in.
                    t.AddErrorResult(ADDRESS_IS_REQUIRED);
                }
            });
            BusinessRules.AddRule(rule);
        }
        #endregion

        #region DataAccess
        /// <summary>
        /// 从HMI元件dto对象获取
        /// </summary>
        /// <param name="timePieceNormalInfoDto">HMI元件dto对象</param>
        /// <returns><see cref="TimePieceNormalInfo"/>对象</returns>
        public static TimePieceNormalInfo FetchAsChild(TimePieceNormalInfoDto timePieceNormalInfoDto)
        {
            // The data portal passes the transfer object to the private Child_Fetch below,
            // choosing it by its parameter type.
            return DataPortal.FetchChild<TimePieceNormalInfo>(timePieceNormalInfoDto);
        }

        /// <summary>
        /// 从HMI元件dto对象获取
        /// </summary>
        /// <param name="timePieceNormalInfoDto">HMI元件dto对象</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(TimePieceNormalInfoDto timePieceNormalInfoDto)
        {
            // A missing transfer object is rejected before any property is touched.
            if (timePieceNormalInfoDto == null)
                throw new ArgumentNullException("timePieceNormalInfoDto");

            // Each part is replaced only when the transfer object carries it. A null part in the
            // transfer object leaves the current value of that property unchanged, so a fetch with
            // missing parts gives those properties null, except StartupAddress, which gets a new
            // default address.
            using (BypassPropertyChecks)
            {
                if (timePieceNormalInfoDto.Second != null)
                {
                    Second = NumberInfo.FetchAsChild(timePieceNormalInfoDto.Second);
                }
                // Unlike the parts, the unit flags are copied from the transfer object every time.
                UseMinute = timePieceNormalInfoDto.UseMinute;
                if (timePieceNormalInfoDto.Minute != null)
                {
                    Minute = NumberInfo.FetchAsChild(timePieceNormalInfoDto.Minute);
                }
                UseHour = timePieceNormalInfoDto.UseHour;
                if (timePieceNormalInfoDto.Hour != null)
                {
                    Hour = NumberInfo.FetchAsChild(timePieceNormalInfoDto.Hour);
                }
                UseDay = timePieceNormalInfoDto.UseDay;
                if (timePieceNormalInfoDto.Day != null)
                {
                    Day = NumberInfo.FetchAsChild(timePieceNormalInfoDto.Day);
                }

                if (timePieceNormalInfoDto.StartupAddress != null)
                {
                    StartupAddress = AddressInfo.FetchAsChild(timePieceNormalInfoDto.StartupAddress);
                }
                else
                {
                    // A transfer object with no address gets the same default as Child_Create, a
                    // new word address, so Init and the rule always find an object.
                    StartupAddress = AddressInfo.CreateAsChild();
                    StartupAddress.AddressType = AddressType.Word;
                }
                if (timePieceNormalInfoDto.Font != null)
                {
                    Font = FontInfo.FetchAsChild(timePieceNormalInfoDto.Font);
                }
            }
            // OnFetched is called by hand once every part is in place, so Init subscribes to the
            // final StartupAddress.
            OnFetched();
        }

        /// <summary>
        /// 保存至HMI元件dto对象
        /// </summary>
        /// <param name="timePieceNormalInfoDto">HMI元件dto对象</param>
        public void Save(TimePieceNormalInfoDto timePieceNormalInfoDto)
        {
            // A missing target is rejected before anything is written.
            if (timePieceNormalInfoDto == null)
                throw new ArgumentNullException("timePieceNormalInfoDto");

            // Each part that is not null is written into the matching part of the transfer object,
            // and a new part is created there only when it has none. A part that is null here
            // leaves the transfer object's part as it was. For example, with Hour null and
            // dto.Hour holding earlier data, dto.Hour keeps that earlier data.
            if (Second != null)
            {
                if (timePieceNormalInfoDto.Second == null)
                    timePieceNormalInfoDto.Second = new NumberInfoDto();
                Second.Save(timePieceNormalInfoDto.Second);
            }
            // The flags are written whatever the state of their number parts.
            timePieceNormalInfoDto.UseMinute = this.UseMinute;
            if (Minute != null)
            {
                if (timePieceNormalInfoDto.Minute == null)
                    timePieceNormalInfoDto.Minute = new NumberInfoDto();
                Minute.Save(timePieceNormalInfoDto.Minute);
            }
            timePieceNormalInfoDto.UseHour = this.UseHour;
            if (Hour != null)
            {
                if (timePieceNormalInfoDto.Hour == null)
                    timePieceNormalInfoDto.Hour = new NumberInfoDto();
                Hour.Save(timePieceNormalInfoDto.Hour);
            }
            timePieceNormalInfoDto.UseDay = this.UseDay;
            if (Day != null)
            {
                if (timePieceNormalInfoDto.Day == null)
                    timePieceNormalInfoDto.Day = new NumberInfoDto();
                Day.Save(timePieceNormalInfoDto.Day);
            }

            // StartupAddress is written the same way as the number parts, reusing or creating the
            // address object in the transfer object.
            if (StartupAddress != null)
            {
                if (timePieceNormalInfoDto.StartupAddress == null)
                    timePieceNormalInfoDto.StartupAddress = new AddressInfoDto();
                StartupAddress.Save(timePieceNormalInfoDto.StartupAddress);
            }
            // The font is written last, in the same way, and nothing else follows it.
            if (Font != null)
            {
                if (timePieceNormalInfoDto.Font == null)
                    timePieceNormalInfoDto.Font = new FontInfoDto();
                Font.Save(timePieceNormalInfoDto.Font);
            }
        }
        #endregion
    }
}
