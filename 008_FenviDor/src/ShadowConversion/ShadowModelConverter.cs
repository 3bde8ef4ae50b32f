/*
 * Turns a graphic shadow model into a ShadowHolder carrying an offset and a colour. ToShadowStruct
 * then copies that holder into the Win32 TShadow struct. When UseShadow is false, a fresh
 * ShadowHolder is returned without offset or colour set, so the struct takes that holder's initial
 * values.
 */
using System;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi.Models.Components;
namespace ShadowConversion
{
    static class ShadowModelConverter
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ShadowHolder ToShadowModel(this object shadowModel, int adjustedColor, bool reverseColor)
        {
            if (!((FenviDor.Hmi.Models.Components.IGraphicShadowModel)shadowModel).UseShadow)
                return new ShadowHolder();

            var shadow = new ShadowHolder();
            ((ItemDescriptor)(shadow.GetOffset())).X = Convert.ToInt16(((FenviDor.Hmi.Models.Components.IGraphicShadowModel)shadowModel).ShadowX);
            ((ItemDescriptor)(shadow.GetOffset())).Y = Convert.ToInt16(((FenviDor.Hmi.Models.Components.IGraphicShadowModel)shadowModel).ShadowY);
            // The model colour is mapped through the adjusted colour and optionally reversed.
            shadow.Color = Torvoto.Presentation.ColorHelper.ToColor(((FenviDor.Hmi.Models.Components.IGraphicShadowModel)shadowModel).ShadowColor, adjustedColor, reverseColor);
            return shadow;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.GraphicsDesigner.Presentation.Win32.TShadow ToShadowStruct(this object shadowModel, int adjustedColor)
        {
            // False is passed for reverseColor, so struct colours are never reversed.
            ShadowHolder shadow = shadowModel.ToShadowModel(adjustedColor, false);
            FenviDor.GraphicsDesigner.Presentation.Win32.TShadow result = default(FenviDor.GraphicsDesigner.Presentation.Win32.TShadow);
            result._c = shadow.Color;
            // The offset is read back from the holder, so a disabled shadow yields the holder's
            // initial offset.
            result._offs = new FenviDor.GraphicsDesigner.Presentation.Win32.TPoint(((ItemDescriptor)(shadow.GetOffset())).X, ((ItemDescriptor)(shadow.GetOffset())).Y);
            return result;
        }
    }
}
