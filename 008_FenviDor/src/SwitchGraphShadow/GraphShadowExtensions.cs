/*
 * Extension methods on a graph property model that choose its picture's build id and read the
 * shadow of one indexed graph state. ComputeShadow and HasMatchingState use the same lookup, the
 * first state whose Index equals i. They count that state only when the picture is on and the
 * state has shadow effects on, so HasMatchingState is true in exactly the cases where
 * ComputeShadow reads offsets and colour.
 */
namespace SwitchGraphShadow
{
    using System.Linq;
    using System.Windows;
    using Size = System.Windows.Size;
    using App.GraphLibrary.Contracts;
    using BuildContexts;
    using Torvoto.Presentation;
    using FenviDor.Build;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;


    internal static class GraphShadowExtensions
    {
        public static uint ResolveBuildId(this GraphPropertyModel model, Size drawSize, IUsedGraphService builder)
        {
            // A part whose picture is off has no graph id (0), as SwitchShadowExtensions gives it.
            if (!model.UseGraph)
            {
                return 0;
            }

            // The state list is passed to GetBuildId only when some state can change border or
            // fill; otherwise null is passed.
            if (model.GraphStateInfos.Any(t => t.CanChangeBorder || t.CanChangeFill))
            {
                return builder
                    .GetBuildId(model.Id, drawSize, model.GraphStateInfos);
            }

            return builder.GetBuildId(model.Id, drawSize, null);
        }


        public static TShadow ComputeShadow(this GraphPropertyModel model, int i, IBuildContext a_builder)
        {
            var shadow = new TShadow();
            // A null model yields the default shadow here, whereas HasMatchingState would throw on
            // one.
            if (model is null)
            {
                return shadow;
            }

            if (model.UseGraph)
            {
                var service = BuildService.Instance;
                var device = a_builder.Services.HmiProjectService().GetLocalDevice();

                // With duplicate indexes the first state wins, and with no match the shadow stays
                // at its default.
                var s = model.GraphStateInfos.FirstOrDefault(t => t.Index == i);
                if(s != null && s.UseShadowEffects)
                {

                    shadow.Offset._x = short.Parse(s.ShadowOffsetX);
                    shadow.Offset._y = short.Parse(s.ShadowOffsetY);
                    shadow._c = s.ShadowColor.ToColor(device.ColorBits, service.UseBgrForCurrentModel());
                }
            }

            return shadow;
        }

        public static bool HasMatchingState(this GraphPropertyModel model, int i)
        {
            if (model.UseGraph)
            {
                var model_ = model.GraphStateInfos.FirstOrDefault(t => t.Index == i);

                if(model_ != null && model_.UseShadowEffects)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
