
/*
 * Reports the condition as met when StudioCopy can execute, passing a null parameter and the owner
 * as target, or null if the owner isn't an IInputElement.
 */
using FenviDor.Commands;
using ICSharpCode.Core;

using System.Windows;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class CopyConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator 成员

        public bool IsValid(object owner, ICSharpCode.Core.Condition condition)
        {
            return FenviDorCommands.StudioCopy.CanExecute(null, owner as IInputElement);
        }

        #endregion
    }
}
