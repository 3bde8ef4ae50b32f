/*
 * Computes and changes the placement rectangles of design items and graphics on a WPF design
 * surface. The bounds helpers read a rectangle from one of three sources: the visual tree
 * (descendant bounds mapped to the root view), Canvas.Left/Top plus a size, or a graphic's
 * Position. The Union variants fold those rectangles into one, starting from Rect.Empty. Moves go
 * through PlacementOperation: start it, assign Bounds to each placed item, let the container
 * behavior call SetPosition, then Commit, aborting and rethrowing on any exception.
 * ScaleItemsToRect and ArrangeItemInRect call each other to resize nested GroupCanvas children,
 * recording each target rectangle in RegionAttachedProperty, which GroupChildPositon reads back to
 * shift children.
 */
using AttachedRegionProperties;
using FenviDor.GraphicsDesign;
using ICSharpCode.WpfDesign;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DesignLayout
{
    /// <summary>
    ///     DesignItem 扩展方法类，用于解决DesignItem相关操作
    /// </summary>
    internal static class LayoutExtensions
    {
        #region Methods

        /// <summary>
        ///     获取 设计项集合在容器中的占位大小
        /// </summary>
        /// <param name="designItems">设计项集合</param>
        /// <returns> 设计项集合在容器中的占位大小</returns>
        public static Rect GetUnionBounds(this IEnumerable<DesignItem> designItems)
        {
            if (designItems == null) throw new ArgumentNullException("designItems");

            // An empty sequence returns Rect.Empty. Rect is a struct and Union mutates this local,
            // so the result accumulates; for example, (0,0,10,10) and (20,5,10,10) give
            // (0,0,30,15).
            Rect rect = Rect.Empty;
            foreach (DesignItem item in designItems)
                if (rect.IsEmpty) rect = item.GetDesignItemBounds();
                else rect.Union(item.GetDesignItemBounds());
            return rect;
        }

        /// <summary>
        ///     获取 设计项集合在各自元素中的占位大小
        /// </summary>
        /// <param name="designItems">设计项集合</param>
        /// <returns>设计项集合在各自元素中的占位大小</returns>
        public static Rect GetUnionRenderBounds(this IEnumerable<DesignItem> designItems)
        {
            if (designItems == null) throw new ArgumentNullException("designItems");

            Rect rect = Rect.Empty;
            foreach (DesignItem item in designItems)
            {
                // These are Canvas.Left/Top-based rectangles with actual sizes, so the union is in
                // each item's own canvas coordinates, not root coordinates.
                Rect itemBounds = item.GetItemRenderBounds();
                if (rect.IsEmpty) rect = itemBounds;
                else rect.Union(itemBounds);
            }
            return rect;
        }

        /// <summary>
        ///     获取 图元集合在容器中的占位大小
        /// </summary>
        /// <param name="graphicses">图元集合</param>
        /// <returns> 图元集合在容器中的占位大小</returns>
        public static Rect GetUnionGraphicBounds(this IEnumerable<IGraphic> graphicses)
        {
            if (graphicses == null) throw new ArgumentNullException("graphicses");

            Rect rect = Rect.Empty;
            // Each graphic contributes its Position rectangle unchanged, with no transform
            // applied.
            foreach (IGraphic item in graphicses)
                if (rect.IsEmpty) rect = item.GetGraphicBounds();
                else rect.Union(item.GetGraphicBounds());
            return rect;
        }

        /// <summary>
        ///     获取 此设计项在根容器中的占位大小
        /// </summary>
        /// <param name="designItem">设计项</param>
        /// <returns>此设计项在根容器中的占位大小</returns>
        public static Rect GetDesignItemBounds(this object designItem)
        {
            if (designItem == null) throw new ArgumentNullException("designItem");
            // The argument is typed object but cast to DesignItem, so any other type throws
            // InvalidCastException.
            var view = ((DesignItem)designItem).View;
            // Returning Rect.Empty lets the union helpers treat a view-less item as contributing
            // nothing.
            if (view == null) return Rect.Empty;
            // Descendant bounds are in the view's own coordinates and cover everything it renders.
            // TransformToAncestor then maps them into the root view, including render transforms,
            // and throws if the root view is not an ancestor.
            Rect descendantBounds = VisualTreeHelper.GetDescendantBounds(view);
            return view.TransformToAncestor(((DesignItem)designItem).Context.RootItem.View)
                .TransformBounds(descendantBounds);
        }

        /// <summary>
        ///     获取 此设计项在父容器中的占位大小
        /// </summary>
        /// <param name="groupDesignItem">设计项</param>
        /// <returns>此设计项在父容器中的占位大小</returns>
        public static Rect GetGroupItemBounds(this object groupDesignItem)
        {
            // This uses the declared Width/Height, which are NaN unless set explicitly, whereas
            // GetItemRenderBounds uses the actual sizes.
            var item = ((DesignItem)groupDesignItem).View as FrameworkElement;
            if (item == null) throw new ArgumentException("groupDesignItem");
            // Canvas.Left/Top read as NaN when never set, and that NaN flows into the returned
            // rectangle.
            double x = Canvas.GetLeft(item);
            double y = Canvas.GetTop(item);
            return new Rect(x, y, item.Width, item.Height);
        }

        /// <summary>
        ///     获取 可变换的设计项在父容器中的占位大小
        /// </summary>
        /// <param name="designItem">设计项</param>
        /// <returns>此设计项在父容器中的占位大小</returns>
        public static Rect GetItemRenderBounds(this object designItem)
        {
            // Same shape as GetGroupItemBounds, but the size comes from the laid-out
            // ActualWidth/ActualHeight.
            var item = ((DesignItem)designItem).View as FrameworkElement;
            if (item == null) throw new ArgumentException("groupDesignItem");
            double x = Canvas.GetLeft(item);
            double y = Canvas.GetTop(item);
            return new Rect(x, y, item.ActualWidth, item.ActualHeight);
        }

        /// <summary>
        ///     获取 图元在容器中的占位大小
        /// </summary>
        /// <param name="graphic">图元</param>
        /// <returns>此图元在容器中的占位大小</returns>
        public static Rect GetGraphicBounds(this object graphic)
        {
            // A null graphic throws NullReferenceException here, since there is no argument check.
            var position = ((IGraphic)graphic).Position;
            return new Rect(position.X, position.Y, position.Width, position.Height);
        }

        /// <summary>
        ///     获取 设计项集合在当前父容器的占位大小集合，注：顺序与各自对象的顺序一致
        /// </summary>
        /// <param name="designItems">设计项集合</param>
        /// <returns>设计项集合在当前父容器的占位大小集合</returns>
        public static IEnumerable<Rect> SelectItemBounds(IEnumerable<DesignItem> designItems)
        {
            if (designItems == null) throw new ArgumentNullException("designItems");
            // The rectangles are taken relative to the root item's view, not each item's immediate
            // parent.
            DesignItem rootItem = FenviDor.GraphicsDesigner.DesignItemExtension.GetDesignContext(designItems).RootItem;
            return SelectBoundsRelativeTo(rootItem, designItems);
        }

        /// <summary>
        ///     获取 设计项集合在当前父容器的占位大小集合，注：顺序与各自对象的顺序一致
        /// </summary>
        /// <param name="container">当前父容器</param>
        /// <param name="designItems">当前父容器中的设计项集合</param>
        /// <returns>设计项集合在当前父容器的占位大小集合</returns>
        public static IEnumerable<Rect> SelectBoundsRelativeTo(object container,
            IEnumerable<DesignItem> designItems)
        {
            var parent = (DesignItem)container;
            if (parent == null) throw new ArgumentNullException("container");
            if (designItems == null) throw new ArgumentNullException("designItems");
            // Select is lazy, so bounds are computed only when the result is enumerated, against
            // the layout at that moment; a null view throws during enumeration, not here.
            return designItems.Select(t => GetBoundsRelativeToContainer(parent, t));
        }

        /// <summary>
        ///     获取 此设计项在根设计项中的占位大小
        /// </summary>
        /// <param name="designItem">设计项</param>
        /// <returns>此设计项在根设计项中的占位大小</returns>
        public static Rect GetBoundsInRoot(object designItem)
        {
            return GetBoundsRelativeToContainer(((DesignItem)designItem).Context.RootItem, designItem);
        }

        /// <summary>
        ///     获取 此设计项在其父设计项中的占位大小（无父项时为其自身大小）
        /// </summary>
        /// <param name="designItem">设计项</param>
        /// <returns>此设计项在父设计项中的占位大小</returns>
        public static Rect GetBounds(object designItem)
        {
            if (designItem == null) throw new ArgumentNullException("designItem");
            var item = (DesignItem)designItem;
            // With a parent that has a view, the rectangle is in that parent's coordinates;
            // otherwise it falls back to an origin-based rectangle of the item's own render size.
            if (item.Parent != null && item.Parent.View != null) return GetBoundsRelativeToContainer(item.Parent, item);
            if (item.View == null) throw new ArgumentNullException("designItem.View");
            return new Rect(new Point(), item.View.RenderSize);
        }

        /// <summary>
        ///     获取 当前设计项在指定父设计项中的占位大小
        /// </summary>
        /// <param name="container">父设计项</param>
        /// <param name="designItem">当前设计项</param>
        /// <returns>当前设计项在指定父设计项中的占位大小</returns>
        public static Rect GetBoundsRelativeToContainer(object container, object designItem)
        {
            if (container == null) throw new ArgumentNullException("container");
            if (designItem == null) throw new ArgumentNullException("designItem");
            if (((DesignItem)container).View == null) throw new ArgumentNullException("container.View");
            if (((DesignItem)designItem).View == null) throw new ArgumentNullException("groupDesignItem.View");
            // TranslatePoint maps the item's top-left (0,0) into the container view and throws if
            // the two share no visual ancestor. The size is the untransformed RenderSize, so an
            // item at Canvas (30,40) sized 100x50 gives (30,40,100,50) even if it is rotated.
            return new Rect(
                ((DesignItem)designItem).View.TranslatePoint(new Point(), ((DesignItem)container).View),
                ((DesignItem)designItem).View.RenderSize);
        }

        #region 移动操作
        /// <summary>
        /// 移动
        /// </summary>
        public static void SetPlacementPositions(object operation, IList<Rect> newPositions, bool beforeSetPosition = false)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }

            // Positions pair with placed items by index, so both lists must have the same length
            // and order.
            if (newPositions.Count != ((PlacementOperation)operation).PlacedItems.Count)
            {
                throw new ArgumentException("newPositions.Count must be = operation.PlacedItems.Count");
            }

            ApplyPositions(operation, newPositions, beforeSetPosition);
        }

        /// <summary>
        /// 移动
        /// </summary>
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

            // An empty selection is rejected before any placement operation is started.
            if (placedItems.Count == 0)
            {
                throw new ArgumentException("placedItems.Count must be > 0");
            }
            else if (placedItems.Count != newPositions.Count)
            {
                throw new ArgumentException("newPositions.Count must be = placedItems.Count");
            }          

            // op stays null until Start succeeds, so the catch aborts only an operation that
            // actually began.
            PlacementOperation op = null;
            try
            {
                op = PlacementOperation.Start(placedItems, PlacementType.Move);
                ApplyPositions(op, newPositions, false);
                // Commit is reached only after every item's position was applied, so a failure
                // partway through rolls the whole move back.
                op.Commit();
            }
            catch (Exception)
            {
                if (op != null) op.Abort();
                // The original exception is rethrown with its stack after the abort.
                throw;
            }
        }

        /// <summary>
        /// All Bounds are assigned before any SetPosition call. This lets BeforeSetPosition, when
        /// requested, see the full set of new rectangles.
        /// </summary>
        private static void ApplyPositions(object operation, IList<Rect> newPositions, bool beforeSetPosition)
        {
            int count = ((PlacementOperation)operation).PlacedItems.Count;
            for (int i = 0; i < count; ++i)
            {
                ((PlacementOperation)operation).PlacedItems[i].Bounds = newPositions[i];
            }

            if (beforeSetPosition)
            {
                ((PlacementOperation)operation).CurrentContainerBehavior.BeforeSetPosition((PlacementOperation)operation);
            }

            // The container behavior applies each item's stored Bounds to its view, one item at a
            // time.
            foreach (PlacementInformation placementInfo in ((PlacementOperation)operation).PlacedItems)
            {
                ((PlacementOperation)operation).CurrentContainerBehavior.SetPosition(placementInfo);
            }
        }
        #endregion 移动操作

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="selectedItems">选中的设计项列表</param>
        /// <param name="bounds">目标区域</param>
        /// <param name="inSide">是否在区域内部</param>
        /// <returns>设置后的占位大小</returns>
        public static Rect ScaleItemsToRect(ICollection<DesignItem> selectedItems, Rect bounds, bool inSide = true)
        {
            // A null or empty selection is rejected, because the union below would be empty.
            if (selectedItems == null || selectedItems.Count == 0)
                throw new ArgumentException("selectedItems");

            var rect = Rect.Empty;
            // The union is measured in root coordinates and is the reference frame for the scale
            // ratios.
            var unionBounds = selectedItems.GetUnionBounds();

            // The ratios map the union onto the target. For example, a 100x50 union into a 200x100
            // bounds gives xRatio = yRatio = 2; a zero-width union makes the ratio infinite or
            // NaN.
            var xRatio = bounds.Width / unionBounds.Width;
            var yRatio = bounds.Height / unionBounds.Height;

            foreach (DesignItem selectedDItem in selectedItems)
            {
                var ele = selectedDItem.View as FrameworkElement;
                // Items whose view is not a FrameworkElement are skipped and add nothing to the
                // returned rectangle.
                if (ele == null) continue;
                var rt = FenviDor.GraphicsDesigner.DesignItemExtension.GetTransformMatrix(selectedDItem);
                var selectedDItemBounds = selectedDItem.GetItemRenderBounds();
                if (!inSide)
                {
                    // For outside placement, the item rectangle is made relative to the union's
                    // top-left; with union Left 50 and item Left 70, the item's Left becomes 20.
                    selectedDItemBounds.Offset(-unionBounds.Left, -unionBounds.Top);
                }
                var renderPoint = MatrixFactory.RotationGeometry.GetRelativeRotateOrigin(ele);
                // The new size scales the laid-out size by the same ratios, so 40x30 with ratios 2
                // becomes 80x60.
                var scaleSize = new Size
                {
                    Width = ele.ActualWidth * xRatio,
                    Height = ele.ActualHeight * yRatio
                };
                var oldRenderPoint = new Point();

                // Transforming (0,0) yields the matrix's translation part, which is then offset by
                // the item's position and scaled. For example, a zero translation with an item at
                // (20,10) and ratios 2 gives (40,20).
                var modifiedValue = rt.Transform(new Point());
                modifiedValue.Offset(selectedDItemBounds.Left, selectedDItemBounds.Top);
                modifiedValue.X *= xRatio;
                modifiedValue.Y *= yRatio;
                var resultBounds = MatrixFactory.RotationGeometry.ArrangeRect(rt, selectedDItemBounds,
                    renderPoint, scaleSize, oldRenderPoint, modifiedValue);
                // ArrangeItemInRect records the target region and, for a GroupCanvas, recursively
                // scales its children, possibly returning a different rectangle.
                var dealBounds = ArrangeItemInRect(selectedDItem, resultBounds);
                rt = FenviDor.GraphicsDesigner.DesignItemExtension.CreateTransformMatrix(selectedDItem, dealBounds.Width, dealBounds.Height);
                // Prepending -TL and appending +TL makes the new matrix act about the rectangle's
                // top-left: a point p maps to M(p - TL) + TL.
                rt.TranslatePrepend(-dealBounds.Left, -dealBounds.Top);
                rt.Translate(dealBounds.Left, dealBounds.Top);
                if (!inSide)
                {
                    // When outside, the same pivot wrapping is repeated around the union's
                    // top-left. The result rectangle is shifted into the target bounds and applied
                    // immediately with a one-item move operation.
                    rt.TranslatePrepend(-unionBounds.Left, -unionBounds.Top);
                    rt.Translate(unionBounds.Left, unionBounds.Top);
                    resultBounds.Offset(bounds.Left, bounds.Top);
                    MoveItems(new[] { selectedDItem }, new[] { resultBounds });
                }
                // The transformed bounds of the arranged rectangle are what each item contributes
                // to the returned union.
                dealBounds = MatrixBounds.MatrixRectExtensions.TransformBounds(rt, dealBounds);

                // rect starts as Rect.Empty, so the first Union adopts the first item's bounds,
                // and an all-skipped selection returns Rect.Empty.
                rect.Union(dealBounds);
            }
            return rect;
        }

        /// <summary>
        /// 设置项边界
        /// </summary>
        /// <param name="designItem">设计项</param>
        /// <param name="bounds">边界</param>
        /// <returns>设置后的边界</returns>
        public static Rect ArrangeItemInRect(object designItem, Rect bounds)
        {
            Rect result;
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            result = bounds;

            // The requested rectangle is stored on the view before any group handling;
            // GroupChildPositon later reads it back as the group's previous region.
            RegionAttachedProperty.SetRegion(((DesignItem)designItem).View, bounds);

            if (((DesignItem)designItem).View is FenviDor.GraphicsDesigner.Presentation.Shapes.GroupCanvas)
            {
                // Children are scaled into the same bounds, and their union comes back relative to
                // the group. Offsetting by bounds' top-left converts it to the group's parent
                // coordinates.
                result = ScaleItemsToRect(((DesignItem)designItem).ContentProperty.CollectionElements, bounds, true);
                result.Offset(bounds.Left, bounds.Top);
                GroupChildPositon(designItem, result);
            }
            return result;
        }

        #region 坐标变换
        /// <summary>
        /// Runs two committed placement operations in sequence: first the group itself is moved to
        /// bounds, then every child is shifted by the change in the group's top-left.
        /// </summary>
        private static void GroupChildPositon(object groupDesignItem, Rect bounds)
        {
            if (groupDesignItem == null)
                throw new ArgumentNullException("groupDesignItem");
            if (!(((DesignItem)groupDesignItem).View is FenviDor.GraphicsDesigner.Presentation.Shapes.GroupCanvas))
                throw new ArgumentException("groupDesignItem");

            PlacementOperation lastOperation = null;

            try
            {
                // The group is placed alone, so its container behavior positions it without
                // touching siblings.
                lastOperation = PlacementOperation.Start(new[] { (DesignItem)groupDesignItem }, PlacementType.Move);
                lastOperation.PlacedItems[0].Bounds = bounds;
                lastOperation.CurrentContainerBehavior.SetPosition(lastOperation.PlacedItems[0]);
                lastOperation.Commit();
            }
            catch (Exception)
            {
                if (lastOperation != null)
                    lastOperation.Abort();
                throw;
            }

            try
            {
                var oldBounds = RegionAttachedProperty.GetRegion(((DesignItem)groupDesignItem).View);
                // Point minus Point yields a Vector. With a stored region at (10,10) and new
                // bounds at (15,12), every child moves by (-5,-2).
                var offset = oldBounds.TopLeft - bounds.TopLeft;
                lastOperation =
                    PlacementOperation.Start(((DesignItem)groupDesignItem).ContentProperty.CollectionElements,
                        PlacementType.Move);

                foreach (PlacementInformation placementInfo in lastOperation.PlacedItems)
                {
                    // Each child's region was stored by ArrangeItemInRect during the recursive
                    // scale, so the shift starts from that recorded rectangle rather than the live
                    // layout.
                    var placementBounds = RegionAttachedProperty.GetRegion(placementInfo.Item.View);
                    placementBounds.Offset(offset);
                    placementInfo.Bounds = placementBounds;
                    lastOperation.CurrentContainerBehavior.SetPosition(placementInfo);
                }
                lastOperation.Commit();
            }
            catch (Exception)
            {
                if (lastOperation != null)
                    lastOperation.Abort();
                throw;
            }

            // The region is updated last so the offset above is computed against the previous
            // value.
            RegionAttachedProperty.SetRegion(((DesignItem)groupDesignItem).View, bounds);
        }

        /// <summary>
        /// Gets the designItems that intersect with a single point given in coordinates relative to the specified container.
        /// </summary>
        public static IEnumerable<DesignItem> HitTestItems(object container, Point pointRelativeToContainer)
        {
            var containerItem = (DesignItem)container;
            if (containerItem == null)
            {
                throw new ArgumentNullException("container");
            }

            // A HashSet keeps each design item once even when several of its visuals are visited.
            HashSet<DesignItem> resultItems = new HashSet<DesignItem>();
            ViewService viewService = containerItem.Services.View;

            // Items are collected inside the filter callback, which also controls descent. The
            // result callback only lets the traversal continue.
            VisualTreeHelper.HitTest(containerItem.View,
                delegate(DependencyObject potentialHitTestTarget)
                {
                    // Visuals that are not FrameworkElements are passed through so their children
                    // can still be tested.
                    FrameworkElement visual = potentialHitTestTarget as FrameworkElement;
                    if (visual == null)
                        return HitTestFilterBehavior.Continue;
                    // Hidden or collapsed elements are skipped together with their whole subtree.
                    if (visual.Visibility != Visibility.Visible)
                        return HitTestFilterBehavior.ContinueSkipChildren;
                    DependencyObject dependencyObject = visual;
                    DesignItem designItem = null;
                    // Walks up the visual parents until the view service maps a visual to a design
                    // item, so inner template parts resolve to their owning item.
                    while (dependencyObject != null)
                    {
                        designItem = viewService.GetModel(dependencyObject);
                        if (designItem != null)
                            break;
                        dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                    }
                    if (designItem == null)
                        return HitTestFilterBehavior.Continue;
                    // The container itself is never returned, but its children are still examined.
                    if (designItem == containerItem)
                        return HitTestFilterBehavior.Continue;
                    resultItems.Add(designItem);
                    // Groups let the traversal continue into their children so nested items are
                    // also collected. Other items skip their subtree, so anything nested inside
                    // them is not returned.
                    if (FenviDor.GraphicsDesigner.DesignItemExtension.IsGroupItem(designItem))
                    {
                        return HitTestFilterBehavior.Continue;
                    }
                    return HitTestFilterBehavior.ContinueSkipChildren;
                },
delegate { return HitTestResultBehavior.Continue; },
new PointHitTestParameters(pointRelativeToContainer));
            // The set is returned as is, so its order carries no meaning.
            return resultItems;
        }

        /// <summary>
        ///     图元坐标转画布坐标
        /// </summary>
        /// <param name="graphics">图元</param>
        /// <param name="deltaPoint">偏移量</param>
        public static void OffsetGraphics([Torvoto.Annotations.NotNull] this IEnumerable<IGraphic> graphics, Vector deltaPoint)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            // Each graphic's Position is changed in place; for example, a delta of (5,-3) moves
            // (10,10) to (15,7).
            foreach (IGraphic graphic in graphics)
            {
                graphic.Position.X += deltaPoint.X;
                graphic.Position.Y += deltaPoint.Y;
            }
        }
        #endregion

        #endregion Methods
    }
}
