/*
 * Exposes a static flag as a condition. IsValid ignores its arguments and returns whatever
 * setIsSwirchToTarget last stored, which is false until it is first called.
 */
using FenviDor.GraphicsDesigner;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class SwitchToTargetWindowEvaluator : IConditionEvaluator
    {
        static bool canSwitchToTargetWindow = false;

        public bool IsValid(object owner, Condition condition)
        {
            return canSwitchToTargetWindow;
        }

        /// <summary>
        /// The field is static, so one call changes the result for every instance and every owner
        /// at once.
        /// </summary>
        public static void setIsSwirchToTarget(bool canSwitchToTargetWindow)
        {
            SwitchToTargetWindowEvaluator.canSwitchToTargetWindow = canSwitchToTargetWindow;
        }
    }
}
