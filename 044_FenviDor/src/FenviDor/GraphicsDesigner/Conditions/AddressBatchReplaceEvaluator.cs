/*
 * Lets an add-in condition hold only while the StudioMultiCopy command can execute.
 */
using FenviDor.Commands;
using System.Windows.Controls;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class AddressBatchReplaceEvaluator : IConditionEvaluator
    {
        public bool IsValid(object owner, Condition condition)
        {
            // An owner that is not an IInputElement becomes a null command target.
            return FenviDorCommands.StudioMultiCopy.CanExecute(null, owner as System.Windows.IInputElement);
        }
    }
}
