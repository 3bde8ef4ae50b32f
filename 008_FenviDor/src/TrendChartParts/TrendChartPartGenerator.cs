/*
 * Collects every font and string pair a trend chart needs to draw, so that each font's glyphs can
 * be prepared ahead of rendering. BuildGraphics checks the scale and live flags first. Only when
 * the cursor and its window are both enabled does it go on to walk each used cursor term and
 * sampling channel. For each of those, a helper picks the title or table font collection and hands
 * it to a per-language helper, which takes texts from the model or the text library. Everything is
 * a lazy iterator, so no work is done until the caller enumerates the result.
 */
namespace TrendChartParts {
    using System.Collections.Generic;
    using System.Linq;

    using BuildContexts;
    using ComponentRendering;
    using FontItems;
    using GraphicExtensions;
    using FenviDor.Components.Parts.TrendChartPart;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
    using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
    using FenviDor.Hmi.TextLibrary;

    internal class TrendChartPartGenerator : GraphicBuildStrategy {

        /// <summary>
        /// トレンドチャートで表示する文字列とフォントを生成します。
        /// </summary>
        /// <param name="graphic">トレンドチャート情報</param>
        /// <param name="buildContext">生成のコンテキスト</param>
        /// <returns></returns>
        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphic, IBuildContext buildContext) {
            // The cast means the graphic passed in is expected to be a TrendChartModel; every
            // later step reads settings from this root.
            var root = GraphicModelExtensions.CastTo<TrendChartModel>(graphic);

            //横軸のマーク
            if (root.TrendChartScaleInfo.IsScaleX && root.TrendChartScaleInfo.IsUseFlagX) {
                // The X axis marks need both IsScaleX and IsUseFlagX. Only the fixed set of
                // digits, hex letters and symbols is emitted for the X font, because axis values
                // come from those characters.
                yield return new FontText(root.TrendChartScaleInfo.FontInfoX, "0123456789ABCDEFabcdef+.-:/*%");
            }

            //縦軸のマーク
            if (root.TrendChartScaleInfo.IsScaleY && root.TrendChartScaleInfo.IsUseFlagY) {
                yield return new FontText(root.TrendChartScaleInfo.FontInfoY, "0123456789ABCDEFabcdef+.-:/*%");
            }

            //測定中表示
            if (root.TrendChartScaleInfo.IsLive) {
                // The live indicator gets the same fixed character set in its own font,
                // independent of the axis flags.
                yield return new FontText(root.TrendChartScaleInfo.LiveFontInfo, "0123456789ABCDEFabcdef+.-:/*%");
            }

            //カーソル表示を使用する場合
            if (!root.TrendChartCursorWindow.IsUseCursor || !root.TrendChartCursorWindow.UseWindowInfo) {
                yield break;
            }

            // Only terms with IsUse set contribute, in the order the collection holds them.
            foreach (var cursorTerm in root.TrendChartCursorWindow.TrendChartCursorTerm.Where(x => x.IsUse)) {
                var texts = BuildCursorTermTexts(root, buildContext, cursorTerm);
                if (texts == null) {
                    continue;
                }

                foreach (var text in texts) {
                    // The helpers yield null entries when the title display is off, and those are
                    // dropped here.
                    if (text == null) {
                        continue;
                    }

                    // Each text is emitted with its font, followed by the fixed character set in
                    // the same font, so values shown next to a heading can use that font.
                    yield return new FontText(text.GetFont(), text.Text);
                    yield return new FontText(text.GetFont(), "0123456789ABCDEFabcdef+.-:/*%");
                }
            }

            // Sampling channels are also filtered by IsUse and are reached only when the cursor
            // window check above passed.
            foreach (var samplingChannel in root.SamplingChannel.Configures.Where(x => x.IsUse)) {
                var texts = BuildSamplingChannelTexts(root, buildContext, samplingChannel);
                if (texts == null) {
                    continue;
                }

                foreach (var text in texts) {
                    if (text == null) {
                        continue;
                    }

                    yield return new FontText(text.GetFont(), text.Text);
                    yield return new FontText(text.GetFont(), "0123456789ABCDEFabcdef+.-:/*%");
                }
            }
        }

