/*
 * Carries one reference change: the reference type, the referenced value, the count left
 * afterwards, whether an owner was added or removed, and which owner and property name were
 * involved.
 */
using System;
using System.Collections.Specialized;

namespace FenviDor.ReferenceImp
{
	public class ReferenceChangedEventArgs : EventArgs
	{
		public ReferenceChangedEventArgs(string referenceType, object value, int referenceCount
			, NotifyCollectionChangedAction action, object oldReference, object newReference, string property)
		{
			Action = action;
			OldReference = oldReference;
			NewReference = newReference;
			PropertyName = property;
			ReferenceType = referenceType;
			ReferencedValue = value;
			ReferenceCount = referenceCount;
		}

		public string ReferenceType { get; private set; }

		public object ReferencedValue { get; set; }

		/// <summary>
		/// 参照の数
		/// </summary>
		public int ReferenceCount { get; private set; }

		public NotifyCollectionChangedAction Action { get; private set; }

		/// <summary>
		/// On Add the owner arrives as the new reference with the old reference null; on Remove it
		/// is the other way round.
		/// </summary>
		public object NewReference { get; private set; }

		public string PropertyName { get; set; }

		public object OldReference { get; private set; }
	}
}
