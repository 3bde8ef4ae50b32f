/*
 * Produces the font and text pairs needed to draw each in-use column of a history data model. For
 * each column, the title is built for every language, followed by a fixed character set for the
 * column's data cells. Each entry pairs a font chosen per language with the text drawn in that
 * font.
 */
using BuildContexts;
using Caliburn.Micro;
using ComponentRendering;
using FontItems;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.TextLibrary;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using GraphicExtensions;
using System.Collections.Generic;
using System.Linq;

namespace HistoryDataExport {
    class HistoryDataPartRenderer : GraphicBuildStrategy {
        #region GraphicBuildStrategy 实现

        /// <summary>
        /// Title and data entries for a column are appended together, so the result is grouped per
        /// in-use column in collection order. It is empty when no column is in use.
        /// </summary>
        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphicModel, IBuildContext context) {
            var info = GraphicModelExtensions.CastTo<HistoryDataModel>(graphicModel);
            var result = new List<FontText>();

            foreach (var columnInfo in info.HistoryDataNormalInfo.HistoryDataTableCollection.Where(t => t.IsUse)) {
                //Title
                result.AddRange(AddTitleInfo(info, context, columnInfo));

                //Data
                result.AddRange(AddData(info, columnInfo, context));
            }

            return result;
        }

        static IEnumerable<FontText> AddTitleInfo(object model, object context, object columnInfo) {
            var result = new List<FontText>();

            // With titles switched off, no title text is produced, whatever the font settings.
            if (!((HistoryDataModel)model).HistoryDataNormalInfo.IsUseDisplayTitle) {
                return result;
            }

            // With font fit on, titles use the table's font collection so they match the data
            // cells; otherwise the title font collection is used.
            if (((HistoryDataModel)model).HistoryDataNormalInfo.IsUseFontFit && ((HistoryDataModel)model).HistoryDataNormalInfo.IsUseDisplayTitle) {
                result.AddRange(BuildTitleTexts(model, context, columnInfo, ((HistoryDataModel)model).HistoryDataNormalInfo.TableFontCollection));
            }
            else {
                result.AddRange(BuildTitleTexts(model, context, columnInfo, ((HistoryDataModel)model).HistoryDataNormalInfo.TitleFontCollection));
            }

            return result;
        }

        static IEnumerable<FontText> BuildTitleTexts(object model, object buildContext, object column, IDictionary<int, FontModel> fontCollection) {
            var context = (IBuildContext)buildContext;
            var columnInfo = (HistoryDataTableModel)column;

            foreach (var languageInfo in context.Services.LanguageService().Languages) {
                int langId = languageInfo.Id;
                string content;
                // With labels on, the title comes from the column's per-language description map;
                // otherwise it is looked up in the text library by TitleTxtLibId, passing 0 as the
                // second argument.
                if (((HistoryDataModel)model).HistoryDataNormalInfo.IsUseLable) {
                    content = columnInfo.TitleDescribeCollection.ContainsKey(langId) ? columnInfo.TitleDescribeCollection[langId] : null;
                }
                else {
                    content = context.Services.TextLibraryService().TryGetText(columnInfo.TitleTxtLibId, 0, langId);
                }

                // Languages with no title text are skipped, so there may be fewer entries than
                // languages.
                if (string.IsNullOrEmpty(content)) {
                    continue;
                }

                // Example: for languages 1 and 2 and a collection holding only key 1, language 2
                // falls back to its own language font.
                if (fontCollection.ContainsKey(langId)) {
                    yield return new FontText(fontCollection[langId], content);
                }
                else {
                    yield return new FontText(languageInfo.Font, content);
                }
            }
        }

        IEnumerable<FontText> AddData(HistoryDataModel info, HistoryDataTableModel columnInfo, IBuildContext context) {
            var result = new List<FontText>();

            var tableType = columnInfo.HistoryDataTableType;
            // Types 0 through 3 share one fixed character set, RowNo uses GetAsciiCharset, and any
            // other type adds no data text.
            if ((int)tableType >= 0 && (int)tableType <= 3) {
                result.AddRange(BuildDataTexts(info, "0123456789ABCDEFabcdef+.-:/*%", context));
            }
            else if (tableType == HistoryDataTableTypes.RowNo) {
                result.AddRange(BuildDataTexts(info, GetAsciiCharset(), context));
            }

            return result;
        }

        static IEnumerable<FontText> BuildDataTexts(object model, object characters, object context) {
            var info = (HistoryDataModel)model;
            var text = (string)characters;

            // Yields one entry per language, each carrying the whole character string. The query
            // is lazy, so the language list is read when the caller enumerates it.
            return ((IBuildContext)context).Services.LanguageService().Languages.Select(languageInfo => new

                            { languageInfo, existItem =
                                info.HistoryDataNormalInfo.TableFontCollection.ContainsKey(languageInfo.Id) ? info.HistoryDataNormalInfo.TableFontCollection[languageInfo.Id] : null })

                    .Select(existItem => null != existItem.existItem ?
                            new FontText(existItem.existItem, text) :
                            new FontText(existItem.languageInfo.Font, text));
        }

        #endregion
    }
}
