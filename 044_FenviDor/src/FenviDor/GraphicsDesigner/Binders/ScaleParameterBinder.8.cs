namespace FenviDor.GraphicsDesigner.Binders
{
    public static partial class ScaleParameterBinder
    {
    }
}
