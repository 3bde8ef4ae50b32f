/*
 * Enables an ICSharpCode.Core condition only while the active workbench's component lock manager
 * reports a selected group.
 */
namespace FenviDor.GraphicsDesigner.Conditions
{
    using ComponentLocking;
    using ICSharpCode.Core;

    public class LockConditionEvaluator : IConditionEvaluator
    {
        #region Implementation of IConditionEvaluator

        public bool IsValid(object owner, Condition condition)
        {
            var lockManager = ComponentLockManager.GetForActiveWorkbench();

            // With no lock manager for the active workbench, the condition reports false instead
            // of dereferencing null.
            if (lockManager == null)
            {
                return false;
            }

            return lockManager.IsGroupSelected();
        }

        #endregion
    }
}
