// Stand-in for Csla's property metadata: PropertyInfo<T>, IPropertyInfo and RelationshipTypes, as the models
// register and pass them (RegisterProperty, GetProperty/SetProperty, rules' primary and affected properties).
using System;

namespace Csla
{
    /// <summary>How a registered property relates to the object that owns it.</summary>
    [Flags]
    public enum RelationshipTypes
    {
        None = 0,
        Child = 1,
        LazyLoad = 2,
        LazyChild = Child | LazyLoad,
        PrivateField = 4,
        // Read by 018's StaticTextInfo: a child object that the owner holds in place.
        EmbeddedContainer = 8,
        // Named by 017's WordSwitchActionInfo for its child properties: the same as Child.
        IsChild = Child
    }

    /// <summary>Metadata of one registered property; one static instance per property of a type.</summary>
    public class PropertyInfo<T> : Core.IPropertyInfo, IComparable
    {
        private readonly T _defaultValue;
        private readonly bool _hasDefault;

        public PropertyInfo(string name) : this(name, null) { }

        public PropertyInfo(string name, string friendlyName) : this(name, friendlyName, RelationshipTypes.None) { }

        public PropertyInfo(string name, string friendlyName, RelationshipTypes relationship)
        {
            Name = name;
            FriendlyNameValue = friendlyName;
            RelationshipType = relationship;
        }

        public PropertyInfo(string name, string friendlyName, T defaultValue)
            : this(name, friendlyName, defaultValue, RelationshipTypes.None) { }

        public PropertyInfo(string name, string friendlyName, T defaultValue, RelationshipTypes relationship)
            : this(name, friendlyName, relationship)
        {
            _defaultValue = defaultValue;
            _hasDefault = true;
        }

        public string Name { get; }

        private string FriendlyNameValue { get; }

        public virtual string FriendlyName => string.IsNullOrEmpty(FriendlyNameValue) ? Name : FriendlyNameValue;

        public Type Type => typeof(T);

        /// <summary>The value a field starts with: the registered default, else "" for strings, else default(T).</summary>
        public virtual T DefaultValue
        {
            get
            {
                if (_hasDefault || typeof(T) != typeof(string))
                    return _defaultValue;
                return (T)(object)string.Empty;
            }
        }

        object Core.IPropertyInfo.DefaultValue => DefaultValue;

        public RelationshipTypes RelationshipType { get; }

        public int Index { get; set; } = -1;

        public int CompareTo(object obj) => string.CompareOrdinal(Name, (obj as Core.IPropertyInfo)?.Name);

        public override string ToString() => Name;
    }
}

namespace Csla.Core
{
    /// <summary>Untyped view of a registered property.</summary>
    public interface IPropertyInfo
    {
        string Name { get; }
        string FriendlyName { get; }
        Type Type { get; }
        object DefaultValue { get; }
        RelationshipTypes RelationshipType { get; }
        int Index { get; set; }
    }
}
