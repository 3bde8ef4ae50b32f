/*
 * Gathers, for a recipe display, every text the display may draw, each paired with the font it is
 * drawn in, once per configured language. BuildGraphics loads the stored recipe values and the
 * formula definition, and copies the formula's formats onto the model's used item settings in
 * place. Then, for each used item, it adds title texts, two character-set texts and one text per
 * stored value. Each language uses a matching localized font when one exists, and otherwise its
 * own font.
 */
namespace RecipeDisplayBuilders
{
	using System.Collections.Generic;
	using System.Linq;
	using FontItems;
	using ComponentRendering;
	using BuildContexts;
	using GraphicExtensions;
	using System;
	using FenviDor.Build.Adapter;
	using FenviDor.Components.Common;
	using FenviDor.Components.Common.NumericLimit;
	using FenviDor.Components.Parts.RecipePart;
	using FenviDor.DAL;
	using FenviDor.DBModel;
	using FenviDor.Hmi;
	using FenviDor.Hmi.Address;
	using FenviDor.Hmi.Configurations.Language;
	using FenviDor.Hmi.FormulaLibrary;
	using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
	using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
	using FenviDor.Hmi.Models.Components.Parts.RecipePart;
	using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
	using FenviDor.Hmi.Models.Font;
	using FenviDor.HMI.Formula;
	using FenviDor.Hmi.Services;
	using FenviDor.Hmi.TextLibrary;
	using FenviDor.Models.HMI;

