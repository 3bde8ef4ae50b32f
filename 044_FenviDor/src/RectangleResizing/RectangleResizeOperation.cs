/*
 * Resizes rectangle items. The base class adjusts the proposed size first; then, for rectangles
 * whose RectangleType is not the enum default, the size is passed through
 * GraphicAlgorithm.GetRestrictSize with the current drag alignment and a scale of 1.
 */
#pragma warning disable

namespace RectangleResizing
{
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Algorithm;
    using FenviDor.GraphicsDesigner.Operations.Resize;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    using ICSharpCode.WpfDesign;

    using System.Windows;
    using System.Runtime.CompilerServices;

    internal class RectangleResizeOperation : ResizeOperation
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RectangleResizeOperation(DesignItem a)
            : base(a)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ProcessNewSize(ref Size newSize)
        {
            // Base processing runs first, so the restriction applies to the size the base class
            // has already adjusted.
            base.ProcessNewSize(ref newSize);
            // The item's view must be a Rectangle. The default RectangleType leaves the size
            // unchanged.
            if (GetRectangleType(GetItemView(ItemToResize) as Rectangle) != default(RectangleType))
            {
                newSize = ClampSize(newSize, GetDragAlignment(GraphicAlgorithm), 1d);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetItemView(object a)
        {
            // These helpers take object and cast it, so an argument of the wrong type throws
            // InvalidCastException.
            return ((DesignItem)a).View;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RectangleType GetRectangleType(object a)
        {
            return ((Rectangle)a).RectangleType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static PlacementAlignment GetDragAlignment(object a)
        {
            return ((GraphicAlgorithm)a).DragAlignment;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Size ClampSize(Size newSize, PlacementAlignment dragAlignment, double restrictScale)
        {
            return GraphicAlgorithm.GetRestrictSize(newSize, dragAlignment, restrictScale);
        }
    }
}
