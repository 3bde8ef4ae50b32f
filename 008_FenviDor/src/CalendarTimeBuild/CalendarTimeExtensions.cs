/*
 * Turns a calendar-and-time HMI model into build structures for a clock display. The result is a
 * TCmpClockEdit holding flag bits, an optional dynamic graph and an optional register time source.
 * For the Normalsa clock type it also holds a TCmpTxtEdit, time-zone values and a TimeFmt.
 * BuildClockEdit is the entry point: it calls Make, which uses BuildTextEdit, GetEditInfo and
 * BuildTimeFormat, all reading the same model's CalendarAndTimeNormalInfo, DisplaySettings and
 * DynamicGraphInfo. Services come from the BuildContext, and any exception inside BuildClockEdit
 * surfaces as a LocatedBuildException.
 */
using System;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart;
using FenviDor.Models.HMI;
using System.Windows;
using BuildContexts;
using BuildErrors;
using ConditionControlBuild;
using DynamicGraphBuild;
using FontRecords;
using RectHelpers;
using SwitchShadowBuilding;
using VariableFactories;

namespace CalendarTimeBuild
{
    internal static partial class CalendarTimeExtensions
    {
        /// <summary>
        /// Entry point that fills a new TCmpClockEdit in three independent steps: the clock-type
        /// body, the dynamic-graph bit 31 of _clkFlg, and the time-source code in the low bits of
        /// _clkFlg.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNull]
        public static TCmpClockEdit BuildClockEdit([NotNull] this CalendarAndTimeModel obj,
            [NotNull] BuildContext buildContext, Vector graphPosition)
        {
            // The catch below also covers the two null checks, so callers see a
            // LocatedBuildException rather than ArgumentNullException.
            try
            {
                if (obj == null) throw new ArgumentNullException("obj");
                if (buildContext == null) throw new ArgumentNullException("buildContext");

                var tCmpClockEdit = new TCmpClockEdit();
                var clocksType = obj.CalendarAndTimeNormalInfo.CalenderClocksType;
                // A clock type other than these two gets neither body, and the edit keeps only the
                // flags and source set below.
                if (clocksType == CalenderClocksType.Normalsa)
                {
                    tCmpClockEdit.Make(obj, buildContext, graphPosition);
                }
                else if (clocksType == CalenderClocksType.DynamicGraph)
                {
                    tCmpClockEdit.MakeClockDynamicGraph(obj);
                }

                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    BitHelper.SetBitOn(ref tCmpClockEdit._clkFlg, 31);
                    // For Normalsa with a dynamic graph, BuildTextEdit has already built a second
                    // dynamic graph from the same DynamicGraphInfo for the inner text edit.
                    tCmpClockEdit._dyna = DynamicGraphBuilder.BuildDynamicGraph(obj.DynamicGraphInfo,
                        buildContext.Services.GetTempStore(),
                        buildContext.Services.GetHmiProjectBuilder(),
                        buildContext.Services.GetAddressLabelService(),
                        buildContext.Services.GetToBuildTypeOpcodeConverter(),
                        buildContext.Services.GetTagLibraryUpdater());
                }

                var sourceType = obj.CalendarAndTimeNormalInfo.CalenderTimeSourceSelect;
                // Source codes are OR-ed in: PlcTime adds 0, PcTime adds 1 and PlcAddress adds 2,
                // so _clkFlg never loses bit 31 set above. A source type not listed leaves both
                // _clkFlg and _source unchanged.
                switch (sourceType)
                {
                    case CalenderTimeSourceType.PlcTime:
                        tCmpClockEdit._clkFlg |= 0;
                        break;
                    case CalenderTimeSourceType.PcTime:
                        tCmpClockEdit._clkFlg |= 1;
                        break;
                    // Only the PlcAddress source reads a register, so _source is built only in
                    // this case.
                    case CalenderTimeSourceType.PlcAddress:
                        tCmpClockEdit._clkFlg |= 2;
                        var timeSourceRegisterAddress = AddressInfo.FetchAsChild(obj.CalendarAndTimeNormalInfo.TimeSourceRegisterAddress);
                        tCmpClockEdit._source = RegisterAddressBuilder.BuildAsVar(timeSourceRegisterAddress,
                            buildContext.Services.GetTempStore(),
                            buildContext.Services.GetHmiProjectBuilder(),
                            buildContext.Services.GetAddressLabelService(),
                            buildContext.Services.GetToBuildTypeOpcodeConverter(),
                            buildContext.Services.GetTagLibraryUpdater());
                        break;
                }

                return tCmpClockEdit;
            }
            catch (Exception)
            {
                // Notes the model's own location frame first, then the NormalInfo entry of the
                // calendar location table, before rethrowing.
                var e = new LocatedBuildException();
                e.NoteHasAddedLocation(obj.GetLocationFrame());

                e.NoteHasAddedLocation(FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime.CalendarAndTimeLocationTable.NormalInfo);
                throw e;
            }
        }

