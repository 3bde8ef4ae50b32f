namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Model side of SingleSelectorTextSourceTypeDto; the converters map the two by member name.
    /// </summary>
    public enum SingleSelectorTextSourceType
    {
        TextLib,
        Tag
    }
}
