/*
 * Condition evaluator that is true only while CanDrawingGraphics holds and the current zoom
 * exceeds 0.5, so a zoom of exactly 0.5 fails.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class ZoomOutConditionEvaluator : IConditionEvaluator 
    {
        #region IConditionEvaluator 成员

        public bool IsValid(object owner, Condition condition)
        {
            return ActiveGraphicsViewHelper.CanDrawingGraphics
                && Extensions.Zoom.ZoomSettingInfo.Instance.CurrentZoom > 0.5;
        }

        #endregion
    }
}
