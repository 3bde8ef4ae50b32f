/*
 * Normalizes MQTT publish and subscribe variable trees and loads the monitor points and library
 * internal variables that this view model's address lists draw on. The two Update methods walk a
 * variable list depth-first, recursing into each item's array children. For each item they give a
 * blank Id a new Guid, trim the name and bind the item to an entry of CombinationTypeDatas.
 * GetPointInternalVariableData reads two DataTables from IotMqttDAL and maps each row into
 * MonitorPointInfo or InternalVariableData. It replaces both collections on every call and uses
 * fixed fallbacks for text that names no known value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using ContinuousLinq;
using Caliburn.Micro;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.Services;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Csla;
using Torvoto.Core;
using Torvoto.Obdetor.Commons;
using FenviDor.Components.Parts.IOT.MQTT;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.IotMqtt.DataConfigDto;
using Caliburn.Micro;
namespace FenviDor.Components.Parts.IOT.MQTT {
    /// <summary>
    /// IOT MQTT View Model
    /// </summary>
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo> {
        /// <summary>
        /// Edits the list in place and recurses into each item's ConfigPublishArrarDataDto, so
        /// nested array variables get the same treatment at any depth. An item whose name is empty
        /// or only whitespace is skipped along with all its children, which keep whatever Id and
        /// type they had.
        /// </summary>
        private void UpdatePublishId(List<ConfigPublishVariableDto> publishVariableDtos, int connectId) {
                foreach (var item in publishVariableDtos) {
                    if (!string.IsNullOrEmpty(item.MQTTName.Trim())) {
                        // Only an empty Id is replaced, so running this again over data that
                        // already has Ids keeps those Ids stable.
                        if (item.Id == Guid.Empty) {
                            item.Id = Guid.NewGuid();
                        }
                        // The check above trims only for the test; this line stores the trimmed
                        // name, so " temp " becomes "temp".
                        item.MQTTName = item.MQTTName.Trim();
                            // The type is matched by Id first, and by name only when no Id
                            // matches. Falls back to the system type named "KV" when neither the
                            // stored Id nor the stored name matches a grouping type; the current
                            // name of the chosen type is stored.
                            var type = CombinationTypeDatas.FirstOrDefault(x => x.Id == item.BinationTypeId)
                                ?? CombinationTypeDatas.FirstOrDefault(x => x.Name == item.BinationTypeName)
                                ?? CombinationTypeDatas.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                            item.BinationTypeId = type.Id;
                            item.BinationTypeName = type.Name;

                        if (item.ConfigPublishArrarDataDto.Count > 0) {
                            UpdatePublishId(item.ConfigPublishArrarDataDto, connectId);
                        }
                    }
                }
        }

        /// <summary>
        /// Applies the same steps as UpdatePublishId to ConfigSubscribeVariableDto items, recursing
        /// through ConfigSubscribeArrarDataDto.
        /// </summary>
        private void UpdateSubscribeId(List<ConfigSubscribeVariableDto> publishVariableDtos, int connectId) {
                foreach (var item in publishVariableDtos) {
                    if (!string.IsNullOrEmpty(item.MQTTName.Trim())) {
                        if (item.Id == Guid.Empty) {
                            item.Id = Guid.NewGuid();
                        }
                        item.MQTTName = item.MQTTName.Trim();
                            // Here too the Id match is kept and its current name is stored.
                            var type = CombinationTypeDatas.FirstOrDefault(x => x.Id == item.BinationTypeId)
                                ?? CombinationTypeDatas.FirstOrDefault(x => x.Name == item.BinationTypeName)
                                ?? CombinationTypeDatas.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                            item.BinationTypeId = type.Id;
                            item.BinationTypeName = type.Name;

                        if (item.ConfigSubscribeArrarDataDto.Count > 0) {
                            UpdateSubscribeId(item.ConfigSubscribeArrarDataDto, connectId);
                        }
                    }
                }
            }
   
        /// <summary>
        /// Library internal variables filled by GetPointInternalVariableData. Each load assigns a
        /// new collection instance, so anything holding the previous reference won't see the new
        /// rows.
        /// </summary>
        private ObservableCollection<AddressInternalVariableInfo> InternalVariableData {
            get; set;
        }
   
        /// <summary>
        /// Monitor points mapped from the rows of GetIotMqttMonitorPoint; this collection is also
        /// rebuilt as a new instance on each load.
        /// </summary>
        private ObservableCollection<MqttAddressMonitorPointInfoModel> MonitorPointInfo
        {
            get;
            set;
        }

        private void GetPointInternalVariableData() {
            var dt = IotMqttDAL.GetIotMqttMonitorPoint();
            var dtLib = IotMqttDAL.GetMqttLibraryInternalVariable();
            InternalVariableData = new ObservableCollection<AddressInternalVariableInfo>();
            MonitorPointInfo = new ObservableCollection<MqttAddressMonitorPointInfoModel>();
            // Maps each enum member name to its value, so the DataType column is matched by exact,
            // case-sensitive name.
            var dataTypeDic = new Dictionary<string,DataType>();
            foreach(var type in Enum.GetValues(typeof(DataType))) {
                dataTypeDic.Add(type.ToString(),(DataType)type);
            }
            foreach(DataRow row in dt.Rows) {
                var data = new MqttAddressMonitorPointInfoModel();
                // Id and the other integer and boolean columns are converted from their text, so
                // an empty or non-numeric value throws FormatException. That stops the load at
                // that row and leaves the collections partly filled.
                data.TagId = Convert.ToInt32(row["Id"].ToString());
                // Any value other than exactly "Monitor" or "Internal" is read as Monitor.
                switch(row["MonitorInternalTagType"].ToString()) {
                    case "Monitor":
                        data.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                        break;
                    case "Internal":
                        data.MonitorInternalTagType = AddressMonitorInternalType.Internal;
                        break;
                    default:
                        data.MonitorInternalTagType = AddressMonitorInternalType.Monitor;
                        break;
                }

                data.Name = row["Name"].ToString();
                // Address type text other than "Bit" or "Word" falls back to Bit.
                switch(row["AddressType"].ToString()) {
                    case "Bit":
                        data.AddressType = Hmi.Address.AddressType.Bit;
                        break;
                    case "Word":
                        data.AddressType = Hmi.Address.AddressType.Word;
                        break;
                    default:
                        data.AddressType = Hmi.Address.AddressType.Bit;
                        break;
                }

                var dataType = row["DataType"].ToString();
                // A DataType string that names no enum member becomes DataType.UInt.
                if(dataTypeDic.ContainsKey(dataType)) {
                    data.DataType = dataTypeDic[dataType];
                }else {
                    data.DataType = DataType.UInt;
                }
                data.DecimalPlace = Convert.ToInt32(row["DecimalPlace"].ToString());
                data.IntergerPlace = Convert.ToInt32(row["IntergerPlace"].ToString());
                data.StringLength = Convert.ToInt32(row["StringLength"].ToString());
                data.Encode = row["Encode"].ToString();
                data.GroupName = row["GroupName"].ToString();
                // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case.
                data.IsPossibleHighLow = Convert.ToBoolean(row["IsPossibleHighLow"].ToString());
                data.ReadWriteType = Convert.ToInt32(row["ReadWriteType"].ToString());
                data.Unit = row["Unit"].ToString();
                data.Conversion = Convert.ToInt32(row["Conversion"].ToString());
                data.MinValue = row["MinValue"].ToString();
                data.MaxValue = row["MaxValue"].ToString();
                data.GainValue = row["GainValue"].ToString();
                data.OffsetValue = row["OffsetValue"].ToString();
                data.MinProportion = row["MinProportion"].ToString();
                data.MaxProportion = row["MaxProportion"].ToString();
                decimal decimalResult = 0;
                // DeadZone is the one numeric column where empty text is allowed; it becomes 0
                // instead of throwing.
                if(String.IsNullOrEmpty(row["DeadZone"].ToString())) {
                    decimalResult = 0;
                }else {
                    decimalResult = Convert.ToDecimal(row["DeadZone"].ToString());
                }
                data.DeadZone  = decimalResult;
                MonitorPointInfo.Add(data);
            }
            foreach(DataRow row in dtLib.Rows) {
                var tagId = Convert.ToInt32(row["Id"].ToString());
                // When the Function text can't be parsed, TryParse leaves the enum's zero value
                // and the row is still added.
                Enum.TryParse(row["Function"].ToString(),out AddressFunctionType addressFunctionType);
                var addressType = addressFunctionType;
                var name = row["Name"].ToString();
                var dataType = row["DataType"].ToString();
                // The description is passed through StringParser.Parse before being stored, so it
                // isn't kept as the raw column text.
                var describe = StringParser.Parse(row["Describe"].ToString());
                // The item is created as a child object, and the row's values are then set on it
                // field by field.
                var addressInternalVariableInfo = AddressInternalVariableInfo.CreateAsChild();
                addressInternalVariableInfo.Id = tagId;
                addressInternalVariableInfo.Function = addressType;
                addressInternalVariableInfo.Name = name;
                addressInternalVariableInfo.DataType = dataType;
                addressInternalVariableInfo.Describe = describe;
                InternalVariableData.Add(addressInternalVariableInfo);
            }
        }
    }
}
