/*
 * Extension methods copy the left and top edges and the computed width and height of two position
 * types into a fresh GraphicsPositionDto. The lock-aware variants also carry the lock status over,
 * and the scaled variants multiply only the size. Two lookup methods turn small integer codes into
 * other integers through fixed switch tables. Nothing is shared between calls, so the methods can
 * be called in any order.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Transform.Fd2000.Data;
using PositionWithLockStatus = FenviDor.Hmi.Transform.Fd2000.Data.PositionWithLockStatus;

namespace PositionMapping
{
    /// <summary>
    /// 掌握 Studio2000 编辑器的数据格式：绘图组件（数据模型基本类型或所在名称空间不同）。
    /// </summary>
    internal static class PositionDtoMapper
    {
        #region Methods (6)

        // Public Methods (6) 

        /// <summary>
        /// 转换操作数系统的 Position 与 GraphicsPositionDto
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GraphicsPositionDto ToDtoWithLock([NotNull] this PositionWithLockStatus position)
        {
            // An extension method can be invoked on a null reference and the NotNull attribute
            // does not stop that at run time, so this check is what raises ArgumentNullException
            // instead of a null dereference further down.
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            // Building on Default() means any DTO field not assigned below keeps whatever value
            // Default() supplies.
            GraphicsPositionDto dto = GraphicsPositionDto.Default();
            dto.X = position.Left;
            dto.Y = position.Top;
            // Width and height come from GetWidth and GetHeight rather than from stored fields, so
            // the DTO gets the same size the position reports.
            dto.Width = position.GetWidth();
            dto.Height = position.GetHeight();
            // Only the two lock-aware mappings copy LockStatus; the plain Position mappings leave
            // IsLocked at its default.
            dto.IsLocked = position.LockStatus;
            return dto;
        }

        /// <summary>
        /// 转换操作数系统的 Position 与 GraphicsPositionDto，同时缩放大小
        /// </summary>
        /// <param name="position"></param>
        /// <param name="scaleW"></param>
        /// <param name="scaleH"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GraphicsPositionDto ToDtoWithLockScaled([NotNull] this PositionWithLockStatus position, double scaleW,
            double scaleH)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            GraphicsPositionDto dto = GraphicsPositionDto.Default();
            dto.X = position.Left;
            dto.Y = position.Top;
            // Only the size is scaled and X and Y are copied as they are, so the element keeps its
            // top-left corner; for example, a width of 40 with scaleW 0.5 gives 20. The factors
            // are not checked, so a zero or negative factor passes straight into Width or Height.
            dto.Width = position.GetWidth()*scaleW;
            dto.Height = position.GetHeight()*scaleH;
            dto.IsLocked = position.LockStatus;
            return dto;
        }

        /// <summary>
        /// 转换业务系统的 Position 与 GraphicsPositionDto
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GraphicsPositionDto ToDto([NotNull] this Position position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            // Position has no lock status here, so IsLocked is never assigned and keeps the value
            // from Default().
            GraphicsPositionDto dto = GraphicsPositionDto.Default();
            dto.X = position.Left;
            dto.Y = position.Top;
            dto.Width = position.GetWidth();
            dto.Height = position.GetHeight();
            return dto;
        }

        /// <summary>
        /// 转换业务系统的 Position 与 GraphicsPositionDto，同时缩放大小
        /// </summary>
        /// <param name="position"></param>
        /// <param name="scaleW"></param>
        /// <param name="scaleH"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GraphicsPositionDto ToDtoScaled([NotNull] this Position position, double scaleW, double scaleH)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            GraphicsPositionDto dto = GraphicsPositionDto.Default();
            dto.X = position.Left;
            dto.Y = position.Top;
            // Same rule as the lock-aware scaled variant: the width and height factors apply
            // independently, and the position is not scaled.
            dto.Width = position.GetWidth()*scaleW;
            dto.Height = position.GetHeight()*scaleH;
            return dto;
        }

        /// <summary>
        /// 转换均分对齐标志与上下左右居中标志
        /// </summary>
        /// <param name="averageAlignment"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetStepValue(int averageAlignment)
        {
            // The initial 0 is never returned, because every case, including default, overwrites
            // it.
            var alignment = 0;
            // Codes 0, 1 and 2 map in reverse order to 2, 1 and 0. Any other code, negative ones
            // included, falls to default and gives 2, the same result as code 0.
            switch (averageAlignment)
            {
                case 0:
                    alignment = 2;
                    break;
                case 1:
                    alignment = 1;
                    break;
                case 2:
                    alignment = 0;
                    break;
                default:
                    alignment = 2;
                    break;
            }
            return alignment;
        }

        /// <summary>
        /// 转换线宽等级与对应数值
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetBandValue(int width)
        {
            int result;
            // The levels map 0→0, 1→20, 2→50, 3→80 and 4→100; for example, 3 yields 80. Any value
            // outside 0–4, such as 5 or -1, yields 0, so it cannot be told apart from level 0.
            switch (width)
            {
                case 0:
                    result = 0;
                    break;
                case 1:
                    result = 20;
                    break;
                case 2:
                    result = 50;
                    break;
                case 3:
                    result = 80;
                    break;
                case 4:
                    result = 100;
                    break;
                default:
                    result = 0;
                    break;
            }
            return result;
        }

        #endregion Methods

    }
}
