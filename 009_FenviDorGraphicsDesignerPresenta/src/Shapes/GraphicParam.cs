/*
 * Reads a graphic's rotation settings through ShapeRotate and packages them as one rotation point
 * plus one angle. The point is relative to the graphic's bounds, with (0,0) at the left-top corner
 * and (1,1) at the right-bottom, so the nine supported positions map to corners, edge midpoints
 * and the center.
 */
using System;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class GraphicParam
    {
        public Point RotationPoint { get; set; }
        public double RotationAngle { get; set; }

        /// <summary>
        /// Throws ArgumentNullException for a null graphic and NotSupportedException for any rotate
        /// position outside the nine handled cases, so callers always get both values filled.
        /// </summary>
        public static GraphicParam GetGraphicParam(GraphicsBase graphic)
        {
            if (graphic == null)
                throw new ArgumentNullException();

            var graphicParam = new GraphicParam();
            // Example: CenterBottom yields (0.5, 1), the horizontal middle of the bottom edge.
            switch (ShapeRotate.GetRotatePosition(graphic))
            {
                case RotatePositionType.Center:
                    graphicParam.RotationPoint = new Point(0.5, 0.5);
                    break;
                case RotatePositionType.CenterBottom:
                    graphicParam.RotationPoint = new Point(0.5, 1);
                    break;
                case RotatePositionType.CenterTop:
                    graphicParam.RotationPoint = new Point(0.5, 0);
                    break;
                case RotatePositionType.LeftBottom:
                    graphicParam.RotationPoint = new Point(0, 1);
                    break;
                case RotatePositionType.LeftCenter:
                    graphicParam.RotationPoint = new Point(0, 0.5);
                    break;
                case RotatePositionType.LeftTop:
                    graphicParam.RotationPoint = new Point(0, 0);
                    break;
                case RotatePositionType.RightBottom:
                    graphicParam.RotationPoint = new Point(1, 1);
                    break;
                case RotatePositionType.RightCenter:
                    graphicParam.RotationPoint = new Point(1, 0.5);
                    break;
                case RotatePositionType.RightTop:
                    graphicParam.RotationPoint = new Point(1, 0);
                    break;
                default:
                    throw new NotSupportedException();
            }
            // The angle is copied unchanged from ShapeRotate; no range check or normalisation is
            // applied here.
            graphicParam.RotationAngle = ShapeRotate.GetAngle(graphic);
            return graphicParam;
        }
    }
}
