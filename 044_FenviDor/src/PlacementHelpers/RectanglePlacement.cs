/*
 * Drives a rectangle-drawing gesture as a designer placement operation that inserts a single item,
 * fetched through GetDesignItem5, under the root item. Start or PlaceRotatedRectangle opens the
 * operation and keeps it in a field. ResizeBounds moves it and reports the item's resulting
 * bounds. CommitChanges aborts it and clears the field, so a start call must come before
 * ResizeBounds.
 */
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using Torvoto.Core;
using FenviDor.GraphicsDesigner;
using DesignLayout;
using RectangleGestures;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PlacementHelpers {
    internal class RectanglePlacement : IRectangleGesture {
        private readonly DesignContext context;
        private PlacementOperation operation;
        
        public RectanglePlacement(DesignContext context) {
            if(context == null) throw new ArgumentNullException("context");
            this.context = context;
        }
        
        public void Start(Rect rect) {
            var item = this.context.Services.GetSelectionSourceService().GetDesignItem5();
            // The one-element arrays pair the item with its rect; the stored operation is what
            // ResizeBounds and CommitChanges work on.
            this.operation = PlacementOperation.TryStartInsertNewComponents(this.context.RootItem, new DesignItem[] { item }, new[] { rect }, PlacementType.AddItem);
        }
        
        public void PlaceRotatedRectangle(Rect rect, FenviDor.GraphicsDesigner.Presentation.Shapes.GraphicParam crosshairParam) {
            var item = this.context.Services.GetSelectionSourceService().GetDesignItem5();

            // If the view is not a Rectangle, no rotation is set, but placement still begins.
            var rectangle = item.View as Rectangle;
            if (rectangle != null) {
                // RenderTransformOrigin is relative to the element's size, so (0.5, 0.5) rotates
                // about its centre.
                rectangle.RenderTransformOrigin = crosshairParam.RotationPoint;
                // A new transform replaces any earlier one, so angles from repeated calls do not
                // add up.
                var rotateTransform = new RotateTransform();
                rotateTransform.Angle = crosshairParam.RotationAngle;
                rectangle.RenderTransform = rotateTransform;
            }

            this.operation = PlacementOperation.TryStartInsertNewComponents(this.context.RootItem, new DesignItem[] { item }, new[] { rect }, PlacementType.AddItem);
        }

        public Rect ResizeBounds(Rect rect) {
            LayoutExtensions.SetPlacementPositions(this.operation, new Rect[] { rect }, true);
            // Returns the bounds the item reports after the update, not the rect passed in.
            return (this.context.Services.GetSelectionSourceService().GetDesignItem5()).GetDesignItemBounds();
        }
        
        public void CommitChanges() {
            if(this.operation != null) {
                this.operation.Abort();
            }
            
            // Cleared after aborting, so a second call finds null and does nothing.
            this.operation = null;
        }
        
    }
    
}
