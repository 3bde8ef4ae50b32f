/*
 * Models a keyed list of localized values: each item pairs an integer Key with a Value of type T,
 * and the collection adds, inserts, looks up, merges and removes items by key. Items the
 * collection builds itself come from DataPortal.CreateChild, so the CSLA child-creation path runs
 * for them, and that path gives a business-object Value its own new child. The collection also
 * implements the list interfaces over ILocalizedItem, copying foreign item types into its own item
 * type when they are added.
 */
using Csla;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Model
{
    /// <summary>
    /// 本地化对象项。
    /// </summary>
    [Serializable]
    public abstract class LocalizedItem<P, T> : XmlModelBase<P>, ILocalizedItem<P, T> where P : LocalizedItem<P, T>
    {
        /// <summary>
        /// 定义对象属性Key。
        /// </summary>
        public static readonly PropertyInfo<int> KeyProperty = RegisterProperty<int>(c => c.Key);

        /// <summary>
        /// 定义对象属性Value。
        /// </summary>
        public static readonly PropertyInfo<T> ValueProperty = RegisterProperty<T>(c => c.Value, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置对象属性KeyProperty。
        /// </summary>
        public int Key
        {
            get { return GetProperty(KeyProperty); }
            set { SetProperty(KeyProperty, value); }
        }

        /// <summary>
        /// 获取或设置对象属性ValueProperty。
        /// </summary>
        public T Value
        {
            get { return GetProperty(ValueProperty); }
            set { SetProperty(ValueProperty, value); }
        }

        /// <summary>
        /// Evaluated once per closed generic type, so Child_Create needs no reflection per item;
        /// true when T implements IBusinessObject, such as a nested model, and false for plain
        /// values such as string.
        /// </summary>
        private static readonly bool TIsBusinessObject = typeof(Csla.Core.IBusinessObject).IsAssignableFrom(typeof(T));

        /// <summary>
        /// When T is a business object, Value starts as a new child object instead of the default;
        /// BypassPropertyChecks keeps this first assignment out of authorization and rule checks,
        /// and the base creation runs afterwards.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                if (TIsBusinessObject)
                    Value = DataPortal.CreateChild<T>();
            }
            base.Child_Create();
        }
    }

    /// <summary>
    /// 本地化对象集合。
    /// </summary>
    /// <typeparam name="T">XmlModelList派生类</typeparam>
    /// <typeparam name="C">LocalizedItem派生类</typeparam>
    /// <typeparam name="E">LocalizedItem.Value的类型</typeparam>
    [Serializable()]
    public abstract class LocalizedItemCollection<T, C, E> : XmlModelList<T, C>, ILocalizedList<C, E>
        where T : XmlModelList<T, C>
        where C : LocalizedItem<C, E>, Csla.Core.IEditableBusinessObject
    {
        #region ILocalizedList Members

        /// <summary>
        /// The explicit interface members forward to the public typed ones, so callers through
        /// ILocalizedList get the same behavior.
        /// </summary>
        ILocalizedItem<C, E> ILocalizedList<C, E>.Add(int key, E value)
        {
            return Add(key, value);
        }

        /// <summary>
        /// Key and Value are set before the item joins the list; an existing item with the same key
        /// stays, so duplicate keys are possible.
        /// </summary>
        public virtual C Add(int key, E value)
        {
            var item = DataPortal.CreateChild<C>();
            item.Key = key;
            item.Value = value;
            this.Add(item);
            return item;
        }

        /// <summary>
        /// Same as Add but places the item at index; range checking is done by the list's own
        /// Insert.
        /// </summary>
        public ILocalizedItem<C, E> Insert(int index, int key, E value)
        {
            var item = DataPortal.CreateChild<C>();
            item.Key = key;
            item.Value = value;
            this.Insert(index, item);
            return item;
        }

        ILocalizedItem<C, E> ILocalizedList<C, E>.Remove(int key)
        {
            return Remove(key);
        }

        /// <summary>
        /// Removes only the first item whose Key matches and returns it, or returns null when no
        /// item has that key; later items with that key stay.
        /// </summary>
        public virtual C Remove(int key)
        {
            var item = this.FirstOrDefault<C>(x => x.Key == key);
            if (item != null) this.Remove(item);
            return item;
        }

        ILocalizedItem<C, E> ILocalizedList<C, E>.GetItemByKey(int key)
        {
            return GetItemByKey(key);
        }

        /// <summary>
        /// A lookup with a side effect: a missing key creates, appends and returns a new item whose
        /// Value is whatever Child_Create produced, so the list grows when an absent key is read;
        /// ContainsKey tests without adding.
        /// </summary>
        public virtual C GetItemByKey(int key)
        {
            var item = this.FirstOrDefault<C>(x => x.Key == key);
            if (item == null)
            {
                item = DataPortal.CreateChild<C>();
                item.Key = key;
                this.Add(item);
            }
            return item;
        }

        public virtual bool ContainsKey(int key)
        {
            return this.Any<C>(x => x.Key == key);
        }

        /// <summary>
        /// Existing keys get the source value, absent keys are appended through GetItemByKey, and
        /// keys not in the source are kept; merging {1:"a"} into {1:"x", 2:"y"} gives {1:"a",
        /// 2:"y"}.
        /// </summary>
        public virtual void MergeFrom(IEnumerable<ILocalizedItem<C, E>> src)
        {
            foreach (var item in src)
                GetItemByKey(item.Key).Value = item.Value;
        }

        #endregion ILocalizedList Members

        #region IList<ILocalizedItem<C, E>> Members

        IEnumerator<ILocalizedItem<C, E>> System.Collections.Generic.IEnumerable<ILocalizedItem<C, E>>.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// An item that is already a C is added as it is; any other ILocalizedItem is copied into a
        /// new C with the same Key and Value.
        /// </summary>
        void System.Collections.Generic.ICollection<ILocalizedItem<C, E>>.Add(ILocalizedItem<C, E> item)
        {
            var lItem = item as C;
            if (lItem != null)
                Add(lItem);
            else
            {
                lItem = DataPortal.CreateChild<C>();
                lItem.Key = item.Key;
                lItem.Value = item.Value;
                Add(lItem);
            }
        }

        /// <summary>
        /// Only C instances can match; an item of another implementation is reported as not
        /// contained.
        /// </summary>
        bool System.Collections.Generic.ICollection<ILocalizedItem<C, E>>.Contains(ILocalizedItem<C, E> item)
        {
            var lItem = item as C;
            return lItem != null && Contains(lItem);
        }

        void System.Collections.Generic.ICollection<ILocalizedItem<C, E>>.CopyTo(ILocalizedItem<C, E>[] array, int arrayIndex)
        {
            CopyTo(array as C[], arrayIndex);
        }

        /// <summary>
        /// Removal goes by key, not by reference, so any item with a matching Key removes the first
        /// list entry with that key.
        /// </summary>
        bool System.Collections.Generic.ICollection<ILocalizedItem<C, E>>.Remove(ILocalizedItem<C, E> item)
        {
            return Remove(item.Key) != null;
        }

        bool System.Collections.Generic.ICollection<ILocalizedItem<C, E>>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Items that are not of type C give -1.
        /// </summary>
        int System.Collections.Generic.IList<ILocalizedItem<C, E>>.IndexOf(ILocalizedItem<C, E> item)
        {
            var lItem = item as C;
            return lItem != null ? IndexOf(lItem) : -1;
        }

        /// <summary>
        /// This casts directly, so an item of another implementation throws InvalidCastException
        /// instead of being copied as in Add.
        /// </summary>
        void System.Collections.Generic.IList<ILocalizedItem<C, E>>.Insert(int index, ILocalizedItem<C, E> item)
        {
            Insert(index, (C)item);
        }

        ILocalizedItem<C, E> System.Collections.Generic.IList<ILocalizedItem<C, E>>.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (C)value; }
        }

        #endregion IList<ILocalizedItem<C, E>> Members
    }
}
