namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of SlidingTypeDto; the converters map the two by member name.
    /// </summary>
    public enum SlidingType
    {
        Sliding,
        Shuttle
    }
}
