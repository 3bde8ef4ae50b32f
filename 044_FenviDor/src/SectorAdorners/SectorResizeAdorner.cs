/*
 * Lets a user drag two handles on a sector shape to change its start and end angles. PointAt turns
 * a handle index into its angle and places the handle on the ellipse inscribed in GetBounds
 * through ComputeArcPoint. OnStart records the handle, its position, its angle and the bounds,
 * then opens a resize PlacementOperation. OnMove turns each drag offset into an angle about the
 * bounds centre and writes it back through SetAngleByIndex. OnCommit or OnAbort closes the
 * operation, and OnAbort also restores the recorded angle; subclasses supply the bounds and angle
 * storage.
 */
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using System;
using System.Windows;

namespace SectorAdorners
{
    abstract class SectorResizeAdorner : PlacementTransactions.PlacementTransaction
    {
        #region Member Variable

        /// <summary>
        /// Handle being dragged (0 for StartAngle, 1 for EndAngle), set in OnStart and reused by
        /// OnMove and OnAbort.
        /// </summary>
        private int dragIndex;
        /// <summary>
        /// Non-null only between OnStart and the first OnCommit or OnAbort, so a later commit or
        /// abort skips it.
        /// </summary>
        private PlacementOperation operation;
        /// <summary>
        /// Snapshot taken in OnStart, so every OnMove measures from the same fixed origin instead
        /// of adding up deltas.
        /// </summary>
        private Point startPoint;
        private double originalAngle;
        private Rect bounds;
        private readonly DesignItem designItem;

        #endregion Member Variable

        #region =====[Abstract Members]=====

        /// <summary>
        /// 图形的区域
        /// </summary>
        /// <returns></returns>
        protected abstract Rect GetBounds();

        /// <summary>
        /// 起始角度
        /// </summary>
        protected abstract double StartAngle { get; set; }

        /// <summary>
        /// 结束角度
        /// </summary>
        protected abstract double EndAngle { get; set; }

        #endregion =====[Abstract Members]=====

        #region =====[Methods]=====

        /// <summary>
        /// 设置手柄个数为2
        /// </summary>
        /// <returns></returns>
        public sealed override int CurrentIndex()
        {
            // The value 2 matches the two indices, 0 and 1, that SetAngleByIndex and
            // EndAngleByIndex accept.
            return 2;
        }

        /// <summary>
        /// 获取设计项
        /// </summary>
        /// <returns></returns>
        public DesignItem GetDesignItem()
        {
            return designItem;
        }

        /// <summary>
        /// 指定手柄的位置
        /// </summary>
        /// <param name="handleIndex"></param>
        /// <returns></returns>
        public sealed override Point PointAt(int handleIndex)
        {
            double angle = EndAngleByIndex(handleIndex);
            Rect rect = GetBounds();
            double halfHeight = rect.Height / 2;
            double halfWidth = rect.Width / 2;
            var point = ComputeArcPoint(halfWidth, halfHeight, angle);

            // ComputeArcPoint measures from the ellipse centre, and this shift moves the point to
            // coordinates measured from the bounds' top-left corner; for bounds of 100x50 at angle
            // 0, (50,0) becomes (100,25).
            point.Offset(halfWidth, halfHeight);

            return point;
        }

        /// <summary>
        /// 开始拖动手柄
        /// </summary>
        /// <param name="handleIndex"></param>
        protected sealed override void OnStart(int handleIndex)
        {
            dragIndex = handleIndex;
            startPoint = PointAt(dragIndex);
            originalAngle = EndAngleByIndex(dragIndex);
            bounds = GetBounds();
            operation = PlacementOperation.Start(new DesignItem[] { GetDesignItem() }, PlacementType.Resize);
        }

