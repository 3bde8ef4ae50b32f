using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using App.IotMqtt.PublishJson;
using FenviDor.DAL;
using FenviDor.Hmi.Project;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Tests.Programs;
using Newtonsoft.Json.Linq;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Mqtt
{
    /// <summary>
    /// The MQTT build's published fields (008 IotMqttAccessors: the used monitor points loaded from the project database,
    /// then a data configuration's fields written): a field names its monitor point as the data dialog stores it, by the
    /// point's database id, and is written bound to that point.
    /// </summary>
    [Collection("IDE host")]
    public class MqttPublishFieldTests
    {
        [Fact]
        public void APublishedFieldIsWrittenBoundToItsMonitorPoint()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var folder = MonoProcess.NewFolder();
            Assert.True(DALInit.InitDBFile(folder));
            IotMqttDAL.CreateTable(folder);
            // as the monitor point dialog adds a point, and the data dialog records its use by a publishing
            Assert.True(IotMqttDAL.AddIotMqttMonitorPoint("Line", "Monitor", "Speed", "Word", "{}", "Int16", "0", "4", "0", "", false, 0, "rpm",
                0, "0", "0", "0", "0", "0", "0", "0"));
            var tagId = IotMqttDAL.GetIotMqttMonitorPointByName("Speed").Rows[0]["Id"].ToString();
            Assert.True(IotMqttDAL.AddMonitorPointUse(tagId, 1, 1, 0));
            var build = new IotMqttAccessors();
            Call(build, "LoadConfigurationData");
            var fields = new StringBuilder();

            Call(build, "AppendPublishFields", new List<PublishModelData>
            {
                new PublishModelData { Name = "speed", VariableId = tagId, MonitorInternalType = MonitorInternalTypeDto.Monitor, AttributeType = AttributeDataTypeDto.Int },
            }, 0, fields);

            var field = (JObject)JObject.Parse("{" + fields.ToString().TrimEnd(',') + "}")["data0_mqtt"];
            Assert.Equal(new[] { "item", "Speed", "0x80000000", "rpm" },
                new[] { (string)field["obj_type"], (string)field["relate_name"], (string)field["item_id"], (string)field["unit"] });
        }

        [Fact]
        public void AStringDefaultWithAQuoteIsWrittenAsValidJson()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var folder = MonoProcess.NewFolder();
            Assert.True(DALInit.InitDBFile(folder));
            IotMqttDAL.CreateTable(folder);
            var build = new IotMqttAccessors();
            Call(build, "LoadConfigurationData");
            var fields = new StringBuilder();

            // an unbound string field whose default, as the user typed it, holds a quote and a backslash
            Call(build, "AppendPublishFields", new List<PublishModelData>
            {
                new PublishModelData { Name = "label", VariableId = "0", MonitorInternalType = MonitorInternalTypeDto.Monitor, AttributeType = AttributeDataTypeDto.String, DefaultValue = "say \"hi\" C:\\x" },
            }, 0, fields);

            var field = (JObject)JObject.Parse("{" + fields.ToString().TrimEnd(',') + "}")["data0_mqtt"];
            Assert.Equal("say \"hi\" C:\\x", (string)field["default_value"]);
        }

        [Fact]
        public void ANamePointAndUnitWithQuotesAreWrittenAsValidJson()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var folder = MonoProcess.NewFolder();
            Assert.True(DALInit.InitDBFile(folder));
            IotMqttDAL.CreateTable(folder);
            // a point measured in inches, its unit the inch mark, published under a field name that quotes it
            Assert.True(IotMqttDAL.AddIotMqttMonitorPoint("Line", "Monitor", "Pipe \"A\"", "Word", "{}", "Int16", "0", "4", "0", "", false, 0, "\"",
                0, "0", "0", "0", "0", "0", "0", "0"));
            var tagId = IotMqttDAL.GetIotMqttMonitorPointByName("Pipe \"A\"").Rows[0]["Id"].ToString();
            Assert.True(IotMqttDAL.AddMonitorPointUse(tagId, 1, 1, 0));
            var build = new IotMqttAccessors();
            Call(build, "LoadConfigurationData");
            var fields = new StringBuilder();

            Call(build, "AppendPublishFields", new List<PublishModelData>
            {
                new PublishModelData { Name = "size \"A\"", VariableId = tagId, MonitorInternalType = MonitorInternalTypeDto.Monitor, AttributeType = AttributeDataTypeDto.Int },
            }, 0, fields);

            var field = (JObject)JObject.Parse("{" + fields.ToString().TrimEnd(',') + "}")["data0_mqtt"];
            Assert.Equal(new[] { "Pipe \"A\"", "size \"A\"", "\"" },
                new[] { (string)field["relate_name"], (string)field["anonymous_name"], (string)field["unit"] });
        }

        [Fact]
        public void AnEmptyIntegerDefaultIsWrittenAsNull()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var folder = MonoProcess.NewFolder();
            Assert.True(DALInit.InitDBFile(folder));
            IotMqttDAL.CreateTable(folder);
            var build = new IotMqttAccessors();
            Call(build, "LoadConfigurationData");
            var fields = new StringBuilder();

            // an unbound integer field whose default the user left empty
            Call(build, "AppendPublishFields", new List<PublishModelData>
            {
                new PublishModelData { Name = "count", VariableId = "0", MonitorInternalType = MonitorInternalTypeDto.Monitor, AttributeType = AttributeDataTypeDto.Int, DefaultValue = "" },
            }, 0, fields);

            var field = (JObject)JObject.Parse("{" + fields.ToString().TrimEnd(',') + "}")["data0_mqtt"];
            Assert.Equal(JTokenType.Null, field["default_value"].Type);
        }

        private static void Call(object target, string name, params object[] args)
        {
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }
    }
}
