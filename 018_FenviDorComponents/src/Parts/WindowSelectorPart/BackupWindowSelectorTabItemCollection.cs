/*
 * Holds a separate list of window-selector tab items loaded from DTOs and written back to DTO
 * lists. The list reports itself as always valid, so broken rules on its items never make it
 * invalid. Unlike the live tab collection, it does not renumber TabIndex when items change, so
 * loaded indexes are kept as they are.
 */
namespace FenviDor.Components.Parts.WindowSelectorPart
{
    #region Using Directives

    using Csla;
    using Csla.Core;
    using Torvoto;
    using FenviDor.Model;
    using ICSharpCode.Core;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    #endregion

    /// <summary>
    /// 备份选项卡一览，用于在设计期间修改了选项卡一览后回退。
    /// </summary>
    [Serializable]
    public class BackupWindowSelectorTabItemCollection : XmlModelList<BackupWindowSelectorTabItemCollection, WindowSelectorTabItem>
    {
        #region 构造方法

        /// <summary>
        /// The constructor is private, so instances come only from the DataPortal factory methods
        /// below.
        /// </summary>
        private BackupWindowSelectorTabItemCollection()
        {
        }

        #endregion

        #region 工厂方法

        /// <summary>
        /// 用于在 <see cref="WindowSelectorInfo"/> 中作为其子对象创建一个新的 <see cref="BackupWindowSelectorTabItemCollection"/> 实例。
        /// </summary>
        /// <returns>
        /// 一个新的 <see cref="BackupWindowSelectorTabItemCollection"/> 实例。
        /// </returns>
        public static BackupWindowSelectorTabItemCollection CreateAsChild()
        {
            return DataPortal.CreateChild<BackupWindowSelectorTabItemCollection>();
        }

        #endregion

        #region 基类重写

        /// <summary>
        /// Always returns true, whatever the broken rules of the contained tab items are.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region 数据导入导出

        public static BackupWindowSelectorTabItemCollection FetchAsChild(IEnumerable<WindowSelectorTabItemDto> windowSelectorTabItemDtoList)
        {
            return DataPortal.FetchChild<BackupWindowSelectorTabItemCollection>(windowSelectorTabItemDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<WindowSelectorTabItemDto> windowSelectorTabItemDtoList)
        {
            if (windowSelectorTabItemDtoList == null)
            {
                throw new ArgumentNullException("windowSelectorTabItemDtoList");
            }

            // Items are added in DTO order. An empty sequence gives an empty list, and a null
            // sequence throws above.
            foreach (var windowSelectorTabItemDto in windowSelectorTabItemDtoList)
            {
                Add(WindowSelectorTabItem.FetchAsChild(windowSelectorTabItemDto));
            }
        }

        public void Save(ICollection<WindowSelectorTabItemDto> windowSelectorTabItemDtoList)
        {
            if (windowSelectorTabItemDtoList == null)
            {
                throw new ArgumentNullException("windowSelectorTabItemDtoList");
            }

            // Appends one new DTO per item in list order. The target list is not cleared first, so
            // any entries already in it remain ahead of the new ones.
            using (var enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var windowSelectorTabItem = enumerator.Current;

                    var windowSelectorTabItemDto = new WindowSelectorTabItemDto();
                    windowSelectorTabItem.Save(windowSelectorTabItemDto);

                    windowSelectorTabItemDtoList.Add(windowSelectorTabItemDto);
                }
            }
        }
        #endregion
    }
}
