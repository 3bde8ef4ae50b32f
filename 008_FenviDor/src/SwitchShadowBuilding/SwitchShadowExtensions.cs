/*
 * Helpers for a switch's graph property: one resolves a build id for the graph at a given size,
 * and two look up a state by its Index. HasStateWithIndex reports whether that state has shadow
 * effects, and BuildShadow turns its offsets and color into a TShadow. Both use the same test, so
 * a caller can check with HasStateWithIndex before building.
 */
using System;
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components;
using System.Linq;

namespace SwitchShadowBuilding
{
    internal static class SwitchShadowExtensions
    {
        public static UInt32 ResolveBuildId(this Object graphProperty, System.Windows.Size size, Object resolver)
        {
            UInt32 buildId = default(UInt32);

            // When the graph is not used, the id is 0 and the resolver is never called.
            if(((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graphProperty).UseGraph)
            {

            // The state list goes to the resolver only when at least one state can change border
            // or fill; otherwise null is passed in its place.
            if(((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graphProperty).GraphStateInfos.Any(t => t.CanChangeBorder || t.CanChangeFill))
                        {
            buildId = ((BuildResolvers.GraphIdResolver)resolver).GetBuildId(((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graphProperty).Id, size, ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graphProperty).GraphStateInfos);
            }
                    else {
                    buildId = ((BuildResolvers.GraphIdResolver)resolver).GetBuildId(((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graphProperty).Id, size, null);
                }
        }
        else
        {
        buildId = 0u;
        }
        return buildId;
        }
        public static TShadow BuildShadow(this Object graphProperty, Int32 stateIndex, Object context)
        {
            TShadow result = new TShadow();

            Int32 index = stateIndex;

            if(((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graphProperty).UseGraph)
            {
          // The device is only needed for its ColorBits, so it is fetched only when the graph is
          // in use.
          var device = ((FenviDor.Hmi.Device.ILocalDevice)((FenviDor.Hmi.Device.IReadonlyDeviceService)((DeviceHosting.StudioServiceContainer)((BuildContexts.BuildContext)context).Services).GetHmiProjectBuilder()).GetLocalDevice());
        // stateIndex is matched against each state's Index value, not its list position; with
        // duplicate indices the first match wins.
        var model = ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graphProperty).GraphStateInfos.FirstOrDefault(t => t.Index == index);
        // A missing state or one without shadow effects leaves the default offset and color.
        if(model != null && model.UseShadowEffects)
        {
          var ss = model.ShadowOffsetX;
              // Offsets are stored as strings and parsed with short.Parse, which throws on
              // non-numeric or out-of-range text.
              result.Offset._x = short.Parse(ss);
          var sh = model.ShadowOffsetY;
          result.Offset._y = short.Parse(sh);
          var shaw = model.ShadowColor;
        // The encoded color depends on the device's ColorBits and on whether the current model
        // uses BGR ordering.
        result._c = ColorHelper.ToColor(shaw, device.ColorBits, FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel());
        }
            }
      return result;
        }
        public static Boolean HasStateWithIndex(this Object graphProperty, Int32 stateIndex)
        {
            var index = stateIndex;

            if(
            ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graphProperty).UseGraph 
                        )
            {
            var model = ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)graphProperty).GraphStateInfos.FirstOrDefault(t => t.Index == index);
            // This is the same condition BuildShadow needs before it fills in offsets and color.
            return model != null && model.UseShadowEffects;
            }
            return false;
        }
    }
}
