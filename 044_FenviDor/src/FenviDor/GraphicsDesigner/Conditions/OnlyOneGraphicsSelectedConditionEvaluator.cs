/*
 * Answers an ICSharpCode.Core condition with the IsExactlyOneUnlocked result of the active view's
 * selection lock tracker.
 */
namespace FenviDor.GraphicsDesigner.Conditions
{
    using GraphicsSelectionLocking;
    using ICSharpCode.Core;

    public class OnlyOneGraphicsSelectedConditionEvaluator : IConditionEvaluator
    {
        #region Implementation of IConditionEvaluator

        public bool IsValid(object owner, Condition condition)
        {
            // Fetched per evaluation, so the condition tracks the currently active view rather
            // than an earlier one.
            var tracker = SelectionLockTracker.FromActiveView();

            if (tracker == null)
            {
                // With no tracker for the active view, the condition reports false.
                return false;
            }

            return tracker.IsExactlyOneUnlocked();
        }

        #endregion
    }
}
