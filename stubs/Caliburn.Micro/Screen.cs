// Stand-in for Caliburn.Micro's screen life cycle: IActivate/IDeactivate/IGuardClose/IClose, ViewAware, Screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public interface IHaveDisplayName
    {
        string DisplayName { get; set; }
    }

    public class ActivationEventArgs : EventArgs
    {
        public bool WasInitialized { get; set; }
    }

    public class DeactivationEventArgs : EventArgs
    {
        public bool WasClosed { get; set; }
    }

    public interface IActivate
    {
        bool IsActive { get; }
        void Activate();
        event EventHandler<ActivationEventArgs> Activated;
    }

    public interface IDeactivate
    {
        void Deactivate(bool close);
        event EventHandler<DeactivationEventArgs> AttemptingDeactivation;
        event EventHandler<DeactivationEventArgs> Deactivated;
    }

    public interface IGuardClose
    {
        /// <summary>Answers through the callback whether the item may close.</summary>
        void CanClose(System.Action<bool> callback);
    }

    public interface IClose
    {
        void TryClose(bool? dialogResult = null);
    }

    public interface IChild
    {
        object Parent { get; set; }
    }

    public interface IChild<TParent> : IChild
    {
        new TParent Parent { get; set; }
    }

    public interface IParent
    {
        System.Collections.IEnumerable GetChildren();
    }

    public interface IParent<out T> : IParent
    {
        new IEnumerable<T> GetChildren();
    }

    public interface IScreen : IHaveDisplayName, IActivate, IDeactivate, IGuardClose, IClose, INotifyPropertyChangedEx
    {
    }

    public class ViewAttachedEventArgs : EventArgs
    {
        public object View { get; set; }
        public object Context { get; set; }
    }

    public interface IViewAware
    {
        void AttachView(object view, object context = null);
        object GetView(object context = null);
        event EventHandler<ViewAttachedEventArgs> ViewAttached;
    }

    /// <summary>Keeps the views attached to a view model, one per context.</summary>
    public class ViewAware : PropertyChangedBase, IViewAware
    {
        /// <summary>The context under which a view attached without one is kept.</summary>
        public static readonly object DefaultContext = new object();

        public ViewAware()
        {
            Views = new Dictionary<object, object>();
        }

        protected Dictionary<object, object> Views { get; private set; }

        public event EventHandler<ViewAttachedEventArgs> ViewAttached = delegate { };

        void IViewAware.AttachView(object view, object context)
        {
            Views[context ?? DefaultContext] = view;
            var inner = View.GetFirstNonGeneratedView(view);
            OnViewAttached(inner, context);
            ViewAttached(this, new ViewAttachedEventArgs { View = inner, Context = context });
            // OnViewLoaded runs once per view, however often the view is attached again
            View.WhenFirstLoaded(inner, () => OnViewLoaded(inner));
        }

        protected virtual void OnViewAttached(object view, object context)
        {
        }

        protected virtual void OnViewLoaded(object view)
        {
        }

        public virtual object GetView(object context = null)
        {
            object view;
            Views.TryGetValue(context ?? DefaultContext, out view);
            return view;
        }
    }

    /// <summary>A view model with a life cycle: initialised once, activated, deactivated and closed by its conductor or window.</summary>
    public class Screen : ViewAware, IScreen, IChild
    {
        private string displayName;
        private bool isActive;
        private bool isInitialized;
        private object parent;
        private bool closed;

        public Screen()
        {
            displayName = GetType().FullName;
        }

        public virtual object Parent
        {
            get { return parent; }
            set { parent = value; NotifyOfPropertyChange("Parent"); }
        }

        public virtual string DisplayName
        {
            get { return displayName; }
            set { displayName = value; NotifyOfPropertyChange("DisplayName"); }
        }

        public bool IsActive
        {
            get { return isActive; }
            private set { isActive = value; NotifyOfPropertyChange("IsActive"); }
        }

        public bool IsInitialized
        {
            get { return isInitialized; }
            private set { isInitialized = value; NotifyOfPropertyChange("IsInitialized"); }
        }

        public virtual event EventHandler<ActivationEventArgs> Activated = delegate { };
        public virtual event EventHandler<DeactivationEventArgs> AttemptingDeactivation = delegate { };
        public virtual event EventHandler<DeactivationEventArgs> Deactivated = delegate { };

        void IActivate.Activate()
        {
            if (IsActive)
            {
                return;
            }
            closed = false;
            var initialized = false;
            if (!IsInitialized)
            {
                IsInitialized = initialized = true;
                OnInitialize();
            }
            IsActive = true;
            OnActivate();
            Activated(this, new ActivationEventArgs { WasInitialized = initialized });
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnActivate()
        {
        }

        void IDeactivate.Deactivate(bool close)
        {
            // An inactive screen is still closed once (it may have been opened and deactivated before).
            if (!IsActive && !(close && IsInitialized && !closed))
            {
                return;
            }
            closed = close;
            AttemptingDeactivation(this, new DeactivationEventArgs { WasClosed = close });
            IsActive = false;
            OnDeactivate(close);
            Deactivated(this, new DeactivationEventArgs { WasClosed = close });
            if (close)
            {
                Views.Clear();
            }
        }

        protected virtual void OnDeactivate(bool close)
        {
        }

        public virtual void CanClose(System.Action<bool> callback)
        {
            callback(true);
        }

        /// <summary>
        /// Asks the parent conductor to close this item; without one, closes the window or popup of the
        /// view, setting its DialogResult where given.
        /// </summary>
        public virtual void TryClose(bool? dialogResult = null)
        {
            var conductor = Parent as IConductor;
            if (conductor != null)
            {
                conductor.CloseItem(this);
                return;
            }
            var view = Views.Values.FirstOrDefault();
            var closer = view == null ? null : View.GetCloser(view, dialogResult);
            if (closer != null)
            {
                Execute.OnUIThread(closer);
            }
            else
            {
                ((IDeactivate)this).Deactivate(true);
            }
        }
    }

    public static class ScreenExtensions
    {
        public static void TryActivate(object potentialActivatable)
        {
            (potentialActivatable as IActivate)?.Activate();
        }

        public static void TryDeactivate(object potentialDeactivatable, bool close)
        {
            (potentialDeactivatable as IDeactivate)?.Deactivate(close);
        }

        public static void CloseItem(this IConductor conductor, object item)
        {
            conductor.DeactivateItem(item, true);
        }

        /// <summary>Activates the child whenever the parent activates.</summary>
        public static void ActivateWith(this IActivate child, IActivate parent)
        {
            var childRef = new WeakReference(child);
            EventHandler<ActivationEventArgs> handler = null;
            handler = (s, e) =>
            {
                var activatable = childRef.Target as IActivate;
                if (activatable == null)
                {
                    parent.Activated -= handler;
                }
                else
                {
                    activatable.Activate();
                }
            };
            parent.Activated += handler;
        }
    }
}
