/*
 * Builds a shadow struct from a shadow model, taking the offsets from ShadowX and ShadowY and the
 * color from ColorHelper.ToColor with the caller's alpha. The Win32 variant repackages that
 * result, turning the offset into a TPoint.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Win32;

namespace ShadowFactories
{
    static class ShadowExtensions
    {
        public static FenviDor.Build.Common.Structs.TShadow ToShadowStruct(this object a, int alpha, bool argb)
        {
            // A disabled shadow returns a freshly constructed TShadow with no offset or color set
            // here.
            if (!GetUseShadow(a))
                return new FenviDor.Build.Common.Structs.TShadow();
            var shadow = new FenviDor.Build.Common.Structs.TShadow();
            // Convert.ToInt16 rounds the double offsets to nearest and throws OverflowException
            // outside -32768 to 32767.
            shadow.Offset._x = System.Convert.ToInt16(GetShadowX(a));
            shadow.Offset._y = System.Convert.ToInt16(GetShadowY(a));
            shadow._c = Torvoto.Presentation.ColorHelper.ToColor(GetShadowColor(a), alpha, argb);
            return shadow;
        }

        public static FenviDor.GraphicsDesigner.Presentation.Win32.TShadow ToWin32ShadowStruct(this object a, int alpha)
        {
            // argb is passed as false here, so the color always uses that ColorHelper mode
            // whatever the caller wants.
            if (a.ToShadowStruct(alpha, false) is FenviDor.Build.Common.Structs.TShadow source)
            {
                var target = new FenviDor.GraphicsDesigner.Presentation.Win32.TShadow();
                target._c = source._c;
                target._offs = new TPoint(source.Offset._x, source.Offset._y);
                return target;
            }
            return default(FenviDor.GraphicsDesigner.Presentation.Win32.TShadow);
        }

        static bool GetUseShadow(object a) => ((FenviDor.Hmi.Models.Components.IGraphicShadowModel)a).UseShadow;
        static double GetShadowX(object a) => ((FenviDor.Hmi.Models.Components.IGraphicShadowModel)a).ShadowX;
        static double GetShadowY(object a) => ((FenviDor.Hmi.Models.Components.IGraphicShadowModel)a).ShadowY;
        static string GetShadowColor(object a) => ((FenviDor.Hmi.Models.Components.IGraphicShadowModel)a).ShadowColor;
    }
}
