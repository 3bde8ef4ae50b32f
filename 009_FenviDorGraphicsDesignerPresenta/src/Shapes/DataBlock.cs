namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The DataBlock shape: its look comes from the style its binder sets (BinderResources.DataBlockStyleKey);
    /// a control, so that style's template shows it (Themes/Shapes.xaml).
    /// </summary>
    public class DataBlock : ControlBase
    {
        public DataBlock() { }
    }
}
