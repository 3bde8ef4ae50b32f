/*
 * Turns a canvas component model into the TCmpCanvas record that the build writes out for the
 * device. The component's bounds and display condition go into a nested graph. Its normal settings
 * then choose between one fixed colour and the other canvas mode, and between refreshing on a
 * timer and on an address trigger. It then adds the address to read and, if enabled, a dynamic
 * graph. Each service comes from the BuildContext, and any failure inside the main block comes
 * back out as a LocatedBuildException that points at this component.
 */
using System;
using System.ComponentModel;
using System.Windows;
using BuildContexts;
using BuildErrors;
using ConditionControlBuild;
using DynamicGraphBuild;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart;
using FenviDor.Utility;
using RectHelpers;
using VariableFactories;
using Rect = FenviDor.Build.Common.Structs.Rect;

namespace CanvasBuilding
{
    internal static class CanvasBuilder
    {
        /// <summary>
        /// Extension method used once per canvas component. The offset shifts the component's
        /// position, so the same model can be placed relative to a parent.
        /// </summary>
        [NotNull]
        public static TCmpCanvas BuildCanvas(
            [NotNull] this CanvasComponentModel obj,
            [NotNull] BuildContext buildContext,
            Vector offset)
        {
            PerfLog.StartPerfLog("画布", 0);

            if (obj == null)
                throw new ArgumentNullException("obj");
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            // This cast sits outside the try, so an InvalidCastException here reaches the caller
            // without the component's location attached. The device's ColorBits set how colours
            // are converted below.
            var tdv = (ILocalDevice) (buildContext.Services.GetHmiProjectBuilder().GetLocalDevice());

            try
            {
                var res = new TCmpCanvas();
                // The outer TCloseGraph wraps a TCmpGraph holding the offset bounds and the
                // display condition. Later steps fill in its brush and dynamic graph through
                // res._graph.
                res._graph = new TCloseGraph
                {
                    _graph = new TCmpGraph
                    {
                        _rt = (Rect) LayoutExtensions.GetBoundsWithOffset(obj.DisplaySettings.Position,
                                                                          offset),
                        _dsp = (CondCtrl) ConditionControlBuilder.BuildEffectiveCondition(
                            obj.DisplaySettings.Settings,
                            buildContext.Services.GetTempStore(),
                            buildContext.Services.GetHmiProjectBuilder(),
                            buildContext.Services.GetAddressLabelService(),
                            buildContext.Services.GetDeviceDetail(),
                            buildContext.Services.GetTagLibraryUpdater())
                    }
                };

                var normal = obj.NormalInfo;

                // In single-colour mode both the background and pen colours are converted with the
                // device's colour depth and byte order, and _cvsFlg becomes 0. Any other mode sets
                // it to 1 and leaves the brush untouched.
                if (normal.IsSingleColor)
                {
                    res._graph._brh._bk = ColorHelper.ToColor(normal.CanvasColor,
                                                              tdv.ColorBits,
                                                              BuildService.Instance.UseBgrForCurrentModel());
                    res._graph._brh._pat = ColorHelper.ToColor(normal.PenColor,
                                                               tdv.ColorBits,
                                                               BuildService.Instance.UseBgrForCurrentModel());
                    res._cvsFlg = 0u;
                }
                else
                    res._cvsFlg = 1u;

                // Timed refresh and trigger are exclusive: _trig stays null on the timer path, and
                // _cycle and _nDelays are left at their defaults on the trigger path.
                if (normal.IsTimingRefresh)
                {
                    res._cycle = (uint) normal.RefreshCycle;
                    // Without IsDelay, _nDelays keeps whatever TCmpCanvas starts with.
                    if (normal.IsDelay)
                        res._nDelays = normal.DelayCycle;
                    res._trig = null;
                }
                else
                {
                    res._trig = new CondTrig();
                    res._trig._flag |= 0u;

                    // The mode sets bits 4 and 5 of the trigger flag, and auto reset adds bit 7.
                    // For example, rising edge with auto reset gives 16 plus bit 7, falling edge
                    // gives 32 plus bit 7, and level gives 48 and ignores auto reset.
                    switch (normal.TriggerMode)
                    {
                        case TriggerMode.RisingEdge:
                            res._trig._flag |= 16u;
                            if (normal.IsAutoReset)
                                BitHelper.SetBitOn(ref res._trig._flag, 7);
                            break;
                        case TriggerMode.FallingEdge:
                            res._trig._flag |= 32u;
                            if (normal.IsAutoReset)
                                BitHelper.SetBitOn(ref res._trig._flag, 7);
                            break;
                        case TriggerMode.Level:
                            res._trig._flag |= 48u;
                            break;
                        default:
                            // An unlisted mode throws here, and the catch below turns it into a
                            // LocatedBuildException.
                            throw new InvalidEnumArgumentException();
                    }

                    res._trig._x = (Var) RegisterAddressBuilder.CreateVar(
                        normal.TriggerAddress,
                        buildContext.Services.GetTempStore(),
                        buildContext.Services.GetHmiProjectBuilder(),
                        buildContext.Services.GetAddressLabelService(),
                        buildContext.Services.GetDeviceDetail(),
                        buildContext.Services.GetTagLibraryUpdater());
                }

                res._read = (Var) RegisterAddressBuilder.CreateVar(
                    normal.Address,
                    buildContext.Services.GetTempStore(),
                    buildContext.Services.GetHmiProjectBuilder(),
                    buildContext.Services.GetAddressLabelService(),
                    buildContext.Services.GetDeviceDetail(),
                    buildContext.Services.GetTagLibraryUpdater());
                // This adjusts the flag of the read variable only after CreateVar has produced it,
                // so the two steps must stay in this order.
                BitHelper.SetBits(ref res._read._flag, 12, 4, 0);

                // Bit 31 of _cvsFlg is set on top of the 0 or 1 chosen above, and only when the
                // dynamic graph below is also built.
                if (obj.DynamicGraphInfo.UseDynamicGraph)
                    BitHelper.SetBitOn(ref res._cvsFlg, 31);

                if (obj.DynamicGraphInfo.UseDynamicGraph)
                    res._graph._graph._dyna = (DynaGraphCtrl) DynamicGraphBuilder.BuildDynamicGraph(
                        obj.DynamicGraphInfo,
                        buildContext.Services.GetTempStore(),
                        buildContext.Services.GetHmiProjectBuilder(),
                        buildContext.Services.GetAddressLabelService(),
                        buildContext.Services.GetDeviceDetail(),
                        buildContext.Services.GetTagLibraryUpdater());

                // This closes the timing started at the top under the same label.
                PerfLog.EndPerfLog("画布");

                return res;
            }
            catch (Exception)
            {
                // The new exception carries the component's own location frame plus the NormalInfo
                // entry, so build errors point at this canvas's normal settings.
                var ex = new LocatedBuildException();
                ex.SetLocationFrame(obj.GetLocationFrame());
                ex.AddLocationFrame(CanvasComponentLocationTable.NormalInfo);
                throw ex;
            }
        }
    }
}
