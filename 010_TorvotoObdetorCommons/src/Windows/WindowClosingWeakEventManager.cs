/*
 * Relays WPF Window Closing events to listeners held by weak reference, so a window does not keep
 * its listeners alive. Listeners register through the static AddListener and RemoveListener on one
 * shared manager. The base class calls StartListening and StopListening to attach and detach the
 * handler, which forwards each event through DeliverEvent.
 */
using System.ComponentModel;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows
{
    public class WindowClosingWeakEventManager : WeakEventManager
    {
        /// <summary>
        /// 当前WeakEventManager。
        /// </summary>
        public static WindowClosingWeakEventManager CurrentManager
        {
            get
            {
                var managerType = typeof(WindowClosingWeakEventManager);
                // The base class stores one manager per type; it is created and registered on
                // first access.
                var currentManager = GetCurrentManager(managerType) as WindowClosingWeakEventManager;

                if (currentManager == null)
                {
                    currentManager = new WindowClosingWeakEventManager();
                    SetCurrentManager(managerType, currentManager);
                }

                return currentManager;
            }
        }
        
        public static void AddListener(Window source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }
        
        public static void RemoveListener(object source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        /// <summary>
        /// One delegate instance serves every window, so the -= in StopListening removes exactly
        /// what += added.
        /// </summary>
        private CancelEventHandler handler = (s, e) =>
        {
            //receive an event from wpf, and pass to listeners
            CurrentManager.DeliverEvent(s, e);
        };

        protected override void StartListening(object source)
        {
            ((Window)source).Closing += handler;
        }

        protected override void StopListening(object source)
        {
            ((Window)source).Closing -= handler;
        }
    }
}
