/*
 * Describes one permission slot: a number SN, a text description, and an IsActive flag that marks
 * the slot as selected. Items come from three paths. CreateAsChild makes a new item from a number
 * and a description. FetchAsChild with the same arguments makes an item treated as already
 * existing. FetchAsChild with a UserPermissionDescriptionInfoDto copies SN and Description from
 * stored data. Save writes only SN and Description back, so IsActive is never stored in or read
 * from the DTO.
 */
using System;
using System.Xml.Serialization;
using Csla;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor;
using Torvoto.Annotations;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary> 
    /// 用户权限描述信息。
    ///</summary> 
    [Serializable]
    public class UserPermissionDescriptionInfo : XmlModelBase<UserPermissionDescriptionInfo> , ILocationDescriptor
    {
        #region 属性

        /// <summary>
        /// 用户权限号。
        /// </summary>
        /// <value>用户权限号。</value>
        public int SN
        {
            get { return GetProperty(SNProperty); }
            set { SetProperty(SNProperty, value); }
        }

        /// <summary>
        /// 描述。
        /// </summary>
        /// <value>Description.：描述。</value>
        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        /// <summary>
        /// 是否启用。
        /// </summary>
        public Boolean IsActive
        {
            get { return GetProperty(IsActiveProperty); }
            set { SetProperty(IsActiveProperty, value); }
        }

        /// <summary>
        /// 为了方便外层判断，运行的时候不需要将这个属性传递给服务器端。
        /// </summary>
        /// <param name="description">描述。</param>
        internal void LoadDescription(String description)
        {
            // LoadProperty stores the value without running rules, checking authorization or
            // marking the object dirty, so setting a description this way does not count as a user
            // change.
            LoadProperty(DescriptionProperty, description);
        } 
        #region 注册属性

        /// <summary>
        /// 用户权限号。
        /// </summary>
        public static readonly PropertyInfo<int> SNProperty =
            RegisterProperty<int>(c => c.SN);


        /// <summary>
        /// 描述。
        /// </summary>
        /// <value>Description.：描述。</value>
        public static readonly PropertyInfo<string> DescriptionProperty =
            RegisterProperty<string>(c => c.Description);


        /// <summary>
        /// 是否启用。
        /// </summary>
        public static readonly PropertyInfo<Boolean> IsActiveProperty =
            RegisterProperty<Boolean>(c => c.IsActive);

        #endregion

        #endregion

        #region 工厂方法
        /// <summary>
        /// 创建。
        /// </summary>
        /// <returns></returns>
        public static UserPermissionDescriptionInfo CreateAsChild(int sn,string description)
        {
            return DataPortal.CreateChild<UserPermissionDescriptionInfo>(sn,description);
        }

        /// <summary>
        /// Run by DataPortal.CreateChild, so the item is marked new. It sets the same fields as the
        /// (int, string) fetch; the only difference is the new or existing state.
        /// </summary>
        [UsedImplicitly]
        private void Child_Create(int sn, string description)
        {
            using (BypassPropertyChecks)
            {
                // Checks are bypassed, so SN and Description are stored as given, including an
                // empty description.
                SN = sn;
                Description = description;
            }
        }

        #endregion


        /// <summary>
        /// Fetchs the child.
        /// </summary>
        /// <param name="sn">用户权限号。</param>
        /// <param name="description">描述。</param>
        /// <returns></returns>
        public static UserPermissionDescriptionInfo FetchAsChild(int sn, string description)
        {
            return DataPortal.FetchChild<UserPermissionDescriptionInfo>(sn,description);
        }

        /// <summary>
        /// Run by DataPortal.FetchChild with two values, which marks the item as existing rather
        /// than new.
        /// </summary>
        [UsedImplicitly]
        private void Child_Fetch(int sn, string description)
        {
            using (BypassPropertyChecks)
            {
                SN = sn;
                Description = description;
            }
        }


        string ILocationDescriptor.Location
        {
            get { return StringParser.Parse("${res:用户权限描述}"); }
        }

        /// <summary>
        /// 从Dto创建结构。
        /// </summary>
        /// <param name="userPermissionDescriptionInfoDto">用户权限描述信息Dto。</param>
        /// <returns></returns>
        public static UserPermissionDescriptionInfo FetchAsChild(UserPermissionDescriptionInfoDto userPermissionDescriptionInfoDto)
        {
            return DataPortal.FetchChild<UserPermissionDescriptionInfo>(userPermissionDescriptionInfoDto);
        }

        /// <summary>
        /// The data portal picks this overload over the (int, string) one by argument type. A null
        /// DTO throws.
        /// </summary>
        [UsedImplicitly]
        private void Child_Fetch(UserPermissionDescriptionInfoDto userPermissionDescriptionInfoDto)
        {
            if (userPermissionDescriptionInfoDto == null)
            {
                throw new ArgumentNullException("userPermissionDescriptionInfoDto");
            }

            using (BypassPropertyChecks)
            {
                SN = userPermissionDescriptionInfoDto.SN;
                Description = userPermissionDescriptionInfoDto.Description;
            }
        }

        /// <summary>
        /// 保存到Dto。
        /// </summary>
        /// <param name="userPermissionDescriptionInfoDto">用户权限描述信息Dto。</param>
        public void Save(UserPermissionDescriptionInfoDto userPermissionDescriptionInfoDto)
        {
            if (userPermissionDescriptionInfoDto == null)
            {
                throw new ArgumentNullException("userPermissionDescriptionInfoDto");
            }

            // IsActive is not copied, so after a round trip through the DTO the flag is left at
            // the initial value of a newly fetched item.
            userPermissionDescriptionInfoDto.SN = SN;
            userPermissionDescriptionInfoDto.Description = Description;

        }

    }
}
