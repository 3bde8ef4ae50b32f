/*
 * Turns the project's alert-and-event configuration into one EvtSeg record for the build output.
 * Build reads the configuration model from the context's services and fills the event table,
 * history store, print parameters and group counters through helpers. InitAccuSegPara then
 * compiles the counter and statistics addresses into the same record. The _exFmt flag word is
 * shared by these steps: GenerateExFmt gives its starting value, and Build and InitAccuSegPara
 * only turn further bits on afterwards. An exception raised during the build is replaced by a
 * location frame that points at the alert-and-event tab under the configurations.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;

namespace AlertEventBuild
{
    internal class AlertEventBuilder
    {
        /// <summary>
        /// Returns a fully filled segment or throws. The null check sits before the try, so a
        /// missing context surfaces as ArgumentNullException rather than as a location frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public EvtSeg Build([NotNull] BuildContexts.IBuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            try
            {
                // If the configuration, or any nested set read in this block, is null, the
                // resulting NullReferenceException is caught below and reported as a location
                // frame.
                AlertAndEventConfigModel alertAndEventConfigModel = buildContext.Services.ConfigurationStore()
                    .AlertAndEventConfig;

                // The initializer assigns _exFmt from GenerateExFmt, so it must run before the bit
                // calls that follow. If it came after them, the assignment would wipe those bits.
                EvtSeg evtSeg = new EvtSeg()
                {
                    _evts = AlertEvents.Converters.AlertEventLogExtensions.ToEventLogTable(alertAndEventConfigModel.AlertAndEventItems,
                        alertAndEventConfigModel.AlertAndEventGlobalSet.EventDisplaySet, buildContext),
                    _store = HistoryDataStore.StoreBuilder.BuildHistoryStore(alertAndEventConfigModel.AlertAndEventGlobalSet.HisDataSaveSet,
                        buildContext, true),
                    _exFmt = GenerateExFmt(alertAndEventConfigModel.AlertAndEventGlobalSet.EventPrintSet),
                    _prt = GeneratePrintPara(alertAndEventConfigModel.AlertAndEventGlobalSet.EventPrintSet, buildContext)
                };
                // Bit 18 is turned on for every build, whatever the settings. It goes onto the
                // value GenerateExFmt returned, so the auto-print value survives alongside it.
                BitHelper.SetBitOn(ref evtSeg._exFmt, 18);
                //按组生成参数
                evtSeg._groupCount = AlertCounters.AlertCounterBuilder.BuildCounterSet(
                    alertAndEventConfigModel.AlertAndEventGlobalSet.EventCounterSet.GroupAlertAndEventCounterSets,
                    buildContext);

                //YPCQBFGI 多行显示
                if (alertAndEventConfigModel.AlertAndEventGlobalSet.EventDisplaySet.IsMultilineDisplay)
                {
                    BitHelper.SetBitOn(ref evtSeg._exFmt, 21);
                }

                // Runs after the bits above and only adds to _exFmt, so their order against it
                // does not change the result. It also fills the segment's address fields according
                // to the counter settings.
                InitAccuSegPara(evtSeg, alertAndEventConfigModel, buildContext);
                return evtSeg;
            }
            catch (Exception)
            {
                // Any failure in the steps above is thrown again as this frame. It carries no
                // inner exception, only the tab and identity locations pointing at the
                // alert-and-event configuration.
                LocationState.LocationFrames hmiModelBuildException = new LocationState.LocationFrames();
                hmiModelBuildException.TabItemLocationFrame = HmiConfigurationLocationTable.AlertAndEvent;
                hmiModelBuildException.IdentityLocationFrame = RootLocationTable.Configurations;
                throw hmiModelBuildException;
            }
        }

        /// <summary>
        /// Returns null when automatic printing is off. GenerateExFmt returns 0 for the same
        /// setting, so a non-null _prt always goes with the value 1 in the low bit of _exFmt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private EvtPrtPrm GeneratePrintPara(AlertAndEventPrintSetModel alertAndEventPrintSetModel, BuildContexts.IBuildContext context)
        {
            EvtPrtPrm evtPrtPrm = new EvtPrtPrm();

            if (!alertAndEventPrintSetModel.IsAutoPrint)
            {
                return null;
            }
            //YPCQBFGI6Z 是否按字符打印
            if (alertAndEventPrintSetModel.IsPrintByCharacter)
            {
                BitHelper.SetBitOn(ref evtPrtPrm._flag, 0);
            }
            if (alertAndEventPrintSetModel.IsContentAutoWrap)
            {
                BitHelper.SetBitOn(ref evtPrtPrm._flag, 1);
            }
            //YPCQBFGI74 日期用打印处理

            if (alertAndEventPrintSetModel.IsPrintDate)
            {
                // '\0' stays as the separator when DateSeparator matches none of the three cases.
                char sepChar = '\0';
                switch (alertAndEventPrintSetModel.DateSeparator)
                {
                    case DateSeparatorType.Slash:
                        sepChar = '/';
                        break;
                    case DateSeparatorType.Line:
                        sepChar = '-';
                        break;
                    case DateSeparatorType.Dot:
                        sepChar = '.';
                        break;
                }
                // Each date format maps to one code from 1 to 7, which fits in the low three bits
                // and stays apart from the time codes ORed in below. A format not listed adds no
                // code.
                switch (alertAndEventPrintSetModel.DateFormat)
                {
                    case DateFormatType.MMDD:
                        evtPrtPrm._time._flag |= 5;
                        break;
                    case DateFormatType.DDMM:
                        evtPrtPrm._time._flag |= 4;
                        break;
                    case DateFormatType.DD:
                        evtPrtPrm._time._flag |= 6;
                        break;
                    case DateFormatType.YYMMDD:
                        evtPrtPrm._time._flag |= 1;
                        break;
                    case DateFormatType.MMDDYY:
                        evtPrtPrm._time._flag |= 2;
                        break;
                    case DateFormatType.DDMMYY:
                        evtPrtPrm._time._flag |= 3;
                        break;
                    case DateFormatType.YYYYMMDD:
                        evtPrtPrm._time._flag |= 7;
                        break;
                }
                // The separator is stored only when the date is printed; otherwise _sepChar keeps
                // its default.
                evtPrtPrm._time._sepChar = sepChar;
            }

            //YPCQBFGI9W 时间get用打印处理
            if (alertAndEventPrintSetModel.IsPrintTime)
            {
                // The time code lives in bits 4 to 6 (16, 32, 48, 64), so it never overlaps
                // the date code. For example, YYMMDD with HHMMSS gives 1 | 64 = 65. An
                // unmatched format adds nothing.
                switch (alertAndEventPrintSetModel.TimeFormat)
                {
                    case TimeFormatType.HHMM:
                        evtPrtPrm._time._flag |= 32;
                        break;
                    case TimeFormatType.HHMMSS:
                    case TimeFormatType._24HMS:
                        evtPrtPrm._time._flag |= 64;
                        break;
                    case TimeFormatType.HHMMSSmS:
                        evtPrtPrm._time._flag |= 16;
                        break;
                    // HHMMSS and _24HMS share one time code, so the runtime prints both the same
                    // way.
                    case TimeFormatType.MMSS:
                        evtPrtPrm._time._flag |= 48;
                        break;
                }
            }

            // The print font is always built from the default font model; no setting in the print
            // model changes it.
            evtPrtPrm._ft = FontRecords.FontMapper.BuildTFont(FontModel.Default(), context);
            evtPrtPrm._str = GenerateStrArry(alertAndEventPrintSetModel, context);
            return evtPrtPrm;
        }

        /// <summary>
        /// Produces exactly three texts in a fixed order: index 0 for the trigger state, 1 for
        /// resume and 2 for confirm. The slot position, not any key, tells which state a text
        /// belongs to.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TStr[] GenerateStrArry(AlertAndEventPrintSetModel alertAndEventPrintSetModel, BuildContexts.IBuildContext context)
        {
            TStr[] strArray = new TStr[3];
            if (alertAndEventPrintSetModel.IsUseTextLib)
            {
                // With the text library on, all three entries come from stored text ids and the
                // inline texts in the model are ignored. The else branch does the reverse.
                strArray[0] = context.Services.TextLibraryService().GetTStr(alertAndEventPrintSetModel.AlarmStateTriggerTextId);
                strArray[1] = context.Services.TextLibraryService().GetTStr(alertAndEventPrintSetModel.AlarmStateResumeTextId);
                strArray[2] = context.Services.TextLibraryService().GetTStr(alertAndEventPrintSetModel.AlarmStateConfirmTextId);
            }
            else
            {
                strArray[0] = ToTStr(alertAndEventPrintSetModel.AlarmStateTriggerText, context);
                strArray[1] = ToTStr(alertAndEventPrintSetModel.AlarmStateResumeText, context);
                strArray[2] = ToTStr(alertAndEventPrintSetModel.AlarmStateConfirmText, context);
            }
            return strArray;
        }

        /// <summary>
        /// YPCQBFKD 转为TStr类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TStr ToTStr(Dictionary<int, string> textIdDic, BuildContexts.IBuildContext context)
        {
            // Only the dictionary values are used and the int keys are dropped. Each value becomes
            // one language string, added in the order the dictionary enumerates them. An empty
            // dictionary yields an item with no language strings, which is still passed to
            // GetTStr.
            TxtLibItm txtLibItm = new TxtLibItm()
            {
                _lang = new TLangStrOffsTab()
            };

            foreach (var keyValuePair in textIdDic)
            {
                txtLibItm._lang.References.Add(TextBuilding.TextStructBuilder.ToLangStr(keyValuePair.Value, context.Services.TextLibraryContext()));
            }

            return context.Services.TextLibraryService().GetTStr(txtLibItm);
        }

        /// <summary>
        /// Each address is compiled only when its matching switch is on; a field whose switch is
        /// off keeps the value the new EvtSeg gave it. Every compile call takes the same six
        /// services from the context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitAccuSegPara(EvtSeg btd, AlertAndEventConfigModel alertAndEventConfigModel, BuildContexts.IBuildContext context)
        {
            //统计  YPCQBFH3
            AlertAndEventCounterSetModel alertAndEventCounterSetModel =
                alertAndEventConfigModel.AlertAndEventGlobalSet.EventCounterSet;
            //YPCQBFH2显示用
            if (alertAndEventCounterSetModel.IsReportCurEventCount)
            {
                btd._nowItms = AddressCompiler.RegisterCompiler.BuildAddressValue(alertAndEventCounterSetModel.CurEventCountAddress,
                    context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
            }
            if (alertAndEventCounterSetModel.IsReportAccEventCount)
            {
                btd._totalItms = AddressCompiler.RegisterCompiler.BuildAddressValue(alertAndEventCounterSetModel.AccEventCountAddress,
                    context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
            }
            // The clear address is compiled independently of the two report switches, so it can be
            // set even when neither count is reported.
            if (alertAndEventCounterSetModel.IsClearAccEventCount)
            {
                btd._clear = AddressCompiler.RegisterCompiler.BuildAddressValue(alertAndEventCounterSetModel.ClearAccEventCountAddress,
                    context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
            }
            //YPCQBFH7显示 包括当前累计数据均包括在单独统计内
            if (alertAndEventCounterSetModel.IsShowCurrentAlarmStatus)
            {
                // 65536 is 1 << 16, so this turns on bit 16 of _exFmt and leaves the bits set
                // earlier in place.
                btd._exFmt |= 65536;
                btd._nowStatus = AddressCompiler.RegisterCompiler.BuildAddressValue(alertAndEventCounterSetModel.CurrentAlarmStatusAddress,
                    context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
            }
            SingleAlertAndEventStatisticsSetModel singleAlertAndEventStatisticsSetModel =
                alertAndEventCounterSetModel.SingleAlertAndEventStatistics;
            // Bit 19 is set whenever single statistics is on, even when none of the three
            // addresses below is enabled.
            if (singleAlertAndEventStatisticsSetModel.UseSingleStatistic)
            {
                //YPCQBFH4
                BitHelper.SetBitOn(ref btd._exFmt, 19);
                if (singleAlertAndEventStatisticsSetModel.UseTriggerTimes)
                {
                    btd._totalCount = AddressCompiler.RegisterCompiler.BuildAddressValue(singleAlertAndEventStatisticsSetModel.TriggerTimesAddress,
                        context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
                }
                if (singleAlertAndEventStatisticsSetModel.UseContinuedTime)
                {
                    btd._totalTime = AddressCompiler.RegisterCompiler.BuildAddressValue(singleAlertAndEventStatisticsSetModel.ContinuedTimeAddress,
                        context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
                }

                if (singleAlertAndEventStatisticsSetModel.IsClearRecords)
                {
                    btd._clearTotal = AddressCompiler.RegisterCompiler.BuildAddressValue(singleAlertAndEventStatisticsSetModel.ClearRecordsAddress,
                        context.Services.RegisterTableService(), context.Services.HmiProjectService(), context.Services.AddressLabelService(), context.Services.DeviceTagLibraryService(), context.Services.SessionCache());
                }
            }
            // Bit 20 follows the history save setting rather than the counter settings, but it is
            // kept in the same flag word.
            if (alertAndEventConfigModel.AlertAndEventGlobalSet.HisDataSaveSet.SaveEventCount)
            {
                BitHelper.SetBitOn(ref btd._exFmt, 20);
            }
        }

        /// <summary>
        /// Starts the _exFmt word at 1 when automatic printing is on, otherwise 0. For example,
        /// with auto print and multiline display both on, Build ends with this 1 plus bits 18 and
        /// 21, and InitAccuSegPara may add bits 16, 19 and 20.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint GenerateExFmt(AlertAndEventPrintSetModel alertAndEventPrintSetModel)
        {
            uint flag = 0;
            //YPCQBFG5事件打印基本设置
            if (alertAndEventPrintSetModel.IsAutoPrint)
            {
                flag = 1;
            }

            return flag;
        }
    }
}
