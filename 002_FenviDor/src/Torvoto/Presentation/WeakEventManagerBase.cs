namespace Torvoto.Presentation
{
    using System.Windows;

    /// <summary>
    ///     Base of the typed weak event managers: one manager of each type per thread, listeners added and removed by
    ///     their source; a derived manager only attaches <c>DeliverEvent</c> to the event and detaches it.
    /// </summary>
    public abstract class WeakEventManagerBase<TManager, TSource> : WeakEventManager
        where TManager : WeakEventManagerBase<TManager, TSource>, new()
        where TSource : class
    {
        protected static TManager CurrentManager
        {
            get
            {
                var manager = (TManager)GetCurrentManager(typeof(TManager));
                if (manager == null)
                {
                    manager = new TManager();
                    SetCurrentManager(typeof(TManager), manager);
                }

                return manager;
            }
        }

        public static void AddListener(TSource source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(TSource source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected sealed override void StartListening(object source)
        {
            this.StartListening((TSource)source);
        }

        protected sealed override void StopListening(object source)
        {
            this.StopListening((TSource)source);
        }

        protected abstract void StartListening(TSource source);

        protected abstract void StopListening(TSource source);
    }
}
