/*
 * Holds a serializable, reversible list of switch actions and converts it to and from switch
 * action DTOs. The DTO constructor builds a typed data object for each recognized DTO and adds it
 * in input order. SaveTo walks the list and asks each item for its own DTO. Both directions
 * recognize the same six action kinds: bit, word, window operation, data transfer, recipe transfer
 * and function key.
 */
using System.Collections.Generic;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew
{
    [System.Serializable]
    public class SwitchActionDataList : ReversableBusinessListBase<SwitchActionDataList, ISwitchActionBase>
    {
        /// <summary>
        /// Starts with no items; actions are added later through the base list.
        /// </summary>
        public SwitchActionDataList()
        {
        }

        /// <summary>
        /// Items whose type matches none of the six DTO kinds fail every type test and are dropped
        /// without error. Null items fail them too. The list can therefore be shorter than the
        /// input.
        /// </summary>
        public SwitchActionDataList(IEnumerable<SwitchActionBaseDto> dtos)
        {
            foreach (var item in dtos)
            {
                if (item is BitSwitchActionDto)
                {
                    Add(new BitSwitchActionData(item as BitSwitchActionDto));
                }
                else if (item is WordSwitchActionDto)
                {
                    Add(new WordSwitchActionData(item as WordSwitchActionDto));
                }
                else if (item is WindowOperSwitchActionDto)
                {
                    Add(new WindowOperSwitchActionData(item as WindowOperSwitchActionDto));
                }
                else if (item is DataTransferSwitchActionDto)
                {
                    Add(new DataTransferSwitchActionData(item as DataTransferSwitchActionDto));
                }
                else if (item is RecipeTransferSwitchActionDto)
                {
                    Add(new RecipeTransferSwitchActionData(item as RecipeTransferSwitchActionDto));
                }
                else if (item is FunctionKeySwitchActionDto)
                {
                    Add(new FunctionKeySwitchActionData(item as FunctionKeySwitchActionDto));
                }
            }
        }

        /// <summary>
        /// Runs lazily: nothing is converted until the result is enumerated, and the list is read
        /// only then, so changes made before enumeration appear in the output. Items of other kinds
        /// are skipped, giving one DTO per recognized item in list order.
        /// </summary>
        public IEnumerable<SwitchActionBaseDto> SaveTo()
        {
            foreach (var item in this)
            {
                if (item is BitSwitchActionData)
                {
                    yield return (item as BitSwitchActionData).SaveTo();
                }
                else if (item is WordSwitchActionData)
                {
                    yield return (item as WordSwitchActionData).SaveTo();
                }
                else if (item is WindowOperSwitchActionData)
                {
                    yield return (item as WindowOperSwitchActionData).SaveTo();
                }
                else if (item is DataTransferSwitchActionData)
                {
                    yield return (item as DataTransferSwitchActionData).SaveTo();
                }
                else if (item is RecipeTransferSwitchActionData)
                {
                    yield return (item as RecipeTransferSwitchActionData).SaveTo();
                }
                else if (item is FunctionKeySwitchActionData)
                {
                    yield return (item as FunctionKeySwitchActionData).SaveTo();
                }
            }
        }
    }
}
