using FenviDor.Model;
using System.Collections.Generic;
using Csla.Core;
using Reversible;
using Reversible.Extensions;

namespace FenviDor.UndoRedo
{
    /// <summary>
    /// Represents an edit of a INotifyCollectionChanged object.
    /// </summary>
    public class ModelListEdit<T,C> : Edit where T: ModelListBase<T,C> where C :IEditableBusinessObject
    {
        #region Fields

        private readonly ModelListBase<T,C> list;
        private ListEditAction action;
        private int oldIndex;
        private int index;
        private C item;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelListEdit{T,C}"/> class.
        /// </summary>
        /// <param name="action">The collection edit action.</param>
        /// <param name="list">The collection.</param>
        /// <param name="item">The item.</param>
        /// <param name="index">The index.</param>
        /// <param name="oldIndex">The old index.</param>
        public ModelListEdit(ListEditAction action, ModelListBase<T,C> list, C item, int index, int oldIndex = -1)
        {
            this.action = action;
            this.list = list;
            this.item = item;
            this.index = index;
            // oldIndex defaults to -1 and is read only for Moving.
            this.oldIndex = oldIndex;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Reverses the edit.
        /// </summary>
        /// <returns>The reverse of the edit.</returns>
        public override Edit Reverse()
        {
            // Each case undoes the recorded action and, where needed, rewrites action so the next
            // call redoes it. Calls therefore alternate between undo and redo.
            switch (action)
            {
                case ListEditAction.Removing: // Set
                    {
                        // Removing swaps the stored item with the one at index, so two calls leave
                        // both back in place.
                        var oldItem = list[index];
                        list.BaseSetItem(index, item);
                        item = oldItem;
                    }
                    break;

                case ListEditAction.Adding: // Remove
                    // When index no longer exists the removal is skipped, but action still flips
                    // to Inserting.
                    if (index < list.Count)
                    {
                        list.BaseRemoveItem(index);
                    }
                    action = ListEditAction.Inserting;
                    break;

                case ListEditAction.Inserting: // Add
                    list.BaseInsertItem(index, item);
                    action = ListEditAction.Adding;
                    break;

                case ListEditAction.Moving:
                    // The indices are swapped so each call moves the item in the opposite
                    // direction to the last. For example, index 5 and oldIndex 2 become index 2
                    // and oldIndex 5.
                    list.BaseMoveItem(index, oldIndex);
                    var tmp = index;
                    index = oldIndex;
                    oldIndex = tmp;
                    break;
            }

            return this;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("ModelListEdit{{Action:{0};OldIndex:{1};Index:{2}}}", action, oldIndex, index);
        }

        #endregion Public Methods
    }

    /// <summary>
    /// The same toggling scheme for a contiguous run of items starting at startIndex. There is no
    /// Moving case, so reversing a Moving range changes nothing.
    /// </summary>
    public class ModelListRangeEdit<T, C> : Edit where T : ModelListBase<T, C> where C : IEditableBusinessObject
    {
        #region Fields

        private readonly ModelListBase<T, C> list;
        private ListEditAction action;
        private readonly IList<C> items;
        private readonly int startIndex;
        private readonly string stackTrace;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelListRangeEdit{T,C}"/> class.
        /// </summary>
        /// <param name="action">The collection edit action.</param>
        /// <param name="list">The collection.</param>
        /// <param name="items">Items</param>
        /// <param name="startIndex">StartIndex</param>
        public ModelListRangeEdit(ListEditAction action, ModelListBase<T, C> list, IList<C> items, int startIndex)
        {
            this.action = action;
            this.list = list;
            this.items = items;
            this.startIndex = startIndex;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Reverses the edit.
        /// </summary>
        /// <returns>The reverse of the edit.</returns>
        public override Edit Reverse()
        {
            switch (action)
            {
                case ListEditAction.Removing: // Set
                    // Swaps each stored item with the list item at startIndex + i. items must
                    // therefore be writable and no longer than the list from startIndex on.
                    for (int i = 0; i < items.Count; i++)
                    {
                        var item = items[i];
                        items[i] = list[i + startIndex];
                        list.BaseSetItem(i + startIndex, item);
                    }

                    break;

                case ListEditAction.Adding: // Remove
                    for (int i = 0; i < items.Count; i++)
                    {
                        // Removing at the same position repeatedly shifts the next item down into
                        // it. With startIndex 2 and 3 items, the items at 2, 3 and 4 are removed.
                        list.BaseRemoveItem(startIndex);
                    }
                    action = ListEditAction.Inserting;
                    break;

                case ListEditAction.Inserting: // Add
                    // Inserting back to front at a fixed position restores the original order. A,
                    // B, C at 2 go in as C, then B before it, then A, giving A, B, C at 2 to 4.
                    for (int i = items.Count - 1; i >= 0; i--)
                    {
                        list.BaseInsertItem(startIndex, items[i]);
                    }
                    action = ListEditAction.Adding;
                    break;
            }

            return this;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("ModelListRangeEdit{{Action:{0};StartIndex:{1}}}", action, startIndex);
        }

        #endregion Public Methods
    }
}
