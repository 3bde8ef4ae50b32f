/*
 * Gives designer items (ICSharpCode.WpfDesign DesignItem) helper operations: lock and group
 * queries handed to ComponentLockManager and GroupElementsCommand, filters that drop the context's
 * root item, size, Canvas position, ZIndex, Id and hidden-flag access through the item's designer
 * properties, and rotation geometry for resizing and dragging rotated shapes. Most internal
 * helpers take object and cast it to DesignItem, so any other argument throws
 * InvalidCastException. Reads mostly come from the live View, while writes go through
 * DesignItem.Properties. SyncShapeLayout copies values from the view back into those properties.
 * The geometry helpers combine the view's rotation angle and pivot, read through ShapeRotate, with
 * the current zoom.
 */
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FenviDor.GraphicsDesign;
using Torvoto.Core;
using Torvoto.Presentation;
using FenviDor.Models;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Extensions;
using AttachedProperties;
using ComponentLocking;
using GroupGraphicsCommands;
using Line = FenviDor.GraphicsDesigner.Presentation.Shapes.Line;

namespace FenviDor.GraphicsDesigner
{
    public static partial class DesignItemExtension
    {
        #region Base

        /// <summary>
        ///  获得<see cref="DesignItem" />的设计上下文
        /// </summary>
        /// <param name="designItems"><see cref="DesignItem" /> 集合</param>
        /// <returns>上下文</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DesignContext GetDesignContext(this IEnumerable<DesignItem> designItems)
        {
            // Only the first item is consulted, so the context of every other item is taken to be
            // the same. An empty sequence or a null first element both end in the
            // ArgumentNullException below.
            var firstItem = designItems.FirstOrDefault();

            if (firstItem == null)
                throw new ArgumentNullException("designItems集合的数目必须大于1");

            // The item's Context is checked as well, so a caller that returns normally always
            // receives a non-null context.
            if (firstItem.Context == null)
                throw new ArgumentNullException("firstItem.Context can not be null");

            return firstItem.Context;
        }

        /// <summary>
        ///  获得设计时显示的名称
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDisplayName(this DesignItem item)
        {
            // The display-name rule lives entirely in
            // MatrixFactory.RotationGeometry.GetDisplayName; this method only forwards the item.
            return MatrixFactory.RotationGeometry.GetDisplayName(item);
        }

        #endregion Base

        #region Group

        /// <summary>
        ///  判断某个项目是否锁定
        /// </summary>
        /// <param name="item">项目</param>
        /// <param name="checkGroupItem">是否检查组内的项目也锁定</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLocked(this DesignItem item, bool checkGroupItem = false)
        {
            // checkGroupItem is passed through unchanged and defaults to false, which is the value
            // the filtering methods below rely on.
            return ComponentLockManager.IsItemLocked(item, checkGroupItem);
        }

        /// <summary>
        ///     是否是组
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsGroupItem(this DesignItem item)
        {
            // Group detection is fully handled by GroupElementsCommand.IsGroupCanvas.
            return GroupElementsCommand.IsGroupCanvas(item);
        }

        /// <summary>
        ///     是否属于组内的元素
        /// </summary>
        /// <param name="designItem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInGroup(this DesignItem designItem)
        {
            // Membership is decided by GroupElementsCommand.IsInGroup; nothing else is checked
            // here.
            return GroupElementsCommand.IsInGroup(designItem);
        }

        /// <summary>
        ///     是否是根组
        /// </summary>
        /// <param name="designItem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRootGroupItem(this DesignItem designItem)
        {
            // Forwards to GroupElementsCommand.IsGroupRootChild.
            return GroupElementsCommand.IsGroupRootChild(designItem);
        }

        /// <summary>
        ///     寻找元素的根组
        /// </summary>
        /// <param name="designItem"></param>
        /// <returns></returns>
        [CanBeNull]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DesignItem FindRootParentGroupItem(this DesignItem designItem)
        {
            // The result may be null, as the CanBeNull attribute marks, so callers must check it.
            return GroupElementsCommand.FindGroupAncestor(designItem);
        }

