/*
 * Builds the per-state records for a single-selector part. Each record gets a shadow flag, a
 * resolved text and a shadow structure, and one variant also gets a typed value. Text resolution
 * branches on the setting model's language-independent switch. Independent text goes through an
 * effective-text lookup and a generic text builder. Dependent text gets one font and one parameter
 * entry per configured language, then takes its string from the text library or from the state's
 * own per-language entries. Models arrive as object and are cast where used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;
using Torvoto.Encoding.Conversion;
using BuildContexts;
using BuildServices;
using FontRecords;
using ShadowBuildHelpers;
using TextBuilding;
using Text = FenviDor.Build.Common.Structs.Text;

namespace SingleSelectorTextBuilder
{
	internal static class SingleSelectorStateBuilder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static StateItm BuildStateItem(this object stateModel, object settingModel, object shadowEffectModel,
			DataType dataType, object buildContext)
		{
			StateItm result = new StateItm();
			// Bit 4 is set only when a shadow model exists and enables shadow effects, while
			// BuildShadow below is handed the model either way.
			if (shadowEffectModel != null && ((GraphStateModel) shadowEffectModel).UseShadowEffects)
			{
				result._flag |= 4U;
			}

			result._txt = stateModel.ResolveText(settingModel, buildContext);
			// The state's corresponding value is converted into a variable of the caller's data
			// type, so the same state model can serve different value types.
			result._stateVal = VarFactory.ObjectToVar(dataType,
				((SingleSelectorStateModel) stateModel).CorrespondingValue);
			result._shd = ShadowBuildHelpers2.BuildShadow((GraphStateModel) shadowEffectModel, (IBuildContext) buildContext);
			return result;
		}

		/// <summary>
		/// Matches BuildStateItem except that _stateVal is never assigned, so it keeps its default.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static StateItm BuildShadowedStateItem(this object stateModel, object settingModel,
			object shadowEffectModel, object buildContext)
		{
			StateItm result = new StateItm();
			if (shadowEffectModel != null && ((GraphStateModel) shadowEffectModel).UseShadowEffects)
			{
				result._flag |= 4U;
			}

			result._txt = stateModel.ResolveText(settingModel, buildContext);
			result._shd = ShadowBuildHelpers2.BuildShadow((GraphStateModel) shadowEffectModel, (IBuildContext) buildContext);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Text ResolveText(this object stateModel, object settingModel, object buildContext)
		{
			// The setting model alone decides the path; the state model only supplies text entries
			// or its Id.
			if (((SingleSelectorSettingModel) settingModel).IsLanguageIndependent)
			{
				return stateModel.BuildLanguageIndependentText(buildContext, settingModel);
			}

			return stateModel.BuildLanguageDependentText(settingModel, buildContext);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Text BuildLanguageDependentText(this object stateModel, object settingModel, object buildContext)
		{
			Text result = new Text();
			using (IEnumerator<IReadonlyLanguageConfigItem> enumerator =
				GetServices(buildContext).LanguageService().Languages
				.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IReadonlyLanguageConfigItem languageInfo = enumerator.Current;
					// SingleOrDefault throws if two entries share one language id; with no entry,
					// the language's default font is used and the parameter flag stays 0.
					SingleSelectorLanguageTextModel singleSelectorLanguageTextModel =
						((SingleSelectorStateModel) stateModel).LanguageTextInfos
						.SingleOrDefault(t => t.LanguageSN == languageInfo.Id);
					result.Fonts.Add(singleSelectorLanguageTextModel != null
						? FontMapper.BuildTFont(singleSelectorLanguageTextModel.FontInfo, buildContext)
						: FontMapper.BuildTFont(languageInfo.Font, buildContext));
					TxtPrm item = new TxtPrm();
					if (singleSelectorLanguageTextModel != null)
					{
						// Alignment becomes flag bits: Left adds nothing, Center adds 256, Right
						// adds 512, so a centered entry yields _flag 256; any other alignment
						// throws.
						switch (singleSelectorLanguageTextModel.FontInfo.Alignment)
						{
							case FontAlignment.Left:
								item._flag |= 0U;
								break;
							case FontAlignment.Center:
								item._flag |= 256U;
								break;
							case FontAlignment.Right:
								item._flag |= 512U;
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}
					}

					// Fonts and TxtPrms grow in step, one pair per configured language, so index i
					// in both lists refers to the same language.
					result.TxtPrms.Add(item);
				}
			}

			// If the source type is neither TextLib nor Tag, _str is left unset while
			// fonts and parameters are still filled.
			SingleSelectorTextSourceType sourceType = ((ISingleSelectorSettingModel) settingModel).TextSourceUsingType;
			if (sourceType == SingleSelectorTextSourceType.TextLib)
			{
				// Library texts are looked up by the setting's library id and the state's Id.
				result._str = GetServices(buildContext).TextLibraryService()
					.GetTStr(((ISingleSelectorSettingModel) settingModel).TextLibId,
						((SingleSelectorStateModel) stateModel).Id, false);
			}
			else if (sourceType == SingleSelectorTextSourceType.Tag)
			{
				// Custom entries are packed in the configured language order used for fonts above.
				result._str = GetServices(buildContext).TextLibraryService()
					.GetTStr(ResolveTextBuildUsage(GetServices(buildContext).LanguageService().Languages
						.Select(languageInfo => ((SingleSelectorStateModel) stateModel).LanguageTextInfos
							.SingleOrDefault(t => t.LanguageSN == languageInfo.Id))));
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static TxtLibItm ResolveTextBuildUsage(IEnumerable<SingleSelectorLanguageTextModel> textInfos)
		{
			// The string table is created empty; a language with no custom entry gets an empty string.
			TxtLibItm txtLibItm = new TxtLibItm {_lang = new TLangStrOffsTab()};
			// Each input element yields exactly one string in input order, so three languages with
			// the second missing produce "a", "", "c" and positions stay aligned with the font
			// list.
			foreach (SingleSelectorLanguageTextModel current in textInfos)
			{
				txtLibItm._lang.References.Add(new TLangStr
				{
					_str = current?.LanguageText ?? string.Empty
				});
			}

			return txtLibItm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Text BuildLanguageIndependentText(this object stateModel, object buildContext, object settingModel)
		{
			// The read-only text is resolved first and then converted by the shared text builder,
			// with null passed as its third argument.
			return TextStructBuilder.BuildText(
				stateModel.CreateReadonlyText(settingModel,
					GetServices(buildContext).LanguageService(),
					GetServices(buildContext).TextLibraryService()),
				(IBuildContext) buildContext, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		public static IReadonlyText CreateReadonlyText(this object singleSelectorStateModel,
			object settingModel,
			[NotNull] IReadonlyLanguageConfigService languageConfigurationService,
			[NotNull] IReadonlyTextLibraryService textLibraryService)
		{
			// The adapter pairs the setting model with this state's Id, so the lookup resolves the
			// text of one specific state.
			return EffectiveTextManager.GetReadonlyText(
				new SingleSelectorWritableTextModelAdapter((ISingleSelectorSettingModel) settingModel,
					((ISingleSelectorStateModel) singleSelectorStateModel).Id),
				1, languageConfigurationService, textLibraryService);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static HmiServiceContainer GetServices(object buildContext)
		{
			// Every service lookup here goes through this cast, so a context that is not an
			// IBuildContext throws InvalidCastException.
			return ((IBuildContext) buildContext).Services;
		}
	}
}
