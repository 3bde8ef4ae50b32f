namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// What the labels of a chart scale show: numbers, texts, sample numbers, times or dates (the scale shapes' and binders' names).
    /// </summary>
    public enum ChartCustomLabelType
    {
        Number,
        String,
        Sample,
        Time,
        DateTime,
        TimeAndDate
    }
}
