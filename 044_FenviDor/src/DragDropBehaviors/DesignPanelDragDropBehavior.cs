/*
 * Connects the WPF drag-and-drop events of the design panel to a DragDropController so that data
 * dragged over the panel is previewed and placed. AttachDragHandlers builds the controller and
 * subscribes the handlers, and DetachDragHandlers unsubscribes the same ones. DragEnter starts a
 * drag only when the controller accepts the data and reading it succeeds, which sets isDragging.
 * DragOver, DragLeave and Drop act only while that flag is set, and leave or drop ends the drag.
 * Exceptions in the handlers go to DragDropExceptionHandler.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Torvoto.Presentation.Services;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;

namespace DragDropBehaviors
{
    class DesignPanelDragDropBehavior : DesignerBehavior
    {
        readonly DesignContext context;
        readonly DragSession dragSession;
        DragDropController dragDropController;
        /// <summary>
        /// True from a successful BeginDrag until EndDrag; it gates the over, leave and drop
        /// handlers so that a drag this panel did not start is ignored.
        /// </summary>
        bool isDragging;

        protected override void AttachDragHandlers()
        {
            // A new controller is created on every attach, so preview state from an earlier
            // attachment is not carried over.
            dragDropController = new DragDropController(context);
            context.Services.DesignPanel.DragEnter += OnDragEnter;
            context.Services.DesignPanel.DragLeave += OnDragLeave;
            context.Services.DesignPanel.DragOver += OnDragOver;
            context.Services.DesignPanel.Drop += OnDrop;
            (context.Services.DesignPanel as UIElement).GiveFeedback += OnGiveFeedback;
        }

        protected override void DetachDragHandlers()
        {
            context.Services.DesignPanel.DragEnter -= OnDragEnter;
            context.Services.DesignPanel.DragLeave -= OnDragLeave;
            context.Services.DesignPanel.DragOver -= OnDragOver;
            context.Services.DesignPanel.Drop -= OnDrop;
            (context.Services.DesignPanel as UIElement).GiveFeedback -= OnGiveFeedback;
        }

        void OnDragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // e.Handled is set whenever the data is accepted, even if BeginDrag then fails to
                // read it and returns without starting the drag.
                if (dragDropController.CanAcceptData(e.Data))
                {
                    BeginDrag(e);
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                DragDropExceptionHandler.RaiseUnhandledException(ex);
            }
        }

        void OnDragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (isDragging)
                {
                    // The effect is recomputed on every move, so the cursor feedback follows the
                    // controller's current move-or-copy decision.
                    e.Effects = dragDropController.IsMoveOperation() ? DragDropEffects.Move : DragDropEffects.Copy;
                    // The position is taken relative to the root item's view, so the insertion
                    // point is in design-surface coordinates rather than panel coordinates.
                    dragDropController.UpdateInsertionPoint(e.GetPosition(context.RootItem.View));
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                DragDropExceptionHandler.RaiseUnhandledException(ex);
            }
        }

        void OnDragLeave(object sender, DragEventArgs e)
        {
            try
            {
                if (isDragging)
                {
                    // Leaving hides the preview, while a drop clears it instead; both then end the
                    // drag.
                    dragDropController.HideDropPreview();
                    EndDrag();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                DragDropExceptionHandler.RaiseUnhandledException(ex);
            }
        }

        void OnDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (isDragging)
                {
                    dragDropController.ClearDropPreview();
                    EndDrag();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                DragDropExceptionHandler.RaiseUnhandledException(ex);
            }
        }

        void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Only a Move effect gets the SizeAll cursor; Copy and other effects keep WPF's
            // default cursors because e.Handled stays false.
            if (e.Effects == DragDropEffects.Move)
            {
                e.Handled = true;
                e.UseDefaultCursors = false;
                Mouse.SetCursor(Cursors.SizeAll);
            }
        }

        void EnsurePointerTool()
        {
            if (context.Services.Tool.CurrentTool != context.Services.Tool.PointerTool)
            {
                context.Services.Tool.CurrentTool = context.Services.Tool.PointerTool;
            }
        }

        void BeginDrag(DragEventArgs e)
        {
            try
            {
                // If reading fails, the method returns before the pointer tool, hit-test and
                // session steps, so isDragging stays false and later events for this drag are
                // ignored.
                dragDropController.ApplyDragData(e.GetPosition(context.RootItem.View), e.Data);
            }
            catch (DragDropDataNotReadedException ex)
            {
                // Only a Copy-type failure is shown to the user, but every failure is logged.
                if (ex.DataType == DragDropDataType.Copy)
                {
                    MessageService.Show(
                        Fs.StringParser.Parse("${res:PasteFailedMessage}"),
                        Fs.StringParser.Parse("${res:PasteFailedTitle}"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }

                Fs.LoggingService.Error("Get drag-drop data failed.", ex);
                return;
            }
            EnsurePointerTool();
            // Adorners stop taking hit tests during the drag and EndDrag restores this, so each
            // successful BeginDrag must be matched by an EndDrag.
            DisableAdornerHitTest();
            dragSession.Complete();
            isDragging = true;
        }

        void EndDrag()
        {
            EnableAdornerHitTest();
            dragSession.Cancel();
            isDragging = false;
        }

        void EnableAdornerHitTest()
        {
            context.Services.DesignPanel.IsAdornerLayerHitTestVisible = true;
        }

        void DisableAdornerHitTest()
        {
            context.Services.DesignPanel.IsAdornerLayerHitTestVisible = false;
        }
    }
}
