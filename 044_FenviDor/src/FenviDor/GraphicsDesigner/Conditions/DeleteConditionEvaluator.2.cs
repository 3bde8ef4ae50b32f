/*
 * Holds when the StudioDelete command can execute; the owner is passed as command target if it is
 * an IInputElement, else null.
 */
using ICSharpCode.Core;
using System.Windows;
using FenviDor.Commands;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class DeleteConditionEvaluator : IConditionEvaluator
    {
        public bool IsValid(object owner, ICSharpCode.Core.Condition condition)
        {
            return FenviDorCommands.StudioDelete.CanExecute(null, owner as IInputElement);
        }
    }
}
