/*
 * Forwards a source's ChildChanged event to listeners through DeliverEvent. The handler is hooked
 * when listening starts on that source and unhooked when it stops.
 */
using Csla.Core;
using Torvoto.Presentation;

namespace FenviDor.WeakEventManagers
{
    public class ChildChangedEventManager : WeakEventManagerBase<ChildChangedEventManager, INotifyChildChanged>
    {
        protected override void StartListening(INotifyChildChanged source)
        {
            source.ChildChanged += DeliverEvent;
        }

        protected override void StopListening(INotifyChildChanged source)
        {
            source.ChildChanged -= DeliverEvent;
        }
    }
}
