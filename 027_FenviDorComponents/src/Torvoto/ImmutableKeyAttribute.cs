namespace Torvoto
{
    using System;

    /// <summary>
    ///     A stable name of a class (e.g. the view a view model stands for), kept when the class is renamed, so that
    ///     settings stored under it (window sizes and places) still find it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ImmutableKeyAttribute : Attribute
    {
        public ImmutableKeyAttribute(string key)
        {
            ArgumentCheck.IsNotEmpty(key, "key");

            this.Key = key;
        }

        public string Key { get; private set; }

        /// <summary>The key of the class of <paramref name="value"/>; the class name where it has none.</summary>
        public static string GetKeyFromObject(object value)
        {
            ArgumentCheck.IsNotNull(value, "value");

            Type type = value.GetType();
            var attribute = (ImmutableKeyAttribute)GetCustomAttribute(type, typeof(ImmutableKeyAttribute), false);
            return attribute != null ? attribute.Key : type.Name;
        }
    }
}
