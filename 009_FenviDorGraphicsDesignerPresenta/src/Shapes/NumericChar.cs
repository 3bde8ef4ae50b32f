namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Adds nothing of its own. Its behavior comes entirely from GalleryTextBlock.
    /// </summary>
    public class NumericChar : GalleryTextBlock
    {
    }
}
