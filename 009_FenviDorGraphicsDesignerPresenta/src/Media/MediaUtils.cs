using System;
using FenviDor.GraphicsDesigner.Presentation.Win32;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
    /// <summary>
    /// Packs a rotation for the native drawing library, in the layout of the device image's
    /// rotation word.
    /// </summary>
    public static class MediaUtils
    {
        /// <summary>
        /// Bit 0 always set; left anchor bit 8, right bit 9; top bit 12, bottom bit 13; the angle,
        /// rounded and kept to 0-359 degrees, from bit 16.
        /// </summary>
        public static TRotate GetTRotate(RotatePositionType rotatePositionType, double angle)
        {
            uint flag = 0x1;
            switch (rotatePositionType)
            {
                case RotatePositionType.LeftTop:
                    flag |= 0x100 | 0x1000;
                    break;
                case RotatePositionType.CenterTop:
                    flag |= 0x1000;
                    break;
                case RotatePositionType.RightTop:
                    flag |= 0x200 | 0x1000;
                    break;
                case RotatePositionType.LeftCenter:
                    flag |= 0x100;
                    break;
                case RotatePositionType.RightCenter:
                    flag |= 0x200;
                    break;
                case RotatePositionType.LeftBottom:
                    flag |= 0x100 | 0x2000;
                    break;
                case RotatePositionType.CenterBottom:
                    flag |= 0x2000;
                    break;
                case RotatePositionType.RightBottom:
                    flag |= 0x200 | 0x2000;
                    break;
            }
            double degrees = double.IsNaN(angle) ? 0d : Math.Round(angle) % 360d;
            if (degrees < 0d)
            {
                degrees += 360d;
            }
            flag |= ((uint)degrees & 0x1FF) << 16;
            return new TRotate { _flag = flag };
        }
    }
}
