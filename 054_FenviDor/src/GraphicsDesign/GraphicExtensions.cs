/*
 * Extension methods that build a WPF Rect or Size from an IPosition's X, Y, Width and Height, and
 * a TRotate from an IRotate via MediaUtils.GetTRotate. Each method throws ArgumentNullException on
 * a null receiver before reading any member.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
 

namespace FenviDor.GraphicAdapters
{
    /// <summary>
    /// 图形扩展。
    /// </summary>
    internal static class GraphicExtensions
    {
        #region Public Methods

        /// <summary>
        /// 返回 IPosition 的矩形边界。
        /// </summary>
        public static Rect GetBounds([NotNull] this IPosition position)
        {
            if (position == null) throw new ArgumentNullException("position");

            // The WPF Rect constructor throws ArgumentException if Width or Height is negative.
            return new Rect(position.X, position.Y, position.Width, position.Height);
        }

        /// <summary>
        /// 返回 IPosition 的大小。
        /// </summary>
        public static Size GetSize([NotNull] this IPosition position)
        {
            if (position == null) throw new ArgumentNullException("position");

            // As with Rect, a negative Width or Height makes the Size constructor throw.
            return new Size(position.Width, position.Height);
        }

        /// <summary>
        /// 获取旋转角类型
        /// </summary>
        public static TRotate GetRotate([NotNull] this IRotate rotate)
        {
            if (rotate == null) throw new ArgumentNullException("rotate");

            // RotatePosition goes through FromDto first, so GetTRotate gets the converted value
            // together with the raw Angle.
            return MediaUtils.GetTRotate(rotate.RotatePosition.FromDto(), rotate.Angle);
        }
        #endregion
    }
}
