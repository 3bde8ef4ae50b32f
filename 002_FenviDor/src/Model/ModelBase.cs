/*
 * Provides the common base for CSLA-based models, adding project reference tracking,
 * transaction-based undo of property changes and recursive rule checking on top of BusinessBase.
 * When a property value is stored while the object is referenced, LoadPropertyValue passes the old
 * and new values to UpdateReference. That moves the project context from the old child to the new
 * one, re-evaluates dependent relation properties and re-records the object's references in
 * project storage. A property change goes through OnPropertyValueChanged into RecordForReverse,
 * which adds an Edit to the current Transaction. Undoing that Edit calls ReverseProperty, which
 * restores the old value with IsReversingProperty set so no new Edit is recorded. The _isCreating
 * and _isFetching flags are set for the length of a data portal create or fetch, and they suppress
 * both reference updates and undo recording.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Properties;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Project;
using FenviDor.Reference;
using FenviDor.UndoRedo;
using Reversible;

#endregion

namespace FenviDor.Model
{
    [Serializable] public abstract partial class ModelBase<T> : BusinessBase<T>, IReferenceAware, ICslaPropertyReverseSupport,
                                                        IManageProperties, ICheckProperties, IHasParent, ICheckRulesEx, IHasReferenceRelation
        where T : ModelBase<T>
    {
        #region 系统方法

        /// <summary>
        /// CSLA calls this when it constructs the object. The aggregator is resolved from the IoC
        /// container, and the object subscribes only if it implements IHandle. Behaviors are then
        /// built.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            EventAggregator = IoC.Resolve<IEventAggregator>();

            if (this is IHandle)
            {
                EventAggregator.Subscribe(this);
            }

            InitBehavior();
        }

        /// <summary>
        /// The aggregator is neither serialized nor part of n-level undo, so it must be resolved
        /// again after deserialization and after an undo completes.
        /// </summary>
        [NotUndoable]
        [NonSerialized]
        private IEventAggregator _eventAggregator;

        protected IEventAggregator EventAggregator
        {
            get { return _eventAggregator; }
            private set { _eventAggregator = value; }
        }

        /// <summary>
        /// Fields marked NonSerialized, such as the aggregator and the behavior manager, are empty
        /// after deserialization, so both are rebuilt here. Unlike Initialize, this subscribes
        /// without checking for IHandle.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            EventAggregator = IoC.Resolve<IEventAggregator>();
            EventAggregator.Subscribe(this);

            InitBehavior();
        }

        #endregion 系统方法

        #region 属性检查，规格校验

        /// <summary>
        /// Runs rules bottom-up. A value implementing ICheckRulesEx is recursed into. A value that
        /// only implements ICheckRules just has its own rules checked. Because of the else branch,
        /// a value implementing both is only recursed into, and that recursion checks its own rules
        /// at its end. This object's rules run last.
        /// </summary>
        void ICheckRulesEx.CheckRulesRecursively()
        {
            //Check child rules, then this rules.
            var refas = new List<ICheckRulesEx>();
            var crs = new List<ICheckRules>();

            foreach (var property in FieldManager.GetRegisteredProperties())
            {
                var v = ReadProperty(property);

                var refa = v as ICheckRulesEx;
                if (refa != null)
                {
                    refas.Add(refa);
                }
                else
                {
                    var chkr = v as ICheckRules;
                    if (chkr != null)
                    {
                        crs.Add(chkr);
                    }
                }
            }

            foreach (var backendModelOwned in refas)
            {
                backendModelOwned.CheckRulesRecursively();
            }

            foreach (var checker in crs)
            {
                checker.CheckRules();
            }

            ((ICheckRules)this).CheckRules();
        }

        #endregion 属性检查，规格校验

        #region Save

        /// <summary>
        /// Public Save is blocked. A derived model that needs saving must expose SaveCore itself.
        /// </summary>
        public override T Save()
        {
            throw new InvalidOperationException("UnSupported Save Operation.");
        }

        /// <summary>
        /// A child is updated in place through DataPortal.UpdateChild and this instance is
        /// returned. A root goes through DataPortal.Update, and the instance that call returns is
        /// what OnSaved and the caller receive. Callers of a root save must therefore continue with
        /// the returned object.
        /// </summary>
        protected T SaveCore()
        {
            var savedObj = (T)(object)this;

            if (IsBusy)
                throw new InvalidOperationException(Resources.BusyObjectsMayNotBeSaved);

            if (IsChild)
            {
                DataPortal.UpdateChild(this);
            }
            else
            {
                savedObj = (T)(object)DataPortal.Update(this);
            }
            OnSaved(savedObj, null, null);

            return savedObj;
        }

        #endregion Save

        #region Child Create/Fetch/DeleteSelf

        /// <summary>
        /// Empty child data portal handlers give DataPortal.UpdateChild a method to reach by
        /// reflection, which is why they are marked UsedImplicitly. Derived models override the
        /// ones they need.
        /// </summary>
        [UsedImplicitly] protected virtual void Child_Update()
        {
        }

        [UsedImplicitly] protected virtual void Child_Insert()
        {
        }

        [UsedImplicitly] protected virtual void Child_DeleteSelf()
        {
        }

        #endregion Child Create/Fetch/DeleteSelf

        #region Relation Properties

        /// <summary>
        /// After the base stores the value, the reference state of the old and new values is
        /// updated. This is skipped while a data portal create or fetch is running, so values
        /// loaded then are neither enabled nor recorded. UpdateReferences can apply them later.
        /// </summary>
        protected override void LoadPropertyValue<TP>(PropertyInfo<TP> propertyInfo, TP oldValue, TP newValue, bool markDirty)
        {
            base.LoadPropertyValue(propertyInfo, oldValue, newValue, markDirty);

            if (!IsCreating && !IsFetching)
                UpdateReference(propertyInfo, oldValue, newValue);
        }

        #endregion Relation Properties

        #region Undo Change

        /// <summary>
        /// Records an undo Edit unless the object is being created or fetched. The
        /// IsReversingProperty check stops an undo that is restoring a value from recording a fresh
        /// Edit for that same change.
        /// </summary>
        protected override void OnPropertyValueChanged<TP>(PropertyInfo<TP> propertyInfo, TP oldValue, TP newValue,
            bool markDirty, bool oldSelfDirty, bool oldFieldDirty)
        {
            if (!IsCreating && !IsFetching && !IsReversingProperty)
                RecordForReverse(propertyInfo, oldValue, newValue, markDirty, oldSelfDirty, oldFieldDirty);
        }

        private void RecordForReverse<TP>(PropertyInfo<TP> propertyInfo, TP oldValue, TP newValue, bool markDirty,
            bool oldSelfDirty, bool oldFieldDirty)
        {
            if (!CanPropertyReversed(propertyInfo))
            {
                return;
            }

            // An Edit is added only while an unfinished Transaction is current, so changes made
            // outside a transaction cannot be undone.
            var t = Transaction.Current;
            if (t != null && !t.IsFinished)
                t.AddEdit(GetReversibleEdit(propertyInfo, oldValue, newValue, markDirty, oldSelfDirty, oldFieldDirty));
        }

        /// <summary>
        /// Hook that lets a derived model return false to keep a property out of undo recording.
        /// </summary>
        protected virtual bool CanPropertyReversed(IPropertyInfo property)
        {
            return true;
        }

        /// <summary>
        /// The Edit captures the old and new values plus the dirty flags seen at change time. It is
        /// virtual so a derived model can supply another Edit type.
        /// </summary>
        protected virtual Edit GetReversibleEdit<TP>(PropertyInfo<TP> propertyInfo, TP oldValue, TP newValue, bool markDirty, bool oldSelfDirty, bool oldFieldDirty)
        {
            return new ReversibleCslaPropertyEdit<ModelBase<T>, TP>(this, propertyInfo, oldValue, newValue, markDirty,
                                                                    oldSelfDirty, oldFieldDirty);
        }

        /// <summary>
        /// Interface entry point for reversing an Edit; it forwards to the virtual ReverseProperty.
        /// </summary>
        void ICslaPropertyReverseSupport.ReverseProperty<TOwner, TProperty>(ReversibleCslaPropertyEdit<TOwner, TProperty> edit)
        {
            ReverseProperty(edit);
        }

        /// <summary>
        /// True only for the duration of ReverseProperty; OnPropertyValueChanged reads it to skip
        /// recording.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private bool _isReversingProperty;
        public bool IsReversingProperty
        {
            get { return _isReversingProperty; }
        }

        [NonSerialized]
        [NotUndoable]
        private IPropertyInfo _reversingProperty;
        public IPropertyInfo ReversingProperty
        {
            get {  return _reversingProperty; }
        }

        /// <summary>
        /// Lets derived code tell whether a given property is the one currently being restored by
        /// an undo.
        /// </summary>
        public bool IsPropertyReversing(IPropertyInfo property)
        {
            return  IsReversingProperty && property == ReversingProperty;
        }

        /// <summary>
        /// Restores edit.OldValue through LoadProperty. Changing and changed notifications are
        /// raised around it only when the Edit was recorded with MarkDirty. The finally block
        /// clears both flags even if loading throws, so later changes are recorded again.
        /// </summary>
        protected virtual void ReverseProperty<TOwner, TProperty>(ReversibleCslaPropertyEdit<TOwner, TProperty> edit)
            where TOwner : class, ICslaPropertyReverseSupport
        {
            try
            {
                _isReversingProperty = true;
                _reversingProperty = edit.PropertyInfo;

                if (edit.MarkDirty)
                    OnPropertyChanging(edit.PropertyInfo);

                LoadProperty(edit.PropertyInfo, edit.OldValue);

                if (edit.MarkDirty)
                    PropertyHasChanged(edit.PropertyInfo);
            }
            finally
            {
                _isReversingProperty = false;
                _reversingProperty = null;
            }
        }

        #endregion Undo Change

        #region Reference (Must be implemented by Model)

        /// <summary>
        /// Derived entirely from ProjectContext; there is no separate flag to keep in step.
        /// </summary>
        public bool IsReferenced
        {
            get { return ProjectContext != null; }
        }

        [NonSerialized] [NotUndoable] private IHmiProject _projectContext;

        /// <summary>
        /// Only EnableReferenceCore and DisableReferenceCore set this. Both names are notified
        /// because IsReferenced depends on it. Setting the same value again raises nothing.
        /// </summary>
        public IHmiProject ProjectContext
        {
            get { return _projectContext; }
            private set
            {
                if (value == _projectContext)
                    return;

                _projectContext = value;
                OnPropertyChanged("ProjectContext");
                OnPropertyChanged("IsReferenced");
            }
        }

        /// <summary>
        /// The backing delegates of these events are NonSerialized and NotUndoable, so subscribers
        /// are not carried through serialization or undo snapshots.
        /// </summary>
        [NonSerialized] [NotUndoable] private EventHandler _referencing;

        public event EventHandler Referencing
        {
            add { _referencing += value; }
            remove { _referencing -= value; }
        }

        [NonSerialized] [NotUndoable] private EventHandler<ReferenceEventArgs> _referenced;

        public event EventHandler<ReferenceEventArgs> Referenced
        {
            add { _referenced += value; }
            remove { _referenced -= value; }
        }

        [NonSerialized] [NotUndoable] private EventHandler<ReferenceEventArgs> _unReferencing;

        public event EventHandler<ReferenceEventArgs> UnReferencing
        {
            add { _unReferencing += value; }
            remove { _unReferencing -= value; }
        }

        [NonSerialized] [NotUndoable] private EventHandler _unReferenced;

        public event EventHandler UnReferenced
        {
          add { _unReferenced += value; }
          remove { _unReferenced -= value; }
        }

        /// <summary>
        /// The null-conditional invoke makes raising an event with no subscribers a no-op.
        /// </summary>
        private void NotifyReferencing()
        {
          _referencing?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyReferenced(ReferenceEventArgs e)
        {
            _referenced?.Invoke(this, e);
        }

        private void NotifyUnReferencing(ReferenceEventArgs e)
        {
            _unReferencing?.Invoke(this, e);
        }

        private void NotifyUnReferenced()
        {
            _unReferenced?.Invoke(this, EventArgs.Empty);
        }

        public void EnableReference(IHmiProject projectContext)
        {
            EnableReferenceCore(projectContext);
        }

        /// <summary>
        /// Order matters. The arguments are checked first and Referencing is raised before any
        /// state changes. The context is set before the children are enabled, so each child's own
        /// argument check sees this parent as already referenced under the same context and passes.
        /// References are recorded only after the children are enabled, and Referenced is raised
        /// last.
        /// </summary>
        private void EnableReferenceCore(IHmiProject projectContext)
        {
            CheckEnableReferenceArguments(projectContext); //referenceCheck
            OnReferencingCore();

            ProjectContext = projectContext; //项目引用关系
            EnableChildReference(projectContext);
            RecordReferences(projectContext);

            // During a transaction reversal, a newly referenced model is registered with
            // FsTransaction. UpdateReferenceCore removes a model again when it is dropped during a
            // reversal.
            if (Transaction.IsReversing && IsReferenced)
                FsTransaction.AddAffectedModel(this);

            OnReferencedCore(projectContext);
        }

        /// <summary>
        /// Collects the non-null, reference-aware property values whose property
        /// CanPropertyBeReferenced allows. The list is materialized before any child is enabled so
        /// its count is known for OnChildrenReferencing. For example, with three such properties
        /// where one value is null and one property is not effective, the count is 1. Children
        /// already referenced under the same context are skipped. A child referenced under another
        /// context throws.
        /// </summary>
        private void EnableChildReference([NotNull] IHmiProject projectContext)
        {
            //childReference
            var referenceAwares = (from prop in FieldManager.GetRegisteredProperties().Where(IsReferenceAwareProperty)
                                   let val = ReadProperty(prop)
                                   select new {prop, val} into c
                                   select new {c, refa = c.val as IReferenceAware}
                                   into c
                                   where c.refa != null
                                   where CanPropertyBeReferenced(c.c.prop)
                                   select new
                                   {
                                       c.refa,
                                       c.c.prop
                                   }).ToList();

            OnChildrenReferencing(referenceAwares.Count);

            foreach (var refo in referenceAwares)
            {
                if (!refo.refa.IsReferenced)
                {
                    EnableChildReference(projectContext, refo.prop, refo.refa);
                }
                else if (!ReferenceEquals(refo.refa.ProjectContext, projectContext))
                {
                    throw new NotSameProjectContextReferenceException();
                }
            }

            OnChildrenReferenced();
        }

        /// <summary>
        /// Per-child hook whose default enables the child with this object's context. An override
        /// can wrap that call or skip it for a property.
        /// </summary>
        protected internal virtual void EnableChildReference([NotNull] IHmiProject projectContext, [NotNull] IPropertyInfo childPropertyInfo,
            IReferenceAware child)
        {
            child.EnableReference(projectContext);
        }

        protected virtual void OnChildrenReferencing(int count)
        {
          
        }

        protected virtual void OnChildrenReferenced()
        {
         
        }

        /// <summary>
        /// By default this defers to IsPropertyEffective, which allows every property unless a
        /// derived model overrides it.
        /// </summary>
        protected virtual bool CanPropertyBeReferenced(IPropertyInfo propertyInfo)
        {
            return IsPropertyEffective(propertyInfo);
        }

        /// <summary>
        /// Selects properties whose declared type can hold an IReferenceAware, excluding lazy-load
        /// properties whose field has not been created yet.
        /// </summary>
        private bool IsReferenceAwareProperty(IPropertyInfo propertyInfo)
        {
            return typeof(IReferenceAware).IsAssignableFrom(propertyInfo.Type)
                   && !IsLazyPropertyAndNotLoaded(propertyInfo);
        }

        private bool IsLazyPropertyAndNotLoaded(IPropertyInfo propertyInfo)
        {
            // The flag test checks the LazyLoad bit of RelationshipType. FieldExists being false
            // means no field data has been created for the property.
            return ((propertyInfo.RelationshipType & RelationshipTypes.LazyLoad) == RelationshipTypes.LazyLoad)
                   && !FieldManager.FieldExists(propertyInfo);
        }

        /// <summary>
        /// Enabling requires three things: a non-null context, no current context on this object,
        /// and, if the parent is referenced, the very same context instance as the parent.
        /// </summary>
        private void CheckEnableReferenceArguments(IHmiProject projectContext)
        {
            if (projectContext == null)
                throw new ArgumentNullException("projectContext");

            if (ProjectContext != null)
                throw new InvalidOperationException("Already referenced, Please disableReference first.");

            var parent = Parent as IReferenceAware;
            if (parent != null && parent.IsReferenced && !ReferenceEquals(parent.ProjectContext, projectContext))
                throw new NotSameProjectContextReferenceException();
        }

        private void OnReferencingCore()
        {
            OnReferencing();
            NotifyReferencing();
        }

        protected virtual void OnReferencing()
        {
          
        }

        private void OnReferencedCore(IHmiProject projectContext)
        {
            OnReferenced(projectContext);
            NotifyReferenced(new ReferenceEventArgs(projectContext));
        }

        protected virtual void OnReferenced([NotNull] IHmiProject projectContext)
        {
          
        }

        public void DisableReference()
        {
            DisableReferenceCore();
        }

        /// <summary>
        /// Unlike enabling, every loaded reference-aware child is disabled here whether or not
        /// CanPropertyBeReferenced allows its property. The old context is passed to
        /// RecordReferences, which, now that IsReferenced is false, only removes the entries this
        /// object added earlier.
        /// </summary>
        private void DisableReferenceCore()
        {
            if (ProjectContext == null)
                throw new InvalidOperationException("Not referenced yet.Please enableReference first.");
            OnUnReferencingCore(ProjectContext);

            // The context is cleared before the children, as EnableReferenceCore sets it before them.
            var oldProjectContext = ProjectContext;
            ProjectContext = null;
            // ToList takes a snapshot of the properties before any child's reference state
            // changes.
            foreach (var property in FieldManager.GetRegisteredProperties().Where(IsReferenceAwareProperty).ToList())
                DisableReference(property);
            RecordReferences(oldProjectContext);

            OnUnReferencedCore();
        }

        private void OnUnReferencingCore(IHmiProject oldProjectContext)
        {
            OnUnReferencing(oldProjectContext);
            NotifyUnReferencing(new ReferenceEventArgs(oldProjectContext));
        }

        protected virtual void OnUnReferencing([NotNull] IHmiProject oldProjectContext)
        {
          
        }

        private void OnUnReferencedCore()
        {
            OnUnReferenced();
            NotifyUnReferenced();
        }

        protected virtual void OnUnReferenced()
        {

        }


        /// <summary>
        /// Does nothing unless this object is referenced. For example, if a relation for property B
        /// lists A as a trigger, then setting A also re-runs UpdateReference(B), which enables or
        /// disables B's current value according to CanPropertyBeReferenced(B). References are
        /// recorded again only when some relation with a reference type has the changed property as
        /// its property or as a trigger.
        /// </summary>
        private void UpdateReference<TP>(IPropertyInfo propertyInfo, TP oldValue, TP newValue)
        {
            if (!IsReferenced)
                return;

            UpdateReferenceCore(propertyInfo, oldValue, newValue);

            //Update other related properties. as property relations.
            foreach (var var in GetReferenceRelationsInternal().Where(referenceRelationInfo => referenceRelationInfo.TriggerProperties.Contains(propertyInfo)))
            {
                UpdateReference(var.Property);
            }

            if (GetReferenceRelationsInternal().Any(r => r.ReferenceType != null && (r.Property == propertyInfo || r.TriggerProperties.Contains(propertyInfo))))
                RecordReferences(ProjectContext);
        }

        /// <summary>
        /// The old value is disabled only when it is referenced and is not the same instance as the
        /// new value, so re-assigning the same object leaves it referenced. During a reversal it is
        /// first removed from FsTransaction's affected models. The new value must share this
        /// context or be unreferenced. It is then enabled or disabled according to
        /// CanPropertyBeReferenced.
        /// </summary>
        private void UpdateReferenceCore<TP>(IPropertyInfo propertyInfo, TP oldValue, TP newValue)
        {
            var oRefa = oldValue as IReferenceAware;
            if (oRefa != null && oRefa.IsReferenced && !ReferenceEquals(oldValue,newValue))
            {
                if(Transaction.IsReversing)
                    FsTransaction.RemoveAffectedModel(oRefa as IBusinessObject);

                oRefa.DisableReference();
            }

            var refa = newValue as IReferenceAware;

            if (refa == null)
                return;

            if (refa.IsReferenced && !ReferenceEquals(refa.ProjectContext, ProjectContext))
                throw new NotSameProjectContextReferenceException();

            if (CanPropertyBeReferenced(propertyInfo))
            {
                if (!refa.IsReferenced)
                    refa.EnableReference(ProjectContext);
            }
            else
            {
                if (refa.IsReferenced)
                    refa.DisableReference();
            }
        }

        /// <summary>
        /// Re-evaluates every registered property from its current value and records references
        /// once at the end. UndoChangesComplete relies on this after field values are restored.
        /// </summary>
        protected void UpdateReferences()
        {
            foreach (var var in FieldManager.GetRegisteredProperties())
            {
                UpdateReference(var);
            }
            RecordReferences(ProjectContext);
        }

        /// <summary>
        /// Holds tuples of reference type name, property value and property name, exactly as they
        /// were last added to storage, so the same entries can be removed before recording again.
        /// Being NonSerialized, it starts empty after deserialization.
        /// </summary>
        [NonSerialized] [NotUndoable] private List<Tuple<string, object, string>> _recordedReferences;

        /// <summary>
        /// Records in the project's reference storage (FsProject.References) what this object references: the value
        /// of each reference relation that names a reference type, while its property can be referenced. What it
        /// recorded before is removed first; an object out of the project only removes it.
        /// </summary>
        private void RecordReferences(IHmiProject projectContext)
        {
            // Storage exists only when the project's ProjectInformation is an FsProject with
            // References; otherwise nothing is added or removed and the earlier list is kept.
            var storage = projectContext == null ? null : (projectContext.ProjectInformation as FenviDor.Project.FsProject)?.References;
            if (storage == null)
                return;
            if (_recordedReferences != null)
            {
                foreach (var recorded in _recordedReferences)
                    storage.RemoveReference(recorded.Item1, recorded.Item2, this, recorded.Item3);
            }
            // Null values and Guid.Empty are not recorded. For example, a relation whose property
            // holds Guid.Empty adds no entry, while the same relation holding a non-empty Guid
            // adds one entry keyed by the relation's type name and the property name.
            _recordedReferences = !IsReferenced ? null
                : (from relation in GetReferenceRelationsInternal()
                   where relation.ReferenceType != null && CanPropertyBeReferenced(relation.Property)
                   let value = ReadProperty(relation.Property)
                   where value != null && !Guid.Empty.Equals(value)
                   select Tuple.Create(relation.ReferenceType.TypeName, value, relation.Property.Name)).ToList();
            if (_recordedReferences != null)
            {
                foreach (var recorded in _recordedReferences)
                    storage.AddReference(recorded.Item1, recorded.Item2, this, recorded.Item3);
            }
        }

        /// <summary>
        /// Works only from the property's current value. There is no old value here, so a replaced
        /// child is not disabled by this overload.
        /// </summary>
        protected void UpdateReference(IPropertyInfo property)
        {
            if (!IsReferenced)
                return;

            if (CanPropertyBeReferenced(property))
            {
                EnableReference(property);
            }
            else
            {
                DisableReference(property);
            }
        }

        /// <summary>
        /// Enables only a reference-aware value that is not yet referenced, using this object's
        /// context.
        /// </summary>
        private void EnableReference(IPropertyInfo property)
        {
            var propertyValue = ReadProperty(property) as IReferenceAware;
            if (propertyValue != null && !propertyValue.IsReferenced)
                propertyValue.EnableReference(ProjectContext);
        }

        /// <summary>
        /// A value that is not IReferenceAware, or is already unreferenced, is left alone.
        /// </summary>
        private void DisableReference(IPropertyInfo property)
        {
            var propertyValue = ReadProperty(property) as IReferenceAware;

            if (propertyValue == null)
                return;

            if (propertyValue.IsReferenced)
                propertyValue.DisableReference();
        }

        #region Definition of ReferenceRelation
        /// <summary>
        /// Static in a generic class, so there is one list per closed model type T. It is built on
        /// first access under a double-checked lock. The virtual InitializeReferenceRelations runs
        /// on whichever instance first asks, so it must not depend on that instance's state.
        /// </summary>
        private static IList<ReferenceRelationInfo> _referenceRelations;
        private static readonly object ReferenceRelationsLocks = new object();

        IEnumerable<ReferenceRelationInfo> IHasReferenceRelation.GetReferenceRelations()
        {
            return GetReferenceRelationsInternal();
        }

        private IEnumerable<ReferenceRelationInfo> GetReferenceRelationsInternal()
        {
            if (_referenceRelations == null)
            {
                lock (ReferenceRelationsLocks)
                {
                    if (_referenceRelations == null)
                    {
                        SetReferenceRelations();
                    }
                }
            }

            return _referenceRelations;
        }

        private void SetReferenceRelations()
        {
            _referenceRelations = new List<ReferenceRelationInfo>();

            InitializeReferenceRelations(_referenceRelations);
        }

        /// <summary>
        /// Derived models add their ReferenceRelationInfo entries here. With none, UpdateReference
        /// does no relation work and RecordReferences records nothing.
        /// </summary>
        protected virtual void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            
        }
        #endregion
        #endregion Reference (Must be implemented by Model)

        #region IPropertyEffective

        /// <summary>
        /// Default says every property is effective. CanPropertyBeReferenced uses it to decide
        /// whether a child is kept referenced.
        /// </summary>
        public virtual bool IsPropertyEffective(IPropertyInfo property)
        {
            return true;
        }

        #endregion IPropertyEffective

        #region IsUndoChanging

        [NonSerialized]
        [NotUndoable]
        private bool _isUndoChanging;

        protected bool IsUndoChanging
        {
            get { return _isUndoChanging; }
        }

        /// <summary>
        /// The flag is set only between CSLA's UndoingChanges and UndoChangesComplete.
        /// </summary>
        protected override void UndoingChanges()
        {
            base.UndoingChanges();

            _isUndoChanging = true;
        }

        /// <summary>
        /// Once CSLA has restored the field values, reference state and stored references are
        /// rebuilt from them, and the aggregator is resolved and subscribed again.
        /// </summary>
        protected override void UndoChangesComplete()
        {
            base.UndoChangesComplete();

            _isUndoChanging = false;
            UpdateReferences();

            EventAggregator = IoC.Resolve<IEventAggregator>();
            EventAggregator.Subscribe(this);
        }

        #endregion IsUndoChanging

        #region IsCreating/IsFetching

        /// <summary>
        /// Set when a data portal create starts and cleared when it completes or throws.
        /// LoadPropertyValue and OnPropertyValueChanged read it to suppress reference and undo
        /// work.
        /// </summary>
        [NonSerialized] [NotUndoable] private bool _isCreating;

        protected bool IsCreating
        {
            get { return _isCreating; }
        }

        /// <summary>
        /// Same lifecycle as _isCreating, but for fetch. It is internal, so other code in the
        /// assembly can set it as well.
        /// </summary>
        [NonSerialized]
        [NotUndoable] internal bool _isFetching;

        protected bool IsFetching
        {
            get { return _isFetching; }
        }

        /// <summary>
        /// Root and child portal paths set the flags the same way, so both root and child models
        /// suppress reference and undo work while loading.
        /// </summary>
        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
        {
            base.DataPortal_OnDataPortalInvoke(e);

            if (e.Operation == DataPortalOperations.Fetch)
            {
                _isFetching = true;
            }

            if (e.Operation == DataPortalOperations.Create)
            {
                _isCreating = true;
            }
        }

        protected override void Child_OnDataPortalInvoke(DataPortalEventArgs e)
        {
            base.Child_OnDataPortalInvoke(e);

            if (e.Operation == DataPortalOperations.Fetch)
            {
                _isFetching = true;
            }

            if (e.Operation == DataPortalOperations.Create)
            {
                _isCreating = true;
            }
        }

        /// <summary>
        /// On failure the flags are cleared, so an object whose fetch or create failed does not
        /// keep suppressing reference updates and undo records.
        /// </summary>
        protected override void DataPortal_OnDataPortalException(DataPortalEventArgs e, Exception ex)
        {
            base.DataPortal_OnDataPortalException(e, ex);

            if (e.Operation == DataPortalOperations.Fetch)
            {
                _isFetching = false;
            }

            if (e.Operation == DataPortalOperations.Create)
            {
                _isCreating = false;
            }
        }

        protected override void Child_OnDataPortalException(DataPortalEventArgs e, Exception ex)
        {
            base.Child_OnDataPortalException(e, ex);

            if (e.Operation == DataPortalOperations.Fetch)
            {
                _isFetching = false;
            }

            if (e.Operation == DataPortalOperations.Create)
            {
                _isCreating = false;
            }
        }

        protected override void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs e)
        {
            base.DataPortal_OnDataPortalInvokeComplete(e);

            DataPortal_OnDataPortalInvokeCompleteCore(e);
        }

        /// <summary>
        /// An override that does not call this base leaves the flag set after the operation, and
        /// reference updates and undo records stay suppressed.
        /// </summary>
        protected virtual void DataPortal_OnDataPortalInvokeCompleteCore(DataPortalEventArgs e)
        {
            if (e.Operation == DataPortalOperations.Fetch)
            {
                _isFetching = false;
            }
            else if (e.Operation == DataPortalOperations.Create)
            {
                _isCreating = false;
            }
        }

        protected override void Child_OnDataPortalInvokeComplete(DataPortalEventArgs e)
        {
            base.Child_OnDataPortalInvokeComplete(e);

            Child_OnDataPortalInvokeCompleteCore(e);
        }

        /// <summary>
        /// Child counterpart of the hook above, with the same rule about calling the base.
        /// </summary>
        protected virtual void Child_OnDataPortalInvokeCompleteCore(DataPortalEventArgs e)
        {
            if (e.Operation == DataPortalOperations.Fetch)
            {
                _isFetching = false;
            }
            else if (e.Operation == DataPortalOperations.Create)
            {
                _isCreating = false;
            }
        }

        #endregion Crud

        #region IManageProperties (for optimize)

        /// <summary>
        /// These explicit members expose CSLA's protected property access to code outside the class
        /// through IManageProperties.
        /// </summary>
        List<IPropertyInfo> IManageProperties.GetManagedProperties()
        {
            return FieldManager.GetRegisteredProperties();
        }

        object IManageProperties.GetProperty(IPropertyInfo propertyInfo)
        {
            return GetProperty(propertyInfo);
        }

        object IManageProperties.ReadProperty(IPropertyInfo propertyInfo)
        {
            return ReadProperty(propertyInfo);
        }

        TP IManageProperties.ReadProperty<TP>(PropertyInfo<TP> propertyInfo)
        {
            return ReadProperty(propertyInfo);
        }

        void IManageProperties.SetProperty(IPropertyInfo propertyInfo, object newValue)
        {
            SetProperty(propertyInfo, newValue);
        }

        void IManageProperties.LoadProperty(IPropertyInfo propertyInfo, object newValue)
        {
            LoadProperty(propertyInfo, newValue);
        }

        void IManageProperties.LoadProperty<TP>(
                PropertyInfo<TP> propertyInfo,
                TP newValue)
        {
            LoadProperty(propertyInfo, newValue);
        }

        List<object> IManageProperties.GetChildren()
        {
            return FieldManager.GetChildren();
        }

        Csla.Core.FieldManager.FieldDataManager IManageProperties.FieldManager
        {
            get { return FieldManager; }
        }

        /// <summary>
        /// Non-generic loads, including IManageProperties.LoadProperty with an untyped value, are
        /// routed through ModelHelper.InvokeGenericLoadProperty.
        /// </summary>
        protected override void LoadProperty(IPropertyInfo propertyInfo, object newValue)
        {
            ModelHelper.InvokeGenericLoadProperty(this, propertyInfo, newValue);
        }

        object IHasParent.Parent
        {
            get { return Parent; }
        }


        #endregion IManageProperties (for optimize)

        /// <summary>
        /// The affected-property list from CheckRules includes properties touched by dependent
        /// rules. In Windows PropertyChangedMode only the given property raises PropertyChanged; in
        /// other modes each affected property raises it.
        /// </summary>
        protected void CheckRulesAndNotifyChanged(IPropertyInfo property)
        {
            //CheckRules Will auto check affected properties.
            var affectProps = BusinessRules.CheckRules(property);
   
            if (ApplicationContext.PropertyChangedMode == ApplicationContext.PropertyChangedModes.Windows)
            {
                OnPropertyChanged(property);
            }
            else
            {
                foreach (var affected in affectProps)
                {
                    OnPropertyChanged(affected); //Notify rule-checked properties.
                }
            }
        }

        /// <summary>
        /// Takes the member name from the lambda, so an expression such as () =&gt; Name raises
        /// PropertyChanged for "Name".
        /// </summary>
        protected void OnPropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            OnPropertyChanged(property.GetMemberInfo().Name);
        }

        #region behavior

        /// <summary>
        /// Runs from both Initialize and OnDeserialized. Each run creates a fresh manager for the
        /// runtime type and then calls AttachBehaviors, so behaviors added earlier through
        /// AddBehavior are not carried over.
        /// </summary>
        private void InitBehavior()
        {
            var manager = new ModelBehaviorManager();
            _behaviorManager = manager;
            manager.Init(GetType(),this);

            AttachBehaviors();
        }

        [NonSerialized] [NotUndoable] private IModelBehaviorManager _behaviorManager;

        protected virtual void AttachBehaviors()
        {
        }

        /// <summary>
        /// Null is rejected here before reaching the manager. The lookup methods below forward
        /// directly to the manager.
        /// </summary>
        public void AddBehavior([NotNull] object behavior)
        {
            if (behavior == null) throw new ArgumentNullException("behavior");

            _behaviorManager.AddBehavior(behavior);
        }

        [NotNull]
        public object GetBehavior([NotNull] Type behaviorType)
        {
           return _behaviorManager.GetBehavior(behaviorType);
        }
        
        [NotNull]
        public TType GetBehavior<TType>()
        {
            return _behaviorManager.GetBehavior<TType>();
        }

        [NotNull]
        public IEnumerable<object> GetBehaviors([NotNull] Type behaviorType)
        {
            return _behaviorManager.GetBehaviors(behaviorType);
        }

        [NotNull]
        public IEnumerable<TType> GetBehaviors<TType>()
        {
            return _behaviorManager.GetBehaviors<TType>();
        }

        #endregion
    }
}
