/*
 * Turns the project's alert-and-event settings into the build segment that describes event
 * logging, history storage, printing and counters. Build reads the configuration model from the
 * build context's services and fills the segment's fields from its global sets. It then sets flag
 * bits on the segment's extended format and registers the address variables used by counters and
 * statistics. BuildPrintParameters, BuildAlarmStateTexts and BuildText produce the print part. The
 * many small static helpers each cast an untyped argument to one concrete type and return a single
 * property or service.
 */
namespace AlertAndEventBuild {
    using Torvoto.Annotations;
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Configurations;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Configurations;
    using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
    using FenviDor.Locating;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Holds no state of its own, so one instance can serve any number of Build calls; everything
    /// needed comes from the build context passed in.
    /// </summary>
    internal class AlertAndEventBuilder {
        /// <summary>The build.</summary>
        /// <param name="buildContext">The build context.</param>
        /// <returns>The <see cref="FenviDor.Build.Common.Structs.EvtSeg"/>.</returns>
        /// <exception cref="BuildErrors.LocatedBuildException">When the alarm and event settings cannot be built.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public FenviDor.Build.Common.Structs.EvtSeg Build
        ([NotNull] BuildContexts.BuildContext buildContext) {
            // Stays at its default until the initializer below succeeds; if any step throws, the
            // catch replaces the exception, so this default is never returned.
            FenviDor.Build.Common.Structs.EvtSeg result = default;

            // Checked before the try block so a null context surfaces as ArgumentNullException
            // rather than being turned into a located build exception.
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }

