using System;
using System.Linq;
using System.Windows;
using ICSharpCode.WpfDesign;
using System.Windows.Controls;
using System.Windows.Media;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;
using MatrixHelpers;

namespace FenviDor.GraphicsDesigner
{
    public static partial class DesignItemExtension
    {
        /// <summary>
        /// Gets the width of the view, falling back to the rendered width.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The width.</returns>
        internal static double GetEffectiveWidth(this DesignItem item)
        {
            // An unset Width is NaN in WPF, so the laid-out size is used instead. RenderSize is
            // zero before the first layout pass.
            var width = (double)item.View.GetValue(FrameworkElement.WidthProperty);
            if (!double.IsNaN(width))
            {
                return width;
            }

            return item.View.RenderSize.Width;
        }

        /// <summary>
        /// Gets the height of the view, falling back to the rendered height.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The height.</returns>
        internal static double GetEffectiveHeight(this DesignItem item)
        {
            // This follows the same rule as width: NaN falls back to RenderSize, which is zero
            // before layout.
            var height = (double)item.View.GetValue(FrameworkElement.HeightProperty);
            if (!double.IsNaN(height))
            {
                return height;
            }

            return item.View.RenderSize.Height;
        }

        /// <summary>
        /// Gets the canvas left of the view.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The left.</returns>
        internal static double GetElementLeft(this DesignItem item)
        {
            // This reads the view directly. Canvas.Left defaults to NaN when never set, so callers
            // must handle NaN.
            return Canvas.GetLeft(item.View);
        }

        /// <summary>
        /// Gets the canvas top of the view.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The top.</returns>
        internal static double GetElementTop(this DesignItem item)
        {
            // Canvas.Top is NaN when never set, as with the left value.
            return Canvas.GetTop(item.View);
        }

        /// <summary>
        /// Gets the rotate position of the view.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The rotate position.</returns>
        internal static RotatePositionType GetRotatePosition(this DesignItem item)
        {
            return ShapeRotate.GetRotatePosition(item.View);
        }

        /// <summary>
        /// Sets the width property.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="width">The width.</param>
        internal static void SetWidthIfChanged(this DesignItem item, double width)
        {
            if (!DoubleUtil.AreClose(width, item.GetEffectiveWidth()))
            {
                item.SetPropertyValue(FrameworkElement.WidthProperty, width);
            }
        }

        /// <summary>
        /// Sets the height property.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="height">The height.</param>
        internal static void SetHeightIfChanged(this DesignItem item, double height)
        {
            if (!DoubleUtil.AreClose(height, item.GetEffectiveHeight()))
            {
                item.SetPropertyValue(FrameworkElement.HeightProperty, height);
            }
        }

        /// <summary>
        /// Gets the z index of the view.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The z index.</returns>
        internal static int GetZIndex(this DesignItem item)
        {
            // This reads the view, while SetZIndex writes through the design item's attached
            // property.
            return Panel.GetZIndex(item.View);
        }

