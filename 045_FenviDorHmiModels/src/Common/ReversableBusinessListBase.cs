/*
 * Base for CSLA child lists whose inserts, replacements and removals can be undone. While a
 * Transaction is current, each change records a ReversableBusinessListEdit with the affected item
 * and index before the base list changes. Undoing calls InsertBaseItem, SetBaseItem and
 * RemoveBaseItem, which go straight to the base and record nothing. Recording can also be switched
 * off through a ref-counted SuppressSyncDataObject.
 */
using System;
using Csla;
using Csla.Core;
using Reversible;
using Reversible.Extensions;

namespace FenviDor.Hmi.Models.Common
{
    [Serializable]
    public abstract class ReversableBusinessListBase<T, TItem> : BusinessListBase<T, TItem> where T : ReversableBusinessListBase<T, TItem> where TItem : IEditableBusinessObject
    {
        [NotUndoable, NonSerialized] private bool _suppressReverse;

        [NotUndoable, NonSerialized] private SuppressSyncDataObject _suppressReverseObject;

        /// <summary>
        /// Each read calls GetManager and adds a reference, so every read must be disposed,
        /// typically in a using block. Recording stays off until all such references are released.
        /// </summary>
        protected SuppressSyncDataObject SuppressReverse
        {
            get { return SuppressSyncDataObject.GetManager(this); }
        }

        protected ReversableBusinessListBase()
        {
            MarkAsChild();
        }

        protected override void InsertItem(int index, TItem item)
        {
            var transaction = Transaction.Current;
            if (transaction == null || _suppressReverse)
            {
                base.InsertItem(index, item);
                return;
            }

            var edit = new ReversableBusinessListEdit<T, TItem>(ListEditAction.Insert, this, item, index);
            transaction.AddEdit(edit);

            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, TItem item)
        {
            var transaction = Transaction.Current;
            if (transaction == null || _suppressReverse)
            {
                base.SetItem(index, item);
                return;
            }

            if (index < Items.Count)
            {
                var oldItem = Items[index];
                // An update stores the item being replaced, so reversing can put it back; the edit
                // then keeps the replacing item for a redo.
                transaction.AddEdit(new ReversableBusinessListEdit<T, TItem>(ListEditAction.Update, this, oldItem, index));
                base.SetItem(index, item);
            }
        }

        protected override void RemoveItem(int index)
        {
            var transaction = Transaction.Current;
            if (transaction == null || _suppressReverse)
            {
                base.RemoveItem(index);
                return;
            }

            if (index < Items.Count)
            {
                var oldItem = Items[index];
                // The removed item and its index are kept so that reversing can insert it back at
                // the same place.
                transaction.AddEdit(new ReversableBusinessListEdit<T, TItem>(ListEditAction.Remove, this, oldItem, index));
                base.RemoveItem(index);
            }
        }

        /// <summary>
        /// ReversableBusinessListEdit calls these three when reversing, so undoing does not record
        /// new edits.
        /// </summary>
        public void SetBaseItem(int index, TItem item)
        {
            base.SetItem(index, item);
        }

        public void RemoveBaseItem(int index)
        {
            base.RemoveItem(index);
        }

        public void InsertBaseItem(int index, TItem item)
        {
            base.InsertItem(index, item);
        }

        #region ReverseLock

        /// <summary>
        /// Shares one guard per list. The first GetManager creates it and sets _suppressReverse,
        /// each GetManager adds a reference, and each Dispose removes one. When the count reaches
        /// zero, the flag is cleared and the list forgets the guard. Example: two nested using
        /// blocks give a count of 2; leaving the inner one leaves 1 and recording stays off;
        /// leaving the outer one gives 0 and recording resumes.
        /// </summary>
        protected class SuppressSyncDataObject : IDisposable
        {
            /// <summary>
            /// One lock for all lists of this closed type guards both creation and counting.
            /// </summary>
            private static readonly object Lock = new object();

            private ReversableBusinessListBase<T, TItem> _businessObject;

            private SuppressSyncDataObject(ReversableBusinessListBase<T, TItem> businessObject)
            {
                _businessObject = businessObject;
                _businessObject._suppressReverse = true;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            //非密封类
            private void Dispose(bool dispose)
            {
                DeRef();
            }

            public static SuppressSyncDataObject GetManager(ReversableBusinessListBase<T, TItem> businessObject)
            {
                lock (Lock)
                {
                    if (businessObject._suppressReverseObject == null)
                    {
                        businessObject._suppressReverseObject = new SuppressSyncDataObject(businessObject);
                    }
                    businessObject._suppressReverseObject.AddRef();
                }
                return businessObject._suppressReverseObject;
            }

            public int RefCount { get; private set; }

            private void AddRef()
            {
                RefCount++;
            }

            private void DeRef()
            {
                lock (Lock)
                {
                    RefCount--;
                    if (RefCount == 0)
                    {
                        _businessObject._suppressReverse = false;
                        _businessObject._suppressReverseObject = null;
                        _businessObject = null;
                    }
                }
            }
        }

        #endregion
    }
}
