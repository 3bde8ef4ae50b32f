/*
 * Turns a list of publish attribute definitions into a JSON fragment of the form "name":[...],
 * with a trailing comma, one object per leaf attribute. Each entry is bound either to a monitor
 * point found in monitorPoints by Item_id or to an internal variable found in internalVariables by
 * Id. Array attributes recurse into BuildModelJson and Object attributes into
 * BuildObjectModelJson. The child fragment is wrapped in braces in place of a leaf entry. Each
 * item's DecimalPlace, VariableId and DefaultValue are rewritten during the pass, and those new
 * values feed the emitted text.
 */
using FenviDor.Build.IotMqttBuilder;
using FenviDor.Hmi;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.TypeDto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace App.IotMqtt.PublishJson
{
    internal partial class IotMqttAccessors
    {

        /// <summary>
        /// Builds the fragment by hand with string concatenation, using EscapeJson on names and
        /// string values. The result always ends in "]," so that callers, including this method's
        /// own recursion, can trim the comma before wrapping or joining.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildModelJson(List<PublishModelData> arrydata, string arry)
        {
            // Holds the leaf entry built in the latest iteration and is overwritten on each pass.
            string arrykey = "";
            StringBuilder subscribedata = new StringBuilder();
            // Opens the named array. The key is escaped, so a name containing a quote still yields
            // a valid key.
            string subscribedatastr = "\"" + arry.EscapeJson() + "\":[";
            foreach (PublishModelData val in arrydata)
            {
                PublishModelData modelData = val;
                string modelmonitorvalue = "";
                string modelattributevalue = null;
                string stringEncode = null;
                string indicator_id = "";
                bool strHighLow = false;
                int StringLength = 0;

                // Every listed non-floating type forces DecimalPlace to 0, so an Int attribute
                // configured with 2 decimals emits "decimal_point":0. Float, Double and any
                // unlisted type keep the configured value.
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.Int:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.Long:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.ULong:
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
                    case AttributeDataTypeDto.BCD:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.HEX:
                        modelData.DecimalPlace = 0;
                        break;
                    case AttributeDataTypeDto.BINARY:
                        modelData.DecimalPlace = 0;
                        break;
                }
                int pointDecimal = modelData.DecimalPlace;
                string unit = "";
                // An empty VariableId is normalised to "0", which the default-value step below
                // reads as "no variable bound".
                if (string.IsNullOrEmpty(modelData.VariableId)) modelData.VariableId = "0";
                switch (modelData.MonitorInternalType)
                {
                    case MonitorInternalTypeDto.Bag: //点名
                        // The first monitor point whose Item_id equals MonitorName wins. When none
                        // matches, the entry becomes "define_attri" and keeps an empty unit and
                        // item_id.
                        MonitorPointBuilderInfo monitormodel = monitorPoints.FirstOrDefault(a => a.Item_id == modelData.MonitorName);
                        if (monitormodel != null)
                        {
                            modelmonitorvalue = "item";
                            modelattributevalue = monitormodel.Name;
                            unit = monitormodel.Unit;
                            indicator_id = monitormodel.Item_id;
                            // Numeric point types reassign the same DecimalPlace, so pointDecimal
                            // is unchanged, and Byte leaves it untouched. The string-encoded kinds
                            // and Object force 0. Plain String is the only case that fills the
                            // encoding, high/low flag and length fields; for other types these
                            // stay null, false and 0.
                            switch (monitormodel.DataType)
                            {
                                case DataType.Byte:
                                    break;
                                case DataType.Int16:
                                    pointDecimal = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt16:
                                    pointDecimal = modelData.DecimalPlace;
                                    break;
                                case DataType.Int32:
                                    pointDecimal = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt32:
                                    pointDecimal = modelData.DecimalPlace;
                                    break;
                                case DataType.Int64:
                                    pointDecimal = modelData.DecimalPlace;
                                    break;
                                case DataType.UInt64:
                                    pointDecimal = modelData.DecimalPlace;
                                    break;
                                case DataType.Float:
                                    pointDecimal = modelData.DecimalPlace;
                                    break;
                                case DataType.Double:
                                    pointDecimal = modelData.DecimalPlace;
                                    break;
                                case DataType.String:
                                    stringEncode = monitormodel.Encode;
                                    strHighLow = monitormodel.IsPossibleHighLow;
                                    StringLength = monitormodel.StringLength;
                                    break;
                                case DataType.StringHex:
                                    pointDecimal = 0;
                                    break;
                                case DataType.StringBin:
                                    pointDecimal = 0;
                                    break;
                                case DataType.StringBcd:
                                    pointDecimal = 0;
                                    break;
                                case DataType.StringArchive:
                                    pointDecimal = 0;
                                    break;
                                case DataType.StringAlarm:
                                    pointDecimal = 0;
                                    break;
                                case DataType.Object:
                                    pointDecimal = 0;
                                    break;
                            }
                        }
                        else
                        {
                            modelmonitorvalue = "define_attri";
                        }
                        break;
                    case MonitorInternalTypeDto.Variable://内部变量
                        // Internal variables are matched on VariableData.Id, not on VariableId.
                        InternalVariableBuilderInfo innermodel = internalVariables.FirstOrDefault(a => a.Id == modelData.VariableData.Id);
                        if (innermodel != null)
                        {
                            modelmonitorvalue = "attri";
                            // A null id concatenates as empty text, so the entry carries
                            // "item_id":"".
                            indicator_id = null;
                            modelattributevalue = innermodel.Name;
                        }
                        else
                        {
                            modelmonitorvalue = "define_attri";
                        }
                        break;
                }
                // Any AttributeType not listed below keeps the "string" label.
                string valuetype = "string";
                bool isChild = false;
                switch (modelData.AttributeType)
                {

                    case AttributeDataTypeDto.Int:
                        valuetype = "integer";
                        break;
                    case AttributeDataTypeDto.Long:
                        valuetype = "long";
                        break;
                    case AttributeDataTypeDto.ULong:
                        valuetype = "unsigned_integer";
                        break;
                    case AttributeDataTypeDto.Float:
                        valuetype = "float";
                        break;
                    case AttributeDataTypeDto.Double:
                        valuetype = "double";
                        break;
                    case AttributeDataTypeDto.String:
                        valuetype = "string";
                        break;
                    case AttributeDataTypeDto.Boolean:
                        valuetype = "boolean";
                        break;
                    case AttributeDataTypeDto.Array:
                        valuetype = "array";
                        // The recursive call returns "childName":[...], which has its comma
                        // trimmed and is wrapped. A child list holding one Int leaf named "tags"
                        // yields {"tags":[{...}]}, appended in place of a leaf.
                        string arrySubValue = BuildModelJson(modelData.SubscribeDataChild, modelData.Name);
                        subscribedata.Append("{" + arrySubValue.TrimEnd(',') + "},");
                        // Marks that the container was already written, so no leaf entry is added
                        // for it below.
                        isChild = true;
                        break;
                    case AttributeDataTypeDto.Object:
                        valuetype = "object";
                        string objSubValue = "";
                        // Objects use the companion builder but are wrapped the same way as
                        // arrays.
                        objSubValue = BuildObjectModelJson(modelData.SubscribeDataChild, modelData.Name);
                        subscribedata.Append("{" + objSubValue.TrimEnd(',') + "},");
                        isChild = true;
                        break;
                    case AttributeDataTypeDto.BCD:
                        valuetype = "bcd_code";
                        break;
                    case AttributeDataTypeDto.HEX:
                        valuetype = "hex_code";
                        break;
                    case AttributeDataTypeDto.BINARY:
                        valuetype = "bin_code";
                        break;
                }
                // Once a variable is bound, the configured default is replaced by "0", before the
                // type-specific quoting below is applied.
                if (modelData.VariableId != "0")
                {
                    modelData.DefaultValue = "0";
                }
                switch (modelData.AttributeType)
                {
                    case AttributeDataTypeDto.String:
                    case AttributeDataTypeDto.Boolean:
                        // Strings and booleans are emitted as JSON strings. A bound String
                        // attribute therefore gets "\"0\"", and a Boolean default of true becomes
                        // "\"true\"".
                        modelData.DefaultValue = "\"" + modelData.DefaultValue.EscapeJson() + "\"";
                        break;
                    case AttributeDataTypeDto.Int:
                    case AttributeDataTypeDto.Long:
                    case AttributeDataTypeDto.ULong:
                    case AttributeDataTypeDto.Float:
                    case AttributeDataTypeDto.Double:
                        // Numeric defaults are kept as they stand and later inserted unquoted as a
                        // JSON number. An empty value becomes null at emission.
                        modelData.DefaultValue = modelData.DefaultValue;
                        break;
                    case AttributeDataTypeDto.Array:
                        // Containers and code-formatted types always publish an empty-string
                        // default, whatever was configured.
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.Object:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.BCD:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.HEX:
                        modelData.DefaultValue = "\"\"";
                        break;
                    case AttributeDataTypeDto.BINARY:
                        modelData.DefaultValue = "\"\"";
                        break;
                }
                // Only leaf attributes reach this step; Array and Object items have already
                // appended their wrapped child fragment.
                if (isChild == false)
                {
                    // Most fields are fixed literals. string_high_bit, string_number, combe_type
                    // and decimal_point are inserted unquoted, so BinationTypeId must render as a
                    // JSON literal. The id is a fresh GUID on every call, so two builds of the
                    // same list never produce identical text. A null or empty DefaultValue is
                    // written as null.
                    arrykey = "{\"obj_type\":\"" + modelmonitorvalue + "\",\"bool_label_false\":\"1\",\"bool_label_true\":\"1\",\"relate_name\":\"" + modelattributevalue.EscapeJson() + "\",\"anonymous_name\":\"" + modelData.Name.EscapeJson() + "\",\"value_type\":\"" + valuetype.ToString().ToLower() + "\",\"item_id\":\"" + indicator_id + "\",\"string_type\":\"" + stringEncode + "\",\"string_high_bit\":" + strHighLow.ToString().ToLower() + ",\"string_number\":" + StringLength.ToString() + ",\"combe_type\":" + modelData.BinationTypeId + ",\"decimal_point\":" + pointDecimal + ",\"default_value\":" + (string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue) + ",\"id\":\"" + Guid.NewGuid().ToString() + "\",\"alarm_content\":null,\"collect_separate_mode\":false,\"unit\":\"" + unit.EscapeJson() + "\"},";
                    subscribedata.Append(arrykey);
                }
            }
            // Drops the comma after the last entry and closes the array. An empty input list gives
            // "name":[], with no entries.
            subscribedatastr += subscribedata.ToString().TrimEnd(',') + "],";
            return subscribedatastr;
        }
    }
}
