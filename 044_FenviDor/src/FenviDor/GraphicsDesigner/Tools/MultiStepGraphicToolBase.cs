/*
 * Places a graphic point by point with a multi-click mouse gesture. A lone left click starts a
 * PlacementGesture. The gesture creates the item, opens an undo group and starts an insert
 * placement at the click, then lets the subclass move each point. On completion the settings
 * dialog decides whether to commit or cancel. Subclasses customise the flow through
 * SetGraphicPosition, CanCommit and OnGraphicComplated.
 */
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Gestures;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Hmi.Locating;

namespace FenviDor.GraphicsDesigner.Tools
{
    public abstract class MultiStepGraphicToolBase<T> : GraphicToolBase<T> where T : Presentation.Shapes.GraphicsBase
    {
        /// <summary>
        /// Created on the first qualifying click and reused for later placements.
        /// </summary>
        private PlacementGesture gesture;

        public override Cursor Cursor
        {
            get
            {
                return Cursors.Pen;
            }
        }

        protected override void DesignPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MouseGestureBase.IsOnlyButtonPressed(e, MouseButton.Left))
            {
                if (gesture == null)
                {
                    gesture = new PlacementGesture(this);
                }
                // The IsStarted check stops extra clicks from restarting a placement that is
                // already under way.
                if (!gesture.IsStarted)
                {
                    gesture.Start(sender as ObraFenPanel, e);
                }
            }
        }

        /// <summary>
        /// The default does nothing, so each point leaves the graphic where it was. pointIndex
        /// counts the clicks of the current placement.
        /// </summary>
        protected virtual void SetGraphicPosition(T graphic, Point curPt, int pointIndex)
        {
        }

        protected virtual void OnGraphicComplated(DesignItem createdItem)
        {
        }

        /// <summary>
        /// Returning false sends completion to OnCanceled, which throws the new item away.
        /// </summary>
        protected virtual bool CanCommit(T graphic)
        {
            return true;
        }

        /// <summary>
        /// Mouse gesture that places a graphic point by point.
        /// </summary>
        class PlacementGesture : MultiClickDetectionMouseGesture
        {
            private readonly MultiStepGraphicToolBase<T> owner;
            private DesignItem createdItem;  //newly created item.
            private PlacementOperation placementOperation;  //PlacementOperation.
            private ChangeGroup changeGroup;  //ChangeGroup.
            private DesignItem container;  //create panel.
            private T graphic;  //Graphic.

            public PlacementGesture(MultiStepGraphicToolBase<T> owner)
            {
                this.owner = owner;
            }

            protected override void OnStarted(Point position)
            {
                // Items are placed only into the root item. Nothing is created when there is no
                // root item or it has no placement behaviour.
                container = DesignPanel.Context.RootItem;

                if (container == null)
                {
                    return;
                }

                if (container.GetBehavior<IPlacementBehavior>() == null)
                {
                    return;
                }
                // CreateItem must run first, because it sets the graphic and changeGroup fields
                // that later steps use.
                createdItem = CreateItem(DesignPanel.Context);
                // Example: a click at (40,25) starts the operation with the empty rect
                // (40,25,0,0), and the item then gets the bounds (40,25,1,1). The operation may
                // come back null, in which case commit and abort are skipped.
                placementOperation = PlacementOperation.TryStartInsertNewComponents(container, new DesignItem[] { createdItem }, new Rect[] { new Rect(position, new Size()) }, PlacementType.Resize);
                DesignItemExtension.ApplyBounds(createdItem, new Rect(position, new Size(1, 1)));
            }

            protected override void SetPoint(int pointIndex, Point point)
            {
                owner.SetGraphicPosition(graphic, point, pointIndex);
                // After the subclass moves a point, the bounds are recomputed from the graphic's
                // own rect.
                PlacementGeometry.PlacementAlignmentExtensions.ApplyBounds(graphic, graphic.GetGraphicRect());
            }

            protected override void OnComplated()
            {
                IGraphic graph = ServiceContainerExtension.GetGraphicsProvider(createdItem.Services).GetGraphic(createdItem);
                // The model is looked up before this check but is only used by the settings dialog
                // below.
                if (!owner.CanCommit(graphic))
                {
                    OnCanceled();
                    return;
                }
                // Only a true result commits; false or null both cancel.
                bool? rlt = SettingOperation.ShowSetting(graph, createdItem, null);
                if (rlt == true)
                {
                    if (graphic != null)
                    {
                        // The finished graphic leaves Drawing mode for Edit.
                        graphic.DrawingMode=Presentation.Shapes.DrawingMode.Edit;
                    }
                    if (placementOperation != null)
                    {
                        // The order matters: the subclass hook runs, shape properties are written
                        // back, and then the placement commits, so the committed state includes
                        // both.
                        owner.OnGraphicComplated(createdItem);
                        DesignItemExtension.ApplyShapeProperties(createdItem); //Ensure save changes.
                        placementOperation.Commit();
                        placementOperation = null;
                    }
                    if (changeGroup != null)
                    {
                        // The change group opened in CreateItem is committed after the placement,
                        // so one undo step covers the whole creation.
                        changeGroup.Commit();
                        changeGroup = null;
                    }
                    // Switches back to the pointer tool only while a tool of this same generic
                    // kind is still current.
                    if (Services.Tool.CurrentTool is MultiStepGraphicToolBase<T>)
                    {
                        Services.Tool.CurrentTool = Services.Tool.PointerTool;
                    }
                    Services.Selection.SetSelectedComponents(new DesignItem[] { createdItem });
                }
                else
                {
                    OnCanceled();
                    return;
                }
            }

            /// <summary>
            /// Get item.
            /// </summary>
            private DesignItem CreateItem(DesignContext context)
            {
                DesignItem item;
                // Stored in the field so that SetPoint and completion can reach the same graphic.
                graphic = owner.CreateGraphic();
                graphic.DrawingMode = FenviDor.GraphicsDesigner.Presentation.Shapes.DrawingMode.Drawing;
                item = context.Services.Component.RegisterComponentForDesigner(graphic);
                // The group opened here is closed by either OnComplated or OnCanceled.
                changeGroup = item.OpenGroup(owner.GroupName);
                context.Services.ExtensionManager.ApplyDefaultInitializers(item);
                IGraphic model = owner.CreateModel();
                // Links the model from the tool's CreateModel to the new design item.
                ServiceContainerExtension.GetRootGraphicRegistry(context.Services).RegisterRootGraphic(model, item);
                return item;
            }

            protected override void OnCanceled()
            {
                if (graphic != null)
                {
                    graphic.DrawingMode = FenviDor.GraphicsDesigner.Presentation.Shapes.DrawingMode.Edit;
                }
                // The placement is aborted before the change group, the reverse of the order in
                // which they were opened.
                if (placementOperation != null)
                {
                    placementOperation.Abort();
                    placementOperation = null;
                }
                if (changeGroup != null)
                {
                    changeGroup.Abort();
                    changeGroup = null;
                }
                if (Services.Tool.CurrentTool is MultiStepGraphicToolBase<T>)
                {
                    Services.Tool.CurrentTool = Services.Tool.PointerTool;
                }
            }
        }
    }
}
