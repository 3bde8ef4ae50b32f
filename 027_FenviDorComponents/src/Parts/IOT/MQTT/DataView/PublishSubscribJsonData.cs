/*
 * Models a tree of JSON data. Each node has an MQTT name and an AttributeDataType, and its child
 * list starts empty, so children can be added without a null check.
 */
namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    using FenviDor.Components.Parts.IOT.MQTT.Common;
    using System.Collections.Generic;
    using System.Windows;

    public class PublishSubscribJsonData
    {
        public PublishSubscribJsonData()
        {
            PublishJsonDatas = new List<PublishSubscribJsonData>();
        }
        public string MQTTName { get; set; }
        public AttributeDataType AttributeData { get; set; }
        public List<PublishSubscribJsonData> PublishJsonDatas { get; set; }

    }
}
