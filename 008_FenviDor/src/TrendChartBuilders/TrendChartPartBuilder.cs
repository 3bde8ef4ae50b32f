/*
 * Gathers, for a trend chart graphic, the font-and-text pairs its rendering will need. Each
 * enabled X or Y scale and the live readout contribute a fixed string of digits, hex letters and
 * punctuation in their own font. When the cursor window and its window info are both on, every
 * used cursor term and every used sampling channel also contribute their texts in each configured
 * language. BuildTextItems drives two helper pairs: one picks which font collection applies, the
 * other walks the languages and chooses a font per language, falling back to the language's own
 * font. All of it is iterator code, so nothing is read until the result is enumerated.
 */
using BuildContexts;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.TextLibrary;
using pFBDWqV1LE9ptoU2qVn;
using System.Collections.Generic;
using System.Linq;
using TextRendering;
using xkOybG3OMjZMubZtaQ;

namespace TrendChartBuilders
{
    internal class TrendChartPartBuilder : ChartPartBase
    {
        /// <summary>
        /// Lazy: the model lookup and the casts below run only on the first MoveNext, so a bad
        /// model type surfaces during enumeration, not at the call.
        /// </summary>
        public override IEnumerable<FontText> BuildTextItems(IGraphicModel graphic, BuildContext buildContext)
        {
            TrendChartModel info = GraphicModelAccessor.nSHhJfO9XG<TrendChartModel>(graphic);
            // A scale contributes only when both its scale flag and its use flag are set; the live
            // readout needs only IsLive.
            if (info.TrendChartScaleInfo.IsScaleX && info.TrendChartScaleInfo.IsUseFlagX)
            {
                yield return new FontText(info.TrendChartScaleInfo.FontInfoX, "0123456789ABCDEFabcdef+.-:/*%");
            }
            if (info.TrendChartScaleInfo.IsScaleY && info.TrendChartScaleInfo.IsUseFlagY)
            {
                yield return new FontText(info.TrendChartScaleInfo.FontInfoY, "0123456789ABCDEFabcdef+.-:/*%");
            }
            if (info.TrendChartScaleInfo.IsLive)
            {
                yield return new FontText(info.TrendChartScaleInfo.LiveFontInfo, "0123456789ABCDEFabcdef+.-:/*%");
            }

            // A direct cast, so a cursor window of any other runtime type throws
            // InvalidCastException here while the chart is being enumerated.
            TrendChartCursorWindowModel trendChartCursorWindow = (TrendChartCursorWindowModel)info.TrendChartCursorWindow;
            // Both cursor terms and sampling channels depend on this check. If either flag is off,
            // the three scale and live entries above are the whole result.
            if (!trendChartCursorWindow.IsUseCursor || !trendChartCursorWindow.UseWindowInfo)
            {
                yield break;
            }

            // Only terms with IsUse set are expanded, in their stored order.
            foreach (TrendChartCursorTermDto columnInfo in trendChartCursorWindow.TrendChartCursorTerm.Where(x => x.IsUse))
            {
                IEnumerable<FontText> columns = TrendChartPartBuilder.BuildCursorTermItems(info, buildContext, columnInfo);
                if (columns == null)
                {
                    continue;
                }
                foreach (FontText column in columns)
                {
                    // The helpers can yield null entries, which are dropped here rather than
                    // passed to the FontText constructor.
                    if (column != null)
                    {
                        // Each text is emitted twice under the same font: once with its own text,
                        // then once with the fixed character set. For two texts in one font, that
                        // gives four entries.
                        yield return new FontText(column.B1FKwHWFIf(), column.Text);
                        yield return new FontText(column.B1FKwHWFIf(), "0123456789ABCDEFabcdef+.-:/*%");
                    }
                }
            }

            // Sampling channels are gated by the same cursor-window check as the terms above, and
            // only configures with IsUse set are expanded.
            foreach (SamplingChannelConfigureData unitInfo in info.SamplingChannel.Configures.Where(x => x.IsUse))
            {
                IEnumerable<FontText> columns = TrendChartPartBuilder.BuildSamplingChannelItems(info, buildContext, unitInfo);
                if (columns == null)
                {
                    continue;
                }
                foreach (FontText column in columns)
                {
                    if (column != null)
                    {
                        yield return new FontText(column.B1FKwHWFIf(), column.Text);
                        yield return new FontText(column.B1FKwHWFIf(), "0123456789ABCDEFabcdef+.-:/*%");
                    }
                }
            }
        }

