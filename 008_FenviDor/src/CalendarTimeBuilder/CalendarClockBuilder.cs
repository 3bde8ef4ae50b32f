/*
 * Converts a calendar-and-time model into the clock record that the build writes out.
 * CreateClockEdit is the entry point: for a digital (NumberCalender) clock it calls
 * ApplyClockZone, which fills the time zone and calls CreateTimeFormat and CreateTextEdit.
 * CreateTextEdit calls CreateEditInfo, which calls GetDateParts, to size the text row. After that,
 * CreateClockEdit adds the dynamic graph and the time-source bits to the clock's own flag word.
 * Any exception inside the try is rethrown as LocationFrames so the error points at the component.
 */
using System;
using System.Windows;
using AddressCompiler;
using BuildContexts;
using ConditionControls;
using DynaGraphs;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FontRecords;
using GraphicsLayout;
using LocationState;
using SwitchGraphShadow;

namespace CalendarTimeBuilder
{
    internal static partial class CalendarClockBuilder
    {
        
        /// <summary>
        /// Extension on the model; returns a new TCmpClockEdit for each call. The caller supplies
        /// offset, which is passed through to the text edit's bounds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNull]
        public static TCmpClockEdit CreateClockEdit([NotNull] this CalendarAndTimeModel obj, [NotNull] IBuildContext buildContext, Vector offset)
        {
            #region Condition

            // These null checks sit outside the try, so they surface as ArgumentNullException and
            // are not wrapped into LocationFrames.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }    

            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }    

            #endregion

            // Everything below, including time zone lookup and format validation in the helpers,
            // is covered by the catch at the end.
            try
            {
                TCmpClockEdit cmpClockEdit = new();

                // Read before branching; it is only used after the clock type and dynamic graph
                // steps.
                CalenderTimeSourceType calenderTimeSourceType = obj.CalendarAndTimeNormalInfo.CalenderTimeSourceSelect;

                CalenderClocksType calenderClocksType = obj.CalendarAndTimeNormalInfo.CalenderClocksType;

                // Only NumberCalender fills zone, format and text edit; TableClocks takes the stub path,
                // and any other value leaves the record with none of these set.
                if (calenderClocksType == CalenderClocksType.NumberCalender)
                {
                    // This path also builds a nested text edit, which gets its own dynamic graph
                    // when UseDynamicGraph is set, in addition to the clock's one below.
                    ApplyClockZone(cmpClockEdit, obj, buildContext, offset);
                }

                else if (calenderClocksType == CalenderClocksType.TableClocks)
                {
                    ApplyClockStub(cmpClockEdit, obj);
                }

                // Bit 31 of _clkFlg marks that _dyna is filled; the same test drives bit 31 of the
                // nested text edit's _flag.
                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    BitHelper.SetBitOn(ref cmpClockEdit._clkFlg, 31);
                    cmpClockEdit._dyna = DynaGraphBuilder.BuildDynaGraph(obj.DynamicGraphInfo, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                }

                // The time-source bits are ORed into _clkFlg after bit 31 may have been set:
                // SystemTime adds 0, PaymentTime adds 1 and AddressTime adds 2. An unlisted
                // source adds nothing.
                switch (calenderTimeSourceType)
                {
                    case CalenderTimeSourceType.SystemTime:
                        cmpClockEdit._clkFlg |= 0u;
                        break;
                    case CalenderTimeSourceType.AddressTime:
                        cmpClockEdit._clkFlg |= 2u;
                        // Only the address source reads TimeSourceRegisterAddress; it is resolved
                        // through the same services as the other builders.
                        AddressInfo source = AddressInfo.FetchAsChild(obj.CalendarAndTimeNormalInfo.TimeSourceRegisterAddress);
                        cmpClockEdit._source = RegisterCompiler.BuildAddressValue(source, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                        break;
                    case CalenderTimeSourceType.PaymentTime:
                        cmpClockEdit._clkFlg |= 1u;
                        break;
                }

                // For TableClocks, _zone, _time and _edit stay at the record's defaults.
                return cmpClockEdit;
            }
            catch (Exception)
            {
                // Any failure in the try, such as an unknown time zone id or an invalid date or
                // time type, becomes this exception. It is tagged with the component's location
                // frame and the NormalInfo tab.
                throw new LocationFrames
                {
                    ComponentLocationFrame = obj.GetLocationFrame(),
                    TabItemLocationFrame = CalendarAndTimeLocationTable.NormalInfo
                };
            }
        }

