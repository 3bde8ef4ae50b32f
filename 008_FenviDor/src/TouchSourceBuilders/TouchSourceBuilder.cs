/*
 * Compiles touch-source and popup-window component models into their runtime structures
 * (TCmpTouchSrc and TCmpPopWin), offsetting their bounds by the given vector and resolving
 * register addresses through the build context's services. Each builder casts the untyped
 * component and context, fills the structure in one pass and returns it. On an exception inside
 * the try block, it throws a LocationFrames carrying the component's own location frame and a
 * tab-item frame, so the error can be traced to the component and its settings page.
 */
using System;
using System.Windows;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.TouchSourcePart;
using AddressCompiler;
using BuildContexts;
using ConditionControls;
using DynaGraphs;
using GraphicsLayout;
using LocationState;
using PopupWindowBuilding;
using TriggerConditionMapping;

namespace TouchSourceBuilders
{
    internal static class TouchSourceBuilder
    {
        /// <summary>
        /// The component must be a TouchSourceModel and the context an IBuildContext. The flag
        /// starts as the simulation mode's flag value, and a dynamic-graph bit may be added to it
        /// below.
        /// </summary>
        public static TCmpTouchSrc BuildTouchSource(this object component, object context, Vector offset)
        {
            try
            {
                var model = (TouchSourceModel)component;
                var param = new TCmpTouchSrc
                {
                    _flag = model.GenericSettings.TouchSimulationMode.ToFlagValue(),
                    _rt = PositionExtensions.GetBoundsOffset(model.DisplaySettings, offset)
                    , _trig = TriggerConditionMapper.BuildCondTrig(model.GenericSettings, context)
                };
                var services = ((IBuildContext)context).Services;

                // Bit 31 of the flag marks dynamic-graph use. It is checked under the same
                // condition as the _dyna assignment further down, so the flag and the
                // dynamic-graph data stay in step.
                if (model.DynamicGraphInfo != null && model.DynamicGraphInfo.UseDynamicGraph)
                {
                    BitHelper.SetBitOn(ref param._flag, 31);
                }

                // With mode Zoom, neither parameter slot is resolved, so the word parameters need
                // no valid address.
                if (model.GenericSettings.TouchSimulationMode != TouchSimulationModes.Zoom)
                {
                    // Resulting slots by mode: SingleTouch fills _prms[0] and _prms[1], any other
                    // mode except Zoom fills only _prms[1], and Zoom fills neither.
                    if (model.GenericSettings.TouchSimulationMode == TouchSimulationModes.SingleTouch)
                    {
                        // Slot 0 is only filled in SingleTouch mode. Every other mode leaves it
                        // untouched.
                        param._prms[0] =
                            RegisterCompiler.BuildAddressValue(model.GenericSettings.WordParam1, services.RegisterTableService(), services.HmiProjectService(),
                                services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                    }
                    // Slot 1 is filled for every simulation mode except Zoom.
                    param._prms[1] =
                        RegisterCompiler.BuildAddressValue(model.GenericSettings.WordParam2, services.RegisterTableService(), services.HmiProjectService(),
                            services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }

                // Both this step and the address slots above resolve through the same service set
                // taken from the build context.
                if (model.DynamicGraphInfo != null && model.DynamicGraphInfo.UseDynamicGraph)
                {
                    param._dyna = DynaGraphBuilder.BuildDynaGraph(
                        model.DynamicGraphInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }

                return param;
            }
            catch (System.Exception)
            {
                // Whatever step failed, the error is reported against the component's location and
                // the generic-settings tab item.
                LocationFrames e = new LocationFrames();
                e.ComponentLocationFrame = ((ComponentBaseModel)component).GetLocationFrame();
                e.TabItemLocationFrame = TouchSourceLocationTable.GenericSettings;
                throw e;
            }
        }
    }
}

namespace PopupWindowBuilders
{
    internal static partial class PopupWindowBuilder
    {
        /// <summary>
        /// Bounds come from DisplaySettings.Position shifted by the offset. Window id, title bar
        /// and trigger are built from CommonInfo. _pos and _sz are resolved only when the matching
        /// IsCanChangePosition or IsCanChangeSize flag is set, and stay null otherwise.
        /// </summary>
        public static TCmpPopWin BuildPopupWindow(this object component, object context, Vector offset)
        {
            try
            {
                var model = (PopupWindowModel)component;
                var services = ((IBuildContext)context).Services;
                return new TCmpPopWin
                {
                    _rt = PositionExtensions.GetBoundsOffset(model.DisplaySettings.Position, offset),
                    _winId = PopupWindowBuilding.PopupWindowBuildExtensions.BuildPopupVariable(model.CommonInfo, (IBuildContext)context),
                    _ctrBar = PopupWindowBuilding.PopupWindowBuildExtensions.BuildTitleBar(model.CommonInfo, (IBuildContext)context),
                    _trig = PopupWindowBuilding.PopupWindowBuildExtensions.BuildTriggerCondition(model.CommonInfo, (IBuildContext)context),
                    _dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(model.DisplaySettings.Settings, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache()),
                    _pos = model.CommonInfo.IsCanChangePosition ? RegisterCompiler.BuildAddressValue(model.CommonInfo.PositionAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache()) : null,
                    _sz = model.CommonInfo.IsCanChangeSize ? RegisterCompiler.BuildAddressValue(model.CommonInfo.SizeAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache()) : null,
                };
            }
            catch (System.Exception)
            {
                // As in the touch-source builder, any failure is rethrown as a LocationFrames.
                // Here it points at the common-info tab item, even when the failing step read
                // display settings.
                LocationFrames e = new LocationFrames();
                e.ComponentLocationFrame = ((ComponentBaseModel)component).GetLocationFrame();
                e.TabItemLocationFrame = PopupWindowLocationTable.CommonInfo;
                throw e;
            }
        }
    }
}
