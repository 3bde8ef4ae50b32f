/*
 * Turns a switch-change bit model into build records: a state table, a press or release action,
 * and tag text layout. GetStateItmOffsTab walks the bit's states in order, pairs each with the
 * graph state whose Index equals its Id, and builds one state item per state from that pair. Each
 * state item gets a shadow flag, a text (either through a read-only text adapter or per configured
 * language), a typed value and a shadow. Parameters arrive as object and are cast at use, so a
 * wrong argument type throws InvalidCastException. The class keeps no state between calls.
 */
using BuildContexts;
using Torvoto.Annotations;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Bit;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;
using FontRecords;
using ShadowBuildHelpers;
using SwitchTextParams;
using TextBuilding;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SwitchChangeRendering
{
    internal static class SwitchChangeExtensions
    {
        /// <summary>
        /// a must be a SwitchChangeBitModel. The table gets one reference per entry of
        /// SwitchChangeStateInfos, in list order, and an empty list gives an empty table.
        /// </summary>
        public static StateItmOffsTab GetStateItmOffsTab(
            this object a,
            // GraphPropertyModel
            object b,
            // IBuildContext
            object c,
            DataType f = DataType.UInt16)
        {
            var stateItmOffsTab = new StateItmOffsTab();
            foreach (var stateInfo in ((SwitchChangeBitModel)a).SwitchChangeStateInfos)
            {
                GraphStateModel graphState = null;
                // With UseGraph false, or with no graph state whose Index matches the state Id, gs
                // stays null. The state item then gets no shadow flag, and BuildShadow receives
                // null.
                if (((GraphPropertyModel)b).UseGraph)
                    graphState = ((GraphPropertyModel)b).GraphStateInfos.FirstOrDefault(
                        t => t.Index == stateInfo.Id);
                var gs = graphState;

                // The bit model goes along with the state because text building reads bit-level
                // settings such as the text source and alignment.
                stateItmOffsTab.References.Add(stateInfo.StateItm(a, gs, c, f));
            }

            return stateItmOffsTab;
        }

        public static WgtAct BuildWeightAction(this object a)
        {
            var wgtAct = new WgtAct(){_ops = new OperGrps(){_ops = new OperOffsTab()}};
            var ac = ((SwitchChangeBitModel)a).ActionType;
            var st = ((SwitchChangeBitModel)a).SwitchType;
            // The action flag takes bit 0 for Down (press) and bit 1 for Up (release); any other action
            // type throws, so the record never leaves with a zero action flag.
            switch (ac)
            {
                case ActionType.Down:
                    wgtAct._flag |= 1u;
                    break;
                case ActionType.Up:
                    wgtAct._flag |= 2u;
                    break;
                default:
                    throw new InvalidOperationException("动作类型异常:" + ((SwitchChangeBitModel)a).ActionType);
            }

            var operations = wgtAct._ops._ops.References;
            // Exactly one operation is added, and its flag is the switch kind as a code: 1 Open,
            // 2 Close, 3 Not, 4 Reset.
            switch (st)
            {
                case SwitchType.Open:
                    operations.Add(new Oper{_flag = 1u});
                    break;
                case SwitchType.Close:
                    operations.Add(new Oper{_flag = 2u});
                    break;
                case SwitchType.Not:
                    operations.Add(new Oper{_flag = 3u});
                    break;
                case SwitchType.Reset:
                    operations.Add(new Oper{_flag = 4u});
                    break;
                default:
                    throw new InvalidOperationException("开关类型异常:" + ((SwitchChangeBitModel)a).SwitchType);
            }

            return wgtAct;
        }

        /// <summary>
        /// Builds the single bit-level tag layout that LanguageDependentText reuses for every
        /// language when per-language positions are off.
        /// </summary>
        public static TxtPrm BuildTagTextParam(this object a)
        {
            var txtPrm = new TxtPrm();
            var tag_hp = ((SwitchChangeBitModel)a).TagHorizontalPosition;
            var tag_vp = ((SwitchChangeBitModel)a).TagVerticalPosition;
            // Horizontal alignment uses bits 8–9 (0 left, 256 centre, 512 right) and vertical
            // alignment bits 12–13 (0 top, 4096 centre, 8192 bottom), so both fit in one flag
            // without overlap. For example, centre and bottom give 256 | 8192 = 8448.
            switch (tag_hp.TagHorizontalAlignmentType)
            {
                case TagHorizontalAlignmentType.Left:
                    // ORing 0 leaves the flag unchanged, but the case still exists so that Left is
                    // accepted instead of falling to the throwing default.
                    txtPrm._flag |= 0u;
                    break;
                case TagHorizontalAlignmentType.Center:
                    txtPrm._flag |= 256u;
                    break;
                case TagHorizontalAlignmentType.Right:
                    txtPrm._flag |= 512u;
                    break;
                default:
                    throw new InvalidOperationException("标签水平位置异常:"+tag_hp.TagHorizontalAlignmentType);
            }
            switch (tag_vp.TagVerticalAlignmentType)
            {
                case TagVerticalAlignmentType.Top:
                    txtPrm._flag |= 0u;
                    break;
                case TagVerticalAlignmentType.Bottom:
                    txtPrm._flag |= 8192u;
                    break;
                case TagVerticalAlignmentType.Center:
                    txtPrm._flag |= 4096u;
                    break;
                default:
                    throw new InvalidOperationException("标签垂直位置异常:"+tag_vp.TagVerticalAlignmentType);
            }
            // Convert.ToUInt16 throws instead of wrapping when a margin lies outside the UInt16
            // range.
            txtPrm._horizMargin = Convert.ToUInt16(tag_hp.Margin);
            txtPrm._vertMargin = Convert.ToUInt16(tag_vp.Margin);
            return txtPrm;
        }

        /// <summary>
        /// a is the state, b_swb the bit, c_gs the matched graph state or null, and f_ctx the build
        /// context. The fields are filled in this order: flag, text, value, shadow.
        /// </summary>
        private static StateItm StateItm(
            // SwitchChangeStateModel
            this object a,
            // SwitchChangeBitModel
            object b_swb,
            // GraphStateModel
            object c_gs,
            // IBuildContext
            object f_ctx,
            DataType t)
        {
            var stateItm = new StateItm();
            if (c_gs != null && ((GraphStateModel)c_gs).UseShadowEffects)
            {
                // Flag value 4 is set only when a graph state was matched and has shadow effects
                // enabled.
                stateItm._flag |= 4u;
            }

            stateItm._txt = Text(a, b_swb, f_ctx);
            // The state value is converted with the caller's data type, which defaults to UInt16
            // when none is given.
            stateItm._stateVal = VarFactory.ObjectToVar(t, ((SwitchChangeStateModel)a).Value);
            stateItm._shd = ShadowBuildHelpers2.BuildShadow((GraphStateModel)c_gs, (IBuildContext)f_ctx);
            return stateItm;
        }

        private static Text Text(
            // SwitchChangeStateModel
            object a,
            // SwitchChangeBitModel
            object b,
            // IBuildContext
            object c)
        {
            // Language-independent bits take their text from the adapter and the effective text
            // lookup. All other bits build fonts and layouts per configured language.
            if (((SwitchChangeBitModel)b).IsLanguageIndependent)
                return LanguageIndependentText(a, b, c);
            return LanguageDependentText(a, b, c);
        }

        private static Text LanguageDependentText(
            object a,
            object b,
            object c)
        {
            var text = new Text();

            // Each configured language adds exactly one font and one layout, so Fonts and TxtPrms
            // stay index-aligned with the language list. SingleOrDefault throws
            // InvalidOperationException if two texts of the state share a LanguageSN.
            IEnumerable<SwitchChangeLanguageTextModel> language_texts = ((SwitchChangeStateModel)a).LanguageTextInfos;
            var servicse = ((IBuildContext)c).Services.LanguageService().Languages;
            foreach (var language in servicse)
            {
                var language_text = language_texts.SingleOrDefault(
                    t => t.LanguageSN == language.Id);
                // A language with no matching text falls back to that language's own font.
                text.Fonts.Add((language_text != null)
                    ? FontMapper.BuildTFont(language_text.FontInfo, c)
                    : FontMapper.BuildTFont(language.Font, c));
                // When positions may differ, each language gets the layout from its own text, or
                // the default layout if it has none. Otherwise every language gets the same layout
                // from the bit's tag settings.
                switch (((SwitchChangeBitModel)b).IsAllowSettingDifferentPosition)
                {
                    case true:
                        text.TxtPrms.Add((language_text != null) ?
                            TxtPrmExtensions.BuildTagTextParams(language_text) :
                            TxtPrmExtensions.CreateDefaultTxtPrm());
                        break;
                    case false:
                        text.TxtPrms.Add(b.BuildTagTextParam());
                        continue;
                }
            }

            // The string is built once after the loop because it does not depend on any single
            // language.
            text._str = BuildTStr(a, b, c);
            return text;
        }

        private static Text LanguageIndependentText(
            object a,
            object b,
            object c)
        {
            // The state's Id selects which entry the adapter exposes, and the null passes no extra
            // option to BuildText.
            return TextStructBuilder.BuildText(b.AsReadonlyText(((SwitchChangeStateModel)a).Id, c), (IBuildContext)c, null);
        }

        /// <summary>
        /// Wraps the bit, which must implement ISwitchChangeTextModel, in an adapter for the given
        /// id. It resolves the text through EffectiveTextManager, using the language and text
        /// library services of the build context.
        /// </summary>
        [NotNull]
        public static IReadonlyText AsReadonlyText(
            this object a,
            int id,
            object c)
        {
            return EffectiveTextManager.GetReadonlyText(                    (new SwitchChangeWritableTextModelAdapter(
                        (ISwitchChangeTextModel)a, id)),
                1,
                ((IBuildContext)c).Services.LanguageService(),
                ((IBuildContext)c).Services.TextLibraryService());
        }

        /// <summary>
        /// Does the same resolution as AsReadonlyText, but the caller passes the two services
        /// directly, so no build context is needed.
        /// </summary>
        public static IReadonlyText AsReadonlyTextWithServices(
            this object a,
            int id,
            [NotNull] IReadonlyLanguageConfigService languageConfigurationService,
            [NotNull] IReadonlyTextLibraryService textLibraryService)
        {
            return EffectiveTextManager.GetReadonlyText(                    (new SwitchChangeWritableTextModelAdapter(
                        (ISwitchChangeTextModel)a, id)),
                1,
                languageConfigurationService,
                textLibraryService);
        }

        private static TStr BuildTStr(
            object a,
            object b,
            object c)
        {
            switch (((SwitchChangeBitModel)b).SwitchChangeTextSourceUsingType){
                case SwitchChangeTextSourceUsingType.None:
                    // With no text source the string record is left empty.
                    return new TStr();
                case SwitchChangeTextSourceUsingType.Tag:
                    // The Tag source builds a temporary library item from the state's language
                    // texts, and the text library service turns it into the string record.
                    return ((IBuildContext)c).Services.TextLibraryService().GetTStr(TxtLibItm(((SwitchChangeStateModel)a).LanguageTextInfos, c));
                case SwitchChangeTextSourceUsingType.TextLib:
                    // The TextLib source looks up the entry by the bit's TextLibId and the state's
                    // Id.
                    return ((IBuildContext)c).Services.TextLibraryService().GetTStr(
                        ((SwitchChangeBitModel)b).TextLibId,
                        ((SwitchChangeStateModel)a).Id,
                        false);

                default:
                    throw new InvalidOperationException("未知的使用方式：" + ((SwitchChangeBitModel)b).SwitchChangeTextSourceUsingType);
            }
        }

        /// <summary>
        /// The item gets one language string per input entry, in input order, and an empty input
        /// gives an item with an empty table.
        /// </summary>
        private static TxtLibItm TxtLibItm(
            IEnumerable<SwitchChangeLanguageTextModel> a,
            object b)
        {
            var displayContentItem = new TxtLibItm(){_lang = new TLangStrOffsTab()};
            foreach (var item in a)
            {
                var copy_txt = displayContentItem._lang.References;
                // A null entry becomes an empty string instead of being skipped, so later entries
                // keep their positions.
                var final_txt = item == null
                                    ? new TLangStr {_str = string.Empty}
                                    : TextStructBuilder.ToLangStr(item.LanguageText, ((IBuildContext)b).Services.TextLibraryContext());
                copy_txt.Add(final_txt);
            }

            return displayContentItem;
        }
    }
}
