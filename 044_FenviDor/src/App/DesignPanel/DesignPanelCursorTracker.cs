/*
 * Reports the pointer position over a design panel, measured from that panel, to the status bar
 * service, both during plain mouse movement and during drag-and-drop. The constructor keeps the
 * panel as a UIElement. RegisterEvents attaches six routed-event handlers, and DetachEventHandlers
 * removes the same six. The enter, move, drag-enter and drag-over handlers read the position with
 * GetPosition against the panel and pass X and Y to UpdateCursorPosition. Mouse-leave and
 * drag-leave call ClearCursorPosition instead.
 */
using System.Windows;
using System.Windows.Input;

using ICSharpCode.WpfDesign;
using FenviDor;
using FenviDor.Services;

namespace App.DesignPanel
{
    internal class DesignPanelCursorTracker
    {
        #region Private fields
        /// <summary>
        /// GetPosition measures against this element, so every reported coordinate is relative to
        /// the panel's top-left corner.
        /// </summary>
        private readonly UIElement designControl; 
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignPanelCursorTracker"/> class.
        /// </summary>
        /// <param name="designPanel">The design panel.</param>
        /// <exception cref="System.ArgumentNullException">designPanel</exception>
        /// <exception cref="System.ArgumentNullException">designPanel必须是UIElement类型。</exception>
        public DesignPanelCursorTracker(ObraFenPanel designPanel)
        {
            if (designPanel == null)
            {
                throw new System.ArgumentNullException("designPanel");
            }

            // An as-cast yields null rather than throwing when the panel is not a UIElement, so
            // the check below turns that case into an exception whose parameter name carries the
            // message text.
            designControl = designPanel as UIElement;
            if (designControl == null)
            {
                throw new System.ArgumentNullException("designPanel必须是UIElement类型。");
            }
        }

        /// <summary>
        /// Registers the events.
        /// </summary>
        public void RegisterEvents()
        {
            // Passing true as handledEventsToo makes these handlers run even after an element
            // inside the panel has marked the routed event handled, so the position keeps updating
            // over such children.
            designControl.AddHandler(UIElement.DragEnterEvent,new DragEventHandler(DesignControl_DragEnter), true);
            designControl.AddHandler(Mouse.MouseEnterEvent,new MouseEventHandler(DesignControl_MouseEnter),true);
            designControl.AddHandler(Mouse.MouseMoveEvent,new MouseEventHandler(DesignControl_MouseMove),true);
            designControl.AddHandler(UIElement.DragOverEvent,new DragEventHandler(DesignControl_DragOver), true);
            designControl.AddHandler(Mouse.MouseLeaveEvent,new MouseEventHandler(DesignControl_MouseLeave),true);
            designControl.AddHandler(UIElement.DragLeaveEvent,new DragEventHandler(DesignControl_DragLeave),true);
        }

        /// <summary>
        /// Unregisters the events.
        /// </summary>
        public void DetachEventHandlers()
        {
            // Fresh delegates still remove the ones added in RegisterEvents, because delegates
            // compare equal when they wrap the same method on the same instance.
            designControl.RemoveHandler(UIElement.DragEnterEvent, new DragEventHandler(DesignControl_DragEnter));
            designControl.RemoveHandler(Mouse.MouseEnterEvent, new MouseEventHandler(DesignControl_MouseEnter));
            designControl.RemoveHandler(Mouse.MouseMoveEvent, new MouseEventHandler(DesignControl_MouseMove));
            designControl.RemoveHandler(UIElement.DragOverEvent, new DragEventHandler(DesignControl_DragOver));
            designControl.RemoveHandler(Mouse.MouseLeaveEvent, new MouseEventHandler(DesignControl_MouseLeave));
            designControl.RemoveHandler(UIElement.DragLeaveEvent, new DragEventHandler(DesignControl_DragLeave));            
        }

        private void DesignControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // For a pointer 40 units right of and 25 below the panel's top-left corner, this
            // passes 40 and 25.
            Point designControlMousePosition = e.GetPosition(designControl);
            UpdateCursorPosition(designControlMousePosition.X, designControlMousePosition.Y);
        }

        private void DesignControl_MouseMove(object sender, MouseEventArgs e)
        {
            Point designControlMousePosition = e.GetPosition(designControl);
            UpdateCursorPosition(designControlMousePosition.X, designControlMousePosition.Y);
        }

        private void DesignControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the panel clears the display rather than leaving the last coordinates shown.
            ClearCursorPosition(); 
        }

        private void DesignControl_DragOver(object sender, DragEventArgs e)
        {
            Point designControlMousePosition = e.GetPosition(designControl);
            UpdateCursorPosition(designControlMousePosition.X, designControlMousePosition.Y);
        }

        private void DesignControl_DragLeave(object sender, DragEventArgs e)
        {
            ClearCursorPosition();
        }

        private void DesignControl_DragEnter(object sender, DragEventArgs e)
        {
            Point designControlMousePosition = e.GetPosition(designControl);
            UpdateCursorPosition(designControlMousePosition.X, designControlMousePosition.Y);
        }

        private void UpdateCursorPosition(double x, double y)
        {
            Fs.StatusBarService.SetCursorPostion(x, y);
        }

        private void ClearCursorPosition()
        {
            Fs.StatusBarService.ClearCursorPostion();
        }
    }
}
