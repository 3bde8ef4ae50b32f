namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// Model side of BackgroundFillTypeDto; the converters map the two by member name.
    /// </summary>
    public enum BackgroundFillType
    {
        SolidColor,
        Texture,
        Image,
        Gradient,
        // None: no fill kind chosen (the shapes' attached default and a new window background).
        None
    }
}
