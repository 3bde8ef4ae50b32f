/*
 * Builds the gallery control for an elbow part by nesting a TCmpGraph in a TCloseGraph in a
 * TCmpGallery. It then sets the build id, an optional shadow and an optional dynamic graph, all
 * from the same build context's services. An exception raised while building is replaced by a
 * LocationFrames exception naming the component and its graphics-property tab.
 */
using System;
using System.Windows;
using BuildContexts;
using ConditionControls;
using DynaGraphs;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Models.Components.Parts.ElbowPart;
using GraphicsLayout;
using LocationState;
using SwitchGraphShadow;
// ReSharper disable AssignNullToNotNullAttribute
namespace ElbowBuild
{
    internal static class ElbowGraphBuilder
    {
        /// <summary>
        /// 肘管的2代控件构造方法。
        /// </summary>
        public static TCmpGallery BuildElbowGallery([NotNull] this ElbowComponentModel obj,[NotNull] IBuildContext buildContext,Vector a)
        {
            // This check sits before the try, so a missing context surfaces as
            // ArgumentNullException instead of being turned into a location exception.
            if (buildContext == null) throw new ArgumentNullException("buildContext");
            try
            {
                // _rt is the position's bounds shifted by vector a, and _dsp holds the permission
                // condition, which is null for an Always effective type.
                var ctl = new TCmpGallery
                {
                    _graph = new TCloseGraph
                    {
                        _graph = new TCmpGraph
                        {
                            _rt = PositionExtensions.GetBoundsOffset(obj.DisplaySettings.Position, a), 
                            _dsp = ConditionControlExtensions.BuildEffectiveCondition(   
                                obj.DisplaySettings.Settings,
                                buildContext.Services.RegisterTableService(), 
                                buildContext.Services.HmiProjectService(), 
                                buildContext.Services.AddressLabelService(), 
                                buildContext.Services.DeviceTagLibraryService(), 
                                buildContext.Services.SessionCache()),
                        },
                    }, 
                    _iState = obj.GraphicsesProperty.StatusIndex,
                };
                ctl._id = GraphShadowExtensions.ResolveBuildId(obj.GraphicsesProperty, obj.DisplaySettings.Position.GetSize(), buildContext.Services.MacroManager());
                // Shadow settings come from the state entry at StatusIndex, the same index stored
                // in _iState. An out-of-range index throws and ends up as the location exception.
                if (obj.GraphicsesProperty.GraphStateInfos[obj.GraphicsesProperty.StatusIndex].UseShadowEffects)
                {
                    // The shadow belongs to the outer TCloseGraph, not to the inner TCmpGraph.
                    ctl._graph._shd = GraphShadowExtensions.ComputeShadow(obj.GraphicsesProperty, obj.GraphicsesProperty.StatusIndex, buildContext);
                }
                // BuildDynaGraph also returns null when this flag is off, so the check only skips
                // the service lookups.
                if(obj.DynamicGraphInfo.UseDynamicGraph)
                    ctl._graph._graph._dyna = obj.DynamicGraphInfo.BuildDynaGraph(buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                return ctl;
            }
            catch (Exception)
            {
                // The caught exception is not kept; the thrown LocationFrames carries only where
                // building failed.
                var ex = new LocationFrames();
                ex.ComponentLocationFrame = obj.GetLocationFrame();
                ex.TabItemLocationFrame = FenviDor.Hmi.Models.Components.Parts.ElbowPart.ElbowLocationTable.GraphicsesProperty;
                throw ex;
            }
        }
    }
}
