/*
 * Tracks which owners reference which values. A three-level dictionary maps reference type to
 * referenced value to owner, and then to the property names through which that owner refers to the
 * value. AddReference and RemoveReference keep the levels in step and raise ReferenceChanged with
 * the value's new total after every real change. GetReferenceCount and GetReferences read the same
 * structure. GetReadable hands out one cached reader per reference type, built over this storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;

namespace FenviDor.ReferenceImp
{
    internal class ReferenceStorage
	{
		/// <summary>
		/// Example: adding ("Text", g, a, "Caption") and then ("Text", g, b, "Title") gives
		/// store["Text"][g] = { a: [Caption], b: [Title] }, so the count for g is 2.
		/// </summary>
		readonly Dictionary<string, Dictionary<object, Dictionary<object, IList<string>>>> store = new Dictionary<string, Dictionary<object, Dictionary<object, IList<string>>>>();

		public bool AddReference(string refType, object value, object owner, string property)
		{
			// A null value is ignored and returns false. A null refType or owner becomes a
			// dictionary key, so it throws ArgumentNullException.
			if (value == null)
			{
				return false;
			}

			Dictionary<object, Dictionary<object, IList<string>>> ownerStorage;
			if (!store.TryGetValue(refType, out ownerStorage))
			{
				ownerStorage = new Dictionary<object, Dictionary<object, IList<string>>>();
				store.Add(refType, ownerStorage);
			}

			Dictionary<object, IList<string>> propertyStorage;
			if (!ownerStorage.TryGetValue(value, out propertyStorage))
			{
				propertyStorage = new Dictionary<object, IList<string>>();
				ownerStorage.Add(value, propertyStorage);
			}

			IList<string> list;
			if (!propertyStorage.TryGetValue(owner, out list))
			{
				list = new List<string>();
				propertyStorage.Add(owner, list);
			}

			// The same owner and property added twice counts once; the repeat returns false and
			// raises no event.
			if (list.Contains(property))
			{
				return false;
			}

			list.Add(property);
			OnReferenceChanged(new ReferenceChangedEventArgs(refType, value, propertyStorage.Sum(x => x.Value.Count), NotifyCollectionChangedAction.Add, null, owner, property));
			return true;
		}

		public bool RemoveReference(string refType, object value, object owner, string property)
		{
			if (value == null)
			{
				return false;
			}

			Dictionary<object, Dictionary<object, IList<string>>> ownerStorage;
			if (!store.TryGetValue(refType, out ownerStorage))
			{
				return false;
			}

			Dictionary<object, IList<string>> propertyStorage;
			if (!ownerStorage.TryGetValue(value, out propertyStorage))
			{
				return false;
			}

			IList<string> list;
			if (!propertyStorage.TryGetValue(owner, out list))
			{
				return false;
			}

			bool succeed = list.Remove(property);

			// Empty levels are pruned so GetReferences lists only values that are still
			// referenced; the reference-type entry itself stays.
			if (list.Count == 0)
			{
				propertyStorage.Remove(owner);
			}

			if (propertyStorage.Count == 0)
			{
				ownerStorage.Remove(value);
			}

			if (succeed)
			{
				// The total is taken after pruning, so it reads 0 once the last reference to the
				// value is gone.
				OnReferenceChanged(new ReferenceChangedEventArgs(refType, value, propertyStorage.Sum(x => x.Value.Count), NotifyCollectionChangedAction.Remove, owner, null, property));
			}

			return succeed;
		}

		public int GetReferenceCount(string refType, object value)
		{
			Dictionary<object, Dictionary<object, IList<string>>> ownerStorage;
			if (!store.TryGetValue(refType, out ownerStorage))
			{
				return 0;
			}

			Dictionary<object, IList<string>> propertyStorage;
			if (!ownerStorage.TryGetValue(value, out propertyStorage))
			{
				return 0;
			}

			return propertyStorage.Sum(x => x.Value.Count);
		}

		/// <summary>
		/// Returns the stored dictionary itself, not a copy, so callers see later changes. Null
		/// means nothing of this type was ever added.
		/// </summary>
		public IDictionary<object, Dictionary<object, IList<string>>> GetReferences(string refType)
		{
			Dictionary<object, Dictionary<object, IList<string>>> ownerStorage;
			if (store.TryGetValue(refType, out ownerStorage))
			{
				return ownerStorage;
			}

			return null;
		}

		readonly Dictionary<string, FenviDor.Reference.IReferenceReadable> readables = new Dictionary<string, FenviDor.Reference.IReferenceReadable>();

		/// <summary>
		/// The references of one type as the reference list, the address browser and the search read them: one
		/// reader a type, following this storage (the Address type's is the IAddressReference).
		/// </summary>
		public FenviDor.Reference.IReferenceReadable GetReadable(string refType)
		{
			FenviDor.Reference.IReferenceReadable readable;
			if (!readables.TryGetValue(refType, out readable))
			{
				readable = refType == FenviDor.Hmi.Reference.ReferenceTypes.Address.TypeName
					? new AddressReference(this)
					: new ReferenceReadable<object>(this, refType);
				readables.Add(refType, readable);
			}
			return readable;
		}

		public event EventHandler<ReferenceChangedEventArgs> ReferenceChanged;

		protected void OnReferenceChanged(ReferenceChangedEventArgs e)
		{
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot leave a null to invoke.
			EventHandler<ReferenceChangedEventArgs> handler = ReferenceChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
	}
}