        /// <summary>
        ///  仅返回被锁定的对象
        /// </summary>
        /// <param name="items">项目</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<DesignItem> OnlyLockedItems(this IEnumerable<DesignItem> items)
        {
            // The input is turned into a list once, so that reading the first element and the
            // later filter do not enumerate the source twice. A List passed in is used as it is,
            // so the returned query reads that same list when enumerated.
            var itemList = items as List<DesignItem> ?? items.ToList();
            // The root item comes from the first element's context. An empty input is returned
            // unchanged as an empty list.
            var firstEle = itemList.FirstOrDefault();
            if (firstEle != null)
            {
                return itemList.OnlyLockedItems(firstEle.Context.RootItem);
            }
            else
            {
                return itemList;
            }
        }

        /// <summary>
        /// Takes the root as object and casts it; a null root throws. The Where is deferred, so
        /// lock state is read at enumeration time, not at call time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<DesignItem> OnlyLockedItems(this IEnumerable<DesignItem> items, object root)
        {
            var rootItem = (DesignItem)root;
            if (rootItem == null)
                throw new ArgumentNullException("rootItem");

            // The root item is always excluded, even when it is locked. IsLocked is called with
            // checkGroupItem left at false.
            return items.Where(t => t != rootItem && t.IsLocked());
        }

        /// <summary>
        ///  仅返回未锁定的对象
        /// </summary>
        /// <param name="items">项目</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<DesignItem> OnlyUnLockedItems(this IEnumerable<DesignItem> items)
        {
            // Mirrors OnlyLockedItems: the list is built once and the root is taken from the first
            // element's context.
            var itemList = items as List<DesignItem> ?? items.ToList();
            var firstEle = itemList.FirstOrDefault();
            if (firstEle != null)
            {
                return itemList.OnlyUnLockedItems(firstEle.Context.RootItem);
            }
            else
            {
                return itemList;
            }
        }

        /// <summary>
        /// The root is dropped here too. For [root, a (locked), b], the locked filter yields [a]
        /// and this one yields [b], so root appears in neither.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<DesignItem> OnlyUnLockedItems(this IEnumerable<DesignItem> items, object root)
        {
            var rootItem = (DesignItem)root;
            if (rootItem == null)
                throw new ArgumentNullException("rootItem");

            // Lock state is again read lazily during enumeration.
            return items.Where(t => t != rootItem && !t.IsLocked());
        }

        /// <summary>
        /// 剔除根项目
        /// </summary>
        /// <param name="items">项目</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<DesignItem> ExceptRootItem(this IEnumerable<DesignItem> items)
        {
            // Same pattern as the lock filters, with no lock test.
            var itemList = items as List<DesignItem> ?? items.ToList();
            var firstEle = itemList.FirstOrDefault();
            if (firstEle != null)
            {
                return itemList.ExceptRootItem(firstEle.Context.RootItem);
            }
            else
            {
                return itemList;
            }
        }

        /// <summary>
        /// The comparison is by reference against the context's RootItem, and a null root throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<DesignItem> ExceptRootItem(this IEnumerable<DesignItem> items, object root)
        {
            var rootItem = (DesignItem)root;
            if (rootItem == null)
                throw new ArgumentNullException("rootItem");
            return items.Where(t => t != rootItem);
        }

        /// <summary>
        /// 判断当前的元素是否是根项目中的子项目
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRootItemChild(this DesignItem item)
        {
            // True only for direct children of the root. An element nested inside a group has the
            // group as its parent, so it returns false.
            return item.Parent == item.Context.RootItem;
        }

        /// <summary>
        /// 是否是根项目
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRootItem(this DesignItem item)
        {
            // Reference equality with the context's RootItem.
            return item == item.Context.RootItem;
        }

        #endregion Group

        #region 扩展坐标计算