            try {
                // Reaches the configuration model in three hops: build context, then its services
                // container, then the project settings holder. The cast fails with
                // InvalidCastException if the holder returns another type, and the catch below
                // reports that as a located build error.
                var evtSet = (AlertAndEventConfigModel)GetModelHolder(GetConfigAccess(GetServices(buildContext)));

                // All four parts read the same global set. _prt is null when auto-print is off,
                // and _exFmt starts as 0 or 1 for that same setting, so bit 0 of _exFmt tells
                // whether print parameters are present.
                result = new FenviDor.Build.Common.Structs.EvtSeg {
                    _evts = AlertEventLogs.AlertEventLogExtensions.ToEventLogTable(evtSet.AlertAndEventItems, GetDisplaySet(GetGlobalSet(evtSet)), buildContext),
                    _store = HistoryDataConversion.HistoryDataStoreBuilder.BuildStore(GetHisDataSaveSet(GetGlobalSet(evtSet)), buildContext, true),
                    _exFmt = GetExtendedFormat((AlertAndEventPrintSetModel)GetPrintSet(GetGlobalSet(evtSet))),
                    _prt = BuildPrintParameters((AlertAndEventPrintSetModel)GetPrintSet(GetGlobalSet(evtSet)), buildContext)
                };

                // Must run after the initializer, which assigns _exFmt outright; any bit set
                // earlier would be overwritten. Bit 18 is turned on for every segment, whatever
                // the settings.
                Torvoto.BitHelper.SetBitOn(ref result._exFmt, 18);

                // Group counters are built from the counter set's per-group list in a separate
                // step, because the object initializer above only covers the four fields it names.
                result._groupCount = GroupBuilding.GroupCounterBuilder.sgqVi1wSbq(((AlertAndEventCounterSetModel)GetCounterSet(GetGlobalSet(evtSet))).GroupAlertAndEventCounterSets, buildContext);

                // Fills the counter and statistics variables on the segment and ORs further bits
                // into _exFmt (0x10000 and bits 19 and 20). Every change is an OR, so running it
                // before or after the multiline check gives the same result.
                BuildCounters(result, evtSet, buildContext);

                // Multiline display adds bit 21. Example: auto-print on, multiline on, no counters
                // gives bit 0, bit 18 and bit 21 set.
                if (GetIsMultilineDisplay(GetDisplaySet(GetGlobalSet(evtSet)))) {
                    Torvoto.BitHelper.SetBitOn(ref result._exFmt, 21);
                }
            } catch (Exception) {
                // Catches every exception from the steps above, including invalid casts and null
                // references in the model. A new located exception is thrown in its place,
                // pointing to the alert-and-event tab under the configurations root.
                var ex = new BuildErrors.LocatedBuildException();
                SetTabLocation(ex, HmiConfigurationLocationTable.AlertAndEvent);
                SetIdentityLocation(ex, RootLocationTable.Configurations);
                throw ex;
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FenviDor.Build.Common.Structs.EvtPrtPrm BuildPrintParameters
        (AlertAndEventPrintSetModel evtPrtSetting, BuildContexts.BuildContext buildContext) {
            // The locals hold the separator character and the enum values read from the print set
            // while the date and time flags are assembled.
            FenviDor.Build.Common.Structs.EvtPrtPrm result = default;
            char sc = default;
            DateFormatType df = default;
            DateSeparatorType ds = default;
            TimeFormatType tf = default;

            result = new FenviDor.Build.Common.Structs.EvtPrtPrm();

            // With auto-printing disabled, the method returns null and sets no flags, font or
            // texts at all, so callers must accept a null print block.
            if (!GetIsAutoPrint(evtPrtSetting)) {
                return null;
            }

            // Bit 0 of the print flag marks printing by character, and bit 1 (set next) marks
            // automatic content wrapping. The two are independent and may both be set.
            if (GetIsPrintByCharacter(evtPrtSetting)) {
                Torvoto.BitHelper.SetBitOn(ref result._flag, 0);
            }

            if (GetIsContentAutoWrap(evtPrtSetting)) {
                Torvoto.BitHelper.SetBitOn(ref result._flag, 1);
            }

            // The date part takes the low three bits of _time._flag as one code from 1 to 7. A
            // date format not listed leaves those bits at 0, and the separator then stays '\0'
            // unless one of the three listed separators matches.
            if (GetIsPrintDate(evtPrtSetting)) {
                sc = '\0';
                df = GetDateFormat(evtPrtSetting);

                // Each date format maps to a distinct code; for example, YearMonthDay gives 1 and
                // DayMonth gives 7. The codes are ORed, which is safe only because the flag holds
                // no date bits yet.
                switch (df) {
                    case DateFormatType.YearMonthDay:
                        result._time._flag |= 1u;
                        break;

                    case DateFormatType.DayMonth:
                        result._time._flag |= 7u;
                        break;

                    case DateFormatType.YearDayMonth:
                        result._time._flag |= 6u;
                        break;

                    case DateFormatType.MonthDayYear:
                        result._time._flag |= 4u;
                        break;

                    case DateFormatType.DayMonthYear:
                        result._time._flag |= 5u;
                        break;

                    case DateFormatType.MonthDay:
                        result._time._flag |= 3u;
                        break;

                    case DateFormatType.Chinese:
                        result._time._flag |= 2u;
                        break;
                }

                ds = GetDateSeparator(evtPrtSetting);

                // Only Slash, Middle and Dot give a visible separator; any other value keeps the
                // '\0' assigned above.
                switch (ds) {
                    case DateSeparatorType.Slash:
                        sc = '/';
                        break;

                    case DateSeparatorType.Middle:
                        sc = '-';
                        break;

                    case DateSeparatorType.Dot:
                        sc = '.';
                        break;
                }

                result._time._sepChar = sc;
            }

            // The time part uses bits 4 to 6. MinuteSecondMillisecond (48) equals MinuteSecond
            // (16) ORed with HourMinute (32). Both second formats with hours share 64, so
            // milliseconds are not told apart for hour formats. Example: YearMonthDay with
            // HourMinute gives 1 | 32 = 33.
            if (GetIsPrintTime(evtPrtSetting)) {
                tf = GetTimeFormat(evtPrtSetting);
                switch (tf) {
                    case TimeFormatType.HourMinute:
                        result._time._flag |= 32u;
                        break;

                    case TimeFormatType.HourMinuteSecond:
                    case TimeFormatType.HourMinuteSecondMillisecond:
                        result._time._flag |= 64u;
                        break;

                    case TimeFormatType.MinuteSecond:
                        result._time._flag |= 16u;
                        break;

                    case TimeFormatType.MinuteSecondMillisecond:
                        result._time._flag |= 48u;
                        break;
                }
            }

            // The print font always comes from the model's default font, not from any print-set
            // property, and is mapped into build form through the context.
            result._ft = (FenviDor.Build.Common.Structs.TFont)CreateFont(GetDefaultFont(), buildContext);

            // Alarm state texts are built last; the array always has three entries, even when only
            // some texts are set.
            result._str = BuildAlarmStateTexts(evtPrtSetting, buildContext);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FenviDor.Build.Common.Structs.TStr[] BuildAlarmStateTexts
        (AlertAndEventPrintSetModel printSet, BuildContexts.BuildContext buildContext) {
            FenviDor.Build.Common.Structs.TStr[] result = default;
            // Fixed order: index 0 trigger, 1 resume, 2 confirm. Both branches below fill the
            // slots in that same order.
            result = new FenviDor.Build.Common.Structs.TStr[3];
            // With the text library on, each text is looked up by its Guid id in the library
            // service. The per-language dictionaries on the print set are then ignored, and the
            // inverse holds in the other branch.
            if (GetIsUseTextLib(printSet)) {
                result[0] = (FenviDor.Build.Common.Structs.TStr)GetTextById(GetTextLibrary(GetServices(buildContext)), GetTriggerTextId(printSet));
                result[1] = (FenviDor.Build.Common.Structs.TStr)GetTextById(GetTextLibrary(GetServices(buildContext)), GetResumeTextId(printSet));
                result[2] = (FenviDor.Build.Common.Structs.TStr)GetTextById(GetTextLibrary(GetServices(buildContext)), GetConfirmTextId(printSet));

                return result;
            }

            // Without the text library, each state text is built inline from its per-language
            // dictionary through BuildText.
            result[0] = BuildText(printSet.AlarmStateTriggerText, buildContext);
            result[1] = BuildText(printSet.AlarmStateResumeText, buildContext);
            result[2] = BuildText(printSet.AlarmStateConfirmText, buildContext);

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FenviDor.Build.Common.Structs.TStr BuildText
        (System.Collections.Generic.Dictionary<int, string> textByLanguage, BuildContexts.BuildContext buildContext) {
            // A new library item with an empty language table; entries are appended in the loop,
            // so an empty dictionary yields an item with no language strings.
            var text = new FenviDor.Build.Common.Structs.TxtLibItm {
                _lang = new FenviDor.Build.Common.Structs.TLangStrOffsTab()
            };

            // Only the dictionary values are used; the integer keys are ignored, and the strings
            // follow the dictionary's enumeration order. A null dictionary makes foreach throw
            // NullReferenceException, which Build reports as a located error.
            foreach (var pair in textByLanguage) {
                ((ReferenceList<FenviDor.Build.Common.Structs.TLangStr>)text._lang).References.Add(TextBuild.TextBuildHelper.ToLangString(pair.Value, buildContext.Services.GetTextLibraryData()));
            }

            // Converts the assembled item through the context's text library service, the same
            // service the library-id branch uses, so both paths yield TStr values from one source.
            return buildContext.Services.GetTextLibService().GetTStr(text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildCounters
        (FenviDor.Build.Common.Structs.EvtSeg evtSeg, AlertAndEventConfigModel config, BuildContexts.BuildContext buildContext) {
            // Read from the counter set's single-statistics entry further down; its three
            // sub-options apply only when single statistics is enabled.
            SingleAlertAndEventStatisticsSetModel sta = default;

            // Each enabled option registers one variable from its configured address, passing the
            // same five objects from the services container. A disabled option leaves the matching
            // segment field untouched.
            if (GetIsReportCurEventCount(GetCounterSet(GetGlobalSet(config)))) {
                evtSeg._nowItms = (FenviDor.Build.Common.Structs.Var)CreateVar(
                    GetCurEventCountAddress(GetCounterSet(GetGlobalSet(config))),
                    GetDataStore(GetServices(buildContext)),
                    GetEventStore(GetServices(buildContext)),
                    GetStatusStore(GetServices(buildContext)),
                    GetCountStore(GetServices(buildContext)),
                    GetTimeStore(GetServices(buildContext)));
            }

            if (GetIsReportAccEventCount(GetCounterSet(GetGlobalSet(config)))) {
                evtSeg._totalItms = (FenviDor.Build.Common.Structs.Var)CreateVar(
                    GetAccEventCountAddress(GetCounterSet(GetGlobalSet(config))),
                    GetDataStore(GetServices(buildContext)),
                    GetEventStore(GetServices(buildContext)),
                    GetStatusStore(GetServices(buildContext)),
                    GetCountStore(GetServices(buildContext)),
                    GetTimeStore(GetServices(buildContext)));
            }

            if (GetIsClearAccEventCount(GetCounterSet(GetGlobalSet(config)))) {
                evtSeg._clear = (FenviDor.Build.Common.Structs.Var)CreateVar(
                    GetClearAccEventCountAddress(GetCounterSet(GetGlobalSet(config))),
                    GetDataStore(GetServices(buildContext)),
                    GetEventStore(GetServices(buildContext)),
                    GetStatusStore(GetServices(buildContext)),
                    GetCountStore(GetServices(buildContext)),
                    GetTimeStore(GetServices(buildContext)));
            }

            // Showing current alarm status also ORs 0x10000 directly into _exFmt, next to the bits
            // set through BitHelper elsewhere.
            if (GetIsShowCurrentAlarmStatus(GetCounterSet(GetGlobalSet(config)))) {
                evtSeg._exFmt |= 0x10000;
                evtSeg._nowStatus = (FenviDor.Build.Common.Structs.Var)CreateVar(
                    GetCurrentAlarmStatusAddress(GetCounterSet(GetGlobalSet(config))),
                    GetDataStore(GetServices(buildContext)),
                    GetEventStore(GetServices(buildContext)),
                    GetStatusStore(GetServices(buildContext)),
                    GetCountStore(GetServices(buildContext)),
                    GetTimeStore(GetServices(buildContext)));
            }

            sta = (SingleAlertAndEventStatisticsSetModel)GetSingleStatistics(GetCounterSet(GetGlobalSet(config)));
            // Bit 19 marks single statistics as enabled. Trigger times, continued time and clear
            // records are each checked only inside this branch, so they are ignored when the outer
            // switch is off.
            if (GetUseSingleStatistic(sta)) {
                Torvoto.BitHelper.SetBitOn(ref evtSeg._exFmt, 19);

                if (GetUseTriggerTimes(sta)) {
                    evtSeg._totalCount = (FenviDor.Build.Common.Structs.Var)CreateVar(
                        GetTriggerTimesAddress(sta),
                        GetDataStore(GetServices(buildContext)),
                        GetEventStore(GetServices(buildContext)),
                        GetStatusStore(GetServices(buildContext)),
                        GetCountStore(GetServices(buildContext)),
                        GetTimeStore(GetServices(buildContext)));
                }

                if (GetUseContinuedTime(sta)) {
                    evtSeg._totalTime = (FenviDor.Build.Common.Structs.Var)CreateVar(
                        GetContinuedTimeAddress(sta),
                        GetDataStore(GetServices(buildContext)),
                        GetEventStore(GetServices(buildContext)),
                        GetStatusStore(GetServices(buildContext)),
                        GetCountStore(GetServices(buildContext)),
                        GetTimeStore(GetServices(buildContext)));
                }

                if (GetIsClearRecords(sta)) {
                    evtSeg._clearTotal = (FenviDor.Build.Common.Structs.Var)CreateVar(
                        GetClearRecordsAddress(sta),
                        GetDataStore(GetServices(buildContext)),
                        GetEventStore(GetServices(buildContext)),
                        GetStatusStore(GetServices(buildContext)),
                        GetCountStore(GetServices(buildContext)),
                        GetTimeStore(GetServices(buildContext)));
                }
            }

            // Reads the history save set, not the counter set; when event counts are saved, bit 20
            // is set on the extended format.
            if (GetSaveEventCount(GetHisDataSaveSet(GetGlobalSet(config)))) {
                Torvoto.BitHelper.SetBitOn(ref evtSeg._exFmt, 20);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint GetExtendedFormat(AlertAndEventPrintSetModel printSet) {
            // Yields 1 when auto-print is on and 0 otherwise; Build then adds the other bits on
            // top of this starting value.
            uint result = default;

            result = 0;

            if (GetIsAutoPrint(printSet)) {
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// The helpers from here down each take an object and cast it to a single concrete type. A
        /// wrong argument type throws InvalidCastException; inside Build that becomes a located
        /// build exception.
        /// </summary>
        internal static object GetServices(object _) {
            return ((BuildContexts.BuildContext)_).Services;
        }

        internal static object GetConfigAccess(object _) {
            return ((DeviceHosting.StudioServiceContainer)_).GetProjectSettings();
        }

        /// <summary>
        /// Build casts the object returned here to AlertAndEventConfigModel.
        /// </summary>
        internal static object GetModelHolder(object _) {
            return ((ModelHosting.ModelHolder)_).zJvhisAATa;
        }

        /// <summary>
        /// Its result is passed to the display, history, print and counter helpers below, which
        /// cast it as AlertAndEventSetModel.
        /// </summary>
        internal static object GetGlobalSet(object _) {
            return ((AlertAndEventConfigModel)_).AlertAndEventGlobalSet;
        }

        internal static object GetDisplaySet(object _) {
            return ((AlertAndEventSetModel)_).EventDisplaySet;
        }

        internal static object GetHisDataSaveSet(object _) {
            return ((AlertAndEventSetModel)_).HisDataSaveSet;
        }

        internal static object GetPrintSet(object _) {
            return ((AlertAndEventSetModel)_).EventPrintSet;
        }

        internal static object GetCounterSet(object _) {
            return ((AlertAndEventSetModel)_).EventCounterSet;
        }

        internal static bool GetIsMultilineDisplay(object _) {
            return ((AlertAndEventDisplaySetModel)_).IsMultilineDisplay;
        }

        /// <summary>
        /// Called on the exception from Build's catch block. The tab location is set first, then
        /// the identity location by the next helper.
        /// </summary>
        internal static void SetTabLocation(object _, object __) {
            ((BuildErrors.LocatedBuildException)_).F147ycQrkZ((TabItemLocationFrame)__);
        }

        internal static void SetIdentityLocation(object _, object __) {
            ((BuildErrors.LocatedBuildException)_).Hid7ELL9gi((IdentityLocationFrame)__);
        }

        internal static bool GetIsAutoPrint(object _) {
            return ((AlertAndEventPrintSetModel)_).IsAutoPrint;
        }

        internal static bool GetIsPrintByCharacter(object _) {
            return ((AlertAndEventPrintSetModel)_).IsPrintByCharacter;
        }

        internal static bool GetIsContentAutoWrap(object _) {
            return ((AlertAndEventPrintSetModel)_).IsContentAutoWrap;
        }

        internal static bool GetIsPrintDate(object _) {
            return ((AlertAndEventPrintSetModel)_).IsPrintDate;
        }

        internal static DateFormatType GetDateFormat(object _) {
            return ((AlertAndEventPrintSetModel)_).DateFormat;
        }

        internal static DateSeparatorType GetDateSeparator(object _) {
            return ((AlertAndEventPrintSetModel)_).DateSeparator;
        }

        internal static bool GetIsPrintTime(object _) {
            return ((AlertAndEventPrintSetModel)_).IsPrintTime;
        }

        internal static FenviDor.Hmi.Configurations.TimeFormatType GetTimeFormat(object _) {
            return ((AlertAndEventPrintSetModel)_).TimeFormat;
        }

        /// <summary>
        /// Takes no argument; it is the only font source the print parameters use.
        /// </summary>
        internal static object GetDefaultFont() {
            return FenviDor.Hmi.Models.FontModel.Default();
        }

        /// <summary>
        /// Receives the default font model and the build context as objects and passes both to the
        /// font mapper unchanged.
        /// </summary>
        internal static object CreateFont(object _, object __) {
            return FontRecords.ReadonlyFontMapper.ToBuildFont(_, __);
        }

        internal static bool GetIsUseTextLib(object _) {
            return ((AlertAndEventPrintSetModel)_).IsUseTextLib;
        }

        internal static object GetTextLibrary(object _) {
            return ((DeviceHosting.StudioServiceContainer)_).GetTextLibService();
        }

        internal static Guid GetTriggerTextId(object _) {
            return ((AlertAndEventPrintSetModel)_).AlarmStateTriggerTextId;
        }

        /// <summary>
        /// The Guid identifies an entry in the text library; the library object must be a
        /// TextLibrary2, or the cast throws.
        /// </summary>
        internal static object GetTextById(object _, Guid __) {
            return ((TextLibraries.TextLibrary2)_).GetTStr(__);
        }

        internal static Guid GetResumeTextId(object _) {
            return ((AlertAndEventPrintSetModel)_).AlarmStateResumeTextId;
        }

        internal static Guid GetConfirmTextId(object _) {
            return ((AlertAndEventPrintSetModel)_).AlarmStateConfirmTextId;
        }

        internal static bool GetIsReportCurEventCount(object _) {
            return ((AlertAndEventCounterSetModel)_).IsReportCurEventCount;
        }

        internal static object GetCurEventCountAddress(object _) {
            return ((AlertAndEventCounterSetModel)_).CurEventCountAddress;
        }

        /// <summary>
        /// This helper and the four after it each return one service from the studio container, and
        /// those services are the last five arguments of CreateVar. Their names differ from the
        /// container methods they call, so go by the call, not the name.
        /// </summary>
        internal static object GetDataStore(object _) {
            return ((DeviceHosting.StudioServiceContainer)_).GetTempStore();
        }

        internal static object GetEventStore(object _) {
            return ((DeviceHosting.StudioServiceContainer)_).GetHmiProjectBuilder();
        }

        internal static object GetStatusStore(object _) {
            return ((DeviceHosting.StudioServiceContainer)_).GetAddressLabelService();
        }

        internal static object GetCountStore(object _) {
            return ((DeviceHosting.StudioServiceContainer)_).PPgnCCAGGI();
        }

        internal static object GetTimeStore(object _) {
            return ((DeviceHosting.StudioServiceContainer)_).GetTagLibraryUpdater();
        }

        /// <summary>
        /// The first argument is the configured address and the rest are the five services; the
        /// result is cast to Var by the callers in BuildCounters.
        /// </summary>
        internal static object CreateVar(object _, object __, object ___, object ____, object _____, object ______) {
            return VariableFactories.RegisterAddressBuilder.lYUmE9O2fx(_, __, ___, ____, _____, ______);
        }

        internal static bool GetIsReportAccEventCount(object _) {
            return ((AlertAndEventCounterSetModel)_).IsReportAccEventCount;
        }

        internal static object GetAccEventCountAddress(object _) {
            return ((AlertAndEventCounterSetModel)_).AccEventCountAddress;
        }

        internal static bool GetIsClearAccEventCount(object _) {
            return ((AlertAndEventCounterSetModel)_).IsClearAccEventCount;
        }

        internal static object GetClearAccEventCountAddress(object _) {
            return ((AlertAndEventCounterSetModel)_).ClearAccEventCountAddress;
        }

        internal static bool GetIsShowCurrentAlarmStatus(object _) {
            return ((AlertAndEventCounterSetModel)_).IsShowCurrentAlarmStatus;
        }

        internal static object GetCurrentAlarmStatusAddress(object _) {
            return ((AlertAndEventCounterSetModel)_).CurrentAlarmStatusAddress;
        }

        /// <summary>
        /// The returned model carries the enable flag and the three optional addresses that
        /// BuildCounters checks.
        /// </summary>
        internal static object GetSingleStatistics(object _) {
            return ((AlertAndEventCounterSetModel)_).SingleAlertAndEventStatistics;
        }

        internal static bool GetUseSingleStatistic(object _) {
            return ((SingleAlertAndEventStatisticsSetModel)_).UseSingleStatistic;
        }

        internal static bool GetUseTriggerTimes(object _) {
            return ((SingleAlertAndEventStatisticsSetModel)_).UseTriggerTimes;
        }

        internal static object GetTriggerTimesAddress(object _) {
            return ((SingleAlertAndEventStatisticsSetModel)_).TriggerTimesAddress;
        }

        internal static bool GetUseContinuedTime(object _) {
            return ((SingleAlertAndEventStatisticsSetModel)_).UseContinuedTime;
        }

        internal static object GetContinuedTimeAddress(object _) {
            return ((SingleAlertAndEventStatisticsSetModel)_).ContinuedTimeAddress;
        }

        internal static bool GetIsClearRecords(object _) {
            return ((SingleAlertAndEventStatisticsSetModel)_).IsClearRecords;
        }

        internal static object GetClearRecordsAddress(object _) {
            return ((SingleAlertAndEventStatisticsSetModel)_).ClearRecordsAddress;
        }

        /// <summary>
        /// Takes the history save set from GetHisDataSaveSet; BuildCounters uses the result to
        /// decide on bit 20.
        /// </summary>
        internal static bool GetSaveEventCount(object _) {
            return ((HistoryDataSaveModel)_).SaveEventCount;
        }
    }
}
