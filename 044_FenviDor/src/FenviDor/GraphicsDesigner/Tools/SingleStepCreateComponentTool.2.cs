/*
 * Lets a designer tool create one graphic component with a single left-button drag: pressing the
 * button starts a gesture, the drag sizes the new item, and releasing it commits or cancels. The
 * gesture builds the graphic and its model, opens a change group, and starts a resize placement at
 * the press point. Each mouse move recomputes the bounds through the tool's overridable hooks. On
 * completion the tool's OnCommiting result decides whether the placement and change group are
 * committed or aborted, and the designer then switches back to the pointer tool.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlignmentLayout;
using Torvoto.Infrastructure;
using Torvoto.Presentation;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Extensions;
using FenviDor.GraphicsDesigner.Gestures;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using Reversible;

namespace FenviDor.GraphicsDesigner.Tools
{
    public abstract partial class SingleStepCreateComponentTool<T> : GraphicToolBase<T> where T : FrameworkElement
    {
        /// <summary>
        /// Read-only, set at construction: when true the shape layout is synced on every drag move,
        /// otherwise only once when the drag completes.
        /// </summary>
        private readonly bool _forceCommiting;
        /// <summary>
        /// When true, OnBoundChanging forces the dragged bounds into a square.
        /// </summary>
        public bool IsSameSize { get; protected set; }

        public override Cursor Cursor
        {
            get { return Cursors.Cross; }
        }

        protected override void DesignPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var designPanel = (ObraFenPanel) sender;
            // Any other button, or left together with another button, is ignored and the event is
            // left unhandled.
            if (!MouseGestureBase.IsOnlyButtonPressed(e, MouseButton.Left)) return;
            e.Handled = true;
            // A fresh gesture is created for every press, so no drag state is carried over from
            // one creation to the next.
            new CreateComponentGesture(this, _forceCommiting).Start(designPanel, e);
        }

        /// <summary>
        /// Hook for derived tools that place their graphic from the raw start and end points rather
        /// than only from the bounding rectangle; the default does nothing.
        /// </summary>
        protected virtual void SetGraphicPosition(T graphic, Point startPt, Point endPt)
        {
        }

        protected virtual void OnGraphicCreated(T graphic)
        {
        }

        /// <summary>
        /// Returning false makes the gesture abort the placement and change group instead of
        /// committing them.
        /// </summary>
        protected virtual bool OnCommiting(DesignItem createdItem)
        {
            return true;
        }

        protected virtual void OnCommited(DesignItem createdItem)
        {
        }

        protected virtual void OnCanceled(DesignItem createdItem)
        {
        }

        /// <summary>
        /// Squares the bounds using the shorter side and keeps the corner at startPoint fixed.
        /// Dragging up-left from (10,10) to (2,4) gives (2,4,8,6), so the side is 6. The rect moves
        /// by startPoint minus BottomRight, giving (4,4,6,6), and endPoint becomes (4,4). Dragging
        /// down-right keeps the top-left at the start, so no offset is applied.
        /// </summary>
        protected virtual void OnBoundChanging(Point startPoint, ref Rect newBound, ref Point endPoint)
        {
            if (IsSameSize)
            {
                var imaW = newBound.Width;
                var imaH = newBound.Height;
                // Bounds that are already square, such as the initial 1x1 rect, are left
                // unchanged.
                if (DoubleUtil.AreClose(imaW, imaH))
                {
                    return;
                }
                var slen = Math.Min(imaW, imaH);
                var newRect = new Rect(newBound.X, newBound.Y, slen, slen);

                if (DoubleUtil.AreClose(newBound.X, startPoint.X) && newBound.Y < startPoint.Y)
                {
                    newRect.Offset(startPoint - newRect.BottomLeft);
                    endPoint = newRect.TopRight;
                }
                else if (newBound.X < startPoint.X && DoubleUtil.AreClose(newBound.Y, startPoint.Y))
                {
                    newRect.Offset(startPoint - newRect.TopRight);
                    endPoint = newRect.BottomLeft;
                }
                else if (newBound.X < startPoint.X && newBound.Y < startPoint.Y)
                {
                    newRect.Offset(startPoint - newRect.BottomRight);
                    endPoint = newRect.TopLeft;
                }

                newBound = newRect;
            }
        }

        /// <summary>
        /// Runs one drag from press to release. Its fields are filled in OnDragStarted and
        /// CreateComponent, and Commit or Cancel releases them.
        /// </summary>
        private class CreateComponentGesture : DragDetectionMouseGesture
        {
            private readonly bool _forceCommiting;
            private readonly SingleStepCreateComponentTool<T> _tool;
            private DesignItem _designItem;
            private PlacementOperation _placementOperation;
            private ChangeGroup _changeGroup;
            private DesignItem _root;
            private CustomSizeDisplayExtension _adorner;

            public CreateComponentGesture(SingleStepCreateComponentTool<T> tool, bool forceCommiting)
            {
                _tool = tool;
                _forceCommiting = forceCommiting;
            }


            protected override bool OnDragStarted(MouseEventArgs e)
            {
                _root = DesignPanel.Context.RootItem;
                // Returning false means no item is created and the drag is not tracked as a
                // creation.
                if (_root == null) return false;
                if (_root.GetBehavior<IPlacementBehavior>() == null) return false;
                _designItem = CreateComponent(DesignPanel.Context);
                // The insertion starts with a zero-size rect at the press point, so the item is
                // anchored there before its first resize.
                _placementOperation = PlacementOperation.TryStartInsertNewComponents(_root,
                    new[] { _designItem },
                    new[] { new Rect(StartPoint, new Size()) },
                    PlacementType.Resize);
                if (_placementOperation == null) return false;
                // A 1x1 seed gives the new item a nonzero visible size before the first mouse
                // move.
                var newBounds = new Rect(StartPoint, new Size(1, 1));
                var newEndPoint = newBounds.BottomRight;
                _tool.OnBoundChanging(StartPoint, ref newBounds, ref newEndPoint);
                _designItem.SetBounds(newBounds);
                this.Services.Selection.SetSelectedComponents(new[] { _designItem });
                _adorner = _designItem.Extensions.OfType<CustomSizeDisplayExtension>().FirstOrDefault();
                if (_adorner != null)
                {
                    _adorner.ShowWidthAndHeightDisplay();
                }
                return true;
            }

            protected override void OnDragChanged(MouseEventArgs e)
            {
                // The position is taken relative to the root view, the same space as StartPoint,
                // so Rect(StartPoint, pt) is the normalized drag rectangle.
                var pt = e.GetPosition(_root.View);
                var bounds = new Rect(StartPoint, pt);
                _tool.OnBoundChanging(StartPoint, ref bounds, ref pt);
                _tool.SetGraphicPosition(_designItem.View as T, StartPoint, pt);
                var element = _designItem.View as FrameworkElement;
                if (element != null)
                {
                    PlacementAlignmentExtensions.ApplyRect(element, bounds);
                }
                if (_forceCommiting)
                {
                    DesignItemExtension.SyncShapeLayout(_designItem);
                }
            }

            protected override void OnDragComplated()
            {
                // Error reporting is muted for the whole of completion, including the tool's
                // commit and cancel hooks.
                using (IoC.Resolve<IErrorReportService>().Mute)
                {
                    base.OnDragComplated();
                    if (!_forceCommiting)
                    {
                        DesignItemExtension.SyncShapeLayout(_designItem);
                    }

                    // Both Commit and Cancel finish the placement operation and the change group
                    // and null them, so neither can be finished twice.
                    if (_tool.OnCommiting(_designItem))
                    {
                        Commit();
                    }
                    else
                    {
                        Cancel();
                    }

                    if (_adorner != null)
                    {
                        _adorner.HideWidthAndHeightDisplay();
                    }
                }
            }

            protected override void OnDragCanceled()
            {
                base.OnDragCanceled();
                Cancel();
                if (_adorner != null)
                {
                    _adorner.HideWidthAndHeightDisplay();
                }
            }

            private void Commit()
            {
                if (_placementOperation != null)
                {
                    _placementOperation.Commit();
                    _placementOperation = null;
                }
                if (_changeGroup != null)
                {
                    _changeGroup.Commit();
                    _changeGroup = null;
                }
                // The switch back only happens if a single-step creation tool is still active, so
                // a tool change made during the hooks is kept.
                if (this.Services.Tool.CurrentTool is SingleStepCreateComponentTool<T>)
                {
                    this.Services.Tool.CurrentTool = this.Services.Tool.PointerTool;
                }
                _tool.OnCommited(_designItem);
            }

            private void Cancel()
            {
                if (_placementOperation != null)
                {
                    _placementOperation.Abort();
                    _placementOperation = null;
                }
                if (_changeGroup != null)
                {
                    _changeGroup.Abort();
                    _changeGroup = null;
                }
                // Clears the selection so the aborted item does not stay selected.
                this.Services.Selection.SetSelectedComponents(null);
                if (this.Services.Tool.CurrentTool is SingleStepCreateComponentTool<T>)
                {
                    this.Services.Tool.CurrentTool = this.Services.Tool.PointerTool;
                }
                _tool.OnCanceled(_designItem);
            }

            private DesignItem CreateComponent(DesignContext ctx)
            {
                using (IoC.Resolve<IErrorReportService>().Mute)
                {
                    var comp = _tool.CreateGraphic();
                    _tool.OnGraphicCreated(comp);
                    var result = ctx.Services.Component.RegisterComponentForDesigner(comp);
                    // The change group is opened here, before default initializers run, so that
                    // everything done during creation is grouped under the tool's GroupName.
                    _changeGroup = result.OpenGroup(_tool.GroupName);
                    ctx.Services.ExtensionManager.ApplyDefaultInitializers(result);
                    // The ambient transaction is exited so the model is created outside it. The
                    // finally block re-enters it even if CreateModel throws, but only if it was
                    // actually exited.
                    Transaction transaction = Transaction.Current;
                    IGraphic model;
                    bool exited = false;
                    try
                    {
                        if (transaction != null)
                        {
                            transaction.Exit();
                            exited = true;
                        }
                        model = _tool.CreateModel();
                    }
                    finally
                    {
                        if (transaction != null && exited)
                        {
                            transaction.Enter();
                        }
                    }
                    // The model is registered as a root graphic for the new design item in the
                    // graphics view's design context.
                    ServiceContainerExtension.GetRootGraphicRegistry(GraphicToolBase<T>.GetGraphicsViewContent().DesignContext.Services)
                        .RegisterRootGraphic(model, result);
                    return result;
                }
            }
        }
    }
}
