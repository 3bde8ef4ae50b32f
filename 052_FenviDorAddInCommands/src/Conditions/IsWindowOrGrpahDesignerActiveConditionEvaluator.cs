using FenviDor.HMI.Conditions;
using FenviDor.HMI.Window.Conditions;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Conditions
{
    /// <summary>
    /// Whether the active document is a window or a graph in its designer.
    /// </summary>
    public class IsWindowOrGrpahDesignerActiveConditionEvaluator : IConditionEvaluator
    {
        public static bool IsWindowOrGrpahDesignerActive
        {
            get
            {
                return IsWindowDesignerActiveEvaluator.IsWindowDesignerActive
                       || IsGraphDesignerActiveEvaluator.IsGraphDesignerActive;
            }
        }

        public bool IsValid(object owner, Condition condition)
        {
            return IsWindowOrGrpahDesignerActive;
        }
    }
}
