/*
 * Three view-model bases (a plain conductor, and OneActive and AllActive collection conductors)
 * build on the Model property from ConductorWithModelBase by listening to the model's own change
 * events. Each one attaches handlers for whichever of PropertyChanged, ChildChanged and
 * CollectionChanged the model implements. It attaches them in OnInitialize for a model assigned
 * earlier, and in OnModelChanged, which swaps them from the old model to the new one only once the
 * screen is initialized. It removes them when the screen is deactivated with close set. The plain
 * and AllActive variants also resolve an IEventAggregator from the IoC container during
 * initialization, subscribe when the instance implements IHandle, and unsubscribe on close.
 * Subclasses react to model changes by overriding the empty virtual handlers.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using Csla;
using Csla.Core;
using Torvoto.Services;
using Infrastructure = Torvoto.Infrastructure;
// ReSharper disable once CheckNamespace
namespace FenviDor.View
{
    /// <summary>
    /// UI View中Model绑定ViewModel通用基类,例如:<code>Conductor(of T).WithCollection(of T).OneActive(of TModel)</code>
    /// </summary>
    /// <typeparam name="T">Model / Item类</typeparam>
    /// <typeparam name="TModel">Model类字段,不可以为 Nothing</typeparam>
    public partial class ConductorWithModel<T, TModel> : ConductorWithModelBase<T, TModel>
        , IModelHost
        where T : class
        where TModel : class
    {
        /// <summary>
        /// Calls base first, so the Caliburn initialization of the conductor is done before any
        /// handlers are attached or any aggregator subscription is made.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Model已经赋值
            if (Model != null)
            {
                // OnModelChanged skips hooking until IsInitialized is true, so a model assigned
                // before activation would otherwise never get handlers.
                HookEvents(Model);
            }

            // 订阅 EventAggregator
            EventAggregator = Infrastructure.IoC.Resolve<IEventAggregator>();
            // The aggregator is stored even when the instance does not implement IHandle, but only
            // IHandle implementers are subscribed.
            if (this is IHandle)
            {
                EventAggregator.Subscribe(this);
            }
        }

        /// <summary>
        /// NonSerialized and NotUndoable keep the aggregator reference out of serialization and out
        /// of CSLA's undo snapshots.
        /// </summary>
        [NonSerialized, NotUndoable]
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// The setter is private and is assigned only in OnInitialize, so the value stays null
        /// until the first initialization; OnDeactivate checks for null for this reason.
        /// </summary>
        protected IEventAggregator EventAggregator
        {
            get { return _eventAggregator; }
            private set { _eventAggregator = value; }
        }

        #region IModelHost

        /// <summary>
        /// Explicit implementation that hands out the typed Model as object, for callers that only
        /// know IModelHost.
        /// </summary>
        object IModelHost.Model
        {
            get { return Model; }
        }

        #endregion IModelHost

        /// <summary>
        /// The old model is unhooked before the new one is hooked, so handlers fire only for the
        /// current model. For example, after initialization, going from model A to model B removes
        /// A's handlers and adds B's; before initialization neither is touched.
        /// </summary>
        protected override void OnModelChanged(TModel oldModel, TModel newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            if (IsInitialized)
            {
                if (oldModel != null)
                {
                    UnHookEvents(oldModel);
                }
                if (newModel != null)
                {
                    HookEvents(newModel);
                }
            }
        }

        /// <summary>
        /// Handlers and the aggregator subscription are removed only when close is true. A plain
        /// deactivation, such as switching to another item, keeps them, so an inactive screen still
        /// receives model events.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                if (Model != null)
                {
                    UnHookEvents(Model);
                }
                if (EventAggregator != null)
                {
                    EventAggregator.Unsubscribe(this);
                }
            }

            base.OnDeactivate(close);
        }

        /// <summary>
        /// Checks each interface on its own, so only the handlers for the events the model actually
        /// implements are removed.
        /// </summary>
        private void UnHookEvents(TModel model)
        {
            INotifyPropertyChanged npc = model as INotifyPropertyChanged;
            if (npc != null)
            {
                npc.PropertyChanged -= ModelOnPropertyChanged;
            }

            INotifyChildChanged ncc = model as INotifyChildChanged;
            if (ncc != null)
            {
                ncc.ChildChanged -= ModelOnChildChanged;
            }

            INotifyCollectionChanged ncoll = model as INotifyCollectionChanged;
            if (ncoll != null)
            {
                ncoll.CollectionChanged -= ModelOnCollectionChanged;
            }
        }

        /// <summary>
        /// Calling this twice for the same model attaches each handler twice, so every call is
        /// paired with UnHookEvents in the lifecycle methods.
        /// </summary>
        private void HookEvents(TModel model)
        {
            INotifyPropertyChanged npc = model as INotifyPropertyChanged;
            if (npc != null)
            {
                npc.PropertyChanged += ModelOnPropertyChanged;
            }

            INotifyChildChanged ncc = model as INotifyChildChanged;
            if (ncc != null)
            {
                ncc.ChildChanged += ModelOnChildChanged;
            }

            INotifyCollectionChanged ncoll = model as INotifyCollectionChanged;
            if (ncoll != null)
            {
                ncoll.CollectionChanged += ModelOnCollectionChanged;
            }
        }

        /// <summary>
        /// Empty by default; override to react to a property change on the current model.
        /// </summary>
        protected virtual void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Empty by default; override to react to a change raised by a child object of the model.
        /// </summary>
        protected virtual void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
        {
        }

        /// <summary>
        /// Empty by default; override to react when a collection model adds, removes or resets
        /// items.
        /// </summary>
        protected virtual void ModelOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }
    }

    public partial class ConductorWithModel<T, TModel>
    {
        /// <summary>
        /// Container only, mirroring ConductorWithModelBase&lt;T, TModel&gt;.Collection so that the
        /// nested names read like Caliburn's Conductor&lt;T&gt;.Collection.OneActive.
        /// </summary>
        public class Collection
        {
            /// <summary>
            /// UI View中Model绑定ViewModel通用基类 在提供了通用OneActive特性的基础上,监听Model的变更事件,例如:<code>Conductor(of T).WithCollection(of T).OneActive(of TModel)</code>
            /// </summary>
            /// <typeparam name="T">Model / Item类</typeparam>
            /// <typeparam name="TModel">Model类字段,不可以为 Nothing</typeparam>
            public class OneActive : ConductorWithModelBase<T, TModel>.Collection.OneActive, IModelHost
            {
                #region IModelHost

                object IModelHost.Model
                {
                    get { return Model; }
                }

                #endregion IModelHost

                /// <summary>
                /// Same hook timing as the plain conductor, but this variant resolves no event
                /// aggregator.
                /// </summary>
                protected override void OnInitialize()
                {
                    base.OnInitialize();

                    // Model已经赋值
                    if (Model != null)
                    {
                        HookEvents(Model);
                    }
                }

                /// <summary>
                /// Swaps the handlers from the old model to the new one only after initialization;
                /// before that, OnInitialize hooks whatever Model holds.
                /// </summary>
                protected override void OnModelChanged(TModel oldModel, TModel newModel)
                {
                    base.OnModelChanged(oldModel, newModel);
                    if (IsInitialized)
                    {
                        if (oldModel != null)
                        {
                            UnHookEvents(oldModel);
                        }
                        if (newModel != null)
                        {
                            HookEvents(newModel);
                        }
                    }
                }

                /// <summary>
                /// On close, only the model handlers are removed, because this variant holds no
                /// aggregator subscription.
                /// </summary>
                protected override void OnDeactivate(bool close)
                {
                    if (close)
                    {
                        if (Model != null)
                        {
                            UnHookEvents(Model);
                        }
                    }

                    base.OnDeactivate(close);
                }

                /// <summary>
                /// Removes only the handlers for the interfaces the model implements.
                /// </summary>
                private void UnHookEvents(TModel model)
                {
                    INotifyPropertyChanged npc = model as INotifyPropertyChanged;
                    if (npc != null)
                    {
                        npc.PropertyChanged -= ModelOnPropertyChanged;
                    }
                    INotifyChildChanged ncc = model as INotifyChildChanged;
                    if (ncc != null)
                    {
                        ncc.ChildChanged -= ModelOnChildChanged;
                    }
                    INotifyCollectionChanged ncoll = model as INotifyCollectionChanged;
                    if (ncoll != null)
                    {
                        ncoll.CollectionChanged -= ModelOnCollectionChanged;
                    }
                }

                /// <summary>
                /// Every call adds another subscription, so it must stay paired with UnHookEvents.
                /// </summary>
                private void HookEvents(TModel model)
                {
                    INotifyPropertyChanged npc = model as INotifyPropertyChanged;
                    if (npc != null)
                    {
                        npc.PropertyChanged += ModelOnPropertyChanged;
                    }
                    INotifyChildChanged ncc = model as INotifyChildChanged;
                    if (ncc != null)
                    {
                        ncc.ChildChanged += ModelOnChildChanged;
                    }
                    INotifyCollectionChanged ncoll = model as INotifyCollectionChanged;
                    if (ncoll != null)
                    {
                        ncoll.CollectionChanged += ModelOnCollectionChanged;
                    }
                }

                /// <summary>
                /// Override point for model property changes.
                /// </summary>
                protected virtual void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
                {
                }

                /// <summary>
                /// Override point for child changes.
                /// </summary>
                protected virtual void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
                {
                }

                /// <summary>
                /// Override point for collection changes.
                /// </summary>
                protected virtual void ModelOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
                {
                }
            }

            /// <summary>
            /// UI View中Model绑定ViewModel通用基类 在提供了通用AllActive特性的基础上，监听Model的变更事件并订阅EventAggregator。例如:<code>Conductor(of T).WithCollection(of T).AllActive(of TModel)</code>
            /// </summary>
            /// <typeparam name="T">Model / Item类</typeparam>
            /// <typeparam name="TModel">Model类字段,不可以为 Nothing</typeparam>
            public class AllActive : ConductorWithModelBase<T, TModel>.Collection.AllActive, IModelHost
            {
                /// <summary>
                /// NonSerialized and NotUndoable keep the aggregator out of serialization and out
                /// of CSLA undo state.
                /// </summary>
                [NonSerialized, NotUndoable]
                private IEventAggregator _eventAggregator;

                protected IEventAggregator EventAggregator
                {
                    get { return _eventAggregator; }
                    private set { _eventAggregator = value; }
                }

                #region IModelHost

                object IModelHost.Model
                {
                    get { return Model; }
                }

                #endregion IModelHost

                /// <summary>
                /// Hooks a model assigned before activation, then resolves the aggregator.
                /// </summary>
                protected override void OnInitialize()
                {
                    base.OnInitialize();

                    // Model已经赋值
                    if (Model != null)
                    {
                        HookEvents(Model);
                    }

                    // The aggregator is resolved again on every call, and OnDeactivate relies on
                    // this field being set.
                    EventAggregator = Infrastructure.IoC.Resolve<IEventAggregator>();
                    if (this is IHandle)
                    {
                        EventAggregator.Subscribe(this);
                    }
                }

                /// <summary>
                /// Moves the handlers from the old model to the new one once initialized.
                /// </summary>
                protected override void OnModelChanged(TModel oldModel, TModel newModel)
                {
                    base.OnModelChanged(oldModel, newModel);
                    if (IsInitialized)
                    {
                        if (oldModel != null)
                        {
                            UnHookEvents(oldModel);
                        }
                        if (newModel != null)
                        {
                            HookEvents(newModel);
                        }
                    }
                }

                /// <summary>
                /// On close, removes the model handlers and the aggregator subscription before the
                /// base deactivation runs.
                /// </summary>
                protected override void OnDeactivate(bool close)
                {
                    if (close)
                    {
                        if (Model != null)
                        {
                            UnHookEvents(Model);
                        }

                        EventAggregator.Unsubscribe(this);
                    }

                    base.OnDeactivate(close);
                }

                /// <summary>
                /// Removes the handlers for each interface the model implements.
                /// </summary>
                private void UnHookEvents(TModel model)
                {
                    INotifyPropertyChanged npc = model as INotifyPropertyChanged;
                    if (npc != null)
                    {
                        npc.PropertyChanged -= ModelOnPropertyChanged;
                    }
                    INotifyChildChanged ncc = model as INotifyChildChanged;
                    if (ncc != null)
                    {
                        ncc.ChildChanged -= ModelOnChildChanged;
                    }
                    INotifyCollectionChanged ncoll = model as INotifyCollectionChanged;
                    if (ncoll != null)
                    {
                        ncoll.CollectionChanged -= ModelOnCollectionChanged;
                    }
                }

                /// <summary>
                /// Adds one subscription per implemented interface on each call.
                /// </summary>
                private void HookEvents(TModel model)
                {
                    INotifyPropertyChanged npc = model as INotifyPropertyChanged;
                    if (npc != null)
                    {
                        npc.PropertyChanged += ModelOnPropertyChanged;
                    }
                    INotifyChildChanged ncc = model as INotifyChildChanged;
                    if (ncc != null)
                    {
                        ncc.ChildChanged += ModelOnChildChanged;
                    }
                    INotifyCollectionChanged ncoll = model as INotifyCollectionChanged;
                    if (ncoll != null)
                    {
                        ncoll.CollectionChanged += ModelOnCollectionChanged;
                    }
                }

                /// <summary>
                /// Override point for model property changes.
                /// </summary>
                protected virtual void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
                {
                }

                /// <summary>
                /// Override point for child changes.
                /// </summary>
                protected virtual void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
                {
                }

                /// <summary>
                /// Override point for collection changes.
                /// </summary>
                protected virtual void ModelOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
                {
                }
            }
        }
    }
}
