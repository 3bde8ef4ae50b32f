/*
 * Builds the JSON text for MQTT publish models by joining strings by hand. AppendPublishModels
 * writes one top-level member for each scalar entry into the caller's StringBuilder, naming it
 * from a running index. BuildNestedObjectJson returns one named object whose members are keyed by
 * each child's own name. Both methods match an entry's bound variable against the monitor-point
 * and internal-variable lists in the two fields, so those lists must be filled before either
 * method runs. Array and object entries go to BuildPublishModelJson or back into
 * BuildNestedObjectJson, and both methods rewrite DecimalPlace, VariableId and DefaultValue on the
 * entries they read.
 */
using FenviDor.Hmi;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.TypeDto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Accessors
{
    partial class PropertyAccessors
    {
        /// <summary>
        /// Monitor points searched by Item_id when an entry's MonitorInternalType is Monitor; the
        /// first match wins, so a repeated id always resolves to the earliest point. It must be
        /// non-null before a Monitor entry is processed, since FirstOrDefault throws
        /// ArgumentNullException on a null source.
        /// </summary>
        private List<FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo> monitorPointInfos;
        /// <summary>
        /// Internal variables searched by ItemId when an entry's MonitorInternalType is Internal;
        /// as with the monitor list, it must be set before use and the first match is taken.
        /// </summary>
        private List<FenviDor.Build.IotMqttBuilder.InternalVariableBuilderInfo> internalVariableInfos;

        /// <summary>
        /// 拼接属性的字符串
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AppendPublishModels(List<PublishModelData> neededPublishDatas, int index, StringBuilder jsonString)
        {
            // Holds the text of the current entry and is reassigned on each pass. index is a
            // by-value copy, so the increments below number entries only within this call and
            // never reach the caller: starting at 3 with two scalar entries gives data3_mqtt and
            // data4_mqtt.
            string json = "";
            foreach (var modelData in neededPublishDatas)
            {
                // These per-entry fields are reset on every pass, so an entry never inherits the
                // encoding, length or relate name of the entry before it.
                string objType = "";
                string relateName = null;
                string item_id = "";
                string encode = null;
                int stringLength = 0;
                bool IsPossibleHighLow = false;
                // Forces DecimalPlace to 0 for every attribute type except Float and Double, which
                // are not listed and so keep the value set on the entry. The change is stored on
                // the entry itself, so the caller's list sees it after this call.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Integer:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Long:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.UnsignedInteger:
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
                    case AttributeDataTypeDto.BcdCode:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.HexCode:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.BinCode:
                        modelData.DecimalPlace = 0;
                        break;
                }
                //发布小数点
                int decimalPlace = modelData.DecimalPlace;


                // Carries the monitor point's Unit into the unit field; it stays empty for
                // internal and unmatched entries.
                string unitDecimalPlace = "";

                // A null or empty VariableId becomes "0", which marks the entry as unbound further
                // down and leaves its own DefaultValue in place.
                if (string.IsNullOrEmpty(modelData.VariableId))
                {
                    modelData.VariableId = "0";
                }

                // Picks obj_type from where the variable lives: a matched monitor point gives
                // item, a matched internal variable gives attri, and no match in the chosen list
                // gives define_attri. An entry whose MonitorInternalType is neither value keeps an
                // empty obj_type.
                if (modelData.MonitorInternalType == MonitorInternalTypeDto.Monitor)
                {
                    // The match compares VariableId text exactly, so an unbound entry with "0"
                    // only matches a monitor point whose Item_id is also "0".
                    var monitorPointInfo = monitorPointInfos.FirstOrDefault(p => p.Item_id == modelData.VariableId);
                    if (monitorPointInfo != null)
                    {
                        //是否变量
                        objType = "item";
                        relateName = monitorPointInfo.Name;
                        unitDecimalPlace = monitorPointInfo.Unit;
                        item_id = monitorPointInfo.Item_id;

                        // Only txt points fill the string fields, copying Encode,
                        // IsPossibleHighLow and StringLength; other types publish an empty
                        // string_type, false and 0. Bool, code and origin types force
                        // decimal_point to 0, and every other type keeps the entry's own value.
                        switch (monitorPointInfo.DataType)
                        {
                            case DataType.Unknown:
                                break;
                            case DataType.String:
                                break;
                            case DataType.Integer:
                                decimalPlace = modelData.DecimalPlace;
                                break;
                            case DataType.UInteger:
                                decimalPlace =  modelData.DecimalPlace;
                                break;
                            case DataType.Long:
                                break;
                            case DataType.ULong:
                                break;
                            case DataType.Float:
                                break;
                            case DataType.Double:
                                break;
                            case DataType.txt:
                                encode = monitorPointInfo.Encode;
                                IsPossibleHighLow = monitorPointInfo.IsPossibleHighLow;
                                stringLength = monitorPointInfo.StringLength;
                                break;
                            case DataType.Bool:
                                decimalPlace = 0;
                                break;
                            case DataType.BcdCode:
                                decimalPlace = 0;
                                break;
                            case DataType.BinCode:
                                decimalPlace = 0;
                                break;
                            case DataType.HexCode:
                                decimalPlace = 0;
                                break;
                            case DataType.ObjectOrigin:
                                decimalPlace = 0;
                                break;
                            case DataType.ArrayOrigin:
                                decimalPlace = 0;
                                break;
                        }
                    }
                    else
                    {
                        //不是变量
                        objType = "define_attri";
                    }
                }
                else if (modelData.MonitorInternalType == MonitorInternalTypeDto.Internal)
                {
                    var internalInfo = internalVariableInfos.FirstOrDefault(p => p.ItemId == modelData.VariableId);
                    if (internalInfo != null)
                    {
                        //是否变量
                        objType = "attri";
                        // Internal variables publish no item id; string concatenation treats null
                        // as empty, so this comes out as "item_id":"".
                        item_id = null;
                        relateName = internalInfo.Name;
                        var internalType = internalInfo.DataType;
                    }
                    else
                    {
                        //不是变量
                        objType = "define_attri";
                    }
                }
                //英文类型
                string typeString = "string";
                // Set for array and object entries. Their JSON comes from the nested builders and
                // is appended at once, so the flat member below is skipped and index is not
                // advanced for them.
                bool hadSubScribeChild = false;
                // Maps the attribute type to the lowercase value_type name; a type that is not
                // listed keeps the "string" default.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Integer:
                        typeString = "integer";
                        break;

                    case AttributeDataTypeDto.Long:
                        typeString = "long";
                        break;

                    case AttributeDataTypeDto.UnsignedInteger:
                        typeString = "unsigned_integer";
                        break;

                    case AttributeDataTypeDto.Float:
                        typeString = "float";
                        break;

                    case AttributeDataTypeDto.Double:
                        typeString = "double";
                        break;

                    case AttributeDataTypeDto.String:
                        typeString = "string";
                        break;

                    case AttributeDataTypeDto.Boolean:
                        typeString = "boolean";
                        break;

                    case AttributeDataTypeDto.Array:
                        typeString = "array";

                        string arrayJson = "";

                        // The array's children are rendered by BuildPublishModelJson under the
                        // entry's name and appended straight into the caller's builder, in list
                        // order among the flat members.
                        arrayJson = BuildPublishModelJson(modelData.SubscribeDataChild, modelData.Name);

                        jsonString.Append(arrayJson);
                        hadSubScribeChild = true;

                        break;

                    case AttributeDataTypeDto.Object:
                        typeString = "object";
                        string objectJson = "";

                        // Object children recurse through BuildNestedObjectJson. Its result
                        // already ends in a comma, matching the comma written after each flat
                        // member.
                        objectJson = BuildNestedObjectJson(modelData.SubscribeDataChild, modelData.Name);

                        jsonString.Append(objectJson);
                        hadSubScribeChild = true;

                        break;

                    case AttributeDataTypeDto.BcdCode:
                        typeString = "bcd_code";
                        break;

                    case AttributeDataTypeDto.HexCode:
                        typeString = "hex_code";
                        break;

                    case AttributeDataTypeDto.BinCode:
                        typeString = "bin_code";
                        break;
                }

                // Any entry bound to a variable gets DefaultValue "0", overwriting whatever was
                // set. A String or Boolean entry is then quoted by the next step, so it publishes
                // "0" as a JSON string.
                if (modelData.VariableId != "0")//如果为变量则默认值置为0
                {
                    modelData.DefaultValue = "0";
                }

                // Turns DefaultValue into a literal ready to insert: String and Boolean become
                // escaped quoted strings, numeric types pass through as raw text, and array,
                // object and code types become an empty string literal. The result is stored on
                // the entry, so later readers of DefaultValue see the quoted form.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.String:
                        modelData.DefaultValue = "\"" + EscapeJson(modelData.DefaultValue) + "\"";
                        break;
                    case AttributeDataTypeDto.Boolean:
                        modelData.DefaultValue = "\"" + EscapeJson(modelData.DefaultValue) + "\"";
                        break;
                    case AttributeDataTypeDto.Integer:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Long:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.UnsignedInteger:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Float:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Double:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Array:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Object:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.BcdCode:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.HexCode:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.BinCode:
                        modelData.DefaultValue = "\"\"";
                        break;
                }

                // Writes one flat member with a fixed field order. bool_label_false and
                // bool_label_true are always "1", alarm_content is always null and
                // collect_separate_mode is always false.
                if (hadSubScribeChild == false)
                {
                    // An empty DefaultValue becomes the literal null, so a numeric entry with no
                    // default and no variable emits "default_value":null. A fresh Guid gives each
                    // member a new id on every call, so the same input never yields identical text
                    // twice. A null encode is written as "string_type":"".
                    json = "\"data" + index.ToString() + "_mqtt\"" + ":{" +
                   "\"obj_type\"" + ":" + "\"" + objType + "\"" + "," +
                   "\"bool_label_false\"" + ":" + "\"" + "1" + "\"" + "," +
                   "\"bool_label_true\"" + ":" + "\"" + "1" + "\"" + "," +
                   "\"relate_name\"" + ":" + "\"" + EscapeJson(relateName) + "\"" + "," +
                   "\"anonymous_name\"" + ":" + "\"" + EscapeJson(modelData.Name) + "\"" + "," +
                   "\"value_type\"" + ":" + "\"" + typeString.ToString().ToLower() + "\"" + "," +
                   "\"item_id\"" + ":" + "\"" + item_id + "\"" + "," +
                   "\"string_type\"" + ":" + "\"" + encode + "\"" + "," +
                   "\"string_high_bit\"" + ":" + IsPossibleHighLow.ToString().ToLower() + "," +
                   "\"string_number\"" + ":" + stringLength.ToString() + "," +
                   "\"combe_type\"" + ":" + modelData.BinationTypeId.ToString() + "," +
                   "\"decimal_point\"" + ":" + decimalPlace.ToString() + "," +
                   "\"default_value\"" + ":" + (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue) + "," +
                   "\"id\"" + ":" + "\"" + Guid.NewGuid().ToString() + "\"" + "," +
                   "\"alarm_content\"" + ":" + "null" + "," +
                   "\"collect_separate_mode\"" + ":" + "false" + "," +
                   "\"unit\"" + ":" + "\"" + EscapeJson(unitDecimalPlace) + "\"" +
                   "}," + "";
                    // The member is appended with its trailing comma, and nothing in this method
                    // removes the comma after the last member.
                    jsonString.Append(json);

                    // The name counter advances only for flat members, so array or object entries
                    // between them use up no number.
                    index++;
                }
            }
        }
        /// <summary>
        /// 拼接对象的字符串
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string BuildNestedObjectJson(List<PublishModelData> childDatas,string obejectName)
        {
            // Returns "name":{...}, for one object entry. Each child is handled as in
            // AppendPublishModels, but keyed by its own Name instead of a numbered data key, and
            // the comma before the closing brace is trimmed. A null childDatas makes the foreach
            // throw NullReferenceException, and an empty list yields "name":{},. Children that
            // share a Name produce repeated keys, since nothing checks for them.
            string json = "";

            string headJson = "";

            // The key is the escaped object name followed by an opening brace; the closing brace
            // and trailing comma are added on return.
            headJson = "\"" + EscapeJson(obejectName) + "\"" + ":{";
            bool singleItem = false;
            // Collects the children's text locally; unlike AppendPublishModels, this method writes
            // nothing into a caller's builder.
            StringBuilder jsonString = new StringBuilder();
            //发布小数点
            foreach (var modelData in childDatas)
            {
                string objType = "";
                string relateName = null;
                string item_id = "";
                string encode = null;
                int stringLength = 0;
                bool IsPossibleHighLow = false;
                // Same rule as the top-level pass: DecimalPlace is zeroed on the child entry for
                // every type except Float and Double.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Integer:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Long:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.UnsignedInteger:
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
                    case AttributeDataTypeDto.BcdCode:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.HexCode:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.BinCode:
                        modelData.DecimalPlace = 0;
                        break;
                }
                int decimalPlace = modelData.DecimalPlace;

                string unitDecimalPlace = "";

                // An empty VariableId becomes "0", meaning unbound, so the child keeps its own
                // DefaultValue below.
                if (string.IsNullOrEmpty(modelData.VariableId))
                {
                    modelData.VariableId = "0";
                }

                if (modelData.MonitorInternalType == MonitorInternalTypeDto.Monitor)
                {
                    // Children use the same lists and first-match rule as top-level entries. A
                    // Monitor child bound to an id missing from the list is published as
                    // define_attri with no unit or item id.
                    var monitorPointInfo = monitorPointInfos.FirstOrDefault(p => p.Item_id == modelData.VariableId);
                    if (monitorPointInfo != null)
                    {
                        //是否变量
                        objType = "item";
                        relateName = monitorPointInfo.Name;
                        unitDecimalPlace = monitorPointInfo.Unit;
                        item_id = monitorPointInfo.Item_id;
                        // As at top level, only txt fills the string fields, and Bool, code and
                        // origin types force decimal_point to 0.
                        switch (monitorPointInfo.DataType)
                        {
                            case DataType.Unknown:
                                break;
                            case DataType.String:
                                break;
                            case DataType.Integer:
                                decimalPlace = modelData.DecimalPlace;
                                break;
                            case DataType.UInteger:
                                decimalPlace = modelData.DecimalPlace;
                                break;
                            case DataType.Long:
                                break;
                            case DataType.ULong:
                                break;
                            case DataType.Float:
                                break;
                            case DataType.Double:
                                break;
                            case DataType.txt:
                                encode = monitorPointInfo.Encode;
                                IsPossibleHighLow = monitorPointInfo.IsPossibleHighLow;
                                stringLength = monitorPointInfo.StringLength;
                                break;
                            case DataType.Bool:
                                decimalPlace = 0;
                                break;
                            case DataType.BcdCode:
                                decimalPlace = 0;
                                break;
                            case DataType.BinCode:
                                decimalPlace = 0;
                                break;
                            case DataType.HexCode:
                                decimalPlace = 0;
                                break;
                            case DataType.ObjectOrigin:
                                decimalPlace = 0;
                                break;
                            case DataType.ArrayOrigin:
                                decimalPlace = 0;
                                break;
                        }
                    }
                    else
                    {
                        //不是变量
                        objType = "define_attri";
                    }
                }
                else if (modelData.MonitorInternalType == MonitorInternalTypeDto.Internal)
                {
                    var internalInfo = internalVariableInfos.FirstOrDefault(p => p.ItemId == modelData.VariableId);
                    if (internalInfo != null)
                    {
                        //是否变量
                        objType = "attri";
                        // Internal children publish an empty item_id, since the null is
                        // concatenated as an empty string.
                        item_id = null;
                        relateName = internalInfo.Name;
                        var internalType = internalInfo.DataType;
                    }
                    else
                    {
                        //不是变量
                        objType = "define_attri";
                    }
                }
                //英文类型
                string typeString = "string";
                bool hadSubScribeChild = false;
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Integer:
                        typeString = "integer";
                        break;

                    case AttributeDataTypeDto.Long:
                        typeString = "long";
                        break;

                    case AttributeDataTypeDto.UnsignedInteger:
                        typeString = "unsigned_integer";
                        break;

                    case AttributeDataTypeDto.Float:
                        typeString = "float";
                        break;

                    case AttributeDataTypeDto.Double:
                        typeString = "double";
                        break;

                    case AttributeDataTypeDto.String:
                        typeString = "string";
                        break;

                    case AttributeDataTypeDto.Boolean:
                        typeString = "boolean";
                        break;

                    case AttributeDataTypeDto.Array:
                        typeString = "array";

                        string childArrayItem = "";

                        // A nested array is rendered by BuildPublishModelJson and placed among its
                        // siblings, with no flat member of its own.
                        childArrayItem = BuildPublishModelJson(modelData.SubscribeDataChild,modelData.Name);

                        hadSubScribeChild =true;
                        // Setting singleItem marks that the object holds a nested child; see the
                        // return below.
                        singleItem = true;
                        jsonString.Append(childArrayItem);
                        break;

                    case AttributeDataTypeDto.Object:
                        typeString = "object";
                        string childObeject = "";

                        // Each nested object returns its own "name":{...}, text, so nesting depth
                        // is limited only by the data and the call stack.
                        childObeject = BuildNestedObjectJson(modelData.SubscribeDataChild, modelData.Name);

                        hadSubScribeChild = true;
                        singleItem = true;
                        jsonString.Append(childObeject);
                        break;

                    case AttributeDataTypeDto.BcdCode:
                        typeString = "bcd_code";
                        break;

                    case AttributeDataTypeDto.HexCode:
                        typeString = "hex_code";
                        break;

                    case AttributeDataTypeDto.BinCode:
                        typeString = "bin_code";
                        break;
                }


                // Same override as at top level: a bound child's DefaultValue becomes "0" before
                // it is quoted or passed through.
                if (modelData.VariableId != "0")//如果为变量
                {
                    modelData.DefaultValue = "0";
                }
                // Array, object and code types write the same empty JSON string as at top level,
                // built here by concatenation.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.String:
                        modelData.DefaultValue = "\"" + EscapeJson(modelData.DefaultValue) + "\"";
                        break;
                    case AttributeDataTypeDto.Boolean:
                        modelData.DefaultValue = "\"" + EscapeJson(modelData.DefaultValue) + "\"";
                        break;
                    case AttributeDataTypeDto.Integer:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Long:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.UnsignedInteger:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Float:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Double:
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Array:
                        modelData.DefaultValue = "\"" + "" + "\"";
                        break;
                    case AttributeDataTypeDto.Object:
                        modelData.DefaultValue = "\"" + "" + "\"";
                        break;
                    case AttributeDataTypeDto.BcdCode:
                        modelData.DefaultValue = "\"" + "" + "\"";
                        break;
                    case AttributeDataTypeDto.HexCode:
                        modelData.DefaultValue = "\"" + "" + "\"";
                        break;
                    case AttributeDataTypeDto.BinCode:
                        modelData.DefaultValue = "\"" + "" + "\"";
                        break;
                }
                if (hadSubScribeChild == false)
                {
                    // The child member is keyed by its escaped Name. Its fields and fixed values
                    // match the top-level member, including a fresh Guid on each call.
                    json = "\"" + EscapeJson(modelData.Name) + "\"" + ":{" +
                      "\"obj_type\"" + ":" + "\"" + objType + "\"" + "," +
                      "\"bool_label_false\"" + ":" + "\"" + "1" + "\"" + "," +
                      "\"bool_label_true\"" + ":" + "\"" + "1" + "\"" + "," +
                      "\"relate_name\"" + ":" + "\"" + EscapeJson(relateName) + "\"" + "," +
                      "\"anonymous_name\"" + ":" + "\"" + EscapeJson(modelData.Name) + "\"" + "," +
                      "\"value_type\"" + ":" + "\"" + typeString.ToString().ToLower() + "\"" + "," +
                      "\"item_id\"" + ":" + "\"" + item_id + "\"" + "," +
                      "\"string_type\"" + ":" + "\"" + encode + "\"" + "," +
                      "\"string_high_bit\"" + ":" + IsPossibleHighLow.ToString().ToLower() + "," +
                      "\"string_number\"" + ":" + stringLength.ToString() + "," +
                      "\"combe_type\"" + ":" + modelData.BinationTypeId.ToString() + "," +
                      "\"decimal_point\"" + ":" + decimalPlace.ToString() + "," +
                      "\"default_value\"" + ":" + (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue) + "," +
                      "\"id\"" + ":" + "\"" + Guid.NewGuid().ToString() + "\"" + "," +
                      "\"alarm_content\"" + ":" + "null" + "," +
                      "\"collect_separate_mode\"" + ":" + "false" + "," +
                      "\"unit\"" + ":" + "\"" + EscapeJson(unitDecimalPlace) + "\"" +
                      "}";
                    // Each child ends with a comma so that siblings join directly; the TrimEnd on
                    // return removes the last one.
                    json = json + ",";

                    jsonString.Append(json);
                }
            }
            // Whether or not any child is an array or object, the children are wrapped once in
            // the object's name header and closing brace, e.g. name pos with children x and y gives
            // "pos":{"x":{...},"y":{...}},.
            if (singleItem == false)
            {
                // TrimEnd(',') removes every trailing comma, not just one, so the object closes
                // without a stray comma even when its last child is a nested object whose own text
                // ends in a comma.
                headJson = headJson + jsonString.ToString().TrimEnd(',') + "}" + ",";

                return headJson.ToString();
            }
            else
            {
                return headJson + jsonString.ToString().TrimEnd(',') + "}" + ",";
            }
        }
    }
}
