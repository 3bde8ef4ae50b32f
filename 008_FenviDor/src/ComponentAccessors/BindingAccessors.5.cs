/*
 * Builds a recipe part's runtime list component from its recipe settings. ApplyItemFlags reads the
 * common and print settings and ORs option bits into the list's _flag. AddLocalizedFonts adds one
 * title font and one column font to the list for each configured language, so both font lists grow
 * in the same language order. BuildListItemOffsets flattens the matched formula's data, expanding
 * data groups into synthesized items. It then turns each in-use recipe item setting into an offset
 * entry that refers to a position in that flattened list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using FenviDor.Build.Adapter;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Common;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Formula;
using WKFJ66AXZlERFBiB7RS;

namespace ComponentAccessors
{
    internal static partial class BindingAccessors
    {
        private static void ApplyItemFlags(object part, object cmpList)
        {
            var list = (TCmpList)cmpList;
            var commonSetting = GetRecipeCommonSetting(GetRecipeSetting(part));

            // 64u is bit 6, 128u is bit 7 and 2048u is bit 11. Bit 11 is set whatever the settings
            // hold, while bits 6 and 7 follow the title options.
            if (GetIsShowTitle(commonSetting))
            {
                list._flag |= 64u;
            }

            if (GetIsListFontSameAsTitle(commonSetting))
            {
                list._flag |= 128u;
            }

            list._flag |= 2048u;

            if (GetIsColumnSpacingSame(commonSetting))
            {
                BitHelper.SetBitOn(ref list._flag, 22);
            }

            // The print setting comes from the part's table drawing, not from the recipe common
            // settings used above.
            if (IsPrintingEnabled(GetPrintSettingInfo(GetTableDrawing(part))))
            {
                BitHelper.SetBitOn(ref list._flag, 23);
            }
        }

        public static void AddLocalizedFonts(this object rs, object rl, object context)
        {
            var cmpList = (TCmpList)rl;
            var languages = ((IReadonlyLanguageConfigService)GetWrappedValue(GetServices(context))).Languages;

            // Each language adds exactly one title entry and one column entry, so index n of
            // either list belongs to the nth language.
            foreach (IReadonlyLanguageConfigItem lang in languages)
            {
                var state = new LanguageFontState();
                state.languageInfo = lang;
                LocalizedFontData columnFinded;

                if (GetIsShowTitle(rs))
                {
                    var titleFinded = ((IEnumerable<LocalizedFontData>)GetTitleFonts(rs)).FirstOrDefault(state.MatchesLanguageFirst);
                    // If this language has no title font entry, the language's own default font is
                    // resolved instead.
                    var titleFont = titleFinded == null ? null : (NewFontData)GetLocalizedFontValue(titleFinded);
                    cmpList.TitleFonts.Add((TFont)(titleFont == null
                        ? ResolveEntry(GetLanguageFont(state.languageInfo), context)
                        : ResolveEntry(new TagTextFontInfoBuildAdapter(titleFont), context)));

                    // When the list shares the title font, the column font is searched in the
                    // title fonts. Otherwise it is searched in the list fonts.
                    columnFinded = GetIsListFontSameAsTitle(rs)
                        ? ((IEnumerable<LocalizedFontData>)GetTitleFonts(rs)).FirstOrDefault(state.MatchesLanguageSecond)
                        : ((IEnumerable<LocalizedFontData>)GetListFonts(rs)).FirstOrDefault(state.MatchesLanguageThird);
                }
                else
                {
                    // A blank TFont fills the title slot even when the title is hidden, so the
                    // title list stays aligned with the column list and the languages.
                    cmpList.TitleFonts.Add(new TFont());
                    columnFinded = ((IEnumerable<LocalizedFontData>)GetListFonts(rs)).FirstOrDefault(state.MatchesLanguageFourth);
                }

                // The column font falls back to the language default in the same way as the title
                // font.
                var columnFont = columnFinded == null ? null : (NewFontData)GetLocalizedFontValue(columnFinded);
                cmpList.ColumnFonts.Add((TFont)(columnFont == null
                    ? ResolveEntry(GetLanguageFont(state.languageInfo), context)
                    : ResolveEntry(new TagTextFontInfoBuildAdapter(columnFont), context)));
            }
        }

        public static ListItmInfOffsTab BuildListItemOffsets(this object rsd, object hmiObj, object hexType)
        {
            var matcher = new RecipeSettingMatcher();
            //将配方数据进行转换
            matcher.RecipeSetting = (RecipeSettingData)rsd;
            RegisterGroupMap(new Dictionary<Guid, List<string>>());

            ListItmInfOffsTab rl = new ListItmInfOffsTab();
            var listAllItem = new List<FormulaDataModel>();
            var groupMemberItems = new HashSet<FormulaDataModel>();

            var hc = ((IFormulaResolver)GetSourceValue(GetServices(hmiObj))).GetFormulas().FirstOrDefault(matcher.MatchesRecipe);
            var formulaItems = hc == null ? null : ((FormulaDataPropertyModel)GetFormulaDataInfoValue(hc)).FormulaDataInfos;

            // With no matching formula, or no data infos on it, an empty table is returned.
            if (formulaItems == null)
            {
                return rl;
            }

            for (int i = 0; i < GetFormulaDataCount(formulaItems); i++)
            {
                // Plain items are copied as they are. Each data group is replaced by one new
                // FormulaDataModel per group member, which takes that member's type, format and
                // limits.
                if (!GetIsDataGroup(formulaItems[i]))
                {
                    listAllItem.Add(formulaItems[i]);
                    continue;
                }

                foreach (var reciptGroupDataInfoDto in formulaItems[i].GroupFormulaData)
                {
                    var formulaDataItem = new FormulaDataModel();
                    SetFormulaGroupId(formulaDataItem, GetGroupId(reciptGroupDataInfoDto));
                    SetFormulaGroupName(formulaDataItem, GetGroupName(reciptGroupDataInfoDto));
                    SetFormulaDataType(formulaDataItem, ConvertToDataType(GetDataTypeDto(reciptGroupDataInfoDto)));
                    SetFormulaIsLeadZero(formulaDataItem, GetGroupIsLeadZero(reciptGroupDataInfoDto));
                    SetFormulaDecimalPlace(formulaDataItem, GetGroupDecimalPlace(reciptGroupDataInfoDto));
                    SetFormulaIntegerPlace(formulaDataItem, GetGroupIntegerPlace(reciptGroupDataInfoDto));
                    SetFormulaMinLimit(formulaDataItem, new VariableData((VariableDto)GetGroupMinLimit(reciptGroupDataInfoDto)));
                    SetFormulaMaxLimit(formulaDataItem, new VariableData((VariableDto)GetGroupMaxLimit(reciptGroupDataInfoDto)));
                    listAllItem.Add(formulaDataItem);
                    // Group-generated items are recorded here, so the offset step can tell them
                    // apart from plain items.
                    groupMemberItems.Add(formulaDataItem);
                }
            }

            var usedItems = ((IEnumerable<RecipeItemSettingData>)GetRecipeItemSettingList(matcher.RecipeSetting))
                .Where(PredicateCache.Instance.IsItemInUseForFilter);

            foreach (var recipeItem in usedItems)
            {
                var filter = new RecipeItemFilter();
                filter.RecipeItem = recipeItem;

                FormulaDataModel first = listAllItem.FirstOrDefault(filter.MatchesFormulaDataItem);

                if (first != null)
                {
                    // The stored position is 1-based: a match at list index 2 gives a groupIndex
                    // of 3.
                    int groupIndex = listAllItem.IndexOf(first) + 1;
                    // For a group member, index is this setting's position among all settings that
                    // the same filter matches, including settings not in use. For example, the
                    // third such setting gives 2. Plain items always get 0.
                    int index = groupMemberItems.Contains(first)
                        ? ((IEnumerable<RecipeItemSettingData>)GetRecipeItemSettingList(matcher.RecipeSetting))
                            .Where(filter.MatchesRecipeItemData).ToList().IndexOf(filter.RecipeItem)
                        : 0;
                    rl.References.Add(BuildListItemInfo(filter.RecipeItem, IsLabelUsed(GetRecipeCommonSetting(matcher.RecipeSetting)), groupIndex, index, hmiObj, hexType, GetIsColumnSpacingSame(GetRecipeCommonSetting(matcher.RecipeSetting))));
                }
                else if (AreGuidsEqual(GetItemId(filter.RecipeItem), Guid.Empty))
                {
                    rl.References.Add(BuildListItemInfo(filter.RecipeItem, IsLabelUsed(GetRecipeCommonSetting(matcher.RecipeSetting)), 0, 0, hmiObj, hexType, GetIsColumnSpacingSame(GetRecipeCommonSetting(matcher.RecipeSetting))));
                }
            }

            return rl;
        }
    }
}
