/*
 * Holds the list of user accounts as a CSLA child list and converts it to and from
 * UserPermissionInfoDto lists, one account per DTO in list order. Adding and editing both rebuild
 * the account through UserPermissionInfo.CreateAsChild. Editing assumes each account's SN equals
 * its 1-based position in the list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.HMI
{
    /// <summary>
    /// 用户权限集合
    /// </summary>
    [Serializable]
    public class UserPermissionInfoCollection : XmlModelList<UserPermissionInfoCollection, UserPermissionInfo>
    {
        private UserPermissionInfoCollection()
        {
        }

        public static UserPermissionInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<UserPermissionInfoCollection>();
        }

        public static UserPermissionInfoCollection FetchAsChild(IEnumerable<UserPermissionInfoDto> userPermissionInfoDtoList)
        {
            // DataPortal.FetchChild routes the DTO sequence to the private Child_Fetch below.
            return DataPortal.FetchChild<UserPermissionInfoCollection>(userPermissionInfoDtoList);
        }

        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(IEnumerable<UserPermissionInfoDto> userPermissionInfoDtoList)
        {
            if (userPermissionInfoDtoList == null)
            {
                throw new ArgumentNullException("userPermissionInfoDtoList");
            }
            // Each DTO becomes a child in enumeration order; a null element fails in that item's
            // own null check.
            foreach (var userPermissionInfoDto in userPermissionInfoDtoList)
            {
                Add(UserPermissionInfo.FetchAsChild(userPermissionInfoDto));
            }
        }

        public void Save(ICollection<UserPermissionInfoDto> userPermissionInfoDtoList)
        {
            if (userPermissionInfoDtoList == null)
            {
                throw new ArgumentNullException("userPermissionInfoDtoList");
            }
            // Appends one new DTO per account without clearing the target, so saving twice into
            // the same list doubles its entries.
            foreach (var userPermissionInfo in this)
            {
                var userPermissionInfoDto = new UserPermissionInfoDto();
                userPermissionInfo.Save(userPermissionInfoDto);
                userPermissionInfoDtoList.Add(userPermissionInfoDto);
            }
        }

        /// <summary>
        /// 添加用户权限
        /// </summary>
        /// <param name="userPermissionInfo">需添加用户权限</param>
        public void AddUserPermissionInfo([NotNull]UserPermissionInfo userPermissionInfo)
        {
             if (userPermissionInfo == null)
	        {
	            throw new ArgumentNullException("userPermissionInfo");
	        }
            // Adds a copy of the given account, not the instance itself, keeping the source's
            // IsFullPermission.
            Add(UserPermissionInfo.CreateAsChild(userPermissionInfo.Name, userPermissionInfo.LogoutTime,
                userPermissionInfo.Password, userPermissionInfo.Permission, userPermissionInfo.PermissionDescriptions,
                userPermissionInfo.PermissionDetail, userPermissionInfo.SN, userPermissionInfo.IsFullPermission));
        }

        /// <summary>
        /// 编辑用户权限
        /// </summary>
        /// <param name="userPermissionInfo">需编辑用户权限</param>
        public void EditUserPermissionInfo([NotNull]UserPermissionInfo userPermissionInfo)
        {
            if (userPermissionInfo == null) 
            {
                throw new ArgumentNullException("userPermissionInfo");
            }
            // SN is used as a 1-based index: SN 3 removes index 2 and inserts the rebuilt account
            // there, keeping its position. An SN of 0 or one past Count makes RemoveAt throw
            // ArgumentOutOfRangeException. Whatever account sits at that index is replaced,
            // whatever its name.
            RemoveAt(userPermissionInfo.SN - 1);
            var userPermissionInfoNew = UserPermissionInfo.CreateAsChild(userPermissionInfo.Name, userPermissionInfo.LogoutTime,
                userPermissionInfo.Password, userPermissionInfo.Permission, userPermissionInfo.PermissionDescriptions,
                userPermissionInfo.PermissionDetail, userPermissionInfo.SN, userPermissionInfo.IsFullPermission);
            Insert(userPermissionInfo.SN - 1, userPermissionInfoNew);
        }
    }
}
