/*
 * Recomputes the ellipse bounds of an arc graphic when it is dragged to a new total size. In the
 * cases it handles itself, the start and end angles stay unchanged. DragTo uses a closed form when
 * both angles fall in one quadrant, and the whole box when EndQuadrant exceeds StartQuadrant by
 * four. When the arc crosses one quadrant boundary, it takes a root of a five-coefficient NPoly.
 * Other arcs go to the base EllipseGraphicAlgorithm. The polynomial branches keep their last root
 * in a field, so each drag resumes from the previous solution; every handled case then derives the
 * draw bound from the drag alignment's opposite point.
 */
namespace EllipseDragResizing
{
    using System;
    using System.Windows;

    using AlignmentLayout;

    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner.Algorithm;

    /// <summary>
    /// Adds nothing to the base class except an override of DragTo and the cached root that the
    /// polynomial cases reuse between drags.
    /// </summary>
    internal class EllipseDragResizeAlgorithm : EllipseGraphicAlgorithm
    {
        /// <summary>
        /// Hands every argument to the base constructor unchanged; rootEstimate starts as NaN, so
        /// the first polynomial solve seeds its own guess.
        /// </summary>
        public EllipseDragResizeAlgorithm(Rect ellipseBound, Rect graphicBound, double startAngle, double endAngle, ICSharpCode.WpfDesign.PlacementAlignment dragAlignment, FenviDor.GraphicsDesigner.Presentation.Shapes.GraphicParam param)
            : base(ellipseBound, graphicBound, startAngle, endAngle, dragAlignment, param)
        {
        }

        /// <summary>
        /// Holds the last root found by FindRoot, in units of 1/100 of a pixel dimension. One field
        /// serves every polynomial branch. If FindRoot ever returns NaN, the next call reseeds it
        /// from the current size.
        /// </summary>
        private double rootEstimate = double.NaN;

