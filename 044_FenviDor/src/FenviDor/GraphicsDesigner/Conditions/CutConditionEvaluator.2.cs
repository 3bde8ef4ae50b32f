/*
 * Holds when StudioCut can execute, passing the owner as target if it is an IInputElement,
 * otherwise null.
 */
using ICSharpCode.Core;
using System.Windows;
using FenviDor.Commands;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class CutConditionEvaluator : IConditionEvaluator
    {
        public bool IsValid(object owner, ICSharpCode.Core.Condition condition)
        {
            return FenviDorCommands.StudioCut.CanExecute(null, owner as IInputElement);
        }
    }
}
