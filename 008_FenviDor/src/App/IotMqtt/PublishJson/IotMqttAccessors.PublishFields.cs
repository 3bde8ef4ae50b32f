/*
 * Turns publish field definitions into MQTT JSON entries appended to a StringBuilder, and corrects
 * the attribute types of publish and subscribe field trees to fit the points they are bound to.
 * The monitorPoints and internalVariables collections are shared by the writer and both
 * normalisers. Monitor fields are matched on TagId and internal fields on Id. The normalisers walk
 * each tree recursively and rewrite AttributeType through GetAttributeType when the chosen type
 * does not fit the point's address type. AppendPublishFields then reads those types to pick
 * value_type, decimal places, string settings and the default value, and writes several of these
 * back into each field. GetTargetModelName picks a runtime name from the first sub-CPU, a cached
 * value or the current HMI configuration.
 */
using FenviDor.Build.IotMqttBuilder;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.HMIWizard.Configurations;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Project;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace App.IotMqtt.PublishJson
{
    internal partial class IotMqttAccessors
    {


        /// <summary>
        /// 读取CPU名称
        /// </summary>
        /// <returns></returns>
        private static string GetTargetModelName()
        {
            // The sub-CPU lookup is used only when the project build mode id is 2 and the project
            // is marked as a compatible model. Every other project goes straight to cachedValue
            // below.
            if (FsProjectService.ProjectBuildModeId == 2 && FsProjectService.IsProjectCompatibleModel)
            {
                string plcGender = string.Empty;
                object hmiInfo = GetCurrentHmiInfo();
                // If the current HMI info is null, hmiConfig stays null and the code falls through
                // to the HMI runtime fallback instead of casting a null source.
                HMIConfig hmiConfig = hmiInfo != null ? (HMIConfig)GetHmiConfigFromProject(hmiInfo) : null;
                // Only the first sub-CPU is read. An empty or null SubCPUs list leaves plcGender
                // empty, which triggers the fallback below.
                if (hmiConfig != null && hmiConfig.SubCPUs != null && GetSubCpuCount(hmiConfig.SubCPUs) > 0)
                {
                    plcGender = (string)GetSubCpuRuntime(hmiConfig.SubCPUs[0]);
                }

                // The fallback asks again for the current HMI info rather than reusing hmiInfo, so
                // it goes through GetHmiConfig instead of GetHmiConfigFromProject.
                if (IsEmptyText(plcGender))
                {
                    return (string)GetHmiRuntime(GetHmiConfig(GetCurrentHmiInfo()));
                }
                return plcGender;
            }

            // Outside the compatible build mode, cachedValue wins whenever it holds text.
            // Otherwise the HMI runtime name is returned.
            if (IsEmptyText(cachedValue))
            {
                return (string)GetHmiRuntime(GetHmiConfig(GetCurrentHmiInfo()));
            }
            return (string)cachedValue;
        }

        /// <summary>
        /// 生成发布数据的MQTT配置内容
        /// </summary>
        private void AppendPublishFields(List<PublishModelData> modelDatas, int index, StringBuilder stringBuilder)
        {
            // Holds only the most recent entry. Each entry is appended to stringBuilder as soon as
            // it is built.
            string monitorContent = "";
            foreach (var modelData in modelDatas)
            {
                string objType = "";
                string relateName = null;
                string stringType = null;
                string itemId = "";
                int stringNumber = 0;
                bool stringHighBit = false;
                // Every listed type resets DecimalPlace to 0 on the field itself, so only Float,
                // Double and any unlisted type keep the decimal places the user set. For example,
                // an Int field saved with 2 decimals is written back with 0.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Int:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Long:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Uint:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.String:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Boolean:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Array:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Object:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Bcd_code:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Hex_code:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Bin_code:
                        modelData.DecimalPlace = 0;
                        break;
                }
                // This is the decimal count emitted unless the bound monitor point's data type
                // overrides it. For example, a Float field with 2 decimals bound to a Word point
                // emits 2, bound to a Hex16 point emits 0, and bound to a QWord point whose own
                // DecimalPlace is 3 emits 3.
                int decimalPlace = modelData.DecimalPlace;
                string unit = "";
                // Normalises an empty id to "0" on the field itself. "0" is also the value that
                // later means "not bound" when the default value is chosen.
                if (string.IsNullOrEmpty(modelData.VariableId))
                {
                    modelData.VariableId = "0";
                }
                // Fields with any other MonitorInternalType keep obj_type empty, relate_name and
                // item_id null, and no unit.
                switch (modelData.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor:
                        // A monitor field is matched by comparing its VariableId (the point's database id) against TagId.
                        // When nothing matches, the field becomes "define_attri" with no
                        // relate_name or unit.
                        var monitorInfo = monitorPoints.FirstOrDefault(p => p.TagId.ToString() == modelData.VariableId);
                        if (monitorInfo != null)
                        {
                            objType = "item";
                            relateName = monitorInfo.Name;
                            unit = monitorInfo.Unit;
                            itemId = monitorInfo.Item_id;
                            // The bound point's data type can override the decimal places. String,
                            // hex, binary and bit points always emit 0. QWord and Int64 take
                            // the monitor point's own DecimalPlace instead of the field's. The
                            // other numeric types keep the field's value.
                            switch (monitorInfo.DataType)
                            {
                                case DataType.Word:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Int16:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.DWord:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Int32:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.BCD16:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.BCD32:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Float:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Double:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                // Only string points fill in the encoding, the high/low byte flag
                                // and the length. Every other case leaves string_type empty,
                                // string_high_bit false and string_number 0 in the output.
                                case DataType.String://字符串类型
                                    stringType = monitorInfo.Encode;
                                    stringHighBit = monitorInfo.IsPossibleHighLow;
                                    stringNumber = monitorInfo.StringLength;
                                    decimalPlace = 0;
                                    break;
                                case DataType.Hex16:
                                    decimalPlace = 0;
                                    break;
                                case DataType.Hex32:
                                    decimalPlace = 0;
                                    break;
                                case DataType.Binary16:
                                    decimalPlace = 0;
                                    break;
                                case DataType.Binary32:
                                    decimalPlace = 0;
                                    break;
                                case DataType.QWord:
                                    decimalPlace = monitorInfo.DecimalPlace;
                                    break;
                                case DataType.Int64:
                                    decimalPlace = monitorInfo.DecimalPlace;
                                    break;
                                case DataType.Bit:
                                    decimalPlace = 0;
                                    break;
                            }
                        }
                        else
                        {
                            objType = "define_attri";
                        }
                        break;
                    case MonitorInternalTypeDto.Internal:
                        // Variables are matched on their Id. When none matches, the
                        // field falls back to "define_attri", just as an unmatched monitor point
                        // does.
                        var variableInfo = internalVariables.FirstOrDefault(p => p.Id == Convert.ToInt32(modelData.VariableId));
                        if (variableInfo != null)
                        {
                            objType = "attri";
                            // In C#, a null concatenated into the entry becomes an empty string,
                            // so internal variables emit "item_id":"". Unmatched fields do the
                            // same because itemId stays empty.
                            itemId = null;
                            relateName = variableInfo.Name;
                        }
                        else
                        {
                            objType = "define_attri";
                        }
                        break;
                }

                // Any AttributeDataTypeDto value not listed below is emitted as "string".
                string attributeType = "string";
                bool isNoValue = false;
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Int:
                        attributeType = "integer";
                        break;
                    case AttributeDataTypeDto.Long:
                        attributeType = "long";
                        break;
                    case AttributeDataTypeDto.Uint:
                        attributeType = "unsigned_integer";
                        break;
                    case AttributeDataTypeDto.Float:
                        attributeType = "float";
                        break;
                    case AttributeDataTypeDto.Double:
                        attributeType = "double";
                        break;
                    case AttributeDataTypeDto.String:
                        attributeType = "string";
                        break;
                    case AttributeDataTypeDto.Boolean:
                        attributeType = "boolean";
                        break;
                    // Array and Object fields do not get a flat entry. Their child fields are
                    // rendered by BuildArrayJson or BuildObjectJson and appended straight away,
                    // and isNoValue skips the data entry below.
                    case AttributeDataTypeDto.Array:
                        attributeType = "array";
                        string Array = BuildArrayJson(modelData.PublishDataChild, modelData.Name);
                        stringBuilder.Append(Array);
                        isNoValue = true;
                        break;
                    case AttributeDataTypeDto.Object:
                        attributeType = "object";
                        string objectMqttJson = BuildObjectJson(modelData.PublishDataChild, modelData.Name);
                        stringBuilder.Append(objectMqttJson);
                        isNoValue = true;
                        break;
                    case AttributeDataTypeDto.Bcd_code:
                        attributeType = "bcd_code";
                        break;
                    case AttributeDataTypeDto.Hex_code:
                        attributeType = "hex_code";
                        break;
                    case AttributeDataTypeDto.Bin_code:
                        attributeType = "bin_code";
                        break;
                }

                // A field bound to a monitor point or variable has its default replaced by "0" on
                // the field itself. For example, a bound String field ends up with a default_value
                // of "0" including the quotes.
                if (modelData.VariableId != "0")
                {
                    modelData.DefaultValue = "0";
                }

                // The default is written into the JSON without further quoting, so string and
                // boolean defaults are escaped and quoted here. Numeric defaults go in as raw
                // text, and container and code types become an empty JSON string. A second pass
                // over the same list would quote an already quoted value again.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.String:
                    case AttributeDataTypeDto.Boolean:
                        modelData.DefaultValue = "\"" + modelData.DefaultValue.EscapeJson() + "\"";
                        break;
                    case AttributeDataTypeDto.Int:
                    case AttributeDataTypeDto.Long:
                    case AttributeDataTypeDto.Uint:
                    case AttributeDataTypeDto.Float:
                    case AttributeDataTypeDto.Double:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Array:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Object:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Bcd_code:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Hex_code:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Bin_code:
                        modelData.DefaultValue = "\"\"";
                        break;
                }

                // Array and Object fields do not consume an index. For example, with index 1 and
                // fields String, Array and Int, the entries are named data1_mqtt and data2_mqtt,
                // and the array JSON is appended between them.
                if (!isNoValue)
                {
                    // Every entry ends with a trailing comma and gets a fresh Guid as its id, so
                    // each generation gives different ids. bool_label_false and bool_label_true
                    // are always emitted as "1".
                    monitorContent = "\"data" + index.ToString() + "_mqtt\":" + "{\"obj_type\":\"" + objType + "\",\"bool_label_false\":\"1\",\"bool_label_true\":\"1\",\"relate_name\":\"" + relateName.EscapeJson() +
                    "\",\"anonymous_name\":\"" + modelData.Name.EscapeJson() + "\",\"value_type\":\"" + attributeType.ToString().ToLower() + "\",\"item_id\":\"" + itemId + "\",\"string_type\":\"" + stringType + "\",\"string_high_bit\":" + stringHighBit.ToString().ToLower() +
                    ",\"string_number\":" + stringNumber.ToString() + ",\"combe_type\":" + modelData.BinationTypeId.ToString() +
                    ",\"decimal_point\":" + decimalPlace.ToString() + ",\"default_value\":" + (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue) + ",\"id\":\"" + Guid.NewGuid().ToString() +
                    "\",\"alarm_content\":null,\"collect_separate_mode\":false,\"unit\":\"" + unit.EscapeJson() + "\"},";

                    stringBuilder.Append(monitorContent);

                    // index is passed by value, so this counter advances only within this call.
                    // The caller's variable is not updated.
                    index++;
                }
            }
        }

        /// <summary>
        /// 校正监视点的数据类型
        /// </summary>
        /// <param name="monitorData"></param>
        private void NormalizeMonitorAttributeTypes(List<PublishModelData> monitorData)
        {
            // Type normalisation runs recursively over PublishDataChild, so every child list must
            // be non-null; foreach throws on null. For Bit points, a user-chosen Boolean
            // or String is kept, and anything else takes the type mapped from the point's data
            // type. For Word points the reverse applies: only Boolean, String, Array or Object
            // are replaced by the mapped type. Unmatched monitor ids leave the type unchanged.
            foreach (var item in monitorData)
            {
                // Like the publish writer, this rewrites an empty VariableId to "0" on the field.
                // A later unmatched lookup then leaves the type as it is.
                if (string.IsNullOrEmpty(item.VariableId))
                {
                    item.VariableId = "0";
                }
                switch (item.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor:
                        var monitorInfo = monitorPoints.FirstOrDefault(p => p.TagId.ToString() == item.VariableId);
                        if (monitorInfo != null)
                        {
                            switch (monitorInfo.AddressType)
                            {
                                case AddressType.Bit:
                                    // Example: an Int field bound to a Bit point becomes Boolean
                                    // through GetAttributeType, while a String field bound to the
                                    // same point stays String.
                                    if (item.AttributeType != AttributeDataTypeDto.Boolean && item.AttributeType != AttributeDataTypeDto.String)
                                    {
                                        item.AttributeType = GetAttributeType(monitorInfo.DataType);
                                    }
                                    break;
                                case AddressType.Word:
                                    // Example: a Boolean field bound to a Word point of type Float
                                    // becomes Float, while an Int field bound to that point keeps
                                    // Int even though it differs from the point's type.
                                    if (item.AttributeType == AttributeDataTypeDto.Boolean || item.AttributeType == AttributeDataTypeDto.String || item.AttributeType == AttributeDataTypeDto.Array || item.AttributeType == AttributeDataTypeDto.Object)
                                    {
                                        item.AttributeType = GetAttributeType(monitorInfo.DataType);
                                    }
                                    break;
                            }
                        }
                        break;
                    // Internal variables can only be String or Long. For example, an Int or
                    // Boolean field becomes Long. Unlike the monitor case, no lookup is made, so
                    // this holds even for an id that matches no variable.
                    case MonitorInternalTypeDto.Internal:
                        if (item.AttributeType != AttributeDataTypeDto.String && item.AttributeType != AttributeDataTypeDto.Long)
                        {
                            item.AttributeType = AttributeDataTypeDto.Long;
                        }
                        break;
                }
                // The recursion visits the children only after the parent's type has been
                // corrected. Leaf fields need an empty list here rather than null.
                NormalizeMonitorAttributeTypes(item.PublishDataChild);
            }
        }

        /// <summary>
        /// Applies the same type rules as NormalizeMonitorAttributeTypes but walks
        /// SubscribeDataChild, so subscribe trees are corrected separately from publish trees. Each
        /// child list must be non-null for foreach to run.
        /// </summary>
        private void NormalizeSubscribeAttributeTypes(List<PublishModelData> monitorData)
        {
            foreach (var item in monitorData)
            {
                if (string.IsNullOrEmpty(item.VariableId))
                {
                    item.VariableId = "0";
                }
                switch (item.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor:
                        var monitorInfo = monitorPoints.FirstOrDefault(p => p.TagId.ToString() == item.VariableId);
                        if (monitorInfo != null)
                        {
                            switch (monitorInfo.AddressType)
                            {
                                case AddressType.Bit:
                                    if (item.AttributeType != AttributeDataTypeDto.Boolean && item.AttributeType != AttributeDataTypeDto.String)
                                    {
                                        item.AttributeType = GetAttributeType(monitorInfo.DataType);
                                    }
                                    break;
                                case AddressType.Word:
                                    if (item.AttributeType == AttributeDataTypeDto.Boolean || item.AttributeType == AttributeDataTypeDto.String || item.AttributeType == AttributeDataTypeDto.Array || item.AttributeType == AttributeDataTypeDto.Object)
                                    {
                                        item.AttributeType = GetAttributeType(monitorInfo.DataType);
                                    }
                                    break;
                            }
                        }
                        break;
                    case MonitorInternalTypeDto.Internal:
                        if (item.AttributeType != AttributeDataTypeDto.String && item.AttributeType != AttributeDataTypeDto.Long)
                        {
                            item.AttributeType = AttributeDataTypeDto.Long;
                        }
                        break;
                }
                // Children are read from SubscribeDataChild, not PublishDataChild, so a field's
                // publish children are left untouched here.
                NormalizeSubscribeAttributeTypes(item.SubscribeDataChild);
            }
        }

        /// <summary>
        /// 变量类型转换成监控点类型。
        /// </summary>
        /// <param name="datatype"></param>
        /// <returns></returns>
        private AttributeDataTypeDto GetAttributeType(DataType datatype)
        {
            // Int is the result for any DataType not listed below.
            AttributeDataTypeDto attributeType = AttributeDataTypeDto.Int;
            switch (datatype)
            {
                // Unsigned register types (Word, DWord) map to UnsignedInteger, and signed ones
                // map to Integer. QWord and Int64 both map to Long, so 64-bit signedness is
                // not kept.
                case DataType.Word:
                    attributeType = AttributeDataTypeDto.Uint;
                    break;
                case DataType.Int16:
                    attributeType = AttributeDataTypeDto.Int;
                    break;
                case DataType.DWord:
                    attributeType = AttributeDataTypeDto.Uint;
                    break;
                case DataType.Int32:
                    attributeType = AttributeDataTypeDto.Int;
                    break;
                // Both BCD widths map to one code type, as do Hex16/Hex32 and Binary16/Binary32.
                // The register width is therefore not kept in the attribute type.
                case DataType.BCD16:
                    attributeType = AttributeDataTypeDto.Bcd_code;
                    break;
                case DataType.BCD32:
                    attributeType = AttributeDataTypeDto.Bcd_code;
                    break;
                case DataType.Float:
                    attributeType = AttributeDataTypeDto.Float;
                    break;
                case DataType.Double:
                    attributeType = AttributeDataTypeDto.Double;
                    break;
                case DataType.String:
                    attributeType = AttributeDataTypeDto.String;
                    break;
                case DataType.Hex16:
                    attributeType = AttributeDataTypeDto.Hex_code;
                    break;
                case DataType.Hex32:
                    attributeType = AttributeDataTypeDto.Hex_code;
                    break;
                case DataType.Binary16:
                    attributeType = AttributeDataTypeDto.Bin_code;
                    break;
                case DataType.Binary32:
                    attributeType = AttributeDataTypeDto.Bin_code;
                    break;
                case DataType.QWord:
                    attributeType = AttributeDataTypeDto.Long;
                    break;
                case DataType.Int64:
                    attributeType = AttributeDataTypeDto.Long;
                    break;
                // Bit maps to Boolean, which the Bit-address rule in the normalisers keeps as it
                // is.
                case DataType.Bit:
                    attributeType = AttributeDataTypeDto.Boolean;
                    break;
            }
            return attributeType;
        }
    }
}
