/*
 * A CSLA child object holding a named time format and time zone. Its properties are backed by the
 * static PropertyInfo fields registered at the end of the class. AddBusinessRules attaches two
 * lambda rules: Name must be non-empty and at most 32 characters, and TimeFormat must be non-empty
 * and at most 100. CreateAsChild reaches Child_Create through the data portal to fill in system
 * defaults. FetchAsChild reaches Child_Fetch to copy a TimeFormatInfoDto in, and Save copies the
 * values back out to a DTO the caller supplies. Both directions map the time zone case by case
 * between TimeZoneType and TimeZoneTypeDto.
 */
using ContinuousLinq;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Model;
using ICSharpCode.Core;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace FenviDor.Models.HMI.MqttModel
{
    /// <summary>
    /// TimeFormat
    /// </summary>
    public class TimeFormatInfo : XmlModelBase<TimeFormatInfo>
    {
        /// <summary>
        /// TimeZone
        /// </summary>
        public enum TimeZoneType
        {
            /// <summary>
            /// Default(UTC)
            /// </summary>
            [Description("Default(UTC)")]
            UTC,
            /// <summary>
            /// Asia/Shanghai
            /// </summary>
            [Description("Asia/Shanghai")]
            Shanghai,
        }


        #region DependencyProperty
        /// <summary>
        /// 元数据（连接配置编号）
        /// </summary>
        public int TimeId
        {
            // Read and written through CSLA managed fields, so setting it raises change
            // notification and runs any rule on TimeIdProperty.
            get { return GetProperty(TimeIdProperty); }
            set { SetProperty(TimeIdProperty, value); }
        }

        /// <summary>
        /// 元数据（ID）
        /// </summary>
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// 是否已经被选中
        /// </summary>
        public bool IsSelected
        {
            // IsSelected is neither read in Child_Fetch nor written in Save, so it exists only in
            // memory and a fetched object starts as false.
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        /// <summary>
        /// 是否启用ConfigName(UI绑定)
        /// </summary>
        public bool IsEnableSetConn
        {
            get { return GetProperty(IsEnableSetConnProperty); }
            set { SetProperty(IsEnableSetConnProperty, value); }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            // The backing field is named NmaeProperty, and the name rule is keyed to that same
            // field, so renaming it means changing both.
            get { return GetProperty(NmaeProperty); }
            set { SetProperty(NmaeProperty, value); }
        }

        /// <summary>
        /// TimeFormat
        /// </summary>
        public string TimeFormat
        {
            // Copied to and from the DTO member TimiFormat.
            get { return GetProperty(TimeFormatProperty); }
            set { SetProperty(TimeFormatProperty, value); }
        }

        /// <summary>
        /// TimeZone
        /// </summary>
        public TimeZoneType TimeZone
        {
            // Only UTC and Shanghai exist, and Child_Fetch and Save each translate them one by one
            // to the DTO enum.
            get { return GetProperty(TimeZoneProperty); }
            set { SetProperty(TimeZoneProperty, value); }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Describe
        {
            get { return GetProperty(DescribeProperty); }
            set { SetProperty(DescribeProperty, value); }
        }

        /// <summary>
        /// Is System
        /// </summary>
        public bool IsSystem
        {
            get { return GetProperty(IsSystemProperty); }
            set { SetProperty(IsSystemProperty, value); }
        }

        #endregion

        #region BusinessRule
        /// <summary>
        /// The two local rules are registered before the base class adds its own.
        /// </summary>
        protected override void AddBusinessRules()
        {
            TimeFormatmRule();
            base.AddBusinessRules();
        }

        private void TimeFormatmRule()
        {
            // The rule reads the value from the target object, so it sees the current Name.
            var namerule = new Lambda(NmaeProperty, t =>
            {
                var target = (TimeFormatInfo)t.Target;
                // Null and empty both give the required-name error, and the return keeps the
                // length message from also being added.
                if (string.IsNullOrEmpty(target.Name))
                {
                    // The message text is looked up from a resource key through StringParser.
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataInfo.NameNotNull}"));
                    return;
                }
                // Length counts UTF-16 chars: 32 characters pass and 33 fail.
                if (target.Name.Length > 32)
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.The.name.can.entered.with.maximum.of.characters.32.chu}"));
            });
            BusinessRules.AddRule(namerule);

            var timeformatrule = new Lambda(TimeFormatProperty, t =>
            {
                var target = (TimeFormatInfo)t.Target;
                if (string.IsNullOrEmpty(target.TimeFormat))
                {
                    t.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Format.cannot.be.empty}"));
                    return;
                }
                // The limit is inclusive: 100 characters pass and 101 get the length error.
                if (target.TimeFormat.Length > 100)
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.The.format.can.input.up.to.100.characters}"));
            });
            BusinessRules.AddRule(timeformatrule);
        }
        #endregion

        #region 重写
        /// <summary>
        /// This override and the next two only forward to the base, adding no behavior of their
        /// own.
        /// </summary>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        public override bool CanWriteProperty(IPropertyInfo property)
        {
            return base.CanWriteProperty(property);
        }
        #endregion

        #region Factory

        #region Child Factory
        /// <summary>
        /// 创建默认的子Info(不进行约束检测)
        /// </summary>
        /// <returns>新的Info</returns>
        public static TimeFormatInfo CreateAsChild()
        {
            // The data portal creates the instance and calls Child_Create on it.
            return DataPortal.CreateChild<TimeFormatInfo>();
        }

        /// <summary>
        /// Private, and called by the data portal when CreateAsChild runs, not by any call in this
        /// class.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation(Exclude = true)]
        private void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be set without the rule and authorization
            // checks that SetProperty would otherwise apply.
            using (BypassPropertyChecks)
            {
                // Each created object gets a fresh Id; TimeId starts at 0.
                Id = Guid.NewGuid();
                TimeId = 0;
                IsEnableSetConn = true;
                // The default Name and TimeFormat are non-empty and within the 32- and
                // 100-character limits, so they pass both rules.
                Name = "Time";
                TimeFormat = "unix-long-s-utc";
                TimeZone = TimeZoneType.UTC;
                Describe = "System";
                IsSystem = true;
            }
            // The base call comes after the defaults, so whatever the base does sees them already
            // filled in.
            base.Child_Create();
        }

        /// <summary>
        /// 从模型库的Dto初始化子Info(不进行约束检测)
        /// </summary>
        /// <param name="connectionConfigTimeFormatDto">模型库的Dto</param>
        /// <returns>新的Info</returns>
        public static TimeFormatInfo FetchAsChild(TimeFormatInfoDto connectionConfigTimeFormatDto)
        {
            // The DTO is handed to the data portal, which passes it to Child_Fetch.
            return DataPortal.FetchChild<TimeFormatInfo>(connectionConfigTimeFormatDto);
        }

        [Obfuscation(Exclude = true)]
        [UsedImplicitly]
        private void Child_Fetch(TimeFormatInfoDto timeFormatInfoDto)
        {
            if (timeFormatInfoDto == null)
            {
                // A null DTO throws before any property is touched.
                throw new ArgumentNullException("timeFormatInfoDto");
            }
            using (BypassPropertyChecks)
            {
                Id = timeFormatInfoDto.Id;
                TimeId = timeFormatInfoDto.TimeId;
                IsEnableSetConn = timeFormatInfoDto.IsEnableSetConn;
                Name = timeFormatInfoDto.Name;
                TimeFormat = timeFormatInfoDto.TimiFormat;
                // A TimeZoneDto other than UTC or Shanghai matches no case and leaves TimeZone
                // unchanged, which on a freshly fetched object is its default, UTC.
                switch (timeFormatInfoDto.TimeZoneDto)
                {
                    case TimeZoneTypeDto.UTC:
                        TimeZone = TimeZoneType.UTC;
                        break;
                    case TimeZoneTypeDto.Shanghai:
                        TimeZone = TimeZoneType.Shanghai;
                        break;
                }
                Describe = timeFormatInfoDto.Describe;
                IsSystem = timeFormatInfoDto.IsSystem;
            }
        }

        /// <summary>
        /// 将Info保存至模型试图库的Dto
        /// </summary>
        /// <param name="timeFormatInfoDto">模型库中的Dto</param>
        public void Save(TimeFormatInfoDto timeFormatInfoDto)
        {
            // Writes into the DTO the caller supplies. A null DTO throws on this first assignment,
            // and IsSelected is not saved.
            timeFormatInfoDto.Id = Id;
            timeFormatInfoDto.TimeId = TimeId;
            timeFormatInfoDto.IsEnableSetConn = IsEnableSetConn;
            timeFormatInfoDto.Name = Name;
            timeFormatInfoDto.TimiFormat = TimeFormat;
            // Only the two known zones are mapped; any other value leaves the DTO's TimeZoneDto as
            // it was.
            switch (TimeZone)
            {
                case TimeZoneType.UTC:
                    timeFormatInfoDto.TimeZoneDto = TimeZoneTypeDto.UTC;
                    break;
                case TimeZoneType.Shanghai:
                    timeFormatInfoDto.TimeZoneDto = TimeZoneTypeDto.Shanghai;
                    break;
            }
            timeFormatInfoDto.Describe = Describe;
            timeFormatInfoDto.IsSystem = IsSystem;
        }



        #endregion

        #endregion

        #region DependencyProperty
        /// <summary>
        /// TimeIdProperty
        /// </summary>
        public static readonly PropertyInfo<int> TimeIdProperty = RegisterProperty<int>(c => c.TimeId);
        /// <summary>
        /// IdProperty
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        /// <summary>
        /// IsSelected
        /// </summary>
        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);
        /// <summary>
        /// IsEnableSetConnProperty
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnableSetConnProperty = RegisterProperty<bool>(c => c.IsEnableSetConn, RelationshipTypes.Child);
        /// <summary>
        /// NmaeProperty
        /// </summary>
        public static readonly PropertyInfo<string> NmaeProperty = RegisterProperty<string>(c => c.Name);
        /// <summary>
        /// TimeFormatProperty
        /// </summary>
        public static readonly PropertyInfo<string> TimeFormatProperty = RegisterProperty<string>(c => c.TimeFormat);
        /// <summary>
        /// TimeZoneProperty
        /// </summary>
        public static readonly PropertyInfo<TimeZoneType> TimeZoneProperty = RegisterProperty<TimeZoneType>(c => c.TimeZone);
        /// <summary>
        /// DescribeProperty
        /// </summary>
        public static readonly PropertyInfo<string> DescribeProperty = RegisterProperty<string>(c => c.Describe);
        /// <summary>
        /// IsSystemProperty
        /// </summary>
        public static readonly PropertyInfo<bool> IsSystemProperty = RegisterProperty<bool>(c => c.IsSystem);
        #endregion

    }
}
