/*
 * A serializable CSLA child list of MacroAddressInfo items, created empty, created from DTOs or
 * fetched from DTOs through the DataPortal. The DataPortal calls the private Child_Create or
 * Child_Fetch with the same DTO list. Save writes the items back out as new DTOs. IsNameExist
 * backs the name-uniqueness rule in MacroAddressInfo, which looks up its parent as this
 * collection, and ResetReferenceCount sets every item's count to zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using Torvoto.Annotations;
using FenviDor.Model;
using Csla;

namespace FenviDor.Macro
{
    [Serializable]
    public class MacroAddressCollection : XmlModelList<MacroAddressCollection, MacroAddressInfo>
    {
        /// <summary>
        /// Private, so instances come only from the DataPortal factory methods below.
        /// </summary>
        private MacroAddressCollection()
        {
        }

        public static MacroAddressCollection CreateAsChild()
        {
            return DataPortal.CreateChild<MacroAddressCollection>();
        }


        /// <summary>
        /// Compares the name with every other item, excluding the argument itself by reference,
        /// using ordinal case-sensitive string equality. Example: items X and Y both named "A" give
        /// true for IsNameExist(X); with only X present the result is false.
        /// </summary>
        public Boolean IsNameExist(MacroAddressInfo m)
        {
            foreach (MacroAddressInfo info in Items)
            {
                if (info.Name == m.Name && info != m)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 重置引用变量的次数
        /// </summary>
        public void ResetReferenceCount()
        {
            // Only the counts change; the items stay in the list.
            foreach (MacroAddressInfo macroAddressInfo in Items)
                macroAddressInfo.ReferenceCount = 0;
        }
        #region 关于以dto的形式创建和删除数据

        /// <summary>
        ///     通过数据传输对象列表<see cref="MacroAddressInfoDto" />
        /// 作为子节点获取相应的宏地址列表<see cref="MacroAddressCollection" />。
        /// </summary>
        /// <param name="macroAddressInfoDtoList">
        /// <see cref="MacroAddressInfoDto" />的集合类型。
        /// </param>
        [NotNull]
        public static MacroAddressCollection FetchAsChild(
            [NotNull] IEnumerable<MacroAddressInfoDto> macroAddressInfoDtoList)
        {
            if (macroAddressInfoDtoList == null)
            {
                throw new ArgumentNullException("macroAddressInfoDtoList");
            }

            // The DataPortal hands the list to Child_Fetch, which fetches each item; CreateAsChild
            // differs in that each item is created, so its address children are created rather
            // than fetched.
            return DataPortal.FetchChild<MacroAddressCollection>(macroAddressInfoDtoList);
        }

        /// <summary>
        ///     通过数据传输对象列表<see cref="MacroAddressInfoDto" />
        /// 作为子节点创建相应的宏地址列表<see cref="MacroAddressCollection" />。
        /// </summary>
        /// <param name="macroAddressInfoDtoList">
        /// <see cref="MacroAddressInfoDto" />的集合类型。
        /// </param>
        [NotNull]
        public static MacroAddressCollection CreateAsChild(
            [NotNull] IEnumerable<MacroAddressInfoDto> macroAddressInfoDtoList)
        {
            if (macroAddressInfoDtoList == null)
            {
                throw new ArgumentNullException("macroAddressInfoDtoList");
            }

            return DataPortal.CreateChild<MacroAddressCollection>(macroAddressInfoDtoList);
        }

        /// <summary>
        /// Reached through the DataPortal by reflection; adds one fetched item per DTO, in list
        /// order.
        /// </summary>
        [UsedImplicitly]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "macroAddressInfoDtoList")]
        [Obfuscation]
        private void Child_Fetch(IEnumerable<MacroAddressInfoDto> macroAddressInfoDtoList)
        {
            if (macroAddressInfoDtoList == null)
            {
                throw new ArgumentNullException("macroAddressInfoDtoList");
            }

            foreach (MacroAddressInfoDto macroAddressInfoDto in macroAddressInfoDtoList)
            {
                Add(MacroAddressInfo.FetchAsChild(macroAddressInfoDto));
            }
        }

        /// <summary>
        /// Same as Child_Fetch, but each item is built with MacroAddressInfo.CreateAsChild.
        /// </summary>
        [UsedImplicitly]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "macroAddressInfoDtoList")]
        [Obfuscation]
        private void Child_Create([NotNull] IEnumerable<MacroAddressInfoDto> macroAddressInfoDtoList)
        {
            if (macroAddressInfoDtoList == null)
            {
                throw new ArgumentNullException("macroAddressInfoDtoList");
            }

            foreach (MacroAddressInfoDto macroAddressInfoDto in macroAddressInfoDtoList)
            {
                Add(MacroAddressInfo.CreateAsChild(macroAddressInfoDto));
            }
        }

        /// <summary>
        ///     将宏地址信息列表<see cref="MacroAddressCollection" />以
        /// <see cref="MacroAddressInfoDto" />的形式
        /// 将相应的宏地址信息<see cref="MacroAddressInfo" />保存到传入的类型中。
        /// </summary>
        /// <param name="macroAddressInfoDtoList">
        /// <see cref="MacroAddressInfoDto" />的集合类型。
        /// </param>
        public void Save(ICollection<MacroAddressInfoDto> macroAddressInfoDtoList)
        {
            if (macroAddressInfoDtoList == null)
            {
                throw new ArgumentNullException("macroAddressInfoDtoList");
            }

            // Appends to the target without clearing it, one new DTO per item in list order, so
            // entries already in the target remain.
            foreach (MacroAddressInfo item in Items)
            {
                var macroAddressInfoDto = new MacroAddressInfoDto();
                item.Save(macroAddressInfoDto);
                macroAddressInfoDtoList.Add(macroAddressInfoDto);
            }
        }

        #endregion
    }
}
