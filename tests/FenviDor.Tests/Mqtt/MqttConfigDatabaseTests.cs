using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using FenviDor.Components.Parts.IOT.MQTT;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.DAL;
using FenviDor.Hmi.Project;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.Tests.Programs;
using Newtonsoft.Json;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Mqtt
{
    /// <summary>
    /// The MQTT configuration in the project database: the configuration's switch row and a connection written into
    /// the IoT tables as the connection dialog writes them (a new one, then an edit of it), and read back under the
    /// configuration's id as the IoT command (052 CreateIotMqttCommand) loads it for its dialog.
    /// </summary>
    [Collection("IDE host")]
    public class MqttConfigDatabaseTests
    {
        private readonly string _dir = MonoProcess.NewFolder();

        [Fact]
        public void AConnectionSavedAndEditedInTheDatabaseIsLoadedBackUnderItsConfiguration()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            Assert.True(DALInit.InitDBFile(_dir));
            IotMqttDAL.CreateTable(_dir);
            var configId = Guid.NewGuid().ToString();
            Assert.Equal(configId, IotMqttDAL.AddIotMqttConfigManage(configId, true));

            var conn = ConfigureConnectionInfo.CreateAsChild();
            conn.ConnectionConfigNormal.FileName = "line1";
            conn.ConnectionConfigNormal.Ip = "localhost";
            conn.ConnectionConfigNormal.Port = "1883";
            Assert.True(IotMqttDAL.AddIotMqttConfigConnection(configId, NormalJson(conn), null, TimeFormatJson(conn)));
            var id = IotMqttDAL.GetIotMqttConfigConnectionMaxId();
            Assert.NotEqual(0, id);
            // edited: the dialog rewrites the connection's row under its id
            conn.ConnectionConfigNormal.Port = "8883";
            conn.ConnectionConfigNormal.PushMethod = PushCycleType.ChangePush;
            Assert.True(IotMqttDAL.UpdIotMqttConfigConnection(id, NormalJson(conn), null, TimeFormatJson(conn)));

            var manage = IotMqttDAL.GetIotMqttConfigManage().Rows.Cast<DataRow>().Single();
            Assert.Equal(configId, manage["ConfigId"].ToString());
            Assert.True(Convert.ToBoolean(manage["IsEnableMqtt"].ToString()));
            var row = IotMqttDAL.GetIotMqttConfigConnection(manage["ConfigId"].ToString()).Rows.Cast<DataRow>().Single();
            var loaded = ConfigureConnectionInfo.FetchAsChild(new ConfigureConnectionDto
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                ConfigId = Guid.Parse(configId),
                ConnectionConfigNormalDto = JsonConvert.DeserializeObject<ConnectionConfigNormalDto>(row["ConfigNormal"].ToString()),
                ConnectionConfigTimeFormatDto = JsonConvert.DeserializeObject<ConnectionConfigTimeFormatDto>(row["ConfigTimeFormat"].ToString()),
            });
            Assert.Equal(id, loaded.Id);
            Assert.Equal("line1", loaded.ConnectionConfigNormal.FileName);
            Assert.Equal("8883", loaded.ConnectionConfigNormal.Port);
            Assert.Equal(PushCycleType.ChangePush, loaded.ConnectionConfigNormal.PushMethod);
            Assert.Empty(IotMqttDAL.GetIotMqttConfigConnection(Guid.NewGuid().ToString()).Rows);
        }

        private static string NormalJson(ConfigureConnectionInfo conn)
        {
            var normal = new ConnectionConfigNormalDto();
            conn.ConnectionConfigNormal.Save(normal);
            return JsonConvert.SerializeObject(normal);
        }

        private static string TimeFormatJson(ConfigureConnectionInfo conn)
        {
            var timeFormat = new ConnectionConfigTimeFormatDto();
            conn.ConnectionConfigTimeFormat.Save(timeFormat);
            return JsonConvert.SerializeObject(timeFormat);
        }
    }
}
