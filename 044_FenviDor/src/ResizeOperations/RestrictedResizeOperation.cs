/*
 * Resizes a single item, letting the base operation process the new size first and then
 * restricting it further according to the drag alignment.
 */
namespace ResizeOperations
{
    using System.Windows;
    using FenviDor.GraphicsDesigner.Algorithm;
    using ICSharpCode.WpfDesign;

    /// <summary>
    /// 自动缩放操作类
    /// </summary>
    internal class RestrictedResizeOperation : FenviDor.GraphicsDesigner.Operations.Resize.ResizeOperation
    {
        public RestrictedResizeOperation(DesignItem item) : base(item)
        {
        }

        protected override void ProcessNewSize(ref Size newSize)
        {
            base.ProcessNewSize(ref newSize);

            // Runs after the base processing, so the restriction works on the size the base method
            // has already adjusted.
            newSize = GraphicAlgorithm.GetRestrictSize(newSize, this.GraphicAlgorithm.DragAlignment, 1D);
        }
    }
}
