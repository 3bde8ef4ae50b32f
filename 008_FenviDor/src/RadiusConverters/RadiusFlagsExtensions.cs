/*
 * Packs a radius model's corner settings into a uint border word: the radius type sets bit 8 or
 * bit 9, the rounded radius fills bits 12 to 21, and a disabled radius gives 0.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components;

namespace RadiusConverters
{
    static class RadiusFlagsExtensions
    {
        public static uint GetRadiusFlags(this object a)
        {
            uint border = 0;

            if (GetUseRadius(a))
            {
                var radiusType = GetRadiusType(a);
                // Only Radius (bit 8) and Line (bit 9) are encoded; any other type
                // returns 0 and carries no radius bits.
                if (radiusType == FenviDor.GraphicsDesigner.Presentation.Media.RadiusType.Radius)
                    border |= 256;
                else if (radiusType == FenviDor.GraphicsDesigner.Presentation.Media.RadiusType.Line)
                    border |= 512;
                else
                    return border;

                // Convert.ToUInt32 rounds to nearest and throws OverflowException on negative
                // radii; the mask keeps the low ten bits, so Radius 10.4 with type Radius gives
                // 256 | (10 << 12) = 41216, and a radius of 1030 wraps to 6.
                border |= (ConvertToUInt(GetRadius(a)) & 1023) << 12;
            }
            else
                border = 0;

            return border;
        }

        #region General Props
        static bool GetUseRadius(object a) => ((FenviDor.Hmi.Models.Components.IGraphicRadiusModel)a).UseRadius;
        static FenviDor.GraphicsDesigner.Presentation.Media.RadiusType GetRadiusType(object a) => ((FenviDor.Hmi.Models.Components.IGraphicRadiusModel)a).RadiusType;
        static double GetRadius(object a) => ((FenviDor.Hmi.Models.Components.IGraphicRadiusModel)a).Radius;
        static uint ConvertToUInt(double a) => System.Convert.ToUInt32(a);
        #endregion
    }
}
