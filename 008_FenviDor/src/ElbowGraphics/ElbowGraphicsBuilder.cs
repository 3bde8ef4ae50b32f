/*
 * Builds the serialized elbow item from an elbow component model. Its position is shifted by the
 * collapsed rod offset, and its image is resolved through the build context's managers. It also
 * records the current status index. GraphStatePartExtension then supplies the axis ID through a
 * callback. Shadow effects and a dynamic-graph writer are attached only when their flags are on.
 * Any exception inside the try is replaced by a ComponentLocationError that points at the
 * component and its graphics tab.
 */
using App.Serialization.Groups;
using DynamicGraphBuilding;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Models.Components.Parts.ElbowPart;
using System;
using System.Windows;

namespace ElbowGraphics
{
    internal static class ElbowGraphicsBuilder
    {
        public static RodItemTreeElbow CreateElbowResult([NotNull] this ElbowComponentModel obj, [NotNull] Options.BuildContext buildContext, Vector collapsedRodOffset)
        {
            if (buildContext == null) throw new ArgumentNullException(nameof(buildContext));
            try
            {
                var result = new RodItemTreeElbow
                {
                    EdgeSettings = new ElementEdgesWithAreaSize
                    {
                        BaseEdgeSettings = new GroupSerializer
                        {
                            FirstItem = ArcPositionService.ApplyOffset(obj.DisplaySettings.Position, collapsedRodOffset),
                            FourthItem = ImageResolver.Resolve(obj.DisplaySettings.Settings, buildContext.Services.RodManager, buildContext.Services.ConstantManager, buildContext.Services.ParameterManager, buildContext.Services.EquipmentManager)
                        }
                    },
                    StatusIndex = obj.GraphicsesProperty.StatusIndex
                };

                // AxisID arrives through the lambda rather than a return value, so result must
                // already exist before this call.
                GraphStatePartExtension.ExecuteCommandSetAxisChildBounds(obj.GraphicsesProperty, obj.DisplaySettings.Position.GetSize(), buildContext.Services.Background, m => result.AxisID = m);

                // The shadow flag is read from the state entry at StatusIndex, the same index
                // stored on result. An index outside GraphStateInfos throws and is reported by the
                // catch.
                if (obj.GraphicsesProperty.GraphStateInfos[obj.GraphicsesProperty.StatusIndex].UseShadowEffects)
                    ((ElementEdgesWithAreaSize)result.EdgeSettings).ShadowEffects = GraphStatePartExtension.BuildShadowEffects(obj.GraphicsesProperty, obj.GraphicsesProperty.StatusIndex, buildContext);

                // When the flag is off, SixthItem keeps whatever value GroupSerializer gives it by
                // default.
                if (obj.DynamicGraphInfo.UseDynamicGraph)
                    ((GroupSerializer)((ElementEdgesWithAreaSize)result.EdgeSettings).BaseEdgeSettings).SixthItem = DynamicGraphBuilder.BuildDynamicGraph(obj.DynamicGraphInfo, buildContext.Services.RodManager, buildContext.Services.ConstantManager, buildContext.Services.ParameterManager, buildContext.Services.EquipmentManager);
                return result;
            }
            catch (Exception)
            {
                // The caught exception is not kept. The thrown error carries only the component's
                // location frame and the GraphicsesProperty tab.
                var bde = new ComponentLocationError();
                bde.SetTargetComponent(obj.GetLocationFrame());
                bde.SetTargetTabItem(ElbowLocationTable.GraphicsesProperty);
                throw bde;
            }
        }
    }

}
