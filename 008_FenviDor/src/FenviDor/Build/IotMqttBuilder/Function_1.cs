/*
 * Groups a function string, a server mark and nested Pub_way, Pub and Sub objects as settable
 * properties over private fields. Function_config exposes one instance through function_1.
 */
namespace FenviDor.Build.IotMqttBuilder
{
    public class Function_1
    {
        public string function { get => _function; set => _function = value; }
        public string server_mark { get => _server_mark; set => _server_mark = value; }
        public Pub_way pub_way { get => _pub_way; set => _pub_way = value; }
        public Pub pub { get => _pub; set => _pub = value; }
        public Sub sub { get => _sub; set => _sub = value; }

        private string _function;
        private string _server_mark;
        private Pub_way _pub_way;
        private Pub _pub;
        private Sub _sub;

    }
}
