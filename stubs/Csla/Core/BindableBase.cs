// Stand-in for Csla's change-notification and undo bases (Csla.Core.BindableBase, Csla.Core.UndoableBase):
// PropertyChanged/PropertyChanging for the models, and the stack of saved states behind n-level undo.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Csla.Core
{
    /// <summary>Raises PropertyChanging and PropertyChanged.</summary>
    [Serializable]
    public abstract class BindableBase : INotifyPropertyChanged, INotifyPropertyChanging
    {
        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;
        [NonSerialized] private PropertyChangingEventHandler _propertyChanging;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(IPropertyInfo propertyInfo)
        {
            OnPropertyChanged(propertyInfo.Name);
        }

        /// <summary>Tells that any property may have changed (an empty property name).</summary>
        protected virtual void OnUnknownPropertyChanged()
        {
            OnPropertyChanged(string.Empty);
        }

        protected virtual void OnPropertyChanging(string propertyName)
        {
            _propertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanging(IPropertyInfo propertyInfo)
        {
            OnPropertyChanging(propertyInfo.Name);
        }
    }

    /// <summary>
    /// N-level undo: each CopyState pushes a snapshot of the object's state, UndoChanges pops and restores it,
    /// AcceptChanges pops and drops it. Fields marked [NotUndoable] or [NonSerialized] are left alone.
    /// </summary>
    [Serializable]
    public abstract class UndoableBase : BindableBase, IUndoableObject
    {
        [NotUndoable] private Stack<Dictionary<string, object>> _stateStack = new Stack<Dictionary<string, object>>();

        [NotUndoable] [NonSerialized] private bool _bindingEdit;

        protected bool BindingEdit
        {
            get => _bindingEdit;
            set => _bindingEdit = value;
        }

        public int EditLevel => _stateStack.Count;

        int IUndoableObject.EditLevel => EditLevel;

        void IUndoableObject.CopyState(int parentEditLevel, bool parentBindingEdit)
        {
            while (EditLevel < parentEditLevel)
                CopyState();
        }

        void IUndoableObject.UndoChanges(int parentEditLevel, bool parentBindingEdit)
        {
            if (EditLevel <= parentEditLevel)
                return;
            UndoingChanges();
            while (EditLevel > parentEditLevel)
                UndoChanges();
            UndoChangesComplete();
        }

        void IUndoableObject.AcceptChanges(int parentEditLevel, bool parentBindingEdit)
        {
            while (EditLevel > parentEditLevel)
                AcceptChanges();
        }

        protected internal void CopyState()
        {
            CopyingState();
            var state = new Dictionary<string, object>();
            foreach (var f in UndoableFields(GetType()))
                state[f.DeclaringType.FullName + "!" + f.Name] = f.GetValue(this);
            CopyStateCore(state);
            _stateStack.Push(state);
            CopyStateComplete();
        }

        protected internal void UndoChanges()
        {
            if (_stateStack.Count == 0)
                return;
            var state = _stateStack.Pop();
            foreach (var f in UndoableFields(GetType()))
                if (state.TryGetValue(f.DeclaringType.FullName + "!" + f.Name, out var value))
                    f.SetValue(this, value);
            UndoChangesCore(state);
        }

        protected internal void AcceptChanges()
        {
            AcceptingChanges();
            if (_stateStack.Count > 0)
                _stateStack.Pop();
            AcceptChangesCore();
            AcceptChangesComplete();
        }

        /// <summary>Saves the state that the Csla bases keep (fields, flags) and saves the children's states.</summary>
        internal virtual void CopyStateCore(Dictionary<string, object> state) { }

        internal virtual void UndoChangesCore(Dictionary<string, object> state) { }

        internal virtual void AcceptChangesCore() { }

        protected virtual void CopyingState() { }
        protected virtual void CopyStateComplete() { }
        protected virtual void UndoingChanges() { }
        protected virtual void UndoChangesComplete() { }
        protected virtual void AcceptingChanges() { }
        protected virtual void AcceptChangesComplete() { }

        private static readonly Dictionary<Type, List<FieldInfo>> FieldCache = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>The instance fields that the derived (non-Csla) types declare and that undo restores.</summary>
        private static List<FieldInfo> UndoableFields(Type type)
        {
            lock (FieldCache)
            {
                if (FieldCache.TryGetValue(type, out var list))
                    return list;
                list = new List<FieldInfo>();
                for (var t = type; t != null && t.Assembly != typeof(UndoableBase).Assembly; t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NotUndoableAttribute), false) && !f.IsNotSerialized
                                    && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly));
                FieldCache[type] = list;
                return list;
            }
        }
    }
}
