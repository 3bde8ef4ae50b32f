/*
 * Mirrors the pointer position over a design panel into the status bar. The constructor keeps the
 * panel as a UIElement, SubscribeDragEvents attaches handlers for mouse and drag-and-drop events,
 * and UnsubscribeEvents detaches the same set. Enter, move and drag-over events report coordinates
 * relative to the panel. Both leave events clear the display, so a position shows only while the
 * pointer or a drag is over the panel.
 */
using ICSharpCode.WpfDesign;
using System;
using System.Windows;
using System.Windows.Input;

namespace DragMouseTracking
{
    internal class DesignPanelPositionTracker
    {
        public DesignPanelPositionTracker(ObraFenPanel designPanel)
        {
            if (designPanel == null)
                throw new ArgumentNullException("designPanel");

            UIElement panelElement = designPanel as UIElement;
            // Handlers are attached to this element and positions are measured against it, so the
            // panel must also be a UIElement.
            if (panelElement == null)
                throw new ArgumentNullException("designPanel必须是UIElement类型。");

            _rootElement = panelElement;
        }

        public void SubscribeDragEvents()
        {
            // Passing true for handledEventsToo keeps these handlers firing even when a child
            // control has already marked the event handled, so tracking continues over controls
            // that consume mouse input.
            _rootElement.AddHandler(DragDrop.DragEnterEvent, new DragEventHandler(DesignPanel_DragEnter), true);
            _rootElement.AddHandler(DragDrop.DragOverEvent, new DragEventHandler(DesignPanel_DragOver), true);
            _rootElement.AddHandler(Mouse.MouseMoveEvent, new MouseEventHandler(DesignPanel_MouseMove), true);
            _rootElement.AddHandler(Mouse.MouseEnterEvent, new MouseEventHandler(DesignPanel_MouseEnter), true);
            _rootElement.AddHandler(Mouse.MouseLeaveEvent, new MouseEventHandler(DesignPanel_MouseLeave), true);
            _rootElement.AddHandler(DragDrop.DragLeaveEvent, new DragEventHandler(DesignPanel_DragLeave), true);
        }

        public void UnsubscribeEvents()
        {
            // RemoveHandler matches delegates by target and method, so these new delegate
            // instances still detach the ones added on subscribe.
            _rootElement.RemoveHandler(DragDrop.DragEnterEvent, new DragEventHandler(DesignPanel_DragEnter));
            _rootElement.RemoveHandler(DragDrop.DragOverEvent, new DragEventHandler(DesignPanel_DragOver));
            _rootElement.RemoveHandler(Mouse.MouseMoveEvent, new MouseEventHandler(DesignPanel_MouseMove));
            _rootElement.RemoveHandler(Mouse.MouseEnterEvent, new MouseEventHandler(DesignPanel_MouseEnter));
            _rootElement.RemoveHandler(Mouse.MouseLeaveEvent, new MouseEventHandler(DesignPanel_MouseLeave));
            _rootElement.RemoveHandler(DragDrop.DragLeaveEvent, new DragEventHandler(DesignPanel_DragLeave));
        }

        void DesignPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            // The position is relative to the panel's top-left corner: a pointer 10 pixels right
            // of its left edge reports X = 10 wherever the window sits.
            Point mousePoint = e.GetPosition(_rootElement);
            SetMousePoint(mousePoint.X, mousePoint.Y);
        }

        void DesignPanel_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePoint = e.GetPosition(_rootElement);
            SetMousePoint(mousePoint.X, mousePoint.Y);
        }

        void DesignPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            ClearMousePoint();
        }

        void DesignPanel_DragOver(object sender, DragEventArgs e)
        {
            var mousePoint = e.GetPosition(_rootElement);
            SetMousePoint(mousePoint.X, mousePoint.Y);
        }

        void DesignPanel_DragLeave(object sender, DragEventArgs e)
        {
            ClearMousePoint();
        }

        void DesignPanel_DragEnter(object sender, DragEventArgs e)
        {
            Point mousePoint = e.GetPosition(_rootElement);
            SetMousePoint(mousePoint.X, mousePoint.Y);
        }

        void SetMousePoint(double x, double y)
        {
            FenviDor.Services.Fs.StatusBarService.SetCursorPostion(x, y);
        }

        void ClearMousePoint()
        {
            FenviDor.Services.Fs.StatusBarService.ClearCursorPostion();
        }

        readonly UIElement _rootElement;
    }
}
