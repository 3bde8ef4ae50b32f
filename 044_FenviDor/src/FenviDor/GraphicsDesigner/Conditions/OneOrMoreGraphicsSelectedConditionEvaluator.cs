/*
 * Answers an ICSharpCode.Core condition with the HasUnlocked result of the active view's selection
 * lock tracker.
 */
namespace FenviDor.GraphicsDesigner.Conditions
{
    using GraphicsSelectionLocking;
    using ICSharpCode.Core;

    public class OneOrMoreGraphicsSelectedConditionEvaluator : IConditionEvaluator
    {
        #region Implementation of IConditionEvaluator

        public bool IsValid(object owner, Condition condition)
        {
            // The tracker is looked up fresh each time rather than cached, so switching views
            // changes the answer.
            var tracker = SelectionLockTracker.FromActiveView();

            if (tracker == null)
            {
                // Without an active view tracker the condition fails instead of throwing.
                return false;
            }

            return tracker.HasUnlocked();
        }

        #endregion
    }
}
