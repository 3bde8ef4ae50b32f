namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// A shape the user picks one of several texts from (the single selector); the designer treats
    /// it as a text target for font edits.
    /// </summary>
    public interface ISelector
    {
    }
}
