/*
 * Weak event manager that lets listeners receive StatusService.CurrentStatusChanged without the
 * static event holding strong references to them.
 */
using System.Windows;
using FenviDor.Hmi.Services;

namespace FenviDor.Services
{
    public class StatusChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Source is null because the event is static, so all listeners share one registration.
        /// </summary>
        public static void AddListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(null, listener);
        }

        public static void RemoveListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(null, listener);
        }

        /// <summary>
        /// One manager per type, created and registered on first access.
        /// </summary>
        private static StatusChangedEventManager CurrentManager
        {
            get
            {
                var manager = (StatusChangedEventManager) GetCurrentManager(typeof (StatusChangedEventManager));
                if (manager == null)
                {
                    manager = new StatusChangedEventManager();
                    SetCurrentManager(typeof (StatusChangedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// WeakEventManager calls this when listening starts; DeliverEvent then forwards each
        /// change to the listeners still alive.
        /// </summary>
        protected override void StartListening(object source)
        {
            StatusService.CurrentStatusChanged += DeliverEvent;
        }

        protected override void StopListening(object source)
        {
            StatusService.CurrentStatusChanged -= DeliverEvent;
        }
    }
}
