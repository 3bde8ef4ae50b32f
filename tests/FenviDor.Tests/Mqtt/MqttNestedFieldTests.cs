using System.Collections.Generic;
using System.Reflection;
using System.Text;
using App.IotMqtt.PublishJson;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.TypeDto;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenviDor.Tests.Mqtt
{
    /// <summary>
    /// The MQTT build's published fields (008 IotMqttAccessors) that hold other fields: an object keeps its own key around
    /// its members, and the elements of an array are separated, so the written fields read as JSON.
    /// </summary>
    public class MqttNestedFieldTests
    {
        [Fact]
        public void AnObjectHoldingAnObjectKeepsItsKey()
        {
            var fields = Write(Field("pos", AttributeDataTypeDto.Object,
                Field("x", AttributeDataTypeDto.Int),
                Field("inner", AttributeDataTypeDto.Object, Field("y", AttributeDataTypeDto.Int))));

            Assert.Equal("x", (string)fields["pos"]["x"]["anonymous_name"]);
            Assert.Equal("y", (string)fields["pos"]["inner"]["y"]["anonymous_name"]);
        }

        [Fact]
        public void AnArrayOfTwoObjectsWritesTwoElements()
        {
            var fields = Write(Field("list", AttributeDataTypeDto.Array,
                Field("a", AttributeDataTypeDto.Object, Field("p", AttributeDataTypeDto.Int)),
                Field("b", AttributeDataTypeDto.Object, Field("q", AttributeDataTypeDto.Int))));

            Assert.Equal(2, ((JArray)fields["list"]).Count);
        }

        [Fact]
        public void AMemberNameWithAQuoteIsWrittenAsItsKey()
        {
            var fields = Write(Field("pos", AttributeDataTypeDto.Object, Field("x \"mm\"", AttributeDataTypeDto.Int)));

            Assert.Equal("x \"mm\"", (string)fields["pos"]["x \"mm\""]["anonymous_name"]);
        }

        private static PublishModelData Field(string name, AttributeDataTypeDto type, params PublishModelData[] children)
        {
            return new PublishModelData { Name = name, AttributeType = type, DefaultValue = "0", PublishDataChild = new List<PublishModelData>(children) };
        }

        private static JObject Write(PublishModelData field)
        {
            var fields = new StringBuilder();
            typeof(IotMqttAccessors).GetMethod("AppendPublishFields", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new IotMqttAccessors(), new object[] { new List<PublishModelData> { field }, 0, fields });
            return JObject.Parse("{" + fields.ToString().TrimEnd(',') + "}");
        }
    }
}