        /// <summary>
        /// 获取宽度，未设置宽度时返回实际渲染的宽度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetEffectiveWidth(this object item)
        {
            // The unset local Width of a WPF element is NaN, so NaN here means no explicit width.
            // In that case the rendered width is used, which stays 0 until layout has run.
            // Example: with Width unset and a rendered width of 120 the result is 120; with Width
            // 80 the result is 80.
            var designItem = (DesignItem)item;
            double value = 0;
            if ((double.IsNaN(value = (double) designItem.View.GetValue(FrameworkElement.WidthProperty))))
            {
                return designItem.View.RenderSize.Width;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Height counterpart of GetEffectiveWidth: NaN means unset, and then the rendered height
        /// is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetEffectiveHeight(this object item)
        {
            var designItem = (DesignItem)item;
            double value = 0;
            if ((double.IsNaN(value = (double) designItem.View.GetValue(FrameworkElement.HeightProperty))))
            {
                return designItem.View.RenderSize.Height;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// 仅在<see cref="Canvas"/>中布局有效果.在设计区左上角为原点原点(0,0),X轴由左向右.
        /// Y轴由上向下.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetLeft(this object item)
        {
            // Reads the Canvas.Left of the view directly; WPF returns NaN when it has not been
            // set.
            return Canvas.GetLeft(((DesignItem)item).View);
        }

        /// <summary>
        /// 仅在<see cref="Canvas"/>中布局有效果.在设计区左上角为原点原点(0,0),X轴由左向右.
        /// Y轴由上向下.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetTop(this object item)
        {
            // Reads Canvas.Top from the view; it is NaN when unset, as with GetLeft.
            return Canvas.GetTop(((DesignItem)item).View);
        }

        /// <summary>
        ///     旋转的角度
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetRotationAngle(this object item)
        {
            // The angle is in degrees; the geometry methods below convert it with π/180.
            return ShapeRotate.GetAngle(((DesignItem)item).View);
        }

        /// <summary>
        ///     旋转的点（默认是中心点）
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RotatePositionType GetRotatePosition(this object item)
        {
            // The pivot enum is read from the view; GetRotatePositionPoint turns it into relative
            // coordinates.
            return ShapeRotate.GetRotatePosition(((DesignItem)item).View);
        }

        /// <summary>
        /// 设置宽度
        /// </summary>
        /// <param name="item"></param>
        /// <param name="width"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWidth(this object item, double width)
        {
            // The value is compared against the effective width, so an unset Width whose rendered
            // width already matches stays unset. Only a difference beyond DoubleUtil.AreClose's
            // tolerance writes a new value.
            if (!DoubleUtil.AreClose(width, item.GetEffectiveWidth()))
                item.SetPropertyValue(FrameworkElement.WidthProperty, width);
        }

        /// <summary>
        /// 设置高度
        /// </summary>
        /// <param name="item"></param>
        /// <param name="height"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHeight(this object item, double height)
        {
            // Same rule as SetWidth, applied against the effective height.
            if (!DoubleUtil.AreClose(height, item.GetEffectiveHeight()))
                item.SetPropertyValue(FrameworkElement.HeightProperty, height);
        }

        #endregion 扩展坐标计算

        #region 扩展 ZIndex

        /// <summary>
        /// 获取Zindex
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetZIndex(this object item)
        {
            // Read from the view itself, while SetZIndex writes through the designer's attached
            // property.
            return Panel.GetZIndex(((DesignItem)item).View);
        }

        /// <summary>
        /// 设置Zindex
        /// </summary>
        /// <param name="item"></param>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetZIndex(this object item, int value)
        {
            // The value is written as a designer attached property, not directly on the view.
            item.SetAttachedPropertyValue(Panel.ZIndexProperty, value);
        }

        /// <summary>
        /// 获取元素的Id
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetItemId(this object item)
        {
            // The stored value is unboxed to Guid, so the attached property must hold a Guid.
            return (Guid)item.GetAttachedPropertyValue(GrapiscModelExtension.IdProperty);
        }

        /// <summary>
        /// 设置元素的Id
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetItemId(this object item, Guid value)
        {
            // The Id is written through the same attached property that GetItemId reads.
            item.SetAttachedPropertyValue(GrapiscModelExtension.IdProperty, value);
        }

        #endregion 扩展 ZIndex

        #region 属性与变换

        /// <summary>
        /// 内容属性是否为集合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasCollectionContent(this object item)
        {
            var designItem = (DesignItem)item;
            // A null ContentProperty gives false, so items without a content property count as
            // non-collection.
            return designItem.ContentProperty != null && designItem.ContentProperty.IsCollection;
        }

        /// <summary>
        /// 按区域设置宽、高和在<see cref="Canvas"/>中的位置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBounds(this object item, Rect bounds)
        {
            // All four values are written unconditionally, with no comparison as in SetWidth.
            // Example: Rect(10,20,100,50) sets Width 100, Height 50, Top 20, Left 10.
            item.SetPropertyValue(FrameworkElement.WidthProperty, bounds.Width);
            item.SetPropertyValue(FrameworkElement.HeightProperty, bounds.Height);
            item.SetAttachedPropertyValue(Canvas.TopProperty, bounds.Top);
            item.SetAttachedPropertyValue(Canvas.LeftProperty, bounds.Left);
        }

        /// <summary>
        /// Generic accessors used by the helpers above. The property object must be a
        /// DependencyProperty, and ValueOnInstance reads the value on the live instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPropertyValue(this object item, object property)
        {
            return ((DesignItem)item).Properties.GetProperty((DependencyProperty)property).ValueOnInstance;
        }

        /// <summary>
        /// Attached-property read; the cast and instance-value rules of GetPropertyValue apply here
        /// too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAttachedPropertyValue(this object item, object property)
        {
            return ((DesignItem)item).Properties.GetAttachedProperty((DependencyProperty)property).ValueOnInstance;
        }

        /// <summary>
        /// Writes through the designer property, which is how the other setters in this class
        /// change values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPropertyValue(this object item, object property, object value)
        {
            ((DesignItem)item).Properties.GetProperty((DependencyProperty)property).SetValue(value);
        }

        /// <summary>
        /// Attached-property write, used for Canvas position, ZIndex, Id and similar values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAttachedPropertyValue(this object item, object property, object value)
        {
            ((DesignItem)item).Properties.GetAttachedProperty((DependencyProperty)property).SetValue(value);
        }

        /// <summary>
        /// 将视图上的尺寸、位置和图形参数写回设计项
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SyncShapeLayout(this object item)
        {
            // A view that is not a FrameworkElement leaves the item untouched.
            var element = ((DesignItem)item).View as FrameworkElement;
            if (element == null)
                return;

            // Position is read from the view first, then size and position are copied into the
            // designer properties. An unset Width or Height (NaN) is copied as it is.
            var left = Canvas.GetLeft(element);
            var top = Canvas.GetTop(element);
            item.SetPropertyValue(FrameworkElement.WidthProperty, element.Width);
            item.SetPropertyValue(FrameworkElement.HeightProperty, element.Height);
            item.SetAttachedPropertyValue(Canvas.TopProperty, top);
            item.SetAttachedPropertyValue(Canvas.LeftProperty, left);

            // Point-based shapes store their geometry as a point string. A Line also stores its
            // line type.
            var pointsGraphics = element as PointsGraphicsBase;
            if (pointsGraphics != null)
            {
                item.SetPropertyValue(PointsGraphicsBase.PointCollectionStringProperty, pointsGraphics.PointCollectionString);
                var line = pointsGraphics as Line;
                if (line != null)
                    item.SetPropertyValue(Line.LineTypeProperty, line.LineType);
                // Returning here means a shape gets either point data or ellipse angles, never
                // both.
                return;
            }

            // Any other non-ellipse view stops after the size and position copy.
            var ellipse = element as EllipseGraphicsBase;
            if (ellipse == null)
                return;

            // Start and end angles are copied for every ellipse-based shape. SectorRing
            // additionally copies Scale.
            item.SetPropertyValue(EllipseGraphicsBase.StartAngleProperty, ellipse.StartAngle);
            item.SetPropertyValue(EllipseGraphicsBase.EndAngleProperty, ellipse.EndAngle);
            var sectorRing = ellipse as SectorRing;
            if (sectorRing != null)
                item.SetPropertyValue(SectorRing.ScaleProperty, sectorRing.Scale);
        }

        /// <summary>
        /// 根据旋转角度和旋转点，计算区域变化后需要补偿的偏移
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector ComputeRotatedOffset(this object item, Rect newBounds, Rect oldBounds)
        {
            // A view that is not GraphicsBase needs no correction and gets a zero vector.
            var graphics = ((DesignItem)item).View as GraphicsBase;
            if (graphics == null)
                return default(Vector);

            // Degrees to radians; for 0° cos is 1 and sin is 0, so the result below is (0,0).
            var radian = ShapeRotate.GetAngle(graphics) * Math.PI / 180d;
            var cos = Math.Cos(radian);
            var sin = Math.Sin(radian);

            // Each delta is how far an edge, or the midpoint of two edges, moved between the old
            // and new bounds.
            var leftDelta = newBounds.Left - oldBounds.Left;
            var rightDelta = newBounds.Right - oldBounds.Right;
            var centerXDelta = (newBounds.Left + newBounds.Right - oldBounds.Left - oldBounds.Right) / 2d;
            var topDelta = newBounds.Top - oldBounds.Top;
            var bottomDelta = newBounds.Bottom - oldBounds.Bottom;
            var centerYDelta = (newBounds.Top + newBounds.Bottom - oldBounds.Top - oldBounds.Bottom) / 2d;

            double dx;
            double dy;
            // The pivot's horizontal and vertical deltas are chosen from its edge. Center and any
            // unlisted value fall back to the midpoint deltas.
            switch (ShapeRotate.GetRotatePosition(graphics))
            {
                case RotatePositionType.LeftTop:
                    dx = leftDelta;
                    dy = topDelta;
                    break;
                case RotatePositionType.CenterTop:
                    dx = centerXDelta;
                    dy = topDelta;
                    break;
                case RotatePositionType.LeftBottom:
                    dx = leftDelta;
                    dy = bottomDelta;
                    break;
                case RotatePositionType.LeftCenter:
                    dx = leftDelta;
                    dy = centerYDelta;
                    break;
                case RotatePositionType.RightCenter:
                    dx = rightDelta;
                    dy = centerYDelta;
                    break;
                case RotatePositionType.RightTop:
                    dx = rightDelta;
                    dy = topDelta;
                    break;
                case RotatePositionType.CenterBottom:
                    dx = centerXDelta;
                    dy = bottomDelta;
                    break;
                case RotatePositionType.RightBottom:
                    dx = rightDelta;
                    dy = bottomDelta;
                    break;
                default:
                    dx = centerXDelta;
                    dy = centerYDelta;
                    break;
            }

            // This is d − R·d, where R is the rotation by the angle and d is the pivot's shift.
            // Example at 90° with d=(10,0): (10·1+0·1, 0·1−10·1) = (10,−10). At 180° the result is
            // (2dx, 2dy).
            return new Vector(dx * (1d - cos) + dy * sin, dy * (1d - cos) - dx * sin);
        }

        /// <summary>
        /// 按当前缩放比例和元素旋转角度转换向量
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector RotateVector(this object item, Vector vector)
        {
            // Both axes use the same CurrentZoom, turning a screen-space vector into unzoomed
            // units. Example: zoom 2 turns (20,0) into (10,0).
            var zoomX = ZoomSettingInfo.Instance.CurrentZoom;
            var zoomY = ZoomSettingInfo.Instance.CurrentZoom;
            vector.X /= zoomX;
            vector.Y /= zoomY;

            var radian = ShapeRotate.GetAngle(((DesignItem)item).View) * Math.PI / 180d;
            var cos = Math.Cos(radian);
            var sin = Math.Sin(radian);
            // Applies the inverse rotation (by −angle), mapping the vector onto the element's
            // unrotated axes. Example at 90°: (10,0) becomes (0,−10).
            return new Vector(vector.X * cos + vector.Y * sin, -vector.X * sin + vector.Y * cos);
        }

        /// <summary>
        /// 旋转点在元素中的相对位置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point GetRotatePositionPoint(this object item)
        {
            // Fractions of width and height, so (0.5,1) is the bottom middle. An unlisted enum
            // value throws here, while ComputeRotatedOffset falls back to the center.
            switch (item.GetRotatePosition())
            {
                case RotatePositionType.LeftTop:
                    return new Point(0d, 0d);
                case RotatePositionType.LeftCenter:
                    return new Point(0d, 0.5);
                case RotatePositionType.LeftBottom:
                    return new Point(0d, 1d);
                case RotatePositionType.CenterTop:
                    return new Point(0.5, 0d);
                case RotatePositionType.Center:
                    return new Point(0.5, 0.5);
                case RotatePositionType.CenterBottom:
                    return new Point(0.5, 1d);
                case RotatePositionType.RightTop:
                    return new Point(1d, 0d);
                case RotatePositionType.RightCenter:
                    return new Point(1d, 0.5);
                case RotatePositionType.RightBottom:
                    return new Point(1d, 1d);
                default:
                    throw new NotSupportedException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static GraphicParam CreateGraphicParam(this object item)
        {
            // Bundles the angle in degrees and the relative pivot from GetRotatePositionPoint.
            var graphicParam = new GraphicParam();
            graphicParam.RotationAngle = item.GetRotationAngle();
            graphicParam.RotationPoint = item.GetRotatePositionPoint();
            return graphicParam;
        }

        /// <summary>
        /// 获取元素的变换矩阵，非图形元素返回单位矩阵
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Matrix GetTransformMatrix(this object item)
        {
            // A non-graphics view gets the identity matrix.
            var graphics = ((DesignItem)item).View as GraphicsBase;
            if (graphics == null)
                return Matrix.Identity;

            // These are the local Width and Height values, not the effective sizes, so an unset
            // size is passed as NaN.
            var width = graphics.Width;
            var height = graphics.Height;
            return item.CreateTransformMatrix(width, height);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Matrix CreateTransformMatrix(this object item, double width, double height)
        {
            // The matrix is built entirely by MatrixFactory.RotationGeometry.GetDesignItemMatrix
            // from the item and the given size.
            return MatrixFactory.RotationGeometry.GetDesignItemMatrix(item, width, height);
        }

        /// <summary>
        /// 根据尺寸、旋转点和旋转点所在位置计算元素区域
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Rect GetRotatedRect(this object item, Size size, Point rotatePoint, Point position)
        {
            // rotatePoint is relative, like GetRotatePositionPoint, and is scaled to the size
            // before being transformed. Left and top are then chosen so that the transformed pivot
            // lands on position. Example: size 100×50 with pivot (0.5,0.5) gives (50,25); with an
            // identity matrix and position (200,100) the result is Rect(150,75,100,50).
            var matrix = item.CreateTransformMatrix(size.Width, size.Height);
            var rotated = matrix.Transform(new Point(rotatePoint.X * size.Width, rotatePoint.Y * size.Height));
            var left = position.X - rotated.X;
            var top = position.Y - rotated.Y;
            return new Rect(left, top, size.Width, size.Height);
        }

        #endregion 属性与变换

        #region 设计时属性

        /// <summary>
        /// 设计时不可见
        /// </summary>
        /// <param name="designItem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsHidden([NotNull]this DesignItem designItem)
        {
            if (designItem == null) throw new ArgumentNullException("designItem");

            // A null instance value, for example when nothing has been set, counts as not hidden.
            var value = designItem.Properties.GetAttachedProperty(DesignTimeProperties.IsHiddenProperty).ValueOnInstance;
            if (value != null)
            {
                return (bool)value;
            }

            return false;
        }

        /// <summary>
        /// 设计时不可见
        /// </summary>
        /// <param name="designItem"></param>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHidden([NotNull]this DesignItem designItem, bool value)
        {
            if (designItem == null) throw new ArgumentNullException("designItem");

            var hiddenProperty = designItem.Properties.GetAttachedProperty(DesignTimeProperties.IsHiddenProperty);
            // Writes the flag through the designer's attached property, which IsHidden reads back.
            hiddenProperty.SetValue(value);
        }

        /// <summary>
        /// 被重置
        /// </summary>
        /// <param name="designItem"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetHidden([NotNull]this DesignItem designItem)
        {
            if (designItem == null) throw new ArgumentNullException("designItem");

            // Reset clears the attached value; afterwards IsHidden reports whatever the instance
            // then holds, and false if that is null.
            var father = designItem.Properties.GetAttachedProperty(DesignTimeProperties.IsHiddenProperty);
            father.Reset();
        }

        #endregion 设计时属性

        /// <summary>
        /// 获取视图关联的视图模型，如果是<typeparamref name="T"/>类型则返回，否则返回null
        /// </summary>
        [CanBeNull, MethodImpl(MethodImplOptions.NoInlining)]
        internal static T GetViewAs<T>([NotNull]this DesignItem designItem) where T : class
        {
            if (designItem == null) throw new ArgumentNullException("designItem");
            // The view model comes from the view's attached property. A missing model or one of
            // another type both yield null.
            return Binders.ViewModelAttachedProperties.GetViewModel(designItem.View) as T;
        }
    }
}