        /// <summary>
        /// Builds the Normalsa body: the text edit, time-zone fields and time format. _clkFlg |= 0
        /// leaves the flag unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Make(this TCmpClockEdit clockEdit, CalendarAndTimeModel model, BuildContext buildContext, Vector graphPosition)
        {
            clockEdit._edit = model.BuildTextEdit(buildContext, graphPosition);
            clockEdit._clkFlg |= 0;
            TimeZoneInfo timeZone;
            // FindSystemTimeZoneById throws if the id is unknown on the build machine, which ends
            // in the LocatedBuildException above.
            timeZone = TimeZoneInfo.FindSystemTimeZoneById(model.CalendarAndTimeNormalInfo.TimeZoneId);
            // BaseUtcOffset excludes daylight saving, so a zone at UTC+08:00 stores 480 and a zone
            // at UTC-05:00 stores -300.
            clockEdit._zone.tz_minuteswes = (int) timeZone.BaseUtcOffset.TotalMinutes;
            // Daylight saving is judged at build time on the build machine's clock, so the stored
            // 1 or 0 depends on when the build runs.
            clockEdit._zone.tz_dsttime = timeZone.IsDaylightSavingTime(DateTime.Now) ? 1 : 0;
            clockEdit._time = model.BuildTimeFormat();
        }

