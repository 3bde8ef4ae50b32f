/*
 * Shows the pointer's position over a design panel in the status bar and clears it when the
 * pointer leaves. The constructor keeps the panel as a UIElement, and AttachHandlers subscribes to
 * the mouse and drag enter, move/over and leave events on it. Enter and move events read the
 * position relative to the panel and pass it to OnPointerOver. Leave events go to OnMouseLeave.
 * DetachHandlers removes the same six handlers.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.WpfDesign;

using FenviDor;
using FenviDor.Services;

using FenviDor.GraphicsDesigner;

namespace App.DesignPanelTracking
{
    /// <summary>
    /// Shows the pointer position over the design panel in the status bar.
    /// </summary>
    internal class DesignPanelCursorTracker
    {
        private readonly UIElement adornerPanel;

        public DesignPanelCursorTracker(ObraFenPanel designPanel)
        {
            if (designPanel == null) throw new ArgumentNullException("designPanel");
            // A panel that is not a UIElement makes the cast yield null, so it is rejected here
            // with an ArgumentNullException instead of a cast exception.
            adornerPanel = designPanel as UIElement;
            if (adornerPanel == null) throw new ArgumentNullException("designPanel必须是UIElement类型。");
        }
        public void AttachHandlers()
        {
            //拖动时，直接的控件处理事件被忽略，所以只能用添加事件处理程序的方式添加鼠标事件
            adornerPanel.AddHandler(UIElement.MouseEnterEvent, new MouseEventHandler(this.MouseEnter), true);
            adornerPanel.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(this.MouseMove), true);
            adornerPanel.AddHandler(UIElement.MouseLeaveEvent, new MouseEventHandler(this.MouseLeave), true);
            adornerPanel.AddHandler(UIElement.DragOverEvent, new DragEventHandler(this.DragOver), true);
            adornerPanel.AddHandler(UIElement.DragLeaveEvent, new DragEventHandler(this.DragLeave), true);
            adornerPanel.AddHandler(UIElement.DragEnterEvent, new DragEventHandler(this.DragEnter), true);

        }
        public void DetachHandlers()
        {
            // A new delegate still removes the registered handler, because delegates compare equal
            // when their target and method match.
            adornerPanel.RemoveHandler(UIElement.MouseEnterEvent, new MouseEventHandler(this.MouseEnter));
            adornerPanel.RemoveHandler(UIElement.MouseMoveEvent, new MouseEventHandler(this.MouseMove));
            adornerPanel.RemoveHandler(UIElement.MouseLeaveEvent, new MouseEventHandler(this.MouseLeave));
            adornerPanel.RemoveHandler(UIElement.DragOverEvent, new DragEventHandler(this.DragOver));
            adornerPanel.RemoveHandler(UIElement.DragLeaveEvent, new DragEventHandler(this.DragLeave));
            adornerPanel.RemoveHandler(UIElement.DragEnterEvent, new DragEventHandler(this.DragEnter));

        }
        void MouseEnter(object sener, MouseEventArgs e)
        {
            // Coordinates are relative to the panel's top-left corner, so a pointer 10 units right
            // of the panel's left edge reports X = 10.
            Point currentMousePosition = e.GetPosition(adornerPanel);
            this.OnPointerOver(currentMousePosition.X, currentMousePosition.Y);
        }
        void MouseMove(object sener, MouseEventArgs e)
        {
            Point currentMousePosition = e.GetPosition(adornerPanel);
            this.OnPointerOver(currentMousePosition.X, currentMousePosition.Y);
        }
        void MouseLeave(object sener, MouseEventArgs e)
        {
            this.OnMouseLeave();
        }
        /// <summary>
        /// While a drag-and-drop runs, the position arrives through DragEventArgs, so drag-over
        /// keeps the status bar updating during the drag.
        /// </summary>
        void DragOver(object sener, DragEventArgs e)
        {
            Point currentMousePosition = e.GetPosition(adornerPanel);
            this.OnPointerOver(currentMousePosition.X, currentMousePosition.Y);
        }
        void DragLeave(object sener, DragEventArgs e)
        {
            this.OnMouseLeave();
        }
        void DragEnter(object sener, DragEventArgs e)
        {
            Point currentMousePosition = e.GetPosition(adornerPanel);
            this.OnPointerOver(currentMousePosition.X, currentMousePosition.Y);
        }

        /// <summary>
        /// The status bar service is looked up again on each event rather than cached, so both
        /// helpers use whatever Fs.StatusBarService returns at that moment.
        /// </summary>
        void OnPointerOver(double x, double y)
        {
            var statusBar = Fs.StatusBarService;
            statusBar.SetCursorPostion(x, y);
        }

        void OnMouseLeave()
        {
            var statusBar = Fs.StatusBarService;
            statusBar.ClearCursorPostion();
        }
    }
}
