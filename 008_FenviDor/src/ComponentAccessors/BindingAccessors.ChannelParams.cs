/*
 * Sizes and encodes the channel parameters of a recipe list component for the build.
 * CountRecipeItems counts the recipe items in use and, when the query's search address is too
 * short for them, enlarges the address's occupied words and length. BuildChannelOffsets flattens
 * the matched formula's data entries, expanding groups into one entry per member, into an indexed
 * list. For each used item after the first, it copies type, places and limits from the matching
 * entry and passes the result to CreateChannelParam. CreateChannelParam packs alignment, edit,
 * encoding and type options into flag bits, sets digit counts and channel indexes, and builds the
 * alarm range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Formula;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using AlarmRangeBuilding;
using WKFJ66AXZlERFBiB7RS;

namespace ComponentAccessors
{
    static partial class BindingAccessors
    {
        /// <summary>
        /// Returns the number of items in use, or 0 when the recipe's GUI query is unused. As a
        /// side effect, it may grow the search address so it can hold them.
        /// </summary>
        private static int CountRecipeItems(object a, object b)
        {
            var display = new DisplayState();
            display.Display = (RecipeDisplayModel)a;

            if (!IsQueryUsed(GetGuiQuery(GetRecipeQuery(display.Display))))
            {
                return 0;
            }

            int itemCount = ((IEnumerable<RecipeItemSettingData>)GetRecipeItemSettingList(GetRecipeSetting(display.Display)))
                .Count(PredicateCache.Instance.IsItemInUse);

            var searchAddress = GetSearchAddress(GetGuiQuery(GetRecipeQuery(display.Display)));
            FenviDor.Hmi.DataType? addressDataType = ((AddressData)searchAddress).DataType;
            // A missing data type is treated as Bin16, which gives one word per item unless
            // IsDoubleWordType says Bin16 is double-word.
            int wordsPerItem = IsDoubleWordType(addressDataType ?? FenviDor.Hmi.DataType.Bin16) ? 2 : 1;

            var firstFormulaModel = ((IFormulaResolver)GetSourceValue(GetServices(b))).GetFormulas()
                .FirstOrDefault(display.MatchesFormulaId);
            // Without a matching formula the formula length counts as 1.
            int formulaLength = firstFormulaModel != null ? GetFormulaLength(GetNormalInfo(firstFormulaModel)) : 1;

            // The larger of two words per item beyond the first and the formula length. Example: 4
            // items give 6, a formula length of 5 keeps 6, and double-word items need 12 words.
            // With 0 items the first term is -2, so the formula length is used.
            int requiredWords = (itemCount - 1) * 2 > formulaLength ? (itemCount - 1) * 2 : formulaLength;
            // The address is left unchanged when it already occupies enough words.
            if (requiredWords * wordsPerItem <= GetOccupiedWord(searchAddress))
            {
                return itemCount;
            }

            // When the occupied words and the address length differ, the length is set to half the
            // words (12 words give length 6). When they are equal, both are set to the same count.
            if (GetOccupiedWord(searchAddress) != GetAddressLength(searchAddress))
            {
                SetOccupiedWord(searchAddress, requiredWords * wordsPerItem);
                SetAddressLength(searchAddress, requiredWords * wordsPerItem / 2);
            }
            else
            {
                SetOccupiedWord(searchAddress, requiredWords * wordsPerItem);
                SetAddressLength(searchAddress, requiredWords * wordsPerItem);
            }

            return itemCount;
        }

        /// <summary>
        /// Builds the channel parameter table for a recipe setting. It returns an empty table when
        /// no recipe is set or no formula matches. Items are read from the setting, and their data
        /// type, places and limits are overwritten from the formula.
        /// </summary>
        public static FenviDor.Build.Common.Structs.LstChnPrmOffsTab BuildChannelOffsets(this object a, object b)
        {
            var setting = new SettingState();
            setting.Setting = (RecipeSettingData)a;

            var lstFrmPrm = new FenviDor.Build.Common.Structs.LstChnPrmOffsTab();

            // The first item setting is skipped, so it never gets a channel entry.
            var dataItemSettings = ((IEnumerable<RecipeItemSettingData>)GetRecipeItemSettingList(setting.Setting)).Skip(1);

            // With no recipe set there is no formula to reference.
            if (!setting.Setting.RecipeId.HasValue)
            {
                return lstFrmPrm;
            }

            object resolver = GetSourceValue(GetServices(b));
            GetFormulaIdByGuid(resolver, setting.Setting.RecipeId.Value);

            // A stored recipe that matches no formula references nothing either.
            var formulaModel = ((IFormulaResolver)GetSourceValue(GetServices(b))).GetFormulas().FirstOrDefault(setting.MatchesStoredRecipe);
            if (formulaModel == null)
            {
                return lstFrmPrm;
            }
            var formulaDataInfos = ((FormulaDataPropertyModel)GetFormulaDataInfo(formulaModel)).FormulaDataInfos;

            // Flattens the formula data. Plain entries are added as they are. Each group entry is
            // replaced by one new model per group member, copying the member's id, name, type,
            // places and limits. List order sets the channel indexes below.
            var lst = new List<FormulaDataModel>();
            for (int i = 0; i < GetFormulaDataCount(formulaDataInfos); i++)
            {
                if (!GetIsDataGroup(formulaDataInfos[i]))
                {
                    lst.Add(formulaDataInfos[i]);
                    continue;
                }
                foreach (ReciptGroupDataInfoDto moduleInfo in formulaDataInfos[i].GroupFormulaData)
                {
                    FormulaDataModel formulaDataModel = new FormulaDataModel();
                    SetFormulaGroupId(formulaDataModel, GetGroupId(moduleInfo));
                    SetFormulaGroupName(formulaDataModel, GetGroupName(moduleInfo));
                    SetFormulaDataType(formulaDataModel, ConvertToDataType(GetDataTypeDto(moduleInfo)));
                    SetFormulaIsLeadZero(formulaDataModel, GetGroupIsLeadZero(moduleInfo));
                    SetFormulaDecimalPlace(formulaDataModel, GetGroupDecimalPlace(moduleInfo));
                    SetFormulaIntegerPlace(formulaDataModel, GetGroupIntegerPlace(moduleInfo));
                    SetFormulaIsNumericalLimit(formulaDataModel, GetGroupIsNumericalLimit(moduleInfo));
                    SetFormulaMinLimit(formulaDataModel,
                        new VariableData((FenviDor.Components.Common.VariableDto)GetGroupMinLimit(moduleInfo)));
                    SetFormulaMaxLimit(formulaDataModel,
                        new VariableData((FenviDor.Components.Common.VariableDto)GetGroupMaxLimit(moduleInfo)));
                    lst.Add(formulaDataModel);
                }
            }

            // Unused items are skipped, so gaps in use leave no entries in the table.
            foreach (RecipeItemSettingData recipeDataItem in dataItemSettings)
            {
                var itemState = new ItemState();
                itemState.recipeDataItem = recipeDataItem;

                if (!GetIsUse(recipeDataItem))
                {
                    continue;
                }

                var formulaData = lst.FirstOrDefault(itemState.MatchesFormulaItem);
                // An item with no matching formula entry gets a bare String-typed model. IndexOf
                // then returns -1, so its channel index becomes 0.
                if (formulaData == null)
                {
                    formulaData = new FormulaDataModel();
                    SetFormulaDataType(formulaData, FenviDor.Hmi.DataType.String);
                }

                // Channel indexes are 1-based positions in the flattened list. For example, the
                // third flattened entry gives 3.
                int channelIndex = lst.IndexOf(formulaData) + 1;

                SetRecipeItemDataType(recipeDataItem, GetFormulaDataType(formulaData));
                // Bool and String items carry no places or lead zeros. Only other types take
                // places, lead zero and numeric limits from the formula.
                if (GetRecipeItemDataType(recipeDataItem) == FenviDor.Hmi.DataType.Bool
                    || GetRecipeItemDataType(recipeDataItem) == FenviDor.Hmi.DataType.String)
                {
                    SetRecipeItemDecimalPlace(recipeDataItem, 0);
                    SetRecipeItemIntegerPlace(recipeDataItem, 0);
                    SetRecipeItemIsLeadZero(recipeDataItem, false);
                }
                else
                {
                    SetRecipeItemDecimalPlace(recipeDataItem, GetFormulaDecimalPlace(formulaData));
                    SetRecipeItemIntegerPlace(recipeDataItem, GetFormulaIntegerPlace(formulaData));
                    SetRecipeItemIsLeadZero(recipeDataItem, GetFormulaIsLeadZero(formulaData));
                    SetNumericLimitMax(GetNumericLimit(recipeDataItem), GetFormulaMaxLimit(formulaData));
                    SetNumericLimitMin(GetNumericLimit(recipeDataItem), GetFormulaMinLimit(formulaData));
                    SetNumericLimitUse(GetNumericLimit(recipeDataItem), GetFormulaIsNumericalLimit(formulaData));
                }

                // For group data, the index is the item's position among all item settings
                // accepted by MatchesRecipeItem, including the first setting. Otherwise it is 0.
                int groupIndex = GetIsDataGroup(formulaData)
                    ? ((IEnumerable<RecipeItemSettingData>)GetRecipeItemSettingList(setting.Setting))
                        .Where(itemState.MatchesRecipeItem).ToList().IndexOf(recipeDataItem)
                    : 0;

                var commonSetting = GetRecipeCommonSetting(setting.Setting);
                object fonts;
                // Alignment comes from the first title font when list fonts follow the title, else
                // from the first list font. First throws if that font list is empty.
                if (GetIsListFontSameAsTitle(commonSetting))
                {
                    fonts = GetTitleFonts(commonSetting);
                }
                else
                {
                    fonts = GetListFonts(commonSetting);
                }

                lstFrmPrm.References.Add(CreateChannelParam(
                    recipeDataItem,
                    setting.Setting.RecipeId,
                    GetFontAlignment(GetLocalizedFont(((IEnumerable<LocalizedFontData>)fonts).First())),
                    GetIsUseUnicode(commonSetting),
                    GetIsHighLowExchange(commonSetting),
                    b,
                    GetIsGbHighLowExchange(commonSetting),
                    channelIndex,
                    groupIndex,
                    GetFormulaDataType(formulaData)
                    ));
            }

            return lstFrmPrm;
        }

        /// <summary>
        /// Encodes one item as a channel parameter. Here a is the item setting, c its alignment, f
        /// unicode, g high/low exchange and o GB high/low exchange (as BuildChannelOffsets passes
        /// them). i is handed to alarm range building, p is the channel index, t the group index
        /// and w the data type. The call also rewrites the item's places and limits for Bool and
        /// other numeric types.
        /// </summary>
        public static FenviDor.Build.Common.Structs.LstChnPrm CreateChannelParam(
            this object a,
            Guid? b,
            FenviDor.Hmi.Font.FontAlignment c,
            bool f,
            bool g,
            object i,
            bool o,
            int p,
            int t,
            FenviDor.Hmi.DataType w
            )
        {
            var data = new FenviDor.Build.Common.Structs.LstChnPrm();

            var info = (RecipeItemSettingData)a;
            // Left alignment sets no bit, Center sets bit 0 and Right sets bit 1. Any other value
            // throws.
            switch (c)
            {
                case FenviDor.Hmi.Font.FontAlignment.Center:
                    data._flag |= 0x01;
                    break;
                case FenviDor.Hmi.Font.FontAlignment.Right:
                    data._flag |= 0x02;
                    break;
                case FenviDor.Hmi.Font.FontAlignment.Left:
                    break;
                default:
                    throw new InvalidOperationException("对齐方式数据异常:" + c.ToString());
            }
            // Bit 12 marks an item as not editable. Bit 4 marks leading zeros.
            if (!info.IsEdit)
            {
                data._flag |= 1 << 12;
            }
            if (info.IsLeadZero)
            {
                data._flag |= 1 << 4;
            }
            // For strings, high/low exchange (bit 5) takes precedence over unicode (bit 6), so at
            // most one of them is set. The GB exchange (bit 7) is set independently of both.
            if (w == FenviDor.Hmi.DataType.String)
            {
                if (g)
                {
                    data._flag |= 1 << 5;
                }
                else if (f)
                {
                    data._flag |= 1 << 6;
                }
                if (o)
                {
                    data._flag |= 1 << 7;
                }
            }
            else if (w == FenviDor.Hmi.DataType.Bool)
            {
                // A Bool is forced to one integer digit and no decimals and flagged with bit 10.
                // These values are written into the item as well.
                info.IntergerPlace = 1;
                data._nInts = (uint)info.IntergerPlace;
                info.DecimalPlace = 0;
                data._nDecs = (uint)info.DecimalPlace;
                data._flag |= (1 << 10);
            }
            else if(w== FenviDor.Hmi.DataType.Bin8
                 || w == FenviDor.Hmi.DataType.Bin16
                 || w == FenviDor.Hmi.DataType.Bin32
                 || w == FenviDor.Hmi.DataType.Hex8
                 || w == FenviDor.Hmi.DataType.Hex16)
            {
                // The Bin and Hex types listed get one more integer digit than configured. For
                // example, 3 integer places give _nInts = 4.
                data._nInts = (uint)info.IntergerPlace + 1;
                data._nDecs = (uint)info.DecimalPlace;
            }
            else
            {
                // Other numeric types get at least one integer digit. A configured 0 is raised to
                // 1 in the item too.
                if(info.IntergerPlace == 0)
                {
                    info.IntergerPlace = 1;
                }
                data._nInts = (uint)info.IntergerPlace;
                data._nDecs = (uint)info.DecimalPlace;
            }

            // The group index t goes into the 16-bit field at offset 16 of _iChs and the channel
            // index p into the 16-bit field at offset 0. Bit 13 of the flags is set for every
            // channel.
            Torvoto.BitHelper.SetBits(ref data._iChs, 16, 16, t);
            Torvoto.BitHelper.SetBits(ref data._iChs, 0, 16, p);
            Torvoto.BitHelper.SetBitOn(ref data._flag, 13);

            // Bool always uses a limit, so the branch below fixes its range to the constants 0 to
            // 1.
            if (w == FenviDor.Hmi.DataType.Bool)
            {
                info.NumericLimit.UseLimit = true;
            }
            // When limits are used on non-string types, the alarm range is built from the item's
            // own limits.
            if (info.NumericLimit.UseLimit && w != FenviDor.Hmi.DataType.String)
            {
               
                if (w == FenviDor.Hmi.DataType.Bool)
                {
                    info.NumericLimit.MinLimit = new VariableData(new FenviDor.Components.Common.VariableDto
                    {
                        VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                        Constant = 0
                    });
                    info.NumericLimit.MaxLimit = new VariableData(new FenviDor.Components.Common.VariableDto
                    {
                        VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                        Constant = 1
                    });
                }
                data._alm = (AlarmRangeBuilder.CreateAlarmRange(info.NumericLimit, i, w));
            }
            else
            {
                // Without limits, a numeric type still gets an alarm range. Its bounds come from
                // DataTypeHelper.GetMinMaxValue, based on the item's integer and decimal places
                // and type, and are stored into the item's limits as constants. Strings get no
                // alarm range.
                if (w != FenviDor.Hmi.DataType.String && w != FenviDor.Hmi.DataType.Bool)
                {
                    object min, max;
                    FenviDor.Hmi.Common.DataTypeHelper.GetMinMaxValue(out min, out max, info.IntergerPlace, info.DecimalPlace, w);
                    info.NumericLimit.MinLimit = new VariableData(new FenviDor.Components.Common.VariableDto
                    {
                        VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                        Constant = min
                    });
                    info.NumericLimit.MaxLimit = new VariableData(new FenviDor.Components.Common.VariableDto
                    {
                        VariableType = FenviDor.Components.Common.VariableTypeDto.Constant,
                        Constant = max
                    });
                    data._alm = (AlarmRangeBuilder.CreateAlarmRange(info.NumericLimit, i, w));
                }
            }

            return data;
        }

   
    }
}
