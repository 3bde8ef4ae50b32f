/*
 * Delivers the Saved event of savable objects to listeners through WPF's WeakEventManager. The
 * first read of CurrentManager creates and registers the manager. AddListener and RemoveListener
 * go through that manager, and the base class calls StartListening and StopListening to attach and
 * detach the handler.
 */
using System;
using System.Windows;

using Csla.Core;

namespace FenviDor.WeakEventManagers
{
    public class SavedEventManager : WeakEventManager
    {
        /// <summary>
        /// Holds one delegate per manager, so StopListening removes the same instance that
        /// StartListening added; the delegate looks up CurrentManager each time the event is
        /// raised.
        /// </summary>
        private readonly EventHandler<SavedEventArgs> handler = (s, e) => CurrentManager.DeliverEvent(s, e);


        public static SavedEventManager CurrentManager
        {
            get
            {
                var managerType = typeof(SavedEventManager);
                var manager = GetCurrentManager(managerType) as SavedEventManager;
                if (manager == null)
                {
                    manager = new SavedEventManager();
                    SetCurrentManager(managerType, manager);
                }
                return manager;
            }
        }

        public static void AddListener(ISavable source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(Object source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected override void StartListening(Object source)
        {
            ((ISavable)source).Saved += handler;
        }

        protected override void StopListening(Object source)
        {
            ((ISavable)source).Saved -= handler;
        }

    }
}
