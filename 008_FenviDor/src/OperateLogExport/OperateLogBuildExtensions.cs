/*
 * Converts an operate-log list model into the structures a build emits: an item table of the
 * enabled columns, per-language title and column fonts with user action texts, and a packed
 * date/time format. Every method takes the model and context as object and casts them to
 * OperateLogNormalModel, IBuildContext or TCmpList, so passing another type throws
 * InvalidCastException. FillTableFonts appends to the target's font lists in the order the
 * language service enumerates languages, so those lists line up by language index.
 */
namespace OperateLogExport {
    using System;
    using System.Collections.Generic;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Components.Parts.OperateLogPart;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
    using BuildContexts;
    using FontRecords;
    using FontExtensions;
    using OperateLogText;
    using UserActionTexts;

    using System.Runtime.CompilerServices;

    internal static class OperateLogBuildExtensions {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ListItmInfOffsTab BuildItemInfoTable(this object model, object context) {
            var table = new ListItmInfOffsTab();
            // Column order in the table follows TableCollection; with no enabled columns an empty
            // table is returned.
            foreach (var tableModel in ((OperateLogNormalModel)model).TableCollection) {
                if (!tableModel.IsUse) continue;
                table.References.Add(OperateLogTextResolver.BuildOperateLogItem(tableModel, ((OperateLogNormalModel)model).IsUseLable, (IBuildContext)context));
            }
            return table;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillTableFonts(this object model, object target, object context) {
            // One builder is shared by all languages, so action texts for every language go into
            // the same builder.
            var builder = new UserActionTextBuilder((IBuildContext)context);
            IEnumerator<IReadonlyLanguageConfigItem> languages = default(IEnumerator<IReadonlyLanguageConfigItem>);
            languages = ((IBuildContext)context).Services.LanguageService().Languages.GetEnumerator();
            try {
                // These locals live outside the loop and keep their values between languages, but
                // whichever one feeds actionFont is always assigned earlier in the same pass.
                FontModel titleFont = default(FontModel);
                int padding = default(int);
                FontModel tableFont = default(FontModel);
                while (languages.MoveNext()) {
                    IReadonlyLanguageConfigItem language = languages.Current;
                    if (((OperateLogNormalModel)model).IsUseDisplayTitle) {
                        titleFont = FontDictionaryExtensions.GetFontOrNull(((OperateLogNormalModel)model).TitleFontCollection, language.Id);
                        ((TCmpList)target).TitleFonts.Add(titleFont == null ? FontMapper.BuildTFont(language.Font, context) : FontMapper.BuildTFont(titleFont, context));
                        // With font fit and a visible title, column fonts copy the title font; the
                        // check below is the exact complement, so ColumnFonts gets exactly one
                        // entry per language either way.
                        if (((OperateLogNormalModel)model).IsUseFontFit) {
                            ((TCmpList)target).ColumnFonts.Add(titleFont == null ? FontMapper.BuildTFont(language.Font, context) : FontMapper.BuildTFont(titleFont, context));
                        }
                    } else {
                        // With the title hidden, each language adds TitleFontCollection.Count
                        // empty fonts, so 2 languages and 3 entries give 6 placeholders, not one
                        // per language.
                        for (padding = 0; padding < ((OperateLogNormalModel)model).TitleFontCollection.Count; padding++) {
                            ((TCmpList)target).TitleFonts.Add(new TFont());
                        }
                    }
                    if (!((OperateLogNormalModel)model).IsUseFontFit || !((OperateLogNormalModel)model).IsUseDisplayTitle) {
                        tableFont = FontDictionaryExtensions.GetFontOrNull(((OperateLogNormalModel)model).TableFontCollection, language.Id);
                        ((TCmpList)target).ColumnFonts.Add(tableFont == null ? FontMapper.BuildTFont(language.Font, context) : FontMapper.BuildTFont(tableFont, context));
                    }
                    // Action texts follow the same source as the column fonts;
                    // if the language has no entry in the chosen collection, the language's own
                    // font is used.
                    IReadonlyFont actionFont = ((OperateLogNormalModel)model).IsUseFontFit && ((OperateLogNormalModel)model).IsUseDisplayTitle ? titleFont : tableFont;
                    builder.AddUserActionTexts(language.Id, actionFont ?? language.Font);
                }
            } finally {
                // Disposal runs even if font building throws partway through the languages.
                languages?.Dispose();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TimeFmt BuildTimeFmt(this object model) {
            TimeFmt format = default(TimeFmt);
            // _flag starts at zero, so each OR below sets only its own bits.
            format = new TimeFmt();
            // Date mode sits in the low two bits (1, 2 or 3), time mode in bits 4 and 5 (16, 32 or
            // 48) and four-digit year in bit 8, with the codes of the history data and alarm lists, so for
            // example Year_Month_Date with Hour_Min_Second and a four-digit year gives 1 | 16 | 256 = 273.
            switch (((OperateLogNormalModel)model).DateFormat) {
            case DateFormat.Year_Month_Date:
                format._flag |= 1;
                break;
            case DateFormat.Month_Date_Year:
                format._flag |= 2;
                break;
            case DateFormat.Date_Month_Year:
                format._flag |= 3;
                break;
            default:
                // An unrecognised enum value aborts the build with the value in the message rather
                // than emitting a partial format.
                throw new InvalidOperationException("日期格式类型异常:" + ((OperateLogNormalModel)model).DateFormat);
            }
            switch (((OperateLogNormalModel)model).TimeFormat) {
            case TimeFormat.Hour_Min_Second:
                format._flag |= 16;
                break;
            case TimeFormat.Hour_Min:
                format._flag |= 32;
                break;
            case TimeFormat.Hour_Min_Second_Millisecond:
                format._flag |= 48;
                break;
            default:
                throw new InvalidOperationException("时间格式类型异常:" + ((OperateLogNormalModel)model).TimeFormat);
            }
            if (((OperateLogNormalModel)model).DisplayFourDigitYear) {
                format._flag |= 256;
            }
            // The separator is stored as a single ASCII byte and applies only to the date part.
            switch (((OperateLogNormalModel)model).DateTimeSplit) {
            case DateTimeSplit.Slash:
                format._sepChar = (byte)'/';
                break;
            case DateTimeSplit.Dot:
                format._sepChar = (byte)'.';
                break;
            case DateTimeSplit.Line:
                format._sepChar = (byte)'-';
                break;
            default:
                throw new InvalidOperationException("分隔符类型异常:" + ((OperateLogNormalModel)model).DateTimeSplit);
            }
            return format;
        }
    }
}
