/*
 * Holds the user permission settings and the optional command-operation channel, and loads and
 * saves them as a UserPermissionConfigInfoDto in the file at RelativeFileName. Child_Fetch reads
 * the DTO, and LoadFromDto fills in the permission list, the two flags and a command address. That
 * address is always normalized to a 32-word address of Word type with its data type hidden. SaveTo
 * reverses the process and writes the address only while command operation is enabled. A business
 * rule on the address property reports an error when command operation is on but no register name
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// 用户权限配置信息。
    /// </summary>
    [Serializable]
    public class UserPermissionConfigInfo : XmlFileModelBase<UserPermissionConfigInfo>, ILocationDescriptor
    {
        #region 相对文件路径

        /// <summary>
        /// 相对文件路径。
        /// </summary>
        public const string RelativeFileName = @"HMI\System\UserPermissionConfigInfo.cfg";
        #endregion
        #region 属性

        /// <summary>
        /// 用户权限信息集合。
        /// </summary>
        public UserPermissionInfoCollection UserPermissionInfos
        {
            get { return GetProperty(UserPermissionInfosProperty); }
            private set { SetProperty(UserPermissionInfosProperty, value); }
        }

        /// <summary>
        /// 是否允许命令操作。
        /// </summary>
        public Boolean EnableCommandOperation
        {
            get { return GetProperty(EnableCommandOperationProperty); }
            set { SetProperty(EnableCommandOperationProperty, value); }
        }

        /// <summary>
        /// 密码不进行加密。操作员的密码以明码作为网络通讯。
        /// </summary>
        public Boolean PasswordWithoutEncode
        {
            get { return GetProperty(PasswordWithoutEncodeProperty); }
            set { SetProperty(PasswordWithoutEncodeProperty, value); }
        }

        /// <summary>
        /// 获取或设置命令操作地址。
        /// </summary>
        /// <value>命令操作地址。</value>
        public AddressInfo CommandOperationAddress
        {
            get { return GetProperty(CommandOperationAddressProperty); }
            set { SetProperty(CommandOperationAddressProperty, value); }
        }
        #endregion

        #region 业务方法

        #region 注册属性

        /// <summary>
        /// 用户权限信息集合。
        /// </summary>
        public static readonly PropertyInfo<UserPermissionInfoCollection> UserPermissionInfosProperty
            = RegisterProperty<UserPermissionInfoCollection>(c => c.UserPermissionInfos);

        /// <summary>
        /// 是否允许命令操作。
        /// </summary>
        public static readonly PropertyInfo<Boolean> EnableCommandOperationProperty =
            RegisterProperty<Boolean>(c=>c.EnableCommandOperation);

        /// <summary>
        /// 密码不进行加密。操作员的密码以明码作为网络通讯。
        /// </summary>
        public static readonly PropertyInfo<Boolean> PasswordWithoutEncodeProperty =
            RegisterProperty<Boolean>(c => c.PasswordWithoutEncode);


        /// <summary>
        /// 获取或设置命令操作地址。
        /// </summary>
        /// <value>命令操作地址。</value>
        public static readonly PropertyInfo<AddressInfo> CommandOperationAddressProperty =
            RegisterProperty<AddressInfo>(c => c.CommandOperationAddress,RelationshipTypes.Child);

        #endregion
        /// <summary>
        /// 业务对象子级创建。
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Only the permission list is created here. CommandOperationAddress stays unset
                // until LoadFromDto runs, so code reading it on a new object must allow for null,
                // as SaveTo and the rule do.
                UserPermissionInfos = UserPermissionInfoCollection.CreateAsChild();
            }
            base.Child_Create();
        }

        string ILocationDescriptor.Location
        {
            get { return StringParser.Parse("${res:用户权限}"); }
        }

        private void LoadFromDto(UserPermissionConfigInfoDto userPermissionConfigInfoDto)
        {
            if (userPermissionConfigInfoDto==null)
            {
                throw new ArgumentNullException("userPermissionConfigInfoDto");
            }

            using (BypassPropertyChecks)
            {
                #region 用户权限信息

                // A file without a permission list leaves the current value untouched instead of
                // creating an empty collection.
                if (userPermissionConfigInfoDto.UserPermissionInfos != null)
                {
                    UserPermissionInfos = UserPermissionInfoCollection.FetchAsChild(userPermissionConfigInfoDto.UserPermissionInfos);
                }

                #endregion

                #region 命令操作

                // Both flags are taken from the DTO as they are, without being checked against
                // each other or the address.
                EnableCommandOperation = userPermissionConfigInfoDto.EnableCommandOperation;
                PasswordWithoutEncode = userPermissionConfigInfoDto.PasswordWithoutEncode;

                // A missing address in the file, which SaveTo produces whenever command operation
                // was off, is replaced with a fresh AddressInfo, so the property is never null
                // after loading.
                if (userPermissionConfigInfoDto.CommandOperationAddress == null)
                {
                    CommandOperationAddress = AddressInfo.CreateAsChild();
                }
                else
                {
                    CommandOperationAddress = AddressInfo.FetchAsChild(userPermissionConfigInfoDto.CommandOperationAddress);
                }

                // These settings are applied after both branches, so a stored address with a
                // different word count or type is forced back to 32 words of Word type on every
                // load.
                CommandOperationAddress.SetWordCount(32);
                CommandOperationAddress.DataTypeIsVisible = false;
                CommandOperationAddress.AddressType = AddressType.Word;
                #endregion
            }
        }

        /// <summary>
        /// 业务对象子级获取。
        /// </summary>
        protected override void Child_Fetch(string fileName)
        {
            base.Child_Fetch(fileName);
            LoadFromDto(DataContractSerializerHelper.LoadDto<UserPermissionConfigInfoDto>(fileName));
            // Runs only after every property has been loaded, so anything it triggers sees the
            // complete state.
            OnFetched();
        }

        /// <summary>
        /// 保存到指定的Xml文件中。
        /// </summary>
        /// <param name="fileName">文件名。</param>
        protected override void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        private UserPermissionConfigInfoDto SaveTo()
        {
            var userPermissionConfigInfoDto = new UserPermissionConfigInfoDto();

            #region 保存用户权限、命令操作信息

            if (UserPermissionInfos != null)
            {
                if (userPermissionConfigInfoDto.UserPermissionInfos == null)
                {
                    // Sized to the item count, then filled by the collection's Save.
                    userPermissionConfigInfoDto.UserPermissionInfos = new List<UserPermissionInfoDto>(UserPermissionInfos.Count);
                }
                UserPermissionInfos.Save(userPermissionConfigInfoDto.UserPermissionInfos);
            }

            // Both flags are saved regardless of whether command operation is enabled.
            userPermissionConfigInfoDto.EnableCommandOperation = EnableCommandOperation;
            userPermissionConfigInfoDto.PasswordWithoutEncode = PasswordWithoutEncode;

            // With command operation disabled, the address is dropped from the file. On the next
            // load it comes back as a new default AddressInfo, so an address entered while the
            // feature was disabled is not kept.
            if (EnableCommandOperation)
            {
                if (CommandOperationAddress != null)
                {
                    if (userPermissionConfigInfoDto.CommandOperationAddress == null)
                    {
                        userPermissionConfigInfoDto.CommandOperationAddress = new AddressInfoDto();
                    }

                    CommandOperationAddress.Save(userPermissionConfigInfoDto.CommandOperationAddress);
                    // Set after AddressInfo.Save, so the stored word count is 32 whatever value
                    // the address object wrote.
                    userPermissionConfigInfoDto.CommandOperationAddress.WordCount = 32;
                }
            }
            else
            {
                userPermissionConfigInfoDto.CommandOperationAddress = null;
            }

            #endregion
            return userPermissionConfigInfoDto;
        }

        /// <summary>
        /// 检查规则并通知属性改变。
        /// </summary>
        /// <param name="propertyInfo">属性。</param>
        public new void CheckRulesAndNotifyChanged(IPropertyInfo propertyInfo)
        {
            // The base method is protected. Redeclaring it with new exposes it, so outside code
            // can re-run the rules of one property, for example CommandOperationAddressProperty
            // after EnableCommandOperation changes.
            base.CheckRulesAndNotifyChanged(propertyInfo);
        }

        /// <summary>
        /// Adds the business rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Bound to CommandOperationAddressProperty with no dependency on
            // EnableCommandOperation declared, so toggling that flag does not rerun the rule by
            // itself.
            var rule = new Lambda(CommandOperationAddressProperty, t =>
            {
                var userPermissionConfigInfo = (UserPermissionConfigInfo)t.Target;
                if (userPermissionConfigInfo.EnableCommandOperation)
                {
                    // A null address, or one whose RegName is null or empty, fails the rule; when
                    // EnableCommandOperation is false, the rule always passes.
                    if (userPermissionConfigInfo.CommandOperationAddress == null ||
                        String.IsNullOrEmpty(userPermissionConfigInfo.CommandOperationAddress.RegName))
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI_NumberInfo_ADDRESS_IS_NOT_EMPTY}"));

                }

            });
            BusinessRules.AddRule(rule);
        }
        #endregion
    }
}