        /// <summary>
        /// 拖动手柄，根据拖动位置计算角度
        /// </summary>
        /// <param name="delta"></param>
        protected sealed override void OnMove(Vector delta)
        {
            Vector offset = DesignItemExtension.rbhZg10Di(GetDesignItem(), delta);
            Point point = startPoint + offset;
            // Moves the origin to the bounds centre so the angle is measured about the ellipse
            // centre.
            point.Offset(-bounds.Left - bounds.Width / 2, -bounds.Top - bounds.Height / 2);

            // Atan only yields -90..90 degrees, so the quadrant is fixed below; for example
            // (-10,10) gives -45, and adding 180 gives 135, while (10,-10) gives -45, and adding
            // 360 gives 315, keeping the result within 0..360.
            double angle = Math.Atan(point.Y / point.X);
            angle = angle * 180.0 / Math.PI;

            if (point.X < 0)
            {
                angle += 180.0;
            }
            else if (angle < 0)
            {
                angle += 360.0;
            }

            // The angle is rounded through NumberConvertExtensions.Round before it is stored on
            // the shape.
            SetAngleByIndex(dragIndex, NumberConvertExtensions.Round(angle));
        }

        /// <summary>
        /// 提交拖动
        /// </summary>
        protected sealed override void OnCommit()
        {
            if (operation != null)
            {
                operation.Commit();
                operation = null;
            }
        }

        /// <summary>
        /// 取消拖动，恢复原角度
        /// </summary>
        protected sealed override void OnAbort()
        {
            if (operation != null)
            {
                operation.Abort();
                operation = null;
            }

            // Writes back the angle captured in OnStart, whether or not an operation was open.
            SetAngleByIndex(dragIndex, originalAngle);
        }

        /// <summary>
        /// 根据手柄索引设置对应的角度值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="angle"></param>
        private void SetAngleByIndex(int index, double angle)
        {
            switch (index)
            {
                case 0:
                    StartAngle = angle;
                    break;

                case 1:
                    EndAngle = angle;
                    break;

                default:
                    throw new IndexOutOfRangeException("index");
            }
        }

        /// <summary>
        /// 根据表示拖动的手柄索引，获取实际发生角度拖动的角度值
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private double EndAngleByIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return StartAngle;

                case 1:
                    return EndAngle;

                default:
                    throw new IndexOutOfRangeException("index");
            }
        }
        #region Static Method

        /// <summary>
        /// 根据X轴给定的半径、Y轴给定的半径及角度，来取椭圆上该点的坐标
        /// </summary>
        /// <param name="xAxisRadius"></param>
        /// <param name="angle"></param>
        /// <param name="yAxisRadius"></param>
        /// <returns></returns>
        internal static Point ComputeArcPoint(double xAxisRadius, double yAxisRadius, double angle)
        {
            // Only angles of 360 or more are reduced, so 450 becomes 90; negative angles pass
            // through unchanged.
            if (angle >= 360.0)
            {
                angle %= 360.0;
            }

            Point point = new Point();

            // The tangent is undefined at 90 and 270, so these cases return the top or bottom
            // point directly with X left at 0.
            if (DoubleUtil.AreClose(angle, 90.0))
            {
                point.Y = yAxisRadius;
                return point;
            }

            if (DoubleUtil.AreClose(angle, 270.0))
            {
                point.Y = -yAxisRadius;
                return point;
            }

            double tan = Math.Tan(angle * Math.PI / 180.0);
            double xSquare = xAxisRadius * xAxisRadius;
            double ySquare = yAxisRadius * yAxisRadius;

            // Substituting y = x·tan into x²/a² + y²/b² = 1 gives this X; with a=2, b=1 and 45
            // degrees, tan=1, so X = sqrt(4/5) ≈ 0.894.
            point.X = Math.Sqrt(xSquare * ySquare / (ySquare + tan * tan * xSquare));

            // Angles between 90 and 270 lie left of the centre, so X turns negative and Y = X·tan
            // takes the right sign; at 135 degrees tan is -1, so Y ends up positive.
            if (angle < 270.0 && angle > 90.0)
            {
                point.X = -point.X;
            }

            point.Y = point.X * tan;
            return point;
        }

        #endregion
        #endregion =====[Methods]=====
    }
}
