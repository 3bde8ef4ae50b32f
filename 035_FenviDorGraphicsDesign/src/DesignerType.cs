namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// The designer a copy or paste happens in: an HMI window, or a graph of the graph library.
    /// </summary>
    public enum DesignerType
    {
        Window,
        GraphDesigner,
    }
}
