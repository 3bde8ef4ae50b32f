/*
 * Holds when the StudioCopy command can execute, passing the owner as command target when it is an
 * IInputElement and null otherwise.
 */
using ICSharpCode.Core;
using System.Windows;
using FenviDor.Commands;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class CopyConditionEvaluator : IConditionEvaluator
    {
        public bool IsValid(object owner, ICSharpCode.Core.Condition condition)
        {
            return FenviDorCommands.StudioCopy.CanExecute(null, owner as IInputElement);
        }
    }
}
