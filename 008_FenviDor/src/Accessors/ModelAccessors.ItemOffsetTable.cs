/*
 * Turns recipe settings into build-side list data: flag bits and per-language fonts on a TCmpList,
 * and an offset table that ties each selected recipe item to a position among the formula's data
 * entries. ApplyFlags and AddLocalizedFonts read settings from source and write into the same
 * TCmpList target. BuildItemOffsetTable finds the recipe's formula through the registry in context
 * and flattens grouped data into one list. It then emits one reference for each selected item that
 * it can place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using FenviDor.Build.Adapter;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Common;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Formula;
using FormulaRegistries;

namespace Accessors
{
    internal static partial class ModelAccessors
    {
        /// <summary>
        /// Only ORs bits in and never clears any, so bits already on the target stay set. The bits
        /// are 64 (bit 6) when the title is shown, 128 (bit 7) when the list font equals the title
        /// font, 2048 (bit 11) always, bit 22 for equal column spacing and bit 23 when printing is
        /// used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ApplyFlags(object source, object target)
        {
            TCmpList list = (TCmpList)target;
            if (GetIsShowTitle(GetRecipeCommonSetting(GetRecipeSetting(source))))
            {
                list._flag |= 64U;
            }
            if (GetIsListFontSameAsTitle(GetRecipeCommonSetting(GetRecipeSetting(source))))
            {
                list._flag |= 128U;
            }
            list._flag |= 2048U;
            if (GetIsColumnSpacingSame(GetRecipeCommonSetting(GetRecipeSetting(source))))
            {
                BitHelper.SetBitOn(ref list._flag, 22);
            }
            if (GetUsePrintting(GetPrintingSettingInfo(GetTableDrawing(source))))
            {
                BitHelper.SetBitOn(ref list._flag, 23);
            }
        }

        /// <summary>
        /// Appends exactly one TitleFonts entry and one ColumnFonts entry for each configured
        /// language, so both lists stay parallel to the language order. When the title is hidden,
        /// an empty TFont fills the title slot so that the indexes still line up.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AddLocalizedFonts(this object source, object target, object context)
        {
            TCmpList list = (TCmpList)target;
            IEnumerable<IReadonlyLanguageConfigItem> languages = ((IReadonlyLanguageConfigService)ReadSource(GetServices(context))).Languages;
            foreach (IReadonlyLanguageConfigItem language in languages)
            {
                // A new matcher is made for each language because its match methods read
                // languageInfo, which must be the current language.
                LanguageFontMatcher matcher = new LanguageFontMatcher();
                matcher.languageInfo = language;

                LocalizedFontData columnFont;
                if (GetIsShowTitle(source))
                {
                    LocalizedFontData titleFont = ((IEnumerable<LocalizedFontData>)GetTitleFonts(source)).FirstOrDefault(matcher.MatchesLanguageFirst);
                    list.TitleFonts.Add(ToBuildFont(titleFont, matcher, context));

                    // When the list shares the title font, the column font is taken from the title
                    // fonts rather than from the list fonts.
                    if (GetIsListFontSameAsTitle(source))
                    {
                        columnFont = ((IEnumerable<LocalizedFontData>)GetTitleFonts(source)).FirstOrDefault(matcher.MatchesLanguageSecond);
                    }
                    else
                    {
                        columnFont = ((IEnumerable<LocalizedFontData>)GetListFonts(source)).FirstOrDefault(matcher.MatchesLanguageThird);
                    }
                }
                else
                {
                    list.TitleFonts.Add(new TFont());
                    columnFont = ((IEnumerable<LocalizedFontData>)GetListFonts(source)).FirstOrDefault(matcher.MatchesLanguageFourth);
                }

                list.ColumnFonts.Add(ToBuildFont(columnFont, matcher, context));
            }
        }

        /// <summary>
        /// Falls back to the language's own font when no localized entry matched or the entry has
        /// no face. Otherwise the face is wrapped in an adapter. Both paths resolve through
        /// ResolveBinary with the same context.
        /// </summary>
        private static TFont ToBuildFont(LocalizedFontData fontData, LanguageFontMatcher matcher, object context)
        {
            NewFontData face = fontData != null ? (NewFontData)GetLocalizedFontFace(fontData) : null;
            return (TFont)(face == null
                ? ResolveBinary(GetLanguageFont(matcher.languageInfo), context)
                : ResolveBinary(new TagTextFontInfoBuildAdapter(face), context));
        }

        /// <summary>
        /// Builds the table in two passes: first a flat list of data models from the formula whose
        /// id matches the recipe, then one reference for each selected recipe item, with that
        /// item's 1-based data index and its index within its group.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ListItmInfOffsTab BuildItemOffsetTable(this object source, object context, object options)
        {
            RecipeContext recipe = new RecipeContext();
            recipe.info = (RecipeSettingData)source;
            // Starts each build with a fresh empty reference map.
            ResetReferenceMap(new Dictionary<Guid, List<string>>());
            ListItmInfOffsTab table = new ListItmInfOffsTab();
            List<FormulaDataModel> dataModels = new List<FormulaDataModel>();
            HashSet<FormulaDataModel> groupMembers = new HashSet<FormulaDataModel>();

            FormulaModel formula = ((IFormulaRegistry)GetSourceValue(GetServices(context))).GetFormulas().FirstOrDefault(recipe.MatchesRecipeId);
            List<FormulaDataModel> formulaData = formula != null
                ? ((FormulaDataPropertyModel)GetFormulaDataInfo2(formula)).FormulaDataInfos
                : null;
            // With no matching formula, or one without data, the table is returned empty.
            if (formulaData == null)
            {
                return table;
            }

            // Plain entries are copied as they are. A group entry is not added itself; each of its
            // members becomes a new model, and groupMembers records these so that later lookups
            // can tell them apart.
            for (int index = 0; index < GetModelListCount(formulaData); index++)
            {
                if (!GetIsDataGroup(formulaData[index]))
                {
                    dataModels.Add(formulaData[index]);
                    continue;
                }

                foreach (ReciptGroupDataInfoDto group in formulaData[index].GroupFormulaData)
                {
                    FormulaDataModel groupModel = new FormulaDataModel();
                    SetModelId(groupModel, GetGroupId(group));
                    SetModelName(groupModel, GetGroupName(group));
                    SetModelDataType(groupModel, ConvertDataType(GetGroupDataType(group)));
                    SetModelIsLeadZero(groupModel, GetGroupIsLeadZero(group));
                    SetModelDecimalPlace(groupModel, GetGroupDecimalPlace(group));
                    SetModelIntegerPlace(groupModel, GetGroupIntegerPlace(group));
                    SetModelMinLimit(groupModel, new VariableData((VariableDto)GetGroupMinLimit(group)));
                    SetModelMaxLimit(groupModel, new VariableData((VariableDto)GetGroupMaxLimit(group)));
                    dataModels.Add(groupModel);
                    groupMembers.Add(groupModel);
                }
            }

            // Only items that pass the IsUseSelectedAlt filter produce references.
            IEnumerable<RecipeItemSettingData> items = ((IEnumerable<RecipeItemSettingData>)GetRecipeItemSettingList(recipe.info)).Where(DelegateCache.Instance.IsUseSelectedAlt);
            foreach (RecipeItemSettingData current in items)
            {
                ItemOffsetState state = new ItemOffsetState();
                state.item = current;

                FormulaDataModel dataModel = dataModels.FirstOrDefault(state.MatchesFormulaDataId);
                if (dataModel != null)
                {
                    // One-based, so a model found at position 2 gives 3. Zero is used for items
                    // that have no data match.
                    int dataIndex = dataModels.IndexOf(dataModel) + 1;
                    int itemIndex = 0;
                    if (GetIsDataGroup(dataModel) || groupMembers.Contains(dataModel))
                    {
                        // Counts position among all recipe items (unfiltered) with the same id. If
                        // three items share an id and this is the second, itemIndex is 1. For data
                        // outside groups it stays 0.
                        itemIndex = ((IEnumerable<RecipeItemSettingData>)GetRecipeItemSettingList(recipe.info)).Where(state.MatchesRecipeItemId).ToList().IndexOf(state.item);
                    }
                    table.References.Add(BuildRecipeListItem(state.item, GetUseLabel(GetRecipeCommonSetting(recipe.info)), dataIndex, itemIndex, context, options, GetIsColumnSpacingSame(GetRecipeCommonSetting(recipe.info))));
                }
                else if (GuidEquals(GetRecipeItemId(state.item), Guid.Empty))
                {
                    // Items with no matching data model are kept only when their id is empty, with
                    // both indexes 0. Other unmatched items are dropped.
                    table.References.Add(BuildRecipeListItem(state.item, GetUseLabel(GetRecipeCommonSetting(recipe.info)), 0, 0, context, options, GetIsColumnSpacingSame(GetRecipeCommonSetting(recipe.info))));
                }
            }

            // References are returned in the order of the selected recipe items.
            return table;
        }
    }
}
