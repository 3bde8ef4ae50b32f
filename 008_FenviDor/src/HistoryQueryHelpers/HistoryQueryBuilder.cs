/*
 * Turns a history-data query model into a SerchCtrl record, or returns null when searching is
 * disabled. The search type picks which bits go into the _flag mask and which compiled register
 * addresses fill _mode and _prm. Statistics bits and the trigger and search addresses are then
 * added whatever the type. Each address is compiled through RegisterCompiler.BuildAddressValue
 * with the same set of services taken from the build context.
 */
using System;

using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using System.Runtime.CompilerServices;
using BuildContexts;
using BuildServices;
using AddressCompiler;

namespace HistoryQueryHelpers
{
    internal static class HistoryQueryBuilder
    {
        /// <summary>
        /// Values below 256 encode the search mode, while 256 and above are separate option bits
        /// ORed on top of it.
        /// </summary>
        private const uint TimeRangeFlag = 1u;
        private const uint RecordCountFlag = 2u;
        /// <summary>
        /// Value 3 has both low bits set, so it equals TimeRangeFlag | RecordCountFlag within the
        /// mask.
        /// </summary>
        private const uint TriggeredFlag = 3u;
        private const uint ChannelParameterFlag = 256u;
        private const uint MaxFlag = 512u;
        private const uint MinFlag = 1024u;
        private const uint AvgFlag = 2048u;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SerchCtrl BuildSearchControl(this HistoryDataQueryModel me, IBuildContext buildContext)
        {
            SerchCtrl ctrl = null;
            // A disabled search yields null rather than an empty control, so callers must handle
            // the null result.
            if (!me.EnableSearch)
            {
                return ctrl;
            }
            ctrl = new SerchCtrl();
            switch (me.SearchType)
            {
                case SearchType.Date:
                    // Date adds no mode bit of its own.
                    break;
                case SearchType.Time:
                    ctrl._flag |= TimeRangeFlag;
                    break;
                case SearchType.Order:
                    ctrl._flag |= RecordCountFlag;
                    break;
                case SearchType.Register:
                    // Register compiles RegisterAddress into _mode, and fills _prm only when the
                    // keyword is in effect, so _prm can stay unset here.
                    ctrl._mode = RegisterCompiler.BuildAddressValue(me.RegisterAddress, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                    if (me.IsKeywordEffective)
                    {
                        ctrl._flag |= ChannelParameterFlag;
                        ctrl._prm = RegisterCompiler.BuildAddressValue(me.SearchChannelAddress, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                    }
                    break;
                // A keyword search always carries the channel parameter, unlike Register,
                // where it depends on IsKeywordEffective.
                case SearchType.Keyword:
                    ctrl._flag |= TriggeredFlag;
                    ctrl._flag |= ChannelParameterFlag;
                    ctrl._prm = RegisterCompiler.BuildAddressValue(me.SearchChannelAddress, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                    break;
                default:
                    // An unrecognised SearchType stops the build instead of producing a control
                    // with no mode.
                    throw new InvalidOperationException("查询功能数据异常:" + me.SearchType.ToString());
            }
            // The statistics flags are added for every search mode, including Date.
            if (me.CalculateMax) ctrl._flag |= MaxFlag;
            if (me.CalculateMin) ctrl._flag |= MinFlag;
            // For example, a Time search with Max and Avg gives 1 | 512 | 2048 = 2561.
            if (me.CalculateAvg) ctrl._flag |= AvgFlag;
            // The trigger and search addresses are compiled for every mode, and each compile reads
            // the same five services again.
            ctrl._trig = RegisterCompiler.BuildAddressValue(me.SearchTriggerAddress, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
            ctrl._serch = RegisterCompiler.BuildAddressValue(me.SearchRegisterAddress, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
            return ctrl;
        }
    }
}