        /// <summary>
        /// Picks the font collection for one cursor term's texts. With display title on, the
        /// title-font texts are produced first. A second pass follows: with IsUseFontFit also on it
        /// uses the title fonts again, otherwise the table fonts. For example, with font fit off
        /// and title on, the term's texts come out once in title fonts and once in table fonts.
        /// </summary>
        private static IEnumerable<FontText> BuildCursorTermItems(TrendChartModel info, BuildContext context, TrendChartCursorTermDto trendChartCursorTerm)
        {
            TrendChartCursorWindowModel cursorWindow = (TrendChartCursorWindowModel)info.TrendChartCursorWindow;
            if (!cursorWindow.IsUseDisplayTitle)
            {
                yield return null;
            }
            if (!cursorWindow.IsUseDisplayTitle)
            {
                yield return null;
            }
            if (cursorWindow.IsUseDisplayTitle)
            {
                foreach (FontText column in TrendChartPartBuilder.BuildCursorTermTextItems(info, context, trendChartCursorTerm, cursorWindow.TitleFontCollection))
                {
                    yield return new FontText(column.B1FKwHWFIf(), column.Text);
                }
            }
            // This branch runs regardless of the block above. The title flag alone does not select
            // the title fonts here; IsUseFontFit must be set too.
            if (cursorWindow.IsUseFontFit && cursorWindow.IsUseDisplayTitle)
            {
                foreach (FontText column in TrendChartPartBuilder.BuildCursorTermTextItems(info, context, trendChartCursorTerm, cursorWindow.TitleFontCollection))
                {
                    yield return new FontText(column.B1FKwHWFIf(), column.Text);
                }
            }
            else
            {
                foreach (FontText column in TrendChartPartBuilder.BuildCursorTermTextItems(info, context, trendChartCursorTerm, cursorWindow.TableFontCollection))
                {
                    yield return new FontText(column.B1FKwHWFIf(), column.Text);
                }
            }
        }

        /// <summary>
        /// Yields the term's title in each language, then the window's first-line text in each
        /// language. Within each pass, languages come in the order the language service lists them.
        /// </summary>
        private static IEnumerable<FontText> BuildCursorTermTextItems(TrendChartModel info, BuildContext context, TrendChartCursorTermDto columnInfo, IDictionary<int, FontModel> fontCollection)
        {
            TrendChartCursorWindowModel cursorWindow = (TrendChartCursorWindowModel)info.TrendChartCursorWindow;

            // The language service is fetched and cast on each pass; a service object that is not
            // IReadonlyLanguageConfigService throws here.
            foreach (IReadonlyLanguageConfigItem language in ((IReadonlyLanguageConfigService)context.Services.GetLanguageServiceInstance()).Languages)
            {
                int languageId = language.Id;
                string text;
                if (cursorWindow.IsUseLable)
                {
                    // With labels on, the text comes from the term's own per-language map, and a
                    // language missing from it gives null.
                    text = columnInfo.LocalizedLanguageList.ContainsKey(languageId) ? columnInfo.LocalizedLanguageList[languageId] : null;
                }
                else
                {
                    IReadonlyTextLibraryService textLibrary = (IReadonlyTextLibraryService)context.Services.GetTextLibService();
                    // Without labels, the title is looked up in the text library by the term's
                    // TitleTxtLibId for this language.
                    text = textLibrary.TryGetText(columnInfo.TitleTxtLibId, 0, languageId);
                }

                // Null and empty texts produce no entry, so a language with no title is skipped
                // rather than emitted blank.
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }
                // A font configured for this language in the chosen collection wins; otherwise the
                // language's default font is used.
                if (fontCollection.ContainsKey(languageId))
                {
                    yield return new FontText(fontCollection[languageId], text);
                }
                else
                {
                    yield return new FontText(language.Font, text);
                }
            }

