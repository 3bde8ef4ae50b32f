/*
 * Passes the static FsProjectService.ProjectLoading event to weakly referenced listeners, so
 * subscribing alone never keeps a listener from being collected. StartListening attaches
 * DeliverEvent to the service event when WPF sees the first listener, and StopListening detaches
 * it once none remain. Each raise then reaches every live listener's ReceiveWeakEvent.
 * CurrentManager builds the shared instance on first use and registers it.
 */
using Torvoto.Core;
using System.Windows;

namespace FenviDor.Project
{
    /// <summary>
    /// This is a weak event manager to delivery FsProjectService.ProjectLoading event.
    /// </summary>
    public class ProjectLoadingWeakEventManager : WeakEventManager
    {
        /// <summary>
        /// Add a listener
        /// </summary>
        /// <param name="listener"></param>
        [Service("ProjectLoadingWeakEventManager.AddListener")]
        public static void AddListener(IWeakEventListener listener)
        {
            // The null source stands for the static event, so all listeners share one subscription
            // to the service.
            CurrentManager.ProtectedAddListener(null, listener);
        }

        /// <summary>
        /// Remove a listener.
        /// </summary>
        /// <param name="listener"></param>
        [Service("ProjectLoadingWeakEventManager.RemoveListener")]
        public static void RemoveListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(null, listener);
        }

        private static ProjectLoadingWeakEventManager CurrentManager
        {
            get
            {
                var manager = GetCurrentManager(typeof(ProjectLoadingWeakEventManager)) as ProjectLoadingWeakEventManager;
                if (manager == null)
                {
                    manager = new ProjectLoadingWeakEventManager();
                    SetCurrentManager(typeof(ProjectLoadingWeakEventManager), manager);
                }

                return manager;
            }
        }


        protected override void StartListening(object source)
        {
            FsProjectService.ProjectLoading += DeliverEvent;
        }

        protected override void StopListening(object source)
        {
            FsProjectService.ProjectLoading -= DeliverEvent;
        }
    }
}
