using System.Linq;
using System.Windows;
using Designer.Tools;
using FenviDor.GraphicsDesign;
using GraphicsPaste;

namespace DragDropOperations
{
    /// <summary>
    /// Finishes a drag-and-drop of copied graphics (DragDropCopyData, such as a component dragged from the component
    /// library) by pasting them where they were dropped, as one undoable step.
    /// </summary>
    class DragDropCopyOperation : RectangleDragTool
    {
        private readonly DragDropCopyData data;
        private IGraphic[] graphics;

        public DragDropCopyOperation(ICSharpCode.WpfDesign.DesignContext context, DragDropCopyData data) : base(context)
        {
            this.data = data;
        }

        protected override void OnDragBeginning(Point point)
        {
            base.OnDragBeginning(point);
            graphics = data.Data.ToArray();
        }

        protected override Rect GetItemBounds()
        {
            var bounds = Rect.Empty;
            foreach (var graphic in graphics)
            {
                bounds.Union(new Rect(graphic.Position.X, graphic.Position.Y, graphic.Position.Width, graphic.Position.Height));
            }
            return bounds.IsEmpty ? new Rect() : bounds;
        }

        protected override void OnCommit()
        {
            // The graphics move by what the drag rectangle moved, then are pasted as the library's paste does.
            var offset = GetCurrentBounds().Location - GetInitialBounds().Location;
            foreach (var graphic in graphics)
            {
                graphic.Position.X += offset.X;
                graphic.Position.Y += offset.Y;
            }
            GraphicsPasteCommand.PasteWithName(GetDesignContext(), graphics, "${res:添加元件}");
        }
    }
}
