/*
 * Turns a single-selector state, its setting and an optional shape state into a build-time
 * StateItm. BuildStateItem and CreateStateItem both set the shadow bit from the shape state,
 * resolve the display text and build the shadow; only BuildStateItem also converts the state's
 * CorrespondingValue to a Var for the given data type. Text resolution branches on the setting:
 * language-independent settings go through an effective text model and TextBuildHelper, while
 * other settings have CreateSelectorText assemble per-language fonts, alignment flags and a
 * library string. The many thin helpers cast object arguments to concrete model or service types,
 * so an argument of the wrong type fails at that cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;
using BuildContexts;
using VarConversion;
using DeviceHosting;
using FontRecords;
using ShadowBuildHelpers;
using TextBuild;
using Text = FenviDor.Build.Common.Structs.Text;

namespace ShapeStates
{
    internal static class ShapeStateMapper
    {
        /// <summary>
        /// Bit values ORed into flag fields: the shadow bit goes into StateItm._flag and the
        /// alignment bits into TxtPrm._flag. Center and right each have their own bit, and left
        /// alignment adds neither.
        /// </summary>
        private const uint ShadowEnabledFlag = 4u;
        private const uint AlignCenterFlag = 256u;
        private const uint AlignRightFlag = 512u;

        public static StateItm BuildStateItem(this object state, object setting, object shapeState, DataType dataType, object context)
        {
            var item = new StateItm();
            // The shadow bit needs a non-null shape state, but ReadShadow below still runs when
            // shapeState is null.
            if (shapeState != null && IsShadowEnabled(shapeState))
            {
                item._flag |= ShadowEnabledFlag;
            }
            item._txt = (Text)ResolveTextValue(state, setting, context);
            // The state's CorrespondingValue is converted by ValueConverter2 according to
            // dataType.
            item._stateVal = (Var)ReadVariableValue(dataType, GetCorrespondingValue(state));
            item._shd = (TShadow)ReadShadow(shapeState, context);
            return item;
        }

        /// <summary>
        /// Same steps as BuildStateItem, except _stateVal is never assigned.
        /// </summary>
        public static StateItm CreateStateItem(this object state, object setting, object shapeState, object context)
        {
            var item = new StateItm();
            if (shapeState != null && IsShadowEnabled(shapeState))
            {
                item._flag |= ShadowEnabledFlag;
            }
            item._txt = (Text)ResolveTextValue(state, setting, context);
            item._shd = (TShadow)ReadShadow(shapeState, context);
            return item;
        }

        private static Text ResolveText(this object state, object setting, object context)
        {
            if (IsLanguageIndependent(setting))
            {
                return (Text)ResolveServiceText(state, context, setting);
            }
            return (Text)ResolveSelectorText(state, setting, context);
        }

        /// <summary>
        /// Builds the per-language parts directly: Fonts and TxtPrms each get one entry per
        /// configured language, in the order the language service returns them.
        /// </summary>
        private static Text CreateSelectorText(this object state, object setting, object context)
        {
            var text = new Text();
            // languages is enumerated here and again for the Individual branch, so index i in
            // Fonts, TxtPrms and the library item's references all refer to the same language.
            var languages = (IEnumerable<IReadonlyLanguageConfigItem>)((IReadonlyLanguageConfigService)GetLanguageService(GetServices(context))).Languages;
            foreach (var language in languages)
            {
                var matcher = new LanguageMatcher { languageInfo = language };
                // SingleOrDefault returns null when the state has no text for this language and
                // throws if two entries share the same LanguageSN.
                var languageText = ((IEnumerable<SingleSelectorLanguageTextModel>)((SingleSelectorStateModel)state).LanguageTextInfos).SingleOrDefault(matcher.MatchesLanguage);
                // Without a per-state entry, the language's configured font is used instead of the
                // entry's FontInfo.
                text.Fonts.Add((TFont)(languageText != null
                    ? ConvertFont(GetFontInfo(languageText), context)
                    : ConvertFont(GetFont(language), context)));
                // A TxtPrm is added for every language, even when there is no per-state entry; in
                // that case no alignment bit is added.
                var textParam = new TxtPrm();
                if (languageText != null)
                {
                    switch (GetAlignment(GetFontInfo(languageText)))
                    {
                        case FontAlignment.Left:
                            break;
                        case FontAlignment.Center:
                            textParam._flag |= AlignCenterFlag;
                            break;
                        case FontAlignment.Right:
                            textParam._flag |= AlignRightFlag;
                            break;
                        default:
                            // Any alignment value other than Left, Center or Right throws.
                            throw new ArgumentOutOfRangeException();
                    }
                }
                text.TxtPrms.Add(textParam);
            }

            // Common takes one library string by library id and state id. Individual builds a
            // fresh library item from the state's own texts. Any other source type leaves _str
            // unassigned.
            var sourceType = GetTextSourceType(setting);
            if (sourceType == SingleSelectorTextSourceType.Common)
            {
                text._str = ((TextLibrary2)GetTextLibrary(GetServices(context))).GetTStr(GetTextLibId(setting), GetStateId(state), false);
            }
            else if (sourceType == SingleSelectorTextSourceType.Individual)
            {
                // Example: languages with Ids 1 and 2, and a state that only has text "Off" with
                // LanguageSN 2, give references "" then "Off".
                text._str = ((TextLibrary2)GetTextLibrary(GetServices(context))).GetTStr(CreateLibraryItem(languages.Select(language => ((IEnumerable<SingleSelectorLanguageTextModel>)((SingleSelectorStateModel)state).LanguageTextInfos).SingleOrDefault(new LanguageMatcher { languageInfo = language }.MatchesLanguage))));
            }
            return text;
        }

        private static TxtLibItm CreateLibraryItem(IEnumerable<SingleSelectorLanguageTextModel> languageTexts)
        {
            TxtLibItm libraryItem = new TxtLibItm
            {
                _lang = new TLangStrOffsTab(),
            };
            // Adds one reference per entry, in the order given; a missing entry adds an empty
            // string. Each entry is not matched against the configured languages here.
            foreach (var languageText in languageTexts)
            {
                libraryItem._lang.References.Add(new TLangStr { _str = languageText?.LanguageText ?? string.Empty, });
            }

            return libraryItem;
        }

        private static Text CreateServiceText(this object state, object context, object setting)
        {
            // Builds the effective text for the state, then converts it with
            // TextBuildHelper.BuildText, passing null as the last argument.
            return TextBuildHelper.BuildText(CreateSingleSelectorText(state, setting, (IReadonlyLanguageConfigService)GetLanguageService(GetServices(context)), (IReadonlyTextLibraryService)GetTextLibrary(GetServices(context))), (BuildContext)context, null);
        }

        [NotNull]
        public static IReadonlyText CreateSingleSelectorText(this object state, object setting, [NotNull] IReadonlyLanguageConfigService languageConfigurationService, [NotNull] IReadonlyTextLibraryService textLibraryService)
        {
            // The adapter pairs the setting with the state's Id, read through the
            // ISingleSelectorStateModel interface, and a fixed 1 is passed to
            // EffectiveTextManager.GetReadonlyText.
            return (IReadonlyText)GetReadonlyText(new SingleSelectorWritableTextModelAdapter((ISingleSelectorSettingModel)setting, GetStateModelId(state)), 1, languageConfigurationService, textLibraryService);
        }

        /// <summary>
        /// Each helper below casts its object arguments to one model or service type and reads one
        /// member or makes one call.
        /// </summary>
        internal static bool IsShadowEnabled(object a) => ((GraphStateModel)a).UseShadowEffects;

        internal static object ResolveTextValue(object a, object b, object c) => ResolveText(a, b, c);

        internal static object GetCorrespondingValue(object a) => ((SingleSelectorStateModel)a).CorrespondingValue;

        internal static object ReadVariableValue(DataType a, object b) => ValueConverter2.ConvertToVar(a, b);

        internal static object ReadShadow(object a, object b) => ShadowOffsetBuilder.CreateShadow(a, b);

        internal static bool IsLanguageIndependent(object a) => ((SingleSelectorSettingModel)a).IsLanguageIndependent;

        internal static object ResolveServiceText(object a, object b, object c) => CreateServiceText(a, b, c);

        internal static object ResolveSelectorText(object a, object b, object c) => CreateSelectorText(a, b, c);

        internal static object GetServices(object a) => ((BuildContext)a).Services;

        internal static object GetLanguageService(object a) => ((StudioServiceContainer)a).GetLanguageServiceInstance();

        internal static object GetFont(object a) => ((IReadonlyLanguageConfigItem)a).Font;

        internal static object ConvertFont(object a, object b) => ReadonlyFontMapper.ToBuildFont(a, b);

        internal static object GetFontInfo(object a) => ((SingleSelectorLanguageTextModel)a).FontInfo;

        internal static FontAlignment GetAlignment(object a) => ((FontModel)a).Alignment;

        internal static SingleSelectorTextSourceType GetTextSourceType(object a) => ((ISingleSelectorSettingModel)a).TextSourceUsingType;

        internal static object GetTextLibrary(object a) => ((StudioServiceContainer)a).GetTextLibService();

        internal static Guid GetTextLibId(object a) => ((ISingleSelectorSettingModel)a).TextLibId;

        /// <summary>
        /// GetStateId casts to the concrete SingleSelectorStateModel, while GetStateModelId below
        /// casts to the ISingleSelectorStateModel interface.
        /// </summary>
        internal static int GetStateId(object a) => ((SingleSelectorStateModel)a).Id;

        internal static int GetStateModelId(object a) => ((ISingleSelectorStateModel)a).Id;

        internal static object GetReadonlyText(object a, int b, object c, object f) => EffectiveTextManager.GetReadonlyText((IReadonlyTextModel)a, b, (IReadonlyLanguageConfigService)c, (IReadonlyTextLibraryService)f);

        /// <summary>
        /// Captures one configured language so that MatchesLanguage can serve as a SingleOrDefault
        /// predicate.
        /// </summary>
        private sealed class LanguageMatcher
        {
            public IReadonlyLanguageConfigItem languageInfo;

            /// <summary>
            /// A text entry matches when its LanguageSN equals the language's Id.
            /// </summary>
            internal bool MatchesLanguage(SingleSelectorLanguageTextModel t) => GetLanguageSN(t) == GetLanguageId(this.languageInfo);

            internal static int GetLanguageSN(object a) => ((SingleSelectorLanguageTextModel)a).LanguageSN;

            internal static int GetLanguageId(object a) => ((IReadonlyLanguageConfigItem)a).Id;
        }
    }
}
