using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using System;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;

namespace PlacementBehaviors
{
    /// <summary>
    /// A behavior that places the selected item with PlacementOperations on the designer surface.
    /// </summary>
    internal class InsertPlacementBehavior : PlacementBehavior
    {
        /// <summary>
        /// Placement behavior that inserts the selected item into the root item through a single
        /// placement operation at a time.
        /// </summary>
        readonly DesignContext context;
        PlacementOperation placementOp;

        public InsertPlacementBehavior(DesignContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            this.context = context;
        }

        public void Start(Rect modelOrigBounds)
        {
            DesignItem viewItem = GetSelectedItem();

            // Starting again replaces the stored operation without aborting the previous one, so
            // call AbortPlacement first if one may be running.
            placementOp = PlacementOperation.TryStartInsertNewComponents(context.RootItem, new DesignItem[] { viewItem }, new Rect[] { modelOrigBounds }, PlacementType.AddItem);
        }

        /// <summary>
        /// Applies the rotation of the given graphic to the selected rectangle and starts the placement.
        /// </summary>
        public void ApplyRotation(Rect modelOrigBounds, GraphicParam tosizeItem)
        {
            DesignItem viewItem = GetSelectedItem();
            Rectangle rec = viewItem.View as Rectangle;
            // Rotation is applied only when the selected item's view is a Rectangle; other views
            // are placed without rotation.
            if (rec != null)
            {
                // The origin is set before the transform so the rotation turns about the graphic's
                // rotation point.
                rec.RenderTransformOrigin = tosizeItem.RotationPoint;
                RotateTransform rt = new RotateTransform();
                rt.Angle = tosizeItem.RotationAngle;
                rec.RenderTransform = rt;
            }
            placementOp = PlacementOperation.TryStartInsertNewComponents(context.RootItem, new DesignItem[] { viewItem }, new Rect[] { modelOrigBounds }, PlacementType.AddItem);
        }

        /// <summary>
        /// Resize the rectangle with the new bounds.
        /// </summary>
        /// <param name="modelOrigBounds">The bounds to apply to the placement operation.</param>
        /// <returns>The new bounds.</returns>
        public Rect CompletePlacement(Rect modelOrigBounds)
        {
            // Requires a prior Start or ApplyRotation; placementOp is null otherwise and after
            // AbortPlacement.
            BoundsCalculator.ChangeBounds(placementOp, new Rect[] { modelOrigBounds }, true);

            // Bounds are read back from the item, so the result reflects what the placement
            // applied rather than the requested rectangle.
            return BoundsCalculator.GetBounds(GetSelectedItem());
        }

        public void AbortPlacement()
        {
            if (placementOp != null)
            {
                placementOp.Abort();
                // Cleared so a repeated abort does nothing.
                placementOp = null;
            }
        }

        DesignItem GetSelectedItem()
        {
            IServiceAccessor accessor = (IServiceAccessor)ServiceContainerExtension.GetServiceAccessor(context.Services);
            return (DesignItem)accessor.GetSelectedItem();
        }
    }
}
