/*
 * Starts a WPF drag-and-drop copy when the base gesture reports a drag. The graphics given at
 * construction are wrapped in a DragDropCopyData, stored in a DataObject keyed by that type, and
 * dragged from the event source with only the Copy effect allowed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Gestures
{
    /// <summary>
    /// Starts a drag and drop copy operation of the given graphics.
    /// </summary>
    public class DragCopyMouseGesture : DrapDropMouseGestureBase
    {
        private readonly IEnumerable<IGraphic>  _graphicsList;

        /// <summary>
        /// Creates a new DragCopyMouseGesture instance.
        /// </summary>
        public DragCopyMouseGesture(IEnumerable<IGraphic> graphicses)
        {
            if (graphicses == null)
            {
                throw new ArgumentNullException("graphicses");
            }
            _graphicsList = graphicses;
        }

        protected override void OnDragStarted(MouseEventArgs e)
        {
            DataObject data = new DataObject();

            // DoDragDrop needs a DependencyObject as the drag source, so a source of any other
            // type ends the gesture with an exception.
            DependencyObject panel = e.Source as DependencyObject;
            if (panel == null)
                throw new ArgumentNullException("panel");

            var copyData = new DragDropCopyData(_graphicsList);

            // A drop target gets the payload back only by asking the DataObject for this same type
            // key.
            data.SetData(typeof(DragDropCopyData), copyData);

            // DoDragDrop blocks until the drop completes or is cancelled.
            DragDrop.DoDragDrop(panel, data, DragDropEffects.Copy);
        }
    }
}
