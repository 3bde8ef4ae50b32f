using System.Windows;

namespace FenviDor.UndoRedo
{
    /// <summary>
    /// A weak event manager for the <see cref="UndoRedoService.UndoRedoSessionChanged"/> event.
    /// </summary>
    public class UndoRedoSessionChangedWeakEventManager : WeakEventManager
    {
        #region Methods

        /// <summary>
        /// Adds a listener to the <see cref="UndoRedoService.UndoRedoSessionChanged"/> event.
        /// </summary>
        /// <param name="listener">The listener.</param>
        public static void AddListener(IWeakEventListener listener)
        {
            // The source is null because UndoRedoSessionChanged is a static event, so one listener
            // set serves the whole application.
            CurrentManager.ProtectedAddListener(null, listener);
        }

        /// <summary>
        /// Removes a listener to the <see cref="UndoRedoService.UndoRedoSessionChanged"/> event.
        /// </summary>
        /// <param name="listener">The listener.</param>
        public static void RemoveListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(null, listener);
        }

        private static UndoRedoSessionChangedWeakEventManager CurrentManager
        {
            get
            {
                // Created on first use and registered, so later calls reuse the same manager.
                var manager = (UndoRedoSessionChangedWeakEventManager)GetCurrentManager(typeof(UndoRedoSessionChangedWeakEventManager));
                // ReSharper disable once ConvertIfStatementToNullCoalescingExpression
                if (manager == null)
                {
                    manager = new UndoRedoSessionChangedWeakEventManager();
                    SetCurrentManager(typeof(UndoRedoSessionChangedWeakEventManager), manager);
                }

                return manager;
            }
        }

        #endregion Methods

        #region Overrides

        /// <summary>
        /// Starts listening on the specified source for the event.
        /// </summary>
        /// <param name="source">The source to start listening on.</param>
        protected override void StartListening(object source)
        {
            // Listeners are held weakly through DeliverEvent, so a subscribed view can be
            // collected without removing itself.
            UndoRedoService.UndoRedoSessionChanged += DeliverEvent;
        }

        /// <summary>
        /// Stops listening on the specified source for the event.
        /// </summary>
        /// <param name="source">The source to stop listening on.</param>
        protected override void StopListening(object source)
        {
            // Runs once no listeners remain, which detaches the manager from the static event.
            UndoRedoService.UndoRedoSessionChanged -= DeliverEvent;
        }

        #endregion Overrides
    }
}
