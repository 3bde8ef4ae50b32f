/*
 * Turns trees of publish and subscribe model items into MQTT model JSON for the HMI runtime. The
 * two normalize methods walk their trees recursively. They align each item's AttributeType with
 * the monitor point or internal variable it is bound to, using MapDataType for monitor points.
 * AppendModelJson then writes one flat "dataN_mqtt" JSON member per scalar item into a shared
 * StringBuilder and hands arrays and objects to the schema builders. AppendModelJson reads
 * AttributeType as it finds it, so the written types reflect normalization only when the normalize
 * methods ran first. Both steps read the monitor point and internal variable lists kept on the
 * instance.
 */
namespace Accessors
{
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

    internal partial class PropertyAccessors
    {

        /// <summary>
        /// Monitor points matched to model items by MonitorInternalType together with Name equal to
        /// the item's VariableObjectName; the first match wins.
        /// </summary>
        private List<MonitorPointBuilderInfo> monitorPointInfos;

        /// <summary>
        /// Internal variables matched to model items by Id against the item's VariableId parsed as
        /// an integer.
        /// </summary>
        private List<InternalVariableBuilderInfo> internalVariableInfos;

        /// <summary>
        /// Model name returned when the build mode check in GetRuntimeModelName fails and this
        /// holds non-empty text; it is typed object and cast to string on return.
        /// </summary>
        private static object cachedFallbackName;

		/// <summary>
		/// Returns the runtime model name, falling back to the model name of the current HMI
		/// project configuration when the preferred source gives no text.
		/// </summary>
		private static string GetRuntimeModelName()
		{
			// In build mode 2 with a compatible model, the runtime of the first sub CPU is
			// preferred; a missing HMI info, config or sub CPU list leaves the text empty.
			if (FsProjectService.ProjectBuildModeId == 2 && FsProjectService.IsProjectCompatibleModel)
			{
				string text = string.Empty;
				object hmiInfo = GetCurrentHmiInfo();
				object config = null;
				if (hmiInfo != null)
				{
					config = GetHmiConfig(hmiInfo);
				}
				HMIConfig hmiconfig = (HMIConfig)config;
				if (hmiconfig != null && hmiconfig.SubCPUs != null && GetSubCpuCount(hmiconfig.SubCPUs) > 0)
				{
					// Only the first sub CPU is consulted, even when several are configured.
					text = (string)GetSubCpuRuntime(hmiconfig.SubCPUs[0]);
				}
				// The HMI info is fetched again here rather than reusing hmiInfo, so the project
				// config comes from a fresh lookup.
				if (IsNullOrEmptyText(text))
				{
					return (string)GetConfigModelName(GetHmiProjectConfig(GetCurrentHmiInfo()));
				}
				return text;
			}
			// Outside that mode, the cached name is used when it has text, otherwise the project
			// configuration's model name.
			if (IsNullOrEmptyText(cachedFallbackName))
			{
				return (string)GetConfigModelName(GetHmiProjectConfig(GetCurrentHmiInfo()));
			}
			return (string)cachedFallbackName;
		}

