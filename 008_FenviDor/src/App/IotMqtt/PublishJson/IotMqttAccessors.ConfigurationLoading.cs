/*
 * Builds the MQTT upload data for a project and provides the size helpers and thin accessors that
 * go with it. LoadConfigurationData reads the ids of the monitor points in use and fetches their
 * full rows. It turns each row into a MonitorPointBuilderInfo with a new Guid and a sequential hex
 * item id, storing these in monitorPoints. It then rebuilds internalVariables from the
 * internal-variable table. GetRegisterCount turns a data type's byte size, from
 * ResolveDataTypeCode and GetDataTypeSize, into a register count. The remaining static methods
 * cast an object argument to one type and return a single member, or forward to a static service
 * or DAL call.
 */
using BuildContexts;
using BuildServices;
using DeviceHosting;
using FenviDor.Build.Common;
using FenviDor.Build.IotMqttBuilder;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Device;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Services;
using FenviDor.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using Torvoto;
using AddressType = FenviDor.Hmi.Address.AddressType;

namespace App.IotMqtt.PublishJson
{
    /// <summary>
    /// Mqtt括云模块构建类
    /// </summary>
    internal partial class IotMqttAccessors
    {
        #region 字段和属性

        /// <summary>
        /// 当前工程配置的Mqtt点位集合
        /// </summary>
        private List<MonitorPointBuilderInfo> monitorPoints = new List<MonitorPointBuilderInfo>();

        /// <summary>
        /// 当前工程自定义的Mqtt变量集合
        /// </summary>
        private List<InternalVariableBuilderInfo> internalVariables = new List<InternalVariableBuilderInfo>();

        #endregion

        #region 方法

