namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Which way a scroll bar shape runs.
    /// </summary>
    public enum ScrollBarOrientation
    {
        Horizontal,
        Vertical,
        HorizontalAndVertical,
        Right
    }
}
