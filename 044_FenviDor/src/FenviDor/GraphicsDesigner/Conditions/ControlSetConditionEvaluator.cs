/*
 * Lets an add-in condition hold only while the StudioControlSetting command can execute.
 */
using FenviDor.Commands;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class ControlSetConditionEvaluator : IConditionEvaluator
    {
        public bool IsValid(object owner, Condition condition)
        {
            // The condition's own settings are not read.
            return FenviDorCommands.StudioControlSetting.CanExecute(null, owner as System.Windows.IInputElement);
        }
    }
}