		/// <summary>
		/// Appends one JSON member per scalar item, numbered from index, and lets array and object
		/// items append their own schema. It rewrites DecimalPlace, VariableId and DefaultValue on
		/// the items in place. Each flat member ends with a comma.
		/// </summary>
		private void AppendModelJson(List<PublishModelData> models, int index, StringBuilder builder)
		{
			string entry = "";
			foreach (PublishModelData modelData in models)
			{
				string objectType = "";
				string encode = null;
				string stringType = null;
				string item_id = "";
				int stringLength = 0;
				bool isPossibleHighLow = false;
				// Every listed type has its decimal places cleared, so only Float and Double items
				// keep the DecimalPlace they arrive with.
				switch (modelData.AttributeType)
				{
				case AttributeDataTypeDto.Int:
					modelData.DecimalPlace = 0;
					break;
				case AttributeDataTypeDto.Long:
					modelData.DecimalPlace = 0;
					break;
				case AttributeDataTypeDto.UnsignedInt:
					modelData.DecimalPlace = 0;
					break;
				case AttributeDataTypeDto.String:
					modelData.DecimalPlace = 0;
					break;
				case AttributeDataTypeDto.Bool:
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
				string unit = "";
				// An empty id becomes "0", which later marks the item as unbound when its default
				// value is chosen.
				if (string.IsNullOrEmpty(modelData.VariableId))
				{
					modelData.VariableId = "0";
				}
				switch (modelData.MonitorInternalType)
				{
				case MonitorInternalTypeDto.MonitorPoint:
				{
					// A found point makes the entry an "item" that carries the point's name, unit
					// and item id; any other MonitorInternalType leaves obj_type empty and
					// relate_name blank.
					MonitorPointBuilderInfo monitorPointBuilderInfo = this.monitorPointInfos.FirstOrDefault(point => point.MonitorInternalType == modelData.MonitorInternalType && point.Name == modelData.VariableObjectName);
					if (monitorPointBuilderInfo != null)
					{
						objectType = "item";
						encode = monitorPointBuilderInfo.Name;
						unit = monitorPointBuilderInfo.Unit;
						item_id = monitorPointBuilderInfo.Item_id;
						// Integer and floating types keep the item's already adjusted decimal
						// places; for example, an Int attribute bound to a Float point writes 0.
						switch (monitorPointBuilderInfo.DataType)
						{
						case DataType.UnsignedShort:
						case DataType.Short:
						case DataType.UnsignedInt:
						case DataType.Int:
						case DataType.BCD16:
						case DataType.BCD32:
						case DataType.Float:
						case DataType.Double:
							decimalPlace = modelData.DecimalPlace;
							break;
						case DataType.String:
							stringType = monitorPointBuilderInfo.Encode;
							isPossibleHighLow = monitorPointBuilderInfo.IsPossibleHighLow;
							stringLength = monitorPointBuilderInfo.StringLength;
							decimalPlace = 0;
							break;
						case DataType.Hex16:
						case DataType.Hex32:
						case DataType.Binary16:
						case DataType.Binary32:
							decimalPlace = 0;
							break;
						// Long and UnsignedLong points take the decimal places from the point
						// itself, ignoring the item's own value.
						case DataType.Long:
						case DataType.UnsignedLong:
							decimalPlace = monitorPointBuilderInfo.DecimalPlace;
							break;
						case DataType.Bit:
							decimalPlace = 0;
							break;
						}
					}
					else
					{
						// With no matching point, the item is written as a user-defined attribute
						// with blank relate_name, unit and item_id.
						objectType = "define_attri";
					}
					break;
				}
				case MonitorInternalTypeDto.VariableInternal:
				{
					// Convert.ToInt32 runs for each variable compared, so a VariableId that is not
					// an integer throws FormatException unless the list is empty.
					InternalVariableBuilderInfo internalVariableBuilderInfo = this.internalVariableInfos.FirstOrDefault(variable => variable.Id == Convert.ToInt32(modelData.VariableId));
					if (internalVariableBuilderInfo != null)
					{
						objectType = "attri";
						item_id = null;
						encode = internalVariableBuilderInfo.Name;
					}
					else
					{
						objectType = "define_attri";
					}
					break;
				}
				}
				// Types not listed below are written as "string".
				string valueType = "string";
				bool appendedChild = false;
				switch (modelData.AttributeType)
				{
				case AttributeDataTypeDto.Int:
					valueType = "integer";
					break;
				case AttributeDataTypeDto.Long:
					valueType = "long";
					break;
				case AttributeDataTypeDto.UnsignedInt:
					valueType = "unsigned_integer";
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
				case AttributeDataTypeDto.Bool:
					valueType = "boolean";
					break;
				// Array and object items are written entirely by their schema builder.
				// appendedChild suppresses the flat member and keeps index from advancing.
				case AttributeDataTypeDto.Array:
				{
					valueType = "array";
					string arraySchema = this.BuildArraySchema(modelData.PublishDataChild, modelData.Name);
					builder.Append(arraySchema);
					appendedChild = true;
					break;
				}
				case AttributeDataTypeDto.Object:
				{
					valueType = "object";
					string objectSchema = this.BuildObjectSchema(modelData.PublishDataChild, modelData.Name);
					builder.Append(objectSchema);
					appendedChild = true;
					break;
				}
				case AttributeDataTypeDto.BcdCode:
					valueType = "bcd_code";
					break;
				case AttributeDataTypeDto.HexCode:
					valueType = "hex_code";
					break;
				case AttributeDataTypeDto.BinCode:
					valueType = "bin_code";
					break;
				}
				// A bound item, meaning one whose VariableId is not "0", always gets a default of
				// "0", replacing any default it had.
				if (modelData.VariableId != "0")
				{
					modelData.DefaultValue = "0";
				}
				// String and Bool defaults become quoted, escaped JSON strings, so a bound Bool
				// writes "0". Numeric defaults stay raw. Array, object and code types write an
				// empty string.
				switch (modelData.AttributeType)
				{
				case AttributeDataTypeDto.String:
				case AttributeDataTypeDto.Bool:
					modelData.DefaultValue = "\"" + EscapeJson(modelData.DefaultValue) + "\"";
					break;
				case AttributeDataTypeDto.Int:
				case AttributeDataTypeDto.Long:
				case AttributeDataTypeDto.UnsignedInt:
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
				// Example: with index 3 and two scalar items, this writes "data3_mqtt" then
				// "data4_mqtt", each with a new random GUID as its id. An empty default becomes
				// JSON null.
				if (!appendedChild)
				{
					entry = string.Concat(new string[]
					{
						"\"data",
						index.ToString(),
						"_mqtt\":{\"obj_type\":\"",
						objectType,
						"\",\"bool_label_false\":\"1\",\"bool_label_true\":\"1\",\"relate_name\":\"",
						EscapeJson(encode),
						"\",\"anonymous_name\":\"",
						EscapeJson(modelData.Name),
						"\",\"value_type\":\"",
						valueType.ToString().ToLower(),
						"\",\"item_id\":\"",
						item_id,
						"\",\"string_type\":\"",
						stringType,
						"\",\"string_high_bit\":",
						isPossibleHighLow.ToString().ToLower(),
						",\"string_number\":",
						stringLength.ToString(),
						",\"combe_type\":",
						modelData.BinationTypeId.ToString(),
						",\"decimal_point\":",
						decimalPlace.ToString(),
						",\"default_value\":",
						string.IsNullOrEmpty(modelData.DefaultValue) ? "null" : modelData.DefaultValue,
						",\"id\":\"",
						Guid.NewGuid().ToString(),
						"\",\"alarm_content\":null,\"collect_separate_mode\":false,\"unit\":\"",
						EscapeJson(unit),
						"\"},"
					});
					builder.Append(entry);
					// index is a by-value parameter, so the caller does not see how many members
					// were numbered.
					index++;
				}
			}
		}

		/// <summary>
		/// Recursively aligns publish item types with their bound source and defaults an empty
		/// VariableId to "0".
		/// </summary>
		private void NormalizePublishTypes(List<PublishModelData> items)
		{
			foreach (PublishModelData item in items)
			{
				if (string.IsNullOrEmpty(item.VariableId))
				{
					item.VariableId = "0";
				}
				switch (item.MonitorInternalType)
				{
				case MonitorInternalTypeDto.MonitorPoint:
				{
					MonitorPointBuilderInfo monitorPointBuilderInfo = this.monitorPointInfos.FirstOrDefault(point => point.MonitorInternalType == item.MonitorInternalType && point.Name == item.VariableObjectName);
					if (monitorPointBuilderInfo != null)
					{
						// For monitor addresses, the point's type overrides the item's type unless
						// the item is Bool or String. For example, a Float item on a Short point
						// becomes Int.
						switch (monitorPointBuilderInfo.AddressType)
						{
						case AddressType.Monitor:
							if (item.AttributeType != AttributeDataTypeDto.Bool && item.AttributeType != AttributeDataTypeDto.String)
							{
								item.AttributeType = this.MapDataType(monitorPointBuilderInfo.DataType);
							}
							break;
						// For control addresses, only Bool, String, Array or Object items are
						// replaced by the point's mapped type; numeric choices are kept.
						case AddressType.Control:
							if (item.AttributeType == AttributeDataTypeDto.Bool || item.AttributeType == AttributeDataTypeDto.String || item.AttributeType == AttributeDataTypeDto.Array || item.AttributeType == AttributeDataTypeDto.Object)
							{
								item.AttributeType = this.MapDataType(monitorPointBuilderInfo.DataType);
							}
							break;
						}
					}
					break;
				}
				// Internal variables allow only String or Long; every other type, including Bool,
				// becomes Long.
				case MonitorInternalTypeDto.VariableInternal:
					if (item.AttributeType != AttributeDataTypeDto.String)
					{
						if (item.AttributeType != AttributeDataTypeDto.Long)
						{
							item.AttributeType = AttributeDataTypeDto.Long;
						}
					}
					break;
				}
				// Recursion walks PublishDataChild, so each item needs a non-null child list or
				// the foreach throws.
				this.NormalizePublishTypes(item.PublishDataChild);
			}
		}

		/// <summary>
		/// Works like NormalizePublishTypes, with the same rules, but walks the subscribe tree.
		/// </summary>
		private void NormalizeSubscribeTypes(List<PublishModelData> items)
		{
			foreach (PublishModelData item in items)
			{
				if (string.IsNullOrEmpty(item.VariableId))
				{
					item.VariableId = "0";
				}
				switch (item.MonitorInternalType)
				{
				case MonitorInternalTypeDto.MonitorPoint:
				{
					MonitorPointBuilderInfo monitorPointBuilderInfo = this.monitorPointInfos.FirstOrDefault(point => point.MonitorInternalType == item.MonitorInternalType && point.Name == item.VariableObjectName);
					if (monitorPointBuilderInfo != null)
					{
						switch (monitorPointBuilderInfo.AddressType)
						{
						case AddressType.Monitor:
							if (item.AttributeType != AttributeDataTypeDto.Bool && item.AttributeType != AttributeDataTypeDto.String)
							{
								item.AttributeType = this.MapDataType(monitorPointBuilderInfo.DataType);
							}
							break;
						case AddressType.Control:
							if (item.AttributeType == AttributeDataTypeDto.Bool || item.AttributeType == AttributeDataTypeDto.String || item.AttributeType == AttributeDataTypeDto.Array || item.AttributeType == AttributeDataTypeDto.Object)
							{
								item.AttributeType = this.MapDataType(monitorPointBuilderInfo.DataType);
							}
							break;
						}
					}
					break;
				}
				case MonitorInternalTypeDto.VariableInternal:
					if (item.AttributeType != AttributeDataTypeDto.String)
					{
						if (item.AttributeType != AttributeDataTypeDto.Long)
						{
							item.AttributeType = AttributeDataTypeDto.Long;
						}
					}
					break;
				}
				// Descends through SubscribeDataChild instead of PublishDataChild; it too must be
				// non-null on every item.
				this.NormalizeSubscribeTypes(item.SubscribeDataChild);
			}
		}

		/// <summary>
		/// Maps a point data type to the attribute type written in the model. Both 16- and 32-bit
		/// BCD, hex and binary forms collapse to one code type each, and UnsignedShort widens to
		/// UnsignedInt.
		/// </summary>
		private AttributeDataTypeDto MapDataType(DataType dataType)
		{
			AttributeDataTypeDto attributeDataTypeDto;
			switch (dataType)
			{
			case DataType.UnsignedShort:
				attributeDataTypeDto = AttributeDataTypeDto.UnsignedInt;
				break;
			case DataType.Short:
				attributeDataTypeDto = AttributeDataTypeDto.Int;
				break;
			case DataType.UnsignedInt:
				attributeDataTypeDto = AttributeDataTypeDto.UnsignedInt;
				break;
			case DataType.Int:
				attributeDataTypeDto = AttributeDataTypeDto.Int;
				break;
			case DataType.BCD16:
			case DataType.BCD32:
				attributeDataTypeDto = AttributeDataTypeDto.BcdCode;
				break;
			case DataType.Float:
				attributeDataTypeDto = AttributeDataTypeDto.Float;
				break;
			case DataType.Double:
				attributeDataTypeDto = AttributeDataTypeDto.Double;
				break;
			case DataType.String:
				attributeDataTypeDto = AttributeDataTypeDto.String;
				break;
			case DataType.Hex16:
			case DataType.Hex32:
				attributeDataTypeDto = AttributeDataTypeDto.HexCode;
				break;
			case DataType.Binary16:
			case DataType.Binary32:
				attributeDataTypeDto = AttributeDataTypeDto.BinCode;
				break;
			case DataType.Long:
			case DataType.UnsignedLong:
				attributeDataTypeDto = AttributeDataTypeDto.Long;
				break;
			case DataType.Bit:
				attributeDataTypeDto = AttributeDataTypeDto.Bool;
				break;
			// Any data type not listed maps to Int.
			default:
				attributeDataTypeDto = AttributeDataTypeDto.Int;
				break;
			}
			return attributeDataTypeDto;
		}

		/// <summary>
		/// The text with its backslashes and quotes escaped for a JSON string, or "" for null.
		/// </summary>
		private static string EscapeJson(string value)
		{
			// Backslashes are doubled before quotes are escaped, so the backslashes added for
			// quotes are not doubled again. For example, a"b\ becomes a\"b\\.
			return (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
		}
    }
}