        /// <summary>
        /// カーソル表示項目の見出し文字列を生成
        /// </summary>
        /// <param name="info"> トレンドチャートの情報</param>
        /// <param name="context">  生成のコンテキスト</param>
        /// <param name="trendChartCursorTerm">カーソル表示項目</param>
        private static IEnumerable<FontText> BuildCursorTermTexts(TrendChartModel info, IBuildContext context, TrendChartCursorTermDto trendChartCursorTerm) {
            // With IsUseDisplayTitle false, two nulls are yielded and the title block is skipped.
            // The font-fit test then fails, so the texts come from the table fonts. With it true,
            // the title-font texts come first, then a second pass uses the title fonts again if
            // IsUseFontFit is set, or the table fonts if not.
            if (!info.TrendChartCursorWindow.IsUseDisplayTitle) {
                yield return null;
            }

            if (!info.TrendChartCursorWindow.IsUseDisplayTitle) {
                yield return null;
            }

            if (info.TrendChartCursorWindow.IsUseDisplayTitle) {
                foreach (var text in BuildCursorTermLanguageTexts(info, context, trendChartCursorTerm, info.TrendChartCursorWindow.TitleFontCollection)) {
                    yield return new FontText(text.GetFont(), text.Text);
                }
            }

            if (info.TrendChartCursorWindow.IsUseFontFit && info.TrendChartCursorWindow.IsUseDisplayTitle) {
                foreach (var text in BuildCursorTermLanguageTexts(info, context, trendChartCursorTerm, info.TrendChartCursorWindow.TitleFontCollection)) {
                    yield return new FontText(text.GetFont(), text.Text);
                }
            } else {
                foreach (var text in BuildCursorTermLanguageTexts(info, context, trendChartCursorTerm, info.TrendChartCursorWindow.TableFontCollection)) {
                    yield return new FontText(text.GetFont(), text.Text);
                }
            }
        }

        /// <summary>
        /// カーソル表示項目の言語ごとの文字列を生成
        /// </summary>
        /// <param name="info"> トレンドチャートの情報</param>
        /// <param name="context">  生成のコンテキスト</param>
        /// <param name="columnInfo">カーソル表示項目</param>
        /// <param name="fontCollection">言語ごとのフォント</param>
        private static IEnumerable<FontText> BuildCursorTermLanguageTexts(TrendChartModel info, IBuildContext context, TrendChartCursorTermDto columnInfo, IDictionary<int, FontModel> fontCollection) {
            // The first pass yields the term's heading for each language from the language
            // service. With IsUseLable set, the heading comes from LocalizedLanguageList, and a
            // language missing there gives null. Otherwise it comes from the text library by
            // TitleTxtLibId, with 0 and the language id as the other arguments.
            foreach (var language in context.Services.LanguageService().Languages) {
                int languageId = language.Id;
                string text;
                if (info.TrendChartCursorWindow.IsUseLable) {
                    if (columnInfo.LocalizedLanguageList.ContainsKey(languageId)) {
                        text = columnInfo.LocalizedLanguageList[languageId];
                    } else {
                        text = null;
                    }
                } else {
                    text = TextLibraryExtensions.TryGetText(context.Services.TextLibraryService(), columnInfo.TitleTxtLibId, 0, languageId);
                }

                //描画文字列が未設定なら処理を跳ばす
                if (string.IsNullOrEmpty(text)) {
                    continue;
                }

                // A font registered for the language in the given collection wins; otherwise the
                // language's own default font is used.
                if (fontCollection.ContainsKey(languageId)) {
                    yield return new FontText(fontCollection[languageId], text);
                } else {
                    yield return new FontText(language.Font, text);
                }
            }

            // The second pass yields the FirstLineDisplay text per language. It does not depend on
            // the term, so the same strings come out again for every used term.
            foreach (var language in context.Services.LanguageService().Languages) {
                int languageId = language.Id;
                string text = null;
                if (info.TrendChartCursorWindow.FirstLineDisplay.ContainsKey(languageId)) {
                    text = info.TrendChartCursorWindow.FirstLineDisplay[languageId];
                }

                //描画文字列が未設定なら処理を跳ばす
                if (string.IsNullOrEmpty(text)) {
                    continue;
                }

                if (fontCollection.ContainsKey(languageId)) {
                    yield return new FontText(fontCollection[languageId], text);
                } else {
                    yield return new FontText(language.Font, text);
                }
            }
        }

