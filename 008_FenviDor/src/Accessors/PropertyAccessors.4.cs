/*
 * Turns a tree of PublishModelData into JSON schema text, one fragment per node, by joining
 * strings. BuildObjectSchema and BuildArraySchema call each other for OBJECT and ARRAY children,
 * so nesting in PublishDataChild becomes nested braces and brackets. Each scalar attribute is
 * matched by VariableId against monitorPointInfos or internalVariableInfos, and both lists must be
 * filled before either builder runs; the match sets obj_type, relate_name, unit, item_id and the
 * string settings. Both builders rewrite DecimalPlace, VariableId and DefaultValue on the items
 * they visit. Every fragment ends with a comma, which the enclosing level keeps as a separator or
 * trims when it is last.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using FenviDor.Build.IotMqttBuilder;
using FenviDor.Hmi;
using System.Runtime.CompilerServices;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.IotMqtt.ConnectionConfigDto;
using Newtonsoft.Json;

namespace Accessors
{
    internal partial class PropertyAccessors
    {
        /// <summary>
        /// 参数列表
        /// </summary>
        private List<MonitorPointBuilderInfo> monitorPointInfos;
        /// <summary>
        /// 内部变量列表
        /// </summary>
        private List<InternalVariableBuilderInfo> internalVariableInfos;
        /// <summary>
        /// 模型节点
        /// </summary>
        /// <param name="publishModelData">发布模型数据</param>
        /// <param name="arrayName">名称</param>
        /// <returns></returns>
        private string BuildObjectSchema(List<PublishModelData> publishModelData, string arrayName)
        {
            // Holds the text of one scalar entry and is rebuilt on each pass of the loop.
            string coutItem = "";
            // The result is "name":{"a":{...},"b":{...}}, with one keyed entry per attribute,
            // whether or not a child is an array or object.
            string preArrayName = "\"" + EscapeJson(arrayName) + "\":{";
            bool isFind = false;
            // Collects the entries in input order, each ending with a comma, whether it is a
            // scalar entry built here or a nested fragment from a recursive call.
            StringBuilder childObjecNames = new StringBuilder();
            // The loop edits each item in place, so the caller's list holds the changed
            // DecimalPlace, VariableId and DefaultValue afterwards. A second pass over the same
            // list would put a STRING default that is already quoted inside another pair of
            // quotes.
            foreach (PublishModelData modelData in publishModelData)
            {
                // These are reset for every item, so monitor data matched for one attribute never
                // reaches the next. Unmatched items write an empty string_type, false and 0.
                string objType = "";
                string relateName = null;
                string encode = null;
                string unit = "";
                int stringLength = 0;
                bool isPossibleHighLow = false;
                // Every listed type except FLOAT and DOUBLE has its DecimalPlace forced to 0. For
                // example, INTEGER with 3 becomes 0 and FLOAT with 3 stays 3. Types not listed
                // keep their value.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.STRING:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.BOOLEAN:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.UNSIGED_LONG:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.LONG:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.ARRAY:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.OBJECT:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.HEX:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.BCD:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.BIN:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.INTEGER:
                        modelData.DecimalPlace = 0;
                        break;
                    default:
                        break;
                }
                // decPoint starts from the value normalized above, and the bit-type cases below
                // can still force it to 0.
                int decPoint = modelData.DecimalPlace;
                string itemId = "";
                // An empty id is stored as "0", which the default-value step below treats as no
                // bound variable.
                if (string.IsNullOrEmpty(modelData.VariableId))
                {
                    modelData.VariableId = "0";
                }
                // Items whose type is neither Monitor nor Internal keep objType empty, relateName
                // null and itemId empty.
                switch (modelData.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor:
                        // FirstOrDefault takes the first point with an equal Item_id and ignores
                        // any later duplicates. If monitorPointInfos has not been assigned, LINQ
                        // throws ArgumentNullException here.
                        MonitorPointBuilderInfo monitorData = monitorPointInfos.FirstOrDefault(point => point.Item_id == modelData.VariableId);
                        if (monitorData != null)
                        {
                            objType = "item";
                            relateName = monitorData.Name;
                            unit = monitorData.Unit;
                            itemId = monitorData.Item_id;
                            // Numeric point types keep decPoint unchanged, string points copy
                            // their encoding settings, and bit types force 0. Example: a BIT16
                            // point bound to a FLOAT attribute with DecimalPlace 2 writes
                            // decimal_point 0, while an INT16 point writes 2.
                            switch (monitorData.DataType)
                            {
                                case DataType.U: break;
                                case DataType.INT8: decPoint = modelData.DecimalPlace; break;
                                case DataType.INT16: decPoint = modelData.DecimalPlace; break;
                                case DataType.INT32: decPoint = modelData.DecimalPlace; break;
                                case DataType.INT64: decPoint = modelData.DecimalPlace; break;
                                case DataType.INT128: decPoint = modelData.DecimalPlace; break;
                                case DataType.FLOAT: decPoint = modelData.DecimalPlace; break;
                                case DataType.DOUBLE: decPoint = modelData.DecimalPlace; break;
                                case DataType.DECIMAL: decPoint = modelData.DecimalPlace; break;
                                // String points are the only ones that fill string_type,
                                // string_high_bit and string_number.
                                case DataType.S: encode = monitorData.Encode; isPossibleHighLow = monitorData.IsPossibleHighLow; stringLength = monitorData.StringLength; break;
                                case DataType.BIT8: decPoint = 0; break;
                                case DataType.BIT16: decPoint = 0; break;
                                case DataType.BIT32: decPoint = 0; break;
                                case DataType.BIT64: decPoint = 0; break;
                                case DataType.BIT128: decPoint = 0; break;
                                case DataType.BIT25: decPoint = 0; break;
                                default: break;
                            }
                        }
                        else
                        {
                            // A Monitor item whose id matches no point is still written, as
                            // define_attri with an empty item_id and no relate name.
                            objType = "define_attri";
                        }
                        break;
                    case MonitorInternalTypeDto.Internal:
                        // Same first-match lookup, against the internal variable list. It needs
                        // that list to be assigned.
                        InternalVariableBuilderInfo data = internalVariableInfos.FirstOrDefault(variable => variable.Item_id == modelData.VariableId);
                        if (data != null)
                        {
                            objType = "attri";
                            // Joining a null string in C# adds nothing, so internal variables
                            // write "item_id":"".
                            itemId = null;
                            relateName = data.Name;
                            var dataType = data.DataType;
                        }
                        else
                        {
                            objType = "define_attri";
                        }
                        break;
                    default:
                        break;
                }
                string valueType;
                // Attribute types missing from the switch below are labelled "string".
                valueType = "string";
                bool isChildFind = false;
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.INTEGER:
                        valueType = "integer";
                        break;
                    case AttributeDataTypeDto.LONG:
                        valueType = "long";
                        break;
                    case AttributeDataTypeDto.UNSIGED_LONG:
                        valueType = "unsigned_integer";
                        break;
                    case AttributeDataTypeDto.FLOAT:
                        valueType = "float";
                        break;
                    case AttributeDataTypeDto.DOUBLE:
                        valueType = "double";
                        break;
                    case AttributeDataTypeDto.STRING:
                        valueType = "string";
                        break;
                    case AttributeDataTypeDto.BOOLEAN:
                        valueType = "boolean";
                        break;
                    case AttributeDataTypeDto.ARRAY:
                        valueType = "array";
                        // The recursive result has the form "name":[...], and is appended
                        // unchanged, so the array becomes a keyed member of this object. No scalar
                        // entry is written for this item.
                        var result = BuildArraySchema(modelData.PublishDataChild, modelData.Name);
                        isChildFind = true;
                        // isFind marks that an array or object child is seen. See the return below.
                        isFind = true;
                        childObjecNames.Append(result);
                        break;
                    case AttributeDataTypeDto.OBJECT:
                        valueType = "object";
                        // The recursion goes as deep as the PublishDataChild nesting. A null child
                        // list makes the foreach in the callee throw NullReferenceException.
                        var result1 = BuildObjectSchema(modelData.PublishDataChild, modelData.Name);
                        isChildFind = true;
                        isFind = true;
                        childObjecNames.Append(result1);
                        break;
                    case AttributeDataTypeDto.BCD:
                        valueType = "bcd_code";
                        break;
                    case AttributeDataTypeDto.HEX:
                        valueType = "hex_code";
                        break;
                    case AttributeDataTypeDto.BIN:
                        valueType = "bin_code";
                        break;
                    default:
                        break;
                }
                // A bound variable always has its configured default replaced by "0". A STRING
                // bound this way ends up as "0" in quotes, and an INTEGER as the bare number 0.
                if (modelData.VariableId != "0")
                {
                    modelData.DefaultValue = "0";
                }
                // STRING and BOOLEAN defaults become JSON strings, so true becomes "true". Numeric
                // defaults are inserted as they are, so they must already be valid JSON number
                // text. Null or empty text is written as null.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.STRING:
                    case AttributeDataTypeDto.BOOLEAN:
                        modelData.DefaultValue = "\"" + EscapeJson(modelData.DefaultValue) + "\"";
                        break;
                    case AttributeDataTypeDto.INTEGER:
                    case AttributeDataTypeDto.LONG:
                    case AttributeDataTypeDto.UNSIGED_LONG:
                    case AttributeDataTypeDto.FLOAT:
                    case AttributeDataTypeDto.DOUBLE:
                        // An unbound INTEGER with default "5" is written as "default_value":5.
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.ARRAY:
                        // ARRAY and OBJECT items never write a scalar entry, but their
                        // DefaultValue on the item is still overwritten here.
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.OBJECT:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.BCD:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.HEX:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.BIN:
                        modelData.DefaultValue = "\"\"";
                        break;
                    default:
                        break;
                }
                // Only non-container items produce an entry keyed by their own name.
                if (!isChildFind)
                {
                    // bool_label_false and bool_label_true are fixed at "1", and alarm_content and
                    // collect_separate_mode are constants. id is a new GUID on every call, so
                    // building the same tree twice never gives identical text.
                    coutItem = "\"" + EscapeJson(modelData.Name) + "\":{\"obj_type\":\"" + objType +
                                        "\",\"bool_label_false\":\"1\",\"bool_label_true\":\"1\",\"relate_name\":\"" +
                                        EscapeJson(relateName) + "\",\"anonymous_name\":\"" + EscapeJson(modelData.Name) + "\",\"value_type\":\"" +
                                        valueType.ToString().ToLower() + "\",\"item_id\":\"" + itemId +
                                        "\",\"string_type\":\"" + encode + "\",\"string_high_bit\":" +
                                        isPossibleHighLow.ToString().ToLower() + ",\"string_number\":" +
                                        stringLength.ToString() + ",\"combe_type\":" + modelData.BinationTypeId.ToString() + ",\"decimal_point\":" +
                                        decPoint.ToString() + ",\"default_value\":" + (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue) + ",\"id\":\"" +
                                        Guid.NewGuid().ToString() + "\",\"alarm_content\":null,\"collect_separate_mode\":false,\"unit\":\"" + EscapeJson(unit) + "\"},";

                    // The trailing comma separates this entry from the next, and the final TrimEnd
                    // removes it when it is last.
                    childObjecNames.Append(coutItem);
                }
            }
            // Both branches return the same text. Example: one INTEGER child "a" under "root"
            // gives "root":{"a":{...}}, with the trailing comma left for the caller. An empty list
            // gives "root":{},.
            if (!isFind)
            {
                preArrayName = preArrayName + childObjecNames.ToString().TrimEnd(',') + "},";
                return preArrayName.ToString();
            }
            else
            {
                return preArrayName + childObjecNames.ToString().TrimEnd(',') + "},";
            }
        }
        /// <summary>
        /// 数组节点
        /// </summary>
        /// <param name="publishModelData">发布模型数据</param>
        /// <param name="arrayName">名称</param>
        /// <returns></returns>
        private string BuildArraySchema(List<PublishModelData> publishModelData, string arrayName)
        {
            // Holds one anonymous element object per scalar item.
            string coutItem = "";
            // Collects the array elements in input order, each ending with a comma.
            StringBuilder aa = new StringBuilder();
            // Opens a keyed array, so the result can only be placed inside an object.
            string preArrayName = "\"" + EscapeJson(arrayName) + "\":[";
            // Each item gets the same in-place normalization as in BuildObjectSchema, so the same
            // one-pass rule applies.
            foreach (PublishModelData modelData in publishModelData)
            {
                string objType = "";
                string relateName = null;
                string encode = null;
                string unit = "";
                int stringLength = 0;
                bool isPossibleHighLow = false;
                // Same rule: only FLOAT, DOUBLE and unlisted types keep a nonzero DecimalPlace.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.STRING:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.BOOLEAN:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.UNSIGED_LONG:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.LONG:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.ARRAY:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.OBJECT:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.HEX:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.BCD:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.BIN:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.INTEGER:
                        modelData.DecimalPlace = 0;
                        break;
                    default:
                        break;
                }
                int decPoint = modelData.DecimalPlace;
                string itemId = "";
                // An empty id becomes "0", meaning unbound for the default-value step.
                if (string.IsNullOrEmpty(modelData.VariableId))
                {
                    modelData.VariableId = "0";
                }
                switch (modelData.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor:
                        // First match by Item_id. This needs monitorPointInfos to be assigned.
                        MonitorPointBuilderInfo monitorData = monitorPointInfos.FirstOrDefault(point => point.Item_id == modelData.VariableId);
                        if (monitorData != null)
                        {
                            objType = "item";
                            relateName = monitorData.Name;
                            unit = monitorData.Unit;
                            itemId = monitorData.Item_id;
                            // As in the object builder, bit types force decimal_point 0 and string
                            // points copy their encoding settings.
                            switch (monitorData.DataType)
                            {
                                case DataType.U: break;
                                case DataType.INT8: decPoint = modelData.DecimalPlace; break;
                                case DataType.INT16: decPoint = modelData.DecimalPlace; break;
                                case DataType.INT32: decPoint = modelData.DecimalPlace; break;
                                case DataType.INT64: decPoint = modelData.DecimalPlace; break;
                                case DataType.INT128: decPoint = modelData.DecimalPlace; break;
                                case DataType.FLOAT: decPoint = modelData.DecimalPlace; break;
                                case DataType.DOUBLE: decPoint = modelData.DecimalPlace; break;
                                case DataType.DECIMAL: decPoint = modelData.DecimalPlace; break;
                                case DataType.S: encode = monitorData.Encode; isPossibleHighLow = monitorData.IsPossibleHighLow; stringLength = monitorData.StringLength; break;
                                case DataType.BIT8: decPoint = 0; break;
                                case DataType.BIT16: decPoint = 0; break;
                                case DataType.BIT32: decPoint = 0; break;
                                case DataType.BIT64: decPoint = 0; break;
                                case DataType.BIT128: decPoint = 0; break;
                                case DataType.BIT25: decPoint = 0; break;
                                default: break;
                            }
                        }
                        else
                        {
                            objType = "define_attri";
                        }
                        break;
                    case MonitorInternalTypeDto.Internal:
                        // First match by Item_id in the internal list. A match writes an empty
                        // item_id.
                        InternalVariableBuilderInfo data = internalVariableInfos.FirstOrDefault(variable => variable.Item_id == modelData.VariableId);
                        if (data != null)
                        {
                            objType = "attri";
                            itemId = null;
                            relateName = data.Name;
                            var dataType = data.DataType;
                        }
                        else
                        {
                            objType = "define_attri";
                        }
                        break;
                    default:
                        break;
                }
                string valueType;
                valueType = "string";
                // Marks a container child so that no scalar element is written for it.
                bool isFindString = false;
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.INTEGER:
                        valueType = "integer";
                        break;
                    case AttributeDataTypeDto.LONG:
                        valueType = "long";
                        break;
                    case AttributeDataTypeDto.UNSIGED_LONG:
                        valueType = "unsigned_integer";
                        break;
                    case AttributeDataTypeDto.FLOAT:
                        valueType = "float";
                        break;
                    case AttributeDataTypeDto.DOUBLE:
                        valueType = "double";
                        break;
                    case AttributeDataTypeDto.STRING:
                        valueType = "string";
                        break;
                    case AttributeDataTypeDto.BOOLEAN:
                        valueType = "boolean";
                        break;
                    case AttributeDataTypeDto.ARRAY:
                        valueType = "array";
                        var result = BuildArraySchema(modelData.PublishDataChild, modelData.Name);
                        // A nested result such as "sub":[...], loses its comma and is wrapped as
                        // {"sub":[...]},, which turns it into a valid single-key element object.
                        aa.Append("{" + result.TrimEnd(',') + "},");
                        isFindString = true;
                        break;
                    case AttributeDataTypeDto.OBJECT:
                        valueType = "object";
                        var result1 = BuildObjectSchema(modelData.PublishDataChild, modelData.Name);
                        // An object child becomes {"sub":{...}},, a single-key element that keeps
                        // the child's name as its key.
                        aa.Append("{" + result1.TrimEnd(',') + "},");
                        isFindString = true;
                        break;
                    case AttributeDataTypeDto.BCD:
                        valueType = "bcd_code";
                        break;
                    case AttributeDataTypeDto.HEX:
                        valueType = "hex_code";
                        break;
                    case AttributeDataTypeDto.BIN:
                        valueType = "bin_code";
                        break;
                    default:
                        break;
                }
                // As in the object builder, a bound variable's default becomes "0" before quoting.
                if (modelData.VariableId != "0")
                {
                    modelData.DefaultValue = "0";
                }
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.STRING:
                    case AttributeDataTypeDto.BOOLEAN:
                        // Quoting follows the object builder: STRING and BOOLEAN become JSON
                        // strings and numeric text passes through unchanged.
                        modelData.DefaultValue = "\"" + EscapeJson(modelData.DefaultValue) + "\"";
                        break;
                    case AttributeDataTypeDto.INTEGER:
                    case AttributeDataTypeDto.LONG:
                    case AttributeDataTypeDto.UNSIGED_LONG:
                    case AttributeDataTypeDto.FLOAT:
                    case AttributeDataTypeDto.DOUBLE:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.ARRAY:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.OBJECT:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.BCD:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.HEX:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.BIN:
                        modelData.DefaultValue = "\"\"";
                        break;
                    default:
                        break;
                }
                // Scalar elements carry no key. The item's name appears only as anonymous_name
                // inside the element.
                if (!isFindString)
                {
                    coutItem = "{\"obj_type\":\"" + objType + "\",\"bool_label_false\":\"1\",\"bool_label_true\":\"1\",\"relate_name\":\"" +
                  EscapeJson(relateName) + "\",\"anonymous_name\":\"" + EscapeJson(modelData.Name) + "\",\"value_type\":\"" +
                  valueType.ToString().ToLower() + "\",\"item_id\":\"" + itemId + "\",\"string_type\":\"" + encode + "\",\"string_high_bit\":" +
                  isPossibleHighLow.ToString().ToLower() + ",\"string_number\":" + stringLength.ToString() + ",\"combe_type\":" + modelData.BinationTypeId.ToString() + ",\"decimal_point\":" + decPoint.ToString() + ",\"default_value\":" + (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue) +
                  ",\"id\":\"" + Guid.NewGuid().ToString() + "\",\"alarm_content\":null,\"collect_separate_mode\":false,\"unit\":\"" + EscapeJson(unit) + "\"},";
                    // The element is followed by a comma, which the final TrimEnd removes from the
                    // last one.
                    aa.Append(coutItem);
                }
            }
            // An empty list gives "name":[],. The trailing comma is kept here because
            // BuildObjectSchema appends this text directly and BuildArraySchema trims it before
            // wrapping.
            preArrayName = preArrayName + aa.ToString().TrimEnd(',') + "],";
            return preArrayName;
        }
    }
}
