/*
 * Settable container for three string-format values, with no logic or validation.
 */
namespace FenviDor.Build.IotMqttBuilder.IotMqtt
{
    public class StringSetting
    {
        // Propreties
        public int encoding { get; set; }
        public bool order { get; set; }
        public int charCount { get; set; }
    }

}
