/*
 * Forwards the workbench's ViewOpened event to listeners through DeliverEvent. The handler is
 * attached when listening starts on a source and detached when it stops.
 */
using Torvoto.Presentation;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.WeakEventManagers
{
    public class WorkbenchViewOpenedEventManager : WeakEventManagerBase<WorkbenchViewOpenedEventManager, IWorkbench>
    {
        protected override void StartListening(IWorkbench source)
        {
            source.ViewOpened += DeliverEvent;
        }

        protected override void StopListening(IWorkbench source)
        {
            source.ViewOpened -= DeliverEvent;
        }
    }
}
