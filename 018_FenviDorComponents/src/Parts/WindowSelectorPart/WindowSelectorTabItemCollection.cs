/*
 * Holds the live list of window-selector tabs and keeps each tab's TabIndex equal to its position
 * in the list. After every collection change, items are renumbered from zero. Tabs are loaded from
 * DTOs with FetchAsChild and written back in list order with Save. Each Add during loading
 * triggers the same renumbering, so TabIndex values from the DTOs end up replaced by list
 * positions.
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
    using System.Collections.Specialized;
    using System.Reflection;

    #endregion

    [Serializable]
    public class WindowSelectorTabItemCollection : XmlModelList<WindowSelectorTabItemCollection, WindowSelectorTabItem>
    {
        #region 构造方法

        /// <summary>
        /// The constructor is private, so instances come only from the DataPortal factory methods.
        /// </summary>
        private WindowSelectorTabItemCollection()
        {
        }

        #endregion

        #region 工厂方法

        /// <summary>
        /// 用于在 <see cref="WindowSelectorInfo"/> 中作为其子对象创建一个新的 <see cref="WindowSelectorTabItemCollection"/> 实例。
        /// </summary>
        /// <returns>
        /// 一个新的 <see cref="WindowSelectorTabItemCollection"/> 实例。
        /// </returns>
        public static WindowSelectorTabItemCollection CreateAsChild()
        {
            return DataPortal.CreateChild<WindowSelectorTabItemCollection>();
        }

        #endregion

        #region 复写

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            // Renumbers every item after each add, remove, move or replace. For example, if tabs
            // with indexes 0, 1 and 2 lose the middle one, the rest become 0 and 1. Each
            // assignment goes through the TabIndex setter, not a bypass.
            int index = 0;
            foreach (var windowSelectorTabItem in Items)
            {
                windowSelectorTabItem.TabIndex = index++;
            }
        }

        #endregion

        #region 数据导入导出

        public static WindowSelectorTabItemCollection FetchAsChild(IEnumerable<WindowSelectorTabItemDto> windowSelectorTabItemDtoList)
        {
            return DataPortal.FetchChild<WindowSelectorTabItemCollection>(windowSelectorTabItemDtoList);
        }

        [Obfuscation]
        private void Child_Fetch(IEnumerable<WindowSelectorTabItemDto> windowSelectorTabItemDtoList)
        {
            if (windowSelectorTabItemDtoList == null)
            {
                throw new ArgumentNullException("windowSelectorTabItemDtoList");
            }

            // Adds items one at a time in DTO order, and each Add renumbers the list. A null
            // sequence throws above; an empty one gives an empty list.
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

            // Appends one new DTO per tab in list order, which matches TabIndex order. Entries
            // already in the target list are kept.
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