        /// <summary>
        /// 获取点位和变量构建信息
        /// </summary>
        private void LoadConfigurationData()
        {
            // Maps every DataType member's name to its value so a DataType cell can be matched by
            // exact, case-sensitive name; any name missing from the map falls back to Int16
            // further down.
            Dictionary<string, DataType> typeNameWithDataTypeDic = new Dictionary<string, DataType>();
            foreach (DataType type in Enum.GetValues(typeof(DataType)))
            {
                typeNameWithDataTypeDic.Add(type.ToString(), type);
            }

            // Item ids count upward from this base, one per returned point row in DAL order; the
            // counter is local, so every call starts again at 0x80000000.
            uint addressBase = 0x80000000;
            uint addressCount = 0;

            // 需要采集的点位id
            List<int> monitorPointIds = new List<int>();
            // An empty MonitorPointId cell is not skipped: it is added as id 0 and passed to the
            // lookup with the other ids.
            foreach (DataRow item in ((DataTable)LoadMonitorPointAllUse()).Rows)
            {
                int variableSourceId = !item["MonitorPointId"].ToString().IsNullOrEmpty()
                    ? Convert.ToInt32(item["MonitorPointId"].ToString()) : 0;
                monitorPointIds.Add(variableSourceId);
            }

            foreach (DataRow item in IotMqttDAL.GetIotMqttMonitorPointByIds(monitorPointIds).Rows)
            {
                // Example: the third row gives 0x80000000 + 2, formatted as eight lowercase hex
                // digits, so "0x80000002".
                string idS = "0x" + (addressBase + addressCount).ToString("x8");
                addressCount++;

                MonitorPointBuilderInfo builderInfo = new MonitorPointBuilderInfo();
                builderInfo.Id = Guid.NewGuid();
                builderInfo.Item_id = idS;
                builderInfo.TagId = Convert.ToInt32(item["Id"].ToString());

                // Only exact, case-sensitive "Monitor" and "Internal" are recognised; any other
                // text, including an empty cell from a DBNull value, yields Monitor.
                string monitorPointType = item["MonitorInternalTagType"].ToString();
                if (monitorPointType == null)
                {
                    builderInfo.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                }
                else if (monitorPointType.Equals("Monitor"))
                {
                    builderInfo.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                }
                else if (monitorPointType.Equals("Internal"))
                {
                    builderInfo.MonitorInternalTagType = AddressMonitorInternalType.Internal;
                }
                else
                {
                    builderInfo.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                }

                builderInfo.Name = item["Name"].ToString();

                string addressType = item["AddressType"].ToString();
                // As with the point type, an empty or unrecognised address type ends up as
                // AddressType.Bit. Only "Word" gives AddressType.Word.
                if (addressType == null)
                {
                    builderInfo.AddressType = AddressType.Bit;
                }
                else if (addressType.Equals("Bit"))
                {
                    builderInfo.AddressType = AddressType.Bit;
                }
                else if (addressType.Equals("Word"))
                {
                    builderInfo.AddressType = AddressType.Word;
                }
                else
                {
                    builderInfo.AddressType = AddressType.Bit;
                }

                builderInfo.VariableAddress = item["VariableAddress"].ToString();
                // The address column holds JSON, which is kept as text and also parsed into an
                // AddressInfoDto; text that is not valid JSON makes Newtonsoft throw, and the
                // whole load stops.
                builderInfo.VariableAddressDto = Newtonsoft.Json.JsonConvert.DeserializeObject<AddressInfoDto>(builderInfo.VariableAddress);

                string dataType = item["DataType"].ToString();
                // An empty or unrecognised DataType string gives Int16 instead of throwing.
                if (typeNameWithDataTypeDic.ContainsKey(dataType))
                {
                    builderInfo.DataType = typeNameWithDataTypeDic[dataType];
                }
                else
                {
                    builderInfo.DataType = DataType.Int16;
                }

                // These conversions have no fallback, unlike the type columns above: an empty cell
                // or non-numeric text throws FormatException, and "True" or "False" is needed for
                // IsPossibleHighLow.
                builderInfo.DecimalPlace = Convert.ToInt32(item["DecimalPlace"].ToString());
                builderInfo.IntergerPlace = Convert.ToInt32(item["IntergerPlace"].ToString());
                builderInfo.StringLength = Convert.ToInt32(item["StringLength"].ToString());
                builderInfo.Encode = item["Encode"].ToString();
                builderInfo.GroupName = item["GroupName"].ToString();
                builderInfo.IsPossibleHighLow = Convert.ToBoolean(item["IsPossibleHighLow"].ToString());
                builderInfo.ReadWriteType = Convert.ToInt32(item["ReadWriteType"].ToString());
                builderInfo.Unit = item["Unit"].ToString();
                builderInfo.Conversion = Convert.ToInt32(item["Conversion"].ToString());
                // Range, scaling and dead-zone values are stored as raw strings, with no parsing
                // or checking at this point.
                builderInfo.MinValue = item["MinValue"].ToString();
                builderInfo.MaxValue = item["MaxValue"].ToString();
                builderInfo.GainValue = item["GainValue"].ToString();
                builderInfo.OffsetValue = item["OffsetValue"].ToString();
                builderInfo.MinProportion = item["MinProportion"].ToString();
                builderInfo.MaxProportion = item["MaxProportion"].ToString();
                builderInfo.DeadZone = item["DeadZone"].ToString();

                monitorPoints.Add(builderInfo);
            }

            // The variable list is replaced on every call, so it holds only the rows read this
            // time.
            internalVariables = new List<InternalVariableBuilderInfo>();
            DataTable dt = (DataTable)LoadMqttLibraryInternalVariable();

            foreach (DataRow item in dt.Rows)
            {
                var id = Convert.ToInt32(item["Id"].ToString());
                // Enum.TryParse accepts member names and numeric text; anything it rejects gives
                // the enum's zero value instead of throwing.
                var functionType = Enum.TryParse(item["Function"].ToString(), out AddressFunctionType functionTag) ? functionTag : 0;
                var name = item["Name"].ToString();
                var dataType = item["DataType"].ToString();
                var describe = (item["Describe"].ToString()).NullToEmpty();

                InternalVariableBuilderInfo internalVariableBuilderInfo = new InternalVariableBuilderInfo();
                internalVariableBuilderInfo.Id = id;
                internalVariableBuilderInfo.Function = functionType;
                internalVariableBuilderInfo.Name = name;
                internalVariableBuilderInfo.DataType = dataType;
                internalVariableBuilderInfo.Describe = describe;

                internalVariables.Add(internalVariableBuilderInfo);
            }
        }

