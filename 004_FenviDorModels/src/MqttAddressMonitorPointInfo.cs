/*
 * Defines an editable CSLA child business object for one MQTT monitor point: identity, name,
 * group, an owned AddressInfo child, data format, scaling values kept as text, and a dead zone.
 * New instances come from CreateAsChild, which runs Child_Create to fill defaults and then check
 * the rules. Loaded instances come from FetchAsChild, which copies a
 * MqttAddressMonitorPointInfoDto in Child_Fetch, and Save copies the state back into a DTO.
 * CustomRule validates Name, GroupName and DeadZone and keeps the address's AddressType in step,
 * with Dependency rules rerunning the dead-zone check when its inputs change. A change to the
 * address's DeviceId reruns the Name rules through the change hooks.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Models
{
    /// <summary>
    /// Iot mqtt 监测点模型
    /// </summary>
    [Serializable]
    public class MqttAddressMonitorPointInfo : XmlModelBase<MqttAddressMonitorPointInfo>
    {
        #region CslaProperty

        /// <summary>
        /// 临时属性
        /// </summary>
        public static readonly PropertyInfo<bool> IsSelectedProperty = RegisterProperty<bool>(c => c.IsSelected);

        /// <summary>
        /// 临时属性
        /// </summary>
        public bool IsSelected
        {
            // The value lives in CSLA's field manager like every registered property, but
            // Child_Create, Child_Fetch and Save never touch it, so it starts false and is not
            // carried into the DTO.
            get
            {
                return GetProperty(IsSelectedProperty);
            }
            set
            {
                SetProperty(IsSelectedProperty, value);
            }
        }

        /// <summary>
        /// 监测点数据库Id
        /// </summary>
        public static readonly PropertyInfo<int> TagIdProperty = RegisterProperty<int>(c => c.TagId);

        /// <summary>
        /// 监测点数据库Id
        /// </summary>
        public int TagId
        {
            // This value round-trips through the DTO as a string: Save writes TagId.ToString() and
            // Child_Fetch parses it back with Convert.ToInt32. The name rule passes it with the
            // trimmed name to the duplicate lookup, and Child_Create starts it at 0.
            get
            {
                return GetProperty(TagIdProperty);
            }
            set
            {
                SetProperty(TagIdProperty, value);
            }
        }

        /// <summary>
        /// 内部监控点类型
        /// </summary>
        public static readonly PropertyInfo<AddressMonitorInternalType> MonitorInternalTagTypeProperty = RegisterProperty<AddressMonitorInternalType>(c => c.MonitorInternalTagType);

        /// <summary>
        /// 内部监控点类型
        /// </summary>
        public AddressMonitorInternalType MonitorInternalTagType
        {
            get
            {
                // Child_Create and Child_Fetch both set Monitor, and Save always writes
                // AddressMonitorInternalTypeDto.Monitor whatever value this property holds.
                return GetProperty(MonitorInternalTagTypeProperty);
            }
            set
            {
                SetProperty(MonitorInternalTagTypeProperty, value);
            }
        }

        /// <summary>
        /// 名称属性
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// 名称属性
        /// </summary>
        public string Name
        {
            get
            {
                // The name rule checks this on every change. It must be non-blank after trimming
                // and must not be found by the database lookup. The address's device must not be
                // one of the project's variable-tag devices, and the name may be at most 40
                // characters.
                return GetProperty(NameProperty);
            }
            set
            {
                SetProperty(NameProperty, value);
            }
        }

        /// <summary>
        /// 监测点地址类型
        /// </summary>
        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);

        /// <summary>
        /// 监测点地址类型
        /// </summary>
        public AddressType AddressType
        {
            get
            {
                // Setting this runs the rule that copies it into VariableAddress.AddressType,
                // creating the address first if it is absent. Through the Dependency rules it also
                // rechecks DataType, DecimalPlace and DeadZone.
                return GetProperty(AddressTypeProperty);
            }
            set
            {
                SetProperty(AddressTypeProperty, value);
            }
        }

        /// <summary>
        /// 监测点(位号)地址属性
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressProperty = RegisterProperty<AddressInfo>(p => p.VariableAddress, RelationshipTypes.Child);

        /// <summary>
        /// 监测点(位号)地址属性
        /// </summary>
        public AddressInfo VariableAddress
        {
            get
            {
                // The property is registered with RelationshipTypes.Child, so CSLA treats the
                // AddressInfo as an owned child and its property changes reach OnChildChanged.
                // Save delegates to its Save method to fill the nested DTO.
                return GetProperty<AddressInfo>(AddressProperty);
            }
            set
            {
                SetProperty(AddressProperty, value);
            }
        }

        /// <summary>
        /// 监测点数据类型
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);

        /// <summary>
        /// 监测点数据类型
        /// </summary>
        public DataType DataType
        {
            get
            {
                // When AddressType is Real, this decides whether the dead-zone decimal check
                // applies; changing it rechecks DecimalPlace and DeadZone.
                return GetProperty(DataTypeProperty);
            }
            set
            {
                SetProperty(DataTypeProperty, value);
            }
        }

        /// <summary>
        /// 小数长度
        /// </summary>
        public static readonly PropertyInfo<int> DecimalPlaceProperty = RegisterProperty<int>(c => c.DecimalPlace);

        /// <summary>
        /// 小数长度
        /// </summary>
        public int DecimalPlace
        {
            get
            {
                // This is the upper bound on the digits after the point in DeadZone's invariant
                // text, enforced only when AddressType is Real. Changing it rechecks DeadZone.
                return GetProperty(DecimalPlaceProperty);
            }
            set
            {
                SetProperty(DecimalPlaceProperty, value);
            }
        }

        /// <summary>   
        /// 整数长度  
        /// </summary>  
        public static readonly PropertyInfo<int> IntergerPlaceProperty = RegisterProperty<int>(c => c.IntergerPlace);

        /// <summary>
        /// 整数长度
        /// </summary>
        public int IntergerPlace
        {
            get { return GetProperty(IntergerPlaceProperty); }
            set { SetProperty(IntergerPlaceProperty, value); }
        }

        /// <summary>
        /// 数据字符长度
        /// </summary>
        public static readonly PropertyInfo<int> StringLengthProperty = RegisterProperty<int>(c => c.StringLength);

        /// <summary>
        /// 数据字符长度
        /// </summary>
        public int StringLength
        {
            get { return GetProperty(StringLengthProperty); }
            set { SetProperty(StringLengthProperty, value); }
        }

        /// <summary>
        /// 数据字符编码
        /// </summary>
        public static readonly PropertyInfo<string> EncodingProperty = RegisterProperty<string>(c => c.Encode);

        /// <summary>
        /// 数据字符编码
        /// </summary>  
        public string Encode
        {
            // Persisted in the DTO's Encoding field; Child_Create sets it to "Unicode".
            get { return GetProperty(EncodingProperty); }
            set { SetProperty(EncodingProperty, value); }
        }

        /// <summary>   
        /// 高低字节转换
        /// </summary>    
        public static readonly PropertyInfo<bool> IsPossibleHighLowProperty = RegisterProperty<bool>(c => c.IsPossibleHighLow);

        /// <summary>
        /// 高低字节转换
        /// </summary>
        public bool IsPossibleHighLow
        {
            get { return GetProperty(IsPossibleHighLowProperty); }
            set { SetProperty(IsPossibleHighLowProperty, value); }
        }

        /// <summary>   
        /// 读写属性  
        /// </summary>
        public static readonly PropertyInfo<int> ReadWriteTypeProperty = RegisterProperty<int>(c => c.ReadWriteType);

        /// <summary>
        /// 读写属性
        /// </summary>
        public int ReadWriteType
        {
            get { return GetProperty(ReadWriteTypeProperty); }
            set { SetProperty(ReadWriteTypeProperty, value); }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public static readonly PropertyInfo<string> UnitProperty = RegisterProperty<string>(c => c.Unit);

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return GetProperty(UnitProperty); }
            set { SetProperty(UnitProperty, value); }
        }

        /// <summary>
        /// 转换属性
        /// </summary>
        public static readonly PropertyInfo<int> ConversionProperty = RegisterProperty<int>(c => c.Conversion);

        /// <summary>
        /// 转换属性
        /// </summary>
        public int Conversion
        {
            get { return GetProperty(ConversionProperty); }
            set { SetProperty(ConversionProperty, value); }
        }

        /// <summary>
        /// 工程最小值
        /// </summary>
        public static readonly PropertyInfo<string> MinValueProperty = RegisterProperty<string>(c => c.MinValue);

        /// <summary>
        /// 工程最小值
        /// </summary>
        public string MinValue
        {
            // Kept as text so it can hold any data type's bound, including the empty string used
            // for Bool and String. Child_Create fills it from GetMaxMinValue.
            get { return GetProperty(MinValueProperty); }
            set { SetProperty(MinValueProperty, value); }
        }

        /// <summary>
        /// 工程最大值
        /// </summary>
        public static readonly PropertyInfo<string> MaxValueProperty = RegisterProperty<string>(c => c.MaxValue);

        /// <summary>
        /// 工程最大值
        /// </summary>
        public string MaxValue
        {
            get { return GetProperty(MaxValueProperty); }
            set { SetProperty(MaxValueProperty, value); }
        }

        /// <summary>   
        /// 原始最小值  
        /// </summary>  
        public static readonly PropertyInfo<string> MinProportionProperty = RegisterProperty<string>(c => c.MinProportion);

        /// <summary>
        /// 原始最小值
        /// </summary>
        public string MinProportion
        {
            get { return GetProperty(MinProportionProperty); }
            set { SetProperty(MinProportionProperty, value); }
        }

        /// <summary>
        /// 原始最大值  
        /// </summary>  
        public static readonly PropertyInfo<string> MaxProportionProperty = RegisterProperty<string>(c => c.MaxProportion);
        /// <summary>
        /// 原始最大值
        /// </summary>
        public string MaxProportion
        {
            get { return GetProperty(MaxProportionProperty); }
            set { SetProperty(MaxProportionProperty, value); }
        }
        /// <summary>
        /// 增益值
        /// </summary>
        public static readonly PropertyInfo<string> GainValueProperty = RegisterProperty<string>(c => c.GainValue);
        /// <summary>
        /// 增益值
        /// </summary>
        public string GainValue
        {
            get { return GetProperty(GainValueProperty); }
            set { SetProperty(GainValueProperty, value); }
        }
        /// <summary>
        /// 偏移值
        /// </summary>
        public static readonly PropertyInfo<string> OffsetValueProperty = RegisterProperty<string>(c => c.OffsetValue);
        /// <summary>
        /// 偏移值
        /// </summary>
        public string OffsetValue
        {
            get { return GetProperty(OffsetValueProperty); }
            set { SetProperty(OffsetValueProperty, value); }
        }
        /// <summary>
        /// 死区属性
        /// </summary>
        public static readonly PropertyInfo<decimal> DeadZoneProperty = RegisterProperty<decimal>(c => c.DeadZone);
        /// <summary>
        /// 死区属性
        /// </summary>
        public decimal DeadZone
        {
            // A decimal keeps its scale, so 0.50m formats as "0.50" and counts as two decimal
            // places in the dead-zone rule, even though the value equals 0.5.
            get { return GetProperty(DeadZoneProperty); }
            set { SetProperty(DeadZoneProperty, value); }
        }

        /// <summary>
        /// 组名称
        /// </summary>
        public static readonly PropertyInfo<string> GroupNameProperty = RegisterProperty<string>(c => c.GroupName, RelationshipTypes.Child);
        /// <summary>
        /// 组名称
        /// </summary>
        public string GroupName
        {
            // The group rule requires this to be non-null and non-empty. Child_Create leaves it
            // unset, so a new point fails this rule until a group is assigned.
            get { return GetProperty(GroupNameProperty); }
            set { SetProperty(GroupNameProperty, value); }
        }


        #endregion

        #region BusinessRules

        /// <summary>
        /// 业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Registers this type's Lambda and Dependency rules first, then lets the base class
            // add its own.
            CustomRule();

            base.AddBusinessRules();
        }

        /// <summary>
        /// 自定义验证
        /// </summary>
        private void CustomRule()
        {
            var nameRule = new Lambda(NameProperty, t =>
            {
                var model = (MqttAddressMonitorPointInfo)t.Target;
                // A blank or whitespace-only name adds one error and returns at once, so the
                // lookup, device and length checks do not run for it.
                if (string.IsNullOrEmpty(model.Name.Trim()))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataInfo.NameNotNull}"));
                    return;
                }
                // Any row the data-layer lookup returns for the trimmed name and this TagId is
                // reported as a name clash. Only when no row comes back is the address's DeviceId
                // compared against the project's variable-tag devices, which also yields an error
                // on a match.
                if (DAL.IotMqttDAL.GetIotMqttMonitorPointByName(model.Name.Trim(), model.TagId).Rows.Count > 0)
                {
                    t.AddErrorResult(
                        StringParser.Parse(
                            "${res:FenviDor.The.monitoring.point.name.cannotbeempty}"));
                }
                else if (model.VariableAddress != null &&
                         HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices.Where(
                             x => x.Id == model.VariableAddress.DeviceId).Any())
                {
                    t.AddErrorResult(
                        StringParser.Parse(
                            "${res:FenviDor.iotmqtt.Generate.Variablelabeldrivernotsupportedpleasereselectdevice}"));
                }
                // Length is measured on the untrimmed Name, so leading and trailing spaces count
                // toward the 40-character limit. This check always runs after the clash and device
                // checks, so it can add a second error.
                if (model.Name.Length > 40)
                {
                    t.AddErrorResult(
                        StringParser.Parse(
                            "${res:FenviDor.mqtt.The.name.can.entered.with.maximum.of.characters}"));
                }
            });
            BusinessRules.AddRule(nameRule);

            // Whenever AddressType is checked, this rule makes the child address's AddressType
            // equal to this object's, first creating an AddressInfo child if none exists. It never
            // adds an error; it only synchronises state.
            var addressTypeRule = new Lambda(AddressTypeProperty, t =>
            {
                var model = (MqttAddressMonitorPointInfo)t.Target;
                if (model.VariableAddress == null)
                {
                    model.VariableAddress = AddressInfo.CreateAsChild();
                    model.VariableAddress.AddressType = model.AddressType;
                }
                model.VariableAddress.AddressType = model.AddressType;
            });
            BusinessRules.AddRule(addressTypeRule);

            var grouprule = new Lambda(GroupNameProperty, t =>
            {
                var model = (MqttAddressMonitorPointInfo)t.Target;
                // A null and an empty group name are treated alike; whitespace-only text passes.
                if (string.IsNullOrEmpty(model.GroupName))
                {
                    t.AddErrorResult(
                        StringParser.Parse("${res:iotmqtt.System.Group.name.cannot.be.empty}"));
                }
            });
            BusinessRules.AddRule(grouprule);

            // 先操作外因属性，再操作本属性
            BusinessRules.AddRule(new Dependency(AddressTypeProperty, DataTypeProperty, DecimalPlaceProperty, DeadZoneProperty));
            // A Dependency makes a change to its first property rerun the rules of the properties
            // after it. Together with the AddressType dependency above, this chain keeps the
            // DeadZone check current whether AddressType, DataType or DecimalPlace changes.
            BusinessRules.AddRule(new Dependency(DataTypeProperty, DecimalPlaceProperty, DeadZoneProperty));
            BusinessRules.AddRule(new Dependency(DecimalPlaceProperty, DeadZoneProperty));

            #region 死区小数规则

            var valueDigitsRule = new Lambda(DeadZoneProperty, t =>
            {
                var model = (MqttAddressMonitorPointInfo)t.Target;
                AddressType addressType = model.AddressType;
                // Only AddressType.Real leads to a check; Default and any other address type leave
                // DeadZone unchecked.
                switch (addressType)
                {
                    case AddressType.Default:
                        break;
                    case AddressType.Real:

                        // Listed numeric data types get the decimal-places check; Bool, String and
                        // any unlisted type skip it.
                        switch (model.DataType)
                        {
                            case DataType.SInt:
                            case DataType.USINT:
                            case DataType.Int:
                            case DataType.UInt:
                            case DataType.BCD:
                            case DataType.Int32:
                            case DataType.UDINT:
                            case DataType.UInt64:
                            case DataType.Float:
                            case DataType.Int64:
                            case DataType.Word:
                            case DataType.DWord:
                            case DataType.TIME:
                            case DataType.Real:
                                // The rule counts the digits after the point in the invariant
                                // text. With DeadZone 0.125 and DecimalPlace 2, the text is
                                // "0.125", index is 1 and decimalCount is 5 - 1 - 1 = 3, which
                                // exceeds 2, so an error is added.
                                string result = model.DeadZone.ToString(CultureInfo.InvariantCulture);
                                int index = result.IndexOf('.');
                                var decimalCount = result.Length - index - 1;
                                // A whole number such as 5 has no '.', so index is -1. The check
                                // is skipped, even though decimalCount would come out as 1 - (-1)
                                // - 1 = 1.
                                if (index > 0 && decimalCount > model.DecimalPlace)
                                {
                                    t.AddErrorResult(
                                        StringParser.Parse(
                                            "${res:iotmqtt.The.The.data.is.illegal.please.check.the.decimal.places}"));
                                }
                                break;
                            case DataType.Bool:
                            case DataType.String:
                                break;
                        }
                        break;
                }
            });
            BusinessRules.AddRule(valueDigitsRule);
            #endregion


        }

        #region override function
        /// <summary>
        /// 当有子属性修改事触发
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handler runs first. When the owned address's DeviceId changes, the Name
            // rules are rerun, because the name rule's device check reads
            // VariableAddress.DeviceId.
            base.OnChildChanged(e);
            #region 地址变化引起的命名问题

            if (e.PropertyChangedArgs.PropertyName == AddressInfo.DeviceIdProperty.Name)
            {
                PropertyHasChanged(NameProperty);
            }
            #endregion
        }

        /// <summary>
        /// 属性改变前调用
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
            #region 地址变化引起的命名问题

            // This compares this object's own changing property name with AddressInfo's DeviceId
            // property name; on a match the Name rules are rerun.
            if (propertyName == AddressInfo.DeviceIdProperty.Name)
            {
                PropertyHasChanged(NameProperty);
            }
            #endregion
        }

        /// <summary>
        /// 属性改变后调用
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        #endregion
        #endregion

        #region DataPortal

        /// <summary>
        /// 添加对象工厂方法。
        /// </summary>
        /// <returns>对象被添加</returns>
        public static MqttAddressMonitorPointInfo CreateAsChild()
        {
            // Goes through CSLA's data portal, which builds the object as a child and invokes
            // Child_Create.
            return DataPortal.CreateChild<MqttAddressMonitorPointInfo>();
        }

        /// <summary>
        /// 添加对象界定工厂方法。
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without running a rule per
            // assignment; the rules run once afterwards in base.Child_Create.
            using (BypassPropertyChecks)
            {
                TagId = 0;
                MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                Name = "";
                AddressType = AddressType.Default;
                // Creates a fresh AddressInfo child and turns off its editor flags for word count,
                // data type, speed, system register, address and station references, and label.
                VariableAddress = AddressInfo.CreateAsChild();
                VariableAddress.AddressType = AddressType.Default;
                DataType = DataType.SInt;
                // VariableAddress.DataType is copied while DataType is still SInt. The later
                // assignment of String changes only this object's DataType, so the address keeps
                // SInt.
                VariableAddress.DataType = DataType;
                VariableAddress.WordCountIsVisible = false;
                VariableAddress.DataTypeIsVisible = false;
                VariableAddress.SpeedIsVisible = false;
                VariableAddress.SysRegIsVisible = false;
                VariableAddress.UseAddressReferenceIsVisible = false;
                VariableAddress.UseStationReferenceIsVisible = false;
                VariableAddress.UseAddressReference = false;
                VariableAddress.AddressLabelIsVisible = false;
                DataType = DataType.String;
                DecimalPlace = 0;
                IntergerPlace = 4;
                StringLength = 1;
                Encode = "Unicode";
                ReadWriteType = 0;
                object minValue, maxValue;
                // DataType is String by this point, so GetMaxMinValue yields empty strings and
                // MinValue and MaxValue start as empty text.
                GetMaxMinValue(out minValue, out maxValue, DataType);
                MinValue = minValue.ToString();
                MaxValue = maxValue.ToString();
                // Scaling defaults are gain 1, offset 0, a raw range of 0 to 100, and no dead
                // zone.
                GainValue = "1";
                OffsetValue = "0";
                Unit = "";
                MinProportion = "0";
                MaxProportion = "100";
                DeadZone = 0m;
            }

            // After the bypass block closes, this base call checks every rule. A new point
            // therefore starts with errors for its empty Name and unset GroupName.
            base.Child_Create();
        }

        /// <summary>
        /// 让Mqtt(Iot)的数据初始化
        /// </summary>
        /// <param name="mqttAddressMonitorPointInfoDto"></param>
        /// <returns></returns>
        public static MqttAddressMonitorPointInfo FetchAsChild(MqttAddressMonitorPointInfoDto mqttAddressMonitorPointInfoDto)
        {
            // The DTO is passed through the data portal as the only criteria argument and arrives
            // in Child_Fetch.
            return DataPortal.FetchChild<MqttAddressMonitorPointInfo>(new object[] { mqttAddressMonitorPointInfoDto });

        }

        /// <summary>
        /// 对象获取方法FetchChild调用
        /// </summary>
        /// <param name="addressLabelInfoDto"></param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(MqttAddressMonitorPointInfoDto addressLabelInfoDto)
        {
            // A null DTO is rejected before any property is touched.
            if (addressLabelInfoDto == null)
                throw new ArgumentNullException("addressLabelInfoDto");
            // Unlike Child_Create, this method makes no base call or rule check after the block,
            // so the loaded values are not validated here.
            using (BypassPropertyChecks)
            {
                // Convert.ToInt32 maps a null string to 0 and throws FormatException on
                // non-numeric text.
                TagId = Convert.ToInt32(addressLabelInfoDto.TagId);
                MonitorInternalTagType = AddressMonitorInternalType.Monitor; //目前只有内部监控点这种类型
                Name = addressLabelInfoDto.Name;
                AddressType = AddressTypeExtension.FromDto(addressLabelInfoDto.AddressType);
                // The address is replaced only when the DTO carries one; otherwise VariableAddress
                // keeps whatever value it already holds.
                if (addressLabelInfoDto.VariableAddress != null)
                {
                    VariableAddress = AddressInfo.FetchAsChild(addressLabelInfoDto.VariableAddress);
                }
                // Enum values go through the FromDto extension helpers; the remaining fields are
                // copied as they are.
                DataType = DataTypeExtension.FromDto(addressLabelInfoDto.DataType);
                DecimalPlace = addressLabelInfoDto.DecimalPlace;
                IntergerPlace = addressLabelInfoDto.IntergerPlace;
                StringLength = addressLabelInfoDto.StringLength;
                Encode = addressLabelInfoDto.Encoding;
                ReadWriteType = addressLabelInfoDto.ReadWriteType;
                MinValue = addressLabelInfoDto.MinValue;
                MaxValue = addressLabelInfoDto.MaxValue;
                GainValue = addressLabelInfoDto.GainValue;
                OffsetValue = addressLabelInfoDto.OffsetValue;
                Unit = addressLabelInfoDto.Unit;
                MinProportion = addressLabelInfoDto.MinProportion;
                MaxProportion = addressLabelInfoDto.MaxProportion;
                DeadZone = addressLabelInfoDto.DeadZone;
                GroupName = addressLabelInfoDto.GroupName;
            }

        }


        /// <summary>
        /// 用于把对象数据存回数作方法SaveChild调用
        /// </summary>
        /// <param name="addressLabelInfoDto"></param>
        /// <returns></returns>
        public MqttAddressMonitorPointInfoDto Save(MqttAddressMonitorPointInfoDto addressLabelInfoDto)
        {
            // Fills the caller's DTO in place and returns that same instance. TagId goes out as
            // text, matching the Convert.ToInt32 in Child_Fetch.
            addressLabelInfoDto.TagId = TagId.ToString();
            // This is written as Monitor regardless of MonitorInternalTagType.
            addressLabelInfoDto.MonitorInternalTagTypeDto = AddressMonitorInternalTypeDto.Monitor;
            addressLabelInfoDto.Name = Name;
            addressLabelInfoDto.AddressType = AddressTypeExtension.ToDto(AddressType);
            // A missing nested address DTO is created first so VariableAddress.Save has a target
            // to fill.
            if (addressLabelInfoDto.VariableAddress == null)
                addressLabelInfoDto.VariableAddress = new AddressInfoDto();
            VariableAddress.Save(addressLabelInfoDto.VariableAddress);
            addressLabelInfoDto.DataType = DataTypeExtension.ToDto(DataType);
            addressLabelInfoDto.DecimalPlace = DecimalPlace;
            addressLabelInfoDto.IntergerPlace = IntergerPlace;
            addressLabelInfoDto.StringLength = StringLength;
            addressLabelInfoDto.Encoding = Encode;
            addressLabelInfoDto.ReadWriteType = ReadWriteType;
            addressLabelInfoDto.MinValue = MinValue;
            addressLabelInfoDto.MaxValue = MaxValue;
            addressLabelInfoDto.GainValue = GainValue;
            addressLabelInfoDto.OffsetValue = OffsetValue;
            addressLabelInfoDto.Unit = Unit;
            addressLabelInfoDto.MinProportion = MinProportion;
            addressLabelInfoDto.MaxProportion = MaxProportion;
            addressLabelInfoDto.DeadZone = DeadZone;
            addressLabelInfoDto.GroupName = GroupName;
            return addressLabelInfoDto;
        }

        #endregion


        #region 辅助函数

        /// <summary>
        /// 根据数据类型得到数据的最大值最小值
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="dataType"></param>
        private static void GetMaxMinValue(out object min, out object max, DataType dataType)
        {
            // Each bound is boxed in the CLR type that matches the data type; for example, Int
            // gives short -32768 and 32767, and BCD gives ushort 0 and 9999. Callers receive them
            // as objects and turn them into text.
            switch (dataType)
            {
                case DataType.SInt:
                case DataType.USINT:
                case DataType.Word:
                    min = (ushort)0;
                    max = (ushort)65535;
                    break;
                case DataType.Int:
                    min = (short)-32768;
                    max = (short)32767;
                    break;
                case DataType.UInt:
                case DataType.DWord:
                case DataType.TIME:
                    min = (uint)0;
                    max = uint.MaxValue;
                    break;
                case DataType.Int32:
                    min = int.MinValue;
                    max = int.MaxValue;
                    break;
                case DataType.BCD:
                    min = Convert.ToUInt16(0);
                    max = Convert.ToUInt16(9999);
                    break;
                case DataType.UDINT:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(99999999);
                    break;
                // Float uses the int range converted to single, about -2.1e9 to 2.1e9.
                case DataType.Float:
                    min = Convert.ToSingle(int.MinValue);
                    max = Convert.ToSingle(int.MaxValue);
                    break;
                // Bool has no numeric range, so both bounds are empty strings, as they are for
                // String.
                case DataType.Bool:
                    min = string.Empty;
                    max = string.Empty;
                    break;
                // Real is bounded at plus or minus 1e19, as doubles.
                case DataType.Real:
                    min = -Convert.ToDouble(1e19);
                    max = Convert.ToDouble(1e19);
                    break;
                case DataType.UInt64:
                    min = (ulong)0;
                    max = ulong.MaxValue;
                    break;
                case DataType.Int64:
                    min = long.MinValue;
                    max = long.MaxValue;
                    break;
                case DataType.String:
                    min = string.Empty;
                    max = string.Empty;
                    break;
                // Any value not matched above throws InvalidEnumArgumentException, which carries
                // the rejected value as an int.
                default:
                    throw new InvalidEnumArgumentException("dataType", (int)dataType, typeof(DataType));
            }
        }
        #endregion
    }
}
