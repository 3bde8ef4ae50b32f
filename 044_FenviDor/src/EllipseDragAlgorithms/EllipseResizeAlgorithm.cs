/*
 * Recomputes an elliptical arc's ellipse bound when its graphic is resized to a new size. In every
 * branch it handles itself, it keeps the start and end angles unchanged. DragTo uses a closed-form
 * branch when the arc lies in one quadrant (numbered 0 to 3), and a half-size ellipse when the
 * quadrant numbers differ by four. When the arc spans two adjacent quadrants it solves a
 * polynomial, and any other case goes to the base implementation. The polynomial branches share
 * one field across calls, so each solve starts from the previous root. Each handled branch then
 * rebuilds the graphic bound for the new size.
 */
using System;
using System.Windows;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Algorithm;
using ICSharpCode.WpfDesign;
using PlacementGeometry;

namespace EllipseDragAlgorithms
{
    class EllipseResizeAlgorithm : EllipseGraphicAlgorithm
    {
        public EllipseResizeAlgorithm(Rect ellipseBound, Rect graphicBound, double startAngle, double endAngle, ICSharpCode.WpfDesign.PlacementAlignment dragAlignment, FenviDor.GraphicsDesigner.Presentation.Shapes.GraphicParam param)
            : base(ellipseBound, graphicBound, startAngle, endAngle, dragAlignment, param)
        {
        }

        // Root found by the last polynomial solve, reused as the next starting guess.
        private double lastRoot = double.NaN;

