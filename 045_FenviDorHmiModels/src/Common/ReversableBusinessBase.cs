/*
 * Base for CSLA child business objects whose property changes can be undone. While a Transaction
 * is open, every dirtying property load is recorded as a CslaPropertyEdit. Undoing that edit calls
 * back into ReverseProperty, which raises a flag so the restoring write is not recorded again. The
 * class also exposes its managed properties through IManageProperties. It builds a list of
 * reference relations, once per closed generic type, that subclasses fill in.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Model;
using FenviDor.Reference;
using Reversible;

namespace FenviDor.Hmi.Models.Common
{
    [Serializable]
    public abstract class ReversableBusinessBase<T> : BusinessBase<T>, IManageProperties, ICheckProperties, ICslaPropertyReverseHandler, IHasReferenceRelation where T : ReversableBusinessBase<T>
    {
        /// <summary>
        /// True only while ReverseProperty is writing a restored value. It is excluded from CSLA
        /// undo and from serialization.
        /// </summary>
        [NotUndoable, NonSerialized] private bool _reversingProperty;

        [NotUndoable, NonSerialized] private IEventAggregator _eventAggregator;

        /// <summary>
        /// Each instance starts as a child object that is not new and resolves the event aggregator
        /// from the IoC container. Instances that implement IHandle are subscribed here, so they
        /// receive events from construction on.
        /// </summary>
        protected ReversableBusinessBase()
        {
            MarkAsChild();
            MarkOld();
            EventAggregator = IoC.Resolve<IEventAggregator>();
            if (this is IHandle)
            {
                EventAggregator.Subscribe(this);
            }
        }

        protected IEventAggregator EventAggregator
        {
            get { return _eventAggregator; }
            private set { _eventAggregator = value; }
        }

        #region 反向设置属性

        void ICslaPropertyReverseHandler.ReverseProperty<TProperty>(PropertyInfo<TProperty> property, TProperty value)
        {
            _reversingProperty = true;
            SetProperty(property, value);
            _reversingProperty = false;
        }

        protected override void LoadPropertyValue<TP>(PropertyInfo<TP> propertyInfo, TP oldValue, TP newValue, bool markDirty) //加载属性值
        {
            // An edit is recorded only when all four hold: a transaction is current, it is not
            // finished, the write is not a reversal, and CSLA is marking the object dirty. Loads
            // with markDirty false go straight to the base without an edit.
            if (Transaction.Current != null && !_reversingProperty && markDirty && !Transaction.Current.IsFinished)
            {
                Transaction.Current.AddEdit(new CslaPropertyEdit<ReversableBusinessBase<T>, TP>(this, propertyInfo, oldValue, newValue));
            }
            base.LoadPropertyValue(propertyInfo, oldValue, newValue, markDirty);
        }

        #endregion 反向设置属性

        #region IManageProperties 会员

        /// <summary>
        /// Returns true for every property; subclasses can override it to report a property as not
        /// in effect.
        /// </summary>
        public virtual bool IsPropertyEffective(IPropertyInfo property)
        {
            return true;
        }

        #endregion IManageProperties 会员

        #region IManageProperties 会员

        System.Collections.Generic.List<IPropertyInfo> IManageProperties.GetManagedProperties()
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

        void IManageProperties.LoadProperty<TP>(PropertyInfo<TP> propertyInfo, TP newValue)
        {
            LoadProperty(propertyInfo, newValue);
        }

        System.Collections.Generic.List<object> IManageProperties.GetChildren()
        {
            return FieldManager.GetChildren();
        }

        Csla.Core.FieldManager.FieldDataManager IManageProperties.FieldManager => FieldManager;

        #endregion

        #region 引用关系

        public System.Collections.Generic.IEnumerable<ReferenceRelationInfo> GetReferenceRelations()
        {
            return GetReferenceRelationsInternal();
        }

        #endregion

        #region 引用关系定义

        /// <summary>
        /// These fields are static in a generic class, so each closed type
        /// ReversableBusinessBase&lt;T&gt; gets its own list and its own lock.
        /// </summary>
        private static readonly object ReferenceRelationsLocks = new object();

        private static System.Collections.Generic.IList<ReferenceRelationInfo> _referenceRelations;

        private System.Collections.Generic.IEnumerable<ReferenceRelationInfo> GetReferenceRelationsInternal()
        {
            // Double-checked: the unlocked test skips the lock once the list exists, and the
            // second test inside the lock keeps two threads from both building it.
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

        /// <summary>
        /// The list is assigned before InitializeReferenceRelations fills it. The override runs on
        /// whichever instance asks first, and its result is shared by every instance of T.
        /// </summary>
        private void SetReferenceRelations()
        {
            _referenceRelations = new System.Collections.Generic.List<ReferenceRelationInfo>();
            InitializeReferenceRelations(_referenceRelations);
        }

        protected virtual void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
        {
        }

        #endregion
    }
}
