/*
 * Condition evaluator that is true exactly when ActiveGraphicsViewHelper.CanDrawingGraphics is
 * true; the owner and condition arguments are ignored.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class ZoomConditionEvaluator : IConditionEvaluator 
    {
        #region IConditionEvaluator 成员

        public bool IsValid(object owner, Condition condition)
        {
            return ActiveGraphicsViewHelper.CanDrawingGraphics;
        }

        #endregion
    }
}
