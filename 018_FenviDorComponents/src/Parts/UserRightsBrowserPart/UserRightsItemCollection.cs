/*
 * Holds the ordered list of column items for the user-rights browser part. A new child list starts
 * with four default columns for number, user name, permissions and logout, in that order. Fetching
 * rebuilds the items from DTOs in the order given. Saving appends one DTO per item to the caller's
 * collection.
 */
#region 命名空间

using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Model;
using ICSharpCode.Core;

#endregion 命名空间

namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    /// <summary>
    /// 主面板用户权限项集合
    /// </summary>
    [Serializable]
    public class UserRightsItemCollection : XmlModelList<UserRightsItemCollection, UserRightsItem>
    {
        #region 构造函数

        /// <summary>
        /// CSLA's DataPortal creates instances through reflection; callers go through CreateAsChild
        /// or FetchAsChild instead.
        /// </summary>
        private UserRightsItemCollection()
        {
            // 禁止直接构造，必须使用静态工厂函数
        }

        #endregion 构造函数

        #region 创建

        public static UserRightsItemCollection CreateAsChild()
        {
            // CreateChild runs Child_Create below, so the returned list already holds the four
            // default items.
            return DataPortal.CreateChild<UserRightsItemCollection>();
        }

        protected override void Child_Create()
        {
            // The defaults are added before the base call, so a freshly created collection is
            // never empty.
            DefaultTableListOrder();
            base.Child_Create();
        }

        #endregion 创建

        #region 表格默认列表顺序

        public void DefaultTableListOrder()
        {
            // Clearing first means a repeat call resets the list to exactly four items instead of
            // appending a second set.
            Clear();
            var item = UserRightsItem.CreateAsChild();
            // Each title is stored under key 1 and resolved from resources when the item is built;
            // DefaultIndex records the position, 0 to 3, matching the add order.
            item.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsItemCollection.String1}"));
            item.UserRightsType = UserRightsTypes.RightsNo;
            item.DefaultIndex = 0;
            Add(item);

            item = UserRightsItem.CreateAsChild();
            item.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsItemCollection.String2}"));
            item.UserRightsType = UserRightsTypes.UserName;
            item.DefaultIndex = 1;
            Add(item);

            item = UserRightsItem.CreateAsChild();
            item.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsItemCollection.String3}"));
            item.UserRightsType = UserRightsTypes.Permissions;
            item.DefaultIndex = 2;
            Add(item);

            item = UserRightsItem.CreateAsChild();
            item.TitleDescribeCollection.Add(1, StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsItemCollection.String4}"));
            item.UserRightsType = UserRightsTypes.Logout;
            item.DefaultIndex = 3;
            Add(item);
        }

        #endregion 表格默认列表顺序

        #region 查询

        public static UserRightsItemCollection FetchAsChild(IEnumerable<UserRightsItemDto> userRightsItemDtoList)
        {
            return DataPortal.FetchChild<UserRightsItemCollection>(userRightsItemDtoList);
        }

        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(IEnumerable<UserRightsItemDto> userRightsItemDtoList)
        {
            // A null sequence throws; an empty one gives an empty list, because a fetch does not
            // run Child_Create and so adds no defaults.
            if (userRightsItemDtoList == null)
                throw new ArgumentNullException("userRightsItemDtoList");

            foreach (var userRightsItemDto in userRightsItemDtoList)
            {
                Add(UserRightsItem.FetchAsChild(userRightsItemDto));
            }
        }

        #endregion 查询

        #region 保存

        public void Save(ICollection<UserRightsItemDto> userRightsItemDtoList)
        {
            if (userRightsItemDtoList == null)
                throw new ArgumentNullException("userRightsItemDtoList");

            // Nothing in the target collection is cleared, so DTOs are appended after any existing
            // entries; a list already holding 2 DTOs ends with 6 after saving the four defaults.
            foreach (var userRightsItem in this)
            {
                var dto = new UserRightsItemDto();
                userRightsItem.Save(dto);
                userRightsItemDtoList.Add(dto);
            }
        }

        #endregion 保存
    }
}