            foreach (IReadonlyLanguageConfigItem language in ((IReadonlyLanguageConfigService)context.Services.GetLanguageServiceInstance()).Languages)
            {
                int languageId = language.Id;
                // The first-line text is shared by the whole window, so every term repeats the
                // same entries here.
                string text = cursorWindow.FirstLineDisplay.ContainsKey(languageId) ? cursorWindow.FirstLineDisplay[languageId] : null;

                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }
                if (fontCollection.ContainsKey(languageId))
                {
                    yield return new FontText(fontCollection[languageId], text);
                }
                else
                {
                    yield return new FontText(language.Font, text);
                }
            }
        }

        /// <summary>
        /// Mirrors the cursor-term selection: title fonts first when the title is displayed, then
        /// title fonts again with font fit, or table fonts otherwise.
        /// </summary>
        private static IEnumerable<FontText> BuildSamplingChannelItems(TrendChartModel info, BuildContext context, SamplingChannelConfigureData samplingChannelConfigure)
        {
            TrendChartCursorWindowModel cursorWindow = (TrendChartCursorWindowModel)info.TrendChartCursorWindow;
            if (!cursorWindow.IsUseDisplayTitle)
            {
                yield return null;
            }
            if (!cursorWindow.IsUseDisplayTitle)
            {
                yield return null;
            }
            if (cursorWindow.IsUseDisplayTitle)
            {
                foreach (FontText column in TrendChartPartBuilder.BuildSamplingChannelTextItems(info, context, samplingChannelConfigure, cursorWindow.TitleFontCollection))
                {
                    yield return new FontText(column.B1FKwHWFIf(), column.Text);
                }
            }
            if (cursorWindow.IsUseFontFit && cursorWindow.IsUseDisplayTitle)
            {
                foreach (FontText column in TrendChartPartBuilder.BuildSamplingChannelTextItems(info, context, samplingChannelConfigure, cursorWindow.TitleFontCollection))
                {
                    yield return new FontText(column.B1FKwHWFIf(), column.Text);
                }
            }
            else
            {
                foreach (FontText column in TrendChartPartBuilder.BuildSamplingChannelTextItems(info, context, samplingChannelConfigure, cursorWindow.TableFontCollection))
                {
                    yield return new FontText(column.B1FKwHWFIf(), column.Text);
                }
            }
        }

        /// <summary>
        /// For each language, yields the channel's curve name and then its unit, each only when an
        /// entry for that language exists.
        /// </summary>
        private static IEnumerable<FontText> BuildSamplingChannelTextItems(TrendChartModel info, BuildContext context, SamplingChannelConfigureData samplingChannelConfigureData, IDictionary<int, FontModel> fontCollection)
        {
            foreach (IReadonlyLanguageConfigItem language in ((IReadonlyLanguageConfigService)context.Services.GetLanguageServiceInstance()).Languages)
            {
                int languageId = language.Id;

                // FirstOrDefault takes the first entry whose LanguageId matches, so later entries
                // for the same language are ignored. The text is passed on without an empty check.
                var curveName = samplingChannelConfigureData.CurveName.FirstOrDefault(x => x.LanguageId == languageId);
                if (curveName != null)
                {
                    if (fontCollection.ContainsKey(languageId))
                    {
                        yield return new FontText(fontCollection[languageId], (string)curveName.Text);
                    }
                    else
                    {
                        yield return new FontText(language.Font, (string)curveName.Text);
                    }
                }

                // The unit lookup is independent of the curve name. A language can yield a unit
                // with no curve name, or the other way round.
                var unit = samplingChannelConfigureData.Unit.FirstOrDefault(x => x.LanguageId == languageId);
                if (unit != null)
                {
                    if (fontCollection.ContainsKey(languageId))
                    {
                        yield return new FontText(fontCollection[languageId], (string)unit.Text);
                    }
                    else
                    {
                        yield return new FontText(language.Font, (string)unit.Text);
                    }
                }
            }
        }
    }
}
