using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using FenviDor.Models.HMI;
using FenviDor.Reference;

namespace FenviDor.ReferenceImp
{
    /// <summary>
    /// The values of one reference type that a project's ReferenceStorage holds, as the reference list, the address
    /// browser and the search read them: the keys are the referenced values, each with the owners and properties that
    /// reference it. It follows the storage's changes.
    /// </summary>
    public class ReferenceReadable<T> : IReferenceReadable<T>
    {
        private readonly ObservableCollection<T> _keys = new ObservableCollection<T>();
        private readonly Dictionary<object, ObservableCollection<ReferenceInfo>> _references = new Dictionary<object, ObservableCollection<ReferenceInfo>>();
        private readonly Dictionary<object, ReadOnlyObservableCollection<ReferenceInfo>> _readOnlyReferences = new Dictionary<object, ReadOnlyObservableCollection<ReferenceInfo>>();

        internal ReferenceReadable(ReferenceStorage storage, string referenceType)
        {
            ReferenceType = referenceType;
            Keys = new ReadOnlyObservableCollection<T>(_keys);
            var stored = storage.GetReferences(referenceType);
            if (stored != null)
            {
                foreach (var value in stored)
                {
                    foreach (var owner in value.Value)
                    {
                        foreach (var property in owner.Value)
                        {
                            Add(value.Key, owner.Key, property);
                        }
                    }
                }
            }
            storage.ReferenceChanged += OnReferenceChanged;
        }

        public string ReferenceType { get; private set; }

        public bool ShouldValidateOnProjectLoading
        {
            get { return false; }
        }

        public ReadOnlyObservableCollection<T> Keys { get; private set; }

        IEnumerable IReferenceReadable.Keys
        {
            get { return Keys; }
        }

        /// <summary>
        /// The owners and properties that reference the key; an empty list for a key that nothing references.
        /// </summary>
        public ReadOnlyObservableCollection<ReferenceInfo> GetReferences(object key)
        {
            List(key);
            return _readOnlyReferences[key];
        }

        public ReadOnlyObservableCollection<ReferenceInfo> GetReferences(T key)
        {
            return GetReferences((object)key);
        }

        private ObservableCollection<ReferenceInfo> List(object key)
        {
            ObservableCollection<ReferenceInfo> list;
            if (!_references.TryGetValue(key, out list))
            {
                list = new ObservableCollection<ReferenceInfo>();
                _references.Add(key, list);
                _readOnlyReferences.Add(key, new ReadOnlyObservableCollection<ReferenceInfo>(list));
            }
            return list;
        }

        private void OnReferenceChanged(object sender, ReferenceChangedEventArgs e)
        {
            if (e.ReferenceType != ReferenceType || !(e.ReferencedValue is T))
            {
                return;
            }
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                Add(e.ReferencedValue, e.NewReference, e.PropertyName);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var list = List(e.ReferencedValue);
                var reference = list.FirstOrDefault(r => ReferenceEquals(r.Reference, e.OldReference) && r.PropertyName == e.PropertyName);
                list.Remove(reference);
                if (e.ReferenceCount == 0)
                {
                    _keys.Remove((T)e.ReferencedValue);
                }
            }
        }

        private void Add(object value, object owner, string property)
        {
            if (!(value is T))
            {
                return;
            }
            var list = List(value);
            if (list.Count == 0)
            {
                _keys.Add((T)value);
            }
            list.Add(new ReferenceInfo(owner, property));
        }
    }

    /// <summary>
    /// The addresses a project references (reference type Address).
    /// </summary>
    public class AddressReference : ReferenceReadable<AddressInfo>, IAddressReference
    {
        internal AddressReference(ReferenceStorage storage)
            : base(storage, FenviDor.Hmi.Reference.ReferenceTypes.Address.TypeName)
        {
        }

        public event PropertyChangedEventHandler KeyPropertyChanged;
    }
}
