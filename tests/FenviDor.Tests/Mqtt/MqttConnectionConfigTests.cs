using System;
using System.Linq;
using System.Reflection;
using FenviDor.Components.Parts.IOT.MQTT;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Project;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.ConnectionConfigDto;
using Newtonsoft.Json;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Mqtt
{
    /// <summary>
    /// An MQTT connection (018's ConfigureConnectionInfo) saved into the JSON columns the IoT tables hold
    /// (ConfigNormal, ConfigTimeFormat) and loaded back as the IoT command loads it.
    /// </summary>
    [Collection("IDE host")]
    public class MqttConnectionConfigTests
    {
        [Fact]
        public void AConnectionIsSavedAsItsStoredJsonAndLoadedBack()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var configId = Guid.NewGuid();
            var conn = ConfigureConnectionInfo.CreateAsChild();
            conn.Id = 3;
            conn.ConfigId = configId;
            var normal = conn.ConnectionConfigNormal;
            normal.FileName = "line1";
            normal.Ip = "localhost";
            normal.Port = "8883";
            normal.PushMethod = PushCycleType.ChangePush;
            normal.TimiUnit = TimiUnitType.ms;
            normal.UseDeviceSN = false;
            normal.UseCustomString = true;
            normal.CustomString = "";

            // The terminal id is a constant string here, so an empty custom string is refused.
            Assert.Equal(VariableType.Constant, normal.VariableType);
            Assert.Contains(normal.BrokenRulesCollection, r => r.Property == "CustomString");
            normal.CustomString = "hmi-7";
            Assert.DoesNotContain(normal.BrokenRulesCollection, r => r.Property == "CustomString");

            var dto = new ConfigureConnectionDto();
            conn.Save(dto);
            string configNormal = JsonConvert.SerializeObject(dto.ConnectionConfigNormalDto);
            string configTimeFormat = JsonConvert.SerializeObject(dto.ConnectionConfigTimeFormatDto);

            var loaded = ConfigureConnectionInfo.FetchAsChild(new ConfigureConnectionDto
            {
                Id = dto.Id,
                ConfigId = configId,
                ConnectionConfigNormalDto = JsonConvert.DeserializeObject<ConnectionConfigNormalDto>(configNormal),
                ConnectionConfigTimeFormatDto = JsonConvert.DeserializeObject<ConnectionConfigTimeFormatDto>(configTimeFormat),
            });

            Assert.Equal(3, loaded.Id);
            Assert.Equal(configId, loaded.ConfigId);
            var back = loaded.ConnectionConfigNormal;
            Assert.Equal("line1", back.FileName);
            Assert.Equal("localhost", back.Ip);
            Assert.Equal("8883", back.Port);
            Assert.Equal(PushCycleType.ChangePush, back.PushMethod);
            Assert.Equal(TimiUnitType.ms, back.TimiUnit);
            Assert.Equal(VariableType.Constant, back.VariableType);
            Assert.False(back.UseDeviceSN);
            Assert.True(back.UseCustomString);
            Assert.Equal("hmi-7", back.CustomString);
            Assert.Equal(FenviDor.Models.HMI.AddressMonitorInternalType.Write, back.AddressMonitor);
            Assert.Equal(conn.ConnectionConfigTimeFormat.TimeFormatInfoCollection.Count, loaded.ConnectionConfigTimeFormat.TimeFormatInfoCollection.Count);
        }
    }
}
