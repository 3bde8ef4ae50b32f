/*
 * Resize operation for Scale graphics. After the base clamping, it keeps the size unchanged for
 * the Free and Linear scale types and otherwise restricts it with ratio 1 along the drag
 * alignment.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Operations.Resize
{
    internal class ScaleResizeOperation : ResizeOperation
    {
        public ScaleResizeOperation(DesignItem itemToResize)
             : base(itemToResize)
        {
        }

        protected override void ProcessNewSize(ref Size newSize)
        {
            base.ProcessNewSize(ref newSize);
            // A view that is not a Scale causes an exception, so this class works only on Scale
            // items.
            Scale scale = ItemToResize.View as Scale;
            if (scale != null)
            {
                if (scale.ScaleParameter.ScaleType == ScaleType.Free)
                {
                    return;
                }
            }
            else
            {
                throw new ArgumentNullException("graphic");
            }
            if (scale.ScaleParameter.ScaleType == ScaleType.Linear)
            {
                return;
            }
            // This line is reached only for scale types other than Free and Linear.
            newSize = FenviDor.GraphicsDesigner.Algorithm.GraphicAlgorithm.GetRestrictSize(newSize, GraphicAlgorithm.DragAlignment, 1);
        }
    }
}
