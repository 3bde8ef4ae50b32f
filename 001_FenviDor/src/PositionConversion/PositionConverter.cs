/*
 * Extension methods turn source positions into graphics position objects, taking X and Y from Left
 * and Top and width and height from the position's own getters. Only the variants that take a
 * position with lock status copy the lock flag. The scaled variants multiply width and height and
 * leave X and Y as they are. Two lookups map small integer codes to fixed output values, with a
 * fallback for anything out of range.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Transform.Fd2000.Data;

namespace PositionConversion
{
    internal static class PositionConverter
    {
        public static FenviDor.GraphicsDesign.GraphicsPositionDto ToLockedGraphicsPosition([NotNull] this PositionWithLockStatus position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            var result = FenviDor.GraphicsDesign.GraphicsPositionDto.Default();
            result.X = position.Left;
            result.Y = position.Top;
            result.Width = position.GetWidth();
            result.Height = position.GetHeight();
            result.IsLocked = position.LockStatus;
            return result;
        }

        public static FenviDor.GraphicsDesign.GraphicsPositionDto ToScaledLockedGraphicsPosition([NotNull] this PositionWithLockStatus position, double horizontalOffSet, double verticalOffset)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            var result = FenviDor.GraphicsDesign.GraphicsPositionDto.Default();
            result.X = position.Left;
            result.Y = position.Top;
            // Only the size is multiplied and the origin stays put, so a box at 10,10 with width
            // 100 and a factor of 2 keeps X 10 and becomes 200 wide.
            result.Width = position.GetWidth()*horizontalOffSet;
            result.Height = position.GetHeight()*verticalOffset;
            result.IsLocked = position.LockStatus;
            return result;
        }

        public static FenviDor.GraphicsDesign.GraphicsPositionDto ToGraphicsPosition([NotNull] this Position position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            // IsLocked is not set here and keeps whatever value Default() gives.
            var result = FenviDor.GraphicsDesign.GraphicsPositionDto.Default();
            result.X = position.Left;
            result.Y = position.Top;
            result.Width = position.GetWidth();
            result.Height = position.GetHeight();
            return result;
        }

        public static FenviDor.GraphicsDesign.GraphicsPositionDto ToScaledGraphicsPosition([NotNull] this Position position, double horizontalOffSet, double verticalOffset)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            var result = FenviDor.GraphicsDesign.GraphicsPositionDto.Default();
            result.X = position.Left;
            result.Y = position.Top;
            result.Width = position.GetWidth() * horizontalOffSet;
            result.Height = position.GetHeight() * verticalOffset;
            return result;
        }

        /// <summary>
        /// Maps 0 through 4 to 0, 20, 50, 80 and 100. Any other value, including a negative one,
        /// falls through to 0.
        /// </summary>
        public static int ResolveLevel(int value)
        {
            switch (value)
            {
                case 0:
                    return 0;
                case 1:
                    return 20;
                case 2:
                    return 50;
                case 3:
                    return 80;
                case 4:
                    return 100;
            }
            return 0;
        }
        /// <summary>
        /// Reverses the range 0 through 2, so 0 gives 2 and 2 gives 0. Values outside the range
        /// give 2, the same result as 0.
        /// </summary>
        public static int ResolveCode(int value)
        {
            switch (value)
            {
                case 0:
                    return 2;
                case 1:
                    return 1;
                case 2:
                    return 0;
            }
            return 2;
        }
    }
}
