/*
 * Models one MQTT subscription entry as a tree for Json.NET. Each node has a name, attribute type,
 * format values, variable and tag fields, a monitor type and child entries of the same type. The
 * constructor starts SubscribeDataChild as an empty list, so a node built in code can take
 * children at once. Four JsonProperty attributes map properties to different JSON names; the rest
 * use their C# names.
 */
using System.Collections.Generic;
using FenviDor.IotMqtt.TypeDto;
using Newtonsoft.Json;

namespace FenviDor.IotMqtt.ConnectionConfigDto
{
    public class SubscribeModelData
    {
        public SubscribeModelData()
        {
            SubscribeDataChild = new List<SubscribeModelData>();
        }

        [JsonProperty("MQTTName")]
        public string Name { get; set; }

        [JsonProperty("AttributeDataDto")]
        public AttributeDataTypeDto AttributeType { get; set; }

        public string BinationTypeName { get; set; }

        public int BinationTypeId { get; set; }

        public int IntergerPlace { get; set; }

        public int DecimalPlace { get; set; }

        public string VariableName { get; set; }

        public string DefaultValue { get; set; }

        public string VariableId { get; set; }

        public string TagName { get; set; }

        [JsonProperty("ConfigSubscribeArrarDataDto")]
        public List<SubscribeModelData> SubscribeDataChild { get; set; }

        [JsonProperty("MoniInterTypeDto")]
        public MonitorInternalTypeDto MonitorInternalType { get; set; }
    }
}
