// Stand-in for Csla's editable business object (Csla.Core.BusinessBase): per-object property storage with change
// notification, rules run on change, new/dirty/deleted/child state, n-level undo over the fields and the children,
// and the parent/child links through which a child's change reaches its parent (ChildChanged).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Csla.Core.FieldManager;
using Csla.Rules;

namespace Csla.Core
{
    [Serializable]
    public abstract class BusinessBase : UndoableBase, IEditableBusinessObject, IParent, INotifyChildChanged, ICheckRules,
        ISupportUndo, IEditableObject, IDataErrorInfo, IDataPortalTarget, IBusinessBase
    {
        private bool _isNew = true;
        private bool _isDirty = true;
        private bool _isDeleted;
        private bool _isChild;
        [NotUndoable] private int _editLevelAdded;
        [NotUndoable] private FieldDataManager _fieldManager;
        [NotUndoable] [NonSerialized] private BusinessRules _businessRules;
        [NotUndoable] private BrokenRulesCollection _brokenRules = new BrokenRulesCollection();
        [NotUndoable] [NonSerialized] private IParent _parent;
        [NotUndoable] [NonSerialized] private int _bypassCount;
        [NotUndoable] [NonSerialized] private EventHandler<ChildChangedEventArgs> _childChanged;

        protected BusinessBase()
        {
            Initialize();
            InitializeBusinessRules();
        }

        /// <summary>Called by the constructor, before the rules are added.</summary>
        protected virtual void Initialize() { }

        private void InitializeBusinessRules()
        {
            _businessRules = new BusinessRules(this, _brokenRules);
            AddBusinessRules();
        }

        /// <summary>Override to add the type's rules with BusinessRules.AddRule.</summary>
        protected virtual void AddBusinessRules() { }

        protected BusinessRules BusinessRules
        {
            get
            {
                if (_businessRules == null)
                    InitializeBusinessRules();
                return _businessRules;
            }
        }

        internal BusinessRules Rules => BusinessRules;

        protected FieldDataManager FieldManager => _fieldManager ?? (_fieldManager = new FieldDataManager(GetType()));

        #region Status

        public bool IsNew => _isNew;

        public bool IsDeleted => _isDeleted;

        public bool IsChild => _isChild;

        public virtual bool IsSelfDirty => _isDirty;

        /// <summary>Dirty itself, or one of the children it holds is dirty.</summary>
        public virtual bool IsDirty => IsSelfDirty || FieldManager.IsDirty();

        public virtual bool IsSelfValid => BusinessRules.IsValid;

        /// <summary>Valid itself and every child it holds is valid.</summary>
        public virtual bool IsValid => IsSelfValid && FieldManager.IsValid();

        public virtual bool IsSavable => IsDirty && IsValid && !IsBusy;

        /// <summary>Rules run synchronously here, so an object is never busy.</summary>
        public virtual bool IsBusy => false;

        public BrokenRulesCollection BrokenRulesCollection => BusinessRules.GetBrokenRules();

        protected void MarkNew()
        {
            _isNew = true;
            _isDeleted = false;
            MarkDirty(true);
        }

        protected void MarkOld()
        {
            _isNew = false;
            MarkClean();
        }

        protected void MarkAsChild() { _isChild = true; }

        protected void MarkDeleted()
        {
            _isDeleted = true;
            MarkDirty(true);
        }

        protected void MarkDirty() { MarkDirty(false); }

        protected void MarkDirty(bool suppressEvent)
        {
            _isDirty = true;
            if (!suppressEvent)
                OnUnknownPropertyChanged();
        }

        protected void MarkClean()
        {
            _isDirty = false;
            FieldManager.MarkClean();
        }

        /// <summary>Marks a root object for deletion on the next save.</summary>
        public void Delete()
        {
            if (IsChild)
                throw new NotSupportedException("A child object is deleted through its parent.");
            MarkDeleted();
        }

        void IEditableBusinessObject.DeleteChild()
        {
            if (!IsChild)
                throw new NotSupportedException("Only a child object can be deleted by its parent.");
            MarkDeleted();
        }

        int IEditableBusinessObject.EditLevelAdded
        {
            get => _editLevelAdded;
            set => _editLevelAdded = value;
        }

        protected int EditLevelAdded
        {
            get => _editLevelAdded;
            set => _editLevelAdded = value;
        }

        #endregion

        #region Parent and children

        public IParent Parent => _parent;

        protected virtual void SetParent(IParent parent) { _parent = parent; }

        void IEditableBusinessObject.SetParent(IParent parent) { SetParent(parent); }

        IParent IParent.Parent => _parent;

        void IParent.ApplyEditChild(IEditableBusinessObject child) { }

        void IParent.RemoveChild(IEditableBusinessObject child)
        {
            foreach (var p in FieldManager.GetRegisteredProperties())
                if (FieldManager.FieldExists(p) && ReferenceEquals(FieldManager.GetFieldData(p).Value, child))
                    LoadProperty(p, null);
        }

        public event EventHandler<ChildChangedEventArgs> ChildChanged
        {
            add { _childChanged += value; }
            remove { _childChanged -= value; }
        }

        /// <summary>A child (or a child of a child) changed; raises ChildChanged with the same arguments.</summary>
        protected virtual void OnChildChanged(ChildChangedEventArgs e)
        {
            _childChanged?.Invoke(this, e);
        }

        private void HookChild(object value)
        {
            if (value is IEditableBusinessObject child)
                child.SetParent(this);
            else if (value is IEditableCollection list)
                list.SetParent(this);
            else
                return;
            if (value is INotifyChildChanged ncc)
                ncc.ChildChanged += Child_ChildChanged;
            if (!(value is IEditableCollection) && value is INotifyPropertyChanged npc)
                npc.PropertyChanged += Child_PropertyChanged;
        }

        private void UnhookChild(object value)
        {
            if (!(value is IEditableBusinessObject) && !(value is IEditableCollection))
                return;
            if (value is INotifyChildChanged ncc)
                ncc.ChildChanged -= Child_ChildChanged;
            if (value is INotifyPropertyChanged npc)
                npc.PropertyChanged -= Child_PropertyChanged;
        }

        private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnChildChanged(new ChildChangedEventArgs(sender, e));
        }

