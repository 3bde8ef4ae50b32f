/*
 * Turns a tree of publish-model attributes into JSON text fragments for the IoT MQTT publish
 * configuration. BuildObjectJson and BuildArrayJson call each other: an Object child nests a keyed
 * "name":{...} member, and an Array child nests a "name":[...] list whose elements carry no key.
 * Each leaf attribute is resolved against the class's monitorPoints or internalVariables
 * collections and becomes one record of fixed fields. Both methods write back into the
 * PublishModelData items they read (DecimalPlace, VariableId, DefaultValue). Every fragment they
 * return ends with a comma, which the enclosing level or the caller has to trim.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenviDor.Build.IotMqttBuilder;
using FenviDor.Hmi;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.TypeDto;

namespace App.IotMqtt.PublishJson
{
    internal partial class IotMqttAccessors
    {

        /// <summary>
        /// 得到物联网的json配置
        /// </summary>
        private string BuildObjectJson(List<PublishModelData> objList, string xName)
        {
            // Returns one keyed member of the form "xName":{child members}, with a trailing comma.
            // itemJson only holds the text of the leaf record being built on each pass.
            string itemJson = "";
            // The opening "name":{ starts the result whether or not a child is an array or object.
            string tL = "\"" + xName.EscapeJson() + "\":{";
            // Set once any child is an Array or Object; it does not change the final wrapping.
            bool isS = false;
            // Collects every member fragment in input order; each one ends with a comma, and the
            // trailing comma is trimmed once at the end.
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var modelData in objList)
            {
                // A fresh filter for each item, so the lookup predicates below compare against
                // this modelData only.
                ModelInternalFilter filter = new ModelInternalFilter();
                filter.modelData = modelData;

                string attri_typeValue = "";

                string relateName = null;
                string string_type = null;
                string id = "";
                int string_number = 0;
                bool string_highbit = false;
                // Forces DecimalPlace to 0 for every listed type except Float and Double, and
                // writes that back into the input item. For example, an Int with DecimalPlace 3 is
                // stored and emitted as 0, while a Float with 2 keeps 2. Types not listed here are
                // left unchanged.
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
                // The starting precision for the record; the monitor-point branch below may force
                // it to 0.
                int decimal_point = modelData.DecimalPlace;


                //单位
                string unItText = "";

                // A null or empty VariableId is normalised to "0". The default-value check further
                // down uses "0" to mean the attribute is not bound to a variable.
                if (string.IsNullOrEmpty(modelData.VariableId))
                {
                    modelData.VariableId = "0";
                }
                // Monitor items are looked up in monitorPoints and Internal items in
                // internalVariables, and the first match wins. Any other MonitorInternalType
                // leaves obj_type as the empty string and relate_name built from null.
                switch (modelData.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor:
                        MonitorPointBuilderInfo monitorPoint = monitorPoints.FirstOrDefault(filter.MatchesMonitorPoint);
                        if (monitorPoint != null)
                        {
                            // A matched monitor point supplies the related name, unit and item id
                            // for the record.
                            attri_typeValue = "item";
                            relateName = monitorPoint.Name;
                            unItText = monitorPoint.Unit;
                            id = monitorPoint.Item_id;
                            // Numeric data types copy DecimalPlace again, which gives the same
                            // value it already has. AnalogInput and String keep it, and the date,
                            // time, group and state types force 0. For example, a Float attribute
                            // with DecimalPlace 2 mapped to a DateTime point is emitted with
                            // decimal_point 0.
                            switch (monitorPoint.DataType)
                            {
                                case DataType.AnalogInput:
                                    break;
                                case DataType.Int32:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.Int16:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.Int64:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt32:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt16:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt64:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.Float:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.Double:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.String:
                                    // Only String points fill string_type, string_high_bit and
                                    // string_number. Every other type leaves them as null, false
                                    // and 0, which are emitted as "", false and 0.
                                    string_type = monitorPoint.Encode;
                                    string_highbit = monitorPoint.IsPossibleHighLow;
                                    string_number = monitorPoint.StringLength;
                                    break;
                                case DataType.DoubleBit:
                                    decimal_point = 0;
                                    break;
                                case DataType.DiGroup:
                                    decimal_point = 0;
                                    break;
                                case DataType.YMD:
                                    decimal_point = 0;
                                    break;
                                case DataType.TIME:
                                    decimal_point = 0;
                                    break;
                                case DataType.DateTime:
                                    decimal_point = 0;
                                    break;
                                case DataType.RecState:
                                    decimal_point = 0;
                                    break;
                            }
                        }
                        else
                        {
                            // If no match is found, the record is marked as user-defined:
                            // relate_name comes from null, and item_id and unit stay empty.
                            attri_typeValue = "define_attri";
                        }
                        break;
                    case MonitorInternalTypeDto.Internal:
                        InternalVariableBuilderInfo internalVariable = internalVariables.FirstOrDefault(filter.MatchesInternalVariable);
                        if (internalVariable != null)
                        {
                            attri_typeValue = "attri";
                            // Concatenating a null string in C# adds nothing, so internal
                            // variables are emitted with "item_id":"".
                            id = null;
                            relateName = internalVariable.Name;
                            var dataType = internalVariable.DataType;
                        }
                        else
                        {
                            attri_typeValue = "define_attri";
                        }
                        break;
                }
                // Stays "string" for any AttributeType that none of the cases below covers.
                string value_typeValue = "string";
                bool combe_typeValue = false;
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Int:
                        value_typeValue = "integer";
                        break;
                    case AttributeDataTypeDto.Long:
                        value_typeValue = "long";
                        break;
                    case AttributeDataTypeDto.Uint:
                        value_typeValue = "unsigned_integer";
                        break;
                    case AttributeDataTypeDto.Float:
                        value_typeValue = "float";
                        break;
                    case AttributeDataTypeDto.Double:
                        value_typeValue = "double";
                        break;
                    case AttributeDataTypeDto.String:
                        value_typeValue = "string";
                        break;
                    case AttributeDataTypeDto.Boolean:
                        value_typeValue = "boolean";
                        break;
                    case AttributeDataTypeDto.Array:
                        value_typeValue = "array";
                        // An array child does not produce a leaf record. Its whole "Name":[...],
                        // fragment is added as a member of this object, and the call recurses once
                        // for each nesting level of PublishDataChild.
                        var xw = BuildArrayJson(modelData.PublishDataChild, modelData.Name);
                        combe_typeValue = true;
                        isS = true;
                        stringBuilder.Append(xw);
                        break;
                    case AttributeDataTypeDto.Object:
                        value_typeValue = "object";
                        // An object child nests the same way. The recursive result "Name":{...},
                        // becomes one member, so a two-level tree gives "xName":{"Name":{...}},.
                        var objectJson = BuildObjectJson(modelData.PublishDataChild, modelData.Name);
                        combe_typeValue = true;
                        isS = true;
                        stringBuilder.Append(objectJson);
                        break;
                    case AttributeDataTypeDto.Bcd_code:
                        value_typeValue = "bcd_code";
                        break;
                    case AttributeDataTypeDto.Hex_code:
                        value_typeValue = "hex_code";
                        break;
                    case AttributeDataTypeDto.Bin_code:
                        value_typeValue = "bin_code";
                        break;
                }

                // A bound attribute has its default replaced by "0" before it is formatted. For
                // example, a bound String attribute ends up with default_value "0" in quotes.
                if (modelData.VariableId != "0")
                {
                    modelData.DefaultValue = "0";
                }
                // Rewrites DefaultValue in place as a JSON literal. String and Boolean values are
                // escaped and quoted, so a Boolean default true becomes the JSON string "true"
                // rather than the literal true. Because the rewrite is stored, a second pass over
                // the same items would quote the already-quoted text again.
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
                        // Numeric defaults are inserted raw, so they must already be valid JSON
                        // numbers. An empty value is turned into null when the record is written.
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Array:
                        // Composite and code types always get an empty JSON string, whatever
                        // default was set.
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
                // Only leaf attributes emit a record; composite children were already added by
                // their recursive call.
                if (!combe_typeValue)
                {
                    // item_id, string_type and combe_type (BinationTypeId) are inserted without
                    // escaping. The names, relate_name and unit are escaped. A new Guid is
                    // generated for each record, so the same input gives different text on every
                    // call. An empty DefaultValue becomes default_value null.
                    itemJson = "\"" + modelData.Name.EscapeJson() + "\":" + "{\"obj_type\":\"" + attri_typeValue +
                        "\",\"bool_label_false\":\"1\",\"bool_label_true\":" +
                        "\"1\",\"relate_name\":\"" + relateName.EscapeJson() + "\",\"anonymous_name\":\"" + modelData.Name.EscapeJson() +
                        "\",\"value_type\":\"" + value_typeValue.ToString().ToLower() + "\",\"item_id\":\"" + id +
                        "\",\"string_type\":\"" + string_type + "\",\"string_high_bit\":" + string_highbit.ToString().ToLower() +
                        ",\"string_number\":" + string_number.ToString() + ",\"combe_type\":" + modelData.BinationTypeId + ",\"decimal_point\":" + decimal_point + ",\"default_value\":" +
                        (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue) + ",\"id\":\"" + Guid.NewGuid().ToString() + "\",\"alarm_content\":null,\"collect_separate_mode\":false,\"unit\":\"" + unItText.EscapeJson() + "\"},";
                    // The trailing comma lets the next member follow directly.
                    stringBuilder.Append(itemJson);
                }

            }

            // isS is set as soon as one child is an array or object. Either way the members are
            // wrapped under the "xName" key. Example: children a (Integer) and b (Object)
            // give "xName":{"a":{...},"b":{...}},. A flat list gives "xName":{"a":{...}},.
            if (!isS)
            {
                // TrimEnd removes only trailing commas. An empty list gives "xName":{},.
                tL = tL + stringBuilder.ToString().TrimEnd(',') + "},";
                return tL.ToString();
            }
            return tL + stringBuilder.ToString().TrimEnd(',') + "},";
        }

        /// <summary>
        /// Returns "xName":[elements], with a trailing comma. Leaf attributes become bare records
        /// whose name appears only in anonymous_name. Composite children become single-key objects
        /// holding their nested member. The rules for resolving items and formatting defaults match
        /// BuildObjectJson.
        /// </summary>
        private string BuildArrayJson(List<PublishModelData> objList, string xName)
        {
            string itemJson = "";
            StringBuilder stringBuilder = new StringBuilder();
            // The array's key and opening bracket come first; the elements are added after the
            // loop.
            string arrayJsonPrefix = "\"" + xName.EscapeJson() + "\":[";
            foreach (var modelData in objList)
            {
                // Array items use their own context type, with its own predicates for monitor and
                // internal lookups.
                ArrayItemContext filter = new ArrayItemContext();
                filter.modelData = modelData;

                string attri_typeValue = "";

                string relateName = null;
                string string_type = null;
                string id = "";
                int string_number = 0;
                bool string_highbit = false;
                // Same precision reset as for object members: every listed type except Float and
                // Double is stored with DecimalPlace 0.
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
                int decimal_point = modelData.DecimalPlace;


                //单位
                string unItText = "";

                // An empty VariableId becomes "0", which the default-value rule below reads as
                // unbound.
                if (string.IsNullOrEmpty(modelData.VariableId))
                {
                    modelData.VariableId = "0";
                }
                switch (modelData.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Monitor:
                        // The first monitor point accepted by MatchesMonitorVariable supplies the
                        // name, unit and item id. If none matches, the element falls back to
                        // define_attri.
                        MonitorPointBuilderInfo monitorPoint = monitorPoints.FirstOrDefault(filter.MatchesMonitorVariable);
                        if (monitorPoint != null)
                        {
                            attri_typeValue = "item";
                            relateName = monitorPoint.Name;
                            unItText = monitorPoint.Unit;
                            id = monitorPoint.Item_id;
                            // Numeric types keep DecimalPlace, String copies the string encoding
                            // fields, and the date, time, group and state types force 0.
                            switch (monitorPoint.DataType)
                            {
                                case DataType.AnalogInput:
                                    break;
                                case DataType.Int32:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.Int16:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.Int64:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt32:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt16:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt64:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.Float:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.Double:
                                    decimal_point = modelData.DecimalPlace;
                                    break;
                                case DataType.String:
                                    string_type = monitorPoint.Encode;
                                    string_highbit = monitorPoint.IsPossibleHighLow;
                                    string_number = monitorPoint.StringLength;
                                    break;
                                case DataType.DoubleBit:
                                    decimal_point = 0;
                                    break;
                                case DataType.DiGroup:
                                    decimal_point = 0;
                                    break;
                                case DataType.YMD:
                                    decimal_point = 0;
                                    break;
                                case DataType.TIME:
                                    decimal_point = 0;
                                    break;
                                case DataType.DateTime:
                                    decimal_point = 0;
                                    break;
                                case DataType.RecState:
                                    decimal_point = 0;
                                    break;
                            }
                        }
                        else
                        {
                            attri_typeValue = "define_attri";
                        }
                        break;
                    case MonitorInternalTypeDto.Internal:
                        // The first internal variable accepted by MatchesInternalTag gives
                        // obj_type attri and an empty item_id.
                        InternalVariableBuilderInfo internalVariable = internalVariables.FirstOrDefault(filter.MatchesInternalTag);
                        if (internalVariable != null)
                        {
                            attri_typeValue = "attri";
                            id = null;
                            relateName = internalVariable.Name;
                            var dataType = internalVariable.DataType;
                        }
                        else
                        {
                            attri_typeValue = "define_attri";
                        }
                        break;
                }
                string value_typeValue = "string";
                bool combe_typeValue = false;
                // Chooses the value_type text. Composite cases also recurse and add a wrapped
                // element instead of a leaf record.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Int:
                        value_typeValue = "integer";
                        break;
                    case AttributeDataTypeDto.Long:
                        value_typeValue = "long";
                        break;
                    case AttributeDataTypeDto.Uint:
                        value_typeValue = "unsigned_integer";
                        break;
                    case AttributeDataTypeDto.Float:
                        value_typeValue = "float";
                        break;
                    case AttributeDataTypeDto.Double:
                        value_typeValue = "double";
                        break;
                    case AttributeDataTypeDto.String:
                        value_typeValue = "string";
                        break;
                    case AttributeDataTypeDto.Boolean:
                        value_typeValue = "boolean";
                        break;
                    case AttributeDataTypeDto.Array:
                        value_typeValue = "array";
                        var xx = BuildArrayJson(modelData.PublishDataChild, modelData.Name);
                        // A nested array or object becomes one array element wrapped in braces.
                        // The fragment's trailing comma is trimmed first. Example: a child array
                        // "c" with one member gives {"c":[{...}]}, and the closing TrimEnd drops
                        // that comma when it ends the outer list.
                        stringBuilder.Append("{" + xx.TrimEnd(',') + "},");
                        combe_typeValue = true;
                        break;
                    case AttributeDataTypeDto.Object:
                        value_typeValue = "object";
                        // BuildObjectJson returns "Name":{...},. With the trailing comma trimmed
                        // and braces added, the array element is {"Name":{...}},.
                        var tex = BuildObjectJson(modelData.PublishDataChild, modelData.Name);
                        stringBuilder.Append("{" + tex.TrimEnd(',') + "},");
                        combe_typeValue = true;
                        break;
                    case AttributeDataTypeDto.Bcd_code:
                        value_typeValue = "bcd_code";
                        break;
                    case AttributeDataTypeDto.Hex_code:
                        value_typeValue = "hex_code";
                        break;
                    case AttributeDataTypeDto.Bin_code:
                        value_typeValue = "bin_code";
                        break;
                }

                // Bound elements get the default "0" before the type-specific formatting below.
                if (modelData.VariableId != "0")
                {
                    modelData.DefaultValue = "0";
                }
                // String and Boolean defaults are quoted and escaped, numbers are left raw, and
                // composite and code types become an empty JSON string. The rewritten value is
                // stored back on the item.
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
                // Leaf elements share the object version's record fields but have no "name":
                // prefix, because array elements are unkeyed.
                if (!combe_typeValue)
                {
                    itemJson = "{\"obj_type\":\"" + attri_typeValue +
                        "\",\"bool_label_false\":\"1\",\"bool_label_true\":" +
                        "\"1\",\"relate_name\":\"" + relateName.EscapeJson() + "\",\"anonymous_name\":\"" + modelData.Name.EscapeJson() +
                        "\",\"value_type\":\"" + value_typeValue.ToString().ToLower() + "\",\"item_id\":\"" + id +
                        "\",\"string_type\":\"" + string_type + "\",\"string_high_bit\":" + string_highbit.ToString().ToLower() +
                        ",\"string_number\":" + string_number.ToString() + ",\"combe_type\":" + modelData.BinationTypeId + ",\"decimal_point\":" + decimal_point + ",\"default_value\":" +
                        (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue) + ",\"id\":\"" + Guid.NewGuid().ToString() + "\",\"alarm_content\":null,\"collect_separate_mode\":false,\"unit\":\"" + unItText.EscapeJson() + "\"},";
                    // Each element ends with a comma, and only the last one is trimmed when the
                    // list is closed.
                    stringBuilder.Append(itemJson);
                }
            }
            // Closes the list. An empty list gives "xName":[],.
            arrayJsonPrefix = arrayJsonPrefix + stringBuilder.ToString().TrimEnd(',') + "],";

            // The trailing comma is kept. BuildObjectJson adds the fragment as a member as it is,
            // while BuildArrayJson trims it before wrapping it in braces.
            return arrayJsonPrefix;
        }
    }
}
