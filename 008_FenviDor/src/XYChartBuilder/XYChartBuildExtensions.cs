/*
 * Turns an XY chart model into a TCmpXy runtime record, resolving addresses, conditions, scales
 * and channel tables through the build context's services. BuildCmpXy casts the untyped model to
 * XYChartModel and the parser to IBuildContext. It gets the shared chart header from
 * BuildChartPart, then fills in the sampling, clear, channel and axis data. Any exception during
 * the build is replaced by a LocationFrames exception that points at the component and its
 * normal-info tab.
 */
using System;
using System.Windows;
using AddressCompiler;
using App.TimeTriggers;
using BuildContexts;
using ChannelOffsetTables;
using ChartStyling;
using ConditionControls;
using DataValueConversion;
using GraphicsLayout;
using LocationState;
using OutputControlBuilder;
using Vernier.Chart;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
using FenviDor.Utility;

namespace XYChartBuilder
{
    internal static class XYChartBuildExtensions
    {
        //XY图
        public static TCmpXy BuildCmpXy(this object nmodel, object cpurParser, Vector resolution = new Vector())
        {
            try
            {
                // The label must match the one passed to EndPerfLog after the record is complete.
                PerfLog.StartPerfLog("XY图", 0);
                var services = ((IBuildContext)cpurParser).Services;
                // The data point is resolved as a Bool variable for _nSmps, while the mode box
                // info supplies both the millisecond period and the trigger condition.
                var item = new TCmpXy()
                {
                    _lst = BuildChartPart(nmodel, cpurParser, resolution),
                    _time = ModeBoxConverter.ToMilliseconds(((XYChartModel)nmodel).NormalInfo.ModeBoxInfo),
                    _trig = ModeBoxConverter.BuildCondTrig(((XYChartModel)nmodel).NormalInfo.ModeBoxInfo, cpurParser),
                    _nSmps = DataValueConverter.ToVariable(((XYChartModel)nmodel).NormalInfo.DataPoint, DataType.Bool, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache())
                };
                // _clear stays null when clean control is off, so no clear address is compiled.
                item._clear = ((XYChartModel)nmodel).NormalInfo.UseCleanControl ? RegisterCompiler.BuildAddressValue(((XYChartModel)nmodel).NormalInfo.CleanControlAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache()) : null;
                item._chReg = ChannelOffsetTableBuilder.BuildRegOffsetTable(((XYChartModel)nmodel).ChannelInfo, cpurParser);
                item._chInf = ChannelOffsetTableBuilder.BuildPrmOffsetTable(((XYChartModel)nmodel).ChannelInfo, cpurParser);
                // Index 0 holds the X axis scale and index 1 the Y axis scale, both read from the
                // same ScaleInfo.
                item._sclDatas[0] = ChartStyleBuilder.BuildXAxisScale(((XYChartModel)nmodel).ScaleInfo, cpurParser);
                item._sclDatas[1] = ChartStyleBuilder.BuildYAxisScale(((XYChartModel)nmodel).ScaleInfo, cpurParser);
                PerfLog.EndPerfLog("XY图");
                return item;
            }
            catch (Exception)
            {
                // Because `throw` is applied to it, LocationFrames must be an Exception type. The
                // original exception is dropped, and callers receive only the component's frame
                // and the XYChartLocationTable.NormalInfo tab.
                var work = new LocationFrames()
                {
                    ComponentLocationFrame = ((ComponentBaseModel)nmodel).GetLocationFrame(),
                    TabItemLocationFrame = XYChartLocationTable.NormalInfo
                };
                throw work;
            }
        }

        /// <summary>
        /// Builds the chart header: bounds, background, vernier, display condition, optional pause
        /// address and optional output control, with feature bits recorded in _flag.
        /// </summary>
        private static TCmpChart BuildChartPart(
            this object nmodel,
            object cpurParser,
            Vector resolution)
        {
            var item = new TCmpChart();
            if (((XYChartModel)nmodel).NormalInfo.UsePauseControl)
            {
                // Bit 18 is set under the same UsePauseControl test that later decides whether
                // _pause gets an address.
                Torvoto.BitHelper.SetBitOn(ref item._flag, 18);
            }
            // With the default resolution argument the vector is (0,0).
            item._rt = PositionExtensions.GetBoundsOffset(((XYChartModel)nmodel).DisplaySettings.Position, resolution);
            item._bkgrd = ChartStyleBuilder.BuildChartBackground(((XYChartModel)nmodel).ScaleInfo, cpurParser);
            item._vernier = VernierInfoFactory.ToVernierInfo(((XYChartModel)nmodel).NormalInfo, cpurParser);
            var services = ((IBuildContext)cpurParser).Services;
            var settings = ((XYChartModel)nmodel).DisplaySettings.Settings;
            item._dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(settings, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            item._pause = ((XYChartModel)nmodel).NormalInfo.UsePauseControl ? RegisterCompiler.BuildAddressValue(((XYChartModel)nmodel).NormalInfo.PauseControlAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache()) : null;
            // All three tests must pass; checking for null first keeps the UseOutput read from
            // failing. Otherwise bit 30 stays clear and _output is not assigned.
            if (settings.CanOutputSettings
                && settings.OutputSettings != null
                && settings.OutputSettings.UseOutput)
            {
                Torvoto.BitHelper.SetBitOn(ref item._flag, 30);
                item._output = OutputControlFactory.BuildOutputControl(settings.OutputSettings, (IBuildContext)cpurParser);
            }
            return item;
        }
    }
}
