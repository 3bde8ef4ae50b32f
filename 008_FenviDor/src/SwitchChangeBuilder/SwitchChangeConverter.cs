/*
 * Converts a switch-change word model into build structures: one state item per state, plus text
 * layout parameters. BuildStateItems walks the word's states, pairs each with a graph state when
 * graphics are on, and has CreateStateItem fill in the shadow flag, text, state value and shadow.
 * The text is either one language-independent text or a per-language text. A per-language text
 * takes a font and layout parameters for each configured language, and its string comes from one
 * of three text sources. BuildTextParams turns the tag alignment into flag bits and margins, and
 * it also supplies each language's layout when positions are not set per language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using BuildContexts;
using VarConversion;
using FontRecords;
using ShadowBuildHelpers;
using SwitchChangeRendering;
using TagPositionTextConversion;
using TextBuild;
using Text = FenviDor.Build.Common.Structs.Text;

namespace SwitchChangeBuilder
{
    internal static class SwitchChangeConverter
    {
        /// <summary>
        /// Items are added in the order of SwitchChangeStateInfos. The graph state stays null when
        /// UseGraph is false, or when no graph state has an Index equal to the state's Id.
        /// </summary>
        public static StateItmOffsTab BuildStateItems(this SwitchChangeWordModel word, DataType dataType, GraphPropertyModel graph, BuildContext context)
        {
            var result = new StateItmOffsTab();

            foreach (var stateInfo in word.SwitchChangeStateInfos)
            {
                //+ 图形
                GraphStateModel graphState = null;
                if (graph.UseGraph)
                {
                    // If several graph states share an Index, the first one wins. If none matches,
                    // the null graph state leaves the item without the shadow flag.
                    graphState = graph.GraphStateInfos.FirstOrDefault(t => t.Index == stateInfo.Id);
                }

                result.References.Add(CreateStateItem(stateInfo, word, graphState, context, dataType));
            }

            return result;
        }

        public static TxtPrm BuildTextParams(this SwitchChangeWordModel word)
        {
            var result = new TxtPrm();

            // Horizontal values use bits 256 and 512 and vertical values use 4096 and 8192, so the
            // two can be ORed without clashing. For example, Center with Bottom gives 256 | 8192 =
            // 8448, while Left with Top leaves the flag at 0.
            switch (word.TagHorizontalPosition.TagHorizontalAlignmentType)
            {
                case TagHorizontalAlignmentType.Left:
                    result._flag |= 0u;
                    break;
                case TagHorizontalAlignmentType.Center:
                    result._flag |= 256u;
                    break;
                case TagHorizontalAlignmentType.Right:
                    result._flag |= 512u;
                    break;
                default:
                    throw new InvalidOperationException("标签水平位置异常:" + word.TagHorizontalPosition.TagHorizontalAlignmentType.ToString());
            }

            switch (word.TagVerticalPosition.TagVerticalAlignmentType)
            {
                case TagVerticalAlignmentType.Top:
                    result._flag |= 0u;
                    break;
                case TagVerticalAlignmentType.Middle:
                    result._flag |= 4096u;
                    break;
                case TagVerticalAlignmentType.Bottom:
                    result._flag |= 8192u;
                    break;
                default:
                    throw new InvalidOperationException("标签垂直位置异常:" + word.TagVerticalPosition.TagVerticalAlignmentType.ToString());
            }

            // Convert.ToUInt16 throws OverflowException for a margin outside 0 to 65535.
            result._horizMargin = Convert.ToUInt16(word.TagHorizontalPosition.Margin);
            result._vertMargin = Convert.ToUInt16(word.TagVerticalPosition.Margin);

            return result;
        }

        private static StateItm CreateStateItem(SwitchChangeStateModel stateInfo, SwitchChangeWordModel word, GraphStateModel graphState, BuildContext context, DataType dataType)
        {
            var result = new StateItm();

            if (graphState != null && graphState.UseShadowEffects)
            {
                // Bit value 4 marks shadow effects. It can only be set when a matching graph state
                // was found.
                result._flag |= 4u;
            }

            result._txt = SelectTextForState(stateInfo, word, context);
            // The state whose Id equals word.States gets a null value. Every other state's Value
            // is converted according to dataType.
            result._stateVal = stateInfo.Id == word.States ? null : (Var)ValueConverter2.ConvertToVar(dataType, stateInfo.Value);
            // The shadow is built even when graphState is null, which happens when graphics are
            // off or nothing matched.
            result._shd = (TShadow)ShadowOffsetBuilder.CreateShadow(graphState, context);

            return result;
        }

        private static Text SelectTextForState(SwitchChangeStateModel stateInfo, SwitchChangeWordModel word, BuildContext context)
        {
            return word.IsLanguageIndependent
                ? BuildIndependentText(stateInfo, word, context)
                : BuildLocalizedText(stateInfo, word, context);
        }

        private static Text BuildLocalizedText(SwitchChangeStateModel stateInfo, SwitchChangeWordModel word, BuildContext context)
        {
            var result = new Text();

            var languageService = (IReadonlyLanguageConfigService)context.Services.GetLanguageServiceInstance();
            // Each configured language adds exactly one font and one TxtPrm, in the service's
            // order. This keeps both lists aligned by index with the languages.
            foreach (IReadonlyLanguageConfigItem item in languageService.Languages)
            {
                // SingleOrDefault throws if a state has two text infos for the same language. If a
                // language has none, its default font is used and, when positions differ per
                // language, the default TxtPrm is used.
                var languageTextInfo = stateInfo.LanguageTextInfos.SingleOrDefault(t => t.LanguageSN == item.Id);
                result.Fonts.Add((TFont)(languageTextInfo != null
                    ? ReadonlyFontMapper.ToBuildFont(languageTextInfo.FontInfo, context)
                    : ReadonlyFontMapper.ToBuildFont(item.Font, context)));

                if (word.IsAllowSettingDifferentPosition)
                {
                    result.TxtPrms.Add(languageTextInfo == null
                        ? (TxtPrm)SwitchTagTextExtensions.CreateDefaultTxtPrm()
                        : (TxtPrm)SwitchTagTextExtensions.ToTxtPrm(languageTextInfo)
                    );
                }
                else
                {
                    // Without per-language positions, every language repeats the same word-level
                    // alignment and margins.
                    result.TxtPrms.Add(BuildTextParams(word));
                }
            }

            // The string is built once for the state, separately from the per-language fonts and
            // layouts.
            result._str = BuildTextStr(stateInfo, word, context);

            return result;
        }

        private static Text BuildIndependentText(SwitchChangeStateModel stateInfo, SwitchChangeWordModel word, BuildContext context)
        {
            // The readonly text is looked up by word and state Id, then built with a null third
            // argument.
            var readonlyText = (IReadonlyText)SwitchChangeBuilder2.GetReadonlyTextWithContext(word, stateInfo.Id, context);
            return TextBuildHelper.BuildText(readonlyText, context, null);
        }

        private static TStr BuildTextStr(SwitchChangeStateModel stateInfo, SwitchChangeWordModel word, BuildContext context)
        {
            switch (word.SwitchChangeTextSourceUsingType)
            {
                // Specific returns an empty TStr. SelectFromLibrary builds a library item from the
                // state's own per-language texts. Library looks the string up by TextLibId and
                // state Id.
                case SwitchChangeTextSourceUsingType.Specific:
                    return new TStr();

                case SwitchChangeTextSourceUsingType.SelectFromLibrary:
                    return ((TextLibrary2)context.Services.GetTextLibService()).GetTStr(GetTxtLibItem(stateInfo.LanguageTextInfos, context));

                case SwitchChangeTextSourceUsingType.Library:
                    return ((TextLibrary2)context.Services.GetTextLibService()).GetTStr(word.TextLibId, stateInfo.Id, false);

                default:
                    throw new InvalidOperationException("未知的使用方式：" + word.SwitchChangeTextSourceUsingType.ToString());
            }
        }

        private static TxtLibItm GetTxtLibItem(IEnumerable<SwitchChangeLanguageTextModel> infos, BuildContext context)
        {
            var result = new TxtLibItm();
            result._lang = new TLangStrOffsTab();
            foreach (var text in infos)
            {
                TLangStr langStr;
                // A null entry becomes an empty string rather than being skipped, so positions in
                // _lang still follow the order of infos.
                if (text == null)
                {
                    langStr = new TLangStr();
                    langStr._str = string.Empty;
                }
                else
                {
                    langStr = TextBuildHelper.ToLangString(text.LanguageText, context.Services.GetTextLibraryData());
                }
                result._lang.References.Add(langStr);
            }
            return result;
        }
    }
}
