/*
 * Makes an ICSharpCode.Core condition mirror the CanExecute state of the StudioMultiCopy command,
 * checked against the owner.
 */
namespace FenviDor.GraphicsDesigner.Conditions
{
    using FenviDor.Commands;
    using ICSharpCode.Core;
    using System.Windows;

    public class MultiCopyConditionEvaluator : IConditionEvaluator
    {
        #region Implementation of IConditionEvaluator

        public bool IsValid(object owner, ICSharpCode.Core.Condition condition)
        {
            // An owner that is not an IInputElement reaches CanExecute as a null target.
            return
                FenviDorCommands.StudioMultiCopy.CanExecute(null, owner as IInputElement);
        }

        #endregion
    }
}