        private void Child_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            OnChildChanged(e);
        }

        [OnDeserialized]
        private void OnDeserializedHandler(StreamingContext context)
        {
            foreach (var child in FieldManager.GetChildren())
                HookChild(child);
            OnDeserialized(context);
        }

        /// <summary>Called after the object was deserialized and its children hooked again.</summary>
        protected virtual void OnDeserialized(StreamingContext context) { }

        #endregion

        #region Properties

        /// <summary>Inside a using block of this, SetProperty stores values without rules or notifications.</summary>
        protected IDisposable BypassPropertyChecks
        {
            get
            {
                _bypassCount++;
                return new BypassScope(this);
            }
        }

        protected bool IsBypassingPropertyChecks => _bypassCount > 0;

        [Serializable]
        private sealed class BypassScope : IDisposable
        {
            private BusinessBase _owner;

            public BypassScope(BusinessBase owner) { _owner = owner; }

            public void Dispose()
            {
                if (_owner != null)
                    _owner._bypassCount--;
                _owner = null;
            }
        }

        public virtual bool CanReadProperty(IPropertyInfo property) => true;

        public virtual bool CanWriteProperty(IPropertyInfo property) => true;

        protected P GetProperty<P>(PropertyInfo<P> propertyInfo)
        {
            return CanReadProperty(propertyInfo) ? ReadProperty(propertyInfo) : default(P);
        }

        protected object GetProperty(IPropertyInfo propertyInfo)
        {
            return CanReadProperty(propertyInfo) ? ReadProperty(propertyInfo) : null;
        }

        /// <summary>A property kept in the caller's own field (RelationshipTypes.PrivateField): its value if it may be read.</summary>
        protected P GetProperty<P>(PropertyInfo<P> propertyInfo, P field)
        {
            return CanReadProperty(propertyInfo) ? field : default(P);
        }

        /// <summary>
        /// Sets a property kept in the caller's own field: a changed value is stored there, marks the
        /// object dirty, runs the property's rules and tells of the change, as SetProperty does.
        /// </summary>
        protected void SetProperty<P>(PropertyInfo<P> propertyInfo, ref P field, P newValue)
        {
            if (!IsBypassingPropertyChecks && !CanWriteProperty(propertyInfo))
                throw new System.Security.SecurityException($"Property {propertyInfo.Name} may not be written.");
            if (Equals(field, newValue))
                return;
            if (IsBypassingPropertyChecks)
            {
                field = newValue;
                MarkDirty(true);
                return;
            }
            OnPropertyChanging(propertyInfo);
            field = newValue;
            PropertyHasChanged(propertyInfo);
        }

        protected P ReadProperty<P>(PropertyInfo<P> propertyInfo)
        {
            var data = FieldManager.GetFieldData(propertyInfo);
            return data == null ? propertyInfo.DefaultValue : (P)data.Value;
        }

        protected virtual object ReadProperty(IPropertyInfo propertyInfo)
        {
            var data = FieldManager.GetFieldData(propertyInfo);
            return data == null ? propertyInfo.DefaultValue : data.Value;
        }

        protected void SetProperty<P>(PropertyInfo<P> propertyInfo, P newValue)
        {
            SetProperty(propertyInfo, newValue, Security.NoAccessBehavior.ThrowException);
        }

        protected void SetProperty<P>(PropertyInfo<P> propertyInfo, P newValue, Security.NoAccessBehavior noAccess)
        {
            if (!IsBypassingPropertyChecks && !CanWriteProperty(propertyInfo))
            {
                if (noAccess == Security.NoAccessBehavior.ThrowException)
                    throw new System.Security.SecurityException($"Property {propertyInfo.Name} may not be written.");
                return;
            }
            var oldValue = ReadProperty(propertyInfo);
            if (Equals(oldValue, newValue))
            {
                // The same value is no change; a field that did not exist yet now does.
                if (!FieldManager.FieldExists(propertyInfo))
                    LoadPropertyValue(propertyInfo, oldValue, newValue, false);
                return;
            }
            if (IsBypassingPropertyChecks)
            {
                LoadPropertyValue(propertyInfo, oldValue, newValue, true);
                return;
            }
            OnPropertyChanging(propertyInfo);
            LoadPropertyValue(propertyInfo, oldValue, newValue, true);
            PropertyHasChanged(propertyInfo);
        }

        /// <summary>Sets a property given by its untyped info; the value is converted to the registered type.</summary>
        protected void SetProperty<P>(IPropertyInfo propertyInfo, P newValue)
        {
            SetProperty(propertyInfo, (object)newValue);
        }

        protected void SetProperty(IPropertyInfo propertyInfo, object newValue)
        {
            GenericMethod(nameof(SetProperty), 2, propertyInfo.Type).Invoke(this, new[] { propertyInfo, Convert(propertyInfo, newValue) });
        }

        /// <summary>Stores a value without rules, notifications or marking dirty.</summary>
        protected void LoadProperty<P>(PropertyInfo<P> propertyInfo, P newValue)
        {
            var oldValue = ReadProperty(propertyInfo);
            if (FieldManager.FieldExists(propertyInfo) && Equals(oldValue, newValue))
                return;
            LoadPropertyValue(propertyInfo, oldValue, newValue, false);
        }

        protected virtual void LoadProperty(IPropertyInfo propertyInfo, object newValue)
        {
            GenericMethod(nameof(LoadProperty), 2, propertyInfo.Type).Invoke(this, new[] { propertyInfo, Convert(propertyInfo, newValue) });
        }

        /// <summary>Stores the value, links a child value to this object, and marks the field dirty when asked.</summary>
        protected virtual void LoadPropertyValue<P>(PropertyInfo<P> propertyInfo, P oldValue, P newValue, bool markDirty)
        {
            var oldSelfDirty = IsSelfDirty;
            var field = FieldManager.GetOrCreate(propertyInfo);
            var oldFieldDirty = field.SelfDirty;
            field.Value = newValue;
            if (!ReferenceEquals(oldValue, newValue))
            {
                UnhookChild(oldValue);
                HookChild(newValue);
            }
            if (markDirty)
            {
                field.SelfDirty = true;
                _isDirty = true;
            }
            OnPropertyValueChanged(propertyInfo, oldValue, newValue, markDirty, oldSelfDirty, oldFieldDirty);
        }

        /// <summary>Called after every stored value change, with the state before it.</summary>
        protected virtual void OnPropertyValueChanged<P>(PropertyInfo<P> propertyInfo, P oldValue, P newValue,
            bool markDirty, bool oldSelfDirty, bool oldFieldDirty) { }

        /// <summary>After a SetProperty: marks dirty, runs the property's rules and tells of each property they touched.</summary>
        protected virtual void PropertyHasChanged(IPropertyInfo property)
        {
            MarkDirty(true);
            var affected = BusinessRules.CheckRules(property);
            if (ApplicationContext.PropertyChangedMode == ApplicationContext.PropertyChangedModes.Windows)
                OnPropertyChanged(property);
            else
                foreach (var name in affected)
                    OnPropertyChanged(name);
        }

        private static object Convert(IPropertyInfo propertyInfo, object value)
        {
            if (value == null || propertyInfo.Type.IsInstanceOfType(value))
                return value;
            var target = Nullable.GetUnderlyingType(propertyInfo.Type) ?? propertyInfo.Type;
            return target.IsEnum ? Enum.ToObject(target, value) : System.Convert.ChangeType(value, target);
        }

        private static MethodInfo GenericMethod(string name, int parameters, Type type)
        {
            return typeof(BusinessBase).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .First(m => m.Name == name && m.IsGenericMethodDefinition && m.GetParameters().Length == parameters
                            && m.GetParameters()[0].ParameterType.IsGenericType)
                .MakeGenericMethod(type);
        }

        #endregion

        #region Rules

        /// <summary>Called each time the rules have run.</summary>
        protected virtual void OnValidationComplete() { }

        internal void RaiseValidationComplete() => OnValidationComplete();

        internal void LoadPropertyFromRule(IPropertyInfo property, object value) => LoadProperty(property, value);

        internal object ReadPropertyForRule(IPropertyInfo property) => ReadProperty(property);

        internal List<object> FieldManagerChildren() => FieldManager.GetChildren();

        void ICheckRules.CheckRules()
        {
            foreach (var name in BusinessRules.CheckRules())
                OnPropertyChanged(name);
        }

        BrokenRulesCollection ICheckRules.GetBrokenRules() => BusinessRules.GetBrokenRules();

        string IDataErrorInfo.Error =>
            string.Join(Environment.NewLine, BrokenRulesCollection.Where(r => r.Severity == RuleSeverity.Error).Select(r => r.Description));

        string IDataErrorInfo.this[string columnName] =>
            BrokenRulesCollection.FirstOrDefault(r => r.Property == columnName && r.Severity == RuleSeverity.Error)?.Description ?? string.Empty;

        #endregion

        #region Undo

        public void BeginEdit()
        {
            ((IUndoableObject)this).CopyState(EditLevel + 1, false);
        }

        public void CancelEdit()
        {
            ((IUndoableObject)this).UndoChanges(EditLevel - 1, false);
        }

        public void ApplyEdit()
        {
            ((IUndoableObject)this).AcceptChanges(EditLevel - 1, false);
        }

        void IEditableObject.BeginEdit() => BeginEdit();
        void IEditableObject.CancelEdit() => CancelEdit();
        void IEditableObject.EndEdit() => ApplyEdit();

        private const string FieldsKey = "Csla!fields";
        private const string FlagsKey = "Csla!flags";
        private const string BrokenKey = "Csla!broken";

        internal override void CopyStateCore(Dictionary<string, object> state)
        {
            var fields = FieldManager.Fields.ToDictionary(f => f.Name, f => Tuple.Create(f.Value, FieldDataManager.GetSelfDirty(f)));
            state[FieldsKey] = fields;
            state[FlagsKey] = new[] { _isNew, _isDirty, _isDeleted };
            state[BrokenKey] = new BrokenRulesCollection(_brokenRules);
            foreach (var child in fields.Values.Select(v => v.Item1).OfType<IUndoableObject>())
                child.CopyState(EditLevel + 1, false);
        }

        internal override void UndoChangesCore(Dictionary<string, object> state)
        {
            var level = EditLevel;
            var fields = (Dictionary<string, Tuple<object, bool>>)state[FieldsKey];
            foreach (var p in FieldManager.GetRegisteredProperties())
            {
                var current = FieldManager.GetFieldData(p);
                if (fields.TryGetValue(p.Name, out var saved))
                {
                    if (current == null || !ReferenceEquals(current.Value, saved.Item1))
                    {
                        if (current != null)
                            UnhookChild(current.Value);
                        HookChild(saved.Item1);
                    }
                    FieldManager.SetRaw(p, saved.Item1, saved.Item2);
                }
                else if (current != null)
                {
                    UnhookChild(current.Value);
                    FieldManager.Remove(p.Name);
                }
            }
            var flags = (bool[])state[FlagsKey];
            _isNew = flags[0];
            _isDirty = flags[1];
            _isDeleted = flags[2];
            _brokenRules.Clear();
            _brokenRules.AddRange((BrokenRulesCollection)state[BrokenKey]);
            foreach (var child in fields.Values.Select(v => v.Item1).OfType<IUndoableObject>())
                child.UndoChanges(level, false);
        }

        internal override void AcceptChangesCore()
        {
            foreach (var child in FieldManager.GetChildren().OfType<IUndoableObject>())
                child.AcceptChanges(EditLevel, false);
        }

        protected override void UndoChangesComplete()
        {
            base.UndoChangesComplete();
            OnUnknownPropertyChanged();
        }

        #endregion

        #region Data portal

        void IDataPortalTarget.MarkNew() => MarkNew();
        void IDataPortalTarget.MarkOld() => MarkOld();
        void IDataPortalTarget.MarkAsChild() => MarkAsChild();
        void IDataPortalTarget.OnInvoke(DataPortalEventArgs e, bool child) { if (child) Child_OnDataPortalInvoke(e); else DataPortal_OnDataPortalInvoke(e); }
        void IDataPortalTarget.OnInvokeComplete(DataPortalEventArgs e, bool child) { if (child) Child_OnDataPortalInvokeComplete(e); else DataPortal_OnDataPortalInvokeComplete(e); }
        void IDataPortalTarget.OnException(DataPortalEventArgs e, Exception ex, bool child) { if (child) Child_OnDataPortalException(e, ex); else DataPortal_OnDataPortalException(e, ex); }

        /// <summary>Default create: a new object with its rules checked.</summary>
        protected virtual void DataPortal_Create()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>Default child create: a new child with its rules checked.</summary>
        protected virtual void Child_Create()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>Default insert and update: nothing to store here; a root that overrides them calls these first (FsProject).</summary>
        protected virtual void DataPortal_Insert() { }
        protected virtual void DataPortal_Update() { }
        protected virtual void DataPortal_DeleteSelf() { throw new NotSupportedException("DataPortal_DeleteSelf is not implemented."); }

        protected virtual void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e) { }
        protected virtual void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs e) { }
        protected virtual void DataPortal_OnDataPortalException(DataPortalEventArgs e, Exception ex) { }
        protected virtual void Child_OnDataPortalInvoke(DataPortalEventArgs e) { }
        protected virtual void Child_OnDataPortalInvokeComplete(DataPortalEventArgs e) { }
        protected virtual void Child_OnDataPortalException(DataPortalEventArgs e, Exception ex) { }

        #endregion
    }
}
