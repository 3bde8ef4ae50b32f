/*
 * Holds three lists that a builder fills: IoT MQTT configurations, monitor-point builder entries
 * and internal-variable builder entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FenviDor.Build.IotMqttBuilder.IotMqtt
{
    public class IotMqttConfigurationBuilder
    {
        public List<IotMqttConfiguration> IotMqttConfigurations { get; set; }
        /// <summary>
        /// Starts every list empty so callers can add entries at once, though the public setters
        /// can later replace a list with null.
        /// </summary>
        public IotMqttConfigurationBuilder()
        {
            IotMqttConfigurations = new List<IotMqttConfiguration>();
            MonitorPointBuilders = new List<MonitorPointBuilderInfo>();
            InternalVariableBuilders = new List<InternalVariableBuilderInfo>();
        }
        public List<MonitorPointBuilderInfo> MonitorPointBuilders { get; set; }
        public List<InternalVariableBuilderInfo> InternalVariableBuilders { get; set; }
    }
}
