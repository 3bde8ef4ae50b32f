namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of PopupTypeDto; the converters map the two by member name.
    /// </summary>
    public enum PopupType
    {
        Down,
        Up
    }
}