        /// <summary>
        /// Builds the text edit that shows the clock text. With graphPosition omitted, the default
        /// vector leaves the bounds unshifted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TCmpTxtEdit BuildTextEdit(this CalendarAndTimeModel obj, BuildContext buildContext,
            Vector graphPosition = default(Vector))
        {
            var tCmpTxtEdit = new TCmpTxtEdit();
            // ResetTextEdit only ORs 0 into _flag, so _flag keeps whatever the new instance holds.
            tCmpTxtEdit.ResetTextEdit();
            tCmpTxtEdit._brwsWd = 0;
            tCmpTxtEdit._keyId = 0;

            tCmpTxtEdit._rt = LayoutExtensions.GetBoundsWithOffset(obj.DisplaySettings.Position, graphPosition);
            tCmpTxtEdit._gId = SwitchShadowExtensions.ResolveBuildId(obj.GraphProperty,
                GraphicsPositionExtensions.GetSize(obj.DisplaySettings.Position),
                buildContext.Services.GetHmiSettingsService());
            tCmpTxtEdit._edit = obj.GetEditInfo(buildContext);
            tCmpTxtEdit._dspCtrl = ConditionControlBuilder.BuildEffectiveCondition(obj.DisplaySettings.Settings,
                buildContext.Services.GetTempStore(),
                buildContext.Services.GetHmiProjectBuilder(),
                buildContext.Services.GetAddressLabelService(),
                buildContext.Services.GetToBuildTypeOpcodeConverter(),
                buildContext.Services.GetTagLibraryUpdater());
            // Bit 31 of _flag marks that _dyna holds a dynamic graph, just as bit 31 of _clkFlg
            // does on the clock edit.
            if (obj.DynamicGraphInfo.UseDynamicGraph)
            {
                BitHelper.SetBitOn(ref tCmpTxtEdit._flag, 31);
                tCmpTxtEdit._dyna = DynamicGraphBuilder.BuildDynamicGraph(obj.DynamicGraphInfo,
                    buildContext.Services.GetTempStore(),
                    buildContext.Services.GetHmiProjectBuilder(),
                    buildContext.Services.GetAddressLabelService(),
                    buildContext.Services.GetToBuildTypeOpcodeConverter(),
                    buildContext.Services.GetTagLibraryUpdater());
            }
            return tCmpTxtEdit;
        }

        /// <summary>
        /// Returns the date part of EffactText, the text before the first space, split on the
        /// configured separator character.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string[] GetSplitEffactText(this CalendarAndTimeNormalModel normalInfo)
        {
            char splitChar;
            switch (normalInfo.DateSeparator)
            {
                case DateSeparator.DASH:
                    splitChar = '-';
                    break;
                case DateSeparator.SLASH:
                    splitChar = '/';
                    break;
                case DateSeparator.POINT:
                    splitChar = '.';
                    break;
                default:
                    // With an unknown separator the split char is '\0', so the date part normally
                    // comes back as a single element.
                    splitChar = '\0';
                    break;
            }
            var split = normalInfo.EffactText.Split(' ')[0].Split(splitChar);
            return split;
        }

        /// <summary>
        /// Computes the row width in characters: the EffactText length plus one extra character for
        /// each short month or day part.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static EditInf GetEditInfo(this CalendarAndTimeModel obj, BuildContext buildContext)
        {
            var normalInfo = obj.CalendarAndTimeNormalInfo;
            var textLength = 0;
            // Extra width is added only when month-day and date display are both on. The split
            // must then yield at least three parts, or indexing throws.
            if (normalInfo.MonthDay && normalInfo.ShowDate)
            {
                var split = normalInfo.GetSplitEffactText();
                // The first part is never counted. For EffactText "x-y-zz", part "y" adds 1 and
                // "zz" adds 0, so _rowChs is 6 + 1 = 7.
                textLength = (split[1].Length < 2) ? 1 : 0;
                textLength += (split[2].Length < 2) ? 1 : 0;
            }

            var editInf = new EditInf { _nRows = 1, _dspRows = 1, _rowChs = (normalInfo.EffactText).Length + textLength, _ft = ReadonlyFontMapper.ToBuildFont(normalInfo.NumericCharFont, buildContext) };
            // Bit 31 of the built font's flag records that the numeric font is monospaced.
            if (normalInfo.NumericCharFont.IsMonospaced)
            {
                BitHelper.SetBitOn(ref editInf._ft._flag, 31);
            }
            return editInf;
        }

        /// <summary>
        /// OR-ing 0 leaves _flag unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ResetTextEdit(this TCmpTxtEdit textEdit)
        {
            textEdit._flag |= 0;
        }

        //对时钟类型添加状态设置flag
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TimeFmt BuildTimeFormat(this CalendarAndTimeModel obj)
        {
            // Date type codes 1, 2 and 3 share the two lowest bits, so they are exclusive values,
            // not combinable flags. For example, YYMMDD with a four-digit year, BIG_TIM and week
            // gives 3|256|32|1024 = 1315.
            var timeFmt = new TimeFmt();
            var normalInfo = obj.CalendarAndTimeNormalInfo;
            if (normalInfo.ShowDate)
            {
                // An unlisted date type, separator or time type throws InvalidOperationException,
                // but only when the matching ShowDate or ShowTime switch is on.
                switch (normalInfo.CalenderDateType)
                {
                    case CalenderDateType.NOPICTURE:
                        timeFmt._flag |= 1;
                        break;
                    case CalenderDateType.MMDD:
                        timeFmt._flag |= 2;
                        break;
                    case CalenderDateType.YYMMDD:
                        timeFmt._flag |= 3;
                        break;
                    default:
                        throw new InvalidOperationException("日期格式类型异常:" + normalInfo.CalenderDateType);
                }

                switch (normalInfo.DateSeparator)
                {
                    case DateSeparator.DASH:
                        timeFmt._sepChar = 45; // '-'
                        break;
                    case DateSeparator.SLASH:
                        timeFmt._sepChar = 47; // '/'
                        break;
                    case DateSeparator.POINT:
                        timeFmt._sepChar = 46; // '.'
                        break;
                    default:
                        throw new InvalidOperationException("分隔符类型异常:" + normalInfo.DateSeparator);
                }

                // The four-digit-year (256) and month-day (512) bits are set only inside the
                // ShowDate branch.
                if (normalInfo.ShowFourYear)
                {
                    timeFmt._flag |= 256;
                }
                if (normalInfo.MonthDay)
                {
                    timeFmt._flag |= 512;
                }
            }

            // Time type is 16 or 32, with 2048 added when IsTweenth is set.
            if (normalInfo.ShowTime)
            {
                switch (normalInfo.CalenderTimeType)
                {
                    case CalenderTimeType.SMALL_TIM:
                        timeFmt._flag |= 16;
                        break;
                    case CalenderTimeType.BIG_TIM:
                        timeFmt._flag |= 32;
                        break;
                    default:
                        throw new InvalidOperationException("时间格式类型异常:" + normalInfo.CalenderTimeType);
                }

                if (normalInfo.IsTweenth)
                    timeFmt._flag |= 2048;
            }

            // The week bit 1024 is independent of ShowDate and ShowTime.
            if (normalInfo.ShowWeek)
                timeFmt._flag |= 1024;

            return timeFmt;
        }
    }
}
