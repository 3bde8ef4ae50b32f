/*
 * Packs a rotatable model's rotate position and angle into one unsigned flag value, which can then
 * be wrapped in a TRotate struct. GetRotateFlags does the packing, and ToRotateStruct calls it and
 * copies the result into _flag.
 */
namespace GraphicsRotateFlags {
    using System;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.Hmi.Models.Components;
    using System.Runtime.CompilerServices;
    
    
    internal static class RotateFlagsMapper {
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static zHD0Hsxdx5UjbWjDJos.RotateFlagSet GetRotateFlags(this object model) {
            IGraphicRotateModel rotateModel = ((IGraphicRotateModel)(model));
            // Value starts at 1, so bit 0 is set for every position. Center keeps just that bit
            // and adds nothing more.
            zHD0Hsxdx5UjbWjDJos.RotateFlagSet flags = new zHD0Hsxdx5UjbWjDJos.RotateFlagSet() { Value = 1 };
            RotatePositionType position = rotateModel.RotatePosition;
            // The horizontal side sets 256 or 512 and the vertical side sets 4096 or 8192. Corner
            // positions set one of each, for example LeftBottom gives 1 | 256 | 8192.
            switch (position) {
                case RotatePositionType.LeftTop:
                    flags.Value |= 256;
                    flags.Value |= 4096;
                    break;
                case RotatePositionType.Left:
                    flags.Value |= 256;
                    break;
                case RotatePositionType.LeftBottom:
                    flags.Value |= 256;
                    flags.Value |= 8192;
                    break;
                case RotatePositionType.Center:
                    break;
                case RotatePositionType.Top:
                    flags.Value |= 4096;
                    break;
                case RotatePositionType.Bottom:
                    flags.Value |= 8192;
                    break;
                case RotatePositionType.Right:
                    flags.Value |= 512;
                    break;
                case RotatePositionType.RightTop:
                    flags.Value |= 512;
                    flags.Value |= 4096;
                    break;
                case RotatePositionType.RightBottom:
                    flags.Value |= 512;
                    flags.Value |= 8192;
                    break;
                default:
                    throw new System.InvalidOperationException(string.Concat("数据类型未知:", position.ToString()));
            }
            // The angle is masked to its low nine bits (0 to 511) and shifted to start at bit 16.
            // For example, RightTop at angle 90 gives 1 | 512 | 4096 | (90 << 16) = 5902849. An
            // angle of 600 would be stored as 88. A negative angle makes Convert.ToUInt32 throw
            // OverflowException.
            flags.Value |= ((511 & System.Convert.ToUInt32(rotateModel.Angle)) << 16);
            return flags;
        }
        
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static TRotate ToRotateStruct(this object model) {
            zHD0Hsxdx5UjbWjDJos.RotateFlagSet flags = GetRotateFlags(model);
            // Fields of TRotate other than _flag keep their default values.
            TRotate rotate = default(TRotate);
            rotate._flag = flags.Value;
            return rotate;
        }
    }
}
