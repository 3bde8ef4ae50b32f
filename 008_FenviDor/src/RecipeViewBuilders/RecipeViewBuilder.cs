/*
 * Turns a recipe display model from the project into the device-side recipe part settings.
 * CreateRecipePartModel is the entry point: it calls BuildDisplaySettings for layout, styles,
 * fonts, query, export and print data, and BuildRecipeItemsSettings for per-item numeric and
 * string formats, then adds colors, keyboards and bindings. Both item builders look up the formula
 * whose Id equals the model's RecipeId through the build context's FormulaConfig. Each item is
 * encoded with its 1-based position in that formula as a template number, plus its index within a
 * data group. Some helpers also write into the source model: ComputeOccupiedWords may resize the
 * query search address, and BuildItemDisplayInfo fills in default numeric limits.
 */
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Adapter;
using FenviDor.Components.Common;
using FenviDor.Hmi;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Formula;

using BindingSourceModels;
using BuildContextModels;
using Hmi.BrowseModeBindings;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace RecipeViewBuilders {
	/// <summary>
	/// 配方显示设置构建拓展方法
	/// </summary>
	internal static class RecipeViewBuilder {
		#region PUBLIC METHODS

		/// <summary>
		/// 配方控件设置构建方法.
		/// </summary>
		/// <param name="obj"> 显示设置模型. </param>
		/// <param name="buildContext"> The build Context. </param>
		/// <param name="offset">偏移量.</param>
		/// <returns>构建后的配方控件设置.</returns>
		[NotNull]
		public static RecipeSettingDto CreateRecipePartModel([NotNull] this RecipeDisplayModel obj,
			[NotNull] BuildContext buildContext, Vector offset) {
			if( obj == null ) throw new ArgumentNullException("obj");
			if( buildContext == null ) throw new ArgumentNullException("buildContext");

			var services = buildContext.Services;
			var result = new RecipeSettingDto();
			ILocalDevice localDevice = services.DeviceService.GetLocalDevice();

			var recipeId = obj.RecipeSetting.RecipeId;
			if( recipeId.HasValue ) {
				// With no RecipeId, FormulaId is left unset.
				result.FormulaId = services.FormulaConfig.GetFormulaId(recipeId.Value);
			}

			result.DisplaySettings = BuildDisplaySettings(obj, buildContext, offset);

			var commonSetting = obj.RecipeSetting.RecipeCommonSetting;
			// Normal and active states use the same selected color, converted for the local
			// device's color bits and color inversion.
			result.SelectedColor = new ColorInfo {
				Type = 1u,
				NormalColor = ColorHelper.ToColor(commonSetting.SelectedColor, localDevice.ColorBits, localDevice.ReverseColor),
				ActiveColor = ColorHelper.ToColor(commonSetting.SelectedColor, localDevice.ColorBits, localDevice.ReverseColor),
			};
			result.ItemsSetting = BuildRecipeItemsSettings(obj.RecipeSetting, buildContext);

			// Keyboard slot 0 gets the numeric keyboard and slot 1 the character keyboard; with
			// any other popup keyboard mode both slots are left as the new DTO holds them.
			var keyBoardConfig = obj.RecipeNormalSetting.KeyBoardConfig;
			if( keyBoardConfig.UsePopKeyBoard == SettingPopKey.Custom ) {
				result.KeyBoards[0] = KeyBoardBuilder.GetKeyBoardItem(keyBoardConfig, buildContext, keyBoardConfig.KeyBoardSetting.NumberKeyBoardId);
				result.KeyBoards[1] = KeyBoardBuilder.GetKeyBoardItem(keyBoardConfig, buildContext, keyBoardConfig.KeyBoardSetting.CharKeyBoardId);
			}

			result.GuiImport = GuiImportBuilder.LoadGuiImport(obj.RecipeQuery.GuiImport, buildContext);
			result.QueryBinding = PartFactory.CreateQueryBinding(obj.ControlSettings, buildContext);
			// Binding slot 0 holds the label binding and slot 1 the value binding, both built from
			// the same ControlSettings.
			result.Bindings[0] = PartFactory.CreateLabelBinding(obj.ControlSettings, buildContext);
			result.Bindings[1] = PartFactory.CreateValueBinding(obj.ControlSettings, buildContext);
			result.ControlSetting = PartFactory.CreateNumericLimit(obj.ControlSettings, services.PrimarySettings, services.DeviceService, services.SecondarySettings, services.TertiarySettings);

			return result;
		}

		/// <summary>
		/// 配方显示设置构建方法.
		/// </summary>
		/// <param name="obj">RecipeDisplayModel实例.</param>
		/// <param name="buildContext">构建上下文.</param>
		/// <param name="offset">偏移量.</param>
		/// <returns>构建后的显示设置.</returns>
		public static OperateLogSettings BuildDisplaySettings(this object obj, object buildContext, Vector offset) {
			// The object parameters are cast back to their concrete types, so anything other than
			// a RecipeDisplayModel and a BuildContext throws InvalidCastException.
			var model = (RecipeDisplayModel)obj;
			var services = ((BuildContext)buildContext).Services;
			var result = new OperateLogSettings();

			ApplyStyle(model, result);
			result.Position = ComponentFactory.ComputeOffset(model.DisplaySettings.Position, offset);
			result.RowSpacing = Convert.ToUInt32(model.RecipeSetting.RecipeCommonSetting.RowSpacing);
			AddLocalizedFonts(model.RecipeSetting.RecipeCommonSetting, result, buildContext);
			result.ItemSettings = BuildItemSettingsList(model.RecipeSetting, buildContext);
			result.TableDrawing = TableDrawingCalculator.CreateFontBinding(model.TableDrawing, buildContext);

			// ComputeOccupiedWords runs before CreateGuiQuery because it may enlarge the search
			// address inside the GuiQuery that is passed on next. Its result is the count of used
			// items, or 0 when the query is off.
			int occupiedWords = ComputeOccupiedWords(model, buildContext);
			result.GuiQuery = GuiQueryBuilder.CreateGuiQuery(model.RecipeQuery.GuiQuery, buildContext, occupiedWords);
			result.DisplayCondition = ColumnQueryExecutor.CreateDataBinding(model.DisplaySettings.Settings, services.PrimarySettings, services.DeviceService, services.SecondarySettings, services.TertiarySettings);
			result.GuiExport = GuiExportBuilder.CreateExportBinding(model.RecipeQuery.GuiExport, buildContext);

			// The same UsePrintting flag sets style bit 23 in ApplyStyle, so that bit and
			// PrintSetting are set together.
			if( model.TableDrawing.PrinttingSettingInfo.UsePrintting ) {
				result.PrintSetting = PrintingSettingBuilder.CreateColorBinding(model.TableDrawing.PrinttingSettingInfo, buildContext, offset);
			}

			BrowseModeExtensions.ApplyBrowseModeSettings(model.RecipeNormalSetting.BrowseMode, result, buildContext);

			return result;
		}

		/// <summary>
		/// 使用当前的显示<see cref="RecipeCommonSettingData"/>更新标题字体与列表字体的生成结果.
		/// </summary>
		/// <param name="commonSetting">要生成的显示.</param>
		/// <param name="target">要更新的字体生成内容.</param>
		/// <param name="buildContext">构建上下文.</param>
		public static void AddLocalizedFonts(this object commonSetting, object target, object buildContext) {
			var setting = (RecipeCommonSettingData)commonSetting;
			var settings = (OperateLogSettings)target;

			// One title font and one list font are appended per language, in the language
			// service's order, so both lists stay aligned with the languages even when the title
			// is hidden.
			foreach (var languageInfo in ((BuildContext)buildContext).Services.LanguageService.Languages) {
				IEnumerable<LocalizedFontData> listFonts = setting.ListFonts;

				// IsListFontSameAsTitle only takes effect while the title is shown; with a hidden
				// title, list fonts always come from ListFonts.
				if( setting.IsShowTitle ) {
					var titleFont = setting.TitleFonts.FirstOrDefault(t => t.LanguageId == languageInfo.Id);
					settings.GetTitleFontInfos().Add(ResolveFontInfo(titleFont == null ? null : titleFont.Font, languageInfo, buildContext));

					if( setting.IsListFontSameAsTitle ) {
						listFonts = setting.TitleFonts;
					}
				} else {
					// A hidden title still gets an empty FontInfoDto, which keeps the per-language
					// positions.
					settings.GetTitleFontInfos().Add(new FontInfoDto());
				}

				// A language with no matching font entry yields null, which ResolveFontInfo
				// replaces with that language's default font.
				var listFont = listFonts.FirstOrDefault(t => t.LanguageId == languageInfo.Id);
				settings.GetListFontInfos().Add(ResolveFontInfo(listFont == null ? null : listFont.Font, languageInfo, buildContext));
			}
		}

		/// <summary>
		/// 构建已使用配方项的列表配置.
		/// </summary>
		/// <param name="setting">RecipeSettingData实例.</param>
		/// <param name="buildContext">构建上下文.</param>
		/// <returns>列表配置生成</returns>
		public static RecipeItemSettingListDto BuildItemSettingsList(this object setting, object buildContext) {
			var info = (RecipeSettingData)setting;
			var result = new RecipeItemSettingListDto();

			// With no formula matching RecipeId, the list is returned empty, not null.
			var dataFormula = ((BuildContext)buildContext).Services.FormulaConfig.GetFormulas().FirstOrDefault(t => t.Id == info.RecipeId);
			List<FormulaDataModel> formulaData = dataFormula == null ? null : dataFormula.FormulaDataInfo.FormulaDataInfos;
			if( formulaData == null )
				return result;

			// Unlike BuildRecipeItemsSettings, this list includes the first entry of
			// RecipeItemSettingList.
			foreach (var item in info.RecipeItemSettingList.Where(p => p.IsUse)) {
				var commonSetting = info.RecipeCommonSetting;
				FormulaDataModel addressData = formulaData.FirstOrDefault(t => t.Id == item.Id);
				// An item with no matching formula data is dropped unless its Id is Guid.Empty.
				// Such an item is still added with template 0 and group index 0, and
				// BuildAddressItem writes no template bits for it.
				if( addressData == null ) {
					if( item.Id == Guid.Empty ) {
						result.GetItems().Add(BuildAddressItem(item, commonSetting.UseLabel, 0, 0, buildContext, commonSetting.IsColumnSpacingSame));
					}

					continue;
				}

				// The template number is the 1-based position of the data in the formula; for
				// example, the third formula entry gives 3.
				int templateId = formulaData.IndexOf(addressData) + 1;
				// In a data group several items share one Id. The index is this item's position
				// among all items with that Id, used or not; for example, the second of three
				// gives 1.
				int isDataTypeFormulaSelectIndex = addressData.IsDataGroup
					? info.RecipeItemSettingList.Where(t => t.Id == item.Id).ToList().IndexOf(item)
					: 0;

				result.GetItems().Add(BuildAddressItem(item, commonSetting.UseLabel, templateId, isDataTypeFormulaSelectIndex, buildContext, commonSetting.IsColumnSpacingSame));
			}

			return result;
		}

		/// <summary>
		/// 构建配方列表中的单个配方项.
		/// </summary>
		/// <param name="item">配方项.</param>
		/// <param name="useLabel">是否使用标签文本.</param>
		/// <param name="templateId">文本模板序号.</param>
		/// <param name="selectIndex">数据组内序号.</param>
		/// <param name="buildContext">构建上下文.</param>
		/// <param name="sameColumnSpacing">列间距是否相同.</param>
		/// <returns>构建后的配方项.</returns>
		public static AlertEntry BuildAddressItem(this object item, bool useLabel, int templateId, int selectIndex, object buildContext, bool sameColumnSpacing = true) {
			var settingItem = (RecipeItemSettingData)item;
			var services = ((BuildContext)buildContext).Services;
			var result = new AlertEntry();
			ILocalDevice localDevice = services.DeviceService.GetLocalDevice();

			// The template number is stored as templateId + 100. Values up to 255 (templateId up
			// to 155) fit in the low byte. Larger values are split into a low byte and the
			// remaining high bits, which go in bits 24-31. For templateId 200, 300 is 100101100 in
			// binary, so the low byte becomes 44 and bits 24-31 become 1.
			if( templateId != 0 ) {
				string bits = Convert.ToString(templateId + 100, 2);
				if( bits.Length <= 8 ) {
					result.Flags |= (uint)(templateId + 100);
				} else {
					string highBits = bits.Substring(0, bits.Length - 8);
					string lowBits = bits.Substring(bits.Length - 8, 8);
					result.Flags |= Convert.ToUInt16(lowBits, 2);
					BitHelper.SetBits(ref result.Flags, 24, 8, Convert.ToUInt16(highBits, 2));
				}
			}

			// Bit 8 marks per-column spacing, bit 9 is always set, and bits 16-23 carry this
			// item's ColumnSpacing.
			if( !sameColumnSpacing ) {
				BitHelper.SetBitOn(ref result.Flags, 8);
			}

			BitHelper.SetBitOn(ref result.Flags, 9);
			BitHelper.SetBits(ref result.Flags, 16, 8, settingItem.ColumnSpacing);

			var languageTexts = new Dictionary<int, string>();
			// Label texts are keyed by language Id; a duplicate LanguageId makes Dictionary.Add
			// throw ArgumentException.
			if( useLabel ) {
				foreach (var language in settingItem.LocalizedLanguageList) {
					languageTexts.Add(language.LanguageId, language.Text);
				}
			}

			// With labels, the texts are turned into a text Id through LocalizedTextHelper;
			// otherwise the item's TitleDescriptionId is used directly.
			result.Text = useLabel
				? services.TextLibrary.GetTStr(LocalizedTextHelper.GetTextId(languageTexts, services.TextInfo, services.LanguageService))
				: services.TextLibrary.GetTStr(settingItem.TitleDescriptionId);
			result.FontColor = new ColorInfo {
				Type = 1u,
				NormalColor = ColorHelper.ToColor(settingItem.FontColor, localDevice.ColorBits, localDevice.ReverseColor),
				ActiveColor = ColorHelper.ToColor(settingItem.FontColor, localDevice.ColorBits, localDevice.ReverseColor),
			};
			result.SelectIndex = (uint)selectIndex;

			return result;
		}

		/// <summary>
		/// 构建配方数据项的显示设置(跳过第一项).
		/// </summary>
		/// <param name="setting">RecipeSettingData实例.</param>
		/// <param name="buildContext">构建上下文.</param>
		/// <returns>构建后的配方数据项设置.</returns>
		public static RecipeItemsSettingDto BuildRecipeItemsSettings(this object setting, object buildContext) {
			var settingData = (RecipeSettingData)setting;
			var result = new RecipeItemsSettingDto();

			// The first entry of RecipeItemSettingList is skipped here, but selectIndex below
			// still counts over the full list, including that entry.
			var query = settingData.RecipeItemSettingList.Skip(1);
			// A recipe Id that matches no formula, including a null RecipeId, yields an empty result,
			// as in BuildItemSettingsList.
			var formula = ((BuildContext)buildContext).Services.FormulaConfig.GetFormulas()
				.FirstOrDefault(tt => tt.Id == settingData.RecipeId);
			if( formula == null ) return result;
			List<FormulaDataModel> formulaDat = formula.FormulaDataInfo.FormulaDataInfos;
			foreach (var recipeDataItem in query) {
				if( !recipeDataItem.IsUse ) continue;

				FormulaDataModel itemFormulaModel = formulaDat.FirstOrDefault(t => t.Id == recipeDataItem.Id);
				// Items whose Id is missing from the formula are dropped, including Guid.Empty
				// items that BuildItemSettingsList keeps.
				if( itemFormulaModel == null ) continue;

				int templateId = formulaDat.IndexOf(itemFormulaModel) + 1;
				int selectIndex = itemFormulaModel.IsDataGroup
					? settingData.RecipeItemSettingList.Where(t => t.Id == recipeDataItem.Id).ToList().IndexOf(recipeDataItem)
					: 0;

				var commonSetting = settingData.RecipeCommonSetting;
				FontAlignment alignment;
				// Alignment comes from the first font entry, not a per-language one, and the
				// choice follows IsListFontSameAsTitle regardless of IsShowTitle. First() throws
				// InvalidOperationException when the chosen font list is empty.
				if( commonSetting.IsListFontSameAsTitle ) {
					alignment = commonSetting.TitleFonts.First().Font.Alignment;
				} else {
					alignment = commonSetting.ListFonts.First().Font.Alignment;
				}

				result.GetItems().Add(BuildItemDisplayInfo(
					recipeDataItem,
					settingData.RecipeId,
					alignment,
					commonSetting.IsUseUnicode,
					commonSetting.IsHighLowExchange,
					buildContext,
					commonSetting.IsGbHighLowExchange,
					templateId,
					selectIndex,
					itemFormulaModel.DataType));
			}

			return result;
		}

		/// <summary>
		/// 转换为<see cref="RecipeDataItemDto" />.
		/// </summary>
		/// <param name="item">值.</param>
		/// <param name="recipeId">配方Id.</param>
		/// <param name="alignment">文本对齐方式.</param>
		/// <param name="useUnicode">是否使用Unicode.</param>
		/// <param name="highLowExchange">是否高低字节交换.</param>
		/// <param name="buildContext">构建上下文.</param>
		/// <param name="gbHighLowExchange">是否GB高低字节交换.</param>
		/// <param name="templateId">文本模板序号.</param>
		/// <param name="selectIndex">数据组内序号.</param>
		/// <param name="dataType">数据类型.</param>
		/// <returns>The <see cref="RecipeDataItemDto" />.</returns>
		public static RecipeDataItemDto BuildItemDisplayInfo(this object item, Guid? recipeId, FontAlignment alignment, bool useUnicode, bool highLowExchange, object buildContext, bool gbHighLowExchange, int templateId, int selectIndex, DataType dataType) {
			var settingItem = (RecipeItemSettingData)item;
			var result = new RecipeDataItemDto();

			// The low two bits of DataLayoutAndFontType hold the alignment: 1 for left, 2 for
			// right, 0 for center. Any other value stops the build with an exception.
			switch( alignment ) {
				case FontAlignment.LEFT:
					result.DataLayoutAndFontType |= 1u;
					break;
				case FontAlignment.RIGHT:
					result.DataLayoutAndFontType |= 2u;
					break;
				case FontAlignment.CENTER:
					result.DataLayoutAndFontType |= 0u;
					break;
				default:
					throw new InvalidOperationException("对齐方式数据异常:" + alignment.ToString());
			}

			// Bit 4 (value 16) turns on leading zeros.
			if( settingItem.IsLeadZero ) result.DataLayoutAndFontType |= 16u;

			// For strings, high/low byte exchange (32) takes priority over Unicode (64), so at
			// most one of the two is set, while GB exchange (128) is set independently. Numeric
			// types set integer and decimal places instead.
			if( dataType == DataType.STRING ) {
				if( highLowExchange ) result.DataLayoutAndFontType |= 32u; else if( useUnicode ) result.DataLayoutAndFontType |= 64u;
				if( gbHighLowExchange ) result.DataLayoutAndFontType |= 128u;
			} else {
				// SHORT, INT and LONG get one more integer place than configured, so 4 becomes 5;
				// other numeric types keep the configured count.
				if( dataType == DataType.SHORT || dataType == DataType.INT || dataType == DataType.LONG ) result.IntegerPlaces = (uint)( settingItem.IntergerPlace + 1); else result.IntegerPlaces = (uint)settingItem.IntergerPlace;
				result.DecimalPlaces = (uint)settingItem.DecimalPlace;
			}

			// FormulaIndex packs the group index in the high 16 bits and the template number in
			// the low 16, so selectIndex 1 with templateId 3 gives 0x00010003. Bit 13 of the
			// layout flags is always set.
			BitHelper.SetBits(ref result.FormulaIndex, 16, 16, selectIndex);
			BitHelper.SetBits(ref result.FormulaIndex, 0, 16, templateId);
			BitHelper.SetBitOn(ref result.DataLayoutAndFontType, 13);

			// String items get no Limit. For a numeric item without a configured limit, the item's
			// own MinLimit and MaxLimit are overwritten with constants spanning the full range of
			// dataType, which changes the source model before the limit is built.
			if (settingItem.NumericLimit.UseLimit && dataType != DataType.STRING) {
				result.Limit = NumericLimitBuilder.Build(settingItem.NumericLimit, buildContext, dataType);
			} else if (dataType != DataType.STRING) {
				DataTypeHelper.GetMaxMinValue(out object minValue, out object maxValue, dataType);
				settingItem.NumericLimit.MinLimit = new VariableData(new VariableDto {
					VariableType = VariableTypeDto.CONSTANT,
					Constant = minValue
				});
				settingItem.NumericLimit.MaxLimit = new VariableData(new VariableDto {
					VariableType = VariableTypeDto.CONSTANT,
					Constant = maxValue
				});
				result.Limit = NumericLimitBuilder.Build(settingItem.NumericLimit, buildContext, dataType);
			}

			return result;
		}

		#endregion

		#region PRIVATE METHODS

		/// <summary>
		/// 根据配方通用设置与打印设置写入显示样式标志位.
		/// </summary>
		/// <param name="obj">RecipeDisplayModel实例.</param>
		/// <param name="target">要更新的显示设置.</param>
		private static void ApplyStyle(object obj, object target) {
			var model = (RecipeDisplayModel)obj;
			var settings = (OperateLogSettings)target;
			var commonSetting = model.RecipeSetting.RecipeCommonSetting;

			// StyleFlags bits set here: 64 for IsShowTitle, 128 for IsListFontSameAsTitle, 2048
			// always, bit 22 for equal column spacing and bit 23 for printing.
			if( commonSetting.IsShowTitle ) {
				settings.StyleFlags |= 64u;
			}

			if( commonSetting.IsListFontSameAsTitle ) {
				settings.StyleFlags |= 128u;
			}

			settings.StyleFlags |= 2048u;

			if( commonSetting.IsColumnSpacingSame ) {
				BitHelper.SetBitOn(ref settings.StyleFlags, 22);
			}

			if( model.TableDrawing.PrinttingSettingInfo.UsePrintting ) {
				BitHelper.SetBitOn(ref settings.StyleFlags, 23);
			}
		}

		/// <summary>
		/// 计算已使用配方项数量, 并在需要时调整查询地址占用的字数.
		/// </summary>
		/// <param name="obj">RecipeDisplayModel实例.</param>
		/// <param name="buildContext">构建上下文.</param>
		/// <returns>已使用的配方项数量, 未启用查询时为0.</returns>
		private static int ComputeOccupiedWords(object obj, object buildContext) {
			var model = (RecipeDisplayModel)obj;
			var guiQuery = model.RecipeQuery.GuiQuery;
			// With the query off, the search address is left untouched.
			if( !guiQuery.UseQuery ) return 0;

			int count = model.RecipeSetting.RecipeItemSettingList.Count(p => p.IsUse);
			var searchAddress = (AddressData)guiQuery.SearchAddress;
			// A search address without a data type counts as SHORT; double-word types need two
			// words per value.
			DataType dataType = searchAddress.DataType ?? DataType.SHORT;
			int wordsPerValue = AddressRawData.IsDoubleWordType(dataType) ? 2 : 1;

			var formula = ((BuildContext)buildContext).Services.FormulaConfig.GetFormulas().FirstOrDefault(t => t.Id == model.RecipeSetting.RecipeId);
			// With no matching formula, the formula length counts as 1.
			int formulaLength = formula != null ? formula.NormalInfo.FormulaLength : 1;
			// The needed value count is the larger of twice (used items - 1) and the formula
			// length. For 6 used items and formula length 8 that is max(10, 8) = 10, or 20 words
			// for a double-word type.
			int length = (count - 1) * 2 > formulaLength ? (count - 1) * 2 : formulaLength;

			// An address that already occupies enough words is left unchanged.
			if( length * wordsPerValue <= searchAddress.OccupiedWord ) return count;

			// When OccupiedWord differs from AddressLength, AddressLength is set to half the
			// words; otherwise both get the same value. With 20 words that gives 20 and 10, or 20
			// and 20.
			if( searchAddress.OccupiedWord != searchAddress.AddressLength ) {
				searchAddress.OccupiedWord = length * wordsPerValue;
				searchAddress.AddressLength = length * wordsPerValue / 2;
			} else {
				searchAddress.OccupiedWord = length * wordsPerValue;
				searchAddress.AddressLength = length * wordsPerValue;
			}

			// The return value is the used item count either way, not the word count.
			return count;
		}

		/// <summary>
		/// 根据字体设置生成字体信息, 未设置字体时使用语言默认字体.
		/// </summary>
		/// <param name="font">字体设置.</param>
		/// <param name="languageInfo">语言信息.</param>
		/// <param name="buildContext">构建上下文.</param>
		/// <returns>字体信息.</returns>
		private static FontInfoDto ResolveFontInfo(NewFontData font, IReadonlyLanguageConfigItem languageInfo, object buildContext) {
			// A null font falls back to the language's configured font. A set font is wrapped in
			// TagTextFontInfoBuildAdapter and passed to the same resolver.
			if( font == null ) {
				return (FontInfoDto)FontModelResolver.CreateFontInfo(languageInfo.Font, buildContext);
			}

			return (FontInfoDto)FontModelResolver.CreateFontInfo(new TagTextFontInfoBuildAdapter(font), buildContext);
		}

		#endregion
	}
}
