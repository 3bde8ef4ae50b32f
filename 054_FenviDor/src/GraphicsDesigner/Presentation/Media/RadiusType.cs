namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// Model side of RadiusTypeDto; the converters map the two by member name.
    /// </summary>
    public enum RadiusType
    {
        Line,
        Radius,
        // Corner radius in units or in percent, as the shapes pack it (MediaHelper).
        Absolute,
        Procent
    }
}
