/*
 * Holds three lists of MQTT configurations and builder entries, with no logic of its own.
 */
using System.Collections.Generic;

namespace FenviDor.Build.IotMqttBuilder.IotMqtt
{
    public class IotMqttConfigurationBuilder
    {
        /// <summary>
        /// Starts each list empty so callers can add items at once without null checks.
        /// </summary>
        public IotMqttConfigurationBuilder()
        {
            IotMqttConfigurations = new List<IotMqttConfiguration>();
            MonitorPointBuilders = new List<MonitorPointBuilderInfo>();
            InternalVariableBuilders = new List<InternalVariableBuilderInfo>();
        }
        /// <summary>
        /// Public setters let a caller replace a whole list.
        /// </summary>
        public List<IotMqttConfiguration> IotMqttConfigurations { get; set; }
        public List<MonitorPointBuilderInfo> MonitorPointBuilders { get; set; }
        public List<InternalVariableBuilderInfo> InternalVariableBuilders { get; set; }
    }
}
