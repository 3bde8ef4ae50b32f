/*
 * Builds the shadow record for one graph state: it is filled only when the state exists and has
 * shadow effects on, and otherwise keeps its default values.
 */
namespace ShadowBuildHelpers
{
    using BuildContexts;
    using Torvoto.Presentation;
    using FenviDor.Build;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;


    internal static class ShadowBuildHelpers2
    {
        public static TShadow BuildShadow(this GraphStateModel s, IBuildContext a_builder)
        {
            var shadow = new TShadow();
            var device = a_builder.Services.HmiProjectService().GetLocalDevice();

            if (s != null && s.UseShadowEffects)
            {
                // short.Parse throws on text that is not a whole number from -32768 to 32767, so
                // "40000" throws here.
                shadow.Offset._x = short.Parse(s.ShadowOffsetX);
                shadow.Offset._y = short.Parse(s.ShadowOffsetY);
                shadow._c = s.ShadowColor.ToColor(device.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
            }

            return shadow;
        }
    }
}
