/*
 * Forwards the static FsProjectService.ProjectClosed event to weakly held listeners, so
 * subscribers need not unsubscribe to be collected. AddListener and RemoveListener pass a null
 * source because the event is static. WPF calls StartListening when the first listener arrives,
 * which hooks DeliverEvent to the service event, and calls StopListening once none remain.
 * CurrentManager creates and registers the single instance on first use.
 */
using System.Windows;

namespace FenviDor.Project
{
    /// <summary>
    /// This is a weak event manager to delivery FsProjectService.ProjectClosed event.
    /// </summary>
    public class ProjectClosedWeakEventManager : WeakEventManager
    {
        public static void AddListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(null, listener);
        }

        public static void RemoveListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(null, listener);
        }

        private static ProjectClosedWeakEventManager CurrentManager
        {
            get
            {
                var manager = GetCurrentManager(typeof(ProjectClosedWeakEventManager)) as ProjectClosedWeakEventManager;
                if (manager == null)
                {
                    manager = new ProjectClosedWeakEventManager();
                    SetCurrentManager(typeof(ProjectClosedWeakEventManager), manager);
                }

                return manager;
            }
        }


        protected override void StartListening(object source)
        {
            FsProjectService.ProjectClosed += DeliverEvent;
        }

        protected override void StopListening(object source)
        {
            FsProjectService.ProjectClosed -= DeliverEvent;
        }
    }
}
