/*
 * Forwards the workbench's ViewClosed event to listeners through DeliverEvent. The handler is
 * attached when listening starts on a source and detached when it stops.
 */
using Torvoto.Presentation;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.WeakEventManagers
{
    public class WorkbenchViewClosedEventManager : WeakEventManagerBase<WorkbenchViewClosedEventManager, IWorkbench>
    {
        protected override void StartListening(IWorkbench source)
        {
            source.ViewClosed += DeliverEvent;
        }

        protected override void StopListening(IWorkbench source)
        {
            source.ViewClosed -= DeliverEvent;
        }
    }
}
