/*
 * Forwards model events to overridable handlers. Once the screen is initialized, it hooks
 * PropertyChanged, ChildChanged and CollectionChanged on whichever of those interfaces the model
 * implements. It moves the hooks when Model is replaced, and removes them, together with the
 * event-aggregator subscription, when the screen closes.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Csla;
using Csla.Core;
using Torvoto.Services;
using Torvoto.Infrastructure;

namespace FenviDor.View
{
    public class ScreenWithModel<TModel> : ScreenWithModelBase<TModel> where TModel : class
    {        
        /// <summary>
        /// Excluded from CSLA undo snapshots and from serialization.
        /// </summary>
        [NotUndoable]
        [NonSerialized]
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Override this method to perform initialization.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // A model assigned before initialization is hooked here, because OnModelChanged hooks
            // nothing until IsInitialized is set; this way such a model is hooked once.
            if (Model != null)
            {
                HookEvents(Model);
            }

            // The aggregator is resolved at initialization, and the screen subscribes only if it
            // implements IHandle. The subscription is removed in OnDeactivate on close.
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
        
        protected override void OnModelChanged(TModel oldModel, TModel newModel)
        {
            base.OnModelChanged(oldModel, newModel);

            // Before initialization no hooks exist yet, so nothing is moved; OnInitialize later
            // hooks whichever model is current at that point.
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

        protected override void OnDeactivate(Boolean close)
        {
            // Hooks and the subscription are removed only on close; a plain deactivation keeps
            // them. The null-conditional covers a close before initialization, when no aggregator
            // has been resolved.
            if (close)
            {
                if (Model != null)
                {
                    UnHookEvents(Model);
                }

                EventAggregator?.Unsubscribe(this);
            }

            base.OnDeactivate(close);
        }

        /// <summary>
        /// Each removal does nothing for an interface the model does not implement or for a handler
        /// that was never added.
        /// </summary>
        private void UnHookEvents(TModel model)
        {
            var notifying = model as INotifyPropertyChanged;
            if (notifying != null)
            {
                notifying.PropertyChanged -= ModelOnPropertyChanged;
            }

            var editableRoot = model as INotifyChildChanged;
            if (editableRoot != null)
            {
                editableRoot.ChildChanged -= ModelOnChildChanged;
            }

            var observableList = model as INotifyCollectionChanged;
            if (observableList != null)
            {
                observableList.CollectionChanged -= ModelOnCollectionChanged;
            }
        }

        private void HookEvents(TModel model)
        {
            var notifying = model as INotifyPropertyChanged;
            if (notifying != null)
            {
                notifying.PropertyChanged += ModelOnPropertyChanged;
            }

            var editableRoot = model as INotifyChildChanged;
            if (editableRoot != null)
            {
                editableRoot.ChildChanged += ModelOnChildChanged;
            }

            var observableList = model as INotifyCollectionChanged;
            if (observableList != null)
            {
                observableList.CollectionChanged += ModelOnCollectionChanged;
            }
        }

        protected virtual void ModelOnPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {

        }

        protected virtual void ModelOnChildChanged(Object sender, ChildChangedEventArgs e)
        {
            
        }

        protected virtual void ModelOnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            
        }

    }
}
