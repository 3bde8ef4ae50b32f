/*
 * Builds the JSON text for MQTT publish model entries from a list of PublishModelData items. Each
 * item is matched by VariableId against the monitorPoints or internalVariables fields, and the
 * match fills in its name, unit, item id, precision and string settings. SetJsonValueDto appends
 * one member per scalar item, keyed data<index>_mqtt, to a builder the caller owns.
 * SetObjectJsonValueDto returns a single named object whose members are keyed by each child's
 * Name. Array items are passed to BuildModelJson and Object items recurse into
 * SetObjectJsonValueDto. Both methods write DecimalPlace, VariableId and DefaultValue back onto
 * the caller's items.
 */
namespace App.IotMqtt.PublishJson
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using FenviDor.IotMqtt.TypeDto;
    using FenviDor.Build.IotMqttBuilder;
    using FenviDor.IotMqtt.ConnectionConfigDto;
    using FenviDor.Hmi;

    internal partial class IotMqttAccessors
    {


        /// <summary>
        /// Sets the json value dto.
        /// 遍历多层
        /// </summary>
        /// <param name="types">The types.</param>
        /// <param name="index">The index.</param>
        /// <param name="stringBuilder">The data StringBuilder.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetJsonValueDto(List<PublishModelData> types, int index, StringBuilder stringBuilder)
        {
            // Appends output only to the given builder and returns nothing; each scalar member
            // ends with a comma. Items are handled in list order, so the output follows that
            // order, and an empty list appends nothing.
            string contentTemplate = string.Empty;
            foreach (var modelData in types)
            {
                #region 计算小数点位数

                // Defaults for fields that only a successful lookup fills in. When nothing
                // overrides them, encode stays null and stringLength stays 0, so the entry gets an
                // empty string_type and string_number 0.
                string objType = string.Empty;
                string relateName = null;
                string encode = null;
                string itemId = string.Empty;
                int stringLength = 0;
                bool isPossibleHighLow = false;
                // Sets DecimalPlace to 0 on the item itself for every listed type. Float and
                // Double are not listed, so only they keep a configured precision. The write stays
                // on the caller's object after this method returns.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Int:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.UnInt:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Long:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.String:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Boolean:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Array:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Object:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Bcd:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Hex:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Bin:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }
                }

                // Starting precision for the entry, which the monitor lookup below may lower to 0.
                // Example: a Float item with DecimalPlace 2 emits decimal_point 2, but emits 0
                // when it is bound to a Word monitor point.
                int decimalPlace = modelData.DecimalPlace;
                // Only a found monitor point supplies a unit; every other entry emits an empty
                // unit.
                string unit = string.Empty;

                #endregion

                // An unbound item gets the id "0". This later decides whether the configured
                // default survives. The lookups below still compare "0" against the point and
                // variable ids.
                if (string.IsNullOrEmpty(modelData.VariableId))
                {
                    modelData.VariableId = "0";
                }

                // A MonitorInternalType value other than Monitor or Internal matches no case.
                // objType then stays empty, relateName null and itemId empty.
                switch (modelData.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor: //监视点
                        // Takes the first monitor point whose Item_id equals VariableId; later
                        // points with the same id are ignored.
                        MonitorPointBuilderInfo monitor = monitorPoints.FirstOrDefault(m => m.Item_id == modelData.VariableId);

                        if (monitor != null)
                        {
                            objType = "item";
                            relateName = monitor.Name;
                            unit = monitor.Unit;
                            itemId = monitor.Item_id;

                            // Numeric monitor types keep the item's precision (these assignments
                            // reassign the value already held). String copies the encoding, the
                            // high/low flag and the length. Byte, Word, Dword, Lword, BCD and Bit
                            // force precision 0. Any other type leaves decimalPlace unchanged.
                            switch (monitor.DataType)
                            {
                                case DataType.Int:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Long:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.ULong:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Float:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Double:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Short:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.String:
                                    // Only this case gives the string fields non-default values.
                                    // Every other entry emits an empty string_type,
                                    // string_high_bit false and string_number 0.
                                    encode = monitor.Encode;
                                    isPossibleHighLow = monitor.IsPossibleHighLow;
                                    stringLength = monitor.StringLength;
                                    break;
                                case DataType.Byte:
                                    decimalPlace = 0;
                                    break;
                                case DataType.Word:
                                    decimalPlace = 0;
                                    break;
                                case DataType.Dword:
                                    decimalPlace = 0;
                                    break;
                                case DataType.Lword:
                                    decimalPlace = 0;
                                    break;
                                case DataType.BCD:
                                    decimalPlace = 0;
                                    break;
                                case DataType.Bit:
                                    decimalPlace = 0;
                                    break;
                            }
                        }
                        else
                        {
                            // A bound id with no matching point still produces an entry, marked
                            // define_attri, with no relate name, no unit and an empty item id.
                            objType = "define_attri";
                        }

                        break;

                    case MonitorInternalTypeDto.Internal: //内部变量
                        // Internal variables are matched on ItemId; only the first match is used,
                        // and it supplies just the name.
                        InternalVariableBuilderInfo varible = internalVariables.FirstOrDefault(m => m.ItemId == modelData.VariableId);

                        if (varible != null)
                        {
                            objType = "attri";
                            // A null string concatenates as empty text, so internal variables emit
                            // "item_id":"".
                            itemId = null;
                            relateName = varible.Name;
                            DataType varibleDataType = varible.DataType;
                        }
                        else
                        {
                            objType = "define_attri";
                        }

                        break;
                }

                //类型
                string valueType = "string";
                // Set for Array and Object items, which then skip the member built below.
                bool isChildObj = false;
                // Maps the attribute type to the value_type label; any type not listed keeps
                // "string".
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Int:
                        valueType = "integer";
                        break;
                    case AttributeDataTypeDto.UnInt:
                        valueType = "unsigned_integer";
                        break;
                    case AttributeDataTypeDto.Long:
                        valueType = "long";
                        break;
                    case AttributeDataTypeDto.Float:
                        valueType = "float";
                        break;
                    case AttributeDataTypeDto.Double:
                        valueType = "double";
                        break;
                    case AttributeDataTypeDto.String:
                        valueType = "string";
                        break;
                    case AttributeDataTypeDto.Boolean:
                        valueType = "boolean";
                        break;
                    case AttributeDataTypeDto.Array:
                        valueType = "array";
                        // An Array item produces no numbered member of its own. The text
                        // BuildModelJson returns for its children, under the item's name, goes
                        // straight into the builder, and index does not advance.
                        string arrayString = this.BuildModelJson(modelData.SubscribeDataChild, modelData.Name);
                        stringBuilder.Append(arrayString);
                        isChildObj = true;
                        break;
                    case AttributeDataTypeDto.Object:
                        valueType = "object";
                        // An Object item recurses. The nested object text, which already ends with
                        // a comma, is appended where the member would have been.
                        string objectString = this.SetObjectJsonValueDto(modelData.SubscribeDataChild, modelData.Name);
                        stringBuilder.Append(objectString);
                        isChildObj = true;
                        break;
                    case AttributeDataTypeDto.Bcd:
                        valueType = "bcd_code";
                        break;
                    case AttributeDataTypeDto.Hex:
                        valueType = "hex_code";
                        break;
                    case AttributeDataTypeDto.Bin:
                        valueType = "bin_code";
                        break;
                }

                // Any item bound to a variable id has its default replaced by "0" before
                // formatting, whether or not the lookup found a match. Example: a String item
                // bound to id "7" emits the quoted string "0", while an Int item emits the bare
                // number 0.
                if (modelData.VariableId != "0")
                {
                    modelData.DefaultValue = "0";
                }

                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.String:
                    case AttributeDataTypeDto.Boolean:
                        // String and Boolean defaults are wrapped in quotes, with quotes and
                        // backslashes escaped. A null default becomes an empty quoted string.
                        modelData.DefaultValue = "\"" + modelData.DefaultValue.EscapeJson() + "\"";
                        break;

                    // Numeric defaults are emitted as raw JSON literals. An empty default
                    // is written as null in the entry below.
                    case AttributeDataTypeDto.Int:
                    case AttributeDataTypeDto.UnInt:
                    case AttributeDataTypeDto.Long:
                    case AttributeDataTypeDto.Float:
                    case AttributeDataTypeDto.Double:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    // Array, Object, Bcd, Hex and Bin items always emit an empty string as
                    // default, whatever was configured.
                    case AttributeDataTypeDto.Array:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Object:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Bcd:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Hex:
                        modelData.DefaultValue = "\"\"";
                        break;

                    case AttributeDataTypeDto.Bin:
                        modelData.DefaultValue = "\"\"";
                        break;
                }

                // Only scalar items produce a member here; nested text was already appended above.
                if (!isChildObj)
                {
                    // Builds the member by concatenation. Numeric fields and the lowered
                    // bool.ToString text are inserted unquoted, and each call puts a fresh Guid in
                    // id, so repeated runs differ. Example: index 3, an unbound Float item with
                    // DecimalPlace 2 and default "1.5" gives key data3_mqtt, decimal_point 2 and
                    // default_value 1.5.
                    contentTemplate = "\"data" + index + "_mqtt\":{\"obj_type\":\"" + objType
                        + "\",\"bool_label_false\":\"1\",\"bool_label_true\":\"1\",\"relate_name\":\"" + relateName.EscapeJson()
                        + "\",\"anonymous_name\":\"" + modelData.Name.EscapeJson()
                        + "\",\"value_type\":\"" + valueType.ToString().ToLower()
                        + "\",\"item_id\":\"" + itemId
                        + "\",\"string_type\":\"" + encode
                        + "\",\"string_high_bit\":" + isPossibleHighLow.ToString().ToLower()
                        + ",\"string_number\":" + stringLength
                        + ",\"combe_type\":" + modelData.BinationTypeId
                        + ",\"decimal_point\":" + decimalPlace
                        + ",\"default_value\":" + (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue)
                        + ",\"id\":\"" + Guid.NewGuid()
                        + "\",\"alarm_content\":null,\"collect_separate_mode\":false,\"unit\":\"" + unit.EscapeJson() + "\"},";

                    stringBuilder.Append(contentTemplate);
                    // index is passed by value, so numbering advances only inside this call, and
                    // nested items use no number. Example: starting at 3 with items Int, Array,
                    // Float gives data3_mqtt and data4_mqtt.
                    index++;
                }
            }
        }

        /// <summary>
        /// Sets the object json value dto.
        /// </summary>
        /// <param name="types">The types.</param>
        /// <param name="name">The name.</param>
        /// <returns>解析文本.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string SetObjectJsonValueDto(
            List<PublishModelData> types,
            string name)
        {
            // Returns one member named name whose value is an object holding each child's member,
            // keyed by the child's own Name rather than a numbered key. The returned text ends
            // with a comma, like the members it contains.
            string contentTemplate = string.Empty;
            // Opens the member with the escaped name and a brace; the closing brace is added only
            // after all children are collected.
            string objectChildString = "\"" + name.EscapeJson() + "\":{";
            bool isChildObj = false;

            // Collects the children's text separately so its trailing comma can be trimmed before
            // the closing brace.
            StringBuilder objectStringBuilder = new StringBuilder();
            foreach (var modelData in types)
            {
                #region 计算小数点位数

                string objType = string.Empty;
                string relateName = null;
                string encode = null;
                string itemId = string.Empty;
                int stringLength = 0;
                bool isPossibleHighLow = false;
                // Same precision reset as at the top level: only Float and Double keep
                // DecimalPlace, and the reset is written onto the child item.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Int:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.UnInt:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Long:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.String:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Boolean:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Array:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Object:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Bcd:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Hex:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }

                    case AttributeDataTypeDto.Bin:
                        {
                            modelData.DecimalPlace = 0;
                            break;
                        }
                }

                int decimalPlace = modelData.DecimalPlace;
                string unit = string.Empty;

                #endregion

                // Same marker for unbound children: an empty id becomes "0".
                if (string.IsNullOrEmpty(modelData.VariableId))
                {
                    modelData.VariableId = "0";
                }

                switch (modelData.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor: //监视点
                        // The lookups match the top-level method and read the same monitorPoints
                        // and internalVariables fields.
                        MonitorPointBuilderInfo monitor = monitorPoints.FirstOrDefault(m => m.Item_id == modelData.VariableId);

                        if (monitor != null)
                        {
                            objType = "item";
                            relateName = monitor.Name;
                            unit = monitor.Unit;
                            itemId = monitor.Item_id;

                            switch (monitor.DataType)
                            {
                                case DataType.Int:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Long:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.ULong:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Float:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Double:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.Short:
                                    decimalPlace = modelData.DecimalPlace;
                                    break;
                                case DataType.String:
                                    // Only String monitor points fill this child's string fields.
                                    encode = monitor.Encode;
                                    isPossibleHighLow = monitor.IsPossibleHighLow;
                                    stringLength = monitor.StringLength;
                                    break;
                                case DataType.Byte:
                                    decimalPlace = 0;
                                    break;
                                case DataType.Word:
                                    decimalPlace = 0;
                                    break;
                                case DataType.Dword:
                                    decimalPlace = 0;
                                    break;
                                case DataType.Lword:
                                    decimalPlace = 0;
                                    break;
                                case DataType.BCD:
                                    decimalPlace = 0;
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

                    case MonitorInternalTypeDto.Internal: //内部变量
                        InternalVariableBuilderInfo varible = internalVariables.FirstOrDefault(m => m.ItemId == modelData.VariableId);

                        if (varible != null)
                        {
                            objType = "attri";
                            // The null item id prints as an empty string in the member.
                            itemId = null;
                            relateName = varible.Name;
                            DataType varibleDataType = varible.DataType;
                        }
                        else
                        {
                            objType = "define_attri";
                        }

                        break;
                }

                //类型
                string valueType = "string";
                // isChildItem suppresses this child's own member. isChildObj is declared outside
                // the loop and stays true once any child has been nested.
                bool isChildItem = false;
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Int:
                        valueType = "integer";
                        break;
                    case AttributeDataTypeDto.UnInt:
                        valueType = "unsigned_integer";
                        break;
                    case AttributeDataTypeDto.Long:
                        valueType = "long";
                        break;
                    case AttributeDataTypeDto.Float:
                        valueType = "float";
                        break;
                    case AttributeDataTypeDto.Double:
                        valueType = "double";
                        break;
                    case AttributeDataTypeDto.String:
                        valueType = "string";
                        break;
                    case AttributeDataTypeDto.Boolean:
                        valueType = "boolean";
                        break;
                    case AttributeDataTypeDto.Array:
                        valueType = "array";
                        // An array child contributes BuildModelJson's text in its place, in list
                        // order among its siblings.
                        string arrayString = this.BuildModelJson(modelData.SubscribeDataChild, modelData.Name);
                        isChildItem = true;
                        isChildObj = true;
                        objectStringBuilder.Append(arrayString);
                        break;
                    case AttributeDataTypeDto.Object:
                        valueType = "object";
                        // An object child recurses under its own name. The nested result ends with
                        // "},", so the next sibling follows after a comma.
                        string objectString = this.SetObjectJsonValueDto(modelData.SubscribeDataChild, modelData.Name);
                        isChildItem = true;
                        isChildObj = true;
                        objectStringBuilder.Append(objectString);
                        break;
                    case AttributeDataTypeDto.Bcd:
                        valueType = "bcd_code";
                        break;
                    case AttributeDataTypeDto.Hex:
                        valueType = "hex_code";
                        break;
                    case AttributeDataTypeDto.Bin:
                        valueType = "bin_code";
                        break;
                }

                // Bound children get the default "0" exactly as top-level items do.
                if (modelData.VariableId != "0")
                {
                    modelData.DefaultValue = "0";
                }

                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.String:
                    case AttributeDataTypeDto.Boolean:
                        // A Boolean bound to a variable therefore emits the quoted string "0", not
                        // a JSON boolean.
                        modelData.DefaultValue = "\"" + modelData.DefaultValue.EscapeJson() + "\"";
                        break;
                    case AttributeDataTypeDto.Int:
                    case AttributeDataTypeDto.UnInt:
                    case AttributeDataTypeDto.Long:
                    case AttributeDataTypeDto.Float:
                    case AttributeDataTypeDto.Double:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    // Array, Object, Bcd, Hex and Bin children emit an empty-string default.
                    case AttributeDataTypeDto.Array:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Object:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Bcd:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Hex:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Bin:
                        modelData.DefaultValue = "\"\"";
                        break;
                }

                // Only scalar children produce a member here.
                if (!isChildItem)
                {
                    // The key is the child's escaped Name instead of a data<index>_mqtt key.
                    // Children sharing a Name therefore appear under the same key within this
                    // object.
                    contentTemplate = "\"" + modelData.Name.EscapeJson() + "\":{\"obj_type\":\"" + objType
                        + "\",\"bool_label_false\":\"1\",\"bool_label_true\":\"1\",\"relate_name\":\"" + relateName.EscapeJson()
                        + "\",\"anonymous_name\":\"" + modelData.Name.EscapeJson()
                        + "\",\"value_type\":\"" + valueType.ToString().ToLower()
                        + "\",\"item_id\":\"" + itemId
                        + "\",\"string_type\":\"" + encode
                        + "\",\"string_high_bit\":" + isPossibleHighLow.ToString().ToLower()
                        + ",\"string_number\":" + stringLength
                        + ",\"combe_type\":" + modelData.BinationTypeId
                        + ",\"decimal_point\":" + decimalPlace
                        + ",\"default_value\":" + (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue)
                        + ",\"id\":\"" + Guid.NewGuid()
                        + "\",\"alarm_content\":null,\"collect_separate_mode\":false,\"unit\":\"" + unit.EscapeJson() + "\"},";

                    objectStringBuilder.Append(contentTemplate);
                }
            }

            // TrimEnd drops every trailing comma, which removes the last child's separator before
            // the closing brace. The result then gets its own comma for the parent. An empty child
            // list yields "name":{},.
            if (!isChildObj)
            {
                objectChildString = objectChildString + objectStringBuilder.ToString().TrimEnd(',') + "},";
                return objectChildString.ToString();
            }
            else
            {
                // When any child was an array or object, its text is kept among the other
                // children inside the object's own key and braces.
                objectChildString = objectChildString + objectStringBuilder.ToString().TrimEnd(',') + "},";
                return objectChildString.ToString();
            }
        }
    }
}
