/*
 * Holds a tag's status entries. A new list starts with two entries, Id 0 and Id 1, each with
 * per-language items from the current project. Loading from DTOs adds entries inside
 * SuppressReverse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Common;
using FenviDor.Components.Parts.Tag;

namespace FenviDor.Hmi.Models.Components.Parts.Tag
{
    [Serializable]
    public class TagStatusDataList : ReversableBusinessListBase<TagStatusDataList, TagStatusData>
    {
        public TagStatusDataList()
        {
            Add(new TagStatusData { Id = 0 });
            Add(new TagStatusData { Id = 1 });
        }

        public TagStatusDataList([NotNull] IEnumerable<TagStatusDto> items)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));
            using (SuppressReverse)
                foreach (var item in items)
                    Add(new TagStatusData(item));
        }

        [NotNull]
        public List<TagStatusDto> SaveTo()
        {
            // Distinct removes entries that are equal under the items' default equality, so one
            // entry added twice is saved once.
            return Items.Distinct().Select(item => item.SaveTo()).ToList();
        }
    }
}
