/*
 * Turns publish-model definitions into the JSON array text of an IotMqtt configuration, and loads
 * the monitor-point and internal-variable lists that this text draws on. LoadBuilderData fills
 * monitorPointInfos and internalVariableInfos from data tables. It has to run before
 * BuildPublishModelJson, which matches each model's Id against RootPublishModelId in those lists
 * to pick obj_type, relate_name, item_id and string settings. BuildPublishModelJson calls itself
 * for Array children and hands Object children to BuildNestedObjectJson. It also rewrites
 * DecimalPlace, VariableId and DefaultValue on the models it is given.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Data;

using Newtonsoft.Json;

using FenviDor.Build.Common;
using FenviDor.Build.Common.Extensions;
using FenviDor.Build.IotMqttBuilder;

using FenviDor.IotMqtt;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Models;
using FenviDor.Models.DALCommand;
using FenviDor.Models.HMI;

using PublishModelClassType = FenviDor.IotMqtt.TypeDto.PublishModelClassTypeDto;
using FenviDor.Hmi;
using FenviDor.Models.Enums;
using FenviDor.Project.Client.CommandBehavior;
using Unity;
using FenviDor.ModuleFactoryInterface;
using RackSizeType = FenviDor.Dtos.RackSizeType;
using DataType = FenviDor.Hmi.DataType;
using AddressType = FenviDor.Hmi.Address.AddressType;
using AxisGroupTypeDto = FenviDor.Dtos.AxisGroupTypeDto;
using AxisTypeDto = FenviDor.Dtos.AxisTypeDto;

namespace Accessors
{
    /// <summary>IotMqtt配置文件构造</summary> 
    internal partial class PropertyAccessors
    {
        /// <summary>
        /// Filled by LoadBuilderData with one entry per monitor point row; BuildPublishModelJson
        /// takes the first entry whose RootPublishModelId equals a Monitor model's Id.
        /// </summary>
        private List<MonitorPointBuilderInfo> monitorPointInfos;
        /// <summary>
        /// Replaced by LoadBuilderData; each entry's RootPublishModelId is the variable row's Id,
        /// which BuildPublishModelJson compares with an Internal model's Id.
        /// </summary>
        private List<InternalVariableBuilderInfo> internalVariableInfos;

        /// <summary>
        /// Returns "\"key\":[elements]," with a trailing comma that the caller trims; for an empty
        /// modelDatas list this is "\"key\":[],". Each flat model becomes one object element, while
        /// Array and Object models become a wrapping element built from their children.
        /// </summary>
        private string BuildPublishModelJson(List<PublishModelData> modelDatas, string json)
        {
            string singleModel = "";
            StringBuilder strBuilder = new StringBuilder();
            // The json parameter holds only the array's key name on input and is reused as the
            // output accumulator.
            json = "\"" + EscapeJson(json) + "\":[";
            foreach (var modelData in modelDatas)
            {
                string objType = "";
                string relateName = null;
                string encoding = null;
                string itemId = "";
                int stringNumber = 0;
                bool possibleHighLow = false;
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Integer:
                    case AttributeDataTypeDto.Long:
                    case AttributeDataTypeDto.UnsignedInteger:
                    case AttributeDataTypeDto.String:
                    case AttributeDataTypeDto.Boolean:
                    case AttributeDataTypeDto.Array:
                    case AttributeDataTypeDto.Object:
                    case AttributeDataTypeDto.BcdCode:
                    case AttributeDataTypeDto.HexCode:
                    case AttributeDataTypeDto.BinCode:
                        // Integer, text, code and container types never carry decimals, so their
                        // DecimalPlace is forced to 0 on the caller's object; Float and Double
                        // keep the configured value.
                        modelData.DecimalPlace = 0;
                        break;
                }

                int decimalPlace = modelData.DecimalPlace;
                string unit = "";
                bool isInteralAttr = false;

                // An empty VariableId is normalised to "0", so the later default-value check
                // treats it the same way as an explicit "0".
                if (string.IsNullOrEmpty(modelData.VariableId))
                {
                    modelData.VariableId = "0";
                }

                switch (modelData.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor:
                        // With a matching monitor point the element becomes an "item" that takes
                        // its name, unit and generated item id from that point; without a match it
                        // falls back to "define_attri" with empty relate_name and item_id.
                        var monitor = monitorPointInfos.FirstOrDefault(x => x.RootPublishModelId == modelData.Id);
                        if (monitor != null)
                        {
                            objType = "item";
                            relateName = monitor.Name;
                            unit = monitor.Unit;
                            itemId = monitor.Item_id;
                            switch (monitor.DataType)
                            {
                                case DataType.Int:
                                case DataType.DInt:
                                case DataType.Byte:
                                case DataType.Bool:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Word:
                                case DataType.DWord:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Real:
                                case DataType.LReal:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                // Only String points copy the encoding, the high/low flag and the
                                // length, so string_type stays empty and string_number stays 0 for
                                // every other data type.
                                case DataType.String:
                                    encoding = monitor.Encode;
                                    possibleHighLow = monitor.IsPossibleHighLow;
                                    stringNumber = monitor.StringLength;
                                    break;
                                case DataType.BCDDWord:
                                case DataType.BCDWord:
                                case DataType.StringByte:
                                case DataType.StringWord:
                                case DataType.StringDWord:
                                    // BCD and string-packed data types always publish with
                                    // decimal_point 0, whatever the model says.
                                    decimalPlace = 0;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                        else
                        {
                            objType = "define_attri";
                            break;
                        }
                    case MonitorInternalTypeDto.Internal:
                        // Internal variables are emitted as "attri" elements named after the
                        // variable. A null itemId is concatenated as an empty string, so item_id
                        // comes out as "". A MonitorInternalType that matches neither case leaves
                        // obj_type as an empty string.
                        var internalVariable = internalVariableInfos.FirstOrDefault(x => x.RootPublishModelId == modelData.Id);
                        if (internalVariable != null)
                        {
                            objType = "attri";
                            itemId = null;
                            relateName = internalVariable.Name;
                        }
                        else
                        {
                            objType = "define_attri";
                        }
                        break;
                }
                // Any attribute type not listed below is published as "string".
                string type = "string";
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Integer:
                        type = "integer";
                        break;
                    case AttributeDataTypeDto.Long:
                        type = "long";
                        break;
                    case AttributeDataTypeDto.UnsignedInteger:
                        type = "unsigned_integer";
                        break;
                    case AttributeDataTypeDto.Float:
                        type = "float";
                        break;
                    case AttributeDataTypeDto.Double:
                        type = "double";
                        break;
                    case AttributeDataTypeDto.String:
                        type = "string";
                        break;
                    case AttributeDataTypeDto.Boolean:
                        type = "boolean";
                        break;
                    case AttributeDataTypeDto.Array:
                        type = "array";
                        // Array children are built by this same method under the model's name, so
                        // an array element becomes "{\"childName\":[...]}," with the inner
                        // trailing comma trimmed before the brace.
                        string arrayList = BuildPublishModelJson(modelData.SubscribeDataChild, modelData.Name);
                        strBuilder.Append("{" + arrayList.TrimEnd(',') + "},");
                        // The flag stops the flat element from being written for this model,
                        // because the nested element appended here stands in for it.
                        isInteralAttr = true;
                        break;
                    case AttributeDataTypeDto.Object:
                        type = "object";
                        string objList = BuildNestedObjectJson(modelData.SubscribeDataChild, modelData.Name);
                        strBuilder.Append("{" + objList.TrimEnd(',') + "},");
                        isInteralAttr = true;
                        break;
                    case AttributeDataTypeDto.BcdCode:
                        type = "bcd_code";
                        break;
                    case AttributeDataTypeDto.HexCode:
                        type = "hex_code";
                        break;
                    case AttributeDataTypeDto.BinCode:
                        type = "bin_code";
                        break;
                }

                // For a model bound to a variable (VariableId other than "0"), the configured
                // default is discarded and "0" is used instead. For a String model this gives
                // "\"0\"" after the quoting step below.
                if (modelData.VariableId != "0")
                {
                    modelData.DefaultValue = "0";
                }

                switch (modelData.AttributeType)
                {
                    // Text and Boolean defaults are written as quoted JSON strings, for example
                    // abc becomes "\"abc\"".
                    case AttributeDataTypeDto.String:
                    case AttributeDataTypeDto.Boolean:
                        modelData.DefaultValue = "\"" + EscapeJson(modelData.DefaultValue) + "\"";
                        break;
                    case AttributeDataTypeDto.Integer:
                    // Numeric defaults go in raw, so they must already be valid JSON number text;
                    // an empty value later becomes null.
                    case AttributeDataTypeDto.Long:
                    case AttributeDataTypeDto.UnsignedInteger:
                    case AttributeDataTypeDto.Float:
                    case AttributeDataTypeDto.Double:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Array:
                    case AttributeDataTypeDto.Object:
                    case AttributeDataTypeDto.BcdCode:
                    case AttributeDataTypeDto.HexCode:
                    case AttributeDataTypeDto.BinCode:
                        // Container and code types always publish an empty-string default.
                        modelData.DefaultValue = "\"\"";
                        break;
                }
                if (!isInteralAttr)
                {
                    // Names and units are escaped as JSON text; item ids and encodings go in as
                    // they are. A null relateName, itemId or encoding becomes an empty string. Booleans are
                    // lowercased to give the JSON literals true/false, and each build gets a fresh
                    // Guid as id.
                    singleModel = "{\"obj_type\":\"" + objType + "\",\"bool_label_false\":\"1\",\"bool_label_true\":\"1\",\"relate_name\":\"" + EscapeJson(relateName) + "\",\"anonymous_name\":\"" + EscapeJson(modelData.Name) + "\",\"value_type\":\"" + type.ToString().ToLower() + "\",\"item_id\":\"" + itemId + "\",\"string_type\":\"" + encoding + "\",\"string_high_bit\":" + possibleHighLow.ToString().ToLower() + ",\"string_number\":" + stringNumber.ToString() + ",\"combe_type\":" + modelData.BinationTypeId.ToString() + ",\"decimal_point\":" + decimalPlace.ToString() + ",\"default_value\":" + (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue) + ",\"id\":\"" + Guid.NewGuid().ToString() + "\",\"alarm_content\":null,\"collect_separate_mode\":false,\"unit\":\"" + EscapeJson(unit) + "\"},";
                    strBuilder.Append(singleModel);
                }
            }

            // The last element's comma is trimmed before the array is closed, and a comma is added
            // after it so that the result can be joined with sibling keys.
            json = json + strBuilder.ToString().TrimEnd(',') + "],";
            return json;
        }

        /// <summary>
        /// Must run before BuildPublishModelJson, since that method reads both lists it fills. The
        /// numeric and bool columns are parsed with int.Parse, bool.Parse and Convert, so a row
        /// with empty or non-numeric text in those columns throws and stops the load.
        /// </summary>
        private void LoadBuilderData()
        {
            // Maps each DataType name to its value so that the DataType column text can be looked
            // up; names not in the map fall back to DInt.
            var dataTypeDict = new Dictionary<string, DataType>();
            foreach (DataType type in Enum.GetValues(typeof(DataType)))
            {
                dataTypeDict.Add(type.ToString(), type);
            }

            // Item ids are assigned in row order as base plus index, written as eight lowercase
            // hex digits: the first point gets "0x80000000" and the third gets "0x80000002".
            uint itemIdBase = 0x80000000;
            uint itemIndex = 0;

            var monitorPointIds = new List<int>();
            foreach (DataRow dataRow in FetchAllMonitorPoints().Rows)
            {
                var monitorPointIdText = dataRow["MonitorPointId"].ToString();
                var monitorPointId = 0;
                // An empty MonitorPointId becomes 0 and is still passed to the query; non-empty
                // text that is not an integer throws.
                if (!string.IsNullOrEmpty(monitorPointIdText))
                    monitorPointId = Convert.ToInt32(monitorPointIdText);
                monitorPointIds.Add(monitorPointId);
            }

            // The id list gathered above selects which IotMqtt monitor point rows are loaded, and
            // each returned row adds one entry to monitorPointInfos.
            foreach (DataRow dataRow in FenviDor.DAL.IotMqttDAL.GetIotMqttMonitorPointByIds(monitorPointIds).Rows)
            {
                var monitorPoint = new MonitorPointBuilderInfo();
                monitorPoint.Id = Guid.NewGuid();
                monitorPoint.Item_id = "0x" + (itemIdBase + itemIndex).ToString("x8");
                itemIndex++;

                var monitorInternalTagType = dataRow["MonitorInternalTagType"].ToString();
                var dataType = dataRow["DataType"].ToString();
                var addressType = dataRow["AddressType"].ToString();
                monitorPoint.Address = dataRow["VariableAddress"].ToString();
                // bool.Parse accepts only "True" or "False" in any letter case, and any other text
                // throws.
                monitorPoint.IsPossibleHighLow = bool.Parse(dataRow["IsPossibleHighLow"].ToString());
                monitorPoint.GroupName = dataRow["GroupName"].ToString();
                monitorPoint.TagId = int.Parse(dataRow["Id"].ToString());
                monitorPoint.Name = dataRow["Name"].ToString();
                monitorPoint.GainValue = dataRow["GainValue"].ToString();
                monitorPoint.OffsetValue = dataRow["OffsetValue"].ToString();
                monitorPoint.DecimalPlace = (int)Convert.ChangeType(dataRow["DecimalPlace"].ToString(), typeof(int));
                monitorPoint.Conversion = (int)Convert.ChangeType(dataRow["Conversion"].ToString(), typeof(int));
                monitorPoint.Unit = dataRow["Unit"].ToString();
                monitorPoint.IntergerPlace = (int)Convert.ChangeType(dataRow["IntergerPlace"].ToString(), typeof(int));
                monitorPoint.StringLength = Convert.ToInt32(dataRow["StringLength"].ToString());
                monitorPoint.MaxValue = dataRow["MaxValue"].ToString();
                monitorPoint.MinValue = dataRow["MinValue"].ToString();
                monitorPoint.DeadZone = dataRow["DeadZone"].ToString();
                monitorPoint.MaxProportion = dataRow["MaxProportion"].ToString();
                monitorPoint.MinProportion = dataRow["MinProportion"].ToString();
                monitorPoint.Encode = dataRow["Encode"].ToString();
                monitorPoint.ReadWriteType = Convert.ToInt32(dataRow["ReadWriteType"].ToString());
                if (dataTypeDict.ContainsKey(dataType))
                    monitorPoint.DataType = dataTypeDict[dataType];
                else
                    monitorPoint.DataType = DataType.DInt;
                // Only the exact text "Internal" marks an internal tag; any other value, including
                // an empty one, is treated as Monitor.
                if (monitorInternalTagType == "Internal")
                    monitorPoint.MonitorInternalTagType = AddressMonitorInternalType.Internal;
                else
                    monitorPoint.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                // Only the exact text "Word" gives a word address; every other value becomes Bit.
                if (addressType == "Word")
                {
                    monitorPoint.AddressType = AddressType.Word;
                }
                else
                {
                    monitorPoint.AddressType = AddressType.Bit;
                }
                // The VariableAddress column holds JSON, which is deserialized into the structured
                // address here.
                monitorPoint.AddressInfo = JsonConvert.DeserializeObject<AddressInfoDto>(monitorPoint.Address);
                monitorPointInfos.Add(monitorPoint);
            }

            // A fresh list is created on each call, so internal variables from earlier calls are
            // not kept.
            internalVariableInfos = new List<InternalVariableBuilderInfo>();
            foreach (DataRow dataRow in FenviDor.DAL.IotMqttDAL.GetIotMqttInternalVariables().Rows)
            {
                int id = Convert.ToInt32(dataRow["Id"].ToString());
                // If the Function text does not parse, addressFunctionType keeps its default
                // (zero) value and the row is still added.
                Enum.TryParse(dataRow["Function"].ToString(), out AddressFunctionType addressFunctionType);

                var name = dataRow["Name"].ToString();
                var dataTypeName = dataRow["DataType"].ToString();
                // The stored Describe is the text returned by VariableNameResourceHelper for the
                // raw Describe column, not the column value itself.
                var describe = VariableNameResourceHelper.GetVariableName(dataRow["Describe"].ToString());
                var variable = new InternalVariableBuilderInfo();
                variable.RootPublishModelId = id;
                variable.DataType = dataTypeName;
                variable.Name = name;
                variable.Function = addressFunctionType;
                variable.Describe = describe;
                internalVariableInfos.Add(variable);
            }
        }

        /// <summary>
        /// Returns whatever ConvertToText gives, and turns any exception it throws into an empty
        /// string, so callers always get a result.
        /// </summary>
        private string ToStringOrEmpty(string text)
        {
            try
            {
                return ConvertToText(text);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
