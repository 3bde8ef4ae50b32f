/*
 * Keeps a Scale item's proportions while it is resized, unless its scale type is Freedom or Line;
 * only the size-adjusting step of the base resize flow is replaced.
 */
using System;
using System.Windows;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;

namespace ScalingOperations
{
    using ScaleType = FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType;

    /// <summary>
    /// Class ScaleResizeOperation.刻度尺寸修改
    /// </summary>
    internal class ScaleResizeOperation : ResizeOperation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScaleResizeOperation" /> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ScaleResizeOperation(DesignItem item)
            : base(item)
        {
        }

        /// <summary>
        /// Runs inside the base Resize between GetNewSize and DragTo, so the size left here becomes
        /// the dragged bound.
        /// </summary>
        protected override void ProcessNewSize(ref Size newSize)
        {
            // Minimum width and height are clamped first; the base ratio lock stays off because
            // this constructor passes false.
            base.ProcessNewSize(ref newSize);
            var itemView = ItemToResize.View as Scale;
            // A view that is not a Scale throws here.
            if (itemView == null)
            {
                throw new ArgumentNullException("graphic");
            }

            // 同比
            if (itemView.ScaleParameter.ScaleType == ScaleType.Freedom)
            {
                return;
            }
            if (itemView.ScaleParameter.ScaleType == ScaleType.Line)
            {
                return;
            }
            // Every other scale type is locked with ratio argument 1, the same call the base uses
            // for same-size mode.
            newSize = GraphicAlgorithm.GetRestrictSize(newSize, GraphicAlgorithm.DragAlignment, 1);
        }
    }
}
