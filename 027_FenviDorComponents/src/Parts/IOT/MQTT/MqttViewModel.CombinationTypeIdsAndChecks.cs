/*
 * This partial view-model code seeds each MQTT connection with four built-in payload templates,
 * walks nested publish and subscribe variable trees, and validates addresses and publish/subscribe
 * models before use. The tree walkers share the view model's MonitorPointInfo collection: every
 * item bound to a monitor point is re-matched against it by id, then by name, and its VariableId
 * and TagName are rewritten in place. The collecting variants also append each item's combination
 * type id and monitor variable id to caller-supplied lists, in depth-first order. The check
 * methods return a Tuple whose Item1 is true with an empty string on success, or false with a
 * localized message for the first problem found.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Torvoto.Services;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Services;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.Services;
using FenviDor.View;
using Newtonsoft.Json;
using FenviDor.Components.Parts.IOT.MQTT.MqttLibrary;
using Newtonsoft.Json.Linq;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    /// <summary>
    ///     连接属性
    /// </summary>
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo>
    {

        /// <summary>
        /// 默认的组配类型(自动添加到数据库)
        /// </summary>
        private void AddDefaultIotBinationType(int conneId)
        {
            //默认类型
            var typeName = "OneNet";
            // Each default type is looked up by name for this connection and inserted only when no
            // row comes back, so calling this again adds nothing that already exists. Each of the
            // four types is checked on its own, so only the missing ones are added.
            var dt = IotMqttDAL.GetMqttBinationTypeByName(typeName, conneId, 0);
            // Template where the %name% placeholder is a key mapping to an array holding one
            // object whose "v" field carries %value%.
            var defaultTypeInfo = "{\"%name%\":[{\"v\":\"%value%\"}]}";
            var userName = "System";
            // A query returning zero rows is the only condition for insertion; one or more
            // matching rows leaves the stored template as it is, even if its text differs from the
            // default here.
            if (dt.Rows.Count <= 0)
            {
                IotMqttDAL.AddBinationType(conneId, typeName, defaultTypeInfo, userName, true);
            }

            // Template nesting %value% under a "value" field inside an object keyed by %name%.
            typeName = "Ali";
            defaultTypeInfo = "{\"%name%\":{\"value\":\"%value%\"}}";
            userName = "System";
            var nestedTypeRows = IotMqttDAL.GetMqttBinationTypeByName(typeName, conneId, 0);
            if (nestedTypeRows.Rows.Count <= 0)
            {
                IotMqttDAL.AddBinationType(conneId, typeName, defaultTypeInfo, userName, true);
            }

            // Template with fixed "name" and "value" keys, where the placeholders appear only as
            // values.
            typeName = "NV";
            defaultTypeInfo = "{\"name\":\"%name%\",\"value\":\"%value%\"}";
            userName = "System";
            var nameValueTypeRows = IotMqttDAL.GetMqttBinationTypeByName(typeName, conneId, 0);
            if (nameValueTypeRows.Rows.Count <= 0)
            {
                IotMqttDAL.AddBinationType(conneId, typeName, defaultTypeInfo, userName, true);
            }

            // Flattest template: %name% is the key and %value% its value directly.
            typeName = "KV";
            defaultTypeInfo = "{\"%name%\":\"%value%\"}";
            userName = "System";
            var flatTypeRows = IotMqttDAL.GetMqttBinationTypeByName(typeName, conneId, 0);
            if (flatTypeRows.Rows.Count <= 0)
            {
                IotMqttDAL.AddBinationType(conneId, typeName, defaultTypeInfo, userName, true);
            }
        }

        /// <summary>
        /// 类型Id和变量Id（发布订阅）
        /// </summary>
        private void GetPublishBinationTypeId(List<ConfigPublishVariableDto> configPublishArrarData, List<int> binTypeId, List<string> varTagId)
        {
            // Recursive depth-first walk. An item is handled only when its Id is not Guid.Empty;
            // an item with an empty Id is skipped together with all of its children.
            foreach (var item in configPublishArrarData)
            {
                // Items with an empty Guid never contribute ids to either list and their bindings
                // are not re-synced.
                if (item.Id != Guid.Empty)
                {
                    // 内置监控点
                    if (item.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                    {
                        // The match compares TagId.ToString() with the stored VariableId string,
                        // so the text must match exactly; for example "012" does not match a TagId
                        // of 12.
                        var variableTag = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == item.VariableId);
                        if (variableTag == null)
                        {
                            // Fallback when the stored id no longer exists: match by name.
                            // Example: VariableId "12", TagName "Temp", and MonitorPointInfo holds
                            // only TagId 15 named "Temp"; this lookup finds it and the item is
                            // rebound to VariableId "15".
                            variableTag = MonitorPointInfo.FirstOrDefault(x => x.Name == item.TagName);
                            // When neither the id nor the name matches, the binding is cleared to
                            // VariableId "0" and an empty TagName rather than removed, so the item
                            // remains in the tree.
                            if (variableTag == null)
                            {
                                // 看看ID是否变化
                                item.VariableId = "0";
                                item.TagName = "";
                            }
                            else
                            {
                                // Name and id are both taken from the matched monitor point so the
                                // pair stays consistent.
                                item.TagName = variableTag.Name;
                                item.VariableId = variableTag.TagId.ToString();
                            }
                        }
                        else if (variableTag.Name != item.TagName)
                        {
                            // The id still matches but the point was renamed, so the item adopts
                            // the current name; VariableId is reassigned with the same value.
                            item.TagName = variableTag.Name;
                            item.VariableId = variableTag.TagId.ToString();
                        }
                    }
                    // Every handled item adds its combination type id whatever its binding kind;
                    // duplicates are kept, so the list can hold the same id many times.
                    binTypeId.Add(item.BinationTypeId);
                    // Only monitor-bound items add a variable id, and it is added after the
                    // re-sync above, so a cleared binding contributes "0".
                    if (item.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                    {
                        varTagId.Add(item.VariableId);
                    }
                    // Children are processed after their parent, giving a pre-order sequence in
                    // both output lists.
                    if (item.ConfigPublishArrarDataDto.Count > 0)
                    {
                        GetPublishBinationTypeId(item.ConfigPublishArrarDataDto, binTypeId, varTagId);
                    }
                }
            }
        }

        /// <summary>
        /// 用订阅时更新数据
        /// </summary>
        /// <param name="configPublishArrarData"></param>
        private void GetPublishBinationTypeIdUpdaueMonitor(List<ConfigPublishVariableDto> configPublishArrarData)
        {
            // Same re-sync as GetPublishBinationTypeId, for publish trees, but without collecting
            // type or variable ids; only the items themselves change.
            foreach (var item in configPublishArrarData)
            {
                if (item.Id != Guid.Empty)
                {
                    // 内置监控点
                    if (item.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                    {

                        // Id match by string comparison with TagId.ToString(); on a miss the name
                        // is tried next, and if that also fails the binding is cleared to "0" and
                        // an empty name.
                        var variableTag = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == item.VariableId);
                        if (variableTag == null)
                        {
                            variableTag = MonitorPointInfo.FirstOrDefault(x => x.Name == item.TagName);
                            if (variableTag == null)
                            {
                                // 看看ID是否变化
                                item.VariableId = "0";
                                item.TagName = "";
                            }
                            else
                            {
                                item.TagName = variableTag.Name;
                                item.VariableId = variableTag.TagId.ToString();
                            }
                        }
                        else if (variableTag.Name != item.TagName)
                        {
                            item.TagName = variableTag.Name;
                            item.VariableId = variableTag.TagId.ToString();
                        }
                    }
                    // Recursion reaches nested items only beneath parents whose Id is not
                    // Guid.Empty.
                    if (item.ConfigPublishArrarDataDto.Count > 0)
                    {
                        GetPublishBinationTypeIdUpdaueMonitor(item.ConfigPublishArrarDataDto);
                    }
                }
            }
        }

        /// <summary>
        ///  获取订阅组态类型Id和数据Id
        /// </summary>
        private void GetSubscribeBinationTypeId(List<ConfigSubscribeVariableDto> configSubscribeVariableInfos, List<int> binTypeId, List<string> varTagId)
        {
            // Subscribe-side counterpart of GetPublishBinationTypeId: same Guid filter, same
            // monitor-point re-sync, same pre-order accumulation into the two caller-owned lists.
            foreach (var item in configSubscribeVariableInfos)
            {
                if (item.Id != Guid.Empty)
                {
                    // 内置监控点
                    if (item.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                    {
                        var variableTag = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == item.VariableId);
                        if (variableTag == null)
                        {
                            variableTag = MonitorPointInfo.FirstOrDefault(x => x.Name == item.TagName);
                            if (variableTag == null)
                            {
                                // 看看ID是否变化
                                item.VariableId = "0";
                                item.TagName = "";
                            }
                            else
                            {
                                item.TagName = variableTag.Name;
                                item.VariableId = variableTag.TagId.ToString();
                            }
                        }
                        else if (variableTag.Name != item.TagName)
                        {
                            item.TagName = variableTag.Name;
                            item.VariableId = variableTag.TagId.ToString();
                        }
                    }
                    // The combination type id is appended for every handled item, monitor-bound or
                    // not.
                    binTypeId.Add(item.BinationTypeId);
                    if (item.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                    {
                        varTagId.Add(item.VariableId);
                    }
                    // Nested subscription items recurse with the same output lists, so the caller
                    // receives one flat sequence for the whole tree.
                    if (item.ConfigSubscribeArrarDataDto.Count > 0)
                    {
                        GetSubscribeBinationTypeId(item.ConfigSubscribeArrarDataDto, binTypeId, varTagId);
                    }
                }


            }
        }

        private void GetSubscribeBinationTypeIdUpdateMonitor(List<ConfigSubscribeVariableDto> configSubscribeVariableInfos)
        {
            // Subscribe-side re-sync without collecting ids; it also normalizes MQTTName.
            foreach (var item in configSubscribeVariableInfos)
            {
                if (item.Id != Guid.Empty)
                {
                    // Trimming happens for every item with a non-empty Id, before the binding-kind
                    // check, so internal-variable items are trimmed too; items with an empty Id
                    // keep their name untouched.
                    item.MQTTName = item.MQTTName.Trim();
                    // 内置监控点
                    if (item.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                    {
                        // Same id-then-name matching against MonitorPointInfo as in the other
                        // walkers, clearing the binding to "0" and an empty name when neither
                        // matches.
                        var variableTag = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == item.VariableId);
                        if (variableTag == null)
                        {
                            variableTag = MonitorPointInfo.FirstOrDefault(x => x.Name == item.TagName);
                            if (variableTag == null)
                            {
                                // 看看ID是否变化
                                item.VariableId = "0";
                                item.TagName = "";
                            }
                            else
                            {
                                item.TagName = variableTag.Name;
                                item.VariableId = variableTag.TagId.ToString();
                            }
                        }
                        else if (variableTag.Name != item.TagName)
                        {
                            item.TagName = variableTag.Name;
                            item.VariableId = variableTag.TagId.ToString();
                        }
                    }
                    // Children are trimmed and re-synced by the same rules, depth first.
                    if (item.ConfigSubscribeArrarDataDto.Count > 0)
                    {
                        GetSubscribeBinationTypeIdUpdateMonitor(item.ConfigSubscribeArrarDataDto);
                    }
                }


            }
        }
        /// <summary>
        /// Validates one address binding and stops at the first failing rule. Order: a device must
        /// be chosen, the address type must be Word or Bit, then either the label path or the
        /// direct device path is checked.
        /// </summary>
        private Tuple<bool, string> AddRessCheck(AddressInfoDto addressInfo)
        {
            // Starts as success; every failing branch replaces it and returns at once, so reaching
            // the end means all applicable rules passed.
            var result = Tuple.Create(true, "");
            // Any exception thrown while checking is caught below and turned into a failure
            // carrying the exception's message, so callers get a result tuple rather than an
            // exception.
            try
            {
                // 未选择设备
                if (addressInfo.DeviceId == Guid.Empty)
                {
                    result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.Address.anomaly}"));
                    return result;
                }

                // 地址类型错误
                var AddressTypeflag = false;
                // Word and Bit fall through to the same branch; every other address type sets the
                // flag and stores the type-error message.
                switch (addressInfo.AddressType)
                {
                    case AddressTypeDto.Word:

                    case AddressTypeDto.Bit:
                        AddressTypeflag = false;
                        break;
                    default:
                        result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.Address.type.error}"));
                        AddressTypeflag = true;
                        break;
                }
                if (AddressTypeflag) { return result; }

                // All further lookups go through the current project's services, so the result
                // depends on which project is open.
                var services = HmiServices.ProjectService.CurrentProject.Services;

                // 如果使用标签变量
                if (addressInfo.IsLabelAddress)
                {
                    // 获取所有变量
                    var labels = services.AddressLabelService.Labels;

                    // 标签变量未选择
                    if (addressInfo.AddressLabelId == Guid.Empty)
                    {
                        // A label address needs a non-empty label id before its existence in the
                        // label collection is checked.
                        result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.Address.label.Id.is.required}"));
                        return result;
                    }

                    // 地址库不存在
                    if (!labels.Contains(addressInfo.AddressLabelId))
                    {
                        // The missing label id is formatted into the localized message so the user
                        // can see which id failed.
                        var message = string.Format(Fs.StringParser.Parse("${res:iotmqtt.The.address.library.label.does.not.exist}"), addressInfo.AddressLabelId);
                        result = Tuple.Create(false, message);
                        return result;
                    }

                    // 点击的变量
                    var labelAddress = labels.TryGetValue(addressInfo.AddressLabelId);
                    // 不是变量地址
                    if (labelAddress != null && labelAddress.Address == null)
                    {
                        result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.The.label.library.address.does.not.exist}"));
                        return result;
                    }
                }
                else
                {
                    //根据设备Id找到设备
                    if (!services.DeviceService.Devices.Contains(addressInfo.DeviceId))
                    {
                        // In the direct-address path the device id must be present in the
                        // project's device collection; the id is formatted into the message.
                        var message = string.Format(Fs.StringParser.Parse("${res:iotmqtt.Device.Id.DeviceId.does.not.exist}"), addressInfo.DeviceId);
                        result = Tuple.Create(false, message);
                        return result;
                    }

                    var deviceInfo = services.DeviceService.Devices.GetValue(addressInfo.DeviceId);
                    // PLC-specific tag checks run only when a PLC id can be resolved for the
                    // device; without one, the code goes straight to the recipe/register checks
                    // below.
                    var plcDeviceId = services.DeviceService.GetPLCIdByDeviceId(addressInfo.DeviceId);
                    if (plcDeviceId.HasValue)
                    {
                        // Devices with a tag library and devices with a variable tag library are
                        // checked in separate branches; a device that is neither skips name
                        // validation.
                        if (services.DeviceTagLibraryService.IsTagDevice(plcDeviceId.Value))
                        {
                            if (!services.DeviceTagLibraryService.IsTagNameExists(addressInfo.TagName, plcDeviceId.Value))
                            {
                                var message = string.Format(Fs.StringParser.Parse("${res:iotmqtt.Variable.label.TagNamedoes.not.exist}"), addressInfo.TagName);
                                result = Tuple.Create(false, message);
                                return result;
                            }
                            var tagAddressType = services.DeviceTagLibraryService.GetAddressTypeByTagName(addressInfo.TagName, plcDeviceId.Value);
                            if (addressInfo.AddressType == AddressTypeDto.Word && tagAddressType != AddressWidthType.Bit)
                            {
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:WordTagInvalid}"));
                                return result;
                            }
                            if (addressInfo.AddressType == AddressTypeDto.Bit && tagAddressType == AddressWidthType.Bit)
                            {
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:BitTagInvalid}"));
                                return result;
                            }

                        }
                        else
                        {
                            // Variable-tag devices must know the tag name before index and width
                            // checks run.
                            if (services.VariableTagLibraryService.IsVariableTagDevice(plcDeviceId.Value))
                            {
                                if (!services.VariableTagLibraryService.IsVariableTagNameExists(addressInfo.TagName, deviceInfo.Id))
                                {
                                    result = Tuple.Create(false, Fs.StringParser.Parse("${res:TagNameNotExsit}"));
                                    return result;
                                }

                                var variableTag = services.VariableTagLibraryService.GetVariableTagByName(addressInfo.TagName, addressInfo.DeviceId);
                                if (variableTag != null && variableTag.IsArray)
                                {
                                    // For array tags the main address must lie within Start..End
                                    // inclusive. Example: Start 0, End 9 accepts 0 through 9 and
                                    // rejects 10 with a message formatted from both bounds.
                                    if (addressInfo.MainAddress < variableTag.Start || addressInfo.MainAddress > variableTag.End)
                                    {
                                        result = Tuple.Create(false, Fs.StringParser.Format("${res:StructTag_InvalidTagIndex}", variableTag.Start, variableTag.End));
                                        return result;
                                    }
                                }

                                var tagAddressType = services.VariableTagLibraryService.GetAddressTypeByTagName(addressInfo.TagName, deviceInfo.Id);
                                if (addressInfo.AddressType == AddressTypeDto.Word && tagAddressType != AddressWidthType.Bit)
                                {
                                    result = Tuple.Create(false, Fs.StringParser.Parse("${res:WordTagInvalid}"));
                                    return result;
                                }
                                if (addressInfo.AddressType == AddressTypeDto.Bit && tagAddressType == AddressWidthType.Bit)
                                {
                                    result = Tuple.Create(false, Fs.StringParser.Parse("${res:BitTagInvalid}"));
                                    return result;
                                }
                            }
                        }
                    }
                    // Recipe devices are validated by formula; every other device type is
                    // validated by register and byte-reference settings instead.
                    if (deviceInfo.DeviceType == DeviceType.Recipe)
                    {
                        // An empty formula id fails without querying the formula service; a
                        // non-empty id must also exist there.
                        if (addressInfo.FomulaId == Guid.Empty || !services.FormulaService.Exists(addressInfo.FomulaId))
                        {
                            result = Tuple.Create(false, Fs.StringParser.Parse("${res:Address.FormulaAddressIsNotExsitsMessage}"));
                            return result;
                        }
                    }
                    else
                    {
                        // A RegisterId of 0 counts as no register chosen.
                        if (addressInfo.RegisterId == 0)
                        {
                            result = Tuple.Create(false, Fs.StringParser.Parse("${res:Address_RegisterInvalid}"));
                            return result;
                        }

                        // The byte-reference rule applies only to Word addresses that use byte
                        // reference; a Bit address or a Word address without it skips this check.
                        if (addressInfo.AddressType == AddressTypeDto.Word && addressInfo.UseByteReference)
                        {
                            // When a Word address uses byte reference, its AddressReference must
                            // be of Bit type.
                            if (addressInfo.AddressReference.AddressType != AddressTypeDto.Bit)
                            {
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:UseWordRegisterAsBitInvalid}"));
                                return result;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Turns any exception from the service lookups into a failed result with its
                // message.
                result = Tuple.Create(false, ex.Message);
                return result;
            }

            return result;
        }

        /// <summary>
        /// 发布验证
        /// </summary>
        /// <param name="variableDtos"></param>
        /// <param name="typeInfos"></param>
        /// <param name="monitorPointInfos"></param>
        /// <param name="internalVariables"></param>
        /// <returns></returns>
        private Tuple<bool, string> PublishCheck(List<PublishModelData> variableDtos, Dictionary<int, string> typeInfos, List<MqttAddressMonitorPointInfoModel> monitorPointInfos, List<InternalVariableInfo> internalVariables)
        {
            // Validates publish models recursively and returns the first failure; an empty list
            // returns success.
            var result = Tuple.Create(true, "");
            // Each variable is fully checked, including its children, before the next sibling is
            // looked at.
            foreach (var variable in variableDtos)
            {
                //发布变量名为空
                if (string.IsNullOrWhiteSpace(variable.Name))
                {
                    // Null, empty and whitespace-only names all fail here.
                    result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.Publishing.variable.name.cannot.be.empty}"));
                    return result;
                }

                // Set only in the default branch, meaning the attribute type is not among the
                // twelve types listed below.
                var property = false;
                //属性错误
                switch (variable.AttributeType)
                {
                    // These twelve cases are the accepted attribute data types; any other enum
                    // value fails.
                    case AttributeDataTypeDto.Boolean:
                    case AttributeDataTypeDto.Int16:
                    case AttributeDataTypeDto.UInt16:
                    case AttributeDataTypeDto.Int:
                    case AttributeDataTypeDto.Uint:
                    case AttributeDataTypeDto.Long:
                    case AttributeDataTypeDto.UInt64:
                    case AttributeDataTypeDto.Float:
                    case AttributeDataTypeDto.Double:
                    case AttributeDataTypeDto.Decimal:
                    case AttributeDataTypeDto.String:
                    case AttributeDataTypeDto.DateTime:
                        property = false;
                        break;
                    default:
                        property = true;
                        result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.Incorrect.publishing.attribute.type.please.check}"));
                        break;
                }
                // Returns the attribute-type message before the combination type or binding is
                // looked at.
                if (property)
                {
                    return result;
                }
                //不存在的组配类型
                if (!typeInfos.ContainsKey(variable.BinationTypeId))
                {
                    // The combination type id must be a key of typeInfos; the id is formatted into
                    // the message.
                    var message = string.Format(Fs.StringParser.Parse("${res:iotmqtt.Error.in.publishing.combination.type.Id.BinationTypeId.please.check}"), variable.BinationTypeId);
                    result = Tuple.Create(false, message);
                    return result;
                }

                var dt = new DataTable();
                var find = false;
                // Binding check by kind. A null or empty VariableId skips the database lookup and
                // passes; Convert.ToInt32 throws FormatException for a non-numeric id, and there
                // is no catch in this method.
                switch (variable.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor:
                        //绑订存在的监控点
                        if (!string.IsNullOrEmpty(variable.VariableId))
                        {
                            // A VariableId of "0", as left by the re-sync methods for a lost
                            // monitor point, is looked up as id 0 here.
                            dt = IotMqttDAL.GetMqttLibraryMonitorPointById(Convert.ToInt32(variable.VariableId));
                            if (dt.Rows.Count == 0)
                            {
                                find = true;
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.Error.in.publishing.combination.type.Id.BinationTypeId.please.check}"));
                            }
                        }
                        break;
                    case MonitorInternalTypeDto.Internal:
                        //绑订存在的内置变量
                        if (!string.IsNullOrEmpty(variable.VariableId))
                        {
                            // Internal variables are looked up in their own library table; zero
                            // rows fails the check.
                            dt = IotMqttDAL.GetMqttLibraryInternalVariableById(Convert.ToInt32(variable.VariableId));
                            if (dt.Rows.Count == 0)
                            {
                                find = true;
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.There.publishing.internal.variables.library.Please.check}"));
                            }
                            else
                            {
                                find = false;
                            }
                        }

                        break;
                    default:
                        // A binding kind that is neither Monitor nor Internal always fails,
                        // whether or not a VariableId is set.
                        find = true;
                        result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.Error.publishing.associated.internal.variables.please.check}"));
                        break;
                }
                // Returns the binding failure before any children are checked.
                if (find)
                {
                    return result;
                }

                // A null or empty child list ends the branch; otherwise children are checked
                // against the same typeInfos.
                if (variable.PublishDataChild != null && variable.PublishDataChild.Count > 0)
                {
                    // A child failure is returned as is, so the message comes from the deepest
                    // first failing item.
                    var childResult = PublishCheck(variable.PublishDataChild, typeInfos, monitorPointInfos, internalVariables);
                    if (!childResult.Item1)
                    {
                        return childResult;
                    }
                }
            }

            // Reached only when every variable and all of its children passed, so this is still
            // the initial success value.
            return result;
        }

        /// <summary>
        /// 订阅验证
        /// </summary>
        /// <param name="configSubscribes"></param>
        /// <param name="typeInfos"></param>
        /// <param name="monitorPointInfos"></param>
        /// <param name="internalVariables"></param>
        /// <returns></returns>
        private Tuple<bool, string> SubscribeCheck(List<SubscribeModelData> configSubscribes, Dictionary<int, string> typeInfos, List<MqttAddressMonitorPointInfoModel> monitorPointInfos, List<InternalVariableInfo> internalVariables)
        {
            // Subscribe-side counterpart of PublishCheck: same name, attribute-type and
            // combination-type rules, applied recursively and stopping at the first failure.
            var result = Tuple.Create(true, "");
            // Siblings are checked in list order, each together with its whole subtree before
            // moving on.
            foreach (var subscribeData in configSubscribes)
            {
                //发布变量名为空
                if (string.IsNullOrWhiteSpace(subscribeData.Name))
                {
                    result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.Publishing.variable.name.cannot.be.empty}"));
                    return result;
                }

                var property = false;
                //属性错误
                switch (subscribeData.AttributeType)
                {
                    case AttributeDataTypeDto.Boolean:
                    case AttributeDataTypeDto.Int16:
                    case AttributeDataTypeDto.UInt16:
                    case AttributeDataTypeDto.Int:
                    case AttributeDataTypeDto.Uint:
                    case AttributeDataTypeDto.Long:
                    case AttributeDataTypeDto.UInt64:
                    case AttributeDataTypeDto.Float:
                    case AttributeDataTypeDto.Double:
                    case AttributeDataTypeDto.Decimal:
                    case AttributeDataTypeDto.String:
                    case AttributeDataTypeDto.DateTime:
                        property = false;
                        break;
                    default:
                        property = true;
                        result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.Incorrect.publishing.attribute.type.please.check}"));
                        break;
                }
                if (property)
                {
                    return result;
                }
                //不存在的组配类型
                if (!typeInfos.ContainsKey(subscribeData.BinationTypeId))
                {
                    var message = string.Format(Fs.StringParser.Parse("${res:iotmqtt.Error.in.publishing.combination.type.Id.BinationTypeId.please.check}"), subscribeData.BinationTypeId);
                    result = Tuple.Create(false, message);
                    return result;
                }

                var find = false;
                switch (subscribeData.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor:
                        //绑订存在的监控点
                        if (!string.IsNullOrWhiteSpace(subscribeData.VariableId))
                        {
                            // Unlike PublishCheck, a whitespace-only VariableId is treated as
                            // unset here and skips the lookup; otherwise the id is converted with
                            // Convert.ToInt32 and must match a monitor-point row.
                            var dtRe = IotMqttDAL.GetMqttLibraryMonitorPointById(Convert.ToInt32(subscribeData.VariableId));
                            if (dtRe.Rows.Count == 0)
                            {
                                find = true;
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.Subscription.associated.tag.library.monitoring.point.error.please.check}"));
                            }
                        }
                        break;
                    case MonitorInternalTypeDto.Internal:
                        //绑订存在的内置变量
                        if (!string.IsNullOrWhiteSpace(subscribeData.VariableId))
                        {
                            // An internal-variable binding with a non-blank id needs a matching
                            // row in the internal variable library.
                            var dtRe = IotMqttDAL.GetMqttLibraryInternalVariableById(Convert.ToInt32(subscribeData.VariableId));
                            if (dtRe.Rows.Count == 0)
                            {
                                find = true;
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.There.is.an.error.in.the.internal.variable.of.the.subscription.associated.tag.library.Please.check}"));
                            }
                            else
                            {
                                find = false;
                            }
                        }
                        break;
                    default:
                        // Binding kinds other than Monitor or Internal fail unconditionally.
                        find = true;
                        result = Tuple.Create(false, Fs.StringParser.Parse("${res:iotmqtt.There.is.an.internal.variable.associated.subscription.Please check}"));
                        break;
                }
                if (find)
                {
                    return result;
                }

                // Nested subscriptions are validated with the same typeInfos, and a child failure
                // becomes this call's result.
                if (subscribeData.SubscribeDataChild != null && subscribeData.SubscribeDataChild.Count > 0)
                {
                    var childResult = SubscribeCheck(subscribeData.SubscribeDataChild, typeInfos, monitorPointInfos, internalVariables);
                    if (!childResult.Item1)
                    {
                        return childResult;
                    }
                }
            }

            // Success only when no subscription at any depth failed a rule.
            return result;
        }

    }
}
