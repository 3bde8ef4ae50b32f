/*
 * Extension methods that take an untyped object, cast it to a graph property model and serve
 * switch-graph drawing. One passes the model's id, view size and callback to a build-id receiver.
 * The other two find the graph state entry for an index and either build its shadow brush info or
 * report whether it has a shadow. When graph use is off, they do nothing, return empty info or
 * return false.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using Torvoto.Presentation;

namespace SwitchGraphShadows
{
    static class SwitchGraphHelpers
    {
        public static void ApplyGraphBuildId(this object target, Size viewboxSize, object control, [NotNull] Action<uint> callback)
        {
            // Both casts throw InvalidCastException if the objects passed in are not of these
            // types.
            GraphPropertyModel model = (GraphPropertyModel)target;
            BuildIdReceiver receiver = (BuildIdReceiver)control;
            if (model.UseGraph)
            {
                // State infos are passed only when some state can change border or fill; otherwise
                // the receiver gets null.
                if (model.GraphStateInfos.Any(item => item.CanChangeBorder || item.CanChangeFill))
                {
                    receiver.SetBuildIdWhenReady(model.Id, viewboxSize, callback, model.GraphStateInfos);
                }
                else
                {
                    receiver.SetBuildIdWhenReady(model.Id, viewboxSize, callback, null);
                }
            }
        }
        public static ShadowBrushInfo BuildShadowBrushInfo(
            this object target, int index, object context)
        {
            ShadowBrushInfo info = new ShadowBrushInfo();
            GraphPropertyModel model = (GraphPropertyModel)target;
            if (!model.UseGraph)
            {
                return info;
            }
            ILocalDevice device = ((BuildContext)context).Services.DeviceService.GetLocalDevice();
            // FirstOrDefault takes the first entry with this index, so later duplicates are
            // ignored. With no match, the info stays default.
            GraphStateModel ent = model.GraphStateInfos.FirstOrDefault(t => t.Index == index);
            if (ent != null && ent.UseShadowEffects)
            {
                // Int16.Parse throws on non-numeric text or on values outside -32768..32767, such
                // as "40000".
                info.GetShadowOffset().OffsetX = Int16.Parse(ent.ShadowOffsetX);
                info.GetShadowOffset().OffsetY = Int16.Parse(ent.ShadowOffsetY);
                info.ShadowColor = ColorHelper.ToColor(ent.ShadowColor, device.ColorBits, device.ReverseColor);
            }
            return info;
        }
        public static bool HasShadowAtIndex(this object target, int index)
        {
            GraphPropertyModel model = (GraphPropertyModel)target;
            if (!model.UseGraph)
            {
                return false;
            }
            GraphStateModel ent = model.GraphStateInfos.FirstOrDefault(t => t.Index == index);
            // Uses the same lookup as BuildShadowBrushInfo, so both agree on whether a shadow
            // applies.
            return ent != null && ent.UseShadowEffects;
        }
    }
}
