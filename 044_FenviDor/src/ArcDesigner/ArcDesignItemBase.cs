/*
 * Lets a designer user drag handles on an arc element to change its start or end angle or its
 * inner-ring scale. GetHandlePosition places each handle on an ellipse centred in the bounds from
 * GetBounds. BeginResize saves the handle, drag mode, handle position, scale and bounds and opens
 * a resize PlacementOperation. ApplyDelta turns each drag offset into a point relative to the
 * saved centre and passes it to the angle or scale logic. CommitResize or AbortResize then closes
 * the operation, and abort also restores the saved values. Subclasses supply the bounds, angles
 * and scale.
 */
using System;
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign;
using System.Windows;
using ICSharpCode.WpfDesign.Designer.Xaml;
using System.Runtime.CompilerServices;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner;
using System.Windows.Controls;
using Torvoto.Presentation;
using App.Handles.Arc;

namespace ArcDesigner
{
    /// <summary>
    /// 饼动画元素中心的控制扩展
    /// </summary>
    internal abstract class ArcDesignItemBase : DesignerContracts.ObraFenerOperation
    {

        /// <summary>
        /// Wrapped in a single-item array when the placement operation starts, and passed to the
        /// vector transform on each drag step.
        /// </summary>
        private readonly object movingItem;
        /// <summary>
        /// Chosen once in BeginResize and read by ApplyDelta and AbortResize until the next drag.
        /// </summary>
        private ArcDragMode moveType;
        private int handle;
        private PlacementOperation operation;
        private Point startPosition;
        /// <summary>
        /// Holds the StartAngle or EndAngle value at drag start, and is only set in Angle mode.
        /// </summary>
        private double startRadian;
        private int startScale;
        /// <summary>
        /// Bounds at drag start; later steps measure from this centre and these half-axes, not the
        /// live bounds.
        /// </summary>
        private Rect startRect;

        /// <summary>
        /// 元素的实际渲染边界
        /// </summary>
        protected abstract System.Windows.Rect GetBounds();

        /// <summary>
        /// 起始角度
        /// </summary>
        protected abstract double StartAngle { get; set; }

        /// <summary>
        /// 终止角度
        /// </summary>
        protected abstract double EndAngle { get; set; }

        /// <summary>
        /// 缩放比
        /// </summary>
        protected abstract int Scale { get; set; }
        /// <summary>
        /// 饼动画元素的手柄个数为3个
        /// </summary>
        /// <returns></returns>
        public override int GetHandleCount()
        {
            // Convert maps indexes 0 to 3, so the Outer handle (index 3) gets no position here.
            return 3;
        }

        /// <summary>
        /// 获取手柄位置
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override Point GetHandlePosition(int index)
        {
            ArcHandle arcHandle = Convert(index);
            // Scale is a percentage, so a Scale of 60 gives a factor of 0.6.
            double scale = 0.01 * this.Scale;
            Rect bounds = GetBounds();
            double halfW = bounds.Width / 2d;
            double halfH = bounds.Height / 2d;
            double starA = StartAngle;
            double endA = EndAngle;
            double angle = 0;

            if (arcHandle == ArcHandle.Start)
            {
                // Start and End handles sit midway between the inner radius (scale) and the outer
                // radius (1); with scale 0.6 the factor is 0.8.
                halfW = halfW * (scale + 1) / 2;
                halfH = halfH * (scale + 1) / 2;
                angle = starA;
            }
            else if (arcHandle == ArcHandle.End)
            {
                halfW = halfW * (scale + 1) / 2;
                halfH = halfH * (scale + 1) / 2;
                angle = endA;
            }
            else if (arcHandle == ArcHandle.Inner)
            {
                halfW = halfW * scale;
                halfH = halfH * scale;
                angle = (starA + endA) / 2;
                if (starA > endA)
                {
                    // A start above the end means the arc wraps past 0. For start 300 and end 60,
                    // the plain average is 180, and subtracting 180 gives 0, the middle of the
                    // wrapped arc.
                    angle -= 180;
                }
            }
            else if (arcHandle == ArcHandle.Outer)
            {
                angle = (starA + endA) / 2;
                if (starA > endA)
                {
                    angle -= 180;
                }
            }

            Point point = ArcResizeHandleBase.CalculateArcPoint(halfW, halfH, angle);
            // CalculateArcPoint's result is relative to the centre, so it is moved to the centre
            // of the bounds.
            point.Offset(bounds.Left + bounds.Width / 2d, bounds.Top + bounds.Height / 2d);

            return point;
        }
        /// <summary>
        /// 开始拖拽手柄
        /// </summary>
        /// <param name="index">拖拽手柄引用下标</param>
        protected override void BeginResize(int index)
        {
            handle = index;// 备份手柄下标
            ArcHandle arcHandle = Convert(index);//根据入参值获取移动类型
            // End points drag the angle; Inner and Outer drag the scale.
            if (arcHandle == ArcHandle.Start || arcHandle == ArcHandle.End)
            {
                this.moveType = ArcDragMode.Angle;
                // GetAngle throws for Inner and Outer, so it is only reached for Start and End.
                this.startRadian = GetAngle(handle);
            }
            else
            {
                this.moveType = ArcDragMode.Rect;
            }
            this.startPosition = GetHandlePosition(handle);//起始位置
            this.startScale = Scale;
            this.startRect = GetBounds();
            this.operation = PlacementOperation.Start(new DesignItem[] { (DesignItem)this.movingItem }, PlacementType.Resize);
        }

