using System;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components;

namespace GraphicRadius
{
    internal static class RadiusExtensions
    {
        public static uint EncodeRadius(this object smt)
        {
            uint result = 0;
            // When rounding is off, or the kind is neither Radius (round) nor Line (chamfer), the result stays 0.
            if (GetUseRadius(smt))
            {
                RadiusType radiusType = GetRadiusType(smt);
                if (radiusType == RadiusType.Radius)
                {
                    // Radius sets bit 8 (256) and Line sets bit 9 (512). The radius sits in bits
                    // 12-21, so a radius of 5 encodes as 256 | (5 << 12) = 20736.
                    result = 256u;
                    // The mask keeps only the low 10 bits, so a radius above 1023 wraps instead of
                    // failing. For example, 1030 is stored as 6.
                    result |= (ToUnsignedInt(GetRadius(smt)) & 0x3FFu) << 12;
                }
                else if (radiusType == RadiusType.Line)
                {
                    result = 512u;
                    result |= (ToUnsignedInt(GetRadius(smt)) & 0x3FFu) << 12;
                }
            }
            return result;
        }

        internal static bool GetUseRadius(object smt)
        {
            return ((IGraphicRadiusModel)smt).UseRadius;
        }

        internal static RadiusType GetRadiusType(object smt)
        {
            return ((IGraphicRadiusModel)smt).RadiusType;
        }

        internal static double GetRadius(object smt)
        {
            return ((IGraphicRadiusModel)smt).Radius;
        }
        
        internal static uint ToUnsignedInt(double result)
        {
            // Convert.ToUInt32 rounds half to even and throws OverflowException for negative
            // radii.
            return Convert.ToUInt32(result);
        }
    }
}
