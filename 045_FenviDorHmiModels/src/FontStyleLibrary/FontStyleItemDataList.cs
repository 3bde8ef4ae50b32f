/*
 * Holds the font style entries of the library as a list of FontStyleItemData. The parameterless
 * constructor starts with one default item, and the DTO constructor adds one item per DTO in input
 * order. SaveTo maps each item back to its DTO in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.FontStyleLibrary;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.FontStyleLibrary
{
    /// <summary>
    /// 字体风格列表
    /// </summary>
    [Serializable]
    public class FontStyleItemDataList : ReversableBusinessListBase<FontStyleItemDataList, FontStyleItemData>
    {
        /// <summary>Constructor that should be used when creating a new FontStyleItemDataList object.</summary>
        public FontStyleItemDataList()
        {
            using (SuppressReverse)
            {
                // A list made with this constructor is not empty. It holds a single new
                // FontStyleItemData with no name and no font set.
                Add(new FontStyleItemData());
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="items">风格列表</param>
        public FontStyleItemDataList([NotNull] IEnumerable<FontStyleItemDto> items)
        {
            if (items == null) throw new ArgumentNullException("items");
            using (SuppressReverse)
            {
                foreach (var item in items)
                {
                    Add(new FontStyleItemData(item));
                }
            }
        }

        /// <summary>
        /// 保存到Dto
        /// </summary>
        /// <returns>字体风格列表</returns>
        [NotNull]
        public List<FontStyleItemDto> SaveTo()
        {
            // Item order is kept. For example, items loaded from DTOs A then B save back as A then
            // B.
            return Items.Select(item => item.SaveTo()).ToList();
        }
    }
}
