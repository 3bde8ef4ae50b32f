using System;
using System.Globalization;
using System.Xml.Linq;

namespace FenviDor.Macro
{
    /// <summary>
    /// 输入助手中函数的一个参数或返回值：InputHelper.cfg 中 Paras 的一个子节点。
    /// 节点名为参数种类（Parameters 或 return），属性 Name、DataType、ValueStyle、IsRefrence、DefaultType、DefaultValue。
    /// </summary>
    public class ArgumentItem
    {
        public ArgumentItem(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            ArgumentType type;
            Type = Enum.TryParse(element.Name.LocalName, true, out type) ? type : ArgumentType.Parameters;
            Name = (string)element.Attribute("Name");
            DataType = ((string)element.Attribute("DataType") ?? string.Empty).Trim();
            ValueStyle valueStyle;
            ValueStyle = Enum.TryParse((string)element.Attribute("ValueStyle"), true, out valueStyle) ? valueStyle : ValueStyle.Const;
            IsRefrence = string.Equals((string)element.Attribute("IsRefrence"), "true", StringComparison.OrdinalIgnoreCase);
            ConstOrVariable defaultType;
            DefaultType = Enum.TryParse((string)element.Attribute("DefaultType"), true, out defaultType) ? defaultType : ConstOrVariable.Const;
            DefaultValue = ParseValue((string)element.Attribute("DefaultValue"));
        }

        public ArgumentType Type { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// C 类型名，如 "int"、"unsigned short"、"float"、"bool"、"char*"。
        /// </summary>
        public string DataType { get; private set; }

        public ValueStyle ValueStyle { get; private set; }

        public bool IsRefrence { get; private set; }

        public ConstOrVariable DefaultType { get; private set; }

        /// <summary>
        /// The default boxed as the data type wants it: integers (and bool) as long, float and double
        /// as double, anything else as the text; null when there is none.
        /// </summary>
        public object DefaultValue { get; private set; }

        private bool IsInteger
        {
            get { return DataType.Contains("short") || DataType.Contains("int") || DataType.Contains("long") || DataType == "bool"; }
        }

        private bool IsFloat
        {
            get { return DataType == "float" || DataType == "double"; }
        }

        private object ParseValue(string text)
        {
            if (text == null)
            {
                return null;
            }
            long integer;
            double real;
            if (IsInteger && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
            {
                return integer;
            }
            if (IsFloat && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
            {
                return real;
            }
            return text;
        }

        /// <summary>
        /// The value as a C literal of the data type: a number in invariant form (floats with a
        /// decimal point), a string type in double quotes, a char in single quotes.
        /// </summary>
        public string FormatValueByDataType(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (IsFloat)
            {
                string number = Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
                return number.Contains(".") || number.Contains("E") ? number : number + ".0";
            }
            if (IsInteger)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (DataType.Contains("char*") || DataType.Contains("char *") || DataType.Contains("string"))
            {
                return "\"" + value.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            }
            if (DataType == "char")
            {
                return "'" + value + "'";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
