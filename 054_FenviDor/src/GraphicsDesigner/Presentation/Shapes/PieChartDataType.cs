namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// What a pie chart reads from its channels: percentages only (the default, which also shows
    /// the percentage settings), counts from which percentages are worked out, or both. The builder
    /// writes them as 0, 1 and 2 into the low bits of the channel flag.
    /// </summary>
    public enum PieChartDataType
    {
        OnlyReadPercentageData,
        ReadCountDataOfPercentage,
        ReadPercentageAndCountData
    }
}
