/*
 * Handles a mouse press on a design item. If the button is released without a drag, the gesture
 * either shows the item's setting or adds the item to the group and edit selections, as set by the
 * constructor flags. If a drag starts and no resize is in progress, it runs a WPF drag-and-drop
 * carrying the unlocked items of the current selection, plus the mouse offset from their combined
 * bounds. While that drag runs, the design panel's adorner layer ignores hit tests, and pressing
 * the right mouse button cancels the drag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DesignLayout;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;
using GroupGraphicsCommands;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;

namespace DesignerGestures
{
    /// <summary>
    ///     Selects the clicked component (single click) or moves the selected unlocked components (dragging).
    /// </summary>
    class SelectOrDragGesture : ClickOrDragMouseGesture
    {
        /// <summary>
        /// Held as object and cast back to DesignItem at each use; the constructor only accepts a
        /// DesignItem, so those casts hold.
        /// </summary>
        readonly object _clickedOn;
        readonly bool _showSetting;
        readonly bool _showAroundBox;
        readonly bool _isResizing;
        readonly bool _selectForEdit;

        /// <summary>
        /// Creates a new SelectOrDragGesture
        /// </summary>
        /// <param name="clickedOn">
        /// The DesignItem that was clicked on. Must not be null.
        /// </param>
        /// <param name="showSetting">Whether the setting of the clicked item should be shown on click</param>
        /// <param name="showAroundBox">Whether the clicked item should be put into the group selection</param>
        /// <param name="isResizing">Whether dragging is suppressed because a resize is in progress</param>
        /// <param name="selectForEdit">Whether the clicked item should be put into the edit selection</param>
        public SelectOrDragGesture(DesignItem clickedOn, bool showSetting, bool showAroundBox, bool isResizing, bool selectForEdit)
        {
            if (clickedOn == null)
                throw new ArgumentNullException("clickedOn");
            // Mouse positions for the base gesture are measured against the clicked item's design
            // panel.
            this.positionRelativeTo = clickedOn.Services.DesignPanel;
            this._clickedOn = clickedOn;
            this._showSetting = showSetting;
            this._showAroundBox = showAroundBox;
            this._isResizing = isResizing;
            this._selectForEdit = selectForEdit;
        }

        /// <summary>
        /// Returns the unlocked members of the whole current selection, not only the clicked item;
        /// the argument is used just to reach the selection service.
        /// </summary>
        static IEnumerable<DesignItem> GetSelectedUnockedComponents(object o)
        {
            var clickedOn = (DesignItem)o;
            return DesignItemExtension.OnlyUnLockedItems(clickedOn.Services.Selection.SelectedItems);
        }

        protected override void OnDragStarted(MouseEventArgs e)
        {
            // A resize in progress suppresses the move, so nothing is dragged.
            if (_isResizing)
            {
                return;
            }

            StartMoveDragging(e);
        }

        protected override void OnMouseUp(object item, MouseButtonEventArgs e)
        {
            // A release with no drag counts as a click; showing the setting and updating
            // selections are exclusive, so with showSetting set the selections stay untouched.
            if (!hasDragStarted)
            {
                if (_showSetting)
                {
                    SettingOperation.ShowSetting((DesignItem)this._clickedOn, null);
                }
                else
                {
                    SelectInGroup();
                    SelectForEdit();
                }
            }
            // Reached for both clicks and drags, so the gesture always ends here.
            Stop();
        }

        void SelectInGroup()
        {
            if (!_showAroundBox)
                return;
            var group = GroupElementsCommand.FindGroupAncestor(_clickedOn);
            var services = designPanel.Context.Services;
            // The clicked item joins the group selection only when its group ancestor is itself
            // selected in the main selection.
            if (!services.Selection.IsComponentSelected(group))
                return;
            var elementGroup = ServiceContainerExtension.GetGroupSelectionService(services);
            if (elementGroup.IsComponentSelected((DesignItem)_clickedOn) == false)
                elementGroup.SetSelectedComponent((DesignItem)_clickedOn, false);
        }

        void SelectForEdit()
        {
            if (!_selectForEdit)
                return;
            var elementEdit = designPanel.Context.Services.GetService<IEditSelectionService>();
            // The check keeps an already edit-selected item from being set again.
            if (elementEdit.IsComponentSelected((DesignItem)_clickedOn) == false)
                elementEdit.SetSelectedComponent((DesignItem)_clickedOn);
        }

        void StartMoveDragging(MouseEventArgs e)
        {
            var clickedOn = (DesignItem)_clickedOn;
            UIElement draggedElement = clickedOn.Services.DesignPanel as UIElement;
            DataObject o = new DataObject();
            List<DesignItem> components = GetSelectedUnockedComponents(_clickedOn).ToList();
            Rect rectangle = LayoutExtensions.GetUnionBounds(components);
            // Example: mouse at (150, 90) in the root view and union bounds starting at (100, 60)
            // give an offset of (50, 30), which goes into the payload with the item list.
            Vector offset = e.GetPosition(clickedOn.Context.RootItem.View) - rectangle.Location;
            Point d2PMouseOffset = new Point(offset.X, offset.Y);
            DragDropMoveData data = new DragDropMoveData(components, d2PMouseOffset, false);
            o.SetData(typeof(DragDropMoveData), data);
            // Disabled so adorners are not hit-tested during the drag; the finally block turns it
            // back on even if DoDragDrop throws.
            clickedOn.Services.DesignPanel.IsAdornerLayerHitTestVisible = false;
            try
            {
                draggedElement.QueryContinueDrag += OnQueryContinueDrag;
                // DoDragDrop blocks until the drag finishes, so the handler is attached only for
                // this one drag.
                DragDrop.DoDragDrop(draggedElement, o, DragDropEffects.Copy | DragDropEffects.Move);
                draggedElement.QueryContinueDrag -= OnQueryContinueDrag;
            }
            finally
            {
                clickedOn.Services.DesignPanel.IsAdornerLayerHitTestVisible = true;
            }
        }

        static void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Checked on every QueryContinueDrag; a right button press cancels the drag and marks
            // the event handled before the right-button menu context is suspended on the sender.
            if ((e.KeyStates & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton)
            {
                e.Action = DragAction.Cancel;
                e.Handled = true;

                DragDropHelper.SuspendRightMenuContext(sender as UIElement);
            }
        }
    }
}
