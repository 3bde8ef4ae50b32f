/*
 * Turns a recipe display model into a RecipeDisplayPart for the device. BuildRecipeDisplayModel is
 * the entry point: it looks up the formula, builds the common options through
 * BuildRecipeCommonSettings, builds the item list and keyboards, and copies control and font
 * settings. The common options gather display flags, per-language fonts, per-item column options,
 * query, export and print settings. Formulas are found by matching the recipe's RecipeId, and
 * items are matched to formula data by Id. Each item's 1-based formula position and its position
 * among same-Id items are packed into flag and index fields.
 */
namespace RecipeDisplayBuilder
{
	using ControlBuilding;
	using ExportBuilding;
	using Torvoto;
	using Torvoto.Annotations;
	using Torvoto.Presentation;
	using FenviDor.Build.Adapter;
	using FenviDor.Components.Common;
	using FenviDor.Hmi;
	using FenviDor.Hmi.Common;
	using FenviDor.Hmi.Components.Parts.NumericCharPart;
	using FenviDor.Hmi.Configurations.Language;
	using FenviDor.Hmi.Device;
	using FenviDor.Hmi.Font;
	using FenviDor.Hmi.Models;
	using FenviDor.Hmi.Models.Address;
	using FenviDor.Hmi.Models.Components.Common.GuiQuery;
	using FenviDor.Hmi.Models.Components.Common.Keyboard;
	using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
	using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
	using FenviDor.Hmi.Models.Components.Parts;
	using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
	using FenviDor.Hmi.Models.Components.Parts.RecipePart;
	using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
	using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
	using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
	using FenviDor.Hmi.Models.Font;
	using FenviDor.Hmi.Models.Formula;
	using ImportBuilding;
	using KeyboardSettingsMapping;
	using LimitBuilding;
	using QueryBuilding;
	using RecipeDisplayParts;
	using RecipeItemParts;
	using ServiceAccess;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using TextBuilding;
	using TextDisplayParts;
	using TextLookup;
	/// <summary>
	/// Parameters typed object are cast straight to concrete model types, so passing any other type
	/// throws InvalidCastException. Some steps also write back into the model passed in.
	/// </summary>
	internal static class RecipeViewFactory
	{
		/// <summary>
		/// Rejects a null model or context, then fills the part in a fixed order. Common settings
		/// come first because they may enlarge the query search address held in the model.
		/// </summary>
		[NotNull]
		public static RecipeDisplayPart BuildRecipeDisplayModel([NotNull] this RecipeDisplayModel obj, [NotNull] BuildContext buildContext, Vector offset)
		{
			if ((object)obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			ServiceLocator services = (ServiceLocator)buildContext.Services;
			RecipeDisplayPart part = new RecipeDisplayPart();
			ILocalDevice localDevice = (ILocalDevice)((IReadonlyDeviceService)services.TagStore).GetLocalDevice();
			RecipeSettingData recipeSetting = (RecipeSettingData)obj.RecipeSetting;
			Guid? recipeId = recipeSetting.RecipeId;
			// With no RecipeId, FormulaId keeps whatever default RecipeDisplayPart gives it.
			if (recipeId.HasValue)
			{
				part.FormulaId = ((IFormulaRegistry)services.RecipeStore).GetFormulaId(recipeId.Value);
			}
			part.CommonSettings = BuildRecipeCommonSettings(obj, buildContext, offset);
			RecipeCommonSettingData commonSetting = (RecipeCommonSettingData)recipeSetting.RecipeCommonSetting;
			// The one SelectedColor string feeds both the fore and back colours, converted for the
			// local device's colour depth and reverse-colour setting.
			part.SelectedColor = new ColorSettings
			{
				ColorCount = 1u,
				ForeColor = ColorHelper.ToColor((string)commonSetting.SelectedColor, localDevice.ColorBits, localDevice.ReverseColor),
				BackColor = ColorHelper.ToColor((string)commonSetting.SelectedColor, localDevice.ColorBits, localDevice.ReverseColor)
			};
			part.RecipeItems = BuildRecipeItemList(recipeSetting, buildContext);
			KeyboardConfigData keyBoardConfig = (KeyboardConfigData)((RecipeNormalData)obj.RecipeNormalSetting).KeyBoardConfig;
			// Embedded keyboards are built only when the pop-up keyboard is off. Slot 0 gets the
			// number keyboard and slot 1 the character keyboard; otherwise KeyBoards stays as the
			// part created it.
			if (keyBoardConfig.UsePopKeyBoard == SettingPopKey.UseNo)
			{
				KeyBoardSettingData keyBoardSetting = (KeyBoardSettingData)keyBoardConfig.KeyBoardSetting;
				part.KeyBoards[0] = KeyboardSettingsMapper.CreateKeyBoard(keyBoardConfig, buildContext, keyBoardSetting.NumberKeyBoardId);
				part.KeyBoards[1] = KeyboardSettingsMapper.CreateKeyBoard(keyBoardConfig, buildContext, keyBoardSetting.CharKeyBoardId);
			}
			part.GuiImport = GuiImportBuilder.CreateGuiImport(((RecipeQueryData)obj.RecipeQuery).GuiImport, buildContext);
			part.BaseSetting = ControlSettingsBuilder.BuildBaseSetting(obj.ControlSettings, buildContext);
			part.ControlSettings[0] = ControlSettingsBuilder.BuildPrimarySetting(obj.ControlSettings, buildContext);
			part.ControlSettings[1] = ControlSettingsBuilder.BuildSecondarySetting(obj.ControlSettings, buildContext);
			part.FontLayout = ControlSettingsBuilder.BuildFontLayout(obj.ControlSettings, services.ScreenStore, services.TagStore, services.AddressLabelService, services.ReportStore);
			return part;
		}
		/// <summary>
		/// Builds the shared options object step by step. The query item count is computed before
		/// QueryBuilder.Build because it may resize the SearchAddress on the GuiQuery passed there.
		/// ApplyQueryMode runs last, on the filled options.
		/// </summary>
		public static AlertEventOptions BuildRecipeCommonSettings(this object recipeDisplayModel, object context, Vector offset)
		{
			RecipeDisplayModel recipeDisplay = (RecipeDisplayModel)recipeDisplayModel;
			BuildContext buildContext = (BuildContext)context;
			ServiceLocator services = (ServiceLocator)buildContext.Services;
			RecipeSettingData recipeSetting = (RecipeSettingData)recipeDisplay.RecipeSetting;
			RecipeCommonSettingData commonSetting = (RecipeCommonSettingData)recipeSetting.RecipeCommonSetting;
			TableDrawingModel tableDrawing = (TableDrawingModel)recipeDisplay.TableDrawing;
			RecipeQueryData recipeQuery = (RecipeQueryData)recipeDisplay.RecipeQuery;
			DisplaySettingsWithConditionModel displaySettings = (DisplaySettingsWithConditionModel)recipeDisplay.DisplaySettings;
			AlertEventOptions options = new AlertEventOptions();
			ApplyDisplayFlags(recipeDisplay, options);
			options.Position = DisplayLayoutBuilder.OffsetPosition(displaySettings.Position, offset);
			// Convert.ToUInt32 throws OverflowException if RowSpacing is negative.
			options.RowSpacing = Convert.ToUInt32(commonSetting.RowSpacing);
			AddLanguageFonts(commonSetting, options, buildContext);
			options.ItemOptions = BuildRecipeItemsByFormula(recipeSetting, buildContext);
			options.TableDrawing = TableHelper.CreateTableDrawing(tableDrawing, buildContext);
			int itemCount = CalculateQueryItemCount(recipeDisplay, buildContext);
			options.QuerySettings = QueryBuilder.Build(recipeQuery.GuiQuery, buildContext, itemCount);
			options.DisplaySettings = BindingFactory.CreateDisplaySettings(displaySettings.Settings, services.ScreenStore, services.TagStore, services.AddressLabelService, services.ReportStore);
			options.ExportSettings = GuiExportBuilder.CreateExportSettings(recipeQuery.GuiExport, buildContext);
			// Print settings are added under the same UsePrintting condition that makes
			// ApplyDisplayFlags set bit 23.
			if (((PrinttingSettingModel)tableDrawing.PrinttingSettingInfo).UsePrintting)
			{
				options.PrintSettings = ComponentBuilder.CreatePrintSettings(tableDrawing.PrinttingSettingInfo, buildContext, offset);
			}
			LayoutWriter.ApplyQueryMode(((RecipeNormalData)recipeDisplay.RecipeNormalSetting).BrowseMode, options, buildContext);
			return options;
		}
		/// <summary>
		/// Returns 0 when the query is off and leaves the address untouched. Otherwise it counts
		/// every used entry in the list, including the first one, which BuildRecipeItemList skips.
		/// </summary>
		private static int CalculateQueryItemCount(RecipeDisplayModel recipeDisplay, BuildContext buildContext)
		{
			GuiQueryData guiQuery = (GuiQueryData)((RecipeQueryData)recipeDisplay.RecipeQuery).GuiQuery;
			if (!guiQuery.UseQuery)
			{
				return 0;
			}
			RecipeSettingData recipeSetting = (RecipeSettingData)recipeDisplay.RecipeSetting;
			int itemCount = ((IEnumerable<RecipeItemSettingData>)recipeSetting.RecipeItemSettingList).Count(item => item.IsUse);
			AddressData searchAddress = (AddressData)guiQuery.SearchAddress;
			DataType? dataType = searchAddress.DataType;
			// A search address with no data type is treated as Word, so each item takes one word.
			int wordsPerItem = AddressRawData.IsDoubleWordType(dataType.HasValue ? dataType.GetValueOrDefault() : DataType.Word) ? 2 : 1;
			FormulaModel formula = ((IFormulaRegistry)((ServiceLocator)buildContext.Services).RecipeStore).GetFormulas().FirstOrDefault(x => x.Id == recipeSetting.RecipeId);
			// When no formula matches the RecipeId, the formula length counts as 1.
			int formulaLength = formula == null ? 1 : ((FormulaNormalModel)formula.NormalInfo).FormulaLength;
			// Example: 5 used items and formula length 6 give (5-1)*2 = 8, which beats 6, so
			// length is 8. A double-word address then needs 16 words. An address with OccupiedWord
			// 10 and AddressLength 10 becomes 16 and 16; one with 10 and 5 becomes 16 and 8.
			int length = (itemCount - 1) * 2 > formulaLength ? (itemCount - 1) * 2 : formulaLength;
			// This writes into the model's search address, growing it when it is too small. When
			// OccupiedWord and AddressLength differ, AddressLength becomes half the words; when
			// they match, both take the words (length times words per item).
			if (length * wordsPerItem > searchAddress.OccupiedWord)
			{
				if (searchAddress.OccupiedWord != searchAddress.AddressLength)
				{
					searchAddress.OccupiedWord = length * wordsPerItem;
					searchAddress.AddressLength = length * wordsPerItem / 2;
				}
				else
				{
					searchAddress.OccupiedWord = length * wordsPerItem;
					searchAddress.AddressLength = length * wordsPerItem;
				}
			}
			return itemCount;
		}
		/// <summary>
		/// Builds one TextDisplayFlags per used item that has formula data. The first list entry is
		/// always skipped, and entries with no matching formula data are dropped.
		/// </summary>
		public static RecipeItemCollection BuildRecipeItemList(this object recipeSettingData, object context)
		{
			RecipeSettingData recipeSetting = (RecipeSettingData)recipeSettingData;
			BuildContext buildContext = (BuildContext)context;
			RecipeItemCollection collection = new RecipeItemCollection();
			IEnumerable<RecipeItemSettingData> recipeItems = (IEnumerable<RecipeItemSettingData>)recipeSetting.RecipeItemSettingList;
			// A missing formula, including when RecipeId is null, yields an empty collection, as
			// in BuildRecipeItemsByFormula.
			FormulaModel formula = ((IFormulaRegistry)((ServiceLocator)buildContext.Services).RecipeStore).GetFormulas().FirstOrDefault(x => x.Id == recipeSetting.RecipeId);
			if (formula == null)
			{
				return collection;
			}
			List<FormulaDataModel> formulaDataInfos = ((FormulaDataPropertyModel)formula.FormulaDataInfo).FormulaDataInfos;
			foreach (RecipeItemSettingData recipeDataItem in recipeItems.Skip(1))
			{
				if (!recipeDataItem.IsUse)
				{
					continue;
				}
				// Items are matched to formula data by Id, and the formula index is the match's
				// position counted from 1.
				FormulaDataModel formulaData = formulaDataInfos.FirstOrDefault(x => x.Id.Equals(recipeDataItem.Id));
				if ((object)formulaData == null)
				{
					continue;
				}
				int formulaIndex = formulaDataInfos.IndexOf(formulaData) + 1;
				// For data groups, the group index is this entry's position among all list entries
				// with the same Id. That count includes unused entries and the first entry: if it
				// is the third of three, the index is 2. Items that are not in a group get 0.
				int groupIndex = formulaData.IsDataGroup ? recipeItems.Where(x => x.Id.Equals(recipeDataItem.Id)).ToList().IndexOf(recipeDataItem) : 0;
				RecipeCommonSettingData commonSetting = (RecipeCommonSettingData)recipeSetting.RecipeCommonSetting;
				// Alignment comes from the first font in the title or list font list. First()
				// throws if that list is empty.
				IEnumerable<LocalizedFontData> fonts = commonSetting.IsListFontSameAsTitle ? (IEnumerable<LocalizedFontData>)commonSetting.TitleFonts : (IEnumerable<LocalizedFontData>)commonSetting.ListFonts;
				collection.GetItems().Add(recipeDataItem.CreateTextDisplayFlags(recipeSetting.RecipeId, ((NewFontData)fonts.First().Font).Alignment, commonSetting.IsUseUnicode, commonSetting.IsHighLowExchange, buildContext, commonSetting.IsGbHighLowExchange, formulaIndex, groupIndex, formulaData.DataType));
			}
			return collection;
		}
		/// <summary>
		/// Encodes one item's display format as bit flags. Left sets 1, Right sets 2 and Middle
		/// sets nothing; any other alignment throws.
		/// </summary>
		public static TextDisplayFlags CreateTextDisplayFlags(this object recipeItem, Guid? recipeId, FontAlignment alignment, bool useUnicode, bool highLowExchange, object buildContext, bool gbHighLowExchange, int formulaIndex, int groupIndex, DataType dataType)
		{
			RecipeItemSettingData item = (RecipeItemSettingData)recipeItem;
			TextDisplayFlags flags = new TextDisplayFlags();
			switch (alignment)
			{
				case FontAlignment.Left:
				flags.Flags |= 1u;
				break;
				case FontAlignment.Right:
				flags.Flags |= 2u;
				break;
				case FontAlignment.Middle:
				flags.Flags |= 0u;
				break;
				default:
				throw new InvalidOperationException("对齐方式数据异常:" + alignment.ToString());
			}
			if (item.IsLeadZero)
			{
				// A leading-zero item sets 16.
				flags.Flags |= 16u;
			}
			if (dataType == DataType.String)
			{
				// For strings, high/low exchange (32) takes precedence over Unicode (64), so at
				// most one of them is set. The GB exchange bit (128) is independent of both.
				if (highLowExchange)
				{
					flags.Flags |= 32u;
				}
				else if (useUnicode)
				{
					flags.Flags |= 64u;
				}
				if (gbHighLowExchange)
				{
					flags.Flags |= 128u;
				}
			}
			else
			{
				// Word, DoubleWord and Float get one integer digit more than configured: an
				// IntergerPlace of 3 yields 4. Other numeric types keep the value as set.
				switch (dataType)
				{
					case DataType.Word:
					case DataType.DoubleWord:
					case DataType.Float:
					flags.IntegerDigits = (uint)(item.IntergerPlace + 1);
					break;
					default:
					flags.IntegerDigits = (uint)item.IntergerPlace;
					break;
				}
				flags.DecimalDigits = (uint)item.DecimalPlace;
			}
			// Group index goes into the field at bit 16, width 16, and formula index into the
			// field at bit 0, width 16, of IndexInfo.
			Torvoto.BitHelper.SetBits(ref flags.IndexInfo, 16, 16, groupIndex);
			Torvoto.BitHelper.SetBits(ref flags.IndexInfo, 0, 16, formulaIndex);
			// Bit 13 is set on every item.
			Torvoto.BitHelper.SetBitOn(ref flags.Flags, 13);
			// String items get no Limit. Numeric items with UseLimit use their configured limits.
			// The others have their model MinLimit and MaxLimit overwritten with constant min and
			// max values for the data type, which are then built the same way.
			if (item.NumericLimit.UseLimit && dataType != DataType.String)
			{
				flags.Limit = LimitBuilder.Build(item.NumericLimit, buildContext, dataType);
			}
			else if (dataType != DataType.String)
			{
				object minValue;
				object maxValue;
				FenviDor.Hmi.Common.DataTypeHelper.GetMaxMinValue(out minValue, out maxValue, dataType);
				item.NumericLimit.MinLimit = new FenviDor.Hmi.Models.Components.Common.Variable.VariableData(new VariableDto
				{
					VariableType = VariableTypeDto.Const,
					Constant = minValue
				});
				item.NumericLimit.MaxLimit = new FenviDor.Hmi.Models.Components.Common.Variable.VariableData(new VariableDto
				{
					VariableType = VariableTypeDto.Const,
					Constant = maxValue
				});
				flags.Limit = LimitBuilder.Build(item.NumericLimit, buildContext, dataType);
			}
			return flags;
		}
		/// <summary>
		/// Sets 64 when the title is shown and 128 when the list font matches the title. It always
		/// sets 2048, sets bit 22 for equal column spacing, and sets bit 23 when printing is on.
		/// </summary>
		private static void ApplyDisplayFlags(RecipeDisplayModel recipeDisplay, AlertEventOptions options)
		{
			RecipeCommonSettingData commonSetting = (RecipeCommonSettingData)((RecipeSettingData)recipeDisplay.RecipeSetting).RecipeCommonSetting;
			if (commonSetting.IsShowTitle)
			{
				options.Flags |= 64u;
			}
			if (commonSetting.IsListFontSameAsTitle)
			{
				options.Flags |= 128u;
			}
			options.Flags |= 2048u;
			if (commonSetting.IsColumnSpacingSame)
			{
				Torvoto.BitHelper.SetBitOn(ref options.Flags, 22);
			}
			if (((PrinttingSettingModel)((TableDrawingModel)recipeDisplay.TableDrawing).PrinttingSettingInfo).UsePrintting)
			{
				Torvoto.BitHelper.SetBitOn(ref options.Flags, 23);
			}
		}
		/// <summary>
		/// Adds exactly one title font and one list font per configured language, in language
		/// order. Both lists therefore always have as many entries as there are languages.
		/// </summary>
		public static void AddLanguageFonts(this object commonSettingData, object commonOptions, object context)
		{
			RecipeCommonSettingData commonSetting = (RecipeCommonSettingData)commonSettingData;
			AlertEventOptions options = (AlertEventOptions)commonOptions;
			BuildContext buildContext = (BuildContext)context;
			IEnumerable<IReadonlyLanguageConfigItem> languages = (IEnumerable<IReadonlyLanguageConfigItem>)((IReadonlyLanguageConfigService)((ServiceLocator)buildContext.Services).UnitStore).Languages;
			foreach (IReadonlyLanguageConfigItem languageInfo in languages)
			{
				IEnumerable<LocalizedFontData> titleFonts = (IEnumerable<LocalizedFontData>)commonSetting.TitleFonts;
				IEnumerable<LocalizedFontData> listFonts = (IEnumerable<LocalizedFontData>)commonSetting.ListFonts;
				if (commonSetting.IsShowTitle)
				{
					LocalizedFontData titleFont = titleFonts.FirstOrDefault(x => x.LanguageId == languageInfo.Id);
					NewFontData titleFontData = titleFont == null ? null : (NewFontData)titleFont.Font;
					// If there is no title font for this language, the language's own default font
					// is used instead.
					options.GetTitleFonts().Add(titleFontData == null ? FontFactory.CreateFontBuildItem(languageInfo.Font, buildContext) : FontFactory.CreateFontBuildItem(new TagTextFontInfoBuildAdapter(titleFontData), buildContext));
					// With the title shown and the list font matching the title, the list font is
					// looked up among the title fonts.
					LocalizedFontData listFont = commonSetting.IsListFontSameAsTitle ? titleFonts.FirstOrDefault(x => x.LanguageId == languageInfo.Id) : listFonts.FirstOrDefault(x => x.LanguageId == languageInfo.Id);
					NewFontData listFontData = listFont == null ? null : (NewFontData)listFont.Font;
					options.GetListFonts().Add(listFontData == null ? FontFactory.CreateFontBuildItem(languageInfo.Font, buildContext) : FontFactory.CreateFontBuildItem(new TagTextFontInfoBuildAdapter(listFontData), buildContext));
				}
				else
				{
					// With the title hidden, an empty FileBrowserPartItem fills the title slot,
					// and list fonts always come from ListFonts whatever IsListFontSameAsTitle
					// says.
					options.GetTitleFonts().Add(new FileBrowserPartItem());
					LocalizedFontData listFont = listFonts.FirstOrDefault(x => x.LanguageId == languageInfo.Id);
					NewFontData listFontData = listFont == null ? null : (NewFontData)listFont.Font;
					options.GetListFonts().Add(listFontData == null ? FontFactory.CreateFontBuildItem(languageInfo.Font, buildContext) : FontFactory.CreateFontBuildItem(new TagTextFontInfoBuildAdapter(listFontData), buildContext));
				}
			}
		}
		/// <summary>
		/// Builds column options for used items. The first entry is not skipped here, unlike
		/// BuildRecipeItemList. A missing formula yields an empty collection.
		/// </summary>
		public static PartCollection BuildRecipeItemsByFormula(this object recipeSettingData, object context)
		{
			RecipeSettingData recipeSetting = (RecipeSettingData)recipeSettingData;
			BuildContext buildContext = (BuildContext)context;
			PartCollection collection = new PartCollection();
			FormulaModel formula = ((IFormulaRegistry)((ServiceLocator)buildContext.Services).RecipeStore).GetFormulas().FirstOrDefault(x => x.Id == recipeSetting.RecipeId);
			List<FormulaDataModel> formulaDataInfos = formula == null ? null : ((FormulaDataPropertyModel)formula.FormulaDataInfo).FormulaDataInfos;
			if (formulaDataInfos == null)
			{
				return collection;
			}
			IEnumerable<RecipeItemSettingData> recipeItems = (IEnumerable<RecipeItemSettingData>)recipeSetting.RecipeItemSettingList;
			foreach (RecipeItemSettingData item in recipeItems.Where(x => x.IsUse))
			{
				RecipeCommonSettingData commonSetting = (RecipeCommonSettingData)recipeSetting.RecipeCommonSetting;
				FormulaDataModel formulaData = formulaDataInfos.FirstOrDefault(x => x.Id.Equals(item.Id));
				if ((object)formulaData == null)
				{
					// Of the entries with no formula data, only those whose Id is Guid.Empty are
					// kept, with formula and group index 0. CreateItemOptions then adds no formula
					// bits for them.
					if (item.Id == Guid.Empty)
					{
						collection.GetItems().Add(item.CreateItemOptions(commonSetting.UseLabel, 0, 0, buildContext, commonSetting.IsColumnSpacingSame));
					}
					continue;
				}
				int formulaIndex = formulaDataInfos.IndexOf(formulaData) + 1;
				int groupIndex = formulaData.IsDataGroup ? recipeItems.Where(x => x.Id.Equals(item.Id)).ToList().IndexOf(item) : 0;
				collection.GetItems().Add(item.CreateItemOptions(commonSetting.UseLabel, formulaIndex, groupIndex, buildContext, commonSetting.IsColumnSpacingSame));
			}
			return collection;
		}
		/// <summary>
		/// Packs the formula index and column layout into Flags, then sets the title and font
		/// colour.
		/// </summary>
		public static PartOptions CreateItemOptions(this object recipeItem, bool useLabel, int formulaIndex, int groupIndex, object buildContext, bool columnSpacingSame = true)
		{
			RecipeItemSettingData item = (RecipeItemSettingData)recipeItem;
			ServiceLocator services = (ServiceLocator)((BuildContext)buildContext).Services;
			PartOptions options = new PartOptions();
			ILocalDevice localDevice = (ILocalDevice)((IReadonlyDeviceService)services.TagStore).GetLocalDevice();
			if (formulaIndex != 0)
			{
				// The formula index is stored offset by 100. Up to 255 (index 155) it is ORed into
				// the low byte. Above that, the low 8 bits go into the low byte and the higher
				// bits into the field at bit 24, width 8. Example: index 200 gives 300, binary
				// 100101100, so the low byte becomes 44 and the high field 1.
				string binary = Convert.ToString(formulaIndex + 100, 2);
				if (binary.Length <= 8)
				{
					options.Flags |= (uint)(formulaIndex + 100);
				}
				else
				{
					string highBits = binary.Substring(0, binary.Length - 8);
					string lowBits = binary.Substring(binary.Length - 8, 8);
					options.Flags |= Convert.ToUInt16(lowBits, 2);
					Torvoto.BitHelper.SetBits(ref options.Flags, 24, 8, (int)Convert.ToUInt16(highBits, 2));
				}
			}
			// Bit 8 marks a column whose spacing differs from the others, and bit 9 is set on
			// every column. The column's own spacing goes into the field at bit 16, width 8.
			if (!columnSpacingSame)
			{
				Torvoto.BitHelper.SetBitOn(ref options.Flags, 8);
			}
			Torvoto.BitHelper.SetBitOn(ref options.Flags, 9);
			Torvoto.BitHelper.SetBits(ref options.Flags, 16, 8, item.ColumnSpacing);
			Dictionary<int, string> texts = new Dictionary<int, string>();
			if (useLabel)
			{
				// Dictionary.Add throws if two label entries share a LanguageId.
				foreach (LocalizedLanguageData language in (IEnumerable<LocalizedLanguageData>)item.LocalizedLanguageList)
				{
					texts.Add(language.LanguageId, (string)language.Text);
				}
			}
			ITextLookup textLookup = (ITextLookup)services.ProjectStore;
			// With labels on, the title is built from the per-language label texts; otherwise it
			// comes from the item's title description id.
			options.Title = useLabel ? textLookup.GetTStr(LocalizedTextBuilder.CreateText(texts, services.ComponentStore, services.UnitStore)) : textLookup.GetTStr(item.TitleDescriptionId);
			options.FontColor = new ColorSettings
			{
				ColorCount = 1u,
				ForeColor = ColorHelper.ToColor((string)item.FontColor, localDevice.ColorBits, localDevice.ReverseColor),
				BackColor = ColorHelper.ToColor((string)item.FontColor, localDevice.ColorBits, localDevice.ReverseColor)
			};
			// Index carries the group index, so items outside a data group get 0.
			options.Index = (uint)groupIndex;
			return options;
		}
	}
}
