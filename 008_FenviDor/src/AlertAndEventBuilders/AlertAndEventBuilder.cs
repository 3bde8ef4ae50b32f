/*
 * Turns the alert-and-event configuration block from the root model into one AlertAndEventData
 * record used at runtime. Build fills the item array, the history-save settings, the print flags
 * and the print options. It then adds flag bits and group counters, and finally binds optional
 * counter and statistics addresses. The Functions field is written in steps: the object
 * initializer sets it first, and later steps only OR bits into it, so those steps must run after
 * construction. Any failure inside the build is rethrown as a LocationException that points at the
 * alert-and-event tab of the configurations.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Addressing;
using App.Serialization.Headers;
using BuildContextModels;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using LocationErrors;

namespace AlertAndEventBuilders
{
    /// <summary>
    /// 报警和事件构建器
    /// </summary>
    internal class AlertAndEventBuilder
    {
        /// <summary>
        /// 生成报警和事件数据
        /// </summary>
        /// <param name="buildContext">构建上下文</param>
        /// <returns>报警和事件数据</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public AlertAndEventData Build([NotNull] BuildContext buildContext)
        {
            // The null check sits outside the try block, so a null context raises
            // ArgumentNullException directly and is not turned into a location error.
            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }
            try
            {
                // The casts here and below assume the concrete model types; an
                // InvalidCastException from a wrong type is caught and rethrown as a location
                // error like any other failure.
                var block = (AlertAndEventConfigModel)buildContext.Services.RootModel.AlertAndEvent;
                var globalSet = block.AlertAndEventGlobalSet;
                var printSet = (AlertAndEventPrintSetModel)globalSet.EventPrintSet;
                // GetPrintFlags only yields 0 or 1, so Functions starts with at most bit 0 set,
                // and that bit matches whether PrintOption is non-null.
                var map = new AlertAndEventData()
                {
                    AlertAndEventArray = AlertAndEventItemBuilder.Build(block.AlertAndEventItems, buildContext),
                    HisDataSave = HisDataSaveBuilder.Build(globalSet.HisDataSaveSet, buildContext, true),
                    Functions = GetPrintFlags(printSet),
                    PrintOption = BuildPrintOptions(printSet, buildContext)
                };
                // Bit 18 is set on every successful build, after the initializer has written
                // Functions, so the initializer cannot overwrite it.
                BitHelper.SetBitOn(ref map.Functions, 18);
                map.GroupCounters = GroupCounterBuilder.Build(((AlertAndEventCounterSetModel)globalSet.EventCounterSet).GroupAlertAndEventCounterSets, buildContext);
                // Runs last because it ORs further bits into Functions (bit 16 and bit 19) and
                // fills the optional channel fields on the same map.
                BuildCounterChannels(map, block, buildContext);
                return map;
            }
            catch (Exception)
            {
                // Every exception from the try block is replaced by this one, which records only
                // the tab and identity location of the alert-and-event configuration.
                var location = new LocationException();
                location.SetTabLocation(HmiConfigurationLocationTable.AlertAndEvent);
                location.SetIdentityLocation(RootLocationTable.Configurations);
                throw location;
            }
        }

        /// <summary>
        /// 生成打印选项
        /// </summary>
        /// <param name="printSetModel">打印设置</param>
        /// <param name="buildContext">构建上下文</param>
        /// <returns>打印选项</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PrintOptions BuildPrintOptions(AlertAndEventPrintSetModel printSetModel, BuildContext buildContext)
        {
            // The object is allocated before the auto-print check, but when auto-print is off the
            // method returns null instead, and Functions bit 0 stays clear to match.
            var printOptions = new PrintOptions();
            if (!printSetModel.IsAutoPrint)
            {
                return null;
            }
            if (printSetModel.IsPrintByCharacter)
            {
                BitHelper.SetBitOn(ref printOptions.Flags, 0);
            }
            if (printSetModel.IsContentAutoWrap)
            {
                BitHelper.SetBitOn(ref printOptions.Flags, 1);
            }
            // Date and time choices are packed into LeadingCount: the date format uses values 1 to
            // 7 in bits 0–2, and the time format uses 16, 32, 48 or 64 in bits 4–6, so the two
            // never overlap. For example, yyyyMMdd with Dash and _24_1, starting from zero, gives
            // 2 | 48 = 50 and FirstShort '-'.
            var header = (HeaderSerializer)printOptions.Header;
            if (printSetModel.IsPrintDate)
            {
                // Stays '\0' when the separator matches none of the three cases, and that value is
                // still written to FirstShort.
                char c2 = '\0';
                // A date format with no matching case leaves the date bits unchanged.
                switch (printSetModel.DateFormat)
                {
                    case DateFormatType.yyMMdd:
                        header.LeadingCount |= 1u;
                        break;
                    case DateFormatType.dMMMyy:
                        header.LeadingCount |= 3u;
                        break;
                    case DateFormatType.dMMMMyy:
                        header.LeadingCount |= 7u;
                        break;
                    case DateFormatType.ddMMyy:
                        header.LeadingCount |= 4u;
                        break;
                    case DateFormatType.MMMdyy:
                        header.LeadingCount |= 5u;
                        break;
                    case DateFormatType.yyyyMMdd:
                        header.LeadingCount |= 2u;
                        break;
                    case DateFormatType.MMMMdyy:
                        header.LeadingCount |= 6u;
                        break;
                }
                switch (printSetModel.DateSeparator)
                {
                    case DateSeparatorType.Slash:
                        c2 = '/';
                        break;
                    case DateSeparatorType.Dash:
                        c2 = '-';
                        break;
                    case DateSeparatorType.Dot:
                        c2 = '.';
                        break;
                }
                header.FirstShort = c2;
            }
            if (printSetModel.IsPrintTime)
            {
                // Both meridian variants map to the same value 64. Any other time format leaves
                // the time bits unchanged.
                switch (printSetModel.TimeFormat)
                {
                    case TimeFormatType._24:
                        header.LeadingCount |= 16u;
                        break;
                    case TimeFormatType._24_1:
                        header.LeadingCount |= 48u;
                        break;
                    case TimeFormatType._12:
                        header.LeadingCount |= 32u;
                        break;
                    case TimeFormatType.Meridian_12:
                    case TimeFormatType.Meridian_12_1:
                        header.LeadingCount |= 64u;
                        break;
                }
            }
            // The print font is always resolved from the default font model, not from any setting
            // in the print model.
            printOptions.Font = FontModelResolver.Resolve(FontModel.Default(), buildContext);
            // Texts are resolved on every auto-print build, even when neither date nor time
            // printing is enabled.
            printOptions.Texts = BuildAlarmStateTexts(printSetModel, buildContext);
            return printOptions;
        }

        /// <summary>
        /// 构建报警状态文本
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private LocalizedString[] BuildAlarmStateTexts(AlertAndEventPrintSetModel printSetModel, BuildContext buildContext)
        {
            // Fixed order: index 0 is the trigger text, 1 the resume text and 2 the confirm text.
            LocalizedString[] array = new LocalizedString[3];
            if (printSetModel.IsUseTextLib)
            {
                // In text-library mode the three texts are looked up by their stored ids, and the
                // inline text dictionaries are not read.
                var textStore = (ITextLibraryCore)buildContext.Services.TextStore;
                array[0] = (LocalizedString)textStore.GetTStr(printSetModel.AlarmStateTriggerTextId);
                array[1] = (LocalizedString)textStore.GetTStr(printSetModel.AlarmStateResumeTextId);
                array[2] = (LocalizedString)textStore.GetTStr(printSetModel.AlarmStateConfirmTextId);
            }
            else
            {
                array[0] = BuildText(printSetModel.AlarmStateTriggerText, buildContext);
                array[1] = BuildText(printSetModel.AlarmStateResumeText, buildContext);
                array[2] = BuildText(printSetModel.AlarmStateConfirmText, buildContext);
            }
            return array;
        }

        /// <summary>
        /// Wraps the inline texts in a new text entry and lets the text store turn that entry into
        /// a LocalizedString. Each dictionary value becomes one language item, added in enumeration
        /// order and built with the current language settings. Only the values are passed on, not
        /// the integer keys. An empty dictionary still produces an entry, just with no items.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private LocalizedString BuildText(Dictionary<int, string> texts, BuildContext buildContext)
        {
            var entry = new LocalizedTextEntry() { Texts = new LanguageTextList() };
            foreach (var item in texts)
            {
                ((ILanguageTextList<LocalizedEntry>)entry.Texts).GetItems().Add(TextFactory.Create(item.Value, buildContext.Services.LanguageSettings));
            }
            return buildContext.Services.TextStore.GetTStr(entry);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildCounterChannels(AlertAndEventData map, AlertAndEventConfigModel block, BuildContext buildContext)
        {
            var services = buildContext.Services;
            var counterSet = (AlertAndEventCounterSetModel)block.AlertAndEventGlobalSet.EventCounterSet;
            // Each report or clear option is gated by its own flag. When a flag is off, the
            // matching channel field is not assigned. Every binding uses the same four address
            // sources.
            if (counterSet.IsReportCurEventCount)
            {
                map.CurEventCountChannel = AddressBindingFactory.Create(counterSet.CurEventCountAddress, services.AddressSourceA, services.AddressSourceB, services.AddressSourceC, services.AddressSourceD);
            }
            if (counterSet.IsReportAccEventCount)
            {
                map.AccEventCountChannel = AddressBindingFactory.Create(counterSet.AccEventCountAddress, services.AddressSourceA, services.AddressSourceB, services.AddressSourceC, services.AddressSourceD);
            }
            if (counterSet.IsClearAccEventCount)
            {
                map.ClearAccEventCountChannel = AddressBindingFactory.Create(counterSet.ClearAccEventCountAddress, services.AddressSourceA, services.AddressSourceB, services.AddressSourceC, services.AddressSourceD);
            }
            if (counterSet.IsShowCurrentAlarmStatus)
            {
                // 65536 is 1 << 16, so this sets bit 16 of Functions together with binding the
                // current-alarm-status address.
                map.Functions |= 65536u;
                map.CurrentAlarmStatusChannel = AddressBindingFactory.Create(counterSet.CurrentAlarmStatusAddress, services.AddressSourceA, services.AddressSourceB, services.AddressSourceC, services.AddressSourceD);
            }
            var singleAlertAndEventStatistics = (SingleAlertAndEventStatisticsSetModel)counterSet.SingleAlertAndEventStatistics;
            // When per-item statistics are off, the method returns here, so bit 19 and the
            // trigger-times, continued-time and clear-records channels are all skipped.
            if (!singleAlertAndEventStatistics.UseSingleStatistic)
            {
                return;
            }
            // Bit 19 marks that per-item statistics are enabled. It is set even if none of the
            // three statistic channels below turns out to be enabled.
            BitHelper.SetBitOn(ref map.Functions, 19);
            if (singleAlertAndEventStatistics.UseTriggerTimes)
            {
                map.TriggerTimesChannel = AddressBindingFactory.Create(singleAlertAndEventStatistics.TriggerTimesAddress, services.AddressSourceA, services.AddressSourceB, services.AddressSourceC, services.AddressSourceD);
            }
            if (singleAlertAndEventStatistics.UseContinuedTime)
            {
                map.ContinuedTimeChannel = AddressBindingFactory.Create(singleAlertAndEventStatistics.ContinuedTimeAddress, services.AddressSourceA, services.AddressSourceB, services.AddressSourceC, services.AddressSourceD);
            }
            if (singleAlertAndEventStatistics.IsClearRecords)
            {
                map.ClearRecordsChannel = AddressBindingFactory.Create(singleAlertAndEventStatistics.ClearRecordsAddress, services.AddressSourceA, services.AddressSourceB, services.AddressSourceC, services.AddressSourceD);
            }
        }

        /// <summary>
        /// 获取打印设置 flag
        /// </summary>
        /// <param name="printSetModel">打印设置</param>
        /// <returns>flag值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private uint GetPrintFlags(AlertAndEventPrintSetModel printSetModel)
        {
            // The result is 1 when auto-print is on and 0 otherwise. Build uses it as the starting
            // value of Functions, with bit 0 alone.
            uint num = default(uint);
            if (printSetModel.IsAutoPrint)
            {
                num = 1u;
            }
            else
            {
                num = 0u;
            }
            return num;
        }
    }
}
