/*
 * Packs a radius model's settings into one uint flag word, made of a type bit plus the radius
 * value in bits 12 to 21.
 */
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components;
using System;

namespace Numerics
{
    internal static class RadiusConverter
    {
        public static uint GetRadiusFlags(this object a)
        {
            uint r = 0u;
            IGraphicRadiusModel model = (IGraphicRadiusModel)a;
            // Returns 0 when radius is off, or when the type is neither Radius nor Line, so no
            // radius bits are set.
            if (!model.UseRadius)
                return r;
            switch (model.RadiusType)
            {
                case RadiusType.Radius:
                    {
                        r = 0x100u;
                        break;
                    }
                case RadiusType.Line:
                    {
                        r = 0x200u;
                        break;
                    }
                default:
                    return r;
            }
            // Only the low 10 bits of the radius are kept, 0 to 1023. For example, type Radius
            // with radius 20 gives 0x100 | (20 << 12) = 0x14100.
            r |= (Convert.ToUInt32(model.Radius) & 0x3FFu) << 12;
            return r;
        }
    }
}
