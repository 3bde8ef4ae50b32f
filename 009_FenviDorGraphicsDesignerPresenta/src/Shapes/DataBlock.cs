namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The DataBlock shape: its look comes from the style its binder sets (BinderResources.DataBlockStyleKey);
    /// it adds nothing to DefaultShape except a public parameterless constructor, like Locus.
    /// </summary>
    public class DataBlock : DefaultShape
    {
        public DataBlock() { }
    }
}
