/*
 * Resizes a rotated graphic from one drag handle while the anchor opposite that handle stays put
 * on screen. GetNewSize turns a screen drag vector into a new unrotated size, and GetRestrictSize
 * can lock that size to a height-to-width ratio. DragTo or GetNewBound then places the layout rect
 * so its rotated anchor lands where it was. The rotation pivot is a fraction of the size, so it
 * moves when the size changes, and the rect's position has to be solved for.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using PlacementGeometry;

namespace FenviDor.GraphicsDesigner.Algorithm
{
    public class GraphicAlgorithm
    {
        public Rect GraphicBound { get; private set; }

        public PlacementAlignment DragAlignment { get; private set; }

        public GraphicParam GraphicParam { get; private set; }

        public GraphicAlgorithm(Rect graphicBound, PlacementAlignment dragAlignment, GraphicParam graphicParam)
        {
            GraphicBound = graphicBound;

            DragAlignment = dragAlignment;

            GraphicParam = graphicParam;
        }

        public Rect DragTo(Size newSize)
        {
            // The anchor opposite the dragged handle stays fixed; it is given as fractions of
            // width and height.
            return GetNewBound(GraphicBound, PlacementAlignmentExtensions.GetOppositeAnchorPoint(DragAlignment), GraphicParam, newSize);
        }

        public static Rect GetNewBound(Rect originBound, Point relativeFixedPt, GraphicParam graphicParam, Size newSize)
        {
            var fixedPt = new Point(relativeFixedPt.X * originBound.Width, relativeFixedPt.Y * originBound.Height);

            var rtMatrix = GetRotateMatrix(originBound.Size, graphicParam);

            // Matrix.Translate appends, so the rotation about the pivot happens first and the
            // shift to the bound's top-left after, which gives screen coordinates.
            rtMatrix.Translate(originBound.Left, originBound.Top);

            return GetNewBound(rtMatrix.Transform(fixedPt), relativeFixedPt, graphicParam, newSize);
        }

        /// <summary>
        /// GraphicBound's fixedPt before & after Dragging are the same.<p />
        /// But the center point's postion relative to GraphicBound are different.<p />
        /// This method transform the NewSize to the corresponding bound.
        /// </summary>
        /// <param name="newSize"></param>
        /// <returns></returns>
        public static Rect GetNewBound(Point absFixedPt, Point relativeFixedPt, GraphicParam graphicParam, Size newSize)
        {
            // This is the same anchor in the new size's local coordinates, rotated about the pivot
            // recomputed for that size.
            var fixedPt = new Point(relativeFixedPt.X * newSize.Width, relativeFixedPt.Y * newSize.Height);

            var rtMatrix = GetRotateMatrix(newSize, graphicParam);

            var transFixedPt = rtMatrix.Transform(fixedPt);

            // Offsetting the rect by this difference puts its rotated anchor exactly on
            // absFixedPt. Example: with no rotation, relative anchor (1,1), absFixedPt (110,70)
            // and size 100x50, the rect starts at (10,20).
            var croodX = absFixedPt.X - transFixedPt.X;

            var croodY = absFixedPt.Y - transFixedPt.Y;

            return new Rect(croodX, croodY, newSize.Width, newSize.Height);
        }

        /// <summary>
        /// RotationPoint is calculated based on rtSize.<p />
        /// but when originalSize changed,RotationPoint are not supposed to changed.
        /// </summary>
        /// <param name="rtSize"></param>
        /// <returns></returns>
        public static Matrix GetRotateMatrix(Size rtSize, GraphicParam graphicParam)
        {
            var fixedPt = graphicParam.RotationPoint;

            var fixedPtValue = new Point(fixedPt.X * rtSize.Width, fixedPt.Y * rtSize.Height);

            return GetRotateMatrix(fixedPtValue, graphicParam.RotationAngle);
        }

        public static Matrix GetRotateMatrix(Point rotationPt, double rotationAngle)
        {
            var rtMatrix = new Matrix();

            // Each call appends, so moving the pivot to the origin, rotating in degrees and moving
            // back rotates about rotationPt.
            rtMatrix.Translate(-rotationPt.X, -rotationPt.Y);

            rtMatrix.Rotate(rotationAngle);

            rtMatrix.Translate(rotationPt.X, rotationPt.Y);

            return rtMatrix;
        }

        public static Size GetNewSize(Size originSize, Vector dragVector, GraphicParam graphicParam, PlacementAlignment dragAlignment)
        {
            var angle = graphicParam.RotationAngle * Math.PI / 180;

            var cost = Math.Cos(angle);

            var sint = Math.Sin(angle);

            double columnChange = 0;

            double rowChange = 0;

            // Rotates the drag vector by minus the angle into the shape's own axes. At 90 degrees
            // a drag of (0,10) gives disX 10 and disY 0, which a right handle adds to the width.
            double disX = dragVector.X * cost + dragVector.Y * sint;

            double disY = dragVector.Y * cost - dragVector.X * sint;

            // Left and Top handles grow when dragged in the negative direction; a Center component
            // has no case and keeps that dimension unchanged.
            switch (dragAlignment.Horizontal)
            {
                case HorizontalAlignment.Left: columnChange = -disX; break;
                case HorizontalAlignment.Right: columnChange = disX; break;
            }

            switch (dragAlignment.Vertical)
            {
                case VerticalAlignment.Top: rowChange = -disY; break;
                case VerticalAlignment.Bottom: rowChange = disY; break;
            }

            // Each side is clamped to at least 1, so a drag past the anchor cannot give a zero or
            // negative size.
            return new Size(Math.Max(1, originSize.Width + columnChange), Math.Max(1, originSize.Height + rowChange));
        }

        /// <summary>
        /// Fixed point relative to GraphicBound.
        /// </summary>
        /// <param name="dragAlignment"></param>
        /// <param name="graphicBound"></param>
        /// <returns></returns>
        public static Point GetAbsFixedPt(PlacementAlignment dragAlignment, Rect graphicBound, GraphicParam graphicParam)
        {
            // Gives the same screen point that the Rect overload of GetNewBound computes, ready to
            // pass to its Point overload.
            var fixedPt = PlacementAlignmentExtensions.GetOppositeAnchorPoint(dragAlignment);

            var rtMatrix = GetRotateMatrix(graphicBound.Size, graphicParam);

            rtMatrix.Translate(graphicBound.Left, graphicBound.Top);

            var pt = new Point(fixedPt.X * graphicBound.Width, fixedPt.Y * graphicBound.Height);

            return rtMatrix.Transform(pt);
        }

        /// <summary>
        /// Auto restrict the newSize in Restrict state.
        /// </summary>
        /// <param name="newSize">the uniform restricted new size.</param>
        /// <param name="dragAlignment"></param>
        /// <param name="restrictScale"></param>
        /// <returns></returns>
        public static Size GetRestrictSize(Size newSize, PlacementAlignment dragAlignment, double restrictScale)
        {
            if (PlacementAlignmentExtensions.IsCorner(dragAlignment))
            {
                // restrictScale is height over width, and the size grows to fit it: with scale
                // 0.5, a 100x80 size has ratio 0.8, so the width becomes 160.
                if (newSize.Height / newSize.Width > restrictScale)
                {
                    newSize.Width = newSize.Height / restrictScale;
                }
                else
                {
                    newSize.Height = newSize.Width * restrictScale;
                }
            }
            else if (dragAlignment.Horizontal == HorizontalAlignment.Center)
            {
                // A top or bottom handle sets the height, so the width follows it.
                newSize.Width = newSize.Height / restrictScale;
            }
            else if (dragAlignment.Vertical == VerticalAlignment.Center)
            {
                // A left or right handle sets the width, so the height follows it.
                newSize.Height = newSize.Width * restrictScale;
            }

            return newSize;
        }
    }
}
