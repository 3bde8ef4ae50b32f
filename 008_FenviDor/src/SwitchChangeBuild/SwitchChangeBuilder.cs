/*
 * Builds the state-item table for a switch-change word part, with one entry per state in the
 * model's order. BuildStateItems pairs each state with its graph state and hands both to
 * CreateStateItem, which fills in a shadow flag, the text, the state value and the shadow. Text is
 * built in one of two ways. Language-independent words reuse a readonly-text conversion.
 * Language-dependent words get a font and text parameters for each configured language, plus a
 * string source chosen by the word's text-source type.
 */
using BuildContexts;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FontRecords;
using ShadowBuildHelpers;
using SwitchChangeRendering;
using SwitchTextParams;
using TextBuilding;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SwitchChangeBuild
{
    internal static class SwitchChangeBuilder
    {
        #region SwitchChangeWordModel
        /// <summary>
        /// Assembles one state item. The order of the assignments does not matter, because each one
        /// writes a separate field.
        /// </summary>
        private static StateItm CreateStateItem(SwitchChangeStateModel stateInfo, SwitchChangeWordModel target, GraphStateModel graphState, IBuildContext context, DataType dataType)
        {
            var stateItm = new StateItm();
            // Bit 4 is set only when a graph state exists and asks for shadow effects. A null
            // graph state leaves the flag at its default.
            if (graphState != null && graphState.UseShadowEffects)
                stateItm._flag |= 4u;

            stateItm._txt = CreateText(stateInfo, target, context);

            // A state whose Id equals target.States gets a null value. Every other state has its
            // Value converted to the given data type.
            if (stateInfo.Id == target.States)
                stateItm._stateVal = null;
            else
                stateItm._stateVal = VarFactory.ObjectToVar(dataType, stateInfo.Value);

            stateItm._shd = ShadowBuildHelpers2.BuildShadow(graphState, context);
            return stateItm;
        }

        private static Text CreateText(SwitchChangeStateModel stateInfo, SwitchChangeWordModel target, IBuildContext context)
        {
            if (target.IsLanguageIndependent)
                return BuildLanguageIndependentText(stateInfo, target, context);
            return BuildLanguageDependentText(stateInfo, target, context);
        }

        private static Text BuildLanguageDependentText(SwitchChangeStateModel stateInfo, SwitchChangeWordModel target, IBuildContext context)
        {
            var text = new Text();
            // The cast assumes the language service returned by the context implements
            // IReadonlyLanguageConfigService. If it does not, the cast throws
            // InvalidCastException.
            var languageService = (IReadonlyLanguageConfigService)context.Services.LanguageService();
            // One font and one text-parameter entry are added per configured language, in the
            // service's order. This keeps Fonts and TxtPrms aligned index by index with the
            // language list.
            foreach (IReadonlyLanguageConfigItem item in languageService.Languages)
            {
                // SingleOrDefault returns null when the state has no text for this language. It
                // throws if two entries share the same LanguageSN.
                var language = stateInfo.LanguageTextInfos.SingleOrDefault(t => t.LanguageSN == item.Id);
                text.Fonts.Add(language != null
                    ? FontMapper.BuildTFont(language.FontInfo, context)
                    : FontMapper.BuildTFont(item.Font, context));
                if (target.IsAllowSettingDifferentPosition)
                {
                    // When this state has no text for the language, language is null and the
                    // default text parameters are used.
                    text.TxtPrms.Add(language == null
                        ? TxtPrmExtensions.CreateDefaultTxtPrm()
                        : TxtPrmExtensions.BuildTagTextParams(language));
                }
                else
                {
                    // When per-state positions are not allowed, every language gets the same
                    // parameters, taken from the word's alignment and margins.
                    text.TxtPrms.Add(target.BuildTextParams());
                }
            }

            text._str = BuildStringSource(stateInfo, target, context);
            return text;
        }

        private static Text BuildLanguageIndependentText(SwitchChangeStateModel stateInfo, SwitchChangeWordModel target, IBuildContext context)
        {
            var readonlyText = SwitchChangeExtensions.AsReadonlyText(target, stateInfo.Id, context);
            return TextStructBuilder.BuildText(readonlyText, context, null);
        }

        /// <summary>
        /// The string source is chosen by the word's text-source type. An unknown type throws
        /// InvalidOperationException.
        /// </summary>
        private static TStr BuildStringSource(SwitchChangeStateModel stateInfo, SwitchChangeWordModel target, IBuildContext context)
        {
            switch (target.SwitchChangeTextSourceUsingType)
            {
                case SwitchChangeTextSourceUsingType.None:
                    // With no source, an empty TStr is returned.
                    return new TStr();
                case SwitchChangeTextSourceUsingType.Tag:
                    // The state's own language texts are packed into a text-library item and
                    // resolved through the text library service.
                    return context.Services.TextLibraryService().GetTStr(stateInfo.LanguageTextInfos.ToTxtLibItm(context));
                case SwitchChangeTextSourceUsingType.TextLib:
                    // The text is looked up in the library identified by TextLibId, keyed by the
                    // state's Id.
                    return context.Services.TextLibraryService().GetTStr(target.TextLibId, stateInfo.Id, false);
                default:
                    throw new InvalidOperationException("未知的使用方式：" + target.SwitchChangeTextSourceUsingType);
            }
        }

        private static TxtLibItm ToTxtLibItm(this IEnumerable<SwitchChangeLanguageTextModel> data, IBuildContext context)
        {
            var libItm = new TxtLibItm
            {
                _lang = new TLangStrOffsTab()
            };
            foreach (var item in data)
            {
                // A null entry becomes an empty string rather than being skipped, so the reference
                // count always equals the count of the input entries.
                libItm._lang.References.Add(item == null
                    ? new TLangStr { _str = string.Empty }
                    : TextStructBuilder.ToLangStr(item.LanguageText, context.Services.TextLibraryContext()));
            }
            return libItm;
        }

        /// <summary>
        /// Takes object and casts it, so any value that is not a SwitchChangeWordModel throws
        /// InvalidCastException.
        /// </summary>
        public static TxtPrm BuildTextParams(this object wordModel)
        {
            var target = (SwitchChangeWordModel)wordModel;
            var result = new TxtPrm();
            // Horizontal alignment adds one bit to the flag: Center adds 256, Right adds 512, and
            // Left adds nothing. Any other value throws.
            switch (target.TagHorizontalPosition.TagHorizontalAlignmentType)
            {
                case TagHorizontalAlignmentType.Center:
                    result._flag |= 256u;
                    break;
                case TagHorizontalAlignmentType.Left:
                    result._flag |= 0u;
                    break;
                case TagHorizontalAlignmentType.Right:
                    result._flag |= 512u;
                    break;
                default:
                    throw new InvalidOperationException("标签水平位置异常:" + target.TagHorizontalPosition.TagHorizontalAlignmentType.ToString());
            }
            // Vertical alignment follows the same pattern: Center adds 4096, Bottom adds 8192, and
            // Top adds nothing. For example, Center with Bottom yields a flag of 256 | 8192 =
            // 8448.
            switch (target.TagVerticalPosition.TagVerticalAlignmentType)
            {
                case TagVerticalAlignmentType.Bottom:
                    result._flag |= 8192u;
                    break;
                case TagVerticalAlignmentType.Top:
                    result._flag |= 0u;
                    break;
                case TagVerticalAlignmentType.Center:
                    result._flag |= 4096u;
                    break;
                default:
                    throw new InvalidOperationException("标签垂直位置异常:" + target.TagVerticalPosition.TagVerticalAlignmentType.ToString());
            }
            // Convert.ToUInt16 throws OverflowException when a margin falls outside 0 to 65535.
            result._horizMargin = Convert.ToUInt16(target.TagHorizontalPosition.Margin);
            result._vertMargin = Convert.ToUInt16(target.TagVerticalPosition.Margin);
            return result;
        }
        #endregion

        /// <summary>
        /// This is the public entry point. All three object parameters are cast, so wrong types
        /// throw InvalidCastException.
        /// </summary>
        public static StateItmOffsTab BuildStateItems(this object switchChangeWordModel, DataType dataType, object graph, object context)
        {
            var target = (SwitchChangeWordModel)switchChangeWordModel;
            var graphProperty = (GraphPropertyModel)graph;
            var stateItemOffsTab = new StateItmOffsTab();
            foreach (var stateInfo in target.SwitchChangeStateInfos)
            {
                // A graph state is matched by Index equal to the state's Id, and only when
                // UseGraph is set. If there is no match, the result is null, which means no shadow
                // flag and a null graph state passed to the shadow builder.
                var graphState = graphProperty.UseGraph
                    ? graphProperty.GraphStateInfos.FirstOrDefault(t => t.Index == stateInfo.Id)
                    : null;
                stateItemOffsTab.References.Add(
                    CreateStateItem(stateInfo, target, graphState, (IBuildContext)context, dataType));
            }
            return stateItemOffsTab;
        }
    }
}
