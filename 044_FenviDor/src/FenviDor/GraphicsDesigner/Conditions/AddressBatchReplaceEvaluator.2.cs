/*
 * Makes a condition's validity follow whether the StudioMultiCopy command can currently execute
 * for the owning element.
 */
using ICSharpCode.Core;
using FenviDor.Commands;



namespace FenviDor.GraphicsDesigner.Conditions
{
    public class AddressBatchReplaceEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator Members

        public bool IsValid(object owner, Condition condition)
        {
            // An owner that is not an IInputElement becomes a null target.
            return FenviDorCommands.StudioMultiCopy.CanExecute(null, owner as System.Windows.IInputElement);
       }

        #endregion
    }
}
