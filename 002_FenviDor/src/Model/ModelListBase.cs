/*
 * Abstract CSLA list base that adds undo recording, project reference tracking and behaviors. Each
 * list mutation override performs the change and, while Transaction.Current is open and
 * unfinished, records a ModelListEdit or ModelListRangeEdit; the internal Base* methods perform
 * the same changes with no edit recorded. Once a project context is set, items added to the list
 * are enrolled in that context and removed or replaced items are released. EnableReference and
 * DisableReference cascade to the items and raise events through a ReferenceStrategy. The strategy
 * and the behavior manager are non-serialized, so they are rebuilt both in Initialize and in
 * OnDeserialized. Save always throws, and subclasses use SaveCore.
 */
#region Imports

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Project;
using Torvoto.Annotations;
using FenviDor.Reference;
using FenviDor.UndoRedo;
using FenviDor.Xaml;
using Reversible;
using Reversible.Extensions;

#endregion

namespace FenviDor.Model
{
    #region Model List Base

    /// <summary>
    /// ModelListBase.
    /// </summary>
    /// <typeparam name="T">The type of the t.</typeparam>
    /// <typeparam name="TC">The type of the C.</typeparam>
    [Serializable]
    public abstract class ModelListBase<T, TC> : Csla.BusinessListBase<T, TC>, IReferenceAware, IHasParent, ICheckRulesEx
        where T : ModelListBase<T, TC>
        where TC : global::Csla.Core.IEditableBusinessObject
    {
        /// <summary>
        /// The instance is shared by every list and raised after each move, to report that indexer
        /// values changed.
        /// </summary>
        private static readonly PropertyChangedEventArgs ItemsChangedEventArgs = new PropertyChangedEventArgs("Item[]");

        /// <summary>
        /// The project context is neither serialized nor restored by CSLA undo, so a deserialized
        /// list comes back unreferenced. IsReferenced is derived from this field.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private IHmiProject _projectContext;
        /// <summary>
        /// The reference events add and remove handlers directly on this field, so it must be
        /// created by Initialize or OnDeserialized before anyone subscribes.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        [NotNull]
        private IReferenceStrategy _referenceStrategy;

        /// <summary>
        /// The field is created only in InitBehavior, and every behavior accessor delegates to it.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private IModelBehaviorManager _behaviorManager;

        /// <summary>
        /// BusinessListBase的GetRange方法没有拷贝DeletedList等，这里重新写一个。
        /// </summary>
        /// <param name="index">起始下标。</param>
        /// <param name="count">要复制的数量。</param>
        /// <returns>列表的拷贝。</returns>
        public List<TC> GetRange(int index, int count)
        {
            // Copies item references from the live Items only. Skip and Take clamp the range, so
            // with 5 items GetRange(3, 10) returns 2 items instead of throwing. A negative count
            // still throws from the List constructor.
            var result = new List<TC>(count);
            result.AddRange(Items.Skip(index).Take(count));
            return result;
        }

        #region 与IReferenceAware同步的方法。

        /// <summary>
        /// 设置引用状态。若设置了项目上下文时原对象也是引用状态，则会抛出异常。
        /// </summary>
        /// <param name="refa">IReferenceAware对象。</param>
        /// <param name="state">引用状态。</param>
        /// <param name="projectContext">设置引用时的项目上下文。</param>
        private static void SetReferenceState(IReferenceAware refa, bool state, IHmiProject projectContext)
        {
            // When state is true, an unreferenced object is enrolled, one already in the same
            // context is left alone, and one in another context throws. When state is false, only
            // a referenced object is released.
            if (state)
            {
                if (!refa.IsReferenced)
                {
                    refa.EnableReference(projectContext);
                }
                else if (refa.ProjectContext != projectContext)
                {
                    throw new NotSameProjectContextReferenceException();
                }
            }
            else
            {
                if (refa.IsReferenced)
                {
                    refa.DisableReference();
                }
            }
        }

        #endregion

        #region 拦截器线索集；4个增删改查操作

        /// <summary>
        /// Insert item to control list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        protected override void InsertItem(int index, TC item)
        {
            // The edit is recorded after the insert has succeeded. -1 fills the old-index slot,
            // which only moves use.
            var transaction = Transaction.Current;
            BaseInsertItem(index, item);
            if (transaction != null && !transaction.IsFinished)
            {
                var edit = new ModelListEdit<T, TC>(ListEditAction.Add, (T) this, item, index, -1);
                transaction.AddEdit(edit);
            }
        }

        /// <summary>
        /// base.InsertItem runs first. If the item is still in DeletedList from an earlier removal,
        /// it is taken back out so a later save does not delete it, and its EditLevelAdded is
        /// lowered by one.
        /// </summary>
        internal void BaseInsertItem(int index , TC item)
        {
            base.InsertItem(index, item);
            //移动项不需要记入EditAdded和DeletedList。
            if (DeletedList.Contains(item))
            {
                DeletedList.Remove(item);
                item.EditLevelAdded--;
            }
            // Setting DisableReferencedTrigger lets a caller insert items without enrolling them
            // in the project context.
            if (!DisableReferencedTrigger)
            {
                InsertItemReferenceCore(item);
            }
        }

        private void InsertItemReferenceCore(TC item)
        {
            // An unreferenced list leaves its items' reference state untouched.
            if (!IsReferenced)
            {
                return;
            }
            var refa = item as IReferenceAware;
            if (refa != null)
            {
                SetReferenceState(refa, true, ProjectContext);
            }
            // While a transaction is being reversed, the reinserted item is also reported as
            // affected to FsTransaction.
            if (Transaction.IsReversing && IsReferenced)
            {
                FsTransaction.AddAffectedModel(item);
            }
        }

        /// <summary>
        /// Remove item from control list.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read before base.RemoveItem, because afterwards it is no longer in
            // Items.
            TC item = Items[index];
            base.RemoveItem(index);
            var transaction = Transaction.Current;
            if (!DisableReferencedTrigger)
            {
                RemoveItemReferenceCore(item);
            }
            // While ClearItems runs, individual removals record nothing, because the clear records
            // one range edit covering every item.
            if (transaction != null && !transaction.IsFinished && !IsClearingItems)
            {
                var edit = new ModelListEdit<T, TC>(ListEditAction.Remove, (T) this, item, index, -1);
                transaction.AddEdit(edit);
            }
        }

