/*
 * Converts a canvas component model into a TCmpCanvas structure. The result places the component's
 * bounds relative to an offset vector and compiles its colors, its refresh or trigger settings,
 * its read address and an optional dynamic graph. Every device- and address-dependent value is
 * read through services taken from the build context, so the method must run where those services
 * are available. Failures inside the conversion surface as a LocationFrames exception that points
 * at the component and its normal-info tab, not at the underlying error.
 */
namespace CanvasBuild
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using AddressCompiler;
    using BuildContexts;
    using ConditionControls;
    using DynaGraphs;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Presentation;
    using FenviDor.Build;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart;
    using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart.NormalTabCheckers;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Utility;
    using GraphicsLayout;
    using LocationState;

    /// <summary>
    /// Holds only the canvas builder extension and keeps no state between calls.
    /// </summary>
    internal static class CanvasStructBuilder
    {
        /// <summary>
        /// Builds in a fixed order: graph and display condition, the color choice or multi-color
        /// flag, refresh or trigger, read address, then the dynamic graph. The dynamic graph step
        /// must come last because it sets bit 31 on top of the color flag assigned earlier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static TCmpCanvas BuildCanvas([NotNull] this CanvasComponentModel obj, [NotNull] IBuildContext buildContext, System.Windows.Vector a)
        {
            ILocalDevice localDevice;
            // Paired with EndPerfLog using the same label, which is reached only on the successful
            // return path.
            PerfLog.StartPerfLog("画布", 0);
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            // Fetched before the try block, so a failure here propagates unchanged instead of
            // being wrapped in LocationFrames; its ColorBits drive both color conversions below.
            localDevice = buildContext.Services.HmiProjectService().GetLocalDevice();

            try
            {
                TCmpCanvas res;
                res = new TCmpCanvas();
                {
                    TCmpGraph graph;
                    graph = new TCmpGraph();
                    {
                        // The position is shifted by vector a, so the same model placed at
                        // different offsets yields different bounds.
                        graph._rt = PositionExtensions.GetBoundsOffset(obj.DisplaySettings.Position, a);
                        graph._dsp = ConditionControlExtensions.BuildEffectiveCondition(obj.DisplaySettings.Settings, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                    }

                    TCloseGraph closeGraph;
                    closeGraph = new TCloseGraph();
                    {
                        // The graph is wrapped in a TCloseGraph, and later steps reach it as
                        // res._graph._graph.
                        closeGraph._graph = graph;
                    }

                    (res)._graph = closeGraph;
                }

                // Multi-color canvases only set the flag to 1 and leave the brush colors unset;
                // single-color ones convert the canvas and pen colors for the device's color depth
                // and byte order.
                if (!obj.NormalInfo.IsSingleColor)
                {
                    res._cvsFlg = 1u;
                }
                else
                {
                    res._graph._brh._bk = ColorHelper.ToColor(obj.NormalInfo.CanvasColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                    res._graph._brh._pat = ColorHelper.ToColor(obj.NormalInfo.PenColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                    res._cvsFlg = 0u;
                }

                if (obj.NormalInfo.IsTimingRefresh)
                {
                    // RefreshCycle is cast straight to uint; DelayCycle is copied only when delay
                    // is enabled, otherwise _nDelays keeps its default. A timed canvas has no
                    // trigger.
                    res._cycle = (uint)(obj.NormalInfo.RefreshCycle);

                    if (obj.NormalInfo.IsDelay)
                    {
                        res._nDelays = obj.NormalInfo.DelayCycle;
                    }

                    res._trig = null;
                }
                else
                {
                    res._trig = new CondTrig();
                    res._trig._flag |= 0u;
                    switch (obj.NormalInfo.TriggerMode)
                    {
                    default:
                        // Any mode other than the three below throws here, and the catch block
                        // turns that into a LocationFrames exception.
                        throw new InvalidEnumArgumentException();
                    case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.OffToOn:
                        res._trig._flag |= 16u;
                        if (obj.NormalInfo.IsAutoReset)
                        {
                            // Auto reset sets bit 7 only for the two single-edge modes.
                            BitHelper.SetBitOn(ref res._trig._flag, 7);
                        }

                        break;
                    case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.OnOff:
                        // 48 sets both the 16 bit used by OffToOn and the 32 bit used by
                        // OnToOff; auto reset (bit 7) is never set for this mode.
                        res._trig._flag |= 48u;
                        break;
                    case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.OnToOff:
                        res._trig._flag |= 32u;
                        if (obj.NormalInfo.IsAutoReset)
                        {
                            BitHelper.SetBitOn(ref res._trig._flag, 7);
                        }

                        break;
                    }

                    // The trigger address is compiled with the same services as the read address.
                    res._trig._x = RegisterCompiler.BuildAddressValue(obj.NormalInfo.TriggerAddress, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                }

                res._read = RegisterCompiler.BuildAddressValue(obj.NormalInfo.Address, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                // Runs after BuildAddressValue, so it acts on the flag that call produced.
                BitHelper.SetBits(ref res._read._flag, 12, 4, 0);

                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    BitHelper.SetBitOn(ref res._cvsFlg, 31);
                    // For example, a multi-color canvas with a dynamic graph ends with _cvsFlg
                    // holding 1 plus bit 31.
                    res._graph._graph._dyna = DynaGraphBuilder.BuildDynaGraph(obj.DynamicGraphInfo, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                }

                PerfLog.EndPerfLog("画布");
                return res;
            }
            catch (Exception)
            {
                // Every exception from the try block is discarded and replaced by one carrying
                // this component's location frame and the NormalInfo tab frame, so the error is
                // reported against that tab.
                LocationFrames exception = new LocationFrames();
                {
                    exception.ComponentLocationFrame = obj.GetLocationFrame();
                    exception.TabItemLocationFrame = CanvasComponentLocationTable.NormalInfo;
                }

                throw exception;
            }
        }
    }
}
