/*
 * Models one MQTT time format entry as a CSLA child object with validation: a name, a format
 * string, a time zone, a description and flags. Lambda rules registered in AddBusinessRules check
 * Name and TimeFormat for presence and length and report localized messages. CreateAsChild fills
 * in system defaults, FetchAsChild copies every field from a TimeFormatInfoDto, and Save copies
 * them back into a supplied DTO. In each direction the time zone is converted through
 * IotMqttDtoToForm. ConnectionConfigTimeFormatInfo holds a collection of these entries and drives
 * their fetch and save.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.TypeExtension;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.Model;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig
{
    public class TimeFormatInfo : XmlModelBase<TimeFormatInfo>
    {
        #region Property Fields

        /// <summary>
        /// Set to 0 for new entries and copied unchanged to and from the DTO.
        /// </summary>
        public static readonly PropertyInfo<int> TimeIdProperty = RegisterProperty<int>(c => c.TimeId);

        public int TimeId
        {
            get { return GetProperty(TimeIdProperty); }
            set { SetProperty(TimeIdProperty, value); }
        }

        /// <summary>
        /// Identity Guid: new for created entries, taken from the DTO on fetch.
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);

        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);

        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsEnableSetConnProperty = RegisterProperty<bool>(c => c.IsEnableSetConn, RelationshipTypes.Child);

        public bool IsEnableSetConn
        {
            get { return GetProperty(IsEnableSetConnProperty); }
            set { SetProperty(IsEnableSetConnProperty, value); }
        }

        /// <summary>
        /// Backs the Name property, and the name rule below is attached to this field, so its
        /// errors are reported against Name.
        /// </summary>
        public static readonly PropertyInfo<string> NmaeProperty = RegisterProperty<string>(c => c.Name);
        /// <summary>
        /// 时间格式名称
        /// [最大长度32字符]
        /// </summary>
        public string Name
        {
            get { return GetProperty(NmaeProperty); }
            set { SetProperty(NmaeProperty, value); }
        }

        public static readonly PropertyInfo<string> TimeFormatProperty = RegisterProperty<string>(c => c.TimeFormat);
        /// <summary>
        /// 格式字符串
        /// [最大长度100]
        /// </summary>
        public string TimeFormat
        {
            get { return GetProperty(TimeFormatProperty); }
            set { SetProperty(TimeFormatProperty, value); }
        }

        public static readonly PropertyInfo<TimeZoneType> TimeZoneProperty = RegisterProperty<TimeZoneType>(c => c.TimeZone);
        /// <summary>
        /// 时区类型
        /// </summary>
        public TimeZoneType TimeZone
        {
            get { return GetProperty(TimeZoneProperty); }
            set { SetProperty(TimeZoneProperty, value); }
        }

        public static readonly PropertyInfo<string> DescribeProperty = RegisterProperty<string>(c => c.Describe);
        /// <summary>
        /// 描述
        /// </summary>
        public string Describe
        {
            get { return GetProperty(DescribeProperty); }
            set { SetProperty(DescribeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsSystemProperty = RegisterProperty<bool>(c => c.IsSystem);
        /// <summary>
        /// 是否是系统时间
        /// </summary>
        public bool IsSystem
        {
            get { return GetProperty(IsSystemProperty); }
            set { SetProperty(IsSystemProperty, value); }
        }
        #endregion


        #region BusinessRules

        /// <summary>
        /// TimeFormatmRule adds its two rules before the base class adds its own.
        /// </summary>
        protected override void AddBusinessRules()
        {
            TimeFormatmRule();
            base.AddBusinessRules();
        }

        /// <summary>
        /// Builds two Lambda rules, each tied to one property, and each adds at most one error
        /// because its checks are an if/else-if chain.
        /// </summary>
        private void TimeFormatmRule()
        {
            var nameRule = new Lambda(NmaeProperty, context =>
            {
                var targett = (TimeFormatInfo)context.Target;

                // Null and empty names both fail. A name of 32 characters passes and one of 33
                // fails with the length message, while a whitespace-only name passes because only
                // IsNullOrEmpty is tested.
                if (String.IsNullOrEmpty(targett.Name))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataInfo.NameNotNull}"));
                }
                else if (targett.Name.Length > 32)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.The.name.can.entered.with.maximum.of.characters.32.chu}"));
                }
            });
            BusinessRules.AddRule(nameRule);

            var timeFormatRule = new Lambda(TimeFormatProperty, context =>
            {
                var targett = (TimeFormatInfo)context.Target;

                // Same shape as the name rule with a limit of 100: a 100-character format passes
                // and 101 fails. The text is not checked against any format syntax here.
                if (String.IsNullOrEmpty(targett.TimeFormat))
                {
                    context.AddErrorResult(StringParser.Parse("${res:iotmqtt.conn_time.Format.cannot.be.empty}"));
                }
                else if (targett.TimeFormat.Length > 100)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.The.format.can.input.up.to.100.characters}"));
                }
            });
            BusinessRules.AddRule(timeFormatRule);
        }

        #endregion

        #region AppCallBacks
        /// <summary>
        /// These three overrides only forward to the base class, so change events and write
        /// permission behave exactly as in XmlModelBase.
        /// </summary>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <inheritdoc/>
        public override bool CanWriteProperty(IPropertyInfo property)
        {
            return base.CanWriteProperty(property);
        }
        #endregion



        #region Create Object
        public static TimeFormatInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TimeFormatInfo>();
        }



        /// <summary>
        /// The defaults describe a built-in system entry: named Time, UTC zone, format text
        /// unix-long-s-utc, IsSystem set and IsEnableSetConn on. BypassPropertyChecks keeps the
        /// rules from running on each assignment, and both defaults are within the limits (4 and 15
        /// characters).
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private new void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Id = Guid.NewGuid();
                TimeId = 0;
                IsEnableSetConn = true;
                Name = "Time";
                TimeFormat = "unix-long-s-utc";
                TimeZone = TimeZoneType.UTC;
                Describe = "System";
                IsSystem = true;
            }
            base.Child_Create();
        }
        #endregion

        #region Fetch

        /// <summary>
        /// DataPortal.FetchChild passes the TimeFormatInfoDto on to Child_Fetch below.
        /// </summary>
        public static TimeFormatInfo FetchAsChild(TimeFormatInfoDto connectionConfigTimeFormatDto)
        {
            return DataPortal.FetchChild<TimeFormatInfo>(connectionConfigTimeFormatDto);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null DTO. Otherwise every field is overwritten from
        /// the DTO, with TimiFormat feeding TimeFormat and TimeZoneDto converted by
        /// IotMqttDtoToForm.TimeZoneTypeFromDto.
        /// </summary>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(TimeFormatInfoDto timeFormatInfoDto)
        {
            if (timeFormatInfoDto == null)
            {
                throw new ArgumentNullException("timeFormatInfoDto");
            }
            using (BypassPropertyChecks)
            {
                Id = timeFormatInfoDto.Id;
                TimeId = timeFormatInfoDto.TimeId;
                IsEnableSetConn = timeFormatInfoDto.IsEnableSetConn;
                Name = timeFormatInfoDto.Name;
                TimeFormat = timeFormatInfoDto.TimiFormat;
                TimeZone = IotMqttDtoToForm.TimeZoneTypeFromDto(timeFormatInfoDto.TimeZoneDto);
                Describe = timeFormatInfoDto.Describe;
                IsSystem = timeFormatInfoDto.IsSystem;

            }
        }

        #endregion

        #region Save
        /// <summary>
        /// Reverse of Child_Fetch: writes every field into the given DTO, which must not be null,
        /// and converts TimeZone with TimeZoneTypeToDto. Values are copied whether or not the rules
        /// above currently report errors.
        /// </summary>
        public void Save(TimeFormatInfoDto timeFormatInfoDto)
        {
            timeFormatInfoDto.Id = Id;
            timeFormatInfoDto.TimeId = TimeId;
            timeFormatInfoDto.IsEnableSetConn = IsEnableSetConn;
            timeFormatInfoDto.Name = Name;
            timeFormatInfoDto.TimiFormat = TimeFormat;
            timeFormatInfoDto.TimeZoneDto = IotMqttDtoToForm.TimeZoneTypeToDto(TimeZone);
            timeFormatInfoDto.Describe = Describe;
            timeFormatInfoDto.IsSystem = IsSystem;

        }

        #endregion
    }
}
