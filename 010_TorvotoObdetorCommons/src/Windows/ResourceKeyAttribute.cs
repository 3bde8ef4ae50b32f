/*
 * Tags classes, enums, properties and fields with a resource key. Reflection helpers read the
 * first such key from an object's type or enum field, from a Type, or for every member of an enum.
 */
using System;
using System.Collections.Generic;

namespace Torvoto.Obdetor.Commons.Windows
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field
        , Inherited = true
    )]
    public class ResourceKeyAttribute : Attribute
    {
        public string Key { get; set; }

        public string ExtraKey { get; set; }

        public ResourceKeyAttribute(string key)
        {
            Key = key;
        }

        public static string GetResourceKeyFromObject(object value)
        {
            // value must not be null, since GetType is called on it.
            var type = value.GetType();

            var memberInfo = (System.Reflection.MemberInfo)type;

            // For enum values the attribute is read from the field whose name matches
            // value.ToString(), so each member can carry its own key.
            if (type.IsEnum)
                memberInfo = type.GetField(value.ToString());

            var attributes = memberInfo.GetCustomAttributes(typeof(ResourceKeyAttribute), false);

            if (attributes.Length > 0)
            {
                return ((ResourceKeyAttribute)attributes[0]).Key;
            }

            return null;
        }

        public static string GetResourceKeyFromType(Type type)
        {
            var attributes = type.GetCustomAttributes(typeof(ResourceKeyAttribute), false);

            if (attributes.Length > 0)
            {
                return ((ResourceKeyAttribute)attributes[0]).Key;
            }

            return null;
        }

        public static Dictionary<string, string> EnumToDic<TEnum>()
        {
            var dic = new Dictionary<string, string>();
            foreach (var item in Enum.GetValues(typeof(TEnum)))
            {
                var attrs = item.GetType().GetField(item.ToString()).GetCustomAttributes(typeof(ResourceKeyAttribute), true);
                // Members without the attribute map to their own name.
                string res = item.ToString();
                if (attrs != null && attrs.Length > 0)
                {
                    res = (attrs[0] as ResourceKeyAttribute).Key;
                }

                // Add throws ArgumentException if two enum members share an underlying value,
                // because both print the same name.
                dic.Add(item.ToString(), res);
            }
            return dic;
        }
    }
}
