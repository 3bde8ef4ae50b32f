// Stand-in for Csla's editable child list (Csla.BusinessListBase<T,C>): an observable list of child objects that
// keeps removed items for the save, tells its parent of changes to the list and to its items (ChildChanged),
// and takes part in n-level undo.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Csla.Core;

namespace Csla
{
    [Serializable]
    public abstract class BusinessListBase<T, C> : ObservableCollection<C>, IEditableCollection, IParent, INotifyChildChanged,
        ISavable, ISupportUndo, IDataPortalTarget, ICloneable
        where T : BusinessListBase<T, C>
        where C : IEditableBusinessObject
    {
        private readonly List<C> _deletedList = new List<C>();
        private readonly Stack<Tuple<List<C>, List<C>>> _stateStack = new Stack<Tuple<List<C>, List<C>>>();
        private bool _isChild;
        [NonSerialized] private IParent _parent;
        [NonSerialized] private bool _raiseListChangedEvents = true;
        [NonSerialized] private bool _restoring;
        [NonSerialized] private EventHandler<ChildChangedEventArgs> _childChanged;
        [NonSerialized] private EventHandler<SavedEventArgs> _saved;

        protected BusinessListBase()
        {
            Initialize();
        }

        protected virtual void Initialize() { }

        /// <summary>Items removed from the list that the next save deletes.</summary>
        protected List<C> DeletedList => _deletedList;

        #region Events

        /// <summary>When false, the list raises neither CollectionChanged nor ChildChanged.</summary>
        public bool RaiseListChangedEvents
        {
            get => _raiseListChangedEvents;
            set => _raiseListChangedEvents = value;
        }

        /// <summary>Turns RaiseListChangedEvents off until disposed.</summary>
        protected IDisposable SuppressListChangedEvents => new SuppressScope(this);

        private sealed class SuppressScope : IDisposable
        {
            private readonly BusinessListBase<T, C> _list;
            private readonly bool _old;

            public SuppressScope(BusinessListBase<T, C> list)
            {
                _list = list;
                _old = list.RaiseListChangedEvents;
                list.RaiseListChangedEvents = false;
            }

            public void Dispose() { _list.RaiseListChangedEvents = _old; }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!RaiseListChangedEvents)
                return;
            base.OnCollectionChanged(e);
            OnChildChanged(new ChildChangedEventArgs(this, null, e));
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (RaiseListChangedEvents)
                base.OnPropertyChanged(e);
        }

        public event EventHandler<ChildChangedEventArgs> ChildChanged
        {
            add { _childChanged += value; }
            remove { _childChanged -= value; }
        }

        protected virtual void OnChildChanged(ChildChangedEventArgs e)
        {
            if (RaiseListChangedEvents)
                _childChanged?.Invoke(this, e);
        }

