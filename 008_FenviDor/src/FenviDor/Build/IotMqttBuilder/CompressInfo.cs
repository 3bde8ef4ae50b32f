/*
 * Holds a compress flag and a type string, each a plain get/set over its own private field.
 */
namespace FenviDor.Build.IotMqttBuilder
{
    public class CompressInfo
    {
        public bool compress { get => _compress; set => _compress = value; }
        public string type { get => _type; set => _type = value; }

        private bool _compress;
        private string _type;
    }
}
