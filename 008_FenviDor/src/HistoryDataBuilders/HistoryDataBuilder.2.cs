/*
 * Turns a history-data display model into the structures the runtime table needs: per-language
 * title and column fonts, per-channel parameter entries, column header entries, and a packed
 * date/time format. Every method takes plain objects and casts them to the expected model, context
 * or list types, so passing any other type throws an InvalidCastException. The methods share no
 * state. AddLanguageFonts appends to a list it is given. The other three methods build and return
 * a new result, so they can be called in any order.
 */
using System;
using System.Linq;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Configurations.DataSample;
using BuildContexts;
using FontRecords;
using FontExtensions;
using HistoryTableExport;

namespace HistoryDataBuilders
{
    static class HistoryDataBuilder
    {
        /// <summary>
        /// 向表格添加各语言的表头字体与列字体。
        /// </summary>
        /// <param name="shape">历史数据显示模型。</param>
        /// <param name="source">表格信息。</param>
        /// <param name="context">编译上下文。</param>
        public static void AddLanguageFonts(this object shape, object source, object context)
        {
            var buildContext = (BuildContext)context;
            var list = (TCmpList)source;
            var info = (HistoryDataNormalModel)shape;

            // Each language adds exactly one title font and one column font, so both lists stay
            // the same length and follow the service's language order. The lists are appended to,
            // not cleared, so calling this twice adds the entries twice.
            foreach (var item in buildContext.Services.GetLanguageServiceInstance().Languages)
            {
                if (info.IsUseDisplayTitle)
                {
                    FontModel languageFont;
                    // With font fit on, the title uses the table font collection, so the title and
                    // the columns share each language's font.
                    if (info.IsUseFontFit)
                    {
                        languageFont = FontDictionaryExtensions.GetFontOrNull(info.TableFontCollection, item.Id);
                    }
                    else
                    {
                        languageFont = FontDictionaryExtensions.GetFontOrNull(info.TitleFontCollection, item.Id);
                    }
                    // A language with no entry in the chosen collection falls back to that
                    // language's own default font.
                    list.TitleFonts.Add((languageFont == null)
                        ? ReadonlyFontMapper.ToBuildFont(item.Font, buildContext)
                        : ReadonlyFontMapper.ToBuildFont(languageFont, buildContext));
                }
                else
                {
                    // An empty TFont stands in for a hidden title, so the title list still has one
                    // entry per language in step with the column list.
                    list.TitleFonts.Add(new TFont());
                }

                FontModel columnFont = FontDictionaryExtensions.GetFontOrNull(info.TableFontCollection, item.Id);
                list.ColumnFonts.Add((columnFont == null)
                    ? ReadonlyFontMapper.ToBuildFont(item.Font, buildContext)
                    : ReadonlyFontMapper.ToBuildFont(columnFont, buildContext));
            }
        }

        /// <summary>
        /// 获取用于运行时显示的历史运行数据历史记录表格信息。
        /// </summary>
        /// <param name="shape">历史数据显示模型。</param>
        /// <param name="channelDisplay">通道显示信息。</param>
        /// <param name="buildContext">编译上下文。</param>
        /// <returns>用于运行时显示的历史运行数据历史记录表格信息。</returns>
        public static LstChnPrmOffsTab BuildChannelParams(
            this object shape, object channelDisplay, object buildContext)
        {
            LstChnPrmOffsTab result = new LstChnPrmOffsTab();

            HistoryDataNormalModel info = (HistoryDataNormalModel)shape;
            var displayChannelInfo = (HistoryDataChannelDisplayModel)channelDisplay;

            foreach (var historyDataTableInfo in info.HistoryDataTableCollection)
            {
                // Only tables that are enabled and of the Data type produce channel parameters.
                // All other tables are skipped without adding a placeholder.
                if (!historyDataTableInfo.IsUse || historyDataTableInfo.HistoryDataTableType != HistoryDataTableTypes.Data)
                {
                    continue;
                }

                // Only the alignment of this font is used. It comes from the first title font when
                // font fit is on, and from the first table font otherwise. First throws if that
                // collection is empty.
                var font = info.IsUseFontFit ? info.TitleFontCollection.First().Value : info.TableFontCollection.First().Value;
                // The channel display entry is matched by ChannelId, and First throws if no
                // channel has that id.
                result.References.Add(HistoryDataTableMapper.ToChannelParams(historyDataTableInfo, font.Alignment,
                    info.IsUnicode, info.IsHighLowChange,
                    displayChannelInfo.SimpleHistoryDataChannels.First(t => t.ChannelId == historyDataTableInfo.ChannelId),
                    buildContext, info.IsGbExchangedHighAndLowBit, info.DataSourceId));
            }

            return result;
        }

