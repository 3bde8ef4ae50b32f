/*
 * Dialog view model whose Confirm sets DialogResult to true and closes it. Any other close first
 * moves keyboard focus on and, if the current undo transaction is dirty, asks the user to confirm
 * discarding changes. Cancel is the default answer, and a refusal reports false through the
 * callback without calling base.
 */
using System.Windows;
using Torvoto.Presentation.Services;
using ICSharpCode.Core;
using Reversible;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.View
{
    public class DialogScreenWithModel<TModel> : ScreenWithModel<TModel>
        where TModel : class
    {
        public bool? DialogResult { get; set; }

        public virtual void Confirm()
        {
            DialogResult = true;
            TryClose(true);
        }

        public override void CanClose(System.Action<bool> callback)
        {
            var canClose = true;
            // Moving focus to the next element lets the focused editor lose focus, which pushes
            // any LostFocus-bound edit into the model before the dirty check.
            if (DialogResult != true)
            {
                (GetView() as FrameworkElement)?.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));

                var t = Transaction.Current;
                if (t != null && t.IsDirty)
                {
                    canClose = MessageBoxResult.OK == MessageService.Show(StringParser.Parse("${res:FenviDor.View.ScreenBase.CancelConfirmMessage}"),
                        StringParser.Parse("${res:FenviDor.View.ScreenBase.CancelConfirmMessageTitle}"),
                        MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel, false);
                }
            }

            if (canClose)
            {
                base.CanClose(callback);
            }
            else
            {
                callback(false);
            }
        }
    }
}