        /// <summary>
        /// 读取文本内容，失败时返回空字符串
        /// </summary>
        private string TryGetString(string v)
        {
            // Any exception from the read is turned into an empty string, so a caller cannot tell
            // an empty file from a failed read.
            try
            {
                return (string)ReadAllTextFile(v);
            }
            catch (Exception)
            {
                return "";
            }
        }



        /// <summary>
        /// 根据IO地址配置获取当前数据类型所占用的字节数
        /// </summary>
        private static int GetAddressWidthBytes(AddressWidthType type)
        {
            // Byte counts for each address width; a value outside these four cases throws
            // InvalidCastException, with the enum type and value in the message.
            switch (type)
            {
                case AddressWidthType.Byte: return 1;
                case AddressWidthType.Word: return 2;
                case AddressWidthType.DWord: return 4;
                case AddressWidthType.QWord: return 8;
                default: throw new InvalidCastException($"unknown type:{type.GetType()?.ToString()}.{type.ToString()}");
            }
        }

        /// <summary>
        /// 获取数据类型所占用字节数
        /// </summary>
        private static int GetDataTypeSize(DataType type)
        {
            // Byte size of each numeric type; any type not listed here falls to the default case
            // and counts as one byte.
            switch (type)
            {
                //word
                case DataType.UInt16:
                case DataType.Int16:
                case DataType.BCD16:
                case DataType.Hex16:
                case DataType.Binary16:
                    return 2;
                //dword
                case DataType.UInt32:
                case DataType.Int32:
                case DataType.BCD32:
                case DataType.Single:
                case DataType.Hex32:
                case DataType.Binary32:
                    return 4;
                //qword
                case DataType.Double:
                case DataType.UInt64:
                case DataType.Int64:
                    return 8;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// 获取IO设备配置当前数据类型所占的寄存器个数
        /// </summary>
        private int GetRegisterCount(DataType type, AddressWidthType addressWidth)
        {
            // The enum's own numeric value is used as the divisor, not the byte count from
            // GetAddressWidthBytes; a zero value is raised to 1 so the division below cannot fail.
            int width = (int)addressWidth;
            if (width == 0)
            {
                width = 1;
            }
            int size = ResolveDataTypeCode(type);
            // A type smaller than one register still takes a whole register, so a 1-byte type with
            // width 2 gives 1.
            if (size < width)
            {
                return 1;
            }
            // Rounds up: size 8 with width 2 gives 4; size 4 with width 3 gives 1 with remainder
            // 1, so 2.
            int count = size / width;
            if (size % width > 0)
            {
                count++;
            }
            return count;
        }

        // Helpers the other halves call that read this half or the build context (PropertyAccessors' name after //).
        internal static object ForwardCall() { return GetTargetModelName(); } // GetDeviceModelName
        // The project folder of the build (the certificates lie under its iotmqtt folder, where 027's MQTT page stores them).
        internal static object GetValueHolderValue(object a) { return ((BuildContexts.IBuildContext)a).ProjectDirectory; } // GetSourceValue
        internal static int ResolveDataTypeCode(FenviDor.Hmi.DataType a) { return GetDataTypeSize(a); } // the byte count GetRegisterCount divides

        /// <summary>
        /// These accessors take object and cast inside, so an argument of the wrong type throws
        /// InvalidCastException at the cast, not at the caller.
        /// </summary>
        internal static object GetServices(object context)
        {
            return ((IBuildContext)context).Services;
        }

        internal static object CallSnapshot(object container)
        {
            return ((HmiServiceContainer)container).HmiProjectService();
        }

        internal static object GetModel(object service)
        {
            return ((IDeviceModelService)service).Model;
        }

        internal static object GetPrinterInfo(object projectModel)
        {
            return ((HMIProjectModel)projectModel).PrinterInfo;
        }

        internal static object GetIotMqttConfigManager()
        {
            return IotMqttDAL.GetIotMqttConfigManage();
        }

        internal static object GetRows(object table)
        {
            // Returns the DataRowCollection of the table, which GetCount can then count.
            return ((DataTable)table).Rows;
        }

        internal static int GetCount(object collection)
        {
            // Works for a DataRowCollection, such as the result of GetRows, and for any other
            // InternalDataCollectionBase.
            return ((InternalDataCollectionBase)collection).Count;
        }

        internal static object GetProjectService()
        {
            return HmiServices.ProjectService;
        }


        #endregion
    }
}
