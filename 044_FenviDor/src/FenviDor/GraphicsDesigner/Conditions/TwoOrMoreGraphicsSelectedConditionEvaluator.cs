/*
 * Answers an ICSharpCode.Core condition with the HasMultipleUnlocked result of the active view's
 * selection lock tracker.
 */
namespace FenviDor.GraphicsDesigner.Conditions
{
    using GraphicsSelectionLocking;
    using ICSharpCode.Core;

    public class TwoOrMoreGraphicsSelectedConditionEvaluator : IConditionEvaluator
    {
        #region Implementation of IConditionEvaluator

        public bool IsValid(object owner, Condition condition)
        {
            // Fetched on each evaluation, so the answer follows whichever view is active at that
            // moment.
            var tracker = SelectionLockTracker.FromActiveView();

            if (tracker == null)
            {
                // Without a tracker for the active view the condition is false.
                return false;
            }

            return tracker.HasMultipleUnlocked();
        }

        #endregion
    }
}
