/*
 * Resizes an elliptical arc graphic. Given the size a drag asks for, DragTo works out the full
 * ellipse's bounding rectangle from that size and from the tangents and cotangents of the start
 * and end angles, which the base class holds, and leaves the angles unchanged. An arc within one
 * quadrant is solved in closed form, and a full turn maps the size straight onto the ellipse. An
 * arc spanning two neighbouring quadrants is found by numeric root search, seeded from the root
 * kept in lastRoot by the previous call. Any other quadrant pair goes to the base class, and
 * hotSpotBound comes from resizing the graphic bound about the anchor opposite the dragged handle.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Algorithm;
using Torvoto.Presentation;


namespace EllipseResizing
{
    using PlacementGeometry;


    /// <summary>
    /// Its only state of its own is lastRoot, so on the two-quadrant paths the starting guess, and
    /// possibly which root is found, depends on earlier DragTo calls to the same instance.
    /// </summary>
    class EllipseResizeAlgorithm : EllipseGraphicAlgorithm
    {
        /// <summary>
        /// Passes every argument to the base class unchanged; lastRoot starts as NaN independently
        /// of them.
        /// </summary>
        public EllipseResizeAlgorithm(Rect ellipseBound, Rect graphicBound, double startAngle, double endAngle, ICSharpCode.WpfDesign.PlacementAlignment dragAlignment, FenviDor.GraphicsDesigner.Presentation.Shapes.GraphicParam param)
            : base(ellipseBound, graphicBound, startAngle, endAngle, dragAlignment, param)
        {
        }

        /// <summary>
        /// Shared by all eight two-quadrant sub-branches and held in scaled units (size divided by
        /// 100), not pixels. If FindRoot ever returns NaN, the field becomes NaN again and the next
        /// call reseeds it.
        /// </summary>
        private double lastRoot = double.NaN;

        /// <summary>
        /// On every path except the base fallback, startAngle and endAngle come back as the stored
        /// angles. bound's left and top are built from negative radius and offset terms, so they
        /// can be negative.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DragTo(Size newSize, out Rect bound, out Rect hotSpotBound, out double startAngle, out double endAngle)
        {
            double width = newSize.Width;
            double height = newSize.Height;
            startAngle = StartAngle;
            endAngle = EndAngle;

            // AreAnglesClose lets an end angle lying on the 90 degree boundary count as still
            // inside quadrant 0, so it takes the closed-form path rather than the two-quadrant
            // one.
            if (StartQuadrant == 0 && (EndQuadrant == 0 || AreAnglesClose(EndAngle, 90d)))
            {
                // Both values divide by EndTan - StartTan; equal tangents make that zero, and the
                // IEEE rules then give infinities or NaN that flow into the radii.
                double first = (height + EndTan * width) / (EndTan - StartTan);
                double second = (height + StartTan * width) / (EndTan - StartTan);
                // Inverse squares, 1/first² and 1/second²; a zero first or second gives infinity
                // here.
                double firstInverse = 1d / first / first;
                double secondInverse = 1d / second / second;
                // These two radius formulas are identical in all four single-quadrant branches;
                // only first, second and the rectangle placement change. A negative quotient under
                // SquareRoot yields NaN.
                double radiusX = SquareRoot((StartTanSquared - EndTanSquared) / (StartTanSquared * secondInverse - EndTanSquared * firstInverse));
                double radiusY = SquareRoot((StartTanSquared - EndTanSquared) / (firstInverse - secondInverse));
                bound = new Rect(-radiusX - second, -radiusY - StartTan * first, radiusX * 2d, radiusY * 2d);
            }
            else if (StartQuadrant == 1 && (EndQuadrant == 1 || AreAnglesClose(EndAngle, 180d)))
            {
                // Quadrant 1 subtracts height instead of adding it, and its end may lie on the 180
                // degree boundary.
                double first = (EndTan * width - height) / (EndTan - StartTan);
                double second = (StartTan * width - height) / (EndTan - StartTan);
                double firstInverse = 1d / first / first;
                double secondInverse = 1d / second / second;
                double radiusX = SquareRoot((StartTanSquared - EndTanSquared) / (StartTanSquared * secondInverse - EndTanSquared * firstInverse));
                double radiusY = SquareRoot((StartTanSquared - EndTanSquared) / (firstInverse - secondInverse));
                // Unlike quadrant 0, the top offset uses EndTan with second rather than StartTan
                // with first.
                bound = new Rect(-radiusX - second, -radiusY - EndTan * second, radiusX * 2d, radiusY * 2d);
            }
            else if (StartQuadrant == 2 && (EndQuadrant == 2 || AreAnglesClose(EndAngle, 270d)))
            {
                // Quadrants 2 and 3 divide by StartTan - EndTan, the reverse of quadrants 0 and 1.
                double first = (EndTan * width + height) / (StartTan - EndTan);
                double second = (StartTan * width + height) / (StartTan - EndTan);
                double firstInverse = 1d / first / first;
                double secondInverse = 1d / second / second;
                double radiusX = SquareRoot((StartTanSquared - EndTanSquared) / (StartTanSquared * secondInverse - EndTanSquared * firstInverse));
                double radiusY = SquareRoot((StartTanSquared - EndTanSquared) / (firstInverse - secondInverse));
                // The left offset uses first here, not second as in quadrants 0 and 1.
                bound = new Rect(-radiusX - first, -radiusY - EndTan * second, radiusX * 2d, radiusY * 2d);
            }
            else if (StartQuadrant == 3 && (EndQuadrant == 3 || AreAnglesClose(EndAngle, 360d)))
            {
                // Same divisor as quadrant 2, but height is subtracted; the end may lie on the 360
                // degree boundary.
                double first = (EndTan * width - height) / (StartTan - EndTan);
                double second = (StartTan * width - height) / (StartTan - EndTan);
                double firstInverse = 1d / first / first;
                double secondInverse = 1d / second / second;
                double radiusX = SquareRoot((StartTanSquared - EndTanSquared) / (StartTanSquared * secondInverse - EndTanSquared * firstInverse));
                double radiusY = SquareRoot((StartTanSquared - EndTanSquared) / (firstInverse - secondInverse));
                bound = new Rect(-radiusX - first, -radiusY - StartTan * first, radiusX * 2d, radiusY * 2d);
            }
            else if (EndQuadrant - StartQuadrant == 4)
            {
                // A difference of four quadrants means a full turn. For example, a size of 200 by
                // 100 gives radii 100 and 50 and a bound of (0, 0, 200, 100), which is exactly the
                // requested size.
                double radiusX = width / 2d;
                double radiusY = height / 2d;
                bound = new Rect(0d, 0d, radiusX * 2d, radiusY * 2d);
            }
            else if (StartQuadrant == 0 && EndQuadrant == 1)
            {
                // The root search works in hundredths. For example, width 300 and height 150
                // become 3 and 1.5, with squares 9 and 2.25, and the root found is multiplied back
                // by 100.
                double scaledWidth = width / 100d;
                double scaledHeight = height / 100d;
                double scaledWidthSquared = scaledWidth * scaledWidth;
                double scaledHeightSquared = scaledHeight * scaledHeight;

                // HalfTurn picks one of two coefficient sets. The sub-branches differ in which
                // tangent enters the radius and in the sign of the seed.
                if (HalfTurn == 0)
                {
                    // Five coefficients built from the squared tangents and the scaled size.
                    // FindRoot's tolerance of 1e-06 in scaled units is about 1e-04 pixels once
                    // multiplied by 100.
                    NPoly poly = new NPoly(new double[]
                    {
                        StartTanSquared - EndTanSquared,
                        scaledWidth * 2d * EndTanSquared,
                        scaledWidth * (StartTan * scaledHeight * 4d - EndTanSquared * scaledWidth),
                        (scaledWidth * scaledHeightSquared - StartTan * scaledWidthSquared * scaledHeight) * 2d,
                        -scaledWidthSquared * scaledHeightSquared
                    });
                    // lastRoot keeps the previous drag step's root so each search starts near the
                    // last answer. It is reseeded with half the scaled size only when it holds
                    // NaN. The field starts at NaN.
                    if (IsNotANumber(lastRoot))
                        lastRoot = width / 100d / 2d;
                    // The result overwrites the seed, so the next drag step starts from this root.
                    lastRoot = poly.FindRoot(lastRoot, 1e-06);

                    // Converts back to pixels. For example, a root of 1.2 with width 300 gives x =
                    // 120 and offsetX = -180.
                    double x = lastRoot * 100d;
                    double offsetX = x - width;
                    // radiusY is fixed first from x, then radiusX is found from it; if the
                    // expression under the root is negative, radiusX is NaN.
                    double radiusY = height + StartTan * x;
                    double radiusX = 1d / SquareRoot(1d / x / x - StartTan * StartTan / radiusY / radiusY);
                    bound = new Rect(-radiusX - offsetX, -radiusY - StartTan * x, radiusX * 2d, radiusY * 2d);
                }
                else
                {
                    // Mirror of the branch above: EndTan takes StartTan's place in the linear
                    // terms, and the last coefficient is positive.
                    NPoly poly = new NPoly(new double[]
                    {
                        StartTanSquared - EndTanSquared,
                        scaledWidth * 2d * StartTanSquared,
                        scaledWidth * (EndTan * scaledHeight * 4d + StartTanSquared * scaledWidth),
                        (scaledWidth * scaledHeightSquared + EndTan * scaledWidthSquared * scaledHeight) * 2d,
                        scaledWidthSquared * scaledHeightSquared
                    });
                    // Seeds with the negative half of the scaled width; for width 300 that is
                    // -1.5.
                    if (IsNotANumber(lastRoot))
                        lastRoot = -width / 100d / 2d;
                    lastRoot = poly.FindRoot(lastRoot, 1e-06);

                    double x = lastRoot * 100d;
                    // radiusX uses x + width while radiusY uses x alone with EndTan.
                    double extentX = x + width;
                    double radiusY = height + EndTan * x;
                    double radiusX = 1d / SquareRoot(1d / extentX / extentX - StartTan * StartTan / radiusY / radiusY);
                    bound = new Rect(-radiusX - x, -radiusY - EndTan * x, radiusX * 2d, radiusY * 2d);
                }
            }
            else if (StartQuadrant == 1 && EndQuadrant == 2)
            {
                // Quadrants 1 to 2 switch to cotangents and solve for a vertical coordinate y, so
                // height is used where the tangent branches use width.
                double scaledWidth = width / 100d;
                double scaledHeight = height / 100d;
                double scaledWidthSquared = scaledWidth * scaledWidth;
                double scaledHeightSquared = scaledHeight * scaledHeight;

                if (HalfTurn == 1)
                {
                    NPoly poly = new NPoly(new double[]
                    {
                        EndCotSquared - StartCotSquared,
                        -scaledHeight * 2d * EndCotSquared,
                        scaledHeight * (StartCot * scaledWidth * 4d + EndCotSquared * scaledHeight),
                        -(StartCot * scaledWidth * scaledHeightSquared + scaledWidthSquared * scaledHeight) * 2d,
                        scaledWidthSquared * scaledHeightSquared
                    });
                    // Positive seed of half the scaled height; height 150 gives 0.75.
                    if (IsNotANumber(lastRoot))
                        lastRoot = height / 100d / 2d;
                    lastRoot = poly.FindRoot(lastRoot, 1e-06);

                    double y = lastRoot * 100d;
                    double offsetY = y - height;
                    // radiusX shrinks as y grows; once StartCot times y exceeds width it turns
                    // negative.
                    double radiusX = width - StartCot * y;
                    double radiusY = 1d / SquareRoot(1d / y / y - StartCot * StartCot / radiusX / radiusX);
                    // Only this sub-branch clamps. Comparisons with NaN are false, so a NaN radius
                    // passes through both checks unchanged.
                    if (radiusX < 0d)
                        radiusX = 0d;
                    if (radiusY < 0d)
                        radiusY = 0d;
                    // The left edge is pinned at 0 in both quadrant 1 to 2 sub-branches.
                    bound = new Rect(0d, -radiusY - offsetY, radiusX * 2d, radiusY * 2d);
                }
                else
                {
                    // Mirror of the branch above using EndCot, with a negative last coefficient.
                    NPoly poly = new NPoly(new double[]
                    {
                        EndCotSquared - StartCotSquared,
                        -scaledHeight * 2d * StartCotSquared,
                        scaledHeight * (EndCot * scaledWidth * 4d - StartCotSquared * scaledHeight),
                        -(scaledWidthSquared * scaledHeight - EndCot * scaledWidth * scaledHeightSquared) * 2d,
                        -scaledWidthSquared * scaledHeightSquared
                    });
                    // Negative seed; height 150 gives -0.75.
                    if (IsNotANumber(lastRoot))
                        lastRoot = -height / 100d / 2d;
                    lastRoot = poly.FindRoot(lastRoot, 1e-06);

                    double y = lastRoot * 100d;
                    double radiusX = width - EndCot * y;
                    double radiusY = 1d / SquareRoot(1d / y / y - EndCot * EndCot / radiusX / radiusX);
                    // The top uses y directly, with no subtraction of height.
                    bound = new Rect(0d, -radiusY - y, radiusX * 2d, radiusY * 2d);
                }
            }
            else if (StartQuadrant == 2 && EndQuadrant == 3)
            {
                // Quadrants 2 to 3 go back to tangents, with a negative scaled-width linear term
                // in both sub-branches.
                double scaledWidth = width / 100d;
                double scaledHeight = height / 100d;
                double scaledWidthSquared = scaledWidth * scaledWidth;
                double scaledHeightSquared = scaledHeight * scaledHeight;

                if (HalfTurn == 2)
                {
                    NPoly poly = new NPoly(new double[]
                    {
                        StartTanSquared - EndTanSquared,
                        -EndTanSquared * scaledWidth * 2d,
                        StartTan * scaledWidth * scaledHeight * 4d - EndTanSquared * scaledWidthSquared,
                        -(scaledWidth * scaledHeightSquared - StartTan * scaledHeight * scaledWidthSquared) * 2d,
                        -scaledWidthSquared * scaledHeightSquared
                    });
                    // Negative seed of half the scaled width.
                    if (IsNotANumber(lastRoot))
                        lastRoot = -width / 2d / 100d;
                    lastRoot = poly.FindRoot(lastRoot, 1e-06);

                    double x = lastRoot * 100d;
                    double radiusY = height - StartTan * x;
                    double radiusX = 1d / SquareRoot(1d / x / x - StartTanSquared / radiusY / radiusY);
                    // The top edge is pinned at 0 in both quadrant 2 to 3 sub-branches.
                    bound = new Rect(-radiusX - x, 0d, radiusX * 2d, radiusY * 2d);
                }
                else
                {
                    NPoly poly = new NPoly(new double[]
                    {
                        StartTanSquared - EndTanSquared,
                        -StartTanSquared * scaledWidth * 2d,
                        EndTan * scaledWidth * scaledHeight * 4d + StartTanSquared * scaledWidthSquared,
                        -(scaledWidth * scaledHeightSquared + EndTan * scaledHeight * scaledWidthSquared) * 2d,
                        scaledWidthSquared * scaledHeightSquared
                    });
                    // Positive seed of half the scaled width.
                    if (IsNotANumber(lastRoot))
                        lastRoot = width / 2d / 100d;
                    lastRoot = poly.FindRoot(lastRoot, 1e-06);

                    double x = lastRoot * 100d;
                    double radiusY = height - EndTan * x;
                    double radiusX = 1d / SquareRoot(1d / x / x - EndTanSquared / radiusY / radiusY);
                    // The left edge is shifted right by the full width, unlike its sibling branch.
                    bound = new Rect(-radiusX - x + width, 0d, radiusX * 2d, radiusY * 2d);
                }
            }
            else if (StartQuadrant == 3 && EndQuadrant == 4)
            {
                // Quadrants 3 to 4 use cotangents. An EndQuadrant of 4 shows the end quadrant is
                // counted past 3 rather than wrapped to 0.
                double scaledWidth = width / 100d;
                double scaledHeight = height / 100d;
                double scaledWidthSquared = scaledWidth * scaledWidth;
                double scaledHeightSquared = scaledHeight * scaledHeight;

                if (HalfTurn == 3)
                {
                    NPoly poly = new NPoly(new double[]
                    {
                        StartCotSquared - EndCotSquared,
                        -EndCotSquared * scaledHeight * 2d,
                        -StartCot * scaledWidth * scaledHeight * 4d - EndCotSquared * scaledHeightSquared,
                        -(scaledHeight * scaledWidthSquared + StartCot * scaledWidth * scaledHeightSquared) * 2d,
                        -scaledWidthSquared * scaledHeightSquared
                    });
                    // Negative seed of half the scaled height.
                    if (IsNotANumber(lastRoot))
                        lastRoot = -height / 2d / 100d;
                    lastRoot = poly.FindRoot(lastRoot, 1e-06);

                    double y = lastRoot * 100d;
                    double radiusX = width + StartCot * y;
                    double radiusY = 1d / SquareRoot(1d / y / y - StartCotSquared / radiusX / radiusX);
                    // Both the left and top come from y: the left through StartCot * y, the top
                    // through y itself.
                    bound = new Rect(-radiusX - StartCot * y, -radiusY - y, radiusX * 2d, radiusY * 2d);
                }
                else
                {
                    NPoly poly = new NPoly(new double[]
                    {
                        StartCotSquared - EndCotSquared,
                        -StartCotSquared * scaledHeight * 2d,
                        -EndCot * scaledWidth * scaledHeight * 4d + StartCotSquared * scaledHeightSquared,
                        -(scaledHeight * scaledWidthSquared - EndCot * scaledWidth * scaledHeightSquared) * 2d,
                        scaledWidthSquared * scaledHeightSquared
                    });
                    // Positive seed of half the scaled height.
                    if (IsNotANumber(lastRoot))
                        lastRoot = height / 2d / 100d;
                    lastRoot = poly.FindRoot(lastRoot, 1e-06);

                    double y = lastRoot * 100d;
                    double radiusX = width + EndCot * y;
                    double radiusY = 1d / SquareRoot(1d / y / y - EndCotSquared / radiusX / radiusX);
                    // The top is shifted down by the full height, unlike its sibling branch.
                    bound = new Rect(-radiusX - EndCot * y, -radiusY - y + height, radiusX * 2d, radiusY * 2d);
                }
            }
            else
            {
                // The base call sets all four outputs, including hotSpotBound, so the return skips
                // the resize below.
                base.DragTo(newSize, out bound, out hotSpotBound, out startAngle, out endAngle);
                return;
            }

            // The hot spot depends only on the original graphic bound, the fixed anchor and
            // newSize, not on the ellipse bound computed above.
            hotSpotBound = ComputeResizedBound(GraphicBound, GetAlignmentPoint(DragAlignment), GraphicParam, newSize);
        }

        /// <summary>
        /// Delegates to DoubleUtil.AreClose, so the tolerance used for the boundary angles is
        /// whatever that helper applies.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreAnglesClose(double a, double b)
        {
            return Torvoto.Presentation.DoubleUtil.AreClose(a, b);
        }

        /// <summary>
        /// Math.Sqrt returns NaN for negative input, which is how an impossible radius shows up in
        /// DragTo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double SquareRoot(double a)
        {
            return Math.Sqrt(a);
        }

        /// <summary>
        /// Used in DragTo to detect an unseeded or failed lastRoot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsNotANumber(double a)
        {
            return Double.IsNaN(a);
        }

        /// <summary>
        /// Returns the anchor opposite the dragged alignment, the relative point that stays fixed
        /// when the bound is resized.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Point GetAlignmentPoint(PlacementAlignment a)
        {
            return PlacementAlignmentExtensions.GetOppositeAnchorPoint(a);
        }

        /// <summary>
        /// The object parameter is cast to GraphicParam, so passing any other type throws
        /// InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Rect ComputeResizedBound(Rect originBound, Point relativeFixedPt, object a, Size newSize)
        {
            return GraphicAlgorithm.GetNewBound(originBound, relativeFixedPt, (GraphicParam)a, newSize);
        }
    }
}
