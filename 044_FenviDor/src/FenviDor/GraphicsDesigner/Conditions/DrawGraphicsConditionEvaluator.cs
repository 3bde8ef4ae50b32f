/*
 * Holds whenever ActiveGraphicsViewHelper.CanDrawingGraphics is true; the owner and condition are
 * ignored.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class DrawGraphicsConditionEvaluator : IConditionEvaluator
    {
        public bool IsValid(object owner, Condition condition)
        {
            return ActiveGraphicsViewHelper.CanDrawingGraphics;
        }
    }
}
