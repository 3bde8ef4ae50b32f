/*
 * Yields the font and character set used by an XY chart's axis scale marks, one entry per axis
 * whose scale and marks are both enabled.
 */
namespace XYChartPartLogic
{
    using Reversible;
    using System.Collections.Generic;
    using TextRendering;

    class XYChartLabelPart
        : pFBDWqV1LE9ptoU2qVn.ChartPartBase
    {
        public override IEnumerable<FontText> GetLabels(
            FenviDor.Hmi.Components.IGraphicModel a, BuildContexts.BuildContext b)
        {
            var graphic = a;

            var graph = xkOybG3OMjZMubZtaQ.GraphicModelAccessor.nSHhJfO9XG<FenviDor.Hmi.Models.Components.Parts.XYChartPart.XYChartModel>(graphic);
            {
                if (graph.ScaleInfo.UseXAxisScale && graph.ScaleInfo.XAxisSetting.UseMark)
                {
                    // Pairs the X-axis font with a fixed set of digits, hex letters, signs and
                    // separators.
                    yield return new FontText(graph.ScaleInfo.XAxisSetting.Font, "0123456789ABCDEFabcdef+.-:/*%");
                }
            }
            {
                // Checked independently of the X axis, so the sequence holds zero, one or two
                // entries.
                if (graph.ScaleInfo.UseYAxisScale && graph.ScaleInfo.YAxisSetting.UseMark)
                {
                    yield return new FontText(graph.ScaleInfo.YAxisSetting.Font, "0123456789ABCDEFabcdef+.-:/*%");
                }
            }
        }
    }
}
