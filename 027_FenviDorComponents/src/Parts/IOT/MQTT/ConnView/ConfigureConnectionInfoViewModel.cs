using System.Linq;

using FenviDor.DAL;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.View;

using ICSharpCode.Core;

using Newtonsoft.Json;

namespace FenviDor.Components.Parts.IOT.MQTT.ConnView
{
	/// <summary>
	/// The dialog MqttViewModel opens to add a connection (id 0) or edit one. Ok stores the connection's
	/// general and time-format settings as two JSON columns of the project database, as the connection
	/// list's own update does, with the links the copy command writes; the list reloads from there after
	/// the dialog closes.
	/// </summary>
	public class ConfigureConnectionInfoViewModel : ScreenBase<ConfigureConnectionInfo>
	{
		private readonly string configId;

		private readonly int id;

		public ConfigureConnectionInfoViewModel(ConfigureConnectionInfo connection, string configId, int id)
		{
			this.Model = connection;
			this.configId = configId;
			this.id = id;
			this.DisplayName = StringParser.Parse("${res:iotmqtt.mqtt.configuration}");
			// OK follows the connection's rules (name, IP, port, ...), re-checked as each setting changes.
			this.Model.IsOkEnabled = connection.ConnectionConfigNormal.IsSelfValid;
			connection.ConnectionConfigNormal.PropertyChanged += (s, e) => this.Model.IsOkEnabled = connection.ConnectionConfigNormal.IsSelfValid;
		}

		protected override object CreateView()
		{
			return new ConnNormalConfigView();
		}

		public void Ok()
		{
			var normal = new ConnectionConfigNormalDto();
			this.Model.ConnectionConfigNormal.Save(normal);
			var timeFormat = new ConnectionConfigTimeFormatDto();
			this.Model.ConnectionConfigTimeFormat.Save(timeFormat);
			string normalJson = JsonConvert.SerializeObject(normal);
			string timeFormatJson = JsonConvert.SerializeObject(timeFormat);
			int connId = this.id;
			if (connId == 0)
			{
				IotMqttDAL.AddIotMqttConfigConnection(this.configId, normalJson, null, timeFormatJson);
				connId = IotMqttDAL.GetIotMqttConfigConnectionMaxId();
			}
			else
			{
				IotMqttDAL.UpdIotMqttConfigConnection(connId, normalJson, null, timeFormatJson);
			}

			// The connection's own links (its trigger point and its time format) are rewritten as the
			// copy and import commands write them; the data configurations' links stay.
			IotMqttDAL.DeleteMonitorPointUseByConnId(connId, 0);
			if (normal.PushMethodDto == PushCycleTypeDto.VariableChangePush)
			{
				IotMqttDAL.AddMonitorPointUseByConnId(connId, normal.TagId);
			}
			IotMqttDAL.DeletetMqttTimeFormatUse(connId);
			var firstTimeFormat = timeFormat.TimeFormatInfoCollectionDtos?.FirstOrDefault();
			if (firstTimeFormat != null)
			{
				IotMqttDAL.AddMqttTimeFormatUse(firstTimeFormat.TimeId, connId);
			}
			this.TryClose(true);
		}

		public void Cancel()
		{
			this.TryClose(false);
		}
	}
}
