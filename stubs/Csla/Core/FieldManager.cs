// Stand-in for Csla's per-object property storage (Csla.Core.FieldManager): the registry of the properties each
// type registers, and one FieldDataManager per business object that holds the values and their dirty state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Csla.Core.FieldManager
{
    /// <summary>The properties registered by each type, in order of registration.</summary>
    public static class PropertyInfoManager
    {
        private static readonly Dictionary<Type, List<IPropertyInfo>> Registered = new Dictionary<Type, List<IPropertyInfo>>();
        private static readonly object Lock = new object();

        internal static P Register<P>(Type owner, P info) where P : IPropertyInfo
        {
            lock (Lock)
            {
                if (!Registered.TryGetValue(owner, out var list))
                    Registered[owner] = list = new List<IPropertyInfo>();
                // A second registration of a name (e.g. by a derived class) shares the first one's field.
                if (list.All(p => p.Name != info.Name))
                    list.Add(info);
                return info;
            }
        }

        /// <summary>The properties of a type and of its base types (base types first).</summary>
        public static List<IPropertyInfo> GetRegisteredProperties(Type objectType)
        {
            var chain = new List<Type>();
            for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);
            // Static PropertyInfo fields are set by the type initializer; make sure it has run.
            foreach (var t in chain)
                if (!t.ContainsGenericParameters)
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            var result = new List<IPropertyInfo>();
            lock (Lock)
            {
                foreach (var t in chain)
                    if (Registered.TryGetValue(t, out var list))
                        result.AddRange(list.Where(p => result.All(r => r.Name != p.Name)));
            }
            for (var i = 0; i < result.Count; i++)
                result[i].Index = i;
            return result;
        }
    }

    /// <summary>The value of one property of one object.</summary>
    public interface IFieldData
    {
        string Name { get; }
        object Value { get; set; }
        bool IsDirty { get; }
        bool IsValid { get; }
        void MarkClean();
    }

    [Serializable]
    public class FieldData<T> : IFieldData
    {
        public FieldData(string name) { Name = name; }

        public string Name { get; }

        public T Value { get; set; }

        object IFieldData.Value
        {
            get => Value;
            set => Value = value == null ? default(T) : (T)value;
        }

        internal bool SelfDirty { get; set; }

        /// <summary>Dirty when set since the last MarkClean, or when the child it holds is dirty.</summary>
        public bool IsDirty => SelfDirty || (Value is ITrackStatus ts && ts.IsDirty);

        public bool IsValid => !(Value is ITrackStatus ts) || ts.IsValid;

        public void MarkClean() { SelfDirty = false; }
    }

    /// <summary>The fields of one business object. A field exists once it has been loaded or set.</summary>
    [Serializable]
    public class FieldDataManager
    {
        private readonly Type _ownerType;
        // A list, not a dictionary: a dictionary is only filled after the owner's [OnDeserialized] callback,
        // which needs the fields to hook its children again.
        private readonly List<IFieldData> _list = new List<IFieldData>();
        [NonSerialized] private Dictionary<string, IFieldData> _index;
        [NonSerialized] private List<IPropertyInfo> _properties;

        private Dictionary<string, IFieldData> _fields
        {
            get
            {
                if (_index == null || _index.Count != _list.Count)
                    _index = _list.ToDictionary(f => f.Name);
                return _index;
            }
        }

        public FieldDataManager(Type ownerType) { _ownerType = ownerType; }

        public List<IPropertyInfo> GetRegisteredProperties()
        {
            return new List<IPropertyInfo>(Properties);
        }

        internal List<IPropertyInfo> Properties => _properties ?? (_properties = PropertyInfoManager.GetRegisteredProperties(_ownerType));

        public bool FieldExists(IPropertyInfo property) => _fields.ContainsKey(property.Name);

        public IFieldData GetFieldData(IPropertyInfo property)
        {
            _fields.TryGetValue(property.Name, out var data);
            return data;
        }

        internal FieldData<T> GetOrCreate<T>(PropertyInfo<T> property)
        {
            if (_fields.TryGetValue(property.Name, out var data) && data is FieldData<T> typed)
                return typed;
            var created = new FieldData<T>(property.Name) { Value = data != null ? (T)data.Value : property.DefaultValue };
            if (data != null)
                _list.Remove(data);
            _list.Add(created);
            _index = null;
            return created;
        }

        internal void SetRaw(IPropertyInfo property, object value, bool dirty)
        {
            if (!_fields.TryGetValue(property.Name, out var data))
            {
                var type = typeof(FieldData<>).MakeGenericType(property.Type);
                data = (IFieldData)Activator.CreateInstance(type, property.Name);
                _list.Add(data);
                _index = null;
            }
            data.Value = value;
            SetSelfDirty(data, dirty);
        }

        internal static void SetSelfDirty(IFieldData data, bool dirty)
        {
            data.GetType().GetProperty("SelfDirty", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(data, dirty);
        }

        internal static bool GetSelfDirty(IFieldData data)
        {
            return (bool)data.GetType().GetProperty("SelfDirty", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(data);
        }

        internal void Remove(string name)
        {
            _list.RemoveAll(f => f.Name == name);
            _index = null;
        }

        internal IEnumerable<IFieldData> Fields => _list;

        /// <summary>The values that are business objects or lists of them.</summary>
        public List<object> GetChildren()
        {
            return _list.Select(f => f.Value).Where(v => v is IEditableBusinessObject || v is IEditableCollection).ToList();
        }

        public bool IsDirty() => _list.Any(f => f.IsDirty);

        public bool IsValid() => _list.All(f => f.IsValid);

        public void MarkClean()
        {
            foreach (var f in _list)
                f.MarkClean();
        }
    }
}
