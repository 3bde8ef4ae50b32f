/*
 * Builds display data for an operate-log component from an OperateLogNormalModel: a row list from
 * its table collection, title and content items for each configured language, and a packed
 * date/time format. BuildOperateLogRows keeps only the tables marked in use and hands each one to
 * BuildRow in OperateLogRowFormatting, along with the model's label flag and the service context.
 * FillLanguageRows walks the language config service's languages and appends items to a
 * ComponentList, taking a font from the model's collections or falling back to the language's own
 * font. BuildDateTimeFormat ORs date and time codes into one Flags value, sets the split
 * character, and throws on enum values it does not handle. The small helpers only cast their
 * object arguments, so a wrong argument type fails with InvalidCastException inside them.
 */
namespace OperateLogFormatting
{
    using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal.OperateLogTable;
    using FenviDor.Hmi.Components.Parts.OperateLogPart;
    using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
    using FenviDor.Hmi.Configurations.Language;
    using ConfigModels;
    using FenviDor.Hmi.Models;
    using OperateLogRowFormatting;
    using System.Collections;
    using System.Collections.Generic;
    using System;
    
    
    internal static class OperateLogTableBuilder
    {
        internal static bool IsTableModelUsed(object a)
        {
            return ((OperateLogTableModel)a).IsUse;
        }

        internal static bool IsUseLabel(object a)
        {
            return ((OperateLogNormalModel)a).IsUseLable;
        }

        internal static object CreateTableRow(object a, bool b, object e)
        {
            return a.BuildRow(b, e);
        }

        /// <summary>
        /// 操作日志数据建造
        /// </summary>
        public static OperateLogRowList BuildOperateLogRows(this object a, object b)
        {
            OperateLogRowList c;
            c = new OperateLogRowList();
            // Rows keep the order of TableCollection; tables with IsUse false are skipped, so the
            // list can be shorter than the collection.
            foreach (OperateLogTableModel abstractHmiComponentModel in ((OperateLogNormalModel)a).TableCollection)
            {
                if (IsTableModelUsed(abstractHmiComponentModel))
                {
                    // The label flag comes from the parent model, not the table, so every row in
                    // one call uses the same title source in BuildRow.
                    c.GetRows().Add((OperateLogRow)CreateTableRow(abstractHmiComponentModel, IsUseLabel(a), b));
                }
            }
            return c;
        }

        /// <summary>
        /// 多语言表格项建造
        /// </summary>
        public static void FillLanguageRows(this object a, object b, object e)
        {
            FontModel p;
            int s;
            FontModel u;
            IEnumerator<IReadonlyLanguageConfigItem> languageEnumerator;
            // e must be a ServiceContext whose Services is a ServiceContainer; the enumerator is
            // disposed in the finally block even if a cast or lookup in the loop throws.
            languageEnumerator = ((IEnumerable<IReadonlyLanguageConfigItem>)((IReadonlyLanguageConfigService)GetLanguageConfigService(GetServices(e))).Languages).GetEnumerator();
            try
            {
                while (MoveNextEnumerator(languageEnumerator))
                {
                    IReadonlyLanguageConfigItem d;
                    d = languageEnumerator.Current;
                    if (IsUseDisplayTitle(a))
                    {
                        // The title font is looked up by language id; a null result falls back to
                        // the language item's own Font.
                        p = FontCollectionLookup.GetFont(((OperateLogNormalModel)a).TitleFontCollection, GetLanguageId(d));
                        ((ComponentList)b).GetTitleItems().Add((ComponentItem)((p == null) ? CreateLanguageRow(GetItemFont(d), e) : CreateLanguageRow(p, e)));
                        // With font fit, the title font is also used for this language's content
                        // item, and continue skips the table-font item below, so each language
                        // still adds exactly one content item.
                        if (IsUseFontFit(a))
                        {
                            ((ComponentList)b).GetContentItems().Add((ComponentItem)((p == null) ? CreateLanguageRow(GetItemFont(d), e) : CreateLanguageRow(p, e)));
                            continue;
                        }
                    }
                    else
                    {
                        // Without a displayed title, each language adds one empty title item per
                        // TitleFontCollection entry, e.g. 3 languages and 2 entries give 6 blank
                        // items.
                        for (s = 0; s < GetFontCount(((OperateLogNormalModel)a).TitleFontCollection); s++)
                        {
                            ((ComponentList)b).GetTitleItems().Add(new ComponentItem());
                        }
                    }
                    // Content items use TableFontCollection with the same null fallback to the
                    // language's font.
                    u = FontCollectionLookup.GetFont(((OperateLogNormalModel)a).TableFontCollection, GetLanguageId(d));
                    ((ComponentList)b).GetContentItems().Add((ComponentItem)((u == null) ? CreateLanguageRow(GetItemFont(d), e) : CreateLanguageRow(u, e)));
                }
            }
            finally
            {
                if (languageEnumerator != null)
                {
                    DisposeEnumerator(languageEnumerator);
                }
            }
        }

