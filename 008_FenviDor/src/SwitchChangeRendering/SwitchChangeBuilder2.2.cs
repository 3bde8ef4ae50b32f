/*
 * Turns a switch-change bit model into the build records a runtime HMI part uses: a table of state
 * items, an action record, and text layout parameters. BuildStateItems walks the bit model's
 * states in order, pairs each one with the graph state whose Index equals its Id, and builds one
 * StateItm per state. Each item gets its text, its value converted for the given DataType, and its
 * shadow. The text is either one language-independent text, or per-language fonts and layout
 * parameters plus a string taken from the text library, depending on the bit model's settings.
 * Every model and context arrives as Object and is cast where it is read, so passing the wrong
 * type fails with InvalidCastException at that read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BuildContexts;
using VarConversion;
using DeviceHosting;
using Torvoto.Annotations;
using FenviDor.Build.Common;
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
using TagPositionTextConversion;
using TextBuild;

namespace SwitchChangeRendering
{
	/// <summary>
	/// Extension methods on Object cast their receiver to SwitchChangeBitModel,
	/// SwitchChangeStateModel or a text model. Each small internal accessor reads a single property
	/// or forwards to a single helper.
	/// </summary>
	internal static class SwitchChangeBuilder2 {
		/// <summary>
		/// Returns one StateItm per entry of SwitchChangeStateInfos, in the same order, so the
		/// index of an item in References matches the state's position in the model. An empty state
		/// list yields an empty table. dataType only decides how each state's Value is turned into
		/// a Var.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static StateItmOffsTab BuildStateItems(this Object bitModel, Object graphProperty, Object context, DataType dataType = DataType.Basic)
        {
            StateItmOffsTab result = new StateItmOffsTab();
            foreach (SwitchChangeStateModel stateInfo in ((SwitchChangeBitModel) bitModel).SwitchChangeStateInfos)
            {
                // A new filter is made for each state because its predicate compares graph states
                // against this one stateInfo.
                GraphStateFilter filter = new GraphStateFilter();
                filter.stateInfo = stateInfo;
                // A graph state matches when its Index equals the state's Id. For example, a state
                // with Id 2 pairs with the first graph state whose Index is 2. When UseGraph is
                // false, or when no Index matches, graphStateModel is null and the item is built
                // without graph data.
                GraphStateModel graphStateModel = IsGraphUsed(graphProperty)
                                                      ? ((IEnumerable<GraphStateModel>) ((GraphPropertyModel) graphProperty).GraphStateInfos)
                                                        .FirstOrDefault(filter.MatchesGraphState)
                                                      : null;
                // Passes filter.stateInfo rather than the loop variable. Both refer to the same
                // state.
                result.References.Add((StateItm) BuildStateItemObject(filter.stateInfo, bitModel, graphStateModel, context, dataType));
            }
            return result;
        }
		/// <summary>
		/// Builds one WgtAct that holds a group with exactly one Oper. The action type sets the act
		/// flag and the switch type sets the Oper flag. For example, Release with Alternate gives
		/// act._flag 2 and one Oper with _flag 2.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static WgtAct BuildOperations(this Object bitModel)
        {
            // The nested OperGrps and OperOffsTab must exist before the switch below adds to
            // References.
            var act = new WgtAct
            {
                _ops = new OperGrps
                {
                    _ops = new OperOffsTab()
                }
            };
            // Press sets bit 1 and Release sets bit 2. Any other ActionType value throws, and the
            // message ends with the value's name.
            switch (GetActionType(bitModel))
            {
                case ActionType.Press:
                    act._flag |= 1u;
                    break;
                case ActionType.Release:
                    act._flag |= 2u;
                    break;
                default:
                    throw new InvalidOperationException
                        (
                            (string) ConcatStrings("动作类型异常:", GetActionType(bitModel).ToString()));
            }
            // The four switch types map to Oper flags 1 to 4 in the order listed. Any other value
            // throws before an Oper is added.
            switch (GetSwitchType(bitModel))
            {
                case SwitchType.MomentaryContact:
                    act._ops._ops.References.Add(new Oper
                    {
                        _flag = 1u
                    });
                    break;
                case SwitchType.Alternate:
                    act._ops._ops.References.Add(new Oper
                    {
                        _flag = 2u
                    });
                    break;
                case SwitchType.SwitchBackward:
                    act._ops._ops.References.Add(new Oper
                    {
                        _flag = 3u
                    });
                    break;
                case SwitchType.SwitchForward:
                    act._ops._ops.References.Add(new Oper
                    {
                        _flag = 4u
                    });
                    break;
                default:
                    throw new InvalidOperationException
                        (
                            (string) ConcatStrings("开关类型异常:", GetSwitchType(bitModel).ToString()));
            }
            return act;
        }
		/// <summary>
		/// Builds a TxtPrm from the bit model's tag position. Left and Top add no bits, so the flag
		/// stays 0 for them. For example, Right with Middle gives 512 | 4096 = 4608.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static TxtPrm BuildTextParam(this Object bitModel)
        {
            TxtPrm p = new TxtPrm();
            switch (GetTagHorizontalAlignment(GetTagHorizontalPosition(bitModel)))
            {
                case TagHorizontalAlignmentType.Left:
                    break;
                case TagHorizontalAlignmentType.Center:
                    p._flag |= 256u;
                    break;
                case TagHorizontalAlignmentType.Right:
                    p._flag |= 512u;
                    break;
                default:
                    throw new InvalidOperationException
                        (
                            (string) ConcatStrings("标签水平位置异常:", GetTagHorizontalAlignment(GetTagHorizontalPosition(bitModel)).ToString()));
            }
            // The vertical bits (4096, 8192) do not overlap the horizontal ones (256, 512), so the
            // two switches combine by OR without clashing.
            switch (GetTagVerticalAlignment(GetTagVerticalPosition(bitModel)))
            {
                case TagVerticalAlignmentType.Top:
                    break;
                case TagVerticalAlignmentType.Middle:
                    p._flag |= 4096u;
                    break;
                case TagVerticalAlignmentType.Bottom:
                    p._flag |= 8192u;
                    break;
                default:
                    throw new InvalidOperationException
                        (
                            (string) ConcatStrings("标签垂直位置异常:", GetTagVerticalAlignment(GetTagVerticalPosition(bitModel)).ToString()));
            }
            // Margins are doubles rounded by Convert.ToUInt16, which rounds half to even: 2.5
            // becomes 2 and 3.5 becomes 4. A negative margin or one above 65535 throws
            // OverflowException.
            p._horizMargin = ToUShort(GetHorizontalMargin(GetTagHorizontalPosition(bitModel)));
            p._vertMargin = ToUShort(GetVerticalMargin(GetTagVerticalPosition(bitModel)));
            return p;
        }
		/// <summary>
		/// graphState may be null when no graph is used or none matched. In that case bit 4 is left
		/// clear, and GetShadow still receives the null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private static StateItm BuildStateItem(this Object state, Object bitModel, Object graphState, Object context, DataType dataType) {
			StateItm result = new StateItm();
			if (graphState != null && UsesShadowEffects(graphState))
			{
				result._flag |= 4u;
			}
			// The text is built before the value and the shadow. Any failure while building the
			// text stops the whole state item.
			result._txt = (Text) GetText(state, bitModel, context);
			result._stateVal = (Var) ToVar(dataType, GetStateValue(state));
			result._shd = (TShadow) GetShadow(graphState, context);
			return result;
		}
		/// <summary>
		/// IsLanguageIndependent on the bit model chooses the branch. The state's own language
		/// texts are used only in the language-dependent path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private static Text BuildStateText(Object state, Object bitModel, Object context) {
			if (IsLanguageIndependent(bitModel))
			{
				return (Text) CreateLanguageIndependentText(state, bitModel, context);
			}
			return (Text) CreateLanguageDependentTextObject(state, bitModel, context);
		}
		/// <summary>
		/// For each configured language, in the order the language service lists them, one font and
		/// one TxtPrm are appended. That keeps Fonts[i] and TxtPrms[i] aligned with the i-th
		/// language.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private static Text BuildLanguageDependentText(Object state, Object bitModel, Object context) {
			Text result = new Text();
			SwitchChangeLanguageTextModel languageText = null;
			// The enumerator is walked by hand so the finally block can dispose it even when a
			// lookup below throws.
			IEnumerator<IReadonlyLanguageConfigItem> languages = ((IEnumerable<IReadonlyLanguageConfigItem>) ((IReadonlyLanguageConfigService) GetLanguageConfigService(GetServices(context))).Languages).GetEnumerator();
			try
			{
				while (MoveNextItem(languages))
				{
					LanguageItemFilter filter = new LanguageItemFilter();
					filter.item = languages.Current;
					// SingleOrDefault matches on LanguageSN equal to the language's Id. It gives
					// null when the state has no text for that language, and it throws
					// InvalidOperationException if the state holds two texts with the same
					// LanguageSN.
					languageText = ((IEnumerable<SwitchChangeLanguageTextModel>) ((SwitchChangeStateModel) state).LanguageTextInfos).SingleOrDefault(filter.MatchesLanguage);
					// When the state has a text for this language, the text's own FontInfo is
					// used. Otherwise the font configured for the language is used.
					result.Fonts.Add((TFont) ((object) languageText != null
						                          ? ConvertFont(GetFontInfo(languageText), context)
						                          : ConvertFont(GetFont(filter.item), context)));
					// With per-language positions allowed, a missing language text gets the
					// default TxtPrm. Without them, every language gets the same TxtPrm built from
					// the bit model's tag position.
					if (IsAllowSettingDifferentPosition(bitModel))
					{
						result.TxtPrms.Add((TxtPrm) ((object) languageText != null ? ConvertTxtPrm(languageText) : CreateDefaultTxtPrm()));
					}
					else
					{
						result.TxtPrms.Add((TxtPrm) BuildTextParamObject(bitModel));
					}
				}
			}
			finally
			{
				if (languages != null)
				{
					DisposeEnumerator(languages);
				}
			}
			// The string is built once after the loop and does not depend on the language
			// iteration.
			result._str = (TStr) BuildTStr(state, bitModel, context);
			return result;
		}
		/// <summary>
		/// The bit model itself is used as the text model, with the state's Id selecting the
		/// state's text. The result is handed to TextBuildHelper.BuildText with the build context
		/// and a null third argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private static Text BuildLanguageIndependentText(Object state, Object bitModel, Object context) {
			return TextBuildHelper.BuildText((IReadonlyText) GetEffectiveTextObject(bitModel, GetStateId(state), context), (BuildContext) context, null);
		}
		/// <summary>
		/// Wraps the text model in a SwitchChangeWritableTextModelAdapter for the given state. It
		/// resolves the text through EffectiveTextManager with language argument 1 and the language
		/// and text-library services taken from the context.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] [NotNull] public static IReadonlyText GetReadonlyTextWithContext(this Object textModel, Int32 state, Object context)
        {
            return (IReadonlyText) GetReadonlyText
                (new SwitchChangeWritableTextModelAdapter((ISwitchChangeTextModel) textModel, state),
                 1,
                 GetLanguageConfigService(GetServices(context)),
                 GetTextService(GetServices(context)));
        }
		/// <summary>
		/// Does the same as GetReadonlyTextWithContext, but takes the two services directly instead
		/// of drawing them from a BuildContext.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static IReadonlyText GetEffectiveText(this Object textModel, Int32 state,
                                                                                [NotNull]
                                                                                IReadonlyLanguageConfigService languageConfigurationService,
                                                                                [NotNull]
                                                                                IReadonlyTextLibraryService textLibraryService)
        {
            return (IReadonlyText) GetReadonlyText
                (new SwitchChangeWritableTextModelAdapter((ISwitchChangeTextModel) textModel, state),
                 1, languageConfigurationService,
                 textLibraryService);
        }
		/// <summary>
		/// UseNoText gives an empty TStr. The per-state-context mode builds a library item from the
		/// state's language texts. The language-suit mode looks the string up by the bit model's
		/// TextLibId and the state's Id.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private static TStr CreateTStr(Object state, Object bitModel, Object context) {
			switch (GetTextSourceUsingType(bitModel)) {
			case SwitchChangeTextSourceUsingType.UseNoText:
				return new TStr();
			case SwitchChangeTextSourceUsingType.UseContextForEachStateSeparateTextLibrary:
				return ((TextLibrary2) GetTextService(GetServices(context))).GetTStr(CreateTxtLibItm(((SwitchChangeStateModel) state).LanguageTextInfos, context));
			case SwitchChangeTextSourceUsingType.UseLanguageForEachStateSuitTextLibrary:
				return ((TextLibrary2) GetTextService(GetServices(context))).GetTStr(GetTextLibId(bitModel), GetStateId(state), false);
			default:
				// An unrecognised source type throws, and the message ends with the enum value's
				// name.
				throw new InvalidOperationException((string) ConcatStrings("未知的使用方式：", GetTextSourceUsingType(bitModel).ToString()));
			}
		}
		/// <summary>
		/// Adds one TLangStr per entry in the given order, so the resulting table lines up with the
		/// state's LanguageTextInfos. A null entry becomes a TLangStr with an empty string instead
		/// of being skipped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private static TxtLibItm CreateTxtLibItm(IEnumerable<SwitchChangeLanguageTextModel> languageTextInfos, Object context)
        {
            var textLibItm = new TxtLibItm
            {
                _lang = new TLangStrOffsTab()
            };
            foreach (SwitchChangeLanguageTextModel languageTextInfo in languageTextInfos)
            {
                textLibItm._lang.References.Add((object) languageTextInfo != null
                                                    ? TextBuildHelper.ToLangString(languageTextInfo.LanguageText,
                                                                                   ((BuildContext) context).Services.GetTextLibraryData())
                                                    : new TLangStr
                                                    {
                                                        _str = string.Empty
                                                    });
            }
            return textLibItm;
        }
		/// <summary>
		/// This is read only in BuildStateItems, to decide whether graph states are searched at
		/// all.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsGraphUsed(Object graphProperty) {
			return ((GraphPropertyModel) graphProperty).UseGraph;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object BuildStateItemObject(Object state, Object bitModel, Object graphState, Object context, DataType dataType) {
			return BuildStateItem(state, bitModel, graphState, context, dataType);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static ActionType GetActionType(Object bitModel) {
			return ((SwitchChangeBitModel) bitModel).ActionType;
		}
		/// <summary>
		/// Both arguments are cast to String before concatenation. It is used only to build
		/// exception messages.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object ConcatStrings(Object first, Object second) {
			return string.Concat((String) first, (String) second);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static SwitchType GetSwitchType(Object bitModel) {
			return ((SwitchChangeBitModel) bitModel).SwitchType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetTagHorizontalPosition(Object bitModel) {
			return ((SwitchChangeBitModel) bitModel).TagHorizontalPosition;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static TagHorizontalAlignmentType GetTagHorizontalAlignment(Object position) {
			return ((TagHorizontalPositionModel) position).TagHorizontalAlignmentType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetTagVerticalPosition(Object bitModel) {
			return ((SwitchChangeBitModel) bitModel).TagVerticalPosition;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static TagVerticalAlignmentType GetTagVerticalAlignment(Object position) {
			return ((TagVerticalPositionModel) position).TagVerticalAlignmentType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static double GetHorizontalMargin(Object position) {
			return ((TagHorizontalPositionModel) position).Margin;
		}
		/// <summary>
		/// Convert.ToUInt16 throws rather than clamping when the value is out of range.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static ushort ToUShort(double value) {
			return Convert.ToUInt16(value);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static double GetVerticalMargin(Object position) {
			return ((TagVerticalPositionModel) position).Margin;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool UsesShadowEffects(Object graphState) {
			return ((GraphStateModel) graphState).UseShadowEffects;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetText(Object state, Object bitModel, Object context) {
			return BuildStateText(state, bitModel, context);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetStateValue(Object state) {
			return ((SwitchChangeStateModel) state).Value;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object ToVar(DataType dataType, Object value) {
			return ValueConverter2.ConvertToVar(dataType, value);
		}
		/// <summary>
		/// ShadowOffsetBuilder gets the graph state as is, including null when no graph state
		/// matched.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetShadow(Object graphState, Object context) {
			return ShadowOffsetBuilder.CreateShadow(graphState, context);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsLanguageIndependent(Object bitModel) {
			return ((SwitchChangeBitModel) bitModel).IsLanguageIndependent;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Object CreateLanguageIndependentText(Object state, Object bitModel, Object context) {
			return BuildLanguageIndependentText(state, bitModel, context);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Object CreateLanguageDependentTextObject(Object state, Object bitModel, Object context) {
			return BuildLanguageDependentText(state, bitModel, context);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetServices(Object context) {
			return ((BuildContext) context).Services;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetLanguageConfigService(Object services) {
			// The language service is read from the StudioServiceContainer held by the build
			// context. BuildLanguageDependentText iterates its Languages.
			return ((StudioServiceContainer) services).GetLanguageServiceInstance();
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFont(Object languageItem) {
			return ((IReadonlyLanguageConfigItem) languageItem).Font;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object ConvertFont(Object font, Object context) {
			return ReadonlyFontMapper.ToBuildFont(font, context);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFontInfo(Object languageText) {
			return ((SwitchChangeLanguageTextModel) languageText).FontInfo;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsAllowSettingDifferentPosition(Object bitModel) {
			return ((SwitchChangeBitModel) bitModel).IsAllowSettingDifferentPosition;
		}
		/// <summary>
		/// Used when per-language positions are allowed but the state has no text for a language.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object CreateDefaultTxtPrm() {
			return SwitchTagTextExtensions.CreateDefaultTxtPrm();
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object ConvertTxtPrm(Object languageText) {
			return SwitchTagTextExtensions.ToTxtPrm(languageText);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object BuildTextParamObject(Object bitModel) {
			return BuildTextParam(bitModel);
		}
		/// <summary>
		/// The enumerator is cast to the non-generic IEnumerator. The generic one passed from
		/// BuildLanguageDependentText also implements it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool MoveNextItem(Object enumerator) {
			return ((IEnumerator) enumerator).MoveNext();
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static void DisposeEnumerator(Object enumerator) {
			((IDisposable) enumerator).Dispose();
		}
		/// <summary>
		/// This is the last step of BuildLanguageDependentText and runs after all fonts and TxtPrms
		/// are added.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object BuildTStr(Object state, Object bitModel, Object context) {
			return CreateTStr(state, bitModel, context);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static int GetStateId(Object state) {
			return ((SwitchChangeStateModel) state).Id;
		}
		/// <summary>
		/// textModel here is the bit model passed from BuildLanguageIndependentText.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetEffectiveTextObject(Object textModel, Int32 state, Object context) {
			return GetReadonlyTextWithContext(textModel, state, context);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetTextService(Object services) {
			return ((StudioServiceContainer) services).GetTextLibService();
		}
		/// <summary>
		/// The language and service objects are cast back to their interfaces just before
		/// EffectiveTextManager is called.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetReadonlyText(Object textModel, int language, Object languageConfigService, object textLibraryService) {
			return EffectiveTextManager.GetReadonlyText((IReadonlyTextModel) textModel, language, (IReadonlyLanguageConfigService) languageConfigService, (IReadonlyTextLibraryService) textLibraryService);
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static SwitchChangeTextSourceUsingType GetTextSourceUsingType(Object bitModel) {
			return ((SwitchChangeBitModel) bitModel).SwitchChangeTextSourceUsingType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static Guid GetTextLibId(Object bitModel) {
			return ((SwitchChangeBitModel) bitModel).TextLibId;
		}
		/// <summary>
		/// Holds one state so that MatchesGraphState can serve as the FirstOrDefault predicate in
		/// BuildStateItems.
		/// </summary>
		private sealed class GraphStateFilter {
			public SwitchChangeStateModel stateInfo;
			/// <summary>
			/// Compares the graph state's Index with the captured state's Id. Two graph states with
			/// the same Index resolve to whichever comes first.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)] internal bool MatchesGraphState(GraphStateModel t) {
				return GetGraphStateIndex(t) == GetStateInfoId(stateInfo);
			}
			[MethodImpl(MethodImplOptions.NoInlining)] internal static int GetGraphStateIndex(Object graphState) {
				return ((GraphStateModel) graphState).Index;
			}
			[MethodImpl(MethodImplOptions.NoInlining)] internal static int GetStateInfoId(Object state) {
				return ((SwitchChangeStateModel) state).Id;
			}
		}
		/// <summary>
		/// Holds one configured language so that MatchesLanguage can serve as the SingleOrDefault
		/// predicate over a state's language texts.
		/// </summary>
		private sealed class LanguageItemFilter {
			public IReadonlyLanguageConfigItem item;
			/// <summary>
			/// Compares the text's LanguageSN with the configured language's Id.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)] internal bool MatchesLanguage(SwitchChangeLanguageTextModel t) {
				return GetLanguageSn(t) == GetConfigItemId(item);
			}
			[MethodImpl(MethodImplOptions.NoInlining)] internal static int GetLanguageSn(Object languageText) {
				return ((SwitchChangeLanguageTextModel) languageText).LanguageSN;
			}
			[MethodImpl(MethodImplOptions.NoInlining)] internal static int GetConfigItemId(Object languageItem) {
				return ((IReadonlyLanguageConfigItem) languageItem).Id;
			}
		}
	}
}
