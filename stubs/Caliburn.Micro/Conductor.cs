// Stand-in for Caliburn.Micro's conductors: Conductor<T>, Conductor<T>.Collection.OneActive/AllActive and the close strategy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Caliburn.Micro
{
    public class ActivationProcessedEventArgs : EventArgs
    {
        public object Item { get; set; }
        public bool Success { get; set; }
    }

    public interface IConductor : IParent, INotifyPropertyChangedEx
    {
        void ActivateItem(object item);
        void DeactivateItem(object item, bool close);
        event EventHandler<ActivationProcessedEventArgs> ActivationProcessed;
    }

    public interface IHaveActiveItem
    {
        object ActiveItem { get; set; }
    }

    public interface IConductActiveItem : IConductor, IHaveActiveItem
    {
    }

    public interface ICloseStrategy<T>
    {
        /// <summary>Asks each item in turn; the callback gets whether all may close and those to close anyway.</summary>
        void Execute(IEnumerable<T> toClose, System.Action<bool, IEnumerable<T>> callback);
    }

    public class DefaultCloseStrategy<T> : ICloseStrategy<T>
    {
        private readonly bool closeConductedItems;

        public DefaultCloseStrategy(bool closeConductedItems = false)
        {
            this.closeConductedItems = closeConductedItems;
        }

        public void Execute(IEnumerable<T> toClose, System.Action<bool, IEnumerable<T>> callback)
        {
            var closable = new List<T>();
            var all = true;
            var items = toClose.ToList();
            Ask(items, 0, closable, all, callback);
        }

        private void Ask(List<T> items, int index, List<T> closable, bool all, System.Action<bool, IEnumerable<T>> callback)
        {
            while (index < items.Count)
            {
                var item = items[index++];
                var guard = item as IGuardClose;
                if (guard == null)
                {
                    closable.Add(item);
                    continue;
                }
                var answered = false;
                var answer = false;
                var next = index;
                guard.CanClose(canClose =>
                {
                    if (canClose)
                    {
                        closable.Add(item);
                    }
                    if (answered)
                    {
                        // a late answer carries the walk on from here
                        Ask(items, next, closable, all && canClose, callback);
                    }
                    else
                    {
                        answer = canClose;
                        answered = true;
                    }
                });
                if (!answered)
                {
                    answered = true;
                    return;
                }
                all = all && answer;
            }
            // the willing items are handed on to be closed only where the strategy was made to close conducted items
            callback(all, closeConductedItems ? closable : new List<T>());
        }
    }

    /// <summary>
    /// A screen that conducts children: activates them with itself and asks them before it closes. (Named apart from
    /// FenviDor.View.ConductorBase&lt;TModel&gt;, which files see beside this namespace; no caller names this base.)
    /// </summary>
    public abstract class ItemConductorBase<T> : Screen, IConductor, IParent<T> where T : class
    {
        private ICloseStrategy<T> closeStrategy;

        public ICloseStrategy<T> CloseStrategy
        {
            get { return closeStrategy ?? (closeStrategy = new DefaultCloseStrategy<T>()); }
            set { closeStrategy = value; }
        }

        public event EventHandler<ActivationProcessedEventArgs> ActivationProcessed = delegate { };

        void IConductor.ActivateItem(object item)
        {
            ActivateItem((T)item);
        }

        void IConductor.DeactivateItem(object item, bool close)
        {
            DeactivateItem((T)item, close);
        }

        public abstract void ActivateItem(T item);

        public abstract void DeactivateItem(T item, bool close);

        public abstract IEnumerable<T> GetChildren();

        IEnumerable IParent.GetChildren()
        {
            return GetChildren();
        }

        protected virtual void OnActivationProcessed(T item, bool success)
        {
            if (item == null)
            {
                return;
            }
            ActivationProcessed(this, new ActivationProcessedEventArgs { Item = item, Success = success });
        }

        /// <summary>Makes this conductor the parent of the item.</summary>
        protected virtual T EnsureItem(T newItem)
        {
            var child = newItem as IChild;
            if (child != null && child.Parent != this)
            {
                child.Parent = this;
            }
            return newItem;
        }
    }

    public abstract class ConductorBaseWithActiveItem<T> : ItemConductorBase<T>, IConductActiveItem where T : class
    {
        private T activeItem;

        public T ActiveItem
        {
            get { return activeItem; }
            set { ActivateItem(value); }
        }

        object IHaveActiveItem.ActiveItem
        {
            get { return ActiveItem; }
            set { ActiveItem = (T)value; }
        }

        /// <summary>Deactivates (or closes) the current item and activates the new one when this conductor is active.</summary>
        protected virtual void ChangeActiveItem(T newItem, bool closePrevious)
        {
            ScreenExtensions.TryDeactivate(activeItem, closePrevious);
            newItem = EnsureItem(newItem);
            if (IsActive)
            {
                ScreenExtensions.TryActivate(newItem);
            }
            activeItem = newItem;
            NotifyOfPropertyChange("ActiveItem");
            OnActivationProcessed(activeItem, true);
        }
    }

    /// <summary>Conducts one item at a time; activating another closes the current one.</summary>
    public partial class Conductor<T> : ConductorBaseWithActiveItem<T> where T : class
    {
        public override void ActivateItem(T item)
        {
            if (item != null && item.Equals(ActiveItem))
            {
                if (IsActive)
                {
                    ScreenExtensions.TryActivate(item);
                    OnActivationProcessed(item, true);
                }
                return;
            }
            CloseStrategy.Execute(ActiveOnly(), (canClose, items) =>
            {
                if (canClose)
                {
                    ChangeActiveItem(item, true);
                }
                else
                {
                    OnActivationProcessed(item, false);
                }
            });
        }

        public override void DeactivateItem(T item, bool close)
        {
            if (item == null || !item.Equals(ActiveItem))
            {
                return;
            }
            CloseStrategy.Execute(ActiveOnly(), (canClose, items) =>
            {
                if (canClose)
                {
                    ChangeActiveItem(default(T), close);
                }
            });
        }

        public override void CanClose(System.Action<bool> callback)
        {
            CloseStrategy.Execute(ActiveOnly(), (canClose, items) => callback(canClose));
        }

        protected override void OnActivate()
        {
            ScreenExtensions.TryActivate(ActiveItem);
        }

        protected override void OnDeactivate(bool close)
        {
            ScreenExtensions.TryDeactivate(ActiveItem, close);
        }

        public override IEnumerable<T> GetChildren()
        {
            return ActiveOnly();
        }

        private T[] ActiveOnly()
        {
            return ActiveItem == null ? new T[0] : new[] { ActiveItem };
        }

        public partial class Collection
        {
            /// <summary>Conducts many items of which one is active; closing the active one activates a neighbour.</summary>
            public class OneActive : ConductorBaseWithActiveItem<T>
            {
                private readonly BindableCollection<T> items = new BindableCollection<T>();

                public OneActive()
                {
                    items.CollectionChanged += (s, e) => Adopt(e);
                }

                public IObservableCollection<T> Items
                {
                    get { return items; }
                }

                private void Adopt(NotifyCollectionChangedEventArgs e)
                {
                    if (e.Action == NotifyCollectionChangedAction.Reset)
                    {
                        foreach (var item in items)
                        {
                            SetParent(item, this);
                        }
                        return;
                    }
                    if (e.OldItems != null)
                    {
                        foreach (var item in e.OldItems)
                        {
                            SetParent(item, null);
                        }
                    }
                    if (e.NewItems != null)
                    {
                        foreach (var item in e.NewItems)
                        {
                            SetParent(item, this);
                        }
                    }
                }

                public override IEnumerable<T> GetChildren()
                {
                    return items;
                }

                public override void ActivateItem(T item)
                {
                    if (item != null && item.Equals(ActiveItem))
                    {
                        if (IsActive)
                        {
                            ScreenExtensions.TryActivate(item);
                            OnActivationProcessed(item, true);
                        }
                        return;
                    }
                    ChangeActiveItem(item, false);
                }

                public override void DeactivateItem(T item, bool close)
                {
                    if (item == null)
                    {
                        return;
                    }
                    if (!close)
                    {
                        ScreenExtensions.TryDeactivate(item, false);
                        return;
                    }
                    CloseStrategy.Execute(new[] { item }, (canClose, closable) =>
                    {
                        if (canClose)
                        {
                            CloseItemCore(item);
                        }
                    });
                }

                private void CloseItemCore(T item)
                {
                    if (item.Equals(ActiveItem))
                    {
                        var index = items.IndexOf(item);
                        ChangeActiveItem(DetermineNextItemToActivate(items, index), true);
                    }
                    else
                    {
                        ScreenExtensions.TryDeactivate(item, true);
                    }
                    items.Remove(item);
                }

                /// <summary>The item before the closed one, or the one after it when the first closes.</summary>
                protected virtual T DetermineNextItemToActivate(IList<T> list, int lastIndex)
                {
                    var before = lastIndex - 1;
                    if (before == -1 && list.Count > 1)
                    {
                        return list[1];
                    }
                    if (before > -1 && before < list.Count - 1)
                    {
                        return list[before];
                    }
                    return default(T);
                }

                public override void CanClose(System.Action<bool> callback)
                {
                    CloseStrategy.Execute(items.ToList(), (canClose, closable) =>
                    {
                        if (!canClose)
                        {
                            // those that the strategy hands on close now (none by default); the others stay
                            foreach (var item in closable.ToList())
                            {
                                CloseItemCore(item);
                            }
                        }
                        callback(canClose);
                    });
                }

                protected override void OnActivate()
                {
                    ScreenExtensions.TryActivate(ActiveItem);
                }

                protected override void OnDeactivate(bool close)
                {
                    if (close)
                    {
                        foreach (var item in items.ToList())
                        {
                            ScreenExtensions.TryDeactivate(item, true);
                        }
                        items.Clear();
                    }
                    else
                    {
                        ScreenExtensions.TryDeactivate(ActiveItem, false);
                    }
                }

                protected override T EnsureItem(T newItem)
                {
                    if (newItem == null)
                    {
                        return null;
                    }
                    if (!items.Contains(newItem))
                    {
                        items.Add(newItem);
                    }
                    return base.EnsureItem(newItem);
                }
            }

            /// <summary>Conducts many items that are all active while the conductor is.</summary>
            public class AllActive : ItemConductorBase<T>
            {
                private readonly BindableCollection<T> items = new BindableCollection<T>();
                private readonly bool openPublicItems;

                public AllActive(bool openPublicItems)
                    : this()
                {
                    this.openPublicItems = openPublicItems;
                }

                public AllActive()
                {
                    items.CollectionChanged += (s, e) =>
                    {
                        if (e.OldItems != null)
                        {
                            foreach (var item in e.OldItems)
                            {
                                SetParent(item, null);
                            }
                        }
                        foreach (var item in e.NewItems ?? items)
                        {
                            SetParent(item, this);
                        }
                    };
                }

                public IObservableCollection<T> Items
                {
                    get { return items; }
                }

                public override IEnumerable<T> GetChildren()
                {
                    return items;
                }

                protected override void OnInitialize()
                {
                    if (openPublicItems)
                    {
                        // every public property of type T is one of the conducted items
                        foreach (var property in GetType().GetProperties())
                        {
                            if (property.Name != "Parent" && typeof(T).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
                            {
                                var item = property.GetValue(this, null) as T;
                                if (item != null && !items.Contains(item))
                                {
                                    items.Add(item);
                                }
                            }
                        }
                    }
                }

                public override void ActivateItem(T item)
                {
                    if (item == null)
                    {
                        return;
                    }
                    item = EnsureItem(item);
                    if (IsActive)
                    {
                        ScreenExtensions.TryActivate(item);
                    }
                    OnActivationProcessed(item, true);
                }

                public override void DeactivateItem(T item, bool close)
                {
                    if (item == null)
                    {
                        return;
                    }
                    if (!close)
                    {
                        ScreenExtensions.TryDeactivate(item, false);
                        return;
                    }
                    CloseStrategy.Execute(new[] { item }, (canClose, closable) =>
                    {
                        if (canClose)
                        {
                            ScreenExtensions.TryDeactivate(item, true);
                            items.Remove(item);
                        }
                    });
                }

                public override void CanClose(System.Action<bool> callback)
                {
                    CloseStrategy.Execute(items.ToList(), (canClose, closable) =>
                    {
                        if (!canClose)
                        {
                            foreach (var item in closable.ToList())
                            {
                                ScreenExtensions.TryDeactivate(item, true);
                                items.Remove(item);
                            }
                        }
                        callback(canClose);
                    });
                }

                protected override void OnActivate()
                {
                    foreach (var item in items.ToList())
                    {
                        ScreenExtensions.TryActivate(item);
                    }
                }

                protected override void OnDeactivate(bool close)
                {
                    foreach (var item in items.ToList())
                    {
                        ScreenExtensions.TryDeactivate(item, close);
                    }
                    if (close)
                    {
                        items.Clear();
                    }
                }

                protected override T EnsureItem(T newItem)
                {
                    if (!items.Contains(newItem))
                    {
                        items.Add(newItem);
                    }
                    return base.EnsureItem(newItem);
                }
            }
        }

        private static void SetParent(object item, object parent)
        {
            var child = item as IChild;
            if (child != null && (parent != null || child.Parent != null))
            {
                child.Parent = parent;
            }
        }
    }
}
