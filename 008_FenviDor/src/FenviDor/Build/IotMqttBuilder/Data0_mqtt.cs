/*
 * Describes one data item as settable properties, each reading and writing its own private field
 * with no checks. Most values are strings, so numeric-looking ones such as string_high_bit and
 * string_number stay text; only decimal_point and combe_type are ints. An instance is reached
 * through Format.data0_mqtt.
 */
namespace FenviDor.Build.IotMqttBuilder
{
    public class Data0_mqtt
    {
        public string obj_type { get => _obj_type; set => _obj_type = value; }
        public string relate_name { get => _relate_name; set => _relate_name = value; }
        public string anonymous_name { get => _anonymous_name; set => _anonymous_name = value; }
        public string value_type { get => _value_type; set => _value_type = value; }
        public string item_id { get => _item_id; set => _item_id = value; }
        public string string_type { get => _string_type; set => _string_type = value; }
        public string string_high_bit { get => _string_high_bit; set => _string_high_bit = value; }
        public string string_number { get => _string_number; set => _string_number = value; }
        /// <summary>
        /// As an int, decimal_point reads 0 until it is set, while the string properties read null.
        /// </summary>
        public int decimal_point { get => _decimal_point; set => _decimal_point = value; }
        public string bool_label_true { get => _bool_label_true; set => _bool_label_true = value; }
        public string bool_label_false { get => _bool_label_false; set => _bool_label_false = value; }
        public string unit { get => _unit; set => _unit = value; }
        public string id { get => _id; set => _id = value; }
        public string alarm_content { get => _alarm_content; set => _alarm_content = value; }
        public string default_value { get => _default_value; set => _default_value = value; }
        /// <summary>
        /// combe_type is an int like decimal_point, so it also starts at 0.
        /// </summary>
        public int combe_type { get => _combe_type; set => _combe_type = value; }

        /// <summary>
        /// Each backing field is private and touched only by the property of the same name without
        /// the leading underscore.
        /// </summary>
        private string _obj_type;
        private string _relate_name;
        private string _anonymous_name;
        private string _value_type;
        private string _item_id;
        private string _string_type;
        private string _string_high_bit;
        private string _string_number;
        private int _decimal_point;
        private string _bool_label_true;
        private string _bool_label_false;
        private string _unit;
        private string _id;
        private string _alarm_content;
        private string _default_value;
        private int _combe_type;

    }
}
