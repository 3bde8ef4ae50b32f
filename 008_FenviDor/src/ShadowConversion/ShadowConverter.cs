/*
 * Converts a shadow model into a TShadow that holds an x/y offset and a converted colour, and can
 * map that shadow onto the Win32 TShadow layout.
 */
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components;
using System;
using Win32 = FenviDor.GraphicsDesigner.Presentation.Win32;

namespace ShadowConversion
{
    internal static class ShadowConverter
    {
        public static TShadow ToShadow(this object a, int aa, bool bb)
        {
            IGraphicShadowModel model = (IGraphicShadowModel)a;
            // With the shadow off, a default TShadow is returned, with no offset or colour filled
            // in.
            if (true != model.UseShadow)
                return new TShadow();
            TShadow r = new TShadow();
            // Convert.ToInt16 throws if an offset falls outside the short range.
            r.Offset._x = Convert.ToInt16(model.ShadowX);
            r.Offset._y = Convert.ToInt16(model.ShadowY);
            r._c = ColorHelper.ToColor(model.ShadowColor, aa, bb);
            return r;
        }

        public static Win32.TShadow ToWin32Shadow(this object a, int a0)
        {
            TShadow aa = default(TShadow);
            Win32.TShadow bb = default(Win32.TShadow);
            // The Win32 form always passes false as the colour helper's last argument, and
            // forwards a0 as its int argument.
            aa = a.ToShadow(a0, false);
            bb = new Win32.TShadow();
            bb._c = aa._c;
            bb._offs = new Win32.TPoint(aa.Offset._x, aa.Offset._y);
            return bb;
        }
    }
}
