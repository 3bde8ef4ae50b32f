/*
 * Condition evaluator that holds only when a component lock manager is found for the active
 * workbench and that manager reports its group empty.
 */
using ICSharpCode.Core;
using FenviDor.GraphicsDesigner.Extensions;
using System.Windows;
using ComponentLocking;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class UnLockConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator 成员

        public bool IsValid(object owner, ICSharpCode.Core.Condition condition)
        {
            var manager = ComponentLockManager.GetForActiveWorkbench();
            if (manager == null)
            {
                // Without a manager the condition fails.
                return false;
            }

            return manager.IsGroupEmpty();
        }

        #endregion
    }
}
