/*
 * Delivers the static FsProjectService.ProjectLoaded event to listeners through WPF's weak event
 * pattern, so a listener that never removes itself does not stay alive because of the
 * subscription. Listeners register with a null source because the event has no instance. WPF calls
 * StartListening for the first listener, which attaches DeliverEvent to the service event, and
 * StopListening once no listener remains. DeliverEvent passes each raise to every live listener's
 * ReceiveWeakEvent. CurrentManager creates and registers the one shared instance the first time it
 * is needed.
 */
using Torvoto.Core;
using System.Windows;

namespace FenviDor.Project
{
    /// <summary>
    /// Weak event manager for ProjectLoaded event of FsProjectService.
    /// </summary>
    public class ProjectLoadedWeakEventManager : WeakEventManager
    {
        [Service("ProjectLoadedWeakEventManager.AddListener")]
        public static void AddListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(null, listener);
        }

        [Service("ProjectLoadedWeakEventManager.RemoveListener")]
        public static void RemoveListener(IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(null, listener);
        }

        private static ProjectLoadedWeakEventManager CurrentManager
        {
            get
            {
                ProjectLoadedWeakEventManager manager =
                    GetCurrentManager(typeof(ProjectLoadedWeakEventManager)) as ProjectLoadedWeakEventManager;
                if (manager == null)
                {
                    manager = new ProjectLoadedWeakEventManager();
                    SetCurrentManager(typeof(ProjectLoadedWeakEventManager), manager);
                }

                return manager;
            }
        }


        protected override void StartListening(object source)
        {
            FsProjectService.ProjectLoaded += DeliverEvent;
        }

        protected override void StopListening(object source)
        {
            FsProjectService.ProjectLoaded -= DeliverEvent;
        }
    }
}
