/*
 * Provides extension helpers for measuring, moving and resizing design items and graphics. The
 * measuring helpers read rectangles from each item's view (visual-subtree bounds, Canvas position
 * plus size, or a position translated into a container) and can union them into one enclosing
 * rectangle. The moving helpers write rectangles into a PlacementOperation, let the container
 * behavior apply them, and commit the operation, aborting it if any step throws.
 * ResizeItemsToBounds and AdjustBoundsForItem call each other, so resizing a GroupCanvas scales
 * its children first and then moves the group and shifts its children. HitTestItems collects the
 * design items found under a point in a container's visual tree.
 */
namespace DesignBounds
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using Torvoto.Annotations;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    using ICSharpCode.WpfDesign;

    using RotationLayout;

    /// <summary>
    ///     <see cref="IEnumerable{T}" /> <see cref="DesignItem" /> 扩展类
    /// </summary>
    internal static class PlacementBounds
    {
        #region 公共方法
        /// <summary>
        ///     获取包含 <paramref name="designItems" /> 的矩形
        /// </summary>
        /// <param name="designItems">
        ///     设计元素
        /// </param>
        /// <returns>
        ///     矩形
        /// </returns>
        public static Rect GetUnionDescendantBounds(this IEnumerable<DesignItem> designItems)
        {
            if (designItems == null)
            {
                throw new ArgumentNullException("designItems");
            }

            // Starting from Rect.Empty means an empty sequence returns Rect.Empty, so callers must
            // check IsEmpty before using the width or height.
            var rect = Rect.Empty;
            foreach (var item in designItems)
            {
                // The first non-empty bounds seed the result and later ones widen it; for example
                // (0,0,10,10) and (20,5,10,10) give (0,0,30,15). An item whose view is null adds
                // Rect.Empty, so a later item seeds the result instead.
                if (rect.IsEmpty)
                {
                    rect = item.GetItemDescendantBounds();
                }
                else
                {
                    rect.Union(item.GetItemDescendantBounds());
                }
            }

            return rect;
        }

        /// <summary>
        /// 获取包含 <paramref name="designItems" /> 的矩形
        /// </summary>
        /// <param name="designItems">
        /// The design items.
        /// </param>
        /// <returns>
        /// 矩形
        /// </returns>
        public static Rect GetUnionItemBounds(this IEnumerable<DesignItem> designItems)
        {
            if (designItems == null)
            {
                throw new ArgumentNullException("designItems");
            }

            var rect = Rect.Empty;
            foreach (var item in designItems)
            {
                // Uses Canvas.Left/Top plus the rendered size, so the union is expressed in the
                // parent canvas's coordinates rather than in the root's.
                var bounds = item.GetCanvasItemBounds();
                if (rect.IsEmpty)
                {
                    rect = bounds;
                }
                else
                {
                    rect.Union(bounds);
                }
            }

            return rect;
        }

        /// <summary>
        ///     获取包含 <paramref name="graphicses"/> 的矩形
        /// </summary>
        /// <param name="graphicses">
        ///     设计元素
        /// </param>
        /// <returns>
        ///     矩形
        /// </returns>
        public static Rect GetUnionGraphicBounds(this IEnumerable<IGraphic> graphicses)
        {
            if (graphicses == null)
            {
                throw new ArgumentNullException("graphicses");
            }

            // Unions the stored Position rectangles; no layout or visual tree is read, so this
            // also works for graphics that have no view.
            Rect rect = Rect.Empty;
            foreach (var item in graphicses)
            {
                if (rect.IsEmpty)
                {
                    rect = item.GetGraphicPositionBounds();
                }
                else
                {
                    rect.Union(item.GetGraphicPositionBounds());
                }
            }

            return rect;
        }

        /// <summary>
        /// 获取 <paramref name="designItem"/> 的可视子树在根元素中的矩形
        /// </summary>
        /// <param name="designItem">
        /// The designItem.
        /// </param>
        /// <returns>
        /// The Windows.Rect.
        /// </returns>
        public static Rect GetItemDescendantBounds(this object designItem)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            // The argument is typed as object but is cast to DesignItem, so any other type throws
            // InvalidCastException here.
            var view = ((DesignItem)designItem).View;
            if (view == null)
            {
                return Rect.Empty;
            }

            // The descendant bounds cover everything the view's subtree draws, in the view's own
            // coordinate space, including children that extend past the view's size.
            var rect = VisualTreeHelper.GetDescendantBounds(view);
            // Maps the local rectangle into the root item's view, so render transforms on the item
            // and its ancestors are included. This requires the root view to be a visual ancestor
            // of the item's view.
            return view.TransformToAncestor(((DesignItem)designItem).Context.RootItem.View).TransformBounds(rect);
        }

        /// <summary>
        ///     获取包含 <paramref name="designItem" /> 的矩形
        /// </summary>
        /// <param name="designItem">
        ///     设计元素
        /// </param>
        /// <returns>
        ///     矩形
        /// </returns>
        public static Rect GetFrameworkElementBounds(this object designItem)
        {
            // Uses the declared Width and Height, so an auto-sized element gives NaN size.
            // GetCanvasItemBounds is the variant that uses the rendered size.
            var element = ((DesignItem)designItem).View as FrameworkElement;
            if (element == null)
            {
                throw new ArgumentException("groupDesignItem");
            }

            var left = Canvas.GetLeft(element);
            var top = Canvas.GetTop(element);
            // An element without Canvas.Left or Canvas.Top set returns NaN for that coordinate,
            // and the NaN is carried into the rectangle.
            return new Rect(left, top, element.Width, element.Height);
        }

        /// <summary>
        ///     获取包含 <paramref name="designItem" /> 的矩形
        /// </summary>
        /// <param name="designItem">
        ///     设计元素
        /// </param>
        /// <returns>
        ///     矩形
        /// </returns>
        public static Rect GetCanvasItemBounds(this object designItem)
        {
            // Same as GetFrameworkElementBounds except that the size comes from
            // ActualWidth/ActualHeight, which reflect the last layout pass instead of the declared
            // size.
            var element = ((DesignItem)designItem).View as FrameworkElement;
            if (element == null)
            {
                throw new ArgumentException("groupDesignItem");
            }

            var left = Canvas.GetLeft(element);
            var top = Canvas.GetTop(element);
            // The rectangle is untransformed: any rotation or scale applied to the element is not
            // reflected in it.
            return new Rect(left, top, element.ActualWidth, element.ActualHeight);
        }

        /// <summary>
        /// 获取包含 <paramref name="graphics"/> 的矩形
        /// </summary>
        /// <param name="graphics">
        /// The graphics.
        /// </param>
        /// <returns>
        /// 矩形
        /// </returns>
        public static Rect GetGraphicPositionBounds(this object graphics)
        {
            var graphic = (IGraphic)graphics;
            // Copies the four Position fields into a new Rect, so later changes to the Rect do not
            // affect the graphic.
            return new Rect(graphic.Position.X, graphic.Position.Y, graphic.Position.Width, graphic.Position.Height);
        }

        /// <summary>
        ///     获取包含 <paramref name="designItems" /> 的矩形
        /// </summary>
        /// <param name="designItems">
        ///     设计元素
        /// </param>
        /// <returns>
        ///     矩形
        /// </returns>
        public static IEnumerable<Rect> GetItemBoundsSequence(IEnumerable<DesignItem> designItems)
        {
            if (designItems == null)
            {
                throw new ArgumentNullException("designItems");
            }

            // Every rectangle is measured against the root item of the design context that the
            // items belong to.
            DesignItem container = DesignItemExtension.GetDesignContext(designItems).RootItem;
            // The argument checks run when this method is called, but Select is deferred. The
            // rectangles are computed on each enumeration and reflect the layout at that moment.
            return SelectItemBounds(container, designItems);
        }

        /// <summary>
        ///     获取包含 <paramref name="designItems" /> 的矩形
        /// </summary>
        /// <param name="container">
        ///     容器
        /// </param>
        /// <param name="designItems">
        ///     设计元素
        /// </param>
        /// <returns>
        ///     矩形
        /// </returns>
        public static IEnumerable<Rect> SelectItemBounds(object container, IEnumerable<DesignItem> designItems)
        {
            // A null container stays null through the cast and is rejected below. A non-DesignItem
            // container throws InvalidCastException first.
            var containerItem = (DesignItem)container;
            if (containerItem == null)
            {
                throw new ArgumentNullException("container");
            }

            if (designItems == null)
            {
                throw new ArgumentNullException("designItems");
            }

            // Results come out in the same order as designItems, one rectangle per item.
            return designItems.Select(t => GetBoundsInContainer(containerItem, t));
        }

        /// <summary>
        ///     获取包含 <paramref name="designItem" /> 的矩形
        /// </summary>
        /// <param name="designItem">
        ///     设计元素
        /// </param>
        /// <returns>
        ///     矩形
        /// </returns>
        public static Rect GetBoundsInRoot(object designItem)
        {
            // Measures the item relative to the root item's view of its own context.
            return GetBoundsInContainer(((DesignItem)designItem).Context.RootItem, designItem);
        }

        /// <summary>
        ///     获取包含 <paramref name="designItem" /> 的矩形
        /// </summary>
        /// <param name="container">
        ///     容器
        /// </param>
        /// <param name="designItem">
        ///     设计元素
        /// </param>
        /// <returns>
        ///     矩形
        /// </returns>
        public static Rect GetBoundsInContainer(object container, object designItem)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            var containerView = ((DesignItem)container).View;
            if (containerView == null)
            {
                throw new ArgumentNullException("container.View");
            }

            var itemView = ((DesignItem)designItem).View;
            if (itemView == null)
            {
                throw new ArgumentNullException("groupDesignItem.View");
            }

            // Only the item's top-left origin is translated into container space; the size is the
            // untransformed RenderSize. For example, an item whose origin lands at (30,40) in the
            // container, with RenderSize 100x50, gives (30,40,100,50).
            return new Rect(itemView.TranslatePoint(new Point(), containerView), itemView.RenderSize);
        }

        /// <summary>
        ///     改变  object 大小
        /// </summary>
        /// <param name="operation">
        ///     The operation.
        /// </param>
        /// <param name="newPositions">
        ///     The new Positions.
        /// </param>
        /// <param name="useChild">
        ///     The use child.
        /// </param>
        public static void ApplyPlacementPositions(object operation, IList<Rect> newPositions, bool useChild = false)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }
            // New positions pair with placed items by index, so the counts must match. The
            // operation is neither started nor committed here; that stays with the caller.
            if (newPositions.Count != (((PlacementOperation)operation).PlacedItems.Count))
            {
                throw new ArgumentException("newPositions.Count must be = operation.PlacedItems.Count");
            }
            // useChild controls whether the container behavior's BeforeSetPosition hook runs
            // before positions are set.
            SetParameters(operation, newPositions, useChild);
        }

        /// <summary>
        ///     改变 Items 大小
        /// </summary>
        /// <param name="placedItems">
        ///     要改变大小的属性
        /// </param>
        /// <param name="newPositions">
        ///     新的位置
        /// </param>
        public static void MoveItems(IList<DesignItem> placedItems, IList<Rect> newPositions)
        {
            if (placedItems == null)
            {
                throw new ArgumentNullException("placedItems");
            }

            if (newPositions == null)
            {
                throw new ArgumentNullException("newPositions");
            }

            if (placedItems.Count == 0)
            {
                throw new ArgumentException("placedItems.Count must be > 0");
            }

            if (placedItems.Count != newPositions.Count)
            {
                throw new ArgumentException("newPositions.Count must be = placedItems.Count");
            }

            // Declared outside the try so the catch can abort an operation that was started before
            // the failure.
            PlacementOperation changePropertiesOperation = null;
            try
            {
                changePropertiesOperation = PlacementOperation.Start(placedItems, PlacementType.Move);
                SetParameters(changePropertiesOperation, newPositions, false);
                changePropertiesOperation.Commit();
            }
            catch (Exception)
            {
                // The operation is aborted only if Start succeeded. The original exception is then
                // rethrown unchanged.
                if (changePropertiesOperation != null)
                {
                    changePropertiesOperation.Abort();
                }

                throw;
            }
        }

        /// <summary>
        /// The set parameters.
        /// </summary>
        /// <param name="operation">
        /// The operation.
        /// </param>
        /// <param name="newPositions">
        /// The new positions.
        /// </param>
        /// <param name="useChild">
        /// The use child.
        /// </param>
        private static void SetParameters(object operation, IList<Rect> newPositions, bool useChild)
        {
            // Items pair with newPositions by index, so newPositions must have at least as many
            // entries as PlacedItems.
            int count = ((PlacementOperation)operation).PlacedItems.Count;
            for (int i = 0; i < count; i++)
            {
                ((PlacementOperation)operation).PlacedItems[i].Bounds = newPositions[i];
            }

            // All Bounds are assigned before BeforeSetPosition runs, so the hook sees the complete
            // new set of positions rather than a partial one.
            if (useChild)
            {
                ((PlacementOperation)operation).CurrentContainerBehavior.BeforeSetPosition((PlacementOperation)operation);
            }

            // The container behavior writes each placement's Bounds back onto its item, after all
            // bounds are in place.
            foreach (var designItem in ((PlacementOperation)operation).PlacedItems)
            {
                ((PlacementOperation)operation).CurrentContainerBehavior.SetPosition(designItem);
            }
        }

        /// <summary>
        ///     改变控件的大小
        /// </summary>
        /// <param name="selectedItems">
        ///     选中的控件
        /// </param>
        /// <param name="valueNew">
        ///     控件需要变化到的位置和宽高（相对坐标）
        /// </param>
        /// <param name="ifTopLeft">
        ///     是否以左上角为基准
        /// </param>
        public static Rect ResizeItemsToBounds(ICollection<DesignItem> selectedItems, Rect valueNew, bool ifTopLeft = true)
        {
            // An empty selection is rejected because the scale factors below would be computed
            // from an empty union rectangle.
            if (selectedItems == null || selectedItems.Count == 0)
            {
                throw new ArgumentException("selectedItems");
            }
            Rect maxRect = Rect.Empty;
            Rect oldBounds = selectedItems.GetUnionDescendantBounds();
            // Scale factors map the selection's current union size onto the target size; for
            // example, old 200x100 to new 400x50 gives xscale 2 and yscale 0.5. A zero old width
            // or height gives an infinite or NaN factor.
            double xscale = valueNew.Width / oldBounds.Width;
            double yscale = valueNew.Height / oldBounds.Height;

            foreach (var item in selectedItems)
            {
                var targetElement = item.View as FrameworkElement;
                if (targetElement != null)
                {
                    var transformMatrix = DesignItemExtension.GetTransformMatrix(item);
                    // The item's position and rendered size in its canvas, before any transform is
                    // applied.
                    var eleBounds = item.GetCanvasItemBounds();

                    // When not anchored top-left, positions are made relative to the old union's
                    // top-left corner so they can be scaled and then re-placed at valueNew.
                    if (!ifTopLeft)
                    {
                        eleBounds.Offset(-oldBounds.Left, -oldBounds.Top);
                    }

                    // The rotation origin ratio and the scaled rendered size are both passed to
                    // ComputeTransformedBounds along with the current transform.
                    var renderTransformOrigin = LayoutHelpers.GetRotateOriginRatio(targetElement);
                    Size size = new Size()
                                {
                                    Width = targetElement.ActualWidth * xscale,
                                    Height = targetElement.ActualHeight * yscale,
                                };
                    var renderTransformOffset = new Point();
                    // The transform's translation at the origin plus the canvas position gives the
                    // item's placed top-left point. Scaling that point moves the item
                    // proportionally within the resized selection.
                    Point newPosition = transformMatrix.Transform(new Point());
                    newPosition.Offset(eleBounds.Left, eleBounds.Top);

                    newPosition.X *= xscale;
                    newPosition.Y *= yscale;

                    Rect newBounds = LayoutHelpers.ComputeTransformedBounds(transformMatrix, eleBounds, renderTransformOrigin, size, renderTransformOffset, newPosition);
                    // 计算敏感框
                    Rect maxBounds = AdjustBoundsForItem(item, newBounds);
                    // Rebuilds the item's transform for its adjusted width and height.
                    transformMatrix = DesignItemExtension.CreateTransformMatrix(item, maxBounds.Width, maxBounds.Height);
                    // Wrapping the matrix in translations by -Left/-Top and +Left/+Top makes it
                    // act about maxBounds' top-left corner instead of the coordinate origin.
                    transformMatrix.TranslatePrepend(-maxBounds.Left, -maxBounds.Top);
                    transformMatrix.Translate(maxBounds.Left, maxBounds.Top);
                    if (!ifTopLeft)
                    {
                        // 非画布设置
                        transformMatrix.TranslatePrepend(-oldBounds.Left, -oldBounds.Top);
                        transformMatrix.Translate(oldBounds.Left, oldBounds.Top);
                        // Moves the relative bounds to the target's top-left corner. The item is
                        // then committed immediately through its own Move operation.
                        newBounds.Offset(valueNew.Left, valueNew.Top);
                        // In top-left mode no move is made here; the caller (AdjustBoundsForItem
                        // on a group) applies positions afterwards through ChangeLayoutSize.
                        MoveItems(new[] { item }, new[] { newBounds });
                    }

                    // The returned rectangle is the transformed extent of the item, so rotated
                    // items contribute their full rotated footprint.
                    maxBounds = MatrixBounds.MatrixRectExtensions.TransformBounds(transformMatrix, maxBounds);
                    // maxRect starts empty, so the first item's bounds become the result. Items
                    // whose view is not a FrameworkElement are skipped, and if none qualify the
                    // result is Rect.Empty.
                    maxRect.Union(maxBounds);
                }
            }
            // The union of every item's transformed footprint, used by a recursive caller as the
            // group's new extent.
            return maxRect;
        }

        /// <summary>
        ///     重新计算 Bounds
        /// </summary>
        /// <param name="designItem">
        ///     要计算的项
        /// </param>
        /// <param name="newBounds">
        ///     新的 Bounds
        /// </param>
        /// <returns>
        ///     更新后的 Bounds
        /// </returns>
        public static Rect AdjustBoundsForItem(object designItem, Rect newBounds)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            Rect result = newBounds;
            // The layout-transform size is applied to every item, group or not. A non-group item
            // then returns newBounds unchanged.
            LayoutTransformExtensions.ChangeLayoutTransformSize(((DesignItem)designItem).View, newBounds);
            // A GroupCanvas's children are resized into newBounds, which creates the mutual
            // recursion with ResizeItemsToBounds for nested groups.
            if (((DesignItem)designItem).View is GroupCanvas)
            {
                // 组合控件，按比例调整子元素
                result = ResizeItemsToBounds(((DesignItem)designItem).ContentProperty.CollectionElements, newBounds, true);
                // Children are resized in top-left mode, so their union is relative to the group.
                // Offsetting by newBounds' corner puts it back into the outer coordinates.
                result.Offset(newBounds.Left, newBounds.Top);
                // The group is sized to the children's actual footprint, which can be larger than
                // newBounds when children are rotated.
                ChangeLayoutSize(designItem, result);
            }

            // Returns either the unchanged newBounds or the recomputed group extent.
            return result;
        }

        /// <summary>
        /// 调整最大的大小
        /// </summary>
        /// <param name="designItem">
        /// 设计元素
        /// </param>
        /// <param name="rect">
        /// 敏感框
        /// </param>
        private static void ChangeLayoutSize(object designItem, Rect rect)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("groupDesignItem");
            }

            if (!(((DesignItem)designItem).View is GroupCanvas))
            {
                throw new ArgumentException("groupDesignItem");
            }

            // Two separate operations are run: the first places the group, the second shifts its
            // children. If the second fails, the first stays committed.
            PlacementOperation operation = null;
            try
            {
                // The group is moved and sized to rect on its own, before its children are
                // touched.
                operation = PlacementOperation.Start(new[] { (DesignItem)designItem }, PlacementType.Move);
                operation.PlacedItems[0].Bounds = rect;
                operation.CurrentContainerBehavior.SetPosition(operation.PlacedItems[0]);
                operation.Commit();
            }
            catch (Exception)
            {
                if (operation != null)
                {
                    operation.Abort();
                }

                throw;
            }

            // Runs after the group's operation has been committed, so the group's layout bounds
            // are read after its move.
            try
            {
                Rect oldbounds = LayoutTransformExtensions.GetLayoutBounds(((DesignItem)designItem).View);
                // Children are shifted by the difference between the group's layout top-left
                // corner and rect's top-left corner. For example, (50,20) minus (40,10) gives
                // (10,10), which moves a child at (5,5) to (15,15).
                Vector v = oldbounds.TopLeft - rect.TopLeft;
                operation = PlacementOperation.Start(((DesignItem)designItem).ContentProperty.CollectionElements, PlacementType.Move);
                foreach (PlacementInformation placementInformation in operation.PlacedItems)
                {
                    // Each child keeps its size; only its layout bounds are offset by the shared
                    // vector.
                    var bounds = LayoutTransformExtensions.GetLayoutBounds(placementInformation.Item.View);
                    bounds.Offset(v);
                    placementInformation.Bounds = bounds;
                    operation.CurrentContainerBehavior.SetPosition(placementInformation);
                }

                operation.Commit();
            }
            catch (Exception)
            {
                if (operation != null)
                {
                    operation.Abort();
                }

                throw;
            }

            // The layout transform is set to rect again once the children have been repositioned.
            LayoutTransformExtensions.ChangeLayoutTransformSize(((DesignItem)designItem).View, rect);
        }

        /// <summary>
        /// 选中 <paramref name="element"/> 节点
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <returns>
        /// The hit test items.
        /// </returns>
        public static IEnumerable<DesignItem> HitTestItems(object container, Point element)
        {
            var containerItem = (DesignItem)container;
            if (containerItem == null)
            {
                throw new ArgumentNullException("container");
            }

            // A set is used because several visuals under the point can resolve to the same design
            // item.
            var resultItems = new HashSet<DesignItem>();
            var viewService = containerItem.Services.View;
            // Items are collected in the filter, which runs as the visuals are visited. The result
            // callback below only keeps the traversal going.
            HitTestFilterCallback hitTestFilter = potentialHitTestTarget =>
                {
                    var target = potentialHitTestTarget as FrameworkElement;
                    if (target == null)
                    {
                        return HitTestFilterBehavior.Continue;
                    }

                    // Hidden elements are skipped together with their whole subtree.
                    if (target.Visibility != Visibility.Visible)
                    {
                        return HitTestFilterBehavior.ContinueSkipChildren;
                    }

                    // Walks up from the visual to the nearest ancestor that has a design item, so
                    // hitting an inner part of a control counts as hitting that control.
                    DependencyObject current = target;
                    DesignItem model = null;
                    while (current != null)
                    {
                        model = viewService.GetModel(current);
                        if (model != null)
                        {
                            break;
                        }

                        current = VisualTreeHelper.GetParent(current);
                    }

                    // Visuals that map to no item or to the container itself are passed over, but
                    // the search continues into their children.
                    if (model == null || model == containerItem)
                    {
                        return HitTestFilterBehavior.Continue;
                    }

                    resultItems.Add(model);
                    // Group items are descended into so their nested members are collected as
                    // well. For other items the search stops at the item.
                    return DesignItemExtension.IsGroupItem(model) ? HitTestFilterBehavior.Continue : HitTestFilterBehavior.ContinueSkipChildren;
                };
            // Always continues, so the hit test does not stop at the first hit.
            HitTestResultCallback hitTestResult = result => HitTestResultBehavior.Continue;
            // The point is tested in the container view's coordinate space.
            VisualTreeHelper.HitTest(containerItem.View, hitTestFilter, hitTestResult, new PointHitTestParameters(element));
            return resultItems;
        }

        /// <summary>
        /// Translates the specified vector.
        /// </summary>
        /// <param name="graphics">
        /// The graphics.
        /// </param>
        /// <param name="vector">
        /// The vector.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// 赋值元素为空
        /// </exception>
        public static void OffsetGraphics([NotNull] this IEnumerable<IGraphic> graphics, Vector vector)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            // Positions are shifted in place by the vector, and each graphic's width and height
            // stay unchanged.
            foreach (var graphic in graphics)
            {
                graphic.Position.X += vector.X;
                graphic.Position.Y += vector.Y;
            }
        }

        #endregion
    }
}