	internal class RecipeItemBuilder : GraphicBuildStrategy
	{
		/// <summary>
		/// Returns an empty list when a recipe id is set but no formula is found for it, so the
		/// loaded values are dropped. When the id is null, building goes on with no formula
		/// formats.
		/// </summary>
		public override IEnumerable<FontText> BuildGraphics(FenviDor.Hmi.Components.IGraphicModel componentModel, IBuildContext context)
		{
			RecipeDisplayModel currentModel = GraphicModelExtensions.CastTo<RecipeDisplayModel>(componentModel);
			List<FontText> listInfo = new List<FontText>();
			List<RecipeDataModel> listRecipeData = new List<RecipeDataModel>();
			// Guid.Empty skips the data load, yet it still reaches GetFormula below, because that
			// lookup tests only for null.
			if (currentModel.RecipeSetting.RecipeId != null && currentModel.RecipeSetting.RecipeId != Guid.Empty)
			{
				listRecipeData = RecipeFunctionDAL.GetListRecipeDataById(currentModel.RecipeSetting.RecipeId.ToString());
			}

			IFormulaInfo formulaInfo = currentModel.RecipeSetting.RecipeId == null ? null : HmiServices.ProjectService.CurrentProject.Services.FormulaService.GetFormula(
				Guid.Parse(currentModel.RecipeSetting.RecipeId.Value.ToString()));
			if (formulaInfo == null && currentModel.RecipeSetting.RecipeId != null)
			{
				return listInfo;
			}

			List<RecipeItemSettingDto> formulaDataList = new List<RecipeItemSettingDto>();
			var dataPropertyInfo = formulaInfo?.DataProperty as FormulaDataPropertyInfo;
			if (dataPropertyInfo != null)
			{
				foreach (var data in dataPropertyInfo.FormulaDataInfos)
				{
					var maxLimit = new VariableDto
					{
						Constant = data.MaxLimit.Constant,
					};
					var minLimit = new VariableDto
					{
						Constant = data.MinLimit.Constant,
					};
					// Both bounds are constant-type variables built from the formula entry's
					// MinLimit and MaxLimit constants. Overflow colours are fixed as Blue below
					// the range and Red above it.
					var numericLimit = new NumericLimitDto
					{
						MinLimit = new VariableDto
						{
							VariableType = VariableTypeDto.Constant,
							Constant = minLimit,
							Variable = new AddressDto
							{
								AddressType = AddressTypeDto.Word,
							},
						},
						MaxLimit = new VariableDto
						{
							VariableType = VariableTypeDto.Constant,
							Constant = maxLimit,
							Variable = new AddressDto
							{
								AddressType = AddressTypeDto.Word,
							},
						},
						OverflowMinColor = "Blue",
						OverflowMaxColor = "Red"
					};
					// A data group adds one entry per member, keyed by the member's Id, and every
					// member shares the parent's limit object. For example, a group of 3 members
					// adds 3 entries that hold one NumericLimitDto.
					if (data.IsDataGroup)
					{
						for (int i = 0; i < data.GroupFormulaData.Count; i++)
						{
							formulaDataList.Add(new RecipeItemSettingDto
							{
								Id = data.GroupFormulaData[i].Id,
								DataType = data.GroupFormulaData[i].DataType.ToDto(),
								IntergerPlace = data.GroupFormulaData[i].IntergerPlace,
								DecimalPlace = data.GroupFormulaData[i].DecimalPlace,
								IsLeadZero = data.GroupFormulaData[i].IsLeadZero,
								NumericLimit = numericLimit,
							});
						}
					}
					else
					{
						formulaDataList.Add(new RecipeItemSettingDto
						{
							Id = data.Id,
							DataType = data.DataType.ToDto(),
							IntergerPlace = data.IntergerPlace,
							DecimalPlace = data.DecimalPlace,
							IsLeadZero = data.IsLeadZero,
							NumericLimit = numericLimit,
						});
					}
				}
			}

			// Only settings with IsUse produce output. They are changed in place, so the model
			// keeps the formula formats after the build.
			foreach (var recipeItemSetting in currentModel.RecipeSetting.RecipeItemSettingList.Where(t => t.IsUse))
			{
				// The first formula entry with the same Id wins. A setting with no match keeps its
				// own format and limit.
				var tmpRecipeItemSetting = formulaDataList.FirstOrDefault(x => x.Id == recipeItemSetting.Id);
				if (tmpRecipeItemSetting != null)
				{
					recipeItemSetting.DataType = tmpRecipeItemSetting.DataType.FromDto();
					// String and ASCII items clear their digit settings and keep their existing
					// NumericLimit.
					if (recipeItemSetting.DataType == DataType.String || recipeItemSetting.DataType == DataType.ASCII)
					{
						recipeItemSetting.IntergerPlace = 0;
						recipeItemSetting.DecimalPlace = 0;
						recipeItemSetting.IsLeadZero = false;
					}
					else
					{
						recipeItemSetting.IntergerPlace = tmpRecipeItemSetting.IntergerPlace;
						recipeItemSetting.DecimalPlace = tmpRecipeItemSetting.DecimalPlace;
						recipeItemSetting.IsLeadZero = tmpRecipeItemSetting.IsLeadZero;
						recipeItemSetting.NumericLimit = new FenviDor.Hmi.Models.Components.Common.NumericLimit.NumericLimitData(tmpRecipeItemSetting.NumericLimit);
					}
				}

				// Adds nothing when titles are hidden.
				listInfo.AddRange(GenerateRecipeItemSettingGraphicInfo(currentModel, context, recipeItemSetting));
				// Both character-set texts are added again for each used item.
				listInfo.AddRange(GenerateDataNameGraphicInfo(currentModel, context));
				// Each stored value is emitted for each used item and each language. For example,
				// 2 used items, 3 values and 2 languages give 12 value texts.
				foreach (RecipeDataModel item in listRecipeData)
				{
					listInfo.AddRange(GenerateDataValueGraphicInfo(currentModel, item.Value, context));
				}
			}

			return listInfo;
		}

		/// <summary>
		/// Turns the lazy title sequence into a list, using the title fonts. The third argument
		/// must be a RecipeItemSettingData, or the later cast throws.
		/// </summary>
		private static IEnumerable<FontText> GenerateRecipeItemSettingGraphicInfo(object a, object b, object c)
		{
			var currentModel = (RecipeDisplayModel)a;
			List<FontText> graphicInfoCollection = new List<FontText>();

			if (!currentModel.RecipeSetting.RecipeCommonSetting.IsShowTitle)
			{
				return graphicInfoCollection;
			}

			graphicInfoCollection.AddRange(GenerateListTitleDataGraphicInfo(a, b, c,
				currentModel.RecipeSetting.RecipeCommonSetting.TitleFonts));

			return graphicInfoCollection;
		}