        /// <summary>
        /// Only called for NumberCalender. The parameters are typed object and cast inside, so a
        /// wrong type throws InvalidCastException. FindSystemTimeZoneById throws when the id is
        /// unknown. The DST flag is taken from the build machine's current time, so it is fixed at
        /// build time. tz_minuteswes holds the zone's base offset in minutes, e.g. UTC+08:00 gives
        /// 480 and UTC-05:00 gives -300.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ApplyClockZone(object clockEdit, object model, object buildContext, Vector offset)
        {
            TimeZoneInfo timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(((CalendarAndTimeModel)model).CalendarAndTimeNormalInfo.TimeZoneId);
            ((TCmpClockEdit)clockEdit)._zone.tz_dsttime = timeZoneInfo.IsDaylightSavingTime(DateTime.Now)?1:0;
            ((TCmpClockEdit)clockEdit)._time = model.CreateTimeFormat();
            ((TCmpClockEdit)clockEdit)._edit = model.CreateTextEdit(buildContext, offset);
            ((TCmpClockEdit)clockEdit)._clkFlg |= 0u;
            ((TCmpClockEdit)clockEdit)._zone.tz_minuteswes = (int)timeZoneInfo.BaseUtcOffset.TotalMinutes;
            return;
        }

        /// <summary>
        /// The dial clock's path, for its one caller. The clock record holds only
        /// the digital clock's text edit, zone and format, and no field of a dial, so the dial clock leaves
        /// them at the record's defaults; its time source and dynamic graph are filled by the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ApplyClockStub(object clockEdit, object model)
        {
        }

        /// <summary>
        /// 显示编辑的公共部分
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TCmpTxtEdit CreateTextEdit(this object model, object buildContext, Vector offset = default)
        {
            // Key id and browse width stay 0 for the calendar's text edit.
            TCmpTxtEdit txtEdit = new();
            txtEdit._keyId = 0;
            txtEdit._brwsWd = 0;
            // Display condition is built from DisplaySettings.Settings with the same service set
            // used for addresses and graphs.
            txtEdit._dspCtrl =
                ConditionControlExtensions.BuildEffectiveCondition(((CalendarAndTimeModel)model).DisplaySettings.Settings,
                    ((IBuildContext)buildContext).Services.RegisterTableService(),
                    ((IBuildContext)buildContext).Services.HmiProjectService(),
                    ((IBuildContext)buildContext).Services.AddressLabelService(),
                    ((IBuildContext)buildContext).Services.DeviceTagLibraryService(),
                    ((IBuildContext)buildContext).Services.SessionCache());
            // Mirrors the clock-level dynamic graph, so the text edit carries its own copy of the
            // graph data.
            if (((CalendarAndTimeModel)model).DynamicGraphInfo.UseDynamicGraph)
            {
                BitHelper.SetBitOn(ref txtEdit._flag, 31);
                txtEdit._dyna = DynaGraphBuilder.BuildDynaGraph(((CalendarAndTimeModel)model).DynamicGraphInfo, ((IBuildContext)buildContext).Services.RegisterTableService(), ((IBuildContext)buildContext).Services.HmiProjectService(), ((IBuildContext)buildContext).Services.AddressLabelService(), ((IBuildContext)buildContext).Services.DeviceTagLibraryService(), ((IBuildContext)buildContext).Services.SessionCache());
            }
            // A calendar without a picture has no graph id (0), as in CalendarTimeExtensions (out of the
            // build), which builds the record itself and takes only the graph id from
            // SwitchShadowExtensions.ResolveBuildId (0 when UseGraph is off).
            txtEdit._gId = ((CalendarAndTimeModel)model).GraphProperty.UseGraph
                ? GraphShadowExtensions.ResolveBuildId(((CalendarAndTimeModel)model).GraphProperty,
                    ((CalendarAndTimeModel)model).DisplaySettings.Position.GetSize(),
                    ((IBuildContext)buildContext).Services.MacroManager())
                : 0u;
            // Row size and font come from the normal info; see CreateEditInfo for the width
            // calculation.
            txtEdit._edit = ((CalendarAndTimeModel)model).CreateEditInfo(buildContext);
            // Bounds come from the model's position shifted by offset, which defaults to a zero
            // vector.
            txtEdit._rt = ((CalendarAndTimeModel)model).DisplaySettings.Position.GetBoundsOffset(offset);
            // ORs zero into _flag, so the bit 31 set above is kept unchanged.
            ResetTextFlags(txtEdit);
            return txtEdit;
        }
        
        /// <summary>
        /// Returns the date part of EffactText: the text before the first space, split on the
        /// configured separator. An unlisted separator maps to '\0', which normally leaves the date
        /// part unsplit as one piece.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string[] GetDateParts(this object normalInfo)
        {
            char c = default;
            var s = ((CalendarAndTimeNormalModel)normalInfo).DateSeparator;
            c = s switch
            {
                DateSeparator.Slash => '/',
                DateSeparator.Line => '-',
                DateSeparator.Dot => '.',
                _ => '\0',
            };
            // Assumes the date comes first in EffactText, before any space-separated time or week
            // text.
            string[] split = ((CalendarAndTimeNormalModel)normalInfo).EffactText.Split(' ');
            return split[0].Split(c);
        }