        /// <summary>
        /// Fills all four outputs from the requested totalSize. Each case assigns newBound and
        /// falls through to the shared draw-bound line, except the fallback, which lets the base
        /// fill everything and returns early.
        /// </summary>
        public override void DragTo(Size totalSize, out Rect newBound, out Rect newDrawBound, out double newStartAngle, out double newEndAngle)
        {
            var width = totalSize.Width;
            var height = totalSize.Height;
            // Handled cases only resize the ellipse, so the angles are echoed back; only the base
            // fallback may report different ones.
            newStartAngle = StartAngle;
            newEndAngle = EndAngle;

            // Single-quadrant arc in quadrant 0, including an end angle that sits on the 90°
            // boundary; the radii follow directly from the two tangents without iteration.
            if (StartQuadrant == 0 && (EndQuadrant == 0 || DoubleUtil.AreClose(EndAngle, 90d)))
            {
                // Both intercepts share the denominator EndTangent - StartTangent, so equal
                // tangents make it zero and the intercepts infinite.
                var firstIntercept = (height + EndTangent * width) / (EndTangent - StartTangent);
                var secondIntercept = (height + StartTangent * width) / (EndTangent - StartTangent);
                // Inverse squares of the intercepts feed both radius formulas below.
                var firstInverse = 1d / firstIntercept / firstIntercept;
                var secondInverse = 1d / secondIntercept / secondIntercept;
                // If the numerator and denominator have opposite signs, Math.Sqrt returns NaN and
                // the bound carries NaN.
                var radiusX = Math.Sqrt((StartTangentSquared - EndTangentSquared) / (StartTangentSquared * secondInverse - EndTangentSquared * firstInverse));
                var radiusY = Math.Sqrt((StartTangentSquared - EndTangentSquared) / (firstInverse - secondInverse));
                // Shifts the ellipse so that the intercepts, not the ellipse centre, line up with
                // the origin of the drawn box.
                newBound = new Rect(-radiusX - secondIntercept, -radiusY - StartTangent * firstIntercept, radiusX * 2d, radiusY * 2d);
            }
            else if (StartQuadrant == 1 && (EndQuadrant == 1 || DoubleUtil.AreClose(EndAngle, 180d)))
            {
                var firstIntercept = (EndTangent * width - height) / (EndTangent - StartTangent);
                var secondIntercept = (StartTangent * width - height) / (EndTangent - StartTangent);
                var firstInverse = 1d / firstIntercept / firstIntercept;
                var secondInverse = 1d / secondIntercept / secondIntercept;
                var radiusX = Math.Sqrt((StartTangentSquared - EndTangentSquared) / (StartTangentSquared * secondInverse - EndTangentSquared * firstInverse));
                var radiusY = Math.Sqrt((StartTangentSquared - EndTangentSquared) / (firstInverse - secondInverse));
                // Unlike quadrant 0, the vertical offset uses EndTangent with secondIntercept.
                newBound = new Rect(-radiusX - secondIntercept, -radiusY - EndTangent * secondIntercept, radiusX * 2d, radiusY * 2d);
            }
            else if (StartQuadrant == 2 && (EndQuadrant == 2 || DoubleUtil.AreClose(EndAngle, 270d)))
            {
                // In quadrant 2 the denominator becomes StartTangent - EndTangent, which keeps the
                // intercepts' signs consistent with this quadrant.
                var firstIntercept = (EndTangent * width + height) / (StartTangent - EndTangent);
                var secondIntercept = (StartTangent * width + height) / (StartTangent - EndTangent);
                var firstInverse = 1d / firstIntercept / firstIntercept;
                var secondInverse = 1d / secondIntercept / secondIntercept;
                var radiusX = Math.Sqrt((StartTangentSquared - EndTangentSquared) / (StartTangentSquared * secondInverse - EndTangentSquared * firstInverse));
                var radiusY = Math.Sqrt((StartTangentSquared - EndTangentSquared) / (firstInverse - secondInverse));
                // The horizontal offset here uses firstIntercept rather than secondIntercept.
                newBound = new Rect(-radiusX - firstIntercept, -radiusY - EndTangent * secondIntercept, radiusX * 2d, radiusY * 2d);
            }
            else if (StartQuadrant == 3 && (EndQuadrant == 3 || DoubleUtil.AreClose(EndAngle, 360d)))
            {
                // Quadrant 3 mirrors quadrant 2 with the height term's sign reversed.
                var firstIntercept = (EndTangent * width - height) / (StartTangent - EndTangent);
                var secondIntercept = (StartTangent * width - height) / (StartTangent - EndTangent);
                var firstInverse = 1d / firstIntercept / firstIntercept;
                var secondInverse = 1d / secondIntercept / secondIntercept;
                var radiusX = Math.Sqrt((StartTangentSquared - EndTangentSquared) / (StartTangentSquared * secondInverse - EndTangentSquared * firstInverse));
                var radiusY = Math.Sqrt((StartTangentSquared - EndTangentSquared) / (firstInverse - secondInverse));
                newBound = new Rect(-radiusX - firstIntercept, -radiusY - StartTangent * firstIntercept, radiusX * 2d, radiusY * 2d);
            }
            else if (EndQuadrant - StartQuadrant == 4)
            {
                var radiusX = width / 2d;
                var radiusY = height / 2d;
                newBound = new Rect(0d, 0d, radiusX * 2d, radiusY * 2d);
            }
            else if (StartQuadrant == 0 && EndQuadrant == 1)
            {
                // Dividing by 100 keeps the polynomial's coefficients, which reach fourth powers
                // of the size, near unit scale; the root is multiplied back by 100 below.
                var scaledWidth = width / 100d;
                var scaledHeight = height / 100d;
                var scaledWidthSquared = scaledWidth * scaledWidth;
                var scaledHeightSquared = scaledHeight * scaledHeight;
                // MidQuadrant selects which tangent is anchored to the box edge, giving different
                // coefficients and a different initial guess sign.
                if (MidQuadrant == 0)
                {
                    var polynomial = new NPoly(new double[] { StartTangentSquared - EndTangentSquared, scaledWidth * 2d * EndTangentSquared, scaledWidth * (StartTangent * scaledHeight * 4d - EndTangentSquared * scaledWidth), (scaledWidth * scaledHeightSquared - StartTangent * scaledWidthSquared * scaledHeight) * 2d, -scaledWidthSquared * scaledHeightSquared });
                    // Seeds the search only once per instance; e.g. width 300 gives 300/100/2 =
                    // 1.5, a centre guess at 150 pixels.
                    if (double.IsNaN(rootEstimate))
                    {
                        rootEstimate = totalSize.Width / 100d / 2d;
                    }

                    // The previous result is passed as the start point, so small drag steps begin
                    // near the new solution.
                    rootEstimate = polynomial.FindRoot(rootEstimate, 1e-06);
                    var centerX = rootEstimate * 100d;
                    // offsetX is the centre's distance past the right edge of the box; it
                    // positions the ellipse in the Rect below.
                    var offsetX = centerX - width;
                    var radiusY = height + StartTangent * centerX;
                    // If 1/centerX² is smaller than the tangent term, the square root is of a
                    // negative number and radiusX becomes NaN.
                    var radiusX = 1d / Math.Sqrt(1d / centerX / centerX - StartTangent * StartTangent / radiusY / radiusY);
                    newBound = new Rect(-radiusX - offsetX, -radiusY - StartTangent * centerX, radiusX * 2d, radiusY * 2d);
                }
                else
                {
                    var polynomial = new NPoly(new double[] { StartTangentSquared - EndTangentSquared, scaledWidth * 2d * StartTangentSquared, scaledWidth * (EndTangent * scaledHeight * 4d + StartTangentSquared * scaledWidth), (scaledWidth * scaledHeightSquared + EndTangent * scaledWidthSquared * scaledHeight) * 2d, scaledWidthSquared * scaledHeightSquared });
                    if (double.IsNaN(rootEstimate))
                    {
                        // Negative seed, since in this sub-case the centre coordinate is expected
                        // on the opposite side.
                        rootEstimate = -totalSize.Width / 100d / 2d;
                    }

                    rootEstimate = polynomial.FindRoot(rootEstimate, 1e-06);
                    var centerX = rootEstimate * 100d;
                    var offsetX = centerX + width;
                    var radiusY = height + EndTangent * centerX;
                    // Uses offsetX, the centre measured from the far edge, instead of centerX in
                    // the first term.
                    var radiusX = 1d / Math.Sqrt(1d / offsetX / offsetX - StartTangent * StartTangent / radiusY / radiusY);
                    newBound = new Rect(-radiusX - centerX, -radiusY - EndTangent * centerX, radiusX * 2d, radiusY * 2d);
                }
            }
            else if (StartQuadrant == 1 && EndQuadrant == 2)
            {
                // Same scaling as the 0→1 case, but this span solves for the vertical centre using
                // cotangents.
                var scaledWidth = width / 100d;
                var scaledHeight = height / 100d;
                var scaledWidthSquared = scaledWidth * scaledWidth;
                var scaledHeightSquared = scaledHeight * scaledHeight;
                if (MidQuadrant == 1)
                {
                    var polynomial = new NPoly(new double[] { EndCotangentSquared - StartCotangentSquared, -scaledHeight * 2d * EndCotangentSquared, scaledHeight * (StartCotangent * scaledWidth * 4d + EndCotangentSquared * scaledHeight), -(StartCotangent * scaledWidth * scaledHeightSquared + scaledWidthSquared * scaledHeight) * 2d, scaledWidthSquared * scaledHeightSquared });
                    if (double.IsNaN(rootEstimate))
                    {
                        // Seeds from the height instead of the width, because the unknown here is
                        // centerY.
                        rootEstimate = totalSize.Height / 100d / 2d;
                    }

                    rootEstimate = polynomial.FindRoot(rootEstimate, 1e-06);
                    var centerY = rootEstimate * 100d;
                    var offsetY = centerY - height;
                    // radiusX can come out negative when StartCotangent·centerY exceeds the width.
                    var radiusX = width - StartCotangent * centerY;
                    var radiusY = 1d / Math.Sqrt(1d / centerY / centerY - StartCotangent * StartCotangent / radiusX / radiusX);
                    // WPF's Rect constructor throws ArgumentException for a negative width or
                    // height, so negative radii are clamped to zero before building the bound.
                    if (radiusX < 0d)
                    {
                        radiusX = 0d;
                    }

                    if (radiusY < 0d)
                    {
                        radiusY = 0d;
                    }

                    // The left edge is pinned at x = 0; only the vertical position depends on the
                    // solved centre.
                    newBound = new Rect(0d, -radiusY - offsetY, radiusX * 2d, radiusY * 2d);
                }
                else
                {
                    var polynomial = new NPoly(new double[] { EndCotangentSquared - StartCotangentSquared, -scaledHeight * 2d * StartCotangentSquared, scaledHeight * (EndCotangent * scaledWidth * 4d - StartCotangentSquared * scaledHeight), -(scaledWidthSquared * scaledHeight - EndCotangent * scaledWidth * scaledHeightSquared) * 2d, -scaledWidthSquared * scaledHeightSquared });
                    if (double.IsNaN(rootEstimate))
                    {
                        // Negative seed for the other MidQuadrant.
                        rootEstimate = -totalSize.Height / 100d / 2d;
                    }

                    rootEstimate = polynomial.FindRoot(rootEstimate, 1e-06);
                    var centerY = rootEstimate * 100d;
                    var radiusX = width - EndCotangent * centerY;
                    var radiusY = 1d / Math.Sqrt(1d / centerY / centerY - EndCotangent * EndCotangent / radiusX / radiusX);
                    // Here the top offset uses centerY directly rather than an offset from the
                    // height.
                    newBound = new Rect(0d, -radiusY - centerY, radiusX * 2d, radiusY * 2d);
                }
            }
            else if (StartQuadrant == 2 && EndQuadrant == 3)
            {
                // The 2→3 span solves for the horizontal centre again, with tangents.
                var scaledWidth = width / 100d;
                var scaledHeight = height / 100d;
                var scaledWidthSquared = scaledWidth * scaledWidth;
                var scaledHeightSquared = scaledHeight * scaledHeight;
                if (MidQuadrant == 2)
                {
                    var polynomial = new NPoly(new double[] { StartTangentSquared - EndTangentSquared, -EndTangentSquared * scaledWidth * 2d, StartTangent * scaledWidth * scaledHeight * 4d - EndTangentSquared * scaledWidthSquared, -(scaledWidth * scaledHeightSquared - StartTangent * scaledHeight * scaledWidthSquared) * 2d, -scaledWidthSquared * scaledHeightSquared });
                    if (double.IsNaN(rootEstimate))
                    {
                        rootEstimate = -totalSize.Width / 2d / 100d;
                    }

                    rootEstimate = polynomial.FindRoot(rootEstimate, 1e-06);
                    var centerX = rootEstimate * 100d;
                    var radiusY = height - StartTangent * centerX;
                    var radiusX = 1d / Math.Sqrt(1d / centerX / centerX - StartTangentSquared / radiusY / radiusY);
                    // The top edge is pinned at y = 0; only the horizontal position follows the
                    // root.
                    newBound = new Rect(-radiusX - centerX, 0d, radiusX * 2d, radiusY * 2d);
                }
                else
                {
                    var polynomial = new NPoly(new double[] { StartTangentSquared - EndTangentSquared, -StartTangentSquared * scaledWidth * 2d, EndTangent * scaledWidth * scaledHeight * 4d + StartTangentSquared * scaledWidthSquared, -(scaledWidth * scaledHeightSquared + EndTangent * scaledHeight * scaledWidthSquared) * 2d, scaledWidthSquared * scaledHeightSquared });
                    if (double.IsNaN(rootEstimate))
                    {
                        rootEstimate = totalSize.Width / 2d / 100d;
                    }

                    rootEstimate = polynomial.FindRoot(rootEstimate, 1e-06);
                    var centerX = rootEstimate * 100d;
                    var radiusY = height - EndTangent * centerX;
                    var radiusX = 1d / Math.Sqrt(1d / centerX / centerX - EndTangentSquared / radiusY / radiusY);
                    // Adding width places the ellipse relative to the right side of the box.
                    newBound = new Rect(-radiusX - centerX + width, 0d, radiusX * 2d, radiusY * 2d);
                }
            }
            else if (StartQuadrant == 3 && EndQuadrant == 4)
            {
                // The 3→4 span solves for the vertical centre with cotangents; EndQuadrant 4 is
                // one past the last single-quadrant index.
                var scaledWidth = width / 100d;
                var scaledHeight = height / 100d;
                var scaledWidthSquared = scaledWidth * scaledWidth;
                var scaledHeightSquared = scaledHeight * scaledHeight;
                if (MidQuadrant == 3)
                {
                    var polynomial = new NPoly(new double[] { StartCotangentSquared - EndCotangentSquared, -EndCotangentSquared * scaledHeight * 2d, -StartCotangent * scaledWidth * scaledHeight * 4d - EndCotangentSquared * scaledHeightSquared, -(scaledHeight * scaledWidthSquared + StartCotangent * scaledWidth * scaledHeightSquared) * 2d, -scaledWidthSquared * scaledHeightSquared });
                    if (double.IsNaN(rootEstimate))
                    {
                        rootEstimate = -totalSize.Height / 2d / 100d;
                    }

                    rootEstimate = polynomial.FindRoot(rootEstimate, 1e-06);
                    var centerY = rootEstimate * 100d;
                    var radiusX = width + StartCotangent * centerY;
                    var radiusY = 1d / Math.Sqrt(1d / centerY / centerY - StartCotangentSquared / radiusX / radiusX);
                    // Both coordinates shift, horizontally by StartCotangent·centerY.
                    newBound = new Rect(-radiusX - StartCotangent * centerY, -radiusY - centerY, radiusX * 2d, radiusY * 2d);
                }
                else
                {
                    var polynomial = new NPoly(new double[] { StartCotangentSquared - EndCotangentSquared, -StartCotangentSquared * scaledHeight * 2d, -EndCotangent * scaledWidth * scaledHeight * 4d + StartCotangentSquared * scaledHeightSquared, -(scaledHeight * scaledWidthSquared - EndCotangent * scaledWidth * scaledHeightSquared) * 2d, scaledWidthSquared * scaledHeightSquared });
                    if (double.IsNaN(rootEstimate))
                    {
                        rootEstimate = totalSize.Height / 2d / 100d;
                    }

                    rootEstimate = polynomial.FindRoot(rootEstimate, 1e-06);
                    var centerY = rootEstimate * 100d;
                    var radiusX = width + EndCotangent * centerY;
                    var radiusY = 1d / Math.Sqrt(1d / centerY / centerY - EndCotangentSquared / radiusX / radiusX);
                    // Adding height places the ellipse relative to the bottom of the box.
                    newBound = new Rect(-radiusX - EndCotangent * centerY, -radiusY - centerY + height, radiusX * 2d, radiusY * 2d);
                }
            }
            else
            {
                // Any other start/end quadrant combination is solved by the base class, which also
                // sets the draw bound and angles.
                base.DragTo(totalSize, out newBound, out newDrawBound, out newStartAngle, out newEndAngle);
                // Returns so the shared draw-bound computation below does not overwrite what the
                // base produced.
                return;
            }

            // Resizes the graphic's drawn bound to totalSize, anchored at the point opposite
            // DragAlignment so the edge or corner away from the dragged handle stays put.
            newDrawBound = GraphicAlgorithm.GetNewBound(GraphicBound, PlacementAlignmentExtensions.GetOppositeAlignmentPoint(DragAlignment), GraphicParam, totalSize);
        }
    }
}
