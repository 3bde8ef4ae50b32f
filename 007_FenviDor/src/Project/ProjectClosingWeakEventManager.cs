/*
 * Forwards the static FsProjectService.ProjectClosing event to listeners held only weakly, so a
 * listener that never unsubscribes can still be garbage collected. Registration uses a null source
 * because the event is static. The first AddListener makes WPF call StartListening, which
 * subscribes DeliverEvent, and StopListening unsubscribes once no listeners remain. CurrentManager
 * lazily creates and registers the one shared instance.
 */
using System.Windows;

namespace FenviDor.Project
{
    /// <summary>
    /// This is a weak event manager to delivery FsProjectService.ProjectClosing event.
    /// </summary>
    public class ProjectClosingWeakEventManager : WeakEventManager
    {
        public static void AddListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(null, listener);
        }

        public static void RemoveListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(null, listener);
        }

        private static ProjectClosingWeakEventManager CurrentManager
        {
            get
            {
                var manager = GetCurrentManager(typeof(ProjectClosingWeakEventManager)) as ProjectClosingWeakEventManager;
                if (manager == null)
                {
                    manager = new ProjectClosingWeakEventManager();
                    SetCurrentManager(typeof(ProjectClosingWeakEventManager), manager);
                }

                return manager;
            }
        }


        protected override void StartListening(object source)
        {
            FsProjectService.ProjectClosing += DeliverEvent;
        }

        protected override void StopListening(object source)
        {
            FsProjectService.ProjectClosing -= DeliverEvent;
        }
    }
}
