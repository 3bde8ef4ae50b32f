/*
 * Converts an elbow component model into a pre-build TCmpGallery. The inner TCmpGraph gets bounds
 * from the model position shifted by the camera location, plus the effective display condition.
 * The gallery then gets the state index, a build id, an optional shadow for the current state and
 * an optional dynamic graph. All services come from buildContext.Services. Any exception inside
 * the build is replaced by a LocatedBuildException carrying the model's location frame and the
 * GraphicsesProperty tab.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Models.Components.Parts.ElbowPart;
using BuildContexts;
using ConditionControlBuild;
using DynamicGraphBuild;
using RectHelpers;
using SwitchShadowBuilding;

namespace ElbowBuild
{
    /// <summary>
    /// <see cref="ElbowComponentModel"/>の拡張メソッドです。
    /// </summary>
    internal static class ElbowBuilder
    {
        /// <summary>
        /// <see cref="ElbowComponentModel"/>の拡張メソッドです。ビルド前用の肘クラスに変換します。
        /// </summary>
        /// <param name="obj">変換する<see cref="ElbowComponentModel"/></param>
        /// <param name="buildContext"></param>
        /// <param name="cameraLocation">ビルドで使用するカメラの位置</param>
        /// <returns>ビルド前の肘クラス</returns>
        public static TCmpGallery BuildElbowGallery([NotNull] this ElbowComponentModel obj, [NotNull] BuildContext buildContext, Vector cameraLocation)
        {
            // NotNull is only an annotation, so this explicit check is what enforces the rule for
            // buildContext at runtime.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            try
            {
                // Layout is gallery to TCloseGraph to TCmpGraph. _dsp is null when the effective
                // type is Always.
                var gallery = new TCmpGallery()
                {
                    _graph = new TCloseGraph()
                    {
                        _graph = new TCmpGraph()
                        {
                            _rt = LayoutExtensions.GetBoundsWithOffset(obj.DisplaySettings.Position, cameraLocation),
                            _dsp = ConditionControlBuilder.BuildEffectiveCondition(obj.DisplaySettings.Settings, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetSignalIdContainerCreator(), buildContext.Services.GetTagLibraryUpdater()),
                        },
                    },
                    _iState = obj.GraphicsesProperty.StatusIndex,
                };

                // The id depends on the graphics property, the element size from its position and
                // the HMI settings service.
                gallery._id = SwitchShadowExtensions.ResolveBuildId(obj.GraphicsesProperty, obj.DisplaySettings.Position.GetSize(), buildContext.Services.GetHmiSettingsService());
                // GraphStateInfos is indexed by StatusIndex, so an out-of-range index throws and
                // is rewrapped by the catch below. The shadow goes on the outer TCloseGraph.
                if (obj.GraphicsesProperty.GraphStateInfos[obj.GraphicsesProperty.StatusIndex].UseShadowEffects)
                {
                    gallery._graph._shd = SwitchShadowExtensions.BuildShadow(obj.GraphicsesProperty, obj.GraphicsesProperty.StatusIndex, buildContext);
                }
                // BuildDynamicGraph checks UseDynamicGraph too. Skipping the call here leaves
                // _dyna at its default when the graph is disabled.
                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    gallery._graph._graph._dyna = DynamicGraphBuilder.BuildDynamicGraph(obj.DynamicGraphInfo, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.GetSignalIdContainerCreator(), buildContext.Services.GetTagLibraryUpdater());
                }
                return gallery;
            }
            catch (Exception)
            {
                // The new exception is created without the caught one, so it reports only the
                // location and tab.
                LocatedBuildException svEx = new LocatedBuildException();
                svEx.AddScene(obj.GetLocationFrame());
                svEx.AddTabItem(ElbowLocationTable.GraphicsesProperty);
                throw svEx;
            }
        }
    }
}
