/*
 * Models one normal MQTT data-configuration row as a CSLA child object, covering its connection,
 * description, function type, push method and cycle, time unit and monitored tag. CreateAsChild
 * and FetchAsChild go through the data portal, which calls Child_Create for defaults or
 * Child_Fetch to copy a DataConfigureNormalDto in. The DTO's enum values are converted by
 * extension methods, and Save writes everything back the same way. CustomRule adds validation on
 * the description, the push cycle and the tag id, and TagId's rule is re-run whenever PushMethod
 * changes. The monitor point type is set to Bit on every fetch and save, whatever the DTO holds.
 */
using System;
using System.Reflection;
using System.Windows;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.TypeExtension;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Hmi;
using FenviDor.Models.HMI;
using FenviDor.Model;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.IOT.MQTT.DataConfig
{
    /// <summary>
    /// Each property reads and writes through its registered PropertyInfo, so CSLA change tracking
    /// and the rules from CustomRule apply to sets made outside BypassPropertyChecks.
    /// </summary>
    public class DataConfigureNormalInfo : XmlModelBase<DataConfigureNormalInfo>
    {
        #region Property
        /// <summary>
        /// 序号
        /// </summary>
        public int No
        {
            get { return GetProperty<int>(NoProperty); }
            set { SetProperty(NoProperty, value); }
        }

        /// <summary>
        /// id
        /// </summary>
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// 链接Id
        /// </summary>
        public int ConnId
        {
            get { return GetProperty(ConnIdProperty); }
            set { SetProperty(ConnIdProperty, value); }
        }

        /// <summary>
        /// 链接名称
        /// </summary>
        public string ConnName
        {
            // ConnName is backed by ConConnNameProperty; the field name differs from the property,
            // but the registration lambda ties the two together.
            get { return GetProperty(ConConnNameProperty); }
            set { SetProperty(ConConnNameProperty, value); }
        }

        /// <summary>
        /// 配置说明
        /// </summary>
        public string ConfigDesc
        {
            get { return GetProperty(ConfigDescProperty); }
            set { SetProperty(ConfigDescProperty, value); }
        }

        /// <summary>
        /// 功能类型
        /// </summary>
        public FunctionType Function
        {
            get { return GetProperty(FunctionProperty); }
            set { SetProperty(FunctionProperty, value); }
        }

        /// <summary>
        /// 推送策略
        /// </summary>
        public bool PushStrategy
        {
            get { return GetProperty(PushStrategyProperty); }
            set { SetProperty(PushStrategyProperty, value); }
        }

        /// <summary>
        /// 推送周期或方式
        /// </summary>
        public PushCycleType PushMethod
        {
            // PushMethod is backed by PushCycleProperty, which is the property the TagId
            // dependency rule in CustomRule watches.
            get { return GetProperty(PushCycleProperty); }
            set { SetProperty(PushCycleProperty, value); }
        }

        /// <summary>
        /// 推送周期
        /// </summary>
        public string PushCycleTime
        {
            get { return GetProperty(PushCycleTimeProperty); }
            set { SetProperty(PushCycleTimeProperty, value); }
        }

        /// <summary>
        /// 时间单位
        /// </summary>
        public TimiUnitType TimiUnit
        {
            get { return GetProperty(TimiUnitProperty); }
            set { SetProperty(TimiUnitProperty, value); }
        }

        /// <summary>
        /// 监控点Id
        /// </summary>
        public int TagId
        {
            get { return GetProperty(TagIdProperty); }
            set { SetProperty(TagIdProperty, value); }
        }

        /// <summary>
        /// 监控点名称
        /// </summary>
        public string TagName
        {
            get { return GetProperty(TagNameProperty); }
            set { SetProperty(TagNameProperty, value); }
        }

        /// <summary>
        /// 监控点信息
        /// </summary>
        public AddressMonitorInternalType AddressMonitor
        {
            get { return GetProperty(AddressMonitorProperty); }
            set { SetProperty(AddressMonitorProperty, value); }

        }
        #endregion
        #region Property  Define PropertyInfo
        /// <summary>
        /// 序号
        /// </summary>
        public static readonly PropertyInfo<int> NoProperty =
           RegisterProperty<int>(c => c.No);

        /// <summary>
        /// id
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty =
            RegisterProperty<Guid>(c => c.Id);

        /// <summary>
        /// 链接Id
        /// </summary>
        public static readonly PropertyInfo<int> ConnIdProperty =
            RegisterProperty<int>(c => c.ConnId);

        /// <summary>
        /// 链接名称
        /// </summary>
        public static readonly PropertyInfo<string> ConConnNameProperty =
             RegisterProperty<string>(c => c.ConnName);

        /// <summary>
        /// 配置说明
        /// </summary>
        public static readonly PropertyInfo<string> ConfigDescProperty =
             RegisterProperty<string>(c => c.ConfigDesc);

        /// <summary>
        /// 功能类型
        /// </summary>
        public static readonly PropertyInfo<FunctionType> FunctionProperty =
            RegisterProperty<FunctionType>(c => c.Function);

        /// <summary>
        /// 推送策略
        /// </summary>
        public static readonly PropertyInfo<bool> PushStrategyProperty =
            RegisterProperty<bool>(c => c.PushStrategy);

        /// <summary>
        /// 推送周期或方式
        /// </summary>
        public static readonly PropertyInfo<PushCycleType> PushCycleProperty =
            RegisterProperty<PushCycleType>(c => c.PushMethod);

        /// <summary>
        /// 推送周期
        /// </summary>
        public static readonly PropertyInfo<string> PushCycleTimeProperty =
            RegisterProperty<string>(c => c.PushCycleTime);

        /// <summary>
        /// 时间单位
        /// </summary>
        public static readonly PropertyInfo<TimiUnitType> TimiUnitProperty =
            RegisterProperty<TimiUnitType>(c => c.TimiUnit);

        /// <summary>
        /// 监控点Id
        /// </summary>
        public static readonly PropertyInfo<int> TagIdProperty =
            RegisterProperty<int>(c => c.TagId);

        /// <summary>
        /// 监控点名称
        /// </summary>
        public static readonly PropertyInfo<string> TagNameProperty =
            RegisterProperty<string>(c => c.TagName);

        /// <summary>
        /// 监控点信息
        /// </summary>
        public static readonly PropertyInfo<AddressMonitorInternalType> AddressMonitorProperty =
            RegisterProperty<AddressMonitorInternalType>(c => c.AddressMonitor);

        #endregion

        /// <summary>
        /// The custom rules are registered before the base class adds its own.
        /// </summary>
        protected override void AddBusinessRules()
        {
            CustomRule();
            base.AddBusinessRules();
        }

        private void CustomRule()
        {
             // Rule on ConfigDesc: the text must be non-blank after trimming and at most 200
             // characters. The length check uses the untrimmed text, so leading and trailing
             // spaces count toward the 200.
             var info = new Lambda(ConfigDescProperty, t =>
             {
                 var model = (DataConfigureNormalInfo)t.Target;
                 // Because the text is trimmed first, a description made only of spaces counts as
                 // empty.
                 if (string.IsNullOrEmpty(model.ConfigDesc.Trim()))
                 { 
                     t.AddErrorResult(StringParser.Parse("${res:iotmqtt.The.data.configuration.description.cannot.be.empty}"));
                     return; 
                 }
                 if(model.ConfigDesc.Length > 200)
                 {
                     t.AddErrorResult(StringParser.Parse("${res:FenviDor.mqtt.maximum.of.characters.200.chu.configuration}"));
                     return; 
                 }
             });
             BusinessRules.AddRule(info);

             // Rule on PushCycleTime: the text must parse as a decimal with no fractional part and
             // lie between 1 and 65535. For example, "5" passes, "0" and "70000" fail the range
             // check, "abc" fails parsing, and "5.0" fails because the parsed decimal keeps its
             // scale and prints as 5.0.
             var pushCycleRule = new Lambda(PushCycleTimeProperty, t =>
             {
                 var model = (DataConfigureNormalInfo)t.Target;
                 if (string.IsNullOrWhiteSpace(model.PushCycleTime.Trim()))
                 {
                     t.AddErrorResult(StringParser.Parse("${res:iotmqtt.Push.pure.numberswitha.cycle.rangeof0to65535}"));
                     return;
                 }
                 decimal result = 0;
                 if (decimal.TryParse(model.PushCycleTime,out result))  
                 {
                     // Checking the printed decimal for a dot rejects any input written with a
                     // decimal point, including whole values such as 5.00.
                     if (result.ToString().Contains("."))
                     {
                         t.AddErrorResult(StringParser.Parse("${res:iotmqtt.Push.pure.numberswitha.cycle.rangeof0to65535}"));
                         return; 
                     }
                     // Both bounds are inclusive, so 1 and 65535 pass while 0 fails.
                     if (result<1||result>65535)
                     {
                         t.AddErrorResult(StringParser.Parse("${res:iotmqtt.Push.pure.numberswitha.cycle.rangeof0to65535}"));
                         return; 
                     }                     
                 }
                else
                 {
                     t.AddErrorResult(StringParser.Parse("${res:iotmqtt.Push.pure.numberswitha.cycle.rangeof0to65535}"));
                 }
             });
             BusinessRules.AddRule(pushCycleRule);

             // A change to PushMethod re-runs the TagId rule. Switching to variable-change push
             // with no tag chosen raises the error at once, and switching back clears it.
             BusinessRules.AddRule(new Dependency(PushCycleProperty, TagIdProperty));
            var tagIdRule = new Lambda(TagIdProperty, t =>
            {
                var model = (DataConfigureNormalInfo)t.Target;
                // A TagId of 0 means no monitoring point is chosen, and that is an error only when
                // pushes are triggered by a variable change.
                if (model.PushMethod == PushCycleType.VariableChangePush && model.TagId == 0)
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Please.select.a.monitoring.point}"));
                }

            });
            BusinessRules.AddRule(tagIdRule);
        }

        /// <summary>
        /// 添加变量时获取
        /// </summary>
        public static DataConfigureNormalInfo CreateAsChild()
        {
            // The data portal runs the private Child_Create so the new row gets its defaults.
            return DataPortal.CreateChild<DataConfigureNormalInfo>();
        }

        /// <summary>
        /// 默认数据
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create()
        {
            // The defaults are assigned with property checks bypassed, so setting the empty
            // description does not fire its rule during assignment.
            using (BypassPropertyChecks)
            {
                No = 0;
                ConnId = 0;
                Id = Guid.Empty;
                ConnName = "";
                ConfigDesc = "";
                Function = FunctionType.Publishmonitorin;
                PushStrategy = false;
                PushMethod = PushCycleType.PeriodicPush;
                // A new row defaults to a periodic push every 5 seconds, a value that passes the
                // push-cycle rule.
                PushCycleTime = "5";
                TimiUnit = TimiUnitType.s;
                TagId = 0;
                TagName = "";
                AddressMonitor = AddressMonitorInternalType.Bit;
            }
            base.Child_Create();
        }

        /// <summary>
        /// index is forwarded to Child_Fetch together with the DTO and becomes the row's No.
        /// </summary>
        public static DataConfigureNormalInfo FetchAsChild(DataConfigureNormalDto dataConfigureNormalDto, int index)
        {
            return DataPortal.FetchChild<DataConfigureNormalInfo>(dataConfigureNormalDto, index);
        }

        /// <summary>
        /// 子对象获取
        /// </summary>
        /// <param name="dataConfigureNormal"></param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(DataConfigureNormalDto dataConfigureNormal, int index)
        {
            // A null DTO is rejected before any property is changed.
            if (dataConfigureNormal == null)
                throw new ArgumentNullException("dataConfigureNormal");

            using (BypassPropertyChecks)
            {
                // No is taken from the index argument, not from the DTO, even though Save writes
                // No back into the DTO.
                No = index;
                Id = dataConfigureNormal.Id;
                ConnId = dataConfigureNormal.ConnId;
                ConnName = dataConfigureNormal.ConnName;
                ConfigDesc = dataConfigureNormal.ConfigDesc;
                // Enum fields arrive as DTO types and are converted with the FromDto extension
                // methods, and Save uses the matching ToDto methods.
                Function = dataConfigureNormal.FunctionDto.FunctionTypeFromDto();
                PushStrategy = dataConfigureNormal.PushStrategy;
                PushMethod = dataConfigureNormal.PushMethodDto.PushCycleTypeFromDto();
                PushCycleTime = dataConfigureNormal.PushCycleTime;
                TimiUnit = dataConfigureNormal.TimiUnitDto.TimiUnitTypeFromDto();
                TagId = dataConfigureNormal.TagId;
                TagName = dataConfigureNormal.TagName;
                // The monitor type is not read from the DTO, so every fetched row gets Bit.
                AddressMonitor = AddressMonitorInternalType.Bit;
            }
        }
        
        /// <summary>
        /// Save fills the caller's DTO in place without a null check, so the caller must supply an
        /// instance.
        /// </summary>
        public void Save(DataConfigureNormalDto dataConfigureNormalDto)
        {
            dataConfigureNormalDto.No = No;
            dataConfigureNormalDto.Id = Id;
            dataConfigureNormalDto.ConnId = ConnId;
            dataConfigureNormalDto.ConnName = ConnName;
            dataConfigureNormalDto.ConfigDesc = ConfigDesc;
            dataConfigureNormalDto.FunctionDto = Function.FunctionTypeToDto();
            dataConfigureNormalDto.PushStrategy = PushStrategy;
            dataConfigureNormalDto.PushMethodDto = PushMethod.PushCycleTypeToDto();
            dataConfigureNormalDto.PushCycleTime = PushCycleTime;
            dataConfigureNormalDto.TimiUnitDto = TimiUnit.TimiUnitTypeToDto();
            dataConfigureNormalDto.TagId = TagId;
            dataConfigureNormalDto.TagName = TagName;
            // This is always written as Bit, which matches what Child_Fetch assigns.
            dataConfigureNormalDto.AddressMonitorDto = AddressMonitorInternalTypeDto.Bit;
        }
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }
    }  
}