        /// <summary>
        /// 操作日期格式建造
        /// </summary>
        public static DateTimeFormatFlags BuildDateTimeFormat(this object a)
        {
            // Date codes 1–3 and time bits 0x10/0x30/0x20 are ORed into one Flags value, e.g.
            // Default with Have_YMSH_24 gives 3 | 0x30 = 0x33.
            DateTimeFormatFlags b = new DateTimeFormatFlags();
            DateFormat e;
            e = GetDateFormat(a);
            switch (e)
            {
                case DateFormat.YYYY_MM_DD:
                    b.Flags |= 1;
                    break;

                case DateFormat.HH_MM_SS:
                    b.Flags |= 2;
                    break;

                case DateFormat.Default:
                    b.Flags |= 3;
                    break;

                default:
                    // Any date format outside the three handled cases stops the build with an
                    // exception rather than producing partial flags.
                    throw new InvalidOperationException("日期格式类型异常:" + e);
            }
            TimeFormat g;
            g = GetTimeFormat(a);
            switch (g)
            {
                case TimeFormat.Have_YMSH_24:
                    b.Flags |= 0x30;
                    break;

                case TimeFormat.No_YMSH_24:
                    b.Flags |= 0x10;
                    break;

                case TimeFormat.Not_H_24:
                    b.Flags |= 0x20;
                    break;

                default:
                    throw new InvalidOperationException("时间格式类型异常:" + GetTimeFormat(a));
            }
            DateTimeSplit i;
            i = GetDateTimeSplit(a);
            switch (i)
            {
                case DateTimeSplit.Slash:
                    // SplitChar holds a character code: 47, 45 and 46 are the ASCII codes of
                    // slash, dash and period.
                    b.SplitChar = 47;
                    break;

                case DateTimeSplit.Dash:
                    b.SplitChar = 45;
                    break;

                case DateTimeSplit.Point:
                    b.SplitChar = 46;
                    break;

                default:
                    throw new InvalidOperationException("分隔符类型异常:" + GetDateTimeSplit(a));
            }
            return b;
        }

        internal static DateFormat GetDateFormat(object a)
        {
            return ((OperateLogNormalModel)a).DateFormat;
        }

        internal static object GetServices(object a)
        {
            return ((ServiceContext)a).Services;
        }

        internal static object GetItemFont(object a)
        {
            return ((IReadonlyLanguageConfigItem)a).Font;
        }

        internal static object CreateLanguageRow(object a, object b)
        {
            return LanguageRowFactory.Create(a, b);
        }

        internal static object GetLanguageConfigService(object a)
        {
            return ((ServiceContainer)a).LanguageConfig;
        }

        internal static bool MoveNextEnumerator(object a)
        {
            return ((IEnumerator)a).MoveNext();
        }

        internal static bool IsUseFontFit(object a)
        {
            return ((OperateLogNormalModel)a).IsUseFontFit;
        }

        internal static bool IsUseDisplayTitle(object a)
        {
            return ((OperateLogNormalModel)a).IsUseDisplayTitle;
        }

        internal static int GetLanguageId(object a)
        {
            return ((IReadonlyLanguageConfigItem)a).Id;
        }

        internal static int GetFontCount(object a)
        {
            // This counts every entry in the dictionary, whether or not its key matches a
            // configured language id.
            return ((Dictionary<int, FontModel>)a).Count;
        }

        internal static void DisposeEnumerator(object a)
        {
            ((IDisposable)a).Dispose();
        }

        internal static DateTimeSplit GetDateTimeSplit(object a)
        {
            return ((OperateLogNormalModel)a).DateTimeSplit;
        }

        internal static TimeFormat GetTimeFormat(object a)
        {
            return ((OperateLogNormalModel)a).TimeFormat;
        }
    }
}