        /// <summary>
        /// Sets the z index.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="zIndex">The z index.</param>
        internal static void SetZIndex(this DesignItem item, int zIndex)
        {
            item.SetAttachedPropertyValue(Panel.ZIndexProperty, zIndex);
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The id.</returns>
        internal static Guid GetId(this DesignItem item)
        {
            // The unboxing cast throws when no Guid is stored in the attached property.
            return (Guid)item.GetAttachedPropertyValue(GrapiscModelExtension.IdProperty);
        }

        /// <summary>
        /// Sets the id.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="id">The id.</param>
        internal static void SetId(this DesignItem item, Guid id)
        {
            item.SetAttachedPropertyValue(GrapiscModelExtension.IdProperty, id);
        }

        /// <summary>
        /// Determines whether the content property of the item is a collection.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the content property is a collection.</returns>
        internal static bool HasCollectionContent(this DesignItem item)
        {
            // An item with no content property reports false instead of throwing.
            return item.ContentProperty != null && item.ContentProperty.IsCollection;
        }

        /// <summary>
        /// Applies the bounds to the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="bounds">The bounds.</param>
        internal static void ApplyBounds(this DesignItem item, Rect bounds)
        {
            // All four values are written through the designer properties from the same rect, so
            // size and position stay consistent with each other.
            item.SetPropertyValue(FrameworkElement.WidthProperty, bounds.Width);
            item.SetPropertyValue(FrameworkElement.HeightProperty, bounds.Height);
            item.SetAttachedPropertyValue(Canvas.TopProperty, bounds.Top);
            item.SetAttachedPropertyValue(Canvas.LeftProperty, bounds.Left);
        }

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="property">The property.</param>
        /// <returns>The value.</returns>
        internal static object GetPropertyValue(this DesignItem item, DependencyProperty property)
        {
            return item.Properties.GetProperty(property).ValueOnInstance;
        }

        /// <summary>
        /// Gets the value of an attached property.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="property">The property.</param>
        /// <returns>The value.</returns>
        internal static object GetAttachedPropertyValue(this DesignItem item, DependencyProperty property)
        {
            return item.Properties.GetAttachedProperty(property).ValueOnInstance;
        }

        /// <summary>
        /// Sets the value of a property.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        internal static void SetPropertyValue(this DesignItem item, DependencyProperty property, object value)
        {
            item.Properties.GetProperty(property).SetValue(value);
        }

        /// <summary>
        /// Sets the value of an attached property.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        internal static void SetAttachedPropertyValue(this DesignItem item, DependencyProperty property, object value)
        {
            item.Properties.GetAttachedProperty(property).SetValue(value);
        }

        /// <summary>
        /// Writes the size, position and shape settings of the view to the item's properties.
        /// </summary>
        /// <param name="item">The item.</param>
        internal static void ApplyShapeProperties(this DesignItem item)
        {
            // A view that is not a FrameworkElement is left untouched.
            var element = item.View as FrameworkElement;
            if (element == null)
            {
                return;
            }

            // The view's live size, position and shape values are copied into the item's stored
            // properties. Unset Width, Height, Left or Top are copied as NaN.
            var left = Canvas.GetLeft(element);
            var top = Canvas.GetTop(element);
            item.SetPropertyValue(FrameworkElement.WidthProperty, element.Width);
            item.SetPropertyValue(FrameworkElement.HeightProperty, element.Height);
            item.SetAttachedPropertyValue(Canvas.TopProperty, top);
            item.SetAttachedPropertyValue(Canvas.LeftProperty, left);

            // Point-based shapes store their geometry in PointCollectionString. The return below
            // skips the ellipse branch for them.
            if (element is PointsGraphicsBase)
            {
                var pa = element as PointsGraphicsBase;
                item.SetPropertyValue(PointsGraphicsBase.PointCollectionStringProperty, pa.PointCollectionString);
                // The Line check sits inside the points branch, so only lines also store LineType.
                if (pa is Line)
                {
                    var la = pa as Line;
                    item.SetPropertyValue(Line.LineTypeProperty, la.LineType);
                }

                return;
            }

            // Ellipse-based shapes store their start and end angles. A SectorRing adds its Scale.
            if (element is EllipseGraphicsBase)
            {
                var from = element as EllipseGraphicsBase;
                item.SetPropertyValue(EllipseGraphicsBase.StartAngleProperty, from.StartAngle);
                item.SetPropertyValue(EllipseGraphicsBase.EndAngleProperty, from.EndAngle);
                if (from is SectorRing)
                {
                    var sa = from as SectorRing;
                    item.SetPropertyValue(SectorRing.ScaleProperty, sa.Scale);
                }
            }
        }

        /// <summary>
        /// Gets a vector representing the offset amount.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="oldBounds">The old bounds.</param>
        /// <param name="newBounds">The new bounds.</param>
        /// <returns>Vector representing the offset amount.</returns>
        internal static Vector GetAlignmentOffset(this DesignItem item, Rect oldBounds, Rect newBounds)
        {
            double xDiff;
            double yDiff;

            // A view that is not a GraphicsBase gets a zero offset.
            GraphicsBase graphicsBase = item.View as GraphicsBase;
            if (graphicsBase == null)
            {
                return default(Vector);
            }

            // The angle is converted from degrees to radians, e.g. 90 becomes π/2.
            var angle = ShapeRotate.GetAngle(graphicsBase) * Math.PI / 180;
            var cosValue = Math.Cos(angle);
            var sinValue = Math.Sin(angle);

            // The diff tracks the rotation anchor between the old and new bounds. Edge anchors use
            // that edge; middle anchors use half the sum of the opposite edges. Example: old left
            // 0 and right 100, new left 0 and right 120, gives an x diff of (100 - 120) / 2 = -10.
            switch (ShapeRotate.GetRotatePosition(graphicsBase))
            {
                case RotatePositionType.RightBottom:
                    xDiff = oldBounds.Right - newBounds.Right;
                    yDiff = oldBounds.Bottom - newBounds.Bottom;
                    break;
                case RotatePositionType.RightCenter:
                    xDiff = oldBounds.Right - newBounds.Right;
                    yDiff = ((oldBounds.Top + oldBounds.Bottom) - newBounds.Top - newBounds.Bottom) / 2;
                    break;
                case RotatePositionType.RightTop:
                    xDiff = oldBounds.Right - newBounds.Right;
                    yDiff = oldBounds.Top - newBounds.Top;
                    break;
                case RotatePositionType.CenterBottom:
                    xDiff = ((oldBounds.Left + oldBounds.Right) - newBounds.Left - newBounds.Right) / 2;
                    yDiff = oldBounds.Bottom - newBounds.Bottom;
                    break;
                case RotatePositionType.CenterTop:
                    xDiff = ((oldBounds.Left + oldBounds.Right) - newBounds.Left - newBounds.Right) / 2;
                    yDiff = oldBounds.Top - newBounds.Top;
                    break;
                case RotatePositionType.LeftBottom:
                    xDiff = oldBounds.Left - newBounds.Left;
                    yDiff = oldBounds.Bottom - newBounds.Bottom;
                    break;
                case RotatePositionType.LeftCenter:
                    xDiff = oldBounds.Left - newBounds.Left;
                    yDiff = ((oldBounds.Top + oldBounds.Bottom) - newBounds.Top - newBounds.Bottom) / 2;
                    break;
                case RotatePositionType.LeftTop:
                    xDiff = oldBounds.Left - newBounds.Left;
                    yDiff = oldBounds.Top - newBounds.Top;
                    break;
                // Center and any value not listed both use the midpoint in both axes.
                default:
                    xDiff = ((oldBounds.Left + oldBounds.Right) - newBounds.Left - newBounds.Right) / 2;
                    yDiff = ((oldBounds.Top + oldBounds.Bottom) - newBounds.Top - newBounds.Bottom) / 2;
                    break;
            }

            // The result is the diff minus the diff rotated by the angle, so at angle 0 it is
            // always zero. Example: at 90° a diff of (10, 0) gives (10, -10).
            var offsetX = (xDiff * (1 - cosValue)) + (yDiff * sinValue);
            var offsetY = (yDiff * (1 - cosValue)) - (xDiff * sinValue);
            return new Vector(offsetX, offsetY);
        }

        /// <summary>
        /// Responses the axis.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="offset">The offset.</param>
        /// <returns>Response the axis 's Vector.</returns>
        internal static Vector RotateAndScaleVector(this DesignItem item, Vector offset)
        {
            double maxRenderZoom;
            double angle;
            double cosValue;
            double sinValue;
            // The offset is divided by the current zoom first to turn screen units into canvas
            // units, e.g. at zoom 2, (10, 0) becomes (5, 0). A zoom of 0 would give infinities.
            maxRenderZoom = ZoomSettingInfo.Instance.CurrentZoom;
            offset.X /= maxRenderZoom;
            offset.Y /= maxRenderZoom;

            angle = ShapeRotate.GetAngle(item.View) * Math.PI / 180;
            cosValue = Math.Cos(angle);
            sinValue = Math.Sin(angle);
            // This rotates by the negative angle, into the item's unrotated axes. Example: at 90°,
            // (5, 0) becomes (0, -5).
            return new Vector((offset.X * cosValue) + (offset.Y * sinValue), (-offset.X * sinValue) + (offset.Y * cosValue));
        }

        /// <summary>
        /// Gets the rotation angle.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The rotation angle.</returns>
        internal static double GetRotationAngle(this DesignItem item)
        {
            return ShapeRotate.GetAngle(item.View);
        }

        /// <summary>
        /// Gets the relative rotate origin point.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Rotate origin point.</returns>
        internal static Point GetRotateOriginPoint(this DesignItem item)
        {
            // The result is relative to the item size, from 0 to 1. Example: RightCenter is (1,
            // 0.5), which on a 200x100 item is (200, 50).
            switch (ShapeRotate.GetRotatePosition(item.View))
            {
                case RotatePositionType.LeftTop:
                    return new Point(0d, 0d);
                case RotatePositionType.LeftCenter:
                    return new Point(0d, 0.5d);
                case RotatePositionType.LeftBottom:
                    return new Point(0d, 1d);
                case RotatePositionType.CenterTop:
                    return new Point(0.5d, 0d);
                case RotatePositionType.Center:
                    return new Point(0.5d, 0.5d);
                case RotatePositionType.CenterBottom:
                    return new Point(0.5d, 1d);
                case RotatePositionType.RightTop:
                    return new Point(1d, 0d);
                case RotatePositionType.RightCenter:
                    return new Point(1d, 0.5d);
                case RotatePositionType.RightBottom:
                    return new Point(1d, 1d);
            }

            // Any other value throws here, unlike GetAlignmentOffset, which falls back to the
            // center.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates the rotation parameters.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>GraphicParam.</returns>
        internal static GraphicParam CreateGraphicParam(this DesignItem item)
        {
            var graphicsParam = new GraphicParam();
            graphicsParam.RotationAngle = item.GetRotationAngle();
            // The NotSupportedException from GetRotateOriginPoint propagates out of this method.
            graphicsParam.RotationPoint = item.GetRotateOriginPoint();
            return graphicsParam;
        }

        /// <summary>
        /// Gets the rotate transform matrix.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Matrix.</returns>
        internal static Matrix GetTransformMatrix(this DesignItem item)
        {
            GraphicsBase graphicsBase;
            double width;
            double height;
            graphicsBase = item.View as GraphicsBase;
            if (graphicsBase == null)
            {
                // A view that is not a GraphicsBase gets the identity matrix.
                return Matrix.Identity;
            }

            // This uses the Width and Height properties with no fallback to the rendered size, so
            // an unset size passes NaN on.
            width = graphicsBase.Width;
            height = graphicsBase.Height;
            return item.GetRotateMatrix(width, height);
        }

        /// <summary>
        /// Gets the rotate transform matrix.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>Matrix.</returns>
        internal static Matrix GetRotateMatrix(this DesignItem item, double width, double height)
        {
            return RotationHelper.GetRenderMatrix(item, width, height);
        }

        /// <summary>
        /// Anchors the point.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="elementActualSize">Size of the element actual.</param>
        /// <param name="anchorPoint">The anchor point.</param>
        /// <param name="point">The point.</param>
        /// <returns>Rect.</returns>
        internal static Rect CalculateBounds(this DesignItem item, Size elementActualSize, Point anchorPoint, Point point)
        {
            Matrix matrix = item.GetRotateMatrix(elementActualSize.Width, elementActualSize.Height);
            // The relative anchor is scaled to the size, then transformed. Example: a 100x50 size
            // with anchor (0.5, 0.5) and an identity matrix gives (50, 25).
            Point transformedAnchor = matrix.Transform(new Point(anchorPoint.X * elementActualSize.Width, anchorPoint.Y * elementActualSize.Height));
            // The rect is shifted so that the transformed anchor lands on the given point.
            // Example: point (300, 200) minus (50, 25) gives left 250 and top 175.
            var newLeft = point.X - transformedAnchor.X;
            var newTop = point.Y - transformedAnchor.Y;
            // The size is passed through unchanged; only the position is computed.
            return new Rect(newLeft, newTop, elementActualSize.Width, elementActualSize.Height);
        }
    }
}
