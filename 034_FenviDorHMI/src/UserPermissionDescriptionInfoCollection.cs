/*
 * Holds a list of permission slots and converts the active ones to and from a comma-separated list
 * of numbers. CreateAsChild either builds slots 1 to 32 with empty descriptions or copies each
 * slot's number and description from an existing collection into new items. FetchAsChild parses
 * text, or takes numbers directly, and adds one slot per number. ConvertToString writes the
 * numbers of the active slots back as text such as "1, 3, 5". A DTO-based FetchAsChild and Save
 * move slots to and from stored data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.HMI
{
    /// <summary>
    /// 用户权限描述信息集合。
    /// </summary>
    [Serializable]
    public class UserPermissionDescriptionInfoCollection :
        XmlModelList<UserPermissionDescriptionInfoCollection, UserPermissionDescriptionInfo>
    {

        #region 创建

        private UserPermissionDescriptionInfoCollection()
        { }
        /// <summary>
        /// Shared by the parser and ConvertToString, so text written by one is read back by the
        /// other.
        /// </summary>
        private static readonly char Separator = ',';

        /// <summary>
        /// 以子对象方式创建。
        /// </summary>
        /// <returns></returns>
        public static UserPermissionDescriptionInfoCollection CreateAsChild(bool needInitData=true)
        {
            return DataPortal.CreateChild<UserPermissionDescriptionInfoCollection>(needInitData);
        }

        /// <summary>
        /// 用用户表。
        /// </summary>
        public static UserPermissionDescriptionInfoCollection FetchAsChild(String input)
        {
            // For "1, 3,,5" the split drops the empty entry and gives "1", " 3" and "5", which are
            // trimmed and converted to 1, 3 and 5. A null input throws on Split, and a part that
            // is not a number, or that contains only spaces, makes Convert.ToInt32 throw.
            return FetchAsChild(input.Split(new[] {Separator}, StringSplitOptions.RemoveEmptyEntries).
                                    Select(t => Convert.ToInt32(t.Trim())));
        }

        /// <summary>
        /// 用用户表。
        /// </summary>
        public static UserPermissionDescriptionInfoCollection FetchAsChild(IEnumerable<int> sns)
        {
            if (sns==null)
            {
                throw new ArgumentNullException("sns");
            }
            // Null is rejected before reaching the data portal, so callers get a direct
            // ArgumentNullException.
            return DataPortal.FetchChild<UserPermissionDescriptionInfoCollection>(sns);
        }


        [UsedImplicitly]
        private  void Child_Fetch(IEnumerable<int> sns)
        {
            try
            {
                // Change events are switched off while the items are added and turned back on in
                // finally, so an exception inside the loop still re-enables them.
                RaiseListChangedEvents = false;
                foreach (var sn in sns)
                {
                    // Each number becomes a slot with an empty description. Repeated numbers in
                    // the input give repeated slots.
                    this.Add(UserPermissionDescriptionInfo.FetchAsChild(sn,""));  
                }
            }
            finally
            {
                RaiseListChangedEvents = true;
            }
        }

        [UsedImplicitly]
        private void Child_Create(bool needInitData)
        {
            try
            {
                RaiseListChangedEvents = false;
                //创建并加载32行描述
                if (needInitData)
                {
                    // Numbers run from 1 to 32 inclusive. When needInitData is false, the list
                    // starts empty.
                    for (int i=1;i<=32;i++)
                    {
                        this.Add(UserPermissionDescriptionInfo.CreateAsChild(i,""));
                    }
                }
            }
            finally
            {
                RaiseListChangedEvents = true;
            }
            base.Child_Create();
        }

        /// <summary>
        /// 转换为字符
        /// </summary>
        public String ConvertToString()
        {

            // Only active slots are written, in list order, with no sorting or removal of
            // duplicates.
            var activeItems = this.Where(t => t.IsActive).ToList();
            if (activeItems.Count == 0)
            {
                return String.Empty;
            }
            if (activeItems.Count == 1)
            {
                // A single slot skips the builder and is formatted with the invariant culture.
                return activeItems[0].SN.ToString(CultureInfo.InvariantCulture);
            }
            var sb = new StringBuilder();
            var count = activeItems.Count;
            // Each number is followed by the separator and, except for the last, a space. For SNs
            // 1, 3 and 5 the builder ends up holding "1, 3, 5,".
            for (int i = 0; i < count; i++)
            {
                sb.Append(activeItems[i].SN);
                sb.Append(Separator);
                if (i != count - 1)
                {
                    sb.Append(" ");
                }
            }
            // Removes the separator left after the last number, giving "1, 3, 5". The count is at
            // least two here, so the builder is never empty.
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// 从Dto创建。
        /// </summary>
        /// <param name="userPermissionDescriptionInfoDtoList">用户权限描述信息Dto。</param>
        public static UserPermissionDescriptionInfoCollection FetchAsChild(IEnumerable<UserPermissionDescriptionInfoDto> userPermissionDescriptionInfoDtoList)
        {
            return DataPortal.FetchChild<UserPermissionDescriptionInfoCollection>(userPermissionDescriptionInfoDtoList);
        }

        [UsedImplicitly]
        private void Child_Fetch(IEnumerable<UserPermissionDescriptionInfoDto> userPermissionDescriptionInfoDtoList)
        {
            if (userPermissionDescriptionInfoDtoList == null)
            {
                throw new ArgumentNullException("userPermissionDescriptionInfoDtoList");
            }

            // Unlike the number-based fetch, this one leaves list change events on while the items
            // are added.
            foreach (var userLevelInfoDto in userPermissionDescriptionInfoDtoList)
            {
                this.Add(UserPermissionDescriptionInfo.FetchAsChild(userLevelInfoDto));

            }
        }

        /// <summary>
        /// 保存到Dto。
        /// </summary>
        /// <param name="userPermissionDescriptionInfoDtoList">用户权限描述信息Dto。</param>
        public void Save(ICollection<UserPermissionDescriptionInfoDto> userPermissionDescriptionInfoDtoList)
        {
            if (userPermissionDescriptionInfoDtoList == null)
            {
                throw new ArgumentNullException("userPermissionDescriptionInfoDtoList");
            }

            // Appends one DTO per slot, active or not, carrying only SN and Description.
            foreach (var userPermissionDescriptionInfo in this)
            {
                var userLevelInfoDto = new UserPermissionDescriptionInfoDto();
                userPermissionDescriptionInfo.Save(userLevelInfoDto);
                userPermissionDescriptionInfoDtoList.Add(userLevelInfoDto);
            }
        }



        /// <summary>
        /// 以子对象方式创建。
        /// </summary>
        /// <returns></returns>
        public static UserPermissionDescriptionInfoCollection CreateAsChild(
            [NotNull]UserPermissionDescriptionInfoCollection userPermissionDescriptionInfoCollection)
        {
            if (userPermissionDescriptionInfoCollection == null)
            {
                throw new ArgumentNullException("userPermissionDescriptionInfoCollection");
            }

            // The source is rejected when null, before the data portal is reached.
            return DataPortal.CreateChild<UserPermissionDescriptionInfoCollection>(userPermissionDescriptionInfoCollection);
        }

        [UsedImplicitly]
        private void Child_Create([NotNull]UserPermissionDescriptionInfoCollection userPermissionDescriptionInfoCollection)
        {
            try
            {
                RaiseListChangedEvents = false;
                //复制每一行描述
                foreach (var item in userPermissionDescriptionInfoCollection)
                {
                    // Copies are created as new items with the same SN and Description; IsActive
                    // is not copied.
                    this.Add(UserPermissionDescriptionInfo.CreateAsChild(item.SN, item.Description));
                }
            }
            finally
            {
                RaiseListChangedEvents = true;
            }
            base.Child_Create();
        }
        #endregion
    }
}
