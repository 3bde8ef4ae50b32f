/*
 * Computes the bounding rectangle of an elliptical arc in two ways. FGLGetArcRect asks the native
 * library, with angles rounded to 16 bits and the draw parameters applied. FSGetArcRect works the
 * rectangle out in managed code from the ellipse bounds alone. The managed version places the
 * ellipse at the origin, takes the box around the arc's two end points, widens it by each axis
 * extreme the arc crosses, and then moves the box onto the ellipse's centre.
 * GetEllipseLineOrbitalNode supplies the end points.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    using Torvoto.FsDataException;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

    public class GetArcRect {
        #region Functions

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern TRect FGLGetArcRect(TRect rt, TArc arc, ref DrawPrm prm);

        public static Rect FGLGetArcRect(Rect rt, double startAngle, double endAngle, DrawPrm prm) {
            try {
                var nativeRect = TRect.ConvertFrom(rt);
                // SafeRoundToInt16 narrows both double angles to the 16-bit fields of TArc before
                // the native call.
                var arc = new TArc { _ang1 = startAngle.SafeRoundToInt16(), _ang2 = endAngle.SafeRoundToInt16() };

                var retRt = FGLGetArcRect(nativeRect, arc, ref prm);

                return retRt.ConvertTo();
            } catch (Exception ex) {
                if (ex is DllNotFoundException) {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }

                throw;
            }
        }

        #endregion Functions

        #region HMI兼容函数

        /// <summary>
        /// 取弧绘制范围，包含扇形
        /// 函数来自IceGL源码
        /// </summary>
        /// <param name="ellipseRect">完整椭圆的边框</param>
        /// <param name="startAngle">弧起始角度，从0开始，顺时针方向，以度为单位</param>
        /// <param name="endAngle">弧结束角度，从0开始，顺时针方向，以度为单位</param>
        /// <returns>取弧绘制范围</returns>
        public static Rect FSGetArcRect(Rect ellipseRect, double startAngle, double endAngle) {
            // C# % keeps the sign of the dividend, so a negative angle such as -30 stays -30
            // rather than becoming 330.
            startAngle %= 360;

            // 周长比，取余可能导致endAngle比startAngle小，这里加上周长，使endAngle比startAngle大
            endAngle %= 360;
            if (endAngle < startAngle) {
                endAngle += 360;
            }

            // Width/2 and Height/2 are simply the x and y radii. Neither has to be the longer one.
            var longRadius = ellipseRect.Width / 2; // x方向长半径
            var shortRadius = ellipseRect.Height / 2; // y方向短半径

            // 弧起止点
            var startPoint = GetEllipseLineOrbitalNode(longRadius, shortRadius, startAngle);
            var endPoint = GetEllipseLineOrbitalNode(longRadius, shortRadius, endAngle);

            // 椭圆四个最大最小值取整点，y方向反向，分别是右，上，左，下四个点，用于区别判断弧形的极值点
            var points = new[] {
                new Point(longRadius, 0),
                new Point(0, shortRadius),
                new Point(-longRadius, 0),
                new Point(0, -shortRadius)
            };

            // 求起绘制始终点的范围
            var startPos = (int)Math.Floor(startAngle / 90); // 弧起点顺时针度数除以90度得到对应第几象限
            // Whole quadrant indices drive the loop, so only axis extremes the arc crosses are added.
            var stepCount = (int)Math.Floor(endAngle / 90) - startPos; // 弧终点顺时针度除以90得到对应第几象限，加上起点得到跨越象限数

            // The starting box covers only the two end points. The loop below widens it by the
            // axis extremes the arc passes.
            var fleft = Math.Min(startPoint.X, endPoint.X);
            var fright = Math.Max(startPoint.X, endPoint.X);
            var ftop = Math.Min(startPoint.Y, endPoint.Y);
            var fbottom = Math.Max(startPoint.Y, endPoint.Y);

            // Each pass takes the next axis extreme in order right, top, left, bottom, starting
            // after the quadrant that holds the start angle.
            for (var i = 0; i < stepCount; i++) {
                // The double modulo keeps the index in 0..3 even when startPos is negative; for
                // example, startPos -2 gives ((-1)%4+4)%4 = 3. For start 350 and end 10, end
                // becomes 370, startPos is 3 and stepCount is 4-3 = 1, so only points[0], the +x
                // extreme, is added.
                var index = ((startPos + i + 1) % 4 + 4) % 4;
                var pt = points[index];
                fleft = Math.Min(fleft, pt.X);
                fright = Math.Max(fright, pt.X);
                ftop = Math.Min(ftop, pt.Y);
                fbottom = Math.Max(fbottom, pt.Y);
            }

            // Left+Right is twice the centre x and Top+Bottom twice the centre y, so halving them
            // moves the origin-centred box onto the ellipse. For bounds (10,20,100,50) and the arc
            // 0..90, the end points are (50,0) and about (0,25), points[1] is added, and the
            // result is Rect(60,45,50,25).
            var radiusX = ellipseRect.Left + ellipseRect.Right;
            var radiusY = ellipseRect.Top + ellipseRect.Bottom;

            return new Rect(fleft + radiusX / 2, ftop + radiusY / 2, fright - fleft, fbottom - ftop);
        }

        /// <summary>
        /// 取椭圆和从原点引出的射线的交点
        /// 函数来自IceGL源码
        /// </summary>
        /// <param name="a">椭圆X轴半径，单位像素</param>
        /// <param name="b">椭圆Y轴半径，单位像素</param>
        /// <param name="angle">椭圆和从原点引出的射线的角度，以度为单位</param>
        /// <returns>椭圆和从原点引出的射线的交点</returns>
        private static Point GetEllipseLineOrbitalNode(double a, double b, double angle) {
            angle %= 360;
            // n is the slope of the ray. At exactly 90 degrees, Math.Tan returns a very large
            // finite number, so nX below comes out near zero but not exactly zero.
            var n = Math.Tan(angle * Math.PI / 180);

            // 以象限为单位求解
            var a2 = a * a;
            var b2 = b * b;
            // Substituting y = n·x into x²/a² + y²/b² = 1 gives x² = a²b²/(b²+n²a²). Only the
            // positive root is taken here, and its sign is fixed afterwards.
            var nX = Math.Sqrt(a2 * b2 / (b2 + n * n * a2));

            // 根据象限判断需要向负坐标轴移动
            if (angle < 270 && angle > 90) {
                nX = -nX;
            }

            var nY = nX * n;
            return new Point(nX, nY);
        }

        #endregion HMI兼容函数
    }
}
