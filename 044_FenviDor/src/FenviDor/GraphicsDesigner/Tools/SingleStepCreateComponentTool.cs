/*
 * Lets the user create a graphic with one press-and-drag. A press with only the left button on the
 * design panel starts a PlaceComponentGesture. Once dragging begins, the gesture builds the
 * graphic and its model, inserts it under the root item through a resize placement operation and a
 * change group, and reshapes it as the mouse moves. Subclasses hook in through the virtual
 * methods: OnGraphicCreated right after the graphic is built, SetGraphicPosition and
 * OnBoundChanging on each move, and OnCommiting at drag end to choose commit or cancel, followed
 * by OnCommited or OnCanceled. Both outcomes switch back to the pointer tool.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.WpfDesign;
using Torvoto.Infrastructure;
using Reversible;
using System.Linq;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Gestures;
using FenviDor.GraphicsDesigner.Extensions;
using FenviDor.Services;
using FenviDor.GraphicsDesign;
using PlacementGeometry;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 一步式创建图元的Tool。
    /// 没有开始绘制的Behavior，用户按下鼠标并拖动时即创建控件。
    /// </summary>
    /// <typeparam name="T"> The type of the graphic created. </typeparam>
    public abstract partial class SingleStepCreateComponentTool<T> : GraphicToolBase<T> where T : FrameworkElement
    {
        /// <summary>
        /// Passed to each gesture, where it decides whether shape properties are applied on every
        /// move or once when the drag completes; it is separate from IsSameSize, which
        /// OnBoundChanging reads.
        /// </summary>
        private readonly bool sameSize;

        public bool IsSameSize { get; protected set; }

        protected SingleStepCreateComponentTool(bool sameSize = false)
        {
            this.sameSize = sameSize;
        }

        public override Cursor Cursor
        {
            get { return Cursors.Cross; }
        }

        protected override void DesignPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press involving any other button is left unhandled, so no gesture starts.
            bool is_only_left_button = MouseGestureBase.IsOnlyButtonPressed(e, MouseButton.Left);

            if (!is_only_left_button)
                return;

            ObraFenPanel design_panel = (ObraFenPanel)sender;
            e.Handled = true;

            // A new gesture is made for each press, so its per-drag state (created item, placement
            // operation, change group) never carries over between creations.
            PlaceComponentGesture listener = new PlaceComponentGesture(this, this.sameSize);
            listener.Start(design_panel, e);
        }

        /// <summary>
        /// 图元宽高确定
        /// </summary>
        protected virtual void SetGraphicPosition(T graphic, Point startPt, Point endPt) { }

        protected virtual void OnGraphicCreated(T graphic)
        {

        }

        /// <summary>
        /// 当创建好了图元后、进入编辑阶段之前
        /// </summary>
        /// <returns> true to enter </returns>
        protected virtual bool OnCommiting(DesignItem createdItem)
        {
            return true;
        }

        /// <summary>
        /// 当创建好了图元后、进入编辑阶段之前
        /// </summary>
        protected virtual void OnCommited(DesignItem createdItem)
        {
        }

        /// <summary>
        /// 当图元取消创建时
        /// </summary>
        protected virtual void OnCanceled(DesignItem createdItem)
        {
        }

        /// <summary>
        /// 当创建图元过程中、外边界改变时。
        /// </summary>
        /// <param name = "startPoint"> 开始创建点 </param>
        /// <param name = "newBound">
        /// 由开始点和当前鼠标位置确定的外边界。
        /// 如果 IsSameSize 为 true ，那么调整为宽高相等的外边界。
        /// </param>
        /// <param name = "endPoint"> 创建过程中当前的鼠标位置 </param>
        protected virtual void OnBoundChanging(Point startPoint, ref Rect newBound, ref Point endPoint)
        {
            // Squares the bound to its smaller side, then shifts it so the corner opposite the
            // mouse stays on startPoint. Example: start (10,10) and mouse (4,7) give bound
            // (4,7,6,3), so size is 3 and bound becomes (4,7,3,3); the up-left branch offsets it
            // by (10,10)-(7,10)=(3,0), giving (7,7,3,3) with end (7,7).
            if (IsSameSize)
            {
                double w = newBound.Width, h = newBound.Height;
                if (DoubleUtil.AreClose(w, h))
                    return;

                double size = Math.Min(w, h);
                Rect bound = new Rect(newBound.X, newBound.Y, size, size);
                Point end = endPoint;
                // Branches in order: mouse up-right anchors BottomLeft, mouse down-left anchors
                // TopRight, mouse up-left anchors BottomRight. For down-right the rect already
                // starts at startPoint, so nothing shifts and endPoint keeps its given value.
                if (DoubleUtil.AreClose(newBound.X, startPoint.X) && newBound.Y < startPoint.Y)
                {
                    bound.Offset(startPoint - bound.BottomLeft);
                    end = bound.TopRight;
                }
                else if (newBound.X < startPoint.X && DoubleUtil.AreClose(newBound.Y, startPoint.Y))
                {
                    bound.Offset(startPoint - bound.TopRight);
                    end = bound.BottomLeft;
                }
                else if (newBound.X < startPoint.X && newBound.Y < startPoint.Y)
                {
                    bound.Offset(startPoint - bound.BottomRight);
                    end = bound.TopLeft;
                }

                newBound = bound;
                endPoint = end;
            }
        }

        #region PlaceComponentGesture

        /// <summary>
        /// Drag listener that owns one creation from drag start to commit or cancel; its fields
        /// hold what Commit and Cancel release.
        /// </summary>
        class PlaceComponentGesture : DragDetectionMouseGesture
        {
            public PlaceComponentGesture(SingleStepCreateComponentTool<T> tool, bool isSameSize)
            {
                this.tool = tool;
                this.isSameSize = isSameSize;
            }

            SingleStepCreateComponentTool<T> tool;

            DesignItem mouseDownItem;

            PlacementOperation placementOperation;

            /// <summary>
            /// 创建图元的ChangeGroup
            /// </summary>
            ChangeGroup changeGroup;

            DesignItem createdItem;
            private CustomSizeDisplayExtension sizeDisplay;
            private bool isSameSize;

            /// <summary>
            /// 创建矩形
            /// </summary>
            static Rect MakeRect(Point point1, Point point2)
            {
                // Normalizes two corners into a rect with non-negative size; for example, (10,10)
                // and (4,7) give X 4, Y 7, width 6, height 3.
                return new Rect(Math.Min(point1.X, point2.X), Math.Min(point1.Y, point2.Y), Math.Abs(point1.X - point2.X), Math.Abs(point1.Y - point2.Y));
            }

            protected override bool OnDragStarted(MouseEventArgs e)
            {
                // The graphic is always inserted into the root item, not the item under the mouse,
                // and the drag is refused if there is no root or the root has no placement
                // behavior.
                this.mouseDownItem = DesignPanel.Context.RootItem;
                if (mouseDownItem == null)
                    return false;

                if (mouseDownItem.GetBehavior<IPlacementBehavior>() == null)
                    return false;

                DesignContext context = DesignPanel.Context;
                this.createdItem = CreateComponentForDesigner(context);

                // Starts a resize placement with an empty rect at the press point; a null result
                // means insertion is refused and so is the drag.
                this.placementOperation = PlacementOperation.TryStartInsertNewComponents(mouseDownItem, new DesignItem[] { createdItem }, new Rect[] { new Rect(this.StartPoint, new Size()) }, PlacementType.Resize);

                if (this.placementOperation == null)
                    return false;

                // Gives the item a 1x1 initial bound, passed through OnBoundChanging so subclasses
                // apply the same adjustment they apply while dragging.
                Rect bound = new Rect(this.StartPoint, new Size(1, 1));
                Point end_point = bound.BottomRight;
                tool.OnBoundChanging(this.StartPoint, ref bound, ref end_point);
                DesignItemExtension.ApplyBounds(createdItem, bound);

                this.Services.Selection.SetSelectedComponents(new DesignItem[] { createdItem });

                // Shows the size readout if the item carries that extension; it is hidden again on
                // both completion and cancel.
                sizeDisplay = createdItem.Extensions.OfType<CustomSizeDisplayExtension>().FirstOrDefault();
                if (sizeDisplay != null)
                {
                    sizeDisplay.ShowWidthAndHeightDisplay();
                }

                return true;
            }

            protected override void OnDragChanged(MouseEventArgs e)
            {
                // Position relative to the root view; OnBoundChanging may move both the bound and
                // this point before they reach SetGraphicPosition.
                Point position = e.GetPosition(mouseDownItem.View);
                Rect new_bound = MakeRect(this.StartPoint, position);
                tool.OnBoundChanging(this.StartPoint, ref new_bound, ref position);

                tool.SetGraphicPosition(createdItem.View as T, StartPoint, position);

                if (createdItem.View is FrameworkElement graphic_view)
                    PlacementAlignmentExtensions.ApplyBounds(graphic_view, new_bound);

                // When the constructor flag is set, shape properties follow every move; otherwise
                // they are applied once in OnDragComplated.
                if (isSameSize)
                    DesignItemExtension.ApplyShapeProperties(createdItem);
            }

            protected override void OnDragComplated()
            {
                using (IoC.Resolve<IErrorReportService>().Mute)
                {
                    base.OnDragComplated();

                    if (!isSameSize)
                        DesignItemExtension.ApplyShapeProperties(createdItem);

                    // The subclass decides here, and a false result discards the inserted item
                    // just as a cancelled drag does.
                    if (tool.OnCommiting(createdItem))
                        this.Commit();
                    else
                        this.Cancel();

                    if (this.sizeDisplay != null)
                        sizeDisplay.HideWidthAndHeightDisplay();
                }
            }

            protected override void OnDragCanceled()
            {
                base.OnDragCanceled();
                Cancel();

                if (this.sizeDisplay != null)
                    sizeDisplay.HideWidthAndHeightDisplay();
            }

            void Commit()
            {
                if (placementOperation != null)
                {
                    // The placement operation is committed before the change group opened around
                    // it, and each is nulled so a second call does nothing with it.
                    placementOperation.Commit();
                    placementOperation = null;
                }

                if (changeGroup != null)
                {
                    changeGroup.Commit();
                    changeGroup = null;
                }

                // Returns to the pointer tool only while a creation tool of this type is still
                // active, so a tool switch made in the meantime is kept.
                if (this.Services.Tool.CurrentTool is SingleStepCreateComponentTool<T>)
                    this.Services.Tool.CurrentTool = this.Services.Tool.PointerTool;

                this.tool.OnCommited(createdItem);
            }

            void Cancel()
            {
                if (this.placementOperation != null)
                {
                    this.placementOperation.Abort();
                    this.placementOperation = null;
                }

                if (this.changeGroup != null)
                {
                    this.changeGroup.Abort();
                    this.changeGroup = null;
                }

                // Clears the selection that OnDragStarted set to the now-aborted item.
                this.Services.Selection.SetSelectedComponents(null);
                if (this.Services.Tool.CurrentTool is SingleStepCreateComponentTool<T>)
                    this.Services.Tool.CurrentTool = this.Services.Tool.PointerTool;

                this.tool.OnCanceled(this.createdItem);
            }

            DesignItem CreateComponentForDesigner(DesignContext context)
            {
                using (IoC.Resolve<IErrorReportService>().Mute)
                {
                    T graphic = tool.CreateGraphic();

                    tool.OnGraphicCreated(graphic);
                    DesignItem createdItem = context.Services.Component.RegisterComponentForDesigner(graphic);

                    // The change group opens before default initializers and model creation, so
                    // their changes are recorded in the group that Commit commits or Cancel
                    // aborts.
                    changeGroup = createdItem.OpenGroup(tool.GroupName);
                    context.Services.ExtensionManager.ApplyDefaultInitializers(createdItem);

                    // The ambient transaction, if there is one, is exited while CreateModel runs
                    // and re-entered in finally even if CreateModel throws; off_transaction makes
                    // Enter run only after a successful Exit.
                    var transaction = Transaction.Current;
                    bool off_transaction = false;
                    IGraphic model;
                    try
                    {
                        if (transaction != null)
                        {
                            transaction.Exit();
                            off_transaction = true;
                        }
                        model = tool.CreateModel();
                    }
                    finally
                    {
                        if (transaction != null && off_transaction)
                            transaction.Enter();
                    }

                    // Links the new model to its design item in the root graphic registry of the
                    // graphics view content's design context.
                    var service_container = GetGraphicsViewContent().DesignContext.Services;
                    service_container.GetRootGraphicRegistry().RegisterRootGraphic(model, createdItem);
                    return createdItem;
                }
            }
        }

        #endregion PlaceComponentGesture
    }
}
