namespace GraphicsDesigner.Operations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Torvoto.Annotations;
    using Torvoto.Services;
    using FenviDor.GraphicsDesign;
    using FenviDor.Services;
    using ICSharpCode.Core;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Designer.Services;
    using PointOperations;

    internal sealed class DragDropMoveOperation2 : IPointOperation
    {
        private readonly DesignContext designContext;
        /// <summary>
        /// Kept as object, so Start casts it back to DragDropMoveData before reading Data.
        /// </summary>
        private readonly object dragDropMoveData;
        private MoveLogic moveLogic;
        /// <summary>
        /// Gets a value indicating whether this operation was started on the design surface.
        /// </summary>
        /// <value>
        /// <c>true</c> if this operation was started on the design surface; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DragDropMoveOperation2" /> class.
        /// </summary>
        /// <param name="context">The design context.</param>
        /// <param name="dragDropMoveData">The drag drop move data.</param>
        public DragDropMoveOperation2([NotNull] DesignContext context, [NotNull] DragDropMoveData dragDropMoveData)
        {
            // A null argument is logged, not thrown, and leaves both fields null, so Start never
            // creates moveLogic and the other methods do nothing.
            if (context == null)
            {
                Fs.LoggingService.Error(string.Format(StringParser.Parse("${res:System.ArgumentNullException.Log}"), "context", "FenviDor.GraphicsDesigner.Operations.DragDropMoveOperation.cs DragDropMoveOperation(DesignContext, DragDropMoveData)"));
                return;
            }
            if (dragDropMoveData == null)
            {
                Fs.LoggingService.Error(string.Format(StringParser.Parse("${res:System.ArgumentNullException.Log}"), "dragDropMoveData", "FenviDor.GraphicsDesigner.Operations.DragDropMoveOperation.cs DragDropMoveOperation(DesignContext, DragDropMoveData)"));
                return;
            }
            designContext = context;
            this.dragDropMoveData = dragDropMoveData;
        }

        /// <summary>
        /// Starts by the specified mouse position.
        /// </summary>
        /// <param name="mousePosition">The mouse position.</param>
        public void Start(Point mousePosition)
        {
            if (dragDropMoveData != null)
            {
                var data = ((DragDropMoveData)dragDropMoveData).Data;
                // An existing IList is reused as is; any other sequence is copied once so the
                // first item can be read by index.
                var enumerable = data as IList<DesignItem> ?? data.ToList();
                // With no items, moveLogic stays null and IsActive stays false.
                if (enumerable.Any())
                {
                    // Only the first item is passed to MoveLogic.
                    moveLogic = new MoveLogic(enumerable[0]);
                    moveLogic.Start(mousePosition);
                    // True only when the first item belongs to this operation's design context.
                    IsActive = enumerable[0].Context == designContext;
                }
            }
        }

        /// <summary>
        /// Changes the mouse position.
        /// </summary>
        /// <param name="mousePosition">The mouse position.</param>
        public void Move2(Point mousePosition)
        {
            // moveLogic is null before Start, after a null argument, or when there were no items.
            if (moveLogic != null)
            {
                moveLogic.Move(mousePosition);
            }
        }

        /// <summary>
        /// Finishes the operation successfully.
        /// </summary>
        public void Commit()
        {
            if (moveLogic != null)
            {
                moveLogic.Stop();
            }
        }

        /// <summary>
        /// Aborts this operation.
        /// </summary>
        public void Abort()
        {
            if (moveLogic != null)
            {
                moveLogic.Cancel();
            }
        }
    }
}
