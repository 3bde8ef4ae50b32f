/*
 * A monitor point description for MQTT. It builds on the CSLA-backed base class that holds the
 * selection flag and TagId, but its own fields are ordinary auto-properties that raise no change
 * notifications. The constructor builds a default point with a tag-type AddressInfo, turns off
 * several of that address's visibility flags, and uses GetMaxMinValue to derive the range text.
 * Two mapping methods convert between the model and MqttAddressMonitorPointInfoDto. Neither reads
 * the instance it is called on, so any instance, even a freshly constructed one, can be used to
 * call them.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using Csla;
using Csla.Rules;

using ICSharpCode.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Model;
using System.Windows;
using Torvoto.Annotations;


namespace FenviDor.Models.HMI.MqttModel
{
    public class MqttAddressMonitorPointInfoModel : MqttMonitorPointeExCommt
    {
        #region 属性
        public AddressMonitorInternalType MonitorInternalTagType { get; set; }

        /// <summary>
        /// 名称属性
        /// </summary>
        public string Name { get; set; }


        /// <summary>
        /// 变量类型属性
        /// </summary>
        public AddressType AddressType
        {
            get;
            set;
        }


        /// <summary>
        /// 变量地址属性
        /// </summary>
        public AddressInfo VariableAddress
        {
            get;
            set;
        }

        /// <summary>
        /// 数据类型属性
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// 整数位数属性
        /// </summary>    
        public int IntergerPlace { get; set; }

        /// <summary>
        /// 小数位数属性
        /// </summary>    

        public int DecimalPlace { get; set; }
        /// <summary>
        /// 字符串长度属性
        /// </summary>
        public int StringLength { get; set; }
        /// <summary>
        /// 编码属性
        /// </summary>
        public string Encode { get; set; }
        /// <summary>
        /// 高低位置换属性
        /// </summary>
        public bool IsPossibleHighLow { get; set; }

        /// <summary>
        /// 读写类型属性
        /// </summary>
        public int ReadWriteType { get; set; }

        /// <summary>
        /// 单位属性
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 数据转换类型属性
        /// 0--无转换、1--(数值类型)线性转换、2--(字符串类型)数据替换
        /// </summary>
        public int Conversion { get; set; }

        /// <summary>
        /// 数值范围下限属性
        /// </summary>
        public string MinValue { get; set; }

        /// <summary>
        /// 数值范围上限属性
        /// </summary>
        public string MaxValue { get; set; }

        /// <summary>
        ///工程数值范围下限
        /// </summary>
        public string MinProportion { get; set; }
        /// <summary>
        ///工程数值范围上限
        /// </summary>
        public string MaxProportion { get; set; }

        /// <summary>
        /// 增益属性
        /// </summary>
        public string GainValue { get; set; }

        /// <summary>
        /// 偏移量属性
        /// </summary>
        public string OffsetValue { get; set; }

        /// <summary>
        /// 死区
        /// </summary>
        public decimal DeadZone { get; set; }

        public string GroupName { get; set; }
        #endregion

        public MqttAddressMonitorPointInfoModel()
        {
            MonitorInternalTagType = AddressMonitorInternalType.Monitor;
            AddressType = AddressType.Tag;
            // A fresh child address is created for each model, so every point owns its own
            // AddressInfo.
            VariableAddress = AddressInfo.CreateAsChild();
            VariableAddress.AddressType = AddressType.Tag;
            DataType = DataType.UShort;
            // The address takes DataType while it is still UShort. The later switch to ASCII on
            // the model is not copied across, so a new model has DataType ASCII but
            // VariableAddress.DataType UShort.
            VariableAddress.DataType = DataType;
            VariableAddress.WordCountIsVisible = false;
            VariableAddress.DataTypeIsVisible = false;
            VariableAddress.SpeedIsVisible = false;
            VariableAddress.SysRegIsVisible = false;
            VariableAddress.UseAddressReferenceIsVisible = false;
            VariableAddress.UseStationReferenceIsVisible = false;
            VariableAddress.UseAddressReference = false;
            VariableAddress.AddressLabelIsVisible = false;
            // ASCII is the model's final default type, and it is also the type passed to
            // GetMaxMinValue below.
            DataType = DataType.ASCII;
            DecimalPlace = 0;
            IntergerPlace = 4;
            StringLength = 1;
            Encode = "Unicode";
            ReadWriteType = 0;
            object minValue;
            object maxValue;
            // For ASCII both outputs are string.Empty, so a new model starts with empty MinValue
            // and MaxValue text. Gain "1", offset "0" and the "0" to "100" engineering range are
            // then set as text.
            GetMaxMinValue(out minValue, out maxValue, DataType);
            MinValue = minValue.ToString();
            MaxValue = maxValue.ToString();
            GainValue = 1.ToString();
            OffsetValue = 0.ToString();
            Unit = "";
            MinProportion = 0.ToString();
            MaxProportion = 100.ToString();
            DeadZone = 0;
        }
        /// <summary>
        /// Returns each data type's range as a boxed value of the matching CLR type, so ToString
        /// gives plain numeric text. For example, UInt32 yields 0 and 4294967295, BCD16 yields 0
        /// and 9999, and BCD32 yields 0 and 99999999. UShort, QWord and EWord share the 16-bit
        /// unsigned range, and UInt32, QDWord and EDWord share the 32-bit one. String and ASCII
        /// give empty strings.
        /// </summary>
        private void GetMaxMinValue(out object min, out object max, DataType dataType)
        {
            switch (dataType)
            {
                case DataType.UShort:
                case DataType.QWord:
                case DataType.EWord:
                    min = (ushort)0;
                    max = (ushort)65535;
                    break;
                case DataType.Short:
                    min = (short)-32768;
                    max = (short)32767;
                    break;
                case DataType.UInt32:
                case DataType.QDWord:
                case DataType.EDWord:
                    min = (uint)0;
                    max = 0xffffffff;
                    break;
                case DataType.Int32:
                    min = int.MinValue;
                    max = int.MaxValue;
                    break;
                case DataType.BCD16:
                    min = Convert.ToUInt16(0);
                    max = Convert.ToUInt16(9999);
                    break;
                case DataType.BCD32:
                    min = Convert.ToUInt32(0);
                    max = Convert.ToUInt32(99999999);
                    break;
                case DataType.Float:
                    // Float reuses the Int32 bounds converted to single precision, so its range is
                    // about plus or minus 2.1 billion, not the full float range.
                    min = Convert.ToSingle(int.MinValue);
                    max = Convert.ToSingle(int.MaxValue);
                    break;
                case DataType.String:
                    min = string.Empty;
                    max = string.Empty;
                    break;
                case DataType.Double:
                    // Double uses plus and minus 1e19. That literal exceeds long.MaxValue, so it
                    // is typed as ulong before the conversion to double.
                    min = -Convert.ToDouble(10000000000000000000);
                    max = Convert.ToDouble(10000000000000000000);
                    break;
                case DataType.UInt64:
                    min = (ulong)0;
                    max = 0xffffffffffffffff;
                    break;
                case DataType.Int64:
                    min = Int64.MinValue;
                    max = Int64.MaxValue;
                    break;
                case DataType.ASCII:
                    min = string.Empty;
                    max = string.Empty;
                    break;
                default:
                    // Any DataType value without a case throws InvalidEnumArgumentException. The
                    // throw also satisfies the rule that both out parameters be assigned on every
                    // returning path.
                    throw new InvalidEnumArgumentException("dataType", (int)dataType, typeof(DataType));
            }
        }

        /// <summary>
        /// Builds a new model from the DTO and does not touch this instance. MonitorInternalTagType
        /// is Internal when the DTO holds Internal, otherwise Monitor.
        /// </summary>
        public MqttAddressMonitorPointInfoModel GetMqttAddressMonitorPointInfoModel(MqttAddressMonitorPointInfoDto addressLabelInfoDto)
        {
            // Starts from the constructor defaults, so a value survives only where the code below
            // skips the assignment, as with a missing VariableAddress.
            MqttAddressMonitorPointInfoModel mqttAddressMonitorPointInfo = new MqttAddressMonitorPointInfoModel();
            // TagId arrives as text. Convert.ToInt32 turns a null string into 0 and throws
            // FormatException on non-numeric text such as "abc".
            mqttAddressMonitorPointInfo.TagId = Convert.ToInt32(addressLabelInfoDto.TagId);
            // Only Internal maps to Internal. Monitor and any other DTO value become Monitor.
            switch (addressLabelInfoDto.MonitorInternalTagTypeDto)
            {
                case AddressMonitorInternalTypeDto.Internal:
                    mqttAddressMonitorPointInfo.MonitorInternalTagType = AddressMonitorInternalType.Internal;
                    break;
                default:
                    mqttAddressMonitorPointInfo.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                    break;
            }
            mqttAddressMonitorPointInfo.Name = addressLabelInfoDto.Name;
            mqttAddressMonitorPointInfo.AddressType = addressLabelInfoDto.AddressType.FromDto();
            // A null DTO address leaves the constructor's default tag-type AddressInfo in place.
            if (addressLabelInfoDto.VariableAddress != null)
            {
                mqttAddressMonitorPointInfo.VariableAddress = AddressInfo.FetchAsChild(addressLabelInfoDto.VariableAddress);
            }
            // The remaining values are copied as they are, nulls included, so they overwrite
            // defaults such as gain "1" and the 0 to 100 proportions. No range or text check is
            // made, and IsSelected is not mapped, so it stays false.
            mqttAddressMonitorPointInfo.DataType = addressLabelInfoDto.DataType.FromDto();
            mqttAddressMonitorPointInfo.DecimalPlace = addressLabelInfoDto.DecimalPlace;
            mqttAddressMonitorPointInfo.IntergerPlace = addressLabelInfoDto.IntergerPlace;
            mqttAddressMonitorPointInfo.StringLength = addressLabelInfoDto.StringLength;
            mqttAddressMonitorPointInfo.Encode = addressLabelInfoDto.Encoding;
            mqttAddressMonitorPointInfo.ReadWriteType = addressLabelInfoDto.ReadWriteType;
            mqttAddressMonitorPointInfo.MinValue = addressLabelInfoDto.MinValue;
            mqttAddressMonitorPointInfo.MaxValue = addressLabelInfoDto.MaxValue;
            mqttAddressMonitorPointInfo.GainValue = addressLabelInfoDto.GainValue;
            mqttAddressMonitorPointInfo.OffsetValue = addressLabelInfoDto.OffsetValue;
            mqttAddressMonitorPointInfo.Unit = addressLabelInfoDto.Unit;
            mqttAddressMonitorPointInfo.MinProportion = addressLabelInfoDto.MinProportion;
            mqttAddressMonitorPointInfo.MaxProportion = addressLabelInfoDto.MaxProportion;
            mqttAddressMonitorPointInfo.DeadZone = addressLabelInfoDto.DeadZone;
            mqttAddressMonitorPointInfo.GroupName = addressLabelInfoDto.GroupName;
            return mqttAddressMonitorPointInfo;
        }

        /// <summary>
        /// Builds a new DTO from the model passed in, not from this instance. IsSelected is not
        /// written.
        /// </summary>
        public MqttAddressMonitorPointInfoDto SetMqttAddressMonitorPointInfoModel(MqttAddressMonitorPointInfoModel monitorPointInfoModel)
        {
            MqttAddressMonitorPointInfoDto mqttAddressMonitorPointInfoDto=new MqttAddressMonitorPointInfoDto();
            // TagId is written as decimal text, so 42 becomes "42", which the reverse mapping
            // parses back.
            mqttAddressMonitorPointInfoDto.TagId = monitorPointInfoModel.TagId.ToString();
            // Values other than Monitor and Internal match no case and leave the DTO field at its
            // default.
            switch (monitorPointInfoModel.MonitorInternalTagType)
            {
                case AddressMonitorInternalType.Monitor:
                    mqttAddressMonitorPointInfoDto.MonitorInternalTagTypeDto = AddressMonitorInternalTypeDto.Monitor;
                    break;
                case AddressMonitorInternalType.Internal:
                    mqttAddressMonitorPointInfoDto.MonitorInternalTagTypeDto = AddressMonitorInternalTypeDto.Internal;
                    break;
            }
            mqttAddressMonitorPointInfoDto.Name = monitorPointInfoModel.Name;
            mqttAddressMonitorPointInfoDto.AddressType = monitorPointInfoModel.AddressType.ToDto();
            // Makes sure a target AddressInfoDto exists. If the model has no address, the DTO
            // still carries an empty new AddressInfoDto.
            if (mqttAddressMonitorPointInfoDto.VariableAddress==null)
            {
                mqttAddressMonitorPointInfoDto.VariableAddress=new AddressInfoDto();
            }
            if (monitorPointInfoModel.VariableAddress!=null)
            {
                // The model's address writes its own fields into that target through its Save.
                monitorPointInfoModel.VariableAddress.Save(mqttAddressMonitorPointInfoDto.VariableAddress);
            }
            // The rest is copied one to one, mirroring the reverse mapping, with Encode stored
            // under Encoding.
            mqttAddressMonitorPointInfoDto.DataType = monitorPointInfoModel.DataType.ToDto();
            mqttAddressMonitorPointInfoDto.DecimalPlace = monitorPointInfoModel.DecimalPlace;
            mqttAddressMonitorPointInfoDto.IntergerPlace = monitorPointInfoModel.IntergerPlace;
            mqttAddressMonitorPointInfoDto.StringLength = monitorPointInfoModel.StringLength;
            mqttAddressMonitorPointInfoDto.Encoding = monitorPointInfoModel.Encode;
            mqttAddressMonitorPointInfoDto.ReadWriteType = monitorPointInfoModel.ReadWriteType;
            mqttAddressMonitorPointInfoDto.MinValue = monitorPointInfoModel.MinValue;
            mqttAddressMonitorPointInfoDto.MaxValue = monitorPointInfoModel.MaxValue;
            mqttAddressMonitorPointInfoDto.GainValue = monitorPointInfoModel.GainValue;
            mqttAddressMonitorPointInfoDto.OffsetValue = monitorPointInfoModel.OffsetValue;
            mqttAddressMonitorPointInfoDto.Unit = monitorPointInfoModel.Unit;
            mqttAddressMonitorPointInfoDto.MinProportion = monitorPointInfoModel.MinProportion;
            mqttAddressMonitorPointInfoDto.MaxProportion = monitorPointInfoModel.MaxProportion;
            mqttAddressMonitorPointInfoDto.DeadZone = monitorPointInfoModel.DeadZone;
            mqttAddressMonitorPointInfoDto.GroupName = monitorPointInfoModel.GroupName;
            return mqttAddressMonitorPointInfoDto;
        }
    }
}
