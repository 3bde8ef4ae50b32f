/*
 * Works out the new bounds of an arc while it is resized by dragging, by overriding the ellipse
 * algorithm's DragTo. A chain of branches picks a formula from m, n and the current EndAngle. Some
 * branches solve for the half-axes k1 and k2 in closed form. Four branches instead solve a
 * polynomial and seed it from the previous root. Every branch except the last fills bound, then
 * computes fixBound from the drag alignment point. The start and end angles pass through
 * unchanged.
 */
using System;
using System.Windows;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Algorithm;

namespace App.Algorithms.Arcs
{
    class ArcDragAlgorithm : EllipseGraphicAlgorithm
    {
        /// <summary>
        /// Root from the last polynomial solve, kept between calls so the next drag starts from it.
        /// NaN means no solve has happened yet. All four polynomial branches share this field.
        /// </summary>
        private double lastRoot = double.NaN;

        public override void DragTo(
            Size size, out Rect bound, out Rect fixBound, out double startAngle, out double endAngle)
        {
            double width = size.Width, height = size.Height, k, k1, k2, kx2, ky2, p, q, x, y;
            startAngle = StartAngle;
            endAngle = EndAngle;
            // Branches that use kx and ky work at one hundredth of the size, so lengths must be
            // multiplied back by scale. For example, a width of 200 gives kx 2.
            const double scale = 100d;
            double kx = width/scale, ky = height/scale;
            double[] coefficients;

            // Branch order matters. With m 0 and n 4, this branch wins when EndAngle is close to
            // 90; only otherwise is the n - m == 4 case reached.
            if (m == 0 && (n == 0 || DoubleUtil.AreClose(EndAngle, 90d)))
            {
                kx2 = kx*kx;
                p = k12*kx2;
                ky2 = ky*ky;
                q = _k22*ky2;
                k = (k12 - k22)*kx2*q;
                // Multiplying by scale converts back from the scaled units. The next three
                // closed-form branches use raw width and height, so they need no rescale.
                k1 = Math.Sqrt(k/(p - ky2))*scale;
                k2 = Math.Sqrt(k/(q - kx2))*scale;
                bound = new Rect(-k1, -k2, k1*2, k2*2);
            }
            else if (m == 1 && (n == 1 || DoubleUtil.AreClose(EndAngle, 180d)))
            {
                kx2 = width*width;
                p = k22*kx2;
                ky2 = height*height;
                q = _k12*ky2;
                k = (k12 - k22)*q*kx2;
                k1 = Math.Sqrt(k/(ky2 - p));
                k2 = Math.Sqrt(k/(kx2 - q));
                bound = new Rect(-k1 + width, -k2, k1*2, k2*2);
            }
            else if (m == 2 && (n == 2 || DoubleUtil.AreClose(EndAngle, 270d)))
            {
                kx2 = width*width;
                p = k12*kx2;
                ky2 = height*height;
                q = _k22*ky2;
                k = (k12 - k22)*kx2*q;
                k1 = Math.Sqrt(k/(p - ky2));
                k2 = Math.Sqrt(k/(q - kx2));
                bound = new Rect(-k1 + width, -k2 + height, k1*2, k2*2);
            }
            else if (m == 3 && (n == 3 || DoubleUtil.AreClose(EndAngle, 360d)))
            {
                kx2 = width*width;
                p = k22*kx2;
                ky2 = height*height;
                q = _k12*ky2;
                k = (k12 - k22)*q*kx2;
                k1 = Math.Sqrt(k/(ky2 - p));
                k2 = Math.Sqrt(k/(kx2 - q));
                bound = new Rect(-k1, -k2 + height, k1*2, k2*2);
            }
            else if (n - m == 4)
            {
                // Whole-ellipse case: the bound is the dragged size itself, so 200 by 100 gives
                // Rect(0, 0, 200, 100).
                k1 = width/2;
                k2 = height/2;
                bound = new Rect(0, 0, k1*2, k2*2);
            }
            else if (m == 0 && n == 1)
            {
                ky2 = ky*ky;
                kx2 = kx*kx;
                coefficients = new double[5];
                // The polynomial is built from five coefficients in the scaled x. Its root times
                // scale gives x back in size units.
                coefficients[0] = k12 - k22;
                coefficients[1] = -kx*2*coefficients[0];
                coefficients[2] = kx2*coefficients[0];
                coefficients[3] = kx*ky2*2;
                coefficients[4] = -kx2*ky2;
                var poly = new NPoly(coefficients);
                // The first solve is seeded with half the scaled width, so a width of 200 seeds 1.
                // Later solves reuse the previous root.
                if (double.IsNaN(lastRoot))
                    lastRoot = width/scale/2;
                lastRoot = poly.FindRoot(lastRoot, 1e-06);
                x = lastRoot*scale;
                p = x - width;
                y = height;
                // The half-width comes from 1/sqrt(1/x² - k12/y²), using the solved x and the full
                // height.
                k1 = 1/Math.Sqrt(1/x/x - k12/y/y);
                bound = new Rect(-k1 - p, -y, k1*2, y*2);
            }
            else if (m == 1 && n == 2)
            {
                ky2 = ky*ky;
                kx2 = kx*kx;
                coefficients = new double[5];
                coefficients[0] = _k12 - _k22;
                coefficients[1] = -ky*2*coefficients[0];
                coefficients[2] = ky2*coefficients[0];
                coefficients[3] = ky*kx2*2;
                coefficients[4] = -kx2*ky2;
                var poly = new NPoly(coefficients);
                if (double.IsNaN(lastRoot))
                    lastRoot = height/scale/2;
                lastRoot = poly.FindRoot(lastRoot, 1e-06);
                y = lastRoot*scale;
                q = y - height;
                x = width;
                k2 = 1/Math.Sqrt(1/y/y - _k12/x/x);
                bound = new Rect(0, -k2 - q, x*2, k2*2);
            }
            else if (m == 2 && n == 3)
            {
                ky2 = ky*ky;
                kx2 = kx*kx;
                coefficients = new double[5];
                coefficients[0] = k12 - k22;
                coefficients[1] = kx*2*coefficients[0];
                coefficients[2] = kx2*coefficients[0];
                coefficients[3] = -kx*ky2*2;
                coefficients[4] = -kx2*ky2;
                var poly = new NPoly(coefficients);
                if (double.IsNaN(lastRoot))
                    lastRoot = -width/scale/2;
                lastRoot = poly.FindRoot(lastRoot, 1e-06);
                x = lastRoot*scale;
                y = height;
                k1 = 1/Math.Sqrt(1/x/x - k12/y/y);
                bound = new Rect(-k1 - x, 0, k1*2, y*2);
            }
            else if (m == 3 && n == 4)
            {
                ky2 = ky*ky;
                kx2 = kx*kx;
                coefficients = new double[5];
                coefficients[0] = _k12 - _k22;
                coefficients[1] = ky*2*coefficients[0];
                coefficients[2] = ky2*coefficients[0];
                coefficients[3] = -ky*kx2*2;
                coefficients[4] = -kx2*ky2;
                var poly = new NPoly(coefficients);
                if (double.IsNaN(lastRoot))
                    lastRoot = -height/scale/2;
                lastRoot = poly.FindRoot(lastRoot, 1e-06);
                y = lastRoot*scale;
                x = width;
                k2 = 1/Math.Sqrt(1/y/y - _k12/x/x);
                bound = new Rect(-x, -k2 - y, x*2, k2*2);
            }
            else
            {
                // Any other m and n combination falls back to the ellipse calculation, which sets
                // every output itself. The return skips the shared fixBound step below.
                base.DragTo(size, out bound, out fixBound, out startAngle, out endAngle);
                return;
            }
            // fixBound comes from the current GraphicBound, the alignment point and the new size,
            // independently of the arc bound computed above.
            Point point = AlignmentHelper.c1Rmc0PSrP(DragAlignment);
            fixBound = GraphicAlgorithm.GetNewBound(GraphicBound, point, GraphicParam, size);
        }
    }
}
