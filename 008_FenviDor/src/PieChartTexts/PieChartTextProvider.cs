/*
 * Builds the list of font and text pairs a pie chart needs: a fixed character set in its data
 * font, followed by the chart's localized texts.
 */
namespace PieChartTexts
{
    using System.Collections.Generic;
    using BuildContexts;
    using ChartParts;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
    using GraphicModels;
    using PieChartBuilding;
    using TextRendering;

    internal class PieChartTextProvider : ChartPartBase
    {
        public override IEnumerable<FontText> GetTextEntries([NotNull] IGraphicModel graphic, [NotNull] BuildContext buildContext)
        {
            var pieChart = GraphicModelAccessor.GetModel<PieChartModel>(graphic);
            // The fixed set covers the digits, hex letters and signs that numeric data labels can
            // be made of, so those glyphs are included even though no literal label text exists
            // here.
            var fontTexts = new List<FontText> { new FontText(pieChart.NormalSettings.DataFontInfo, "0123456789ABCDEFabcdef+.-:/*%") };
            fontTexts.AddRange(PieChartBuilder.GetLocalizedTexts(pieChart.GraphProperty, buildContext));
            return fontTexts;
        }
    }
}
