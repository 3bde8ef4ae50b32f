/*
 * Makes an ICSharpCode.Core condition mirror the CanExecute state of the StudioPaste command,
 * checked against the owner.
 */
namespace FenviDor.GraphicsDesigner.Conditions
{
    using FenviDor.Commands;
    using ICSharpCode.Core;
    using System.Windows;

    public class PasteConditionEvaluator : IConditionEvaluator
    {
        #region Implementation of IConditionEvaluator

        public bool IsValid(object owner, ICSharpCode.Core.Condition condition)
        {
            // If the owner is not an IInputElement, the cast yields null and CanExecute receives
            // no target.
            return
                FenviDorCommands.StudioPaste.CanExecute(null, owner as IInputElement);
        }

        #endregion
    }
}
