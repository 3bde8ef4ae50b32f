/*
 * Turns a history-data list shape into the build records the build consumes: per-language title
 * and column fonts, per-channel parameter entries, list item entries and a packed time-format
 * record. Each method takes untyped objects and casts them to the history-data shape model, the
 * build context or the channel display model, so a wrong argument type fails with an invalid cast.
 * The methods share no state and can be called in any order. Each builds a new record from the
 * shape, except the font method, which appends to lists already held by the build model.
 */
using BuildContexts;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FontRecords;
using FontExtensions;
using HistoryDataBuilding;
using System;
using System.Linq;

namespace HistoryDataReports
{
    internal static class HistoryDataBuilder
    {
        /// <summary>
        /// 解析表头字体
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="buildModel"></param>
        /// <param name="scintillaSource"></param>
        public static void AddTitleAndColumnFonts(this object shape, object buildModel, object scintillaSource)
        {
            // One title font and one column font are added per configured language, in language
            // order. The two lists therefore stay the same length and stay index-aligned with the
            // language list.
            var conifg = (IReadonlyLanguageConfigService)((IBuildContext)scintillaSource).Services.LanguageService();

            foreach (var item in conifg.Languages)
            {
                // When titles are hidden an empty TFont is still added, so the title list keeps
                // one entry per language and its indexes still match the column list.
                if (((HistoryDataNormalModel)shape).IsUseDisplayTitle)
                {
                    FontModel columnFontModel;

                    // With font fit on, the title takes its font from the table collection, so
                    // header and cells share the same font for each language.
                    if (((HistoryDataNormalModel)shape).IsUseFontFit)
                    {
                        columnFontModel = FontDictionaryExtensions.GetFontOrNull(((HistoryDataNormalModel)shape).TableFontCollection, item.Id);
                    }
                    else
                    {
                        columnFontModel = FontDictionaryExtensions.GetFontOrNull(((HistoryDataNormalModel)shape).TitleFontCollection, item.Id);
                    }

                    // If the collection has no font for this language id, the language's own
                    // default font is used instead.
                    var font = columnFontModel == null ? FontMapper.BuildTFont(item.Font, scintillaSource) : FontMapper.BuildTFont(columnFontModel, scintillaSource);

                    ((TCmpList)buildModel).TitleFonts.Add(font);
                }
                else
                {
                    ((TCmpList)buildModel).TitleFonts.Add(new TFont());
                }

                // Column fonts always come from the table collection, whatever the title settings
                // are, and fall back to the language font in the same way.
                var tableFont = FontDictionaryExtensions.GetFontOrNull(((HistoryDataNormalModel)shape).TableFontCollection, item.Id);
                ((TCmpList)buildModel).ColumnFonts.Add(tableFont == null ? FontMapper.BuildTFont(item.Font, scintillaSource) : FontMapper.BuildTFont(tableFont, scintillaSource));
            }
        }

        /// <summary>
        /// 生成数据列表历史数据通道信息
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="source"></param>
        /// <param name="scintillaSource"></param>
        /// <returns></returns>
        public static LstChnPrmOffsTab BuildChannelParamOffsets(this object shape, object source, object scintillaSource)
        {
            var info = new LstChnPrmOffsTab();

            // Only tables that are enabled and of channel type produce an entry. Disabled or
            // non-channel tables are skipped, so the output can be empty.
            foreach (var historyDataTableInfo in ((HistoryDataNormalModel)shape).HistoryDataTableCollection.Where(t => t.IsUse))
            {
                if (historyDataTableInfo.HistoryDataTableType != HistoryDataTableTypes.Channel)
                    continue;

                if (((HistoryDataNormalModel)shape).IsUseFontFit)
                {
                    // Alignment is read from the first title font only. First throws if that
                    // collection is empty, and the channel lookup throws if no display channel has
                    // a matching ChannelId.
                    info.References.Add(HistoryDataHelper.GetListChRTMsg(historyDataTableInfo, ((HistoryDataNormalModel)shape).TitleFontCollection.First().Value.Alignment,
                        ((HistoryDataNormalModel)shape).IsUnicode, ((HistoryDataNormalModel)shape).IsHighLowChange, ((HistoryDataChannelDisplayModel)source)
                        .SimpleHistoryDataChannels.First(t => t.ChannelId == historyDataTableInfo.ChannelId), scintillaSource, ((HistoryDataNormalModel)shape).IsGbExchangedHighAndLowBit,
                        ((HistoryDataNormalModel)shape).DataSourceId));
                    // Skips the table-font call below so that each table adds exactly one entry.
                    continue;
                }

                // Without font fit, alignment comes from the first table font. Apart from that,
                // the arguments are the same as in the branch above.
                info.References.Add(HistoryDataHelper.GetListChRTMsg(historyDataTableInfo, ((HistoryDataNormalModel)shape).TableFontCollection.First().Value.Alignment,
                    ((HistoryDataNormalModel)shape).IsUnicode, ((HistoryDataNormalModel)shape).IsHighLowChange, ((HistoryDataChannelDisplayModel)source)
                    .SimpleHistoryDataChannels.First(t => t.ChannelId == historyDataTableInfo.ChannelId), scintillaSource, ((HistoryDataNormalModel)shape).IsGbExchangedHighAndLowBit,
                    ((HistoryDataNormalModel)shape).DataSourceId));
            }

            return info;
        }

