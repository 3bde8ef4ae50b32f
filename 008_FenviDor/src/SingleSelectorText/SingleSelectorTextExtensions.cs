/*
 * Builds the StateValue for a single-selector state from its state model, setting model and
 * optional graph state. Each value gets resolved text, graph data, a flag bit when shadow effects
 * are on and, in the typed variant, a converted value. The setting's IsLanguageIndependent picks
 * the text path. Independent texts go through an adapter, EffectiveTextManager and TextBuilder.
 * Dependent texts get one font and position per configured language plus content from the text
 * library. The context must be a BuildContext whose Services is a ServiceHost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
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
using FontRecords;
using Structs = FenviDor.Build.Common.Structs;

namespace SingleSelectorText
{
    internal static class SingleSelectorTextExtensions
    {
	    /// <summary>
	    /// Takes untyped models and casts them inside, so passing the wrong model type throws
	    /// InvalidCastException rather than failing to compile.
	    /// </summary>
	    public static StateValue CreateStateValue(this object stateModel, object settingModel, object graphState, DataType dataType, object context)
        {
            StateValue stateValue = new StateValue();
			if (graphState != null && ((GraphStateModel)graphState).UseShadowEffects)
			{
				// Bit 4 is set only when a graph state exists and uses shadow effects; a null
				// graph state leaves Flags unchanged.
				stateValue.Flags |= 4u;
			}
			stateValue.Text = stateModel.GetResolvedText(settingModel, context);
			// Unlike CreateStateValueUntyped, this also stores CorrespondingValue converted
			// according to dataType.
			stateValue.Value = ArrayUtility.ConvertValue(dataType, ((SingleSelectorStateModel)stateModel).CorrespondingValue);
			stateValue.GraphData = ValueAccessor.GetGraphData(graphState, context);
			return stateValue;
		}

		/// <summary>
		/// Same as CreateStateValue except that Value is never assigned.
		/// </summary>
		public static StateValue CreateStateValueUntyped(this object stateModel, object settingModel, object graphState, object context)
		{
			StateValue stateValue = new StateValue();
			if (graphState != null && ((GraphStateModel)graphState).UseShadowEffects)
			{
				stateValue.Flags |= 4u;
			}
			stateValue.Text = stateModel.GetResolvedText(settingModel, context);
			stateValue.GraphData = ValueAccessor.GetGraphData(graphState, context);
			return stateValue;
		}

		private static Structs.Text GetResolvedText(this object stateModel, object settingModel, object context)
		{
			if (((SingleSelectorSettingModel)settingModel).IsLanguageIndependent)
			{
				return stateModel.BuildLanguageIndependentText(context, settingModel);
			}
			return stateModel.BuildLanguageDependentText(settingModel, context);
		}

		private static Structs.Text BuildLanguageDependentText(this object stateModel, object settingModel, object context)
		{
			Structs.Text text = new Structs.Text();
			ServiceHost services = (ServiceHost)((BuildContext)context).Services;
			IEnumerable<SingleSelectorLanguageTextModel> languageTexts = ((SingleSelectorStateModel)stateModel).LanguageTextInfos;
			foreach (IReadonlyLanguageConfigItem languageInfo in ((IReadonlyLanguageConfigService)services.LanguageConfigService).Languages)
			{
				// SingleOrDefault throws if two language texts share a LanguageSN; when none
				// matches, the language's default font is used instead.
				SingleSelectorLanguageTextModel languageText = languageTexts.SingleOrDefault(model => model.LanguageSN == languageInfo.Id);
				text.Fonts.Add((ComponentItem)(languageText != null
					? FontAttributeBuilder.BuildFontAttributes(languageText.FontInfo, context)
					: FontAttributeBuilder.BuildFontAttributes(languageInfo.Font, context)));
				// With no matching language text the position is added with no alignment bits,
				// which matches Left.
				PositionFlags position = new PositionFlags();
				if (languageText != null)
				{
					switch (languageText.FontInfo.Alignment)
					{
					case FontAlignment.Left:
						// Left contributes no bits, so it is indistinguishable from the default
						// position.
						position.Flags |= 0u;
						break;
					case FontAlignment.Center:
						position.Flags |= 256u;
						break;
					case FontAlignment.Right:
						position.Flags |= 512u;
						break;
					default:
						// Any alignment other than Left, Center or Right aborts the whole text
						// build.
						throw new ArgumentOutOfRangeException();
					}
				}
				// Fonts and positions are added together per language, so index i in both lists
				// refers to the i-th configured language.
				text.GetPositions().Add(position);
			}
			// Source types other than TextLibrary and Custom leave Content unset.
			switch (((ISingleSelectorSettingModel)settingModel).TextSourceUsingType)
			{
			case SingleSelectorTextSourceType.TextLibrary:
				text.Content = ((ITextLibraryService)services.TextLibraryService).GetTStr(((ISingleSelectorSettingModel)settingModel).TextLibId, ((SingleSelectorStateModel)stateModel).Id);
				break;
			case SingleSelectorTextSourceType.Custom:
				// Custom content is built from the state's own language texts rather than from a
				// library entry.
				text.Content = ((ITextLibraryService)services.TextLibraryService).GetTStr(ToLanguageTextCollection(((SingleSelectorStateModel)stateModel).LanguageTextInfos));
				break;
			}
			return text;
		}

		private static LanguageTextCollection ToLanguageTextCollection(IEnumerable<SingleSelectorLanguageTextModel> languageTexts)
		{
			LanguageTextCollection collection = new LanguageTextCollection();
			collection.Items = new TextList();
			// Only each item's LanguageText is copied, in the state's enumeration order; its
			// LanguageSN is not carried over.
			foreach (SingleSelectorLanguageTextModel languageText in languageTexts)
			{
				((ActionItemList<LanguageTextItem>)collection.Items).GetItems().Add(new LanguageTextItem
				{
					Text = languageText.LanguageText
				});
			}
			return collection;
		}

		private static Structs.Text BuildLanguageIndependentText(this object stateModel, object context, object settingModel)
		{
			ServiceHost services = (ServiceHost)((BuildContext)context).Services;
			// The readonly text from CreateReadonlyText is turned into the same Structs.Text shape
			// that the language-dependent path produces.
			return TextBuilder.Build(stateModel.CreateReadonlyText(settingModel, (IReadonlyLanguageConfigService)services.LanguageConfigService, (IReadonlyTextLibraryService)services.TextLibraryService), (BuildContext)context);
		}

		[NotNull]
		public static IReadonlyText CreateReadonlyText(this object stateModel, object settingModel, [NotNull] IReadonlyLanguageConfigService languageConfigurationService, [NotNull] IReadonlyTextLibraryService textLibraryService)
		{
			// The adapter pairs the setting model with the state's Id, so the effective text is
			// looked up per state.
			return EffectiveTextManager.GetReadonlyText(new SingleSelectorWritableTextModelAdapter((ISingleSelectorSettingModel)settingModel, ((ISingleSelectorStateModel)stateModel).Id), 1, languageConfigurationService, textLibraryService);
		}
	}
}