        /// <summary>
        /// 获取用于运行时显示的历史运行数据历史表格表头信息。
        /// </summary>
        /// <param name="shape">历史数据显示模型。</param>
        /// <param name="context">编译上下文。</param>
        /// <returns>用于运行时显示的历史运行数据历史表格表头信息。</returns>
        public static ListItmInfOffsTab BuildItemInfos(this object shape, object context)
        {
            var buildContext = (BuildContext)context;
            var info = (HistoryDataNormalModel)shape;
            ListItmInfOffsTab result = new ListItmInfOffsTab();

            // The data source is found by the model's DataSourceId. First throws if the id matches
            // no configured sample.
            var sampleInfos = buildContext.Services.GetDataSampleService().GetDataSamples()
                .First(t => t.Id == info.DataSourceId);
            // The channel count comes from the serial channel settings when serial addressing is
            // on, and from the non-serial settings otherwise.
            var count = sampleInfos.PropertyInfo.UseSerialAddress ?
                (sampleInfos.ChannelConfigInfo as DataSampleChannelSettingModel).ChannelInfos.Count :
                (sampleInfos.NonSerialInfo as DataSampleChannelNonSerialModel).ChannelInfos.Count;

            // Tables are kept only when enabled and when their ChannelId is within the count. With
            // 8 channels, ChannelId 8 is kept and 9 is dropped. Unlike BuildChannelParams, the
            // table type is not checked here.
            foreach (var historyDataTableInfo in info.HistoryDataTableCollection.Where(
                t => t.IsUse && t.ChannelId <= count))
            {
                result.References.Add(HistoryDataTableMapper.ToListItemInfo(historyDataTableInfo,
                    info.IsUseLable, buildContext, info.UseCommonWidth));
            }
            return result;
        }

        /// <summary>
        /// 获取历史运行数据显示时刻信息的时间字符串格式化标志信息。
        /// </summary>
        /// <param name="shape">历史数据显示模型。</param>
        /// <returns>历史运行数据显示时刻信息的时间字符串格式化标志信息。</returns>
        public static TimeFmt BuildTimeFormat(this object shape)
        {
            var info = (HistoryDataNormalModel)shape;
            TimeFmt result = new TimeFmt();
            //日期格式化模式
            switch (info.HistoryDataDateFormat)
            {
                case HistoryDataDateFormat.Default:
                    {
                        result._flag |= 1u;
                        break;
                    }
                case HistoryDataDateFormat.ShortPrint:
                    {
                        result._flag |= 2u;
                        break;
                    }
                case HistoryDataDateFormat.GreaterEqualYearShortPrint:
                    {
                        result._flag |= 3u;
                        break;
                    }
                default:
                    throw new InvalidOperationException("日期格式类型异常:" + info.HistoryDataDateFormat.ToString());
            }

            //时间格式化模式
            switch (info.HistoryDataTimeFormat)
            {
                case HistoryDataTimeFormat.Default:
                    result._flag |= 16u;
                    break;
                case HistoryDataTimeFormat.Second:
                    result._flag |= 32u;
                    break;
                case HistoryDataTimeFormat.Short:
                    result._flag |= 48u;
                    break;
                default:
                    throw new InvalidOperationException("时间格式类型异常:" + info.HistoryDataTimeFormat.ToString());
            }

            if (info.DisplayFourDigitYear)
            {
                result._flag |= 256u;
            }

            // The separator is stored as the UTF-16 code of the character. An unknown split value
            // throws instead of leaving a default.
            switch (info.HistoryDataDateTimeSplit)
            {
                case HistoryDataDateTimeSplit.SlashSplit:
                    result._sepChar = (ushort)'/';
                    break;
                case HistoryDataDateTimeSplit.DotSplit:
                    result._sepChar = (ushort)'.';
                    break;
                case HistoryDataDateTimeSplit.MinusSplit:
                    result._sepChar = (ushort)'-';
                    break;
                default:
                    throw new InvalidOperationException("分隔符类型异常:" + info.HistoryDataDateTimeSplit.ToString());
            }

            return result;
        }
    }
}