        /// <summary>
        /// 数据列表模式显示的历史数据通道信息
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="buildModel"></param>
        /// <returns></returns>
        public static ListItmInfOffsTab BuildListItemInfoOffsets(this object shape, object buildModel)
        {
            var list = new ListItmInfOffsTab();

            var info = (HistoryDataNormalModel)shape;

            // Finds the data sample that the shape is bound to. First throws if no sample has this
            // DataSourceId.
            var sample = ((IBuildContext)buildModel).Services.DataSampleService().GetDataSamples()
                .First(t => t.Id == info.DataSourceId);

            // The channel count comes from the serial configuration or from the non-serial one,
            // depending on the sample's UseSerialAddress setting.
            var sampleCount = sample.PropertyInfo.UseSerialAddress
                ? sample.ChannelConfigInfo.ChannelInfos.Count
                : sample.NonSerialInfo.ChannelInfos.Count;

            // Keeps enabled tables whose ChannelId does not exceed the channel count. With 8
            // channels, ChannelId 8 is kept and 9 is dropped. Unlike the channel-offset method,
            // this filter does not check the table type.
            foreach (var p in
                info.HistoryDataTableCollection.Where(t => t.IsUse && !(t.ChannelId > sampleCount)))
                list.References.Add(HistoryDataHelper.GetListItmInf(p, info.IsUseLable, (IBuildContext)buildModel, info.UseCommonWidth));

            return list;
        }

        /// <summary>
        /// 获取时间格式
        /// </summary>
        /// <param name="shape">历史数据列表图形</param>
        /// <returns></returns>
        public static TimeFmt BuildTimeFormat(this object shape)
        {
            // The flags start from the default of a new TimeFmt and are built up by OR-ing in the
            // date bits, the time bits and the year bit.
            var timeFmt = new TimeFmt();

            var dateFormat = ((HistoryDataNormalModel)shape).HistoryDataDateFormat;

            switch (dateFormat)
            {
                case HistoryDataDateFormat.Date_Month_Year:
                    // The date format occupies the low two bits (1, 2 or 3); the time format
                    // occupies bits 4–5 (16, 32 or 48), so the two never overlap. For example,
                    // Date_Month_Year with Hour_Min_Sec_MicSec gives 3 | 48 = 51.
                    timeFmt._flag |= 3;
                    break;
                case HistoryDataDateFormat.Month_Date_Year:
                    timeFmt._flag |= 2;
                    break;
                case HistoryDataDateFormat.Year_Month_Date:
                    timeFmt._flag |= 1;
                    break;
                default:
                    // Any date format other than the three handled here stops the build instead of
                    // producing a partial flag.
                    throw new InvalidOperationException("日期格式类型异常:" + ((HistoryDataNormalModel)shape).HistoryDataDateFormat.ToString());
            }

            var timeFormat = ((HistoryDataNormalModel)shape).HistoryDataTimeFormat;

            switch (timeFormat)
            {
                case HistoryDataTimeFormat.Hour_Min_Second:
                    timeFmt._flag |= 16;
                    break;
                case HistoryDataTimeFormat.Hour_Min_Sec_MicSec:
                    timeFmt._flag |= 48;
                    break;
                case HistoryDataTimeFormat.Hour_Min:
                    timeFmt._flag |= 32;
                    break;
                default:
                    // Likewise, any time format outside the three handled here throws rather than
                    // leaving the time bits unset.
                    throw new InvalidOperationException("时间格式类型异常:" + ((HistoryDataNormalModel)shape).HistoryDataTimeFormat.ToString());
            }

            // Bit 8 (256) is independent of the date and time fields; Date_Month_Year, Hour_Min_Sec_MicSec and a
            // four-digit year give 51 | 256 = 307.
            if (((HistoryDataNormalModel)shape).DisplayFourDigitYear)
                timeFmt._flag |= 256;

            // The separator is stored as its ASCII code, and an unknown split type throws.
            switch (((HistoryDataNormalModel)shape).HistoryDataDateTimeSplit)
            {
                case HistoryDataDateTimeSplit.Slash:
                    timeFmt._sepChar = 47; // '/'
                    break;
                case HistoryDataDateTimeSplit.Line:
                    timeFmt._sepChar = 45; // '-'
                    break;
                case HistoryDataDateTimeSplit.Dot:
                    timeFmt._sepChar = 46; // '.'
                    break;
                default:
                    throw new InvalidOperationException("分隔符类型异常:" + ((HistoryDataNormalModel)shape).HistoryDataDateTimeSplit.ToString());
            }

            return timeFmt;
        }
    }
}
