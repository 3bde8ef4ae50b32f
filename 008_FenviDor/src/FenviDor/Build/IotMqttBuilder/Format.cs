/*
 * Wraps one Data0_mqtt; the property data0_mqtt is stored in the field _data0.
 */
namespace FenviDor.Build.IotMqttBuilder
{
    public class Format
    {
        public Data0_mqtt data0_mqtt { get => _data0; set => _data0 = value; }

        private Data0_mqtt _data0;

    }
}
