/*
 * Builds the font-and-text pairs that a history data table will draw. Each column marked in use
 * adds its title items first and then its value items. Titles come either from per-column labels
 * or from the text library, one item per language that has text. Value items carry a character set
 * chosen by the column's display type. Fonts are looked up per language in the model's title or
 * table font collection and fall back to the language's own font.
 */
using System.Collections.Generic;
using System.Linq;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.TextLibrary;
namespace HistoryDataRendering 
{
    internal class HistoryDataTextGenerator : CalendarPartProviderBase
    {
        public override IEnumerable<FontTextItem> GenerateItems(IGraphicModel model, ServiceContext context)
        {
            var historyData = GraphicModelExtensions.GetModel<HistoryDataModel>(model);
            var list = new List<FontTextItem>();
            // Columns whose IsUse is false contribute nothing.
            foreach (HistoryDataTableModel columnInfo in historyData.HistoryDataNormalInfo.HistoryDataTableCollection.Where(t => t.IsUse))
            {
                list.AddRange(GetTitleItems(historyData, context, columnInfo));
                list.AddRange(GetValueItems(historyData, columnInfo, context));
            }
            return list;
        }

        private static IEnumerable<FontTextItem> GetTitleItems(object info,object context,object columnInfo) 
        {
            var list = new List<FontTextItem>();
            // Hidden titles produce an empty list, whatever the font settings.
            if (!((HistoryDataModel)info).HistoryDataNormalInfo.IsUseDisplayTitle)
            {
                return list;
            }
            // With font fit enabled, titles are drawn with the table font collection instead of
            // the title font collection.
            if (((HistoryDataModel)info).HistoryDataNormalInfo.IsUseFontFit && ((HistoryDataModel)info).HistoryDataNormalInfo.IsUseDisplayTitle)
            {
                list.AddRange(GetTitleTextItems(info,context,columnInfo,((HistoryDataModel)info).HistoryDataNormalInfo.TableFontCollection));
                return list;
            }
            list.AddRange(GetTitleTextItems(info,context,columnInfo,((HistoryDataModel)info).HistoryDataNormalInfo.TitleFontCollection));
            return list;
        }


        private static IEnumerable<FontTextItem> GetTitleTextItems(object info,object rawContext,object rawColumnInfo,IDictionary<int,FontModel> fontCollection)
        {
            var context = (ServiceContext)rawContext;
            var columnInfo = (HistoryDataTableModel)rawColumnInfo;
            // Items are produced lazily, but the AddRange in GetTitleItems enumerates them at
            // once.
            foreach (var item in context.Services.LanguageService.Languages)
            {
                var languageId = item.Id;
                string text;
                // Without labels, the text comes from the text library entry TitleTxtLibId at
                // index 0. With labels, it comes from the column's per-language descriptions, and
                // a language without an entry gets null.
                if (!((HistoryDataModel)info).HistoryDataNormalInfo.IsUseLable)
                {
                    text = context.Services.TextLibraryService.TryGetText(columnInfo.TitleTxtLibId, 0, languageId);
                }
                else if (!columnInfo.TitleDescribeCollection.ContainsKey(languageId))
                {
                    text = null;
                }
                else
                {
                    text = columnInfo.TitleDescribeCollection[languageId];
                }
                // A null or empty title skips that language, so no item is produced for it.
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }
                // A language id with no entry in the chosen collection falls back to the
                // language's default font.
                var textItem = (fontCollection.ContainsKey(languageId)) ? new FontTextItem(fontCollection[languageId], text) : new FontTextItem(item.Font, text);
                yield return textItem;
            }
        }

        private IEnumerable<FontTextItem> GetValueItems(HistoryDataModel info,HistoryDataTableModel columnInfo,ServiceContext rawContext)
        {
            var list = new List<FontTextItem>();
            // Fix, Scientific and PowerHex share one fixed set of digits, hex letters and signs.
            // PowerLog uses the characters from GetLogCharacters, and any other type adds no value
            // items.
            switch (columnInfo.HistoryDataTableType)
            {
                case HistoryDataTableTypes.Fix:
                case HistoryDataTableTypes.Scientific:
                case HistoryDataTableTypes.PowerHex:
                    list.AddRange(GetCharacterItems(info, "0123456789ABCDEFabcdef+.-:/*%", rawContext));
                    break;
                case HistoryDataTableTypes.PowerLog:
                    list.AddRange(GetCharacterItems(info, GetLogCharacters(), rawContext));
                    break;
            }
            return list;
        }

        private static IEnumerable<FontTextItem> GetCharacterItems(object info,object text,object rawContext)
        {
            var context = (ServiceContext)rawContext;
            // Produces one item per language, each carrying the same text. A language uses its
            // table font when one is keyed by its id and its own font otherwise. Evaluation is
            // deferred until AddRange in GetValueItems enumerates it.
            return context.Services.LanguageService.Languages.Select(languageInfo => new { languageInfo, existItem = (((HistoryDataModel)info).HistoryDataNormalInfo.TableFontCollection.ContainsKey(languageInfo.Id)) ? ((HistoryDataModel)info).HistoryDataNormalInfo.TableFontCollection[languageInfo.Id] : null })
                                 .Select(pair => ((object)pair.existItem != null) ? new FontTextItem(pair.existItem, (string)text) : new FontTextItem(pair.languageInfo.Font,(string)text));
        }
    }
}