        protected override void ApplyDelta(Vector distance)
        {
            // The drag offset is passed through the item's rotation and scale before it is added
            // to the handle's start position.
            Vector symbolPoint = DesignItemExtension.RotateAndScaleVector((DesignItem)this.movingItem, distance);

            Point newPoint = this.startPosition + symbolPoint;//新的坐标

            // Moves the origin to the centre of the start bounds, so both handlers receive
            // centre-relative coordinates.
            newPoint.Offset(-startRect.Left - startRect.Width / 2d, -startRect.Top - startRect.Height / 2d);

            switch (moveType)
            {
                case ArcDragMode.Angle:
                    this.OnAngleChange(newPoint);
                    break;
                case ArcDragMode.Rect:
                    this.OnRectChange(newPoint);
                    break;
                default:
                    break;
            }
        }

        protected override void CommitResize()
        {
            if (this.operation != null)
            {
                this.operation.Commit();
                this.operation = null;
            }
        }

        protected override void AbortResize()
        {
            if (this.operation != null)
            {
                this.operation.Abort();
                this.operation = null;
            }

            if (moveType == ArcDragMode.Angle)
            {
                // Scale is restored after every abort, but an angle only after an Angle drag,
                // because only that mode saved one.
                SetAngle(handle, startRadian);
            }

            this.Scale = startScale;
        }

        private void OnAngleChange(Point point)
        {
            // Atan alone gives -90 to 90. Adding 180 for negative X, or 360 for a negative result,
            // brings the angle into 0 to 360. For (-1,-1): 45+180=225. For (1,-1): -45+360=315.
            double angle = Math.Atan(point.Y / point.X) * 180 / Math.PI;
            if (point.X < 0)
            {
                angle += 180;
            }
            else if (angle < 0)
            {
                angle += 360;
            }

            SetAngle(handle, NumberConvertExtensions.Round(angle));
        }

        private void OnRectChange(Point point)
        {
            double halfW = startRect.Width / 2d;
            halfW *= halfW;
            double halfH = startRect.Height / 2d;
            halfH *= halfH;
            // Gives the elliptical distance as a percentage of the start ellipse. With bounds 200
            // by 100, a point at (50,0) gives sqrt(2500/10000)=0.5, so 50.
            int newScale = (int)(Math.Sqrt(point.X * point.X / halfW + point.Y * point.Y / halfH) * 100);

            ArcHandle arcHandle = Convert(handle);
            if (arcHandle == ArcHandle.Inner)
            {
                // The inner ring stays strictly inside the outer edge; a drag to 100 or more is
                // ignored.
                if (newScale <= 99)
                {
                    this.Scale = newScale;
                }
            }
            else if (arcHandle == ArcHandle.Outer)
            {
                if (newScale > startScale + 1)
                {
                    // Dragging the outer edge outward shrinks the relative inner scale, using
                    // integer division. With startScale 50 and newScale 125, the result is
                    // 5000/125=40.
                    this.Scale = startScale * 100 / newScale;
                }
            }
        }

        private double GetAngle(int index)
        {
            switch (Convert(index))
            {
                case ArcHandle.Start:
                    return StartAngle;
                case ArcHandle.End:
                    return EndAngle;
                default:
                    // Inner and Outer carry no angle, so an index for them throws here.
                    throw new IndexOutOfRangeException("index");
            }
        }

        private void SetAngle(int index, double angle)
        {
            switch (Convert(index))
            {
                case ArcHandle.Start:
                    StartAngle = angle;
                    break;
                case ArcHandle.End:
                    EndAngle = angle;
                    break;
                default:
                    throw new IndexOutOfRangeException("index");
            }
        }

        /// <summary>
        /// Maps indexes 0 to 3 to handles; any other index throws IndexOutOfRangeException.
        /// </summary>
        private static ArcHandle Convert(int index)
        {
            switch (index)
            {
                case 0:
                    return ArcHandle.Start;
                case 1:
                    return ArcHandle.End;
                case 2:
                    return ArcHandle.Inner;
                case 3:
                    return ArcHandle.Outer;
                default:
                    throw new IndexOutOfRangeException("index");
            }
        }

        private enum ArcHandle
        {
            Start = 0,
            End = 1,
            Inner = 2,
            Outer = 3,
        }

        private enum ArcDragMode
        {
            Angle = 0,
            Rect = 1,
        }

    }
}