        /// <summary>
        /// サンプリングチャネルの文字列を生成
        /// </summary>
        /// <param name="info"> トレンドチャートの情報</param>
        /// <param name="context">  生成のコンテキスト</param>
        /// <param name="samplingChannelConfigure">サンプリングチャネルの設定</param>
        private static IEnumerable<FontText> BuildSamplingChannelTexts(TrendChartModel info, IBuildContext context, SamplingChannelConfigureData samplingChannelConfigure) {
            // This follows the same flag logic as the cursor term helper. With the title display
            // off, it yields two nulls and then the table-font texts; with it on, it yields
            // title-font texts and then a second pass chosen by IsUseFontFit.
            if (!info.TrendChartCursorWindow.IsUseDisplayTitle) {
                yield return null;
            }

            if (!info.TrendChartCursorWindow.IsUseDisplayTitle) {
                yield return null;
            }

            if (info.TrendChartCursorWindow.IsUseDisplayTitle) {
                foreach (var text in BuildSamplingChannelLanguageTexts(info, context, samplingChannelConfigure, info.TrendChartCursorWindow.TitleFontCollection)) {
                    yield return new FontText(text.GetFont(), text.Text);
                }
            }

            if (info.TrendChartCursorWindow.IsUseFontFit && info.TrendChartCursorWindow.IsUseDisplayTitle) {
                foreach (var text in BuildSamplingChannelLanguageTexts(info, context, samplingChannelConfigure, info.TrendChartCursorWindow.TitleFontCollection)) {
                    yield return new FontText(text.GetFont(), text.Text);
                }
            } else {
                foreach (var text in BuildSamplingChannelLanguageTexts(info, context, samplingChannelConfigure, info.TrendChartCursorWindow.TableFontCollection)) {
                    yield return new FontText(text.GetFont(), text.Text);
                }
            }
        }

        /// <summary>
        /// サンプリングチャネルの曲線名と単位を言語ごとに生成
        /// </summary>
        /// <param name="info"> トレンドチャートの情報</param>
        /// <param name="context">  生成のコンテキスト</param>
        /// <param name="columnInfo">サンプリングチャネルの設定</param>
        /// <param name="fontCollection">言語ごとのフォント</param>
        private static IEnumerable<FontText> BuildSamplingChannelLanguageTexts(TrendChartModel info, IBuildContext context, SamplingChannelConfigureData columnInfo, IDictionary<int, FontModel> fontCollection) {
            // For each language, the curve name and the unit are looked up separately, so a
            // channel may produce zero, one or two texts per language. Unlike the cursor headings,
            // an empty text is not filtered out here.
            foreach (var language in context.Services.LanguageService().Languages) {
                int languageId = language.Id;

                // Only the first curve name whose LanguageId matches is used; any later entries
                // for the same language are ignored.
                var curveName = columnInfo.CurveName.FirstOrDefault(x => x.LanguageId == languageId);
                if (curveName != null) {
                    // The font choice matches the cursor texts: the collection entry for the
                    // language if present, otherwise the language's default font.
                    if (fontCollection.ContainsKey(languageId)) {
                        yield return new FontText(fontCollection[languageId], curveName.Text);
                    } else {
                        yield return new FontText(language.Font, curveName.Text);
                    }
                }

                // The unit lookup works like the curve name lookup and uses the same font rule.
                var unit = columnInfo.Unit.FirstOrDefault(x => x.LanguageId == languageId);
                if (unit != null) {
                    if (fontCollection.ContainsKey(languageId)) {
                        yield return new FontText(fontCollection[languageId], unit.Text);
                    } else {
                        yield return new FontText(language.Font, unit.Text);
                    }
                }
            }
        }
    }
}
