/*
 * Supplies the font and text pairs a pie chart needs: the graphic is cast to the pie chart model,
 * a fixed character set is paired with the chart's data font, and the graph text factory then adds
 * its own entries for the chart's graph property.
 */
namespace PieChartParts
{
internal class PieChartTextProvider : ComponentRendering.GraphicBuildStrategy
{

/// <summary>
/// 获取饼图使用的字体文本
/// </summary>
/// <param name="graphic">控件模型</param>
/// <param name="buildContext">创建上下文</param>
/// <returns>字体文本集合</returns>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public override System.Collections.Generic.IEnumerable<FontItems.FontText> BuildGraphics([Torvoto.Annotations.NotNullAttribute]FenviDor.Hmi.Components.IGraphicModel graphic, [Torvoto.Annotations.NotNullAttribute]BuildContexts.IBuildContext buildContext)
{
FenviDor.Hmi.Models.Components.Parts.PieChartPart.PieChartModel pieChart = GraphicExtensions.GraphicModelExtensions.CastTo<FenviDor.Hmi.Models.Components.Parts.PieChartPart.PieChartModel>(graphic);
// The first entry pairs the data font with the digits, A to F in both cases and the signs + . - :
// / * %, whatever the chart's actual data is.
System.Collections.Generic.List<FontItems.FontText> fontTexts = new System.Collections.Generic.List<FontItems.FontText>(){new FontItems.FontText(pieChart.NormalSettings.DataFontInfo, "0123456789ABCDEFabcdef+.-:/*%")};
fontTexts.AddRange(PieChartBuild.GraphTextFactory.GetFontItems(pieChart.GraphProperty, buildContext));
return fontTexts;
}
}
}
