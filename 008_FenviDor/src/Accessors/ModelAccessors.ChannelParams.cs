/*
 * Counts the used items of a recipe display and grows its search address block to fit them. It
 * also builds the channel parameter table for a recipe setting by matching each used item to
 * formula data from the registry found in the context services. BuildFormulaReferences flattens
 * the formula data, expanding each data group into standalone models, and then calls
 * CreateChannelParam once per used item. CreateChannelParam packs alignment, edit state, lead
 * zero, string encoding and data type into a flag word, stores the formula and group indices, and
 * builds an alarm range. Along the way it writes data type, digit counts and numeric limits back
 * into the recipe items, so the passed settings are changed as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Formula;
using FenviDor;
using FormulaRegistries;
using AlarmLimits;

namespace Accessors
{
    internal static partial class ModelAccessors
    {
        /// <summary>
        /// Returns the number of items that pass the IsUseSelected predicate, or 0 when the GUI
        /// query is not in use. When the needed words exceed the occupied word count, it also
        /// enlarges the search address's occupied words and length.
        /// </summary>
        private static int CountRecipeItems(object display, object context)
        {
            DisplayState state = new DisplayState();
            state.obj = (RecipeDisplayModel)display;
            // With the query off, nothing is counted and the search address is left unchanged.
            if (!GetUseQuery(GetGuiQuery(GetRecipeQuery(state.obj))))
            {
                return 0;
            }

            // The predicate is stored in a static cache field on first use, so later calls reuse
            // the same delegate.
            int cnt = ((IEnumerable<RecipeItemSettingData>)GetRecipeItemSettingList(GetRecipeSetting(state.obj)))
                .Count(DelegateCache.ItemUsePredicate ?? (DelegateCache.ItemUsePredicate = new Func<RecipeItemSettingData, bool>(DelegateCache.Instance.IsUseSelected)));

            object info = GetSearchAddress(GetGuiQuery(GetRecipeQuery(state.obj)));
            DataType? dataType = ((AddressData)info).DataType;
            // An address with no data type is treated as Int, and its word size then depends on
            // what IsDoubleWordType returns for Int.
            DataType unitDataType = dataType.HasValue ? dataType.GetValueOrDefault() : DataType.Int;
            int wordsPerItem = IsDoubleWordType(unitDataType) ? 2 : 1;

            FormulaModel formula = ((IFormulaRegistry)GetSourceValue(GetServices(context))).GetFormulas()
                .FirstOrDefault(new Func<FormulaModel, bool>(state.IsMatchingRecipeSetting));
            // If no formula matches the recipe setting, the formula length defaults to 1.
            int formulaLength = formula != null ? GetFormulaLength(GetNormalInfo(formula)) : 1;

            // The column count is the larger of twice (count minus one) and the formula length.
            // For example, 5 items and a formula length of 6 give max(8, 6) = 8. With 0 items the
            // first term is -2, so the formula length wins.
            int recipeItemsColumn = (cnt - 1) * 2 > formulaLength ? (cnt - 1) * 2 : formulaLength;
            // If the block already holds enough words it is kept as is. This check compares
            // columns times words per item, and the values written below use the same word count.
            if (recipeItemsColumn * wordsPerItem <= GetOccupiedWord(info))
            {
                return cnt;
            }

            // When occupied words and address length differ, the length is kept at half the words.
            // For example, 8 columns of a one-word type give 8 words and a length of 4. When they
            // are equal, both are set to that word count.
            if (GetOccupiedWord(info) != GetAddressLength(info))
            {
                SetOccupiedWord(info, recipeItemsColumn * wordsPerItem);
                SetAddressLength(info, recipeItemsColumn * wordsPerItem / 2);
            }
            else
            {
                // For example, 8 columns of a two-word type with equal values set both the
                // occupied words and the length to 16.
                SetOccupiedWord(info, recipeItemsColumn * wordsPerItem);
                SetAddressLength(info, recipeItemsColumn * wordsPerItem);
            }
            return cnt;
        }

        /// <summary>
        /// Returns one channel parameter per used item, skipping the first entry of the item list.
        /// Each processed item gets its data type, digit counts, lead zero and limits overwritten
        /// from its matching formula data.
        /// </summary>
        public static LstChnPrmOffsTab BuildFormulaReferences(this object recipeSetting, object context)
        {
            RecipeInfoFilter filter = new RecipeInfoFilter();
            filter.info = (RecipeSettingData)recipeSetting;
            LstChnPrmOffsTab offsTab = new LstChnPrmOffsTab();
            // Skip(1) is lazy, so the item list is only read when the enumerator below walks it.
            IEnumerable<RecipeItemSettingData> enumerable = ((IEnumerable<RecipeItemSettingData>)GetRecipeItemSettingList(filter.info)).Skip(1);

            // With no recipe set there is no formula to reference, as BuildRecipeComponent skips
            // the formula id then.
            if (!filter.info.RecipeId.HasValue)
            {
                return offsTab;
            }

            object registry = GetSourceValue(GetServices(context));
            GetFormulaIdByGuid(registry, filter.info.RecipeId.Value);
            // A recipe id that matches no formula references nothing either, as the
            // FirstOrDefault lookup in CountRecipeItems allows.
            FormulaModel recipeFormula = ((IFormulaRegistry)registry).GetFormulas()
                .FirstOrDefault(new Func<FormulaModel, bool>(filter.IsMatchingRecipeInfo));
            if (recipeFormula == null)
            {
                return offsTab;
            }
            List<FormulaDataModel> temps = ((FormulaDataPropertyModel)GetFormulaDataInfo(recipeFormula)).FormulaDataInfos;

            List<FormulaDataModel> recipeItemFormulaData = new List<FormulaDataModel>();
            // Builds a flat list of formula data. Plain entries are added as they are, and each
            // group is replaced by one new model per group member, in order. An item's position in
            // this list, plus one, becomes its formulaIndex.
            for (int index = 0; index < GetModelListCount(temps); index++)
            {
                if (!GetIsDataGroup(temps[index]))
                {
                    recipeItemFormulaData.Add(temps[index]);
                    continue;
                }

                foreach (ReciptGroupDataInfoDto dto in temps[index].GroupFormulaData)
                {
                    FormulaDataModel groupData = new FormulaDataModel();
                    SetModelId(groupData, GetGroupId(dto));
                    SetModelName(groupData, GetGroupName(dto));
                    // A group member's data type is converted with ConvertDataType rather than
                    // copied directly.
                    SetModelDataType(groupData, ConvertDataType(GetGroupDataType(dto)));
                    SetModelIsLeadZero(groupData, GetGroupIsLeadZero(dto));
                    SetModelDecimalPlace(groupData, GetGroupDecimalPlace(dto));
                    SetModelIntegerPlace(groupData, GetGroupIntegerPlace(dto));
                    SetModelIsNumericalLimit(groupData, GetGroupIsNumericalLimit(dto));
                    // The min and max limits are wrapped in new VariableData objects built from
                    // the group member's limit DTOs.
                    SetModelMinLimit(groupData, new VariableData((FenviDor.Components.Common.VariableDto)GetGroupMinLimit(dto)));
                    SetModelMaxLimit(groupData, new VariableData((FenviDor.Components.Common.VariableDto)GetGroupMaxLimit(dto)));
                    recipeItemFormulaData.Add(groupData);
                }
            }

            // The enumerator is walked by hand and disposed in finally, which matches what a
            // foreach would do.
            IEnumerator<RecipeItemSettingData> enumerator = enumerable.GetEnumerator();
            try
            {
                while (AdvanceEnumerator(enumerator))
                {
                    RecipeItemMatcher matcher = new RecipeItemMatcher();
                    matcher.recipeDataItem = enumerator.Current;
                    // Unused items produce no reference, so the table only holds entries for used
                    // items after the first.
                    if (!GetItemIsUse(matcher.recipeDataItem))
                    {
                        continue;
                    }

                    // If no formula data matches, a String-typed placeholder is used. It is not in
                    // the list, so IndexOf returns -1 and formulaIndex becomes 0; a match at
                    // position 2 gives 3.
                    FormulaDataModel formula = recipeItemFormulaData.FirstOrDefault(new Func<FormulaDataModel, bool>(matcher.MatchesFormula));
                    if (formula == null)
                    {
                        formula = new FormulaDataModel();
                        SetModelDataType(formula, DataType.String);
                    }
                    int formulaIndex = recipeItemFormulaData.IndexOf(formula) + 1;
                    SetItemDataType(matcher.recipeDataItem, GetModelDataType(formula));

                    // Bit and String items get zero digit counts and no lead zero, and keep their
                    // existing limits. Other types copy digits, lead zero and limits from the
                    // formula data.
                    if (GetItemDataType(matcher.recipeDataItem) == DataType.Bit || GetItemDataType(matcher.recipeDataItem) == DataType.String)
                    {
                        SetItemDecimalPlace(matcher.recipeDataItem, 0);
                        SetItemIntegerPlace(matcher.recipeDataItem, 0);
                        SetItemIsLeadZero(matcher.recipeDataItem, false);
                    }
                    else
                    {
                        SetItemDecimalPlace(matcher.recipeDataItem, GetModelDecimalPlace(formula));
                        SetItemIntegerPlace(matcher.recipeDataItem, GetModelIntegerPlace(formula));
                        SetItemIsLeadZero(matcher.recipeDataItem, GetModelIsLeadZero(formula));
                        SetNumericMaxLimit(GetItemNumericLimit(matcher.recipeDataItem), GetModelMaxLimit(formula));
                        SetNumericMinLimit(GetItemNumericLimit(matcher.recipeDataItem), GetModelMinLimit(formula));
                        SetNumericUseLimit(GetItemNumericLimit(matcher.recipeDataItem), GetModelIsNumericalLimit(formula));
                    }

                    // For a group formula, the index is this item's position among all items in
                    // the full list (the first one included) that satisfy MatchesRecipeItem. A
                    // non-group formula uses 0.
                    int groupIndex = GetIsDataGroup(formula)
                        ? ((IEnumerable<RecipeItemSettingData>)GetRecipeItemSettingList(filter.info))
                            .Where(new Func<RecipeItemSettingData, bool>(matcher.MatchesRecipeItem))
                            .ToList()
                            .IndexOf(matcher.recipeDataItem)
                        : 0;

                    // The alignment comes from the first font of either the title fonts or the
                    // list fonts. First throws if that collection is empty.
                    object fonts = GetIsListFontSameAsTitle(GetRecipeCommonSetting(filter.info))
                        ? GetTitleFonts(GetRecipeCommonSetting(filter.info))
                        : GetListFonts(GetRecipeCommonSetting(filter.info));

                    offsTab.References.Add(CreateChannelParam(
                        matcher.recipeDataItem,
                        filter.info.RecipeId,
                        GetFontAlignment(GetLocalizedFont(((IEnumerable<LocalizedFontData>)fonts).First())),
                        GetIsUseUnicode(GetRecipeCommonSetting(filter.info)),
                        GetIsHighLowExchange(GetRecipeCommonSetting(filter.info)),
                        context,
                        GetIsGbHighLowExchange(GetRecipeCommonSetting(filter.info)),
                        formulaIndex,
                        groupIndex,
                        GetModelDataType(formula)));
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    DisposeResource(enumerator);
                }
            }
            return offsTab;
        }

        /// <summary>
        /// Builds one channel parameter from a recipe item. It may overwrite the item's integer
        /// places, decimal places and numeric limits to match what is encoded.
        /// </summary>
        public static LstChnPrm CreateChannelParam(
            this object recipeItem,
            Guid? recipeId,
            FontAlignment alignment,
            bool isUseUnicode,
            bool isHighLowExchange,
            object context,
            bool isGbHighLowExchange,
            int formulaIndex,
            int groupIndex,
            DataType dataType)
        {
            RecipeItemSettingData obj = (RecipeItemSettingData)recipeItem;
            LstChnPrm lstChnPrm = new LstChnPrm();
            // Left sets value 1 and Right sets 2, while Center leaves those bits clear. Any other
            // alignment throws InvalidOperationException, with the value in the message.
            switch (alignment)
            {
                case FontAlignment.Left:
                    lstChnPrm._flag |= 1U;
                    break;
                case FontAlignment.Right:
                    lstChnPrm._flag |= 2U;
                    break;
                case FontAlignment.Center:
                    lstChnPrm._flag |= 0U;
                    break;
                default:
                    throw new InvalidOperationException("对齐方式数据异常:" + alignment);
            }
            // Items that cannot be edited set value 4096 (bit 12).
            if (!obj.IsEdit)
                lstChnPrm._flag |= 4096U;
            if (obj.IsLeadZero)
                lstChnPrm._flag |= 16U;
            // For strings, high-low exchange (32) takes precedence over Unicode (64), so when both
            // are set only 32 is stored. The GB exchange flag (128) is independent of both. String
            // parameters never set _nInts or _nDecs.
            if (dataType == DataType.String)
            {
                if (isHighLowExchange)
                    lstChnPrm._flag |= 32U;
                else if (isUseUnicode)
                    lstChnPrm._flag |= 64U;
                if (isGbHighLowExchange)
                    lstChnPrm._flag |= 128U;
            }
            else if (dataType != DataType.Bit)
            {
                // Int, Int32, Float, Double and Int64 store the integer places plus one, so 3
                // places become 4. Other numeric types store at least 1 integer place and write
                // that 1 back to the item when it was 0.
                switch (dataType)
                {
                    case DataType.Int:
                    case DataType.Int32:
                    case DataType.Float:
                    case DataType.Double:
                    case DataType.Int64:
                        lstChnPrm._nInts = (uint)(obj.IntergerPlace + 1);
                        break;
                    default:
                        if (obj.IntergerPlace == 0)
                            obj.IntergerPlace = 1;
                        lstChnPrm._nInts = (uint)obj.IntergerPlace;
                        break;
                }
                lstChnPrm._nDecs = (uint)obj.DecimalPlace;
            }
            else
            {
                // Bit items are forced to 1 integer place and 0 decimals, both written back to the
                // item, and also set value 1024.
                obj.IntergerPlace = 1;
                lstChnPrm._nInts = (uint)obj.IntergerPlace;
                obj.DecimalPlace = 0;
                lstChnPrm._nDecs = (uint)obj.DecimalPlace;
                lstChnPrm._flag |= 1024U;
            }
            // The group index is written at bit offset 16 with width 16, and the formula index at
            // offset 0 with width 16, both within _iChs.
            Torvoto.BitHelper.SetBits(ref lstChnPrm._iChs, 16, 16, groupIndex);
            Torvoto.BitHelper.SetBits(ref lstChnPrm._iChs, 0, 16, formulaIndex);
            // Bit 13 of the flag is set for every parameter, whatever the data type.
            Torvoto.BitHelper.SetBitOn(ref lstChnPrm._flag, 13);
            // Bit items always use limits, and the branch below replaces their limits with the
            // constants 0 and 1.
            if (dataType == DataType.Bit)
                obj.NumericLimit.UseLimit = true;
            if (obj.NumericLimit.UseLimit && dataType != DataType.String)
            {
                if (dataType == DataType.Bit)
                {
                    obj.NumericLimit.MinLimit = new VariableData(new FenviDor.Components.Common.VariableDto()
                    {
                        VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                        Constant = 0
                    });
                    obj.NumericLimit.MaxLimit = new VariableData(new FenviDor.Components.Common.VariableDto()
                    {
                        VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                        Constant = 1
                    });
                }
                // The alarm range is built from the item's limits, which for Bit are the 0 and 1
                // constants just written.
                lstChnPrm._alm = AlarmRangeFactory.BuildAlarmRange(obj.NumericLimit, context, dataType);
            }
            else
            {
                // Only String reaches the empty case, because Bit always takes the branch above;
                // _alm then stays at its default. Numeric types without limits get min and max
                // constants derived from their digit counts by DataTypeHelper. Those constants are
                // written into the item and used to build the alarm range.
                switch (dataType)
                {
                    case DataType.String:
                    case DataType.Bit:
                        break;
                    default:
                        object minValue;
                        object maxValue;
                        DataTypeHelper.GetMinMaxValue(out minValue, out maxValue, obj.IntergerPlace, obj.DecimalPlace, dataType);
                        obj.NumericLimit.MinLimit = new VariableData(new FenviDor.Components.Common.VariableDto()
                        {
                            VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                            Constant = minValue
                        });
                        obj.NumericLimit.MaxLimit = new VariableData(new FenviDor.Components.Common.VariableDto()
                        {
                            VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                            Constant = maxValue
                        });
                        lstChnPrm._alm = AlarmRangeFactory.BuildAlarmRange(obj.NumericLimit, context, dataType);
                        break;
                }
            }
            return lstChnPrm;
        }
    }
}
