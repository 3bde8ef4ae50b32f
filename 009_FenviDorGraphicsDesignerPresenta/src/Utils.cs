namespace FenviDor.GraphicsDesigner.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// 图形工具。
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The points of a poly line as the device draws them: each point on whole pixels, in the same order
        /// and number. The line builders call it again after putting both ends on an average, which can fall
        /// between two pixels.
        /// </summary>
        public static IEnumerable<Point> GetPointsForPolyLine(this IEnumerable<Point> points)
        {
            return points.Select(point => new Point(Math.Round(point.X), Math.Round(point.Y)));
        }
    }
}
