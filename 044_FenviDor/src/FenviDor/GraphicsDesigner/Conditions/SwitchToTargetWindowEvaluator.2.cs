/*
 * Reports a switch-to-target-window condition from a static flag that other code sets through
 * setIsSwirchToTarget. The flag starts false.
 */
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class SwitchToTargetWindowEvaluator : IConditionEvaluator
    {
        public bool IsValid(object owner, Condition condition)
        {
            return isSwitchToTarget;
        }

        /// <summary>
        /// Static, so every evaluator instance reads the same value.
        /// </summary>
        private static bool isSwitchToTarget = false;
        public static void setIsSwirchToTarget(bool canSwitchToTargetWindow)
        {
            isSwitchToTarget = canSwitchToTargetWindow;
        }
    }
}
