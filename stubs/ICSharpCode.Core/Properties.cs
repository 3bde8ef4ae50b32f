// Stand-in for the IDE host's ICSharpCode.Core.Properties: a container of typed named values (nested
// containers included) that PropertyService keeps and saves as XML.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

namespace ICSharpCode.Core
{
    public class Properties
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool Contains(string key)
        {
            lock (values) return values.ContainsKey(key);
        }

        public string Get(string key)
        {
            object value;
            lock (values)
                if (!values.TryGetValue(key, out value)) return null;
            return value as string ?? ToText(value);
        }

        /// <summary>The value under the key as a T; the default when none is kept or it does not convert.
        /// A default container is kept under the key, so what is set into it is saved.</summary>
        public T Get<T>(string key, T defaultValue)
        {
            lock (values)
            {
                object value;
                if (values.TryGetValue(key, out value))
                {
                    if (value is T)
                        return (T)value;
                    var text = value as string;
                    if (text != null && TryConvert(text, typeof(T), out value))
                    {
                        values[key] = value;
                        return (T)value;
                    }
                    return defaultValue;
                }
                if (defaultValue is Properties)
                    values[key] = defaultValue;
                return defaultValue;
            }
        }

        public void Set<T>(string key, T value)
        {
            lock (values)
            {
                if (value == null) values.Remove(key);
                else values[key] = value;
            }
        }

        internal XElement ToXml(string name)
        {
            var element = new XElement(name);
            lock (values)
            {
                foreach (var pair in values)
                {
                    var child = pair.Value as Properties;
                    if (child != null)
                    {
                        var nested = child.ToXml("Properties");
                        nested.SetAttributeValue("key", pair.Key);
                        element.Add(nested);
                    }
                    else
                    {
                        string text = pair.Value as string ?? ToText(pair.Value);
                        if (text != null)
                            element.Add(new XElement("Property", new XAttribute("key", pair.Key), new XAttribute("value", text)));
                    }
                }
            }
            return element;
        }

        internal static Properties FromXml(XElement element)
        {
            var properties = new Properties();
            foreach (var child in element.Elements())
            {
                var key = (string)child.Attribute("key");
                if (key == null) continue;
                if (child.Name == "Properties")
                    properties.values[key] = FromXml(child);
                else
                    properties.values[key] = (string)child.Attribute("value");
            }
            return properties;
        }

        static string ToText(object value)
        {
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            var converter = TypeDescriptor.GetConverter(value.GetType());
            if (converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)))
                return converter.ConvertToInvariantString(value);
            return null;
        }

        static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            try
            {
                if (type == typeof(string) || type == typeof(object)) value = text;
                else if (type.IsEnum) value = Enum.Parse(type, text);
                else value = TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
                return value != null;
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is NotSupportedException || ex is OverflowException)
            {
                return false;
            }
        }
    }
}
