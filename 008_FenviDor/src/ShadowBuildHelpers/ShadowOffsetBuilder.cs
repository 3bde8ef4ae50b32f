/*
 * Converts a switch state's shadow settings into a TShadow, using the target device's color depth
 * from the build context to encode the shadow color.
 */
using System;
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;

namespace ShadowBuildHelpers
{
    internal static class ShadowOffsetBuilder
    {
        public static TShadow CreateShadow(this Object state, Object context)
        {
            TShadow result = new TShadow();
          // The context cast chain runs before the state check, so the context must resolve to a
          // device even when no shadow is built.
          var device = ((FenviDor.Hmi.Device.ILocalDevice)((FenviDor.Hmi.Device.IReadonlyDeviceService)((DeviceHosting.StudioServiceContainer)((BuildContexts.BuildContext)context).Services).GetHmiProjectBuilder()).GetLocalDevice());

            // With no state or shadows off, the default TShadow is returned.
            if(state != default && ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel)state).UseShadowEffects)
            {
        var ss = ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel)state).ShadowOffsetX;
              // short.Parse throws on text outside -32768..32767 or not an integer; "4" gives 4.
              result.Offset._x = short.Parse(ss);
          var sh = ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel)state).ShadowOffsetY;
          result.Offset._y = short.Parse(sh);
          var shaw = ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel)state).ShadowColor;
        result._c = ColorHelper.ToColor(shaw, device.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel());
        }
          return result;
        }
    }
}
