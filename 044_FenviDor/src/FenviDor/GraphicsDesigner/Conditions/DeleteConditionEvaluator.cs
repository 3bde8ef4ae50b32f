
/*
 * Reports the condition as met when StudioDelete can execute, passing a null parameter and the
 * owner as target, or null if the owner isn't an IInputElement.
 */
using FenviDor.Commands;
using ICSharpCode.Core;

using System.Windows;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class DeleteConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator 成员

        public bool IsValid(object owner, ICSharpCode.Core.Condition condition)
        {
            return FenviDorCommands.StudioDelete.CanExecute(null, owner as IInputElement);
        }

        #endregion
    }
}
