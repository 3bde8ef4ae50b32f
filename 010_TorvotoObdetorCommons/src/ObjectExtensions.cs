namespace Torvoto.Obdetor.Commons
{
    using System;

    public static class ObjectExtensions
    {
        /// <summary>The text of <paramref name="value"/>, or null for null.</summary>
        public static string ToStringOrDefault(object value)
        {
            return value == null ? null : value.ToString();
        }

        /// <summary><paramref name="selector"/> of <paramref name="value"/>, or the default of the result for null.</summary>
        public static TResult NullSafely<T, TResult>(this T value, Func<T, TResult> selector) where T : class
        {
            return value == null ? default(TResult) : selector(value);
        }

        /// <summary>The default value of <paramref name="type"/>: null for a reference type, zero for a value type.</summary>
        public static object DefaultValue(this Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
