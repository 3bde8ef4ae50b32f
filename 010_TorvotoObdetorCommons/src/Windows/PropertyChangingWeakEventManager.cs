/*
 * A weak event manager that adds the inherited DeliverEvent as a PropertyChanging handler in
 * StartListening and removes the same handler in StopListening.
 */
using System.ComponentModel;
using Torvoto.Presentation;

namespace Torvoto.Obdetor.Commons.Windows
{
    public class PropertyChangingWeakEventManager : WeakEventManagerBase<PropertyChangingWeakEventManager,
        INotifyPropertyChanging>
    {
        protected override void StartListening(INotifyPropertyChanging source)
        {
            source.PropertyChanging += DeliverEvent;
        }
        protected override void StopListening(INotifyPropertyChanging source)
        {
            source.PropertyChanging -= DeliverEvent;
        }
    }
}
