/*
 * Forwards the workbench's ActiveViewContentChanged event to listeners through DeliverEvent. The
 * handler is attached when listening starts on a source and detached when it stops.
 */
using Torvoto.Presentation;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.WeakEventManagers
{
    public class ActiveViewContentChangedEventManager : WeakEventManagerBase<ActiveViewContentChangedEventManager, IWorkbench>
    {
        protected override void StartListening(IWorkbench source)
        {
            source.ActiveViewContentChanged += DeliverEvent;
        }

        protected override void StopListening(IWorkbench source)
        {
            source.ActiveViewContentChanged -= DeliverEvent;
        }
    }
}
