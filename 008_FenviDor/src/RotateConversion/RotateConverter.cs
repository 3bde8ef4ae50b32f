/*
 * Encodes a rotate model's pivot position and angle into a TRotate flag word, and can copy that
 * word into the Win32 TRotate layout. Bit 0 is always set. 0x100 marks a left pivot and 0x200 a
 * right one, while 0x1000 marks top and 0x2000 bottom. A centred axis gets no bit, and the angle
 * sits from bit 16 up.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components;
using System;
using Win32 = FenviDor.GraphicsDesigner.Presentation.Win32;

namespace RotateConversion
{
    internal static class RotateConverter
    {
        public static TRotate ToRotate(this object a)
        {
            IGraphicRotateModel model = (IGraphicRotateModel)a;
            TRotate r = new TRotate
            {
                _flag = 1u
            };
            // Center adds no position bits, so it is told apart from the other positions only by
            // the absence of their bits.
            switch (model.RotatePosition)
            {
                case RotatePositionType.LeftTop:
                    {
                        r._flag |= 0x100u | 0x1000u;
                        break;
                    }
                case RotatePositionType.LeftCenter:
                    {
                        r._flag |= 0x100u;
                        break;
                    }
                case RotatePositionType.LeftBottom:
                    {
                        r._flag |= 0x100u | 0x2000u;
                        break;
                    }
                case RotatePositionType.Center:
                    {
                        break;
                    }
                case RotatePositionType.CenterTop:
                    {
                        r._flag |= 0x1000u;
                        break;
                    }
                case RotatePositionType.CenterBottom:
                    {
                        r._flag |= 0x2000u;
                        break;
                    }
                case RotatePositionType.RightCenter:
                    {
                        r._flag |= 0x200u;
                        break;
                    }
                case RotatePositionType.RightTop:
                    {
                        r._flag |= 0x200u | 0x1000u;
                        break;
                    }
                case RotatePositionType.RightBottom:
                    {
                        r._flag |= 0x200u | 0x2000u;
                        break;
                    }
                default:
                    // Any position not listed throws, so no flag word is produced for it.
                    throw new InvalidOperationException("数据类型未知:" + model.RotatePosition.ToString());
            }
            // The angle is cut to 9 bits, 0 to 511. For example, LeftTop at 90 gives 1 | 0x100 |
            // 0x1000 | (90 << 16) = 0x5A1101, while 512 wraps to 0.
            r._flag |= (0x1FFu & Convert.ToUInt32(model.Angle)) << 16;
            return r;
        }

        /// <summary>
        /// Builds the flag word through ToRotate and copies only _flag, so both structs carry the
        /// same bits.
        /// </summary>
        public static Win32.TRotate ToWin32Rotate(this object a)
        {
            TRotate aa = default(TRotate);
            Win32.TRotate bb = default(Win32.TRotate);
            aa = a.ToRotate();
            bb._flag = aa._flag;
            return bb;
        }
    }
}
