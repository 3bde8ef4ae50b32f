/*
 * Answers an ICSharpCode.Core condition with the HasUnlockedOrAnyLocked result of the selection
 * lock tracker of the active view.
 */
namespace FenviDor.GraphicsDesigner.Conditions
{
    using GraphicsSelectionLocking;
    using ICSharpCode.Core;

    public class OneOrMoreGraphicsIncludeLockedSelectedConditionEvaluator : IConditionEvaluator
    {
        #region Implementation of IConditionEvaluator

        public bool IsValid(object owner, Condition condition)
        {
            // The tracker is fetched on every evaluation, so the answer follows whichever view is
            // active at that moment.
            var tracker = SelectionLockTracker.FromActiveView();

            if (tracker == null)
            {
                // No tracker means no active view to inspect, so the condition is false.
                return false;
            }

            return tracker.HasUnlockedOrAnyLocked();
        }

        #endregion
    }
}