        /// <summary>
        /// 删除暂存条目，不需要记录删除动作。
        /// </summary>
        public void ClearDelete()
        {
            // Pending deletions are dropped without recording any edit, so a later save will not
            // delete those items. A null DeletedList is tolerated.
            DeletedList?.Clear();
        }

        /// <summary>
        /// This counterpart records no edit. Unlike RemoveItem, it releases the item's reference
        /// regardless of DisableReferencedTrigger.
        /// </summary>
        internal void BaseRemoveItem(int index)
        {
            TC item = Items[index];
            base.RemoveItem(index);
            RemoveItemReferenceCore(item);
        }

        private void RemoveItemReferenceCore(TC itemToRemove)
        {
            if (!IsReferenced)
            {
                return;
            }
            var refa = itemToRemove as IReferenceAware;
            if (refa != null)
            {
                SetReferenceState(refa, false, ProjectContext);
            }
        }

        /// <summary>
        /// Moves item in the control list.
        /// </summary>
        /// <param name="oldIndex">Index of the old.</param>
        /// <param name="newIndex">Index of the new.</param>
        /// <seealso cref="System.Collections.ObjectModel.ObservableCollection{T}.MoveItem(int, int)"/>
        override protected void MoveItem(int oldIndex, int newIndex)
        {
            // The move is done directly on Items instead of through removal and insertion, so the
            // item never passes through DeletedList and its reference state is unchanged.
            // CheckReentrancy refuses changes made from inside a CollectionChanged handler.
            CheckReentrancy();
            TC item = Items[oldIndex];
            var transaction = Transaction.Current;
            if (transaction != null && !transaction.IsFinished)
            {
                Items.RemoveAt(oldIndex);
                Items.Insert(newIndex, item);
                // A move is recorded by its two indexes alone, so the item slot is left as
                // default. For [A, B, C] with MoveItem(0, 2), the list becomes [B, C, A] and the
                // edit stores newIndex 2 and oldIndex 0.
                transaction.AddEdit(new ModelListEdit<T, TC>(ListEditAction.Move, (T) this, default(TC), newIndex, oldIndex));
            }
            else
            {
                Items.RemoveAt(oldIndex);
                Items.Insert(newIndex, item);
            }
            OnPropertyChanged(ItemsChangedEventArgs);
            // A single Move notification with both indexes is raised instead of a remove followed
            // by an add.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move,
                                                                     item, newIndex, oldIndex));
        }

        /// <summary>
        /// Same in-place move and notifications as MoveItem, but no edit is recorded.
        /// </summary>
        internal void BaseMoveItem(int oldIndex, int newIndex)
        {
            CheckReentrancy();
            TC item = Items[oldIndex];
            Items.RemoveAt(oldIndex);
            Items.Insert(newIndex, item);
            OnPropertyChanged(ItemsChangedEventArgs);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move,
                                                                     item, newIndex, oldIndex));
        }

        /// <summary>
        /// Clears all items in the control list.
        /// </summary>
        /// <seealso cref="System.Collections.ObjectModel.ObservableCollection{T}.ClearItems()"/>
        protected override void ClearItems()
        {
            var transaction = Transaction.Current;
            if (transaction != null && !transaction.IsFinished)
            {
                //先于BaseClearItems调用，否则就取不到里面的项。
                List<TC> oldItems = GetRange(0, Count);
                // IsClearingItems stays true for the whole base clear, so any RemoveItem calls
                // made during it skip their own edits. The single range edit records all old items
                // starting at index 0.
                IsClearingItems = true;
                base.ClearItems();
                IsClearingItems = false;
                transaction.AddEdit(new ModelListRangeEdit<T, TC>(ListEditAction.Remove, (T) this, oldItems, 0));
            }
            else
            {
                base.ClearItems();
            }
        }

        /// <summary>
        /// Clears through the base class without snapshotting the items or recording a range edit.
        /// </summary>
        internal void BaseClearItems()
        {
            base.ClearItems();
        }

        /// <summary>
        /// Sets item at specified position in the control list.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        override protected void SetItem(int index, TC item)
        {
            var transaction = Transaction.Current;
            // The old item is read before replacement so the edit can restore it and its reference
            // can be released.
            TC oldItem = this[index];
            if (transaction != null && !transaction.IsFinished)
            {
                base.SetItem(index, item);
                transaction.AddEdit(new ModelListEdit<T, TC>(ListEditAction.Set, (T) this, oldItem, index, -1));
            }
            else
            {
                base.SetItem(index, item);
            }
            // The reference update runs after the set in both branches. For a referenced list
            // where A is replaced by B, A is released and B is enrolled.
            SetItemReferenceCore(item, oldItem);
        }

        /// <summary>
        /// Unlike SetItem, this updates references before the set and records no edit.
        /// </summary>
        internal void BaseSetItem(int index, TC item)
        {
            TC oldItem = this[index];
            SetItemReferenceCore(item, oldItem);
            base.SetItem(index, item);
        }

        private void SetItemReferenceCore(TC item, TC oldItem)
        {
            if (!IsReferenced)
            {
                return;
            }
            /*
             * 和InsertItem类似。
             * 
             * */
            var oldRefa = oldItem as IReferenceAware;
            // The references are compared as objects, so assigning the same instance to its own
            // slot keeps it referenced instead of releasing it and enrolling it again.
            if (oldRefa != null && (object)oldItem != (object)item)
            {
                SetReferenceState(oldRefa, false, ProjectContext);
            }
            var refa = item as IReferenceAware;
            if (refa != null)
            {
                // IsReferenced is always true at this point, so the new item is enrolled. It
                // throws NotSameProjectContextReferenceException if the item is already referenced
                // in another project.
                SetReferenceState(refa, IsReferenced, ProjectContext);
            }
        }

        #endregion

        /// <exception cref="InvalidOperationException">UnSupported Save Operation.</exception>
        public override T Save()
        {
            // Every Save call on this type fails, so subclasses expose saving through SaveCore.
            throw new InvalidOperationException("UnSupported Save Operation.");
        }

        /// <summary>
        /// 执行保存操作逻辑。
        /// </summary>
        /// <returns>保存完后的对象。</returns>
        [NotNull]
        protected T SaveCore()
        {
            //我们需要保存类型安全的对象；在基类的Save()里返回的是object类型，容易产生错误。
            T rethis = (T) this;
            // A busy object cannot be saved. A child list is updated in place and keeps this
            // instance. A root list gets back whatever object DataPortal.Update returns, which can
            // be a different instance, so callers must use the return value.
            if (IsBusy)
                throw new InvalidOperationException(Csla.Properties.Resources.BusyObjectsMayNotBeSaved);
            if (IsChild)
            {
                DataPortal.UpdateChild(this);
            }
            else
            {
                rethis = (T) DataPortal.Update(this);
            }
            // Saved is raised with the resulting object and no error, once for either path.
            OnSaved(rethis, null, null);
            return rethis;
        }

        /// <summary>
        /// 是否是通过Clear方法而清除所有元素的过程进行中。
        /// </summary>
        /// <value>
        /// 	<see langword="true" /> if this instance is clearing item; otherwise, <see langword="false" />.
        /// </value>
        protected bool IsClearingItems
        {
            // Set only around base.ClearItems inside ClearItems when a transaction is recording.
            get;
            set;
        }

        #region IReferenceAware Members

        /// <summary>
        /// 获取被引用状态。
        /// 若状态为true，则ProjectContext有效（不为空），否则无效（为空）。
        /// </summary>
        public bool IsReferenced
        {
            // The list counts as referenced exactly when it has a project context, so the two can
            // never disagree.
            get { return ProjectContext != null; }
        }

        /// <summary>
        /// 临时取消引用事件时，设置为真。设置完OperationContext对象后设置为假。
        /// </summary>
        /// <value>
        /// 	<see langword="true" /> if need disable reference name trigger; otherwise, <see langword="false" />.
        /// </value>
        public bool DisableReferencedTrigger
        {
            // The flag is read only by BaseInsertItem and RemoveItem. BaseRemoveItem, SetItem and
            // BaseSetItem update references whatever its value.
            get;
            set;
        }

        /// <summary>
        /// 获取项目上下文。
        /// 该属性与IsReferenced属性相配对。IsReferenced为真等价于ProjectContext属性值不为空。
        /// </summary>
        public IHmiProject ProjectContext
        {
            get
            {
                return _projectContext;
            }
            // Assigning the same context raises nothing. A real change raises notifications for
            // both ProjectContext and IsReferenced, since the latter is derived from it.
            private set
            {
                if (value == _projectContext)
                {
                    return;
                }
                _projectContext = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProjectContext"));
                OnPropertyChanged(new PropertyChangedEventArgs("IsReferenced"));
            }
        }

        private void InitReferenceStrategy()
        {
            // Each call creates a fresh strategy, so handlers attached before deserialization do
            // not carry over.
            _referenceStrategy = new ReferenceStrategy(this);
        }
        /// <summary>
        /// 添加观察者。
        /// </summary>
        public event EventHandler Referencing
        {
            // Each reference event is a pass-through to the strategy's matching event.
            add { _referenceStrategy.Referencing += value; }
            remove { _referenceStrategy.Referencing -= value; }
        }

        /// <summary>
        /// Occurs when referenced.
        /// </summary>
        public event EventHandler<ReferenceEventArgs> Referenced
        {
            add { _referenceStrategy.Referenced += value; }
            remove { _referenceStrategy.Referenced -= value; }
        }

        /// <summary>
        /// Occurs when un referencing.
        /// </summary>
        public event EventHandler<ReferenceEventArgs> UnReferencing
        {
            add { _referenceStrategy.UnReferencing += value; }
            remove { _referenceStrategy.UnReferencing -= value; }
        }

        /// <summary>
        /// Occurs when un referenced.
        /// </summary>
        public event EventHandler UnReferenced
        {
            add { _referenceStrategy.UnReferenced += value; }
            remove { _referenceStrategy.UnReferenced -= value; }
        }

        /// <summary>
        /// 设置引用状态为真。
        /// </summary>
        /// <param name="projectContext">项目上下文。</param>
        /// <exception cref="ArgumentNullException"><paramref name="projectContext"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">Already reference.Please disableReference first.</exception>
        /// <exception cref="NotSameProjectContextReferenceException">Not the same project context.</exception>
        public void EnableReference(IHmiProject projectContext)
        {
            // The order is fixed: validate, raise Referencing, set the context, enroll the items,
            // then raise Referenced. The list is therefore already referenced when its items are
            // enrolled.
            if (projectContext == null)
            {
                throw new ArgumentNullException("projectContext");
            }
            if (ProjectContext != null)
            {
                throw new InvalidOperationException("Already reference.Please disableReference first.");
            }
            OnReferencingCore();
            ProjectContext = projectContext;

            //假设集合中是IReferenceAware的子类
            foreach (IReferenceAware item in this.Distinct().OfType<IReferenceAware>())
            {
                if (!item.IsReferenced)
                {
                    item.EnableReference(projectContext);
                }
                else if (item.ProjectContext != projectContext)
                {
                    throw new NotSameProjectContextReferenceException();
                }
            }

            OnReferencedCore(projectContext);
        }

        private void OnReferencingCore()
        {
            OnReferencing();
            _referenceStrategy.NotifyReferencing();
        }

        /// <summary>
        /// Called when referencing.
        /// </summary>
        protected virtual void OnReferencing()
        {
        }

        private void OnReferencedCore(IHmiProject projectContext)
        {
            OnReferenced(projectContext);
            _referenceStrategy.NotifyReferenced(new ReferenceEventArgs(projectContext));
        }

        /// <summary>
        /// Called when referenced.
        /// </summary>
        /// <param name="projectContext">The project context.</param>
        protected virtual void OnReferenced(IHmiProject projectContext)
        {
        }

        /// <summary>
        /// 取消引用状态，假。
        /// </summary>
        /// <exception cref="InvalidOperationException">Not referenced yet.Please enableReference first.</exception>
        public void DisableReference()
        {
            // The order mirrors EnableReference: raise UnReferencing with the old context, clear
            // the context, release the items, then raise UnReferenced.
            if (ProjectContext == null)
            {
                throw new InvalidOperationException("Not referenced yet.Please enableReference first.");
            }
            OnUnReferencingCore(ProjectContext);
            ProjectContext = null;
            // Only items still referenced are released, whatever their context, so an item
            // released elsewhere does not throw from DisableReference.
            foreach (IReferenceAware item in this.Distinct().OfType<IReferenceAware>().Where(refa => refa.IsReferenced))
            {
                item.DisableReference();
            }
            OnUnReferencedCore();
        }

        private void OnUnReferencingCore(IHmiProject oldProjectContext)
        {
            OnUnReferencing(oldProjectContext);
            _referenceStrategy.NotifyUnReferencing(new ReferenceEventArgs(oldProjectContext));
        }

        /// <summary>
        /// Called when un referencing.
        /// </summary>
        /// <param name="oldProjectContext">The old project context.</param>
        protected virtual void OnUnReferencing(IHmiProject oldProjectContext)
        {
        }

        private void OnUnReferencedCore()
        {
            OnUnReferenced();
            _referenceStrategy.NotifyUnReferenced();
        }

        /// <summary>
        /// Called when un referenced.
        /// </summary>
        protected virtual void OnUnReferenced()
        {
        }

        #endregion
        /// <summary>
        /// The explicit IHasParent implementation makes ModelHelper.GetParent return the CSLA
        /// Parent of this list through its first, interface-based check.
        /// </summary>
        object IHasParent.Parent
        {
            get { return Parent; }
        }

        #region FetchOperator

        /// <summary>
        /// This child fetch takes a DefaultXamlSchemaContext and loads nothing, so the list stays
        /// empty.
        /// </summary>
        private void Child_Fetch(DefaultXamlSchemaContext fetchParam)
        {
        }

        #endregion
        /// <summary>
        /// Items are gathered into lists before any rule check runs, so checks that change the list
        /// cannot break the enumeration.
        /// </summary>
        void ICheckRulesEx.CheckRulesRecursively()
        {
            //先收集子元素，然后再遍历。这样防止遍历的时候集合发生改变。
            var recursiveItems = new List<ICheckRulesEx>();
            var checkItems = new List<ICheckRules>();
            foreach (TC model in this)
            {
                // An item that implements ICheckRulesEx gets only CheckRulesRecursively, never a
                // separate CheckRules call. Items implementing neither interface are skipped.
                var ie = model as ICheckRulesEx;
                if (ie != null)
                {
                    recursiveItems.Add(ie);
                    continue;
                }
                var i = model as ICheckRules;
                if (i != null)
                {
                    checkItems.Add(i);
                    continue;
                }
            }
            // All recursive checks finish before any plain CheckRules call starts.
            foreach (var ee in recursiveItems)
            {
                ee.CheckRulesRecursively();
            }
            foreach (var e in checkItems)
            {
                e.CheckRules();
            }
        }

        #region 行为

        protected override void Initialize()
        {
            // The reference strategy is created before behaviors, so AttachBehaviors overrides can
            // already subscribe to reference events.
            base.Initialize();
            InitReferenceStrategy();
            InitBehavior();
        }

        protected override void OnDeserialized()
        {
            // Rebuilds the non-serialized strategy and behavior manager, which are null after
            // deserialization.
            base.OnDeserialized();
            InitReferenceStrategy();
            InitBehavior();
        }

        private void InitBehavior()
        {
            // The manager is stored in the field before Init runs and before AttachBehaviors, so
            // both already see it.
            var modelBehaviorManager = new ModelBehaviorManager();
            _behaviorManager = modelBehaviorManager;
            modelBehaviorManager.Init(GetType(), this);
            AttachBehaviors();
        }

        /// <summary>
        /// Attaches the behaviors.
        /// </summary>
        // 2013/7/29: 将AttachBehaviors的调用移到InitBehavior的最下方，确保AttachBehaviors曝露给子类时，
        // 构造行为已经完成，子类可以在此时做需要的操作。
        protected virtual void AttachBehaviors()
        {
        }

        /// <summary>
        /// 把实例行为（Instance Behavior）添加到此Model中。
        /// <para>同时写入类型和实例行为的值。</para>
        /// </summary>
        /// <param name="behavior">要添加的行为。</param>
        /// <exception cref="ArgumentNullException"><paramref name="behavior"/> is <see langword="null"/>.</exception>
        public void AddBehavior([NotNull]object behavior)
        {
            if ( behavior == null )
            {
                throw new ArgumentNullException("behavior");
            }
            // The behavior is stored through the manager created in InitBehavior.
            _behaviorManager.AddBehavior(behavior);
        }

        /// <summary>
        /// Returns whatever the behavior manager returns for the given type.
        /// </summary>
        [NotNull]
        public object GetBehavior([NotNull]Type behaviorType)
        {
            return _behaviorManager.GetBehavior(behaviorType);
        }

        /// <summary>
        /// 换换成特定类型的行为。
        /// </summary>
        /// <typeparam name="TType">The type.</typeparam>
        /// <returns>The result.</returns>
        [NotNull]
        public TType GetBehavior<TType>()
        {
            // Typed form of GetBehavior, delegated to the manager.
            return _behaviorManager.GetBehavior<TType>();
        }

        [NotNull]
        public IEnumerable<object> GetBehaviors([NotNull]Type behaviorType)
        {
            // Returns every behavior the manager holds for the given type.
            return _behaviorManager.GetBehaviors(behaviorType);
        }

        [NotNull]
        public IEnumerable<TType> GetBehaviors<TType>()
        {
            // Typed form of GetBehaviors, delegated to the manager.
            return _behaviorManager.GetBehaviors<TType>();
        }

        #endregion
    }

    #endregion
}
