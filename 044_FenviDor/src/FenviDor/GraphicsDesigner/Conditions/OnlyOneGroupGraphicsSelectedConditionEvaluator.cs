/*
 * Answers an ICSharpCode.Core condition with the IsOneSelectedAndOneUnlocked result of the active
 * view's selection lock tracker.
 */
namespace FenviDor.GraphicsDesigner.Conditions
{
    using GraphicsSelectionLocking;
    using ICSharpCode.Core;

    public class OnlyOneGroupGraphicsSelectedConditionEvaluator : IConditionEvaluator
    {
        #region Implementation of IConditionEvaluator

        public bool IsValid(object owner, Condition condition)
        {
            // The tracker comes from the active view at each evaluation, so the answer changes
            // when the view changes.
            var tracker = SelectionLockTracker.FromActiveView();

            if (tracker == null)
            {
                // No active view tracker means the condition fails instead of throwing.
                return false;
            }

            return tracker.IsOneSelectedAndOneUnlocked();
        }

        #endregion
    }
}