        // Methods
        public override void DragTo(Size newSize, out Rect newGBound, out Rect newTBound, out double newStartAngle, out double newEndAngle)
        {
            double width = newSize.Width;
            double height = newSize.Height;
            newStartAngle = StartAngle;
            newEndAngle = EndAngle;
            // The quadrant-0 branch and the polynomial branches work on sizes divided by k (100)
            // and multiply their results by k again.
            double k = 100;
            double scaledWidth = width / k;
            double scaledHeight = height / k;

            // This branch also accepts an end angle within DoubleUtil.AreClose of 90, whatever
            // EndQuadrant is. For example, with a 300 by 200 size, StartTanSquared 1,
            // EndTanSquared 0.25 and EndCotSquared 4, the terms are 9 and 16 and common is 108.
            // That gives radiusX = sqrt(108 / 5) * 100 ≈ 464.8 and radiusY = sqrt(108 / 7) * 100 ≈
            // 392.8.
            if (StartQuadrant == 0 && (EndQuadrant == 0 || DoubleUtil.AreClose(EndAngle, 90)))
            {
                double widthSquared = scaledWidth * scaledWidth;
                double startTerm = StartTanSquared * widthSquared;
                double heightSquared = scaledHeight * scaledHeight;
                double endTerm = EndCotSquared * heightSquared;
                double common = (StartTanSquared - EndTanSquared) * widthSquared * endTerm;
                // If a denominator is zero the radius becomes infinite, and a negative ratio makes
                // Math.Sqrt return NaN; either value goes straight into the Rect.
                double radiusX = Math.Sqrt(common / (startTerm - heightSquared)) * k;
                double radiusY = Math.Sqrt(common / (endTerm - widthSquared)) * k;
                // The ellipse is centred on the origin, while the quadrant 1, 2 and 3 branches
                // centre it on (width, 0), (width, height) and (0, height).
                newGBound = new Rect(-radiusX, -radiusY, radiusX * 2, radiusY * 2);
            }
            else if (StartQuadrant == 1 && (EndQuadrant == 1 || DoubleUtil.AreClose(EndAngle, 180)))
            {
                // This branch and the next two use unscaled sizes, so their radii are not
                // multiplied by k.
                double widthSquared = width * width;
                double endTerm = EndTanSquared * widthSquared;
                double heightSquared = height * height;
                double startTerm = StartCotSquared * heightSquared;
                // The quadrant-0 formula is used with the width and height roles swapped:
                // StartCotSquared pairs with the height and EndTanSquared with the width.
                double common = (StartTanSquared - EndTanSquared) * startTerm * widthSquared;
                double radiusX = Math.Sqrt(common / (heightSquared - endTerm));
                double radiusY = Math.Sqrt(common / (widthSquared - startTerm));
                newGBound = new Rect(-radiusX + width, -radiusY, radiusX * 2, radiusY * 2);
            }
            else if (StartQuadrant == 2 && (EndQuadrant == 2 || DoubleUtil.AreClose(EndAngle, 270)))
            {
                double widthSquared = width * width;
                double startTerm = StartTanSquared * widthSquared;
                double heightSquared = height * height;
                double endTerm = EndCotSquared * heightSquared;
                double common = (StartTanSquared - EndTanSquared) * widthSquared * endTerm;
                double radiusX = Math.Sqrt(common / (startTerm - heightSquared));
                double radiusY = Math.Sqrt(common / (endTerm - widthSquared));
                newGBound = new Rect(-radiusX + width, -radiusY + height, radiusX * 2, radiusY * 2);
            }
            else if (StartQuadrant == 3 && (EndQuadrant == 3 || DoubleUtil.AreClose(EndAngle, 360)))
            {
                double widthSquared = width * width;
                double endTerm = EndTanSquared * widthSquared;
                double heightSquared = height * height;
                double startTerm = StartCotSquared * heightSquared;
                double common = (StartTanSquared - EndTanSquared) * startTerm * widthSquared;
                double radiusX = Math.Sqrt(common / (heightSquared - endTerm));
                double radiusY = Math.Sqrt(common / (widthSquared - startTerm));
                newGBound = new Rect(-radiusX, -radiusY + height, radiusX * 2, radiusY * 2);
            }
            else if (EndQuadrant - StartQuadrant == 4)
            {
                // For a 200 by 100 size the radii are 100 and 50, and the bound is (0, 0, 200,
                // 100), exactly the new size.
                double radiusX = width / 2;
                double radiusY = height / 2;
                newGBound = new Rect(0, 0, radiusX * 2, radiusY * 2);
            }
            else if (StartQuadrant == 0 && EndQuadrant == 1)
            {
                double heightSquared = scaledHeight * scaledHeight;
                double widthSquared = scaledWidth * scaledWidth;
                // NPoly gets five coefficients built from the scaled size and the difference
                // StartTanSquared - EndTanSquared; its root is a scaled length that is turned back
                // into units with k.
                double[] polys = new double[5];
                polys[0] = StartTanSquared - EndTanSquared;
                polys[1] = -scaledWidth * 2 * polys[0];
                polys[2] = widthSquared * polys[0];
                polys[3] = scaledWidth * heightSquared * 2;
                polys[4] = -widthSquared * heightSquared;
                var poly = new NPoly(polys);
                // Only the first solve seeds from the size; a 400-wide drag starts at 400 / 100 /
                // 2 = 2. Later calls start from whatever lastRoot holds, even a root left by
                // another branch, because nothing in this class sets it back to NaN.
                if (double.IsNaN(lastRoot))
                    lastRoot = newSize.Width / k / 2;
                // The result overwrites lastRoot before it is multiplied by k, so the stored guess
                // stays in scaled units.
                lastRoot = poly.FindRoot(lastRoot, 1E-06);
                double root = lastRoot * k;
                double offset = root - width;
                double radiusY = height;
                // radiusY is fixed to the full height, and radiusX is solved from 1/radiusX² =
                // 1/root² - StartTanSquared/radiusY². A zero or negative right side gives an
                // infinite or NaN radius.
                double radiusX = 1 / Math.Sqrt(1 / root / root - StartTanSquared / radiusY / radiusY);
                // The left edge is moved by offset, the amount root exceeds the new width.
                newGBound = new Rect(-radiusX - offset, -radiusY, radiusX * 2, radiusY * 2);
            }
            else if (StartQuadrant == 1 && EndQuadrant == 2)
            {
                // This mirrors the 0-to-1 branch with width and height, tan and cot swapped: the
                // root is a scaled height, radiusX is fixed to the width and radiusY is solved.
                double heightSquared = scaledHeight * scaledHeight;
                double widthSquared = scaledWidth * scaledWidth;
                double[] polys = new double[5];
                polys[0] = StartCotSquared - EndCotSquared;
                polys[1] = -scaledHeight * 2 * polys[0];
                polys[2] = heightSquared * polys[0];
                polys[3] = scaledHeight * widthSquared * 2;
                polys[4] = -widthSquared * heightSquared;
                var poly = new NPoly(polys);
                if (double.IsNaN(lastRoot))
                    lastRoot = newSize.Height / k / 2;
                lastRoot = poly.FindRoot(lastRoot, 1E-06);
                double root = lastRoot * k;
                double offset = root - height;
                double radiusX = width;
                double radiusY = 1 / Math.Sqrt(1 / root / root - StartCotSquared / radiusX / radiusX);
                newGBound = new Rect(0, -radiusY - offset, radiusX * 2, radiusY * 2);
            }
            else if (StartQuadrant == 2 && EndQuadrant == 3)
            {
                double heightSquared = scaledHeight * scaledHeight;
                double widthSquared = scaledWidth * scaledWidth;
                double[] polys = new double[5];
                // The coefficients match the 0-to-1 branch except that indices 1 and 3 change
                // sign, and the first guess is negative.
                polys[0] = StartTanSquared - EndTanSquared;
                polys[1] = scaledWidth * 2 * polys[0];
                polys[2] = widthSquared * polys[0];
                polys[3] = -scaledWidth * heightSquared * 2;
                polys[4] = -widthSquared * heightSquared;
                var poly = new NPoly(polys);
                if (double.IsNaN(lastRoot))
                    lastRoot = -newSize.Width / k / 2;
                lastRoot = poly.FindRoot(lastRoot, 1E-06);
                double root = lastRoot * k;
                double radiusY = height;
                double radiusX = 1 / Math.Sqrt(1 / root / root - StartTanSquared / radiusY / radiusY);
                // Here the root is used directly as the shift, without subtracting the width.
                newGBound = new Rect(-radiusX - root, 0, radiusX * 2, radiusY * 2);
            }
            else if (StartQuadrant == 3 && EndQuadrant == 4)
            {
                double heightSquared = scaledHeight * scaledHeight;
                double widthSquared = scaledWidth * scaledWidth;
                double[] polys = new double[5];
                // This is the counterpart of the 1-to-2 branch, with the same sign changes on
                // indices 1 and 3 and a negative starting guess.
                polys[0] = StartCotSquared - EndCotSquared;
                polys[1] = scaledHeight * 2 * polys[0];
                polys[2] = heightSquared * polys[0];
                polys[3] = -scaledHeight * widthSquared * 2;
                polys[4] = -widthSquared * heightSquared;
                var poly = new NPoly(polys);
                if (double.IsNaN(lastRoot))
                    lastRoot = -newSize.Height / k / 2;
                lastRoot = poly.FindRoot(lastRoot, 1E-06);
                double root = lastRoot * k;
                double radiusX = width;
                double radiusY = 1 / Math.Sqrt(1 / root / root - StartCotSquared / radiusX / radiusX);
                newGBound = new Rect(-radiusX, -radiusY - root, radiusX * 2, radiusY * 2);
            }
            else
            {
                // The base call fills every out parameter, newTBound included, so the method
                // returns before the shared bound step below.
                base.DragTo(newSize, out newGBound, out newTBound, out newStartAngle, out newEndAngle);
                return;
            }

            // The graphic bound for newSize is anchored on the point PlacementAlignmentExtensions
            // gives as opposite to DragAlignment.
            newTBound = GraphicAlgorithm.GetNewBound(GraphicBound, PlacementAlignmentExtensions.GetOppositeAnchorPoint(DragAlignment), GraphicParam, newSize);
        }
    }

}