		/// <summary>
		/// Yields at most one title per language. The fourth argument supplies the per-language
		/// fonts to try first.
		/// </summary>
		private static IEnumerable<FontText> GenerateListTitleDataGraphicInfo(object a, object b, object c, IEnumerable<LocalizedFontData> f)
		{
			var currentModel = (RecipeDisplayModel)a;
			var context = (IBuildContext)b;
			var recipeItemSetting = (RecipeItemSettingData)c;
			var fontCollection = f;
			var languageService = (IReadonlyLanguageConfigService)context.Services.LanguageService();
			foreach (IReadonlyLanguageConfigItem languageInfo in languageService.Languages)
			{
				int languageId = languageInfo.Id;
				string titleText;
				// With labels, the text is the first entry for this language id, or null if there
				// is none. Without labels, it is looked up in the text library by
				// TitleDescriptionId.
				if (currentModel.RecipeSetting.RecipeCommonSetting.UseLabel)
				{
					titleText = recipeItemSetting.LocalizedLanguageList.Any(t => t.LanguageId == languageId)
						? recipeItemSetting.LocalizedLanguageList.First(t => t.LanguageId == languageId).Text
						: null;
				}
				else
				{
					var textLibrary = (IReadonlyTextLibraryService)context.Services.TextLibraryService();
					titleText = textLibrary.TryGetText(recipeItemSetting.TitleDescriptionId, 0, languageId);
				}

				// A language with no title text yields nothing, so the output can be shorter than
				// the language list.
				if (string.IsNullOrEmpty(titleText))
				{
					continue;
				}

				FontText graphicInfo;
				// For example, if fonts exist only for language 1, language 1 gets its adapted
				// title font and language 2 falls back to its own Font.
				var dataInfo = fontCollection.FirstOrDefault(t => t.LanguageId == languageId);
				if (dataInfo == null)
				{
					graphicInfo = new FontText(languageInfo.Font, titleText);
				}
				else
				{
					graphicInfo = new FontText(new TagTextFontInfoBuildAdapter(dataInfo.Font), titleText);
				}

				yield return graphicInfo;
			}
		}

		/// <summary>
		/// Despite its name, emits two fixed character-set strings, each once per language, through
		/// the same font choice as the values.
		/// </summary>
		private IEnumerable<FontText> GenerateDataNameGraphicInfo(
			RecipeDisplayModel a,
			IBuildContext b)
		{
			List<FontText> graphicInfoCollection = new List<FontText>();
			graphicInfoCollection.AddRange(GenerateDataValueGraphicInfo(a, "0123456789ABCDEFabcdef+.-:/*%", b));
			graphicInfoCollection.AddRange(GenerateDataValueGraphicInfo(a, GetAsciiCharset(), b));
			return graphicInfoCollection;
		}

		/// <summary>
		/// Lazily yields one FontText per language for the given text. The second argument must be
		/// a string.
		/// </summary>
		private static IEnumerable<FontText> GenerateDataValueGraphicInfo(object a, object b, object c)
		{
			var currentModel = (RecipeDisplayModel)a;
			var text = (string)b;
			var context = (IBuildContext)c;
			var languageService = (IReadonlyLanguageConfigService)context.Services.LanguageService();
			foreach (IReadonlyLanguageConfigItem languageInfo in languageService.Languages)
			{
				FontText dataInfoGraphic;
				LocalizedFontData dataInfo;
				// Title fonts are used only when both flags are set. With titles hidden, ListFonts
				// apply even if IsListFontSameAsTitle is true.
				if (currentModel.RecipeSetting.RecipeCommonSetting.IsListFontSameAsTitle && currentModel.RecipeSetting.RecipeCommonSetting.IsShowTitle)
				{
					dataInfo = currentModel.RecipeSetting.RecipeCommonSetting.TitleFonts.FirstOrDefault(t => t.LanguageId == languageInfo.Id);
				}
				else
				{
					dataInfo = currentModel.RecipeSetting.RecipeCommonSetting.ListFonts.FirstOrDefault(t => t.LanguageId == languageInfo.Id);
				}

				if (dataInfo == null)
				{
					dataInfoGraphic = new FontText(languageInfo.Font, text);
				}
				else
				{
					dataInfoGraphic = new FontText(new TagTextFontInfoBuildAdapter(dataInfo.Font), text);
				}

				yield return dataInfoGraphic;
			}
		}
	}
}
