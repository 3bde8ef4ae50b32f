// Stand-in for Csla.Reflection: MethodCaller reads and writes a public property of an object by its name;
// CallMethodException tells which data portal method failed.
using System;
using System.Reflection;

namespace Csla.Reflection
{
    public static class MethodCaller
    {
        public static object CallPropertyGetter(object obj, string property)
        {
            return Property(obj, property).GetValue(obj, null);
        }

        public static void CallPropertySetter(object obj, string property, object value)
        {
            var info = Property(obj, property);
            var type = Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType;
            if (value != null && !info.PropertyType.IsInstanceOfType(value))
                value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
            info.SetValue(obj, value, null);
        }

        private static PropertyInfo Property(object obj, string name)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            return obj.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                   ?? throw new MissingMemberException(obj.GetType().FullName, name);
        }
    }

    /// <summary>A method called by reflection threw; InnerException is the TargetInvocationException.</summary>
    public class CallMethodException : Exception
    {
        public CallMethodException(string message, Exception inner) : base(message, inner) { }
    }
}
