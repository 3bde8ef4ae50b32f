/*
 * Lists the fonts and characters an XY chart's axis labels use, yielding one entry per axis whose
 * scale and marks are both enabled.
 */
using System.Collections.Generic;
using FontItems;
using BuildContexts;
using GraphicExtensions;
using ComponentRendering;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;

namespace XYChartLabels {
    internal class XYChartLabelProvider : GraphicBuildStrategy {
        /// <summary>
        /// Both axes pair their font with this one fixed set of digits, hex letters, signs and
        /// separators.
        /// </summary>
        private const string LabelCharacters = "0123456789ABCDEFabcdef+.-:/*%";

        /// <summary>
        /// This is an iterator, so the model is cast and read only when the result is enumerated.
        /// </summary>
        public override IEnumerable<FontText> BuildGraphics(
            FenviDor.Hmi.Components.IGraphicModel model,
            IBuildContext context) {
            var graphic = model;
            var chart = GraphicModelExtensions.CastTo<XYChartModel>(graphic);
            if (chart.ScaleInfo.UseXAxisScale) {
                var xAxisSetting = chart.ScaleInfo.XAxisSetting;
                if (xAxisSetting.UseMark) {
                    yield return new FontText(
                        xAxisSetting.Font,
                        LabelCharacters);
                }
            }
            // With both axes enabled this yields two entries, the x axis first; with neither, the
            // sequence is empty.
            if (chart.ScaleInfo.UseYAxisScale) {
                var yAxisSetting = chart.ScaleInfo.YAxisSetting;
                if (yAxisSetting.UseMark) {
                    yield return new FontText(
                        yAxisSetting.Font,
                        LabelCharacters);
                }
            }
        }
    }
}
