/*
 * Answers an ICSharpCode.Core condition with the IsOneUnlockedOrLocked result of the active view's
 * selection lock tracker.
 */
namespace FenviDor.GraphicsDesigner.Conditions
{
    using GraphicsSelectionLocking;
    using ICSharpCode.Core;

    public class OnlyOneGraphicsIncludeLockedSelectedConditionEvaluator : IConditionEvaluator
    {
        #region Implementation of IConditionEvaluator

        public bool IsValid(object owner, Condition condition)
        {
            // Looked up on every call, so the result always reflects the view active at evaluation
            // time.
            var tracker = SelectionLockTracker.FromActiveView();

            if (tracker == null)
            {
                // A missing tracker makes the condition false instead of causing a null
                // dereference.
                return false;
            }

            return tracker.IsOneUnlockedOrLocked();
        }

        #endregion
    }
}
