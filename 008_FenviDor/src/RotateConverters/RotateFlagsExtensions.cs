/*
 * Encodes a rotate model's pivot position and angle into the _flag word of a TRotate struct, and
 * copies that word into the Win32 TRotate variant. The position chooses a horizontal bit (256
 * left, 512 right) and a vertical bit (4096 top, 8192 bottom), and center adds neither. The angle
 * fills bits 16 to 24.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace RotateConverters
{
    static class RotateFlagsExtensions
    {
        public static TRotate ToRotateStruct(this object a)
        {
            var rotate = new TRotate() { _flag = 0 };

            if (GetRotatePosition(a) is FenviDor.GraphicsDesigner.Presentation.Media.RotatePositionType type)
            {
                if (type == RotatePositionType.LeftTop)
                    rotate._flag |= 256 | 4096;
                else if (type == RotatePositionType.CenterTop)
                    rotate._flag |= 4096;
                else if (type == RotatePositionType.RightTop)
                    rotate._flag |= 512 | 4096;
                else if (type == RotatePositionType.LeftCenter)
                    rotate._flag |= 256;
                else if (type == RotatePositionType.Center)
                    rotate._flag |= 0;
                else if (type == RotatePositionType.RightCenter)
                    rotate._flag |= 512;
                else if (type == RotatePositionType.LeftBottom)
                    rotate._flag |= 256 | 8192;
                else if (type == RotatePositionType.CenterBottom)
                    rotate._flag |= 8192;
                else if (type == RotatePositionType.RightBottom)
                    rotate._flag |= 512 | 8192;
                else
                    throw new System.InvalidOperationException("数据类型未知:" + GetRotatePosition(a).ToString());
                // Only angle & 511 is kept, and Convert.ToUInt32 throws on negative angles;
                // RightBottom at 90 degrees gives 8704 | (90 << 16) = 5906944 before bit 0 is
                // added.
                rotate._flag |= (511 & ConvertToUInt32(GetAngle(a))) << 16;
            }
            // Bit 0 is set in every returned value, including Center with angle 0.
            rotate._flag |= 0X1;
            return rotate;
        }

        public static FenviDor.GraphicsDesigner.Presentation.Win32.TRotate ToWin32RotateStruct(this object a)
        {
            var source = ToRotateStruct(a);
            var target = new FenviDor.GraphicsDesigner.Presentation.Win32.TRotate();
            // Only _flag is copied, so both structs carry the same encoding.
            target._flag = source._flag;
            return target;
        }

        #region General Propeties

        static FenviDor.GraphicsDesigner.Presentation.Media.RotatePositionType GetRotatePosition(object a) => ((FenviDor.Hmi.Models.Components.IGraphicRotateModel)a).RotatePosition;
        static double GetAngle(object a) => ((FenviDor.Hmi.Models.Components.IGraphicRotateModel)a).Angle;
        static uint ConvertToUInt32(double a) => System.Convert.ToUInt32(a);
        #endregion
    }
}