        /// <summary>An item raised PropertyChanged; raises ChildChanged with it.</summary>
        protected virtual void Child_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnChildChanged(new ChildChangedEventArgs(sender, e));
        }

        private void Item_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            OnChildChanged(e);
        }

        private void Hook(C item)
        {
            if (item == null)
                return;
            item.SetParent(this);
            if (item is INotifyPropertyChanged npc)
                npc.PropertyChanged += Child_PropertyChanged;
            if (item is INotifyChildChanged ncc)
                ncc.ChildChanged += Item_ChildChanged;
        }

        private void Unhook(C item)
        {
            if (item == null)
                return;
            if (item is INotifyPropertyChanged npc)
                npc.PropertyChanged -= Child_PropertyChanged;
            if (item is INotifyChildChanged ncc)
                ncc.ChildChanged -= Item_ChildChanged;
        }

        [OnDeserialized]
        private void OnDeserializedHandler(StreamingContext context)
        {
            _raiseListChangedEvents = true;
            foreach (var item in Items)
                Hook(item);
            OnDeserialized();
        }

        protected virtual void OnDeserialized() { }

        #endregion

        #region Items

        protected override void InsertItem(int index, C item)
        {
            Hook(item);
            if (!_restoring)
            {
                item.EditLevelAdded = EditLevel;
                item.CopyState(EditLevel, false);
            }
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var item = Items[index];
            Unhook(item);
            base.RemoveItem(index);
            if (!_restoring)
                MoveToDeleted(item);
        }

        protected override void SetItem(int index, C item)
        {
            var old = Items[index];
            Unhook(old);
            Hook(item);
            item.EditLevelAdded = EditLevel;
            item.CopyState(EditLevel, false);
            base.SetItem(index, item);
            MoveToDeleted(old);
        }

        protected override void ClearItems()
        {
            var old = Items.ToList();
            foreach (var item in old)
                Unhook(item);
            base.ClearItems();
            foreach (var item in old)
                MoveToDeleted(item);
        }

        /// <summary>An item that was saved before is kept, marked deleted, for the next save.</summary>
        private void MoveToDeleted(C item)
        {
            if (item == null || item.IsNew)
                return;
            item.DeleteChild();
            if (!_deletedList.Contains(item))
                _deletedList.Add(item);
        }

        public void AddRange(IEnumerable<C> items)
        {
            foreach (var item in items)
                Add(item);
        }

        /// <summary>Creates a new child through the data portal and adds it.</summary>
        public C AddNew() => AddNewCore();

        protected virtual C AddNewCore()
        {
            var item = DataPortal.CreateChild<C>();
            Add(item);
            return item;
        }

        #endregion

        #region Parent

        public IParent Parent => _parent;

        protected virtual void SetParent(IParent parent) { _parent = parent; }

        void IEditableCollection.SetParent(IParent parent) { SetParent(parent); }

        IParent IParent.Parent => _parent;

        void IParent.ApplyEditChild(IEditableBusinessObject child) { }

        void IParent.RemoveChild(IEditableBusinessObject child) { Remove((C)child); }

        void IEditableCollection.RemoveChild(IEditableBusinessObject child) { Remove((C)child); }

        #endregion

        #region Status

        public bool IsChild => _isChild;

        protected void MarkAsChild() { _isChild = true; }

        public bool IsNew => false;

        public bool IsDeleted => false;

        public virtual bool IsDirty => _deletedList.Count > 0 || this.Any(i => i != null && i.IsDirty);

        public bool IsSelfDirty => IsDirty;

        public virtual bool IsValid => this.All(i => i == null || i.IsValid);

        public bool IsSelfValid => IsValid;

        public virtual bool IsSavable => IsDirty && IsValid && !IsBusy;

        public virtual bool IsBusy => false;

        #endregion

        #region Undo

        public int EditLevel => _stateStack.Count;

        int IUndoableObject.EditLevel => EditLevel;

        public void BeginEdit() => ((IUndoableObject)this).CopyState(EditLevel + 1, false);

        public void CancelEdit() => ((IUndoableObject)this).UndoChanges(EditLevel - 1, false);

        public void ApplyEdit() => ((IUndoableObject)this).AcceptChanges(EditLevel - 1, false);

        void IUndoableObject.CopyState(int parentEditLevel, bool parentBindingEdit)
        {
            while (EditLevel < parentEditLevel)
            {
                _stateStack.Push(Tuple.Create(Items.ToList(), _deletedList.ToList()));
                foreach (var item in Items.Concat(_deletedList).Where(i => i != null))
                    item.CopyState(EditLevel, parentBindingEdit);
            }
        }

        void IUndoableObject.UndoChanges(int parentEditLevel, bool parentBindingEdit)
        {
            if (EditLevel <= parentEditLevel)
                return;
            while (EditLevel > parentEditLevel)
            {
                // As Csla, the children added since the edit began are removed and the removed ones re-added through
                // RemoveItem and InsertItem, so that a subclass's overrides of them run.
                var state = _stateStack.Pop();
                _restoring = true;
                try
                {
                    for (var i = Count - 1; i >= 0; i--)
                        if (!state.Item1.Contains(Items[i]))
                            RemoveItem(i);
                    _deletedList.Clear();
                    for (var i = 0; i < state.Item1.Count; i++)
                    {
                        if (i < Count && ReferenceEquals(Items[i], state.Item1[i]))
                            continue;
                        if (Contains(state.Item1[i]))
                            RemoveItem(IndexOf(state.Item1[i]));
                        InsertItem(i, state.Item1[i]);
                    }
                }
                finally
                {
                    _restoring = false;
                }
                _deletedList.Clear();
                _deletedList.AddRange(state.Item2);
                foreach (var item in Items.Concat(_deletedList).Where(i => i != null))
                    item.UndoChanges(EditLevel, parentBindingEdit);
            }
            base.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            base.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        void IUndoableObject.AcceptChanges(int parentEditLevel, bool parentBindingEdit)
        {
            while (EditLevel > parentEditLevel)
            {
                _stateStack.Pop();
                foreach (var item in Items.Concat(_deletedList).Where(i => i != null))
                    item.AcceptChanges(EditLevel, parentBindingEdit);
                foreach (var item in Items.Where(i => i != null && i.EditLevelAdded > EditLevel))
                    item.EditLevelAdded = EditLevel;
            }
        }

        #endregion

        /// <summary>A deep copy of the list and its items (through serialization).</summary>
        public virtual T Clone() => (T)GetClone();

        object ICloneable.Clone() => GetClone();

        protected virtual object GetClone() => ObjectCloner.Clone(this);

        #region Save and data portal

        public virtual T Save()
        {
            if (IsChild)
                throw new InvalidOperationException("A child list is saved through its parent.");
            if (!IsValid)
                throw new Rules.ValidationException("Object is not valid and can not be saved.");
            var result = (T)DataPortal.Update(this);
            OnSaved(result, null, null);
            return result;
        }

        object ISavable.Save() => Save();

        public event EventHandler<SavedEventArgs> Saved
        {
            add { _saved += value; }
            remove { _saved -= value; }
        }

        protected virtual void OnSaved(T newObject, Exception e, object userState)
        {
            _saved?.Invoke(this, new SavedEventArgs(newObject, e, userState));
        }

        protected virtual void Child_Create() { }

        /// <summary>Saves the removed items, then every item, through their own Child_XYZ methods.</summary>
        protected virtual void Child_Update(params object[] parameters)
        {
            foreach (var item in _deletedList)
                DataPortal.UpdateChild(item, parameters);
            _deletedList.Clear();
            foreach (var item in Items)
                DataPortal.UpdateChild(item, parameters);
        }

        protected virtual void DataPortal_Update()
        {
            Child_Update();
        }

        protected virtual void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e) { }
        protected virtual void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs e) { }
        protected virtual void DataPortal_OnDataPortalException(DataPortalEventArgs e, Exception ex) { }
        protected virtual void Child_OnDataPortalInvoke(DataPortalEventArgs e) { }
        protected virtual void Child_OnDataPortalInvokeComplete(DataPortalEventArgs e) { }
        protected virtual void Child_OnDataPortalException(DataPortalEventArgs e, Exception ex) { }

        void IDataPortalTarget.MarkNew() { }
        void IDataPortalTarget.MarkOld() { }
        void IDataPortalTarget.MarkAsChild() => MarkAsChild();
        void IDataPortalTarget.OnInvoke(DataPortalEventArgs e, bool child) { if (child) Child_OnDataPortalInvoke(e); else DataPortal_OnDataPortalInvoke(e); }
        void IDataPortalTarget.OnInvokeComplete(DataPortalEventArgs e, bool child) { if (child) Child_OnDataPortalInvokeComplete(e); else DataPortal_OnDataPortalInvokeComplete(e); }
        void IDataPortalTarget.OnException(DataPortalEventArgs e, Exception ex, bool child) { if (child) Child_OnDataPortalException(e, ex); else DataPortal_OnDataPortalException(e, ex); }

        #endregion
    }
}
