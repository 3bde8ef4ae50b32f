/*
 * Drops dragged design items onto a design surface as a rectangle drag and moves them by the
 * distance the rectangle travelled once the drag is committed. OnDragBeginning reads the
 * DragDropMoveData payload into the stored items, mouse point and same-context flag. IsPointValid,
 * GetOffset, GetGroupTitle and OnCommit later rely on these values. OnCommit wraps a
 * MoveItemsOperation in a change group. On success it commits both, and on any exception it aborts
 * the group and logs the error.
 */
using System;
using System.Linq;
using Designer.Tools;
using DesignLayout;
using FenviDor.GraphicsDesign;
using FenviDor.Services;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using Placement.Move;
using Fs = FenviDor.Services.Fs;

namespace DragDropOperations
{
    class DragDropMoveOperation : RectangleDragTool
    {
        private System.Windows.Point mousePoint;
        private System.Collections.Generic.IList<ICSharpCode.WpfDesign.DesignItem> items;
        private readonly object data;
        /// <summary>
        /// This flag is set only in OnDragBeginning, from the first item's context alone; it stays
        /// false when the payload is null or empty.
        /// </summary>
        private bool isSameContext;

        /// <summary>
        /// A move of the dragged items (DragDropMoveData) dropped on the context's surface.
        /// </summary>
        public DragDropMoveOperation(ICSharpCode.WpfDesign.DesignContext context, object data) : base(context)
        {
            this.data = data;
        }

        public override bool IsPointValid() { return isSameContext; }

        protected override void OnDragBeginning(System.Windows.Point point)
        {
            base.OnDragBeginning(point);
            if(data == null)
            {
                return;
            }
            {
                // data is cast directly, so a non-null payload of any other type throws
                // InvalidCastException.
                System.Collections.Generic.IEnumerable<ICSharpCode.WpfDesign.DesignItem> source = ((DragDropMoveData)data).Data;
                {
                    System.Collections.Generic.IList<ICSharpCode.WpfDesign.DesignItem> list = source as System.Collections.Generic.IList<ICSharpCode.WpfDesign.DesignItem>;
                    // Any sequence that is not already an IList is copied into a List so it can be
                    // tested and stored.
                    if(source is System.Collections.Generic.IList<ICSharpCode.WpfDesign.DesignItem> == false){
                        list = source.ToList();
                    }
                    if(list.Any())
                    {
                        this.items = list;
                        this.mousePoint = ((DragDropMoveData)data).MousePoint;
                        isSameContext = items.First().Context == this.GetDesignContext();
                    }
                }
            }
        }

        protected override System.Windows.Rect GetItemBounds()
        {
            System.Windows.Rect bounds;
            if(data == null){
                bounds = new System.Windows.Rect();
            }else{
                // With a payload the bounds are the union of the bounds of all dragged items;
                // without one an empty Rect is returned.
                bounds = LayoutExtensions.GetUnionBounds(((DragDropMoveData)data).Data);
            }
            return bounds;
        }

        protected override void OnCommit()
        {
            ChangeGroup group = null;
            // items stays null when the payload was missing or empty, so no group is opened and
            // nothing moves.
            if(this.items == null)
            {
                return;
            }
            group = this.GetDesignContext().OpenGroup(GetGroupTitle(), this.items);
            try
            {
                using(var operation = new MoveItemsOperation(this.items))
                {
                    operation.Start();
                    // The move vector is the shift of the rectangle's top-left corner: initial
                    // bounds at (10, 20) and current bounds at (40, 25) give (30, 5).
                    operation.Resize(this.GetCurrentBounds().Location - this.GetInitialBounds().Location);
                    operation.Commit();
                }
                group.Commit();
            }catch(Exception ex){
                group.Abort();
                Fs.LoggingService.Error("FenviDor.GraphicsDesigner.Operations.GhostDragDropMoveOperation.CommitCore() Failed", ex);
            }
        }

        protected override System.Windows.Vector GetOffset()
        {
            // Negating the stored mouse point positions the rectangle relative to the cursor: a
            // mouse point of (12, 8) gives an offset of (-12, -8).
            return new System.Windows.Vector(-this.mousePoint.X, -this.mousePoint.Y);
        }

        private string GetGroupTitle()
        {
            string title;
            // The title key follows isSameContext, so a drop from another context gets a different
            // group title than a move within the same context.
            if(IsPointValid()){
                title = "${res:移动}";
            }else{
                title = "${res:添加元件}";
            }
            return StringParser.Parse(title);
        }
    }
}
