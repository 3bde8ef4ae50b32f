/*
 * An ordered list of word states, created either with two default entries or from saved DTOs, and
 * saved back to DTOs in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator
{
    [Serializable]
    public class WordStatusDataList : ReversableBusinessListBase<WordStatusDataList, WordStatusData>
    {
        #region コンストラクタ
        public WordStatusDataList()
        {
            using (SuppressReverse)
            {
                // A new list starts with two range states whose WordConditionData are built from
                // the ushort constants 0 and 1. SuppressReverse wraps this initial filling.
                Add(new WordStatusData((ushort)0));
                Add(new WordStatusData((ushort)1));
            }
        }

        public WordStatusDataList([NotNull] IEnumerable<WordStatusDto> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            using (SuppressReverse)
            {
                // Entries keep the DTO order. An empty sequence gives an empty list, not the two
                // defaults.
                foreach (var item in items)
                {
                    Add(new WordStatusData(item));
                }
            }
        }

        [NotNull]
        public List<WordStatusDto> SaveTo()
        {
            // Each call returns a new list of freshly built DTOs in item order.
            return Items.Select(item => item.SaveTo()).ToList();
        }
        #endregion
    }
}
