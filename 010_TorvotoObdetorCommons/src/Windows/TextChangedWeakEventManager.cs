/*
 * A weak event manager that adds the inherited DeliverEvent as a TextChanged handler on a
 * TextBoxBase in StartListening and removes it in StopListening.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Torvoto.Presentation;

namespace Torvoto.Obdetor.Commons.Windows
{
    public class TextChangedWeakEventManager : WeakEventManagerBase<TextChangedWeakEventManager, TextBoxBase>
    {
        protected override void StartListening(TextBoxBase source)
        {
            source.TextChanged += DeliverEvent;
        }

        protected override void StopListening(TextBoxBase source)
        {
            source.TextChanged -= DeliverEvent;
        }
    }
}
