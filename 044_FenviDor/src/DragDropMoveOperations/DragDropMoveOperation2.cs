/*
 * Runs a drag-and-drop move as a point-resize gesture. The constructor stores the design context
 * and dragged data, Start builds a MoveLogic from the first dragged item, ResizePoint moves it,
 * and Commit or Abort stops or cancels it. Before Start, or when nothing was dragged, the other
 * calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Services;
using PointGestures;
using Fs = FenviDor.Services.Fs;

namespace DragDropMoveOperations
{
    class DragDropMoveOperation2 : IPointResizeGesture
    {
        private readonly DesignContext _context;
        private readonly DragDropMoveData _dragDropMoveData;
        private MoveLogic _moveLogic;
        /// <summary>
        /// Set only in Start, so it stays false when no items were dragged.
        /// </summary>
        private bool _isPointValid;

        public DragDropMoveOperation2([NotNull] DesignContext context, [NotNull] DragDropMoveData dragDropMoveData)
        {
            // On a null argument the constructor logs an error and returns without setting either
            // field, so Start later returns early and the gesture does nothing.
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

            _context = context;
            _dragDropMoveData = dragDropMoveData;
        }

        public bool IsPointValid()
        {
            return _isPointValid;
        }

        public void Start(Point point)
        {
            if (_dragDropMoveData == null)
            {
                return;
            }

            IEnumerable<DesignItem> data = _dragDropMoveData.Data;
            // Reuses the sequence if it is already a list, so it is enumerated only once; items[0]
            // needs index access.
            var items = data as IList<DesignItem> ?? data.ToList();

            if (items.Any())
            {
                // Only the first item is handed to MoveLogic.
                _moveLogic = new MoveLogic(items[0]);
                _moveLogic.Start(point);
                // False when the dragged item belongs to a different design context than this
                // operation's.
                _isPointValid = items[0].Context == _context;
            }
        }

        public void ResizePoint(Point point)
        {
            if (_moveLogic != null)
            {
                _moveLogic.Move(point);
            }
        }

        public void Commit()
        {

            if (_moveLogic != null)
            {
                _moveLogic.Stop();
            }
        }

        public void Abort()
        {

            if (_moveLogic != null)
            {
                _moveLogic.Cancel();
            }
        }
    }
}
