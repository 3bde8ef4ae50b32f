/*
 * Swallows the Enter key on the element this behavior is attached to by marking its PreviewKeyDown
 * as handled during the tunneling phase, before that element's ordinary key handlers see it.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Torvoto.Obdetor.Commons.Windows.Behaviors;

namespace Torvoto.Presentation.Behaviors
{
    public class HandlePreviewEnterKeyBehavior : BehaviorBase<HandlePreviewEnterKeyBehavior, UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
        }

        /// <summary>
        /// Static because it reads no behavior state. Key.Return and Key.Enter share one value, so
        /// either name matches, and every other key passes through untouched.
        /// </summary>
        private static void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }
    }
}