        /// <summary>
        /// Builds a single-row edit whose width is the length of EffactText plus padding for short
        /// date parts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static EditInf CreateEditInfo(this object model, object buildContext)
        {
            CalendarAndTimeNormalModel normalInfo = ((CalendarAndTimeModel)model).CalendarAndTimeNormalInfo;
            EditInf _edit;
            int count = 0;
            // Padding only applies when both MonthDay and ShowDate are set. In that case the date
            // part must split into at least three pieces, or the indexing below throws.
            if (normalInfo.MonthDay && normalInfo.ShowDate)
            {
                string[] date = normalInfo.GetDateParts();
                int num;
                // One extra character is reserved for each of the second and third date parts
                // shorter than two characters. For example, parts of lengths 4, 1 and 1 give count
                // 2, so _rowChs is EffactText.Length + 2.
                if (date[1].Length < 2)
                {
                    num = 1;
                }
                else
                {
                    num = 0;
                }
                if (date[2].Length < 2)
                {
                    count = num + 1;
                }
                else
                {
                    count = num + 0;
                }
            }
            {
                // Both rows fields are 1 because the calendar text is always laid out on one line.
                _edit = new()
                {
                    _nRows = 1,
                    _dspRows = 1,
                    _rowChs = normalInfo.EffactText.Length + count,
                    _ft = FontMapper.BuildTFont(normalInfo.NumericCharFont, buildContext)
                };
            }

            // Bit 31 of the font flag marks a monospaced numeric font.
            if (normalInfo.NumericCharFont.IsMonospaced)
            {
                BitHelper.SetBitOn(ref _edit._ft._flag, 31);
            }

            return _edit;
        }

        /// <summary>
        /// Only ORs zero into _flag, which leaves it as CreateTextEdit set it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ResetTextFlags(object txtEdit)
        {
            ((TCmpTxtEdit)txtEdit)._flag = ((TCmpTxtEdit)txtEdit)._flag | 0U;
        }
        
        /// <summary>
        /// 转换日期显示
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TimeFmt CreateTimeFormat(this object model)
        {
            // Builds the packed format flags and separator from the normal info. Parts that are
            // not shown add no bits.
            TimeFmt timeFmt = new();
            CalendarAndTimeNormalModel normalInfo = ((CalendarAndTimeModel)model).CalendarAndTimeNormalInfo;
            CalenderTimeType calenderTimeType;

            // When ShowDate is false, _sepChar keeps its default and no date bits are set.
            if (normalInfo.ShowDate)
            {
                CalenderDateType calenderDateType = normalInfo.CalenderDateType;
                if (calenderDateType == CalenderDateType.DDMMYY)
                {
                    // Date order uses the low two bits: DDMMYY 3, MMDDYY 2, YYMMDD 1. Any other type
                    // throws, and the catch above converts that throw.
                    timeFmt._flag |= 3;
                }
                else if (calenderDateType == CalenderDateType.MMDDYY)
                {
                    timeFmt._flag |= 2;
                }
                else if (calenderDateType == CalenderDateType.YYMMDD)
                {
                    timeFmt._flag |= 1;
                }
                else
                {
                    throw new InvalidOperationException("日期格式类型异常:" + calenderDateType.ToString());
                }

                DateSeparator dateSeparator = normalInfo.DateSeparator;
                // _sepChar holds the character code of the separator: 47 '/', 45 '-', 46 '.',
                // matching GetDateParts. Any other separator throws.
                switch (dateSeparator)
                {
                    case DateSeparator.Slash:
                        timeFmt._sepChar = 47;
                        break;
                    case DateSeparator.Line:
                        timeFmt._sepChar = 45;
                        break;
                    case DateSeparator.Dot:
                        timeFmt._sepChar = 46;
                        break;
                    default:
                        throw new InvalidOperationException($"分隔符类型异常:" + normalInfo.DateSeparator);

                }

                // Four-digit year adds 256 and MonthDay adds 512. For example, DDMMYY with
                // ShowFourYear gives 3 | 256 = 259.
                if (normalInfo.ShowFourYear)
                {
                    timeFmt._flag |= 256;
                }
                if (normalInfo.MonthDay)
                {
                    timeFmt._flag |= 512;
                }
            }

            // The time style is HHMMSS 16 or HHMM 32, and any other type throws. IsTweenth adds
            // 2048 only when time is shown.
            if (normalInfo.ShowTime)
            {
                calenderTimeType = normalInfo.CalenderTimeType;
                if (calenderTimeType == CalenderTimeType.HHMMSS)
                {
                    timeFmt._flag |= 16;
                }
                else if (calenderTimeType == CalenderTimeType.HHMM)
                {
                    timeFmt._flag |= 32;
                }
                else
                {
                    throw new InvalidOperationException("时间格式类型异常:"+normalInfo.CalenderTimeType.ToString());
                }

                if (normalInfo.IsTweenth)
                {
                    timeFmt._flag |= 2048;
                }
            }

            // The week display bit 1024 is independent of the date and time sections.
            if (normalInfo.ShowWeek)
            {
                timeFmt._flag |= 1024;
            }

            // Example: DDMMYY, slash, four-digit year and HHMMSS, with no week shown, gives _flag
            // 3 | 256 | 16 = 275 and _sepChar 47.
            return timeFmt;
        }
    }
}
