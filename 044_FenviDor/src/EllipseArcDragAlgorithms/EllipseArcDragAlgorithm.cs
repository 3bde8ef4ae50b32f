/*
 * Fits an elliptical arc to a dragged size. DragTo keeps the current start and end angles and
 * solves for the ellipse radii and position whose arc between those angles spans the dragged width
 * and height. The branch is picked from StartQuadrant and EndQuadrant, inherited from
 * EllipseGraphicAlgorithm. Arcs inside one quadrant use a closed form, arcs crossing into the next
 * quadrant solve a polynomial through NPoly, a full ellipse simply fills the size, and other spans
 * go to the base implementation. The lastRoot field carries the previous root between calls, so
 * successive drags on one instance seed each search from the last answer.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto.Presentation;
using AlignmentLayout;

namespace EllipseArcDragAlgorithms
{
    /// <summary>
    /// 椭圆算法
    /// </summary>
    internal class EllipseArcDragAlgorithm : EllipseGraphicAlgorithm
    {
        // 上一次求得的根，作为下一次求根的初始值
        private double lastRoot = double.NaN;

        /// <summary>
        /// 构造函数
        /// </summary>
        public EllipseArcDragAlgorithm(Rect originBound, Rect dragedBound,
                            double startAngle, double endAngle,
                            PlacementAlignment dragAlignment, GraphicParam param)
            : base(originBound, dragedBound,
                            startAngle, endAngle,
                            dragAlignment, param)
        { }

        /// <summary>
        /// 图形的大小随着拖动发生变化
        /// </summary>
        public override void DragTo(System.Windows.Size dragedSize, 
            out Rect newBound, out Rect newOriginBound,
            out double startAngle, out double endAngle)
        {
            double width = dragedSize.Width;
            double height = dragedSize.Height;
            // The angles are passed out unchanged; only the bounds are recomputed.
            startAngle = StartAngle;
            endAngle = EndAngle;

            // 缩放比例，避免求根时数值过大
            double scale = 100;
            // Dividing by 100 keeps the coefficients small: a 300-wide drag becomes 3, so its
            // square is 9 rather than 90000. Branches that work in scaled units multiply their
            // radii or roots back by scale.
            double scaledWidth = width / scale;
            double scaledHeight = height / scale;

            #region 拖动点
            // An arc inside quadrant 0, or one ending on 90 degrees (compared with
            // DoubleUtil.AreClose), is still treated as a single-quadrant arc. The radii come from
            // a closed form in the squared tangents and cotangent of the two angles, and the bound
            // is centred on the origin.
            if (StartQuadrant == 0 && (EndQuadrant == 0 || DoubleUtil.AreClose(EndAngle, 90)))
            {
                double w2 = scaledWidth * scaledWidth;
                double kw = StartTangentSquared * w2;
                double h2 = scaledHeight * scaledHeight;
                double kh = EndCotangentSquared * h2;
                double common = (StartTangentSquared - EndTangentSquared) * w2 * kh;
                // Both radii share common, and each is real only while its denominator (kw − h2 or
                // kh − w2) has the same sign as common.
                double rx = Math.Sqrt(common / (kw - h2)) * scale;
                double ry = Math.Sqrt(common / (kh - w2)) * scale;
                newBound = new Rect(-rx, -ry, rx * 2, ry * 2);
            }
            else if (StartQuadrant == 1 && (EndQuadrant == 1 || DoubleUtil.AreClose(EndAngle, 180)))
            {
                // This is the same closed form for quadrant 1, with the start and end roles
                // swapped in kw and kh and using unscaled sizes. The centre sits width to the
                // right, so the bound's X is width − rx.
                double w2 = width * width;
                double kw = EndTangentSquared * w2;
                double h2 = height * height;
                double kh = StartCotangentSquared * h2;
                double common = (StartTangentSquared - EndTangentSquared) * kh * w2;
                double rx = Math.Sqrt(common / (h2 - kw));
                double ry = Math.Sqrt(common / (w2 - kh));
                newBound = new Rect(-rx + width, -ry, rx * 2, ry * 2);
            }
            else if (StartQuadrant == 2 && (EndQuadrant == 2 || DoubleUtil.AreClose(EndAngle, 270)))
            {
                double w2 = width * width;
                double kw = StartTangentSquared * w2;
                double h2 = height * height;
                double kh = EndCotangentSquared * h2;
                double common = (StartTangentSquared - EndTangentSquared) * w2 * kh;
                double rx = Math.Sqrt(common / (kw - h2));
                double ry = Math.Sqrt(common / (kh - w2));
                // For quadrant 2 the centre is shifted by both width and height.
                newBound = new Rect(-rx + width, -ry + height, rx * 2, ry * 2);
            }
            else if (StartQuadrant == 3 && (EndQuadrant == 3 || DoubleUtil.AreClose(EndAngle, 360)))
            {
                double w2 = width * width;
                double kw = EndTangentSquared * w2;
                double h2 = height * height;
                double kh = StartCotangentSquared * h2;
                double common = (StartTangentSquared - EndTangentSquared) * kh * w2;
                double rx = Math.Sqrt(common / (h2 - kw));
                double ry = Math.Sqrt(common / (w2 - kh));
                // For quadrant 3 the centre is shifted by height only.
                newBound = new Rect(-rx, -ry + height, rx * 2, ry * 2);
            }
            else if (EndQuadrant - StartQuadrant == 4)
            {
                // 整个椭圆
                double halfWidth = width / 2;
                double halfHeight = height / 2;
                // For example, dragging to 200 by 100 yields Rect(0, 0, 200, 100), so the whole
                // ellipse fills the dragged size.
                newBound = new Rect(0, 0, halfWidth * 2, halfHeight * 2);
            }
            else if (StartQuadrant == 0 && EndQuadrant == 1)
            {
                double h2 = scaledHeight * scaledHeight;
                double w2 = scaledWidth * scaledWidth;
                // The five coefficients are built from the scaled size and the difference of the
                // squared tangents. The root is later used as the x coordinate in the ellipse
                // equation along the start angle.
                double[] coefficients = new double[5];
                coefficients[0] = StartTangentSquared - EndTangentSquared;
                coefficients[1] = -scaledWidth * 2 * coefficients[0];
                coefficients[2] = w2 * coefficients[0];
                coefficients[3] = scaledWidth * h2 * 2;
                coefficients[4] = -w2 * h2;
                NPoly poly = new NPoly(coefficients);
                // lastRoot starts as NaN, so the first drag seeds the search with half the
                // width.
                if (double.IsNaN(lastRoot))
                    lastRoot = dragedSize.Width / scale / 2;
                // Seeding FindRoot with the previous root makes consecutive drags start from the
                // last answer. The tolerance of 1e-06 is in scaled units.
                lastRoot = poly.FindRoot(lastRoot, 1e-06);

                double rootX = lastRoot * scale;
                double offset = rootX - width;
                double ry = height;
                // This rearranges x²/rx² + (x·t)²/ry² = 1, with t² = StartTangentSquared and ry =
                // height. For example, rootX 100, height 200 and t² 1 give 1/10000 − 1/40000 =
                // 3/40000, so rx ≈ 115.5.
                double rx = 1 / Math.Sqrt(1 / rootX / rootX - StartTangentSquared / ry / ry);
                // offset is how far the root lies past the dragged width, and subtracting it moves
                // the bound left by that amount.
                newBound = new Rect(-rx - offset, -ry, rx * 2, ry * 2);
            }
            else if (StartQuadrant == 1 && EndQuadrant == 2)
            {
                double h2 = scaledHeight * scaledHeight;
                double w2 = scaledWidth * scaledWidth;
                double[] coefficients = new double[5];
                // For an arc crossing quadrant 1 into 2, the roles of x and y swap. Cotangents and
                // scaledHeight build the coefficients, the root is a y coordinate, and rx is fixed
                // at width.
                coefficients[0] = StartCotangentSquared - EndCotangentSquared;
                coefficients[1] = -scaledHeight * 2 * coefficients[0];
                coefficients[2] = h2 * coefficients[0];
                coefficients[3] = scaledHeight * w2 * 2;
                coefficients[4] = -w2 * h2;
                NPoly poly = new NPoly(coefficients);
                if (double.IsNaN(lastRoot))
                    lastRoot = dragedSize.Height / scale / 2;
                lastRoot = poly.FindRoot(lastRoot, 1e-06);

                double rootY = lastRoot * scale;
                double offset = rootY - height;
                double rx = width;
                double ry = 1 / Math.Sqrt(1 / rootY / rootY - StartCotangentSquared / rx / rx);
                newBound = new Rect(0, -ry - offset, rx * 2, ry * 2);
            }
            else if (StartQuadrant == 2 && EndQuadrant == 3)
            {
                double h2 = scaledHeight * scaledHeight;
                double w2 = scaledWidth * scaledWidth;
                double[] coefficients = new double[5];
                coefficients[0] = StartTangentSquared - EndTangentSquared;
                // Quadrants 2 into 3 mirror the 0 into 1 case. The coefficients at indices 1 and 3
                // flip sign and the seed is negative, so the root is a negative x.
                coefficients[1] = scaledWidth * 2 * coefficients[0];
                coefficients[2] = w2 * coefficients[0];
                coefficients[3] = -scaledWidth * h2 * 2;
                coefficients[4] = -w2 * h2;
                NPoly poly = new NPoly(coefficients);
                if (double.IsNaN(lastRoot))
                    lastRoot = -dragedSize.Width / scale / 2;
                lastRoot = poly.FindRoot(lastRoot, 1e-06);

                double rootX = lastRoot * scale;
                double ry = height;
                double rx = 1 / Math.Sqrt(1 / rootX / rootX - StartTangentSquared / ry / ry);
                // Because rootX is negative here, −rx − rootX moves the left edge right. For
                // example, rootX −50 and rx 80 give X = −30.
                newBound = new Rect(-rx - rootX, 0, rx * 2, ry * 2);
            }
            else if (StartQuadrant == 3 && EndQuadrant == 4)
            {
                double h2 = scaledHeight * scaledHeight;
                double w2 = scaledWidth * scaledWidth;
                double[] coefficients = new double[5];
                coefficients[0] = StartCotangentSquared - EndCotangentSquared;
                // Quadrants 3 into 4 mirror the 1 into 2 case, with flipped odd-index signs and a
                // negative seed, and solve for y.
                coefficients[1] = scaledHeight * 2 * coefficients[0];
                coefficients[2] = h2 * coefficients[0];
                coefficients[3] = -scaledHeight * w2 * 2;
                coefficients[4] = -w2 * h2;
                NPoly poly = new NPoly(coefficients);
                if (double.IsNaN(lastRoot))
                    lastRoot = -dragedSize.Height / scale / 2;
                lastRoot = poly.FindRoot(lastRoot, 1e-06);

                double rootY = lastRoot * scale;
                double rx = width;
                double ry = 1 / Math.Sqrt(1 / rootY / rootY - StartCotangentSquared / rx / rx);
                newBound = new Rect(-rx, -ry - rootY, rx * 2, ry * 2);
            }
            else
            {
                // Other spans, such as quadrant 0 to 2, are left to the base class, which also
                // sets newOriginBound; that is why the method returns early here.
                base.DragTo(dragedSize, out newBound, out newOriginBound, out startAngle, out endAngle);
                return;
            }
            #endregion
            // Every branch that reaches here recomputes the origin bound from GraphicBound, the
            // dragged size and the alignment point opposite DragAlignment.
            newOriginBound = GraphicAlgorithm.GetNewBound
                (
                    GraphicBound,
                    PlacementAlignmentExtensions.GetOppositeAlignmentPoint(DragAlignment),
                    GraphicParam,
                    dragedSize
                );
        }
    }
}
