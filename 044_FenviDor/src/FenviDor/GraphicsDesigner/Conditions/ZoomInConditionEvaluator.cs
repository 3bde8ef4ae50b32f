/*
 * Condition evaluator that is true only while CanDrawingGraphics holds and the current zoom is
 * below 2, so a zoom of exactly 2 fails.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class ZoomInConditionEvaluator : IConditionEvaluator
    {
        #region IConditionEvaluator 成员

        public bool IsValid(object owner, Condition condition)
        {
            return ActiveGraphicsViewHelper.CanDrawingGraphics
                && Extensions.Zoom.ZoomSettingInfo.Instance.CurrentZoom < 2;
        }

        #endregion
    }
}
