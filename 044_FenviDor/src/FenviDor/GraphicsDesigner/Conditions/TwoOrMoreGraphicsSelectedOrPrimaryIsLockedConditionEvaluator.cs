/*
 * Answers an ICSharpCode.Core condition with the CanAlign property of the active view's selection
 * lock tracker.
 */
namespace FenviDor.GraphicsDesigner.Conditions
{
    using GraphicsSelectionLocking;
    using ICSharpCode.Core;

    public class TwoOrMoreGraphicsSelectedOrPrimaryIsLockedConditionEvaluator : IConditionEvaluator
    {
        #region Implementation of IConditionEvaluator

        public bool IsValid(object owner, Condition condition)
        {
            // The tracker is read per evaluation, so the answer reflects the currently active
            // view.
            var tracker = SelectionLockTracker.FromActiveView();

            if (tracker == null)
            {
                // A missing tracker gives false instead of a null dereference.
                return false;
            }

            return tracker.CanAlign;
        }

        #endregion
    }
}
