/*
 * Holds one HMI user account as a CSLA child business object. Its name, password, logout time,
 * permission text and child collection of permission descriptions are each stored through a
 * registered property. Instances are made only through the DataPortal child factories, which route
 * to the matching private Child_Create or Child_Fetch. Those load values inside
 * BypassPropertyChecks, so no rule runs until a later edit or an explicit CheckRules call. Two
 * lambda rules require a non-blank name of at most 32 bytes and a non-blank password. Save writes
 * the state back into a UserPermissionInfoDto and stamps it with Version 1, which Child_Fetch
 * later uses to decide whether to trust the DTO's IsFullPermission flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.HMI.Converters;
using FenviDor.Locating;
using FenviDor.Model;
using ICSharpCode.Core;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI
{
    /// <summary>
    /// 用户权限<see cref="UserPermissionInfo"/>
    /// </summary>
    [Serializable]
    public class UserPermissionInfo : XmlModelBase<UserPermissionInfo>, ILocationDescriptor, INotifyPropertyChanged
    {
        /// <summary>
        /// Default password that the name-only CreateAsChild passes to Child_Create for every
        /// account it makes.
        /// </summary>
        private const string PASSWORD = "888888";
        /// <summary>
        /// Default LogoutTime for accounts made by the name-only CreateAsChild; it is stored as
        /// given in LogoutTime.
        /// </summary>
        private const int LOGOUTTIME = 10;

        /// <summary>
        /// Each PropertyInfo is registered through a lambda, so CSLA binds it to the property of
        /// that name; the public accessors only route through GetProperty/SetProperty, which lets
        /// rules and change notices run on set.
        /// </summary>
        public static readonly PropertyInfo<int> SNProperty = RegisterProperty<int>(
            c => c.SN);

        /// <summary>
        /// 序号
        /// </summary>
        public int SN
        {
            get
            {
                return GetProperty(SNProperty);
            }
            set
            {
                SetProperty(SNProperty, value);
            }
        }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(
            c => c.Name);

        /// <summary>
        /// 用户名
        /// </summary>
        public string Name
        {
            get
            {
                return GetProperty(NameProperty);
            }
            set
            {
                SetProperty(NameProperty, value);
            }
        }

        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(
            c => c.Password);

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get
            {
                return GetProperty(PasswordProperty);
            }
            set
            {
                SetProperty(PasswordProperty, value);
            }
        }

        public static readonly PropertyInfo<int> LogoutTimeProperty = RegisterProperty<int>(
            c => c.LogoutTime);

        /// <summary>
        /// 超时时间
        /// </summary>
        public int LogoutTime
        {
            get
            {
                return GetProperty(LogoutTimeProperty);
            }
            set
            {
                SetProperty(LogoutTimeProperty, value);
            }
        }

        public static readonly PropertyInfo<string> PermissionProperty = RegisterProperty<string>(
            c => c.Permission);

        /// <summary>
        /// 权限
        /// </summary>
        public string Permission
        {
            get
            {
                return GetProperty(PermissionProperty);
            }
            set
            {
                SetProperty(PermissionProperty, value);
            }
        }

        public static readonly PropertyInfo<string> PermissionDetailProperty = RegisterProperty<string>(
            c => c.PermissionDetail);

        /// <summary>
        /// 用户账号权限详细描述
        /// 格式为“主界面1, 主界面2, ...”（除去各界面之间逗号之外无多余空格）
        /// </summary>
        public string PermissionDetail
        {
            get
            {
                return GetProperty(PermissionDetailProperty);
            }
            set
            {
                SetProperty(PermissionDetailProperty, value);
            }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA manages the collection as a child of
        /// this object, with its edit state and validity tracked together with the parent's,
        /// instead of as a plain value.
        /// </summary>
        public static readonly PropertyInfo<UserPermissionDescriptionInfoCollection>
            PermissionDescriptionsProperty = RegisterProperty<UserPermissionDescriptionInfoCollection>(
                c => c.PermissionDescriptions, RelationshipTypes.Child);

        /// <summary>
        /// The converter decides how the collection is shown and edited wherever the property is
        /// displayed through a TypeConverter, such as a property grid.
        /// </summary>
        [TypeConverter(typeof (UserPermissionDescriptionInfoCollectionConverter))]
        public UserPermissionDescriptionInfoCollection PermissionDescriptions
        {
            get
            {
                return GetProperty(PermissionDescriptionsProperty);
            }
            set
            {
                SetProperty(PermissionDescriptionsProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> IsFullPermissionProperty =
            RegisterProperty<bool>(
                c => c.IsFullPermission);

        /// <summary>
        /// The name-only factory starts accounts with true, and Child_Fetch forces true for DTOs
        /// whose Version is below 1.
        /// </summary>
        public bool IsFullPermission
        {
            get { return GetProperty(IsFullPermissionProperty); }
            set { SetProperty(IsFullPermissionProperty, value); }
        }

        /// <summary>
        /// Private, so instances come only from the DataPortal factories below, which construct the
        /// object themselves.
        /// </summary>
        private UserPermissionInfo()
        {
        }

        /// <summary>
        /// Creates an account with the given name, the PASSWORD and LOGOUTTIME defaults, full
        /// permission and a description collection; DataPortal.CreateChild picks the Child_Create
        /// whose parameters match (string, string, int). With the default empty name, the object
        /// fails the name rule once rules are checked.
        /// </summary>
        public static UserPermissionInfo CreateAsChild(string name = "")
        {
            return DataPortal.CreateChild<UserPermissionInfo>(name, PASSWORD, LOGOUTTIME);
        }

        [UsedImplicitly]
        private void Child_Create(string name, string password, int time)
        {
            // BypassPropertyChecks loads the values without running rules or raising change
            // notices, so an empty name is not flagged here.
            using (BypassPropertyChecks)
            {
                Name = name;
                Password = password;
                LogoutTime = time;
                IsFullPermission = true;
                // Permission, PermissionDetail and SN are not set here and stay at their
                // registered defaults.
                PermissionDescriptions = UserPermissionDescriptionInfoCollection.CreateAsChild(false);
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddBrowsingTypesRules();
        }

        /// <summary>
        /// Reruns every rule for the object; this is needed after the bypassed loads in
        /// Child_Create and Child_Fetch, which skipped rule checks.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        private void AddBrowsingTypesRules()
        {
            // Name rule: a name that is empty after trimming gets the localized UserNameNull
            // message and stops there. Otherwise the trimmed name is measured in bytes of
            // Encoding.Default, so the limit depends on that encoding; a 33-character ASCII name
            // gives 33 bytes and fails, while a 32-character one passes.
            var ruleName = new Lambda(NameProperty,
                c =>
                {
                    var target = (UserPermissionInfo) c.Target;
                    if (target.Name.Trim() == string.Empty)
                    {
                        c.AddErrorResult(NameProperty,
                            StringParser.Parse("${res:FenviDor.HMIConfiguration.UserPermissionConfigView.UserNameNull}"));
                        return;
                    }
                    if (Encoding.Default.GetBytes(target.Name.Trim()).Length > 32)
                    {
                        c.AddErrorResult(NameProperty, "用户名不能超过32个字节");
                    }
                });
            ruleName.AffectedProperties.Add(NameProperty);
            BusinessRules.AddRule(ruleName);

            // Password rule: it only checks that the trimmed password is not empty, with no length
            // or character check.
            var rulePassword = new Lambda(PasswordProperty,
                c =>
                {
                    if (((UserPermissionInfo)c.Target).Password.Trim() == string.Empty)
                    {
                        c.AddErrorResult(PasswordProperty,
                            StringParser.Parse("${res:FenviDor.HMIConfiguration.UserPermissionConfigView.PassWordNullAndNum}"));
                    }
                });
            rulePassword.AffectedProperties.Add(PasswordProperty);
            BusinessRules.AddRule(rulePassword);
        }

        // update IsValid after CheckRules
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The base handling runs first; IsValid is then raised as changed, so anything bound
            // to IsValid refreshes on every property change.
            base.PropertyHasChanged(property);
            OnPropertyChanged("IsValid");
        }

        /// <summary>
        /// Explicit interface member, so this label is reachable only through ILocationDescriptor;
        /// StringParser replaces the ${res:...} token with the resource text.
        /// </summary>
        string ILocationDescriptor.Location
        {
            get
            {
                return StringParser.Parse("${res:用户权限明细}");
            }
        }

        /// <summary>
        /// Creates a child object from <see cref="UserPermissionInfoDto"/>.
        /// </summary>
        /// <param name="userPermissionInfoDto">从数据库获取数据传输对象</param>
        /// <returns>已实例化子对象</returns>
        public static UserPermissionInfo FetchAsChild(UserPermissionInfoDto userPermissionInfoDto)
        {
            // DataPortal.FetchChild routes the DTO to the private Child_Fetch below.
            return DataPortal.FetchChild<UserPermissionInfo>(userPermissionInfoDto);
        }

        [Obfuscation,UsedImplicitly]
        private void Child_Fetch(UserPermissionInfoDto userPermissionInfoDto)
        {
            if (userPermissionInfoDto == null)
            {
                throw new ArgumentNullException("userPermissionInfoDto");
            }
            // A DTO with Version below 1 is read as full permission, and the DTO is marked true as
            // well. For example, Version 0 with IsFullPermission false loads as true. These
            // assignments come before the bypass block, so they run through normal SetProperty.
            if (userPermissionInfoDto.Version < 1)
            {
                userPermissionInfoDto.IsFullPermission = true;
                IsFullPermission = true;
            }
            else
            {
                IsFullPermission = userPermissionInfoDto.IsFullPermission;
            }
            // The remaining fields load without rule checks; call CheckRules afterwards to
            // validate them.
            using (BypassPropertyChecks)
            {
                SN = userPermissionInfoDto.SN;
                Name = userPermissionInfoDto.Name;
                Password = userPermissionInfoDto.Password;
                LogoutTime = userPermissionInfoDto.LogoutTime;
                PermissionDetail = userPermissionInfoDto.PermissionDetail;
                // A null description list in the DTO leaves PermissionDescriptions at its default
                // instead of creating an empty collection.
                if (userPermissionInfoDto.PermissionDescriptions != null)
                {
                    PermissionDescriptions = UserPermissionDescriptionInfoCollection
                        .FetchAsChild(userPermissionInfoDto.PermissionDescriptions);
                }
            }
            // Called last, after every field including the child collection is loaded.
            OnFetched();
        }

        /// <summary>
        /// Saves the object to <see cref="UserPermissionInfoDto"/>.
        /// </summary>
        /// <param name="userPermissionInfoDto">数据库传输数据表对象</param>
        public void Save(UserPermissionInfoDto userPermissionInfoDto)
        {
            if (userPermissionInfoDto == null)
            {
                throw new ArgumentNullException("userPermissionInfoDto");
            }
            // Fields are copied straight across, overwriting the DTO's values; the DTO's
            // description list is reused if it already exists.
            userPermissionInfoDto.SN = SN;
            userPermissionInfoDto.Name = Name;
            userPermissionInfoDto.Password = Password;
            userPermissionInfoDto.LogoutTime = LogoutTime;
            userPermissionInfoDto.PermissionDetail = PermissionDetail;
            // A null PermissionDescriptions leaves the DTO's list untouched. Otherwise a missing
            // list is first created with capacity equal to the item count, then the collection
            // writes into it.
            if (PermissionDescriptions != null)
            {
                // 如果属性非空，初始化
                if (userPermissionInfoDto.PermissionDescriptions == null)
                {
                    userPermissionInfoDto.PermissionDescriptions =
                        new List<UserPermissionDescriptionInfoDto>(PermissionDescriptions.Count);
                }
                PermissionDescriptions.Save(userPermissionInfoDto.PermissionDescriptions);
            }
            userPermissionInfoDto.IsFullPermission = IsFullPermission;
            // Stamping Version 1 makes a later Child_Fetch take IsFullPermission from the DTO
            // instead of forcing true.
            userPermissionInfoDto.Version = 1;
        }

        /// <summary>
        /// 创建用户权限子对象.
        /// </summary>
        /// <param name="name">用户名称</param>
        /// <param name="logoutTime">超时退出</param>
        /// <param name="password">用户密码</param>
        /// <param name="permission">用户权限</param>
        /// <param name="permissionDescriptions">
        /// 包含权限详细描述项及其名称和权限描述的集合
        /// </param>
        /// <param name="permissionDetail">用户账号权限详细描述</param>
        /// <param name="sn">序号</param>
        /// <param name="isFullPermission">是否全部权限.</param>
        /// <returns>UserPermission子对象</returns>
        public static UserPermissionInfo CreateAsChild(string name, int logoutTime, string password, string permission,
            UserPermissionDescriptionInfoCollection permissionDescriptions, string permissionDetail, int sn, bool isFullPermission)
        {
            // DataPortal matches the eight-parameter Child_Create by argument types; a null
            // permissionDescriptions throws ArgumentNullException there.
            return DataPortal.CreateChild<UserPermissionInfo>(name, logoutTime, password, permission,
                permissionDescriptions, permissionDetail, sn, isFullPermission);
        }

        [UsedImplicitly]
        private void Child_Create(string name, int logoutTime, string password, string permission,
            [NotNull] UserPermissionDescriptionInfoCollection permissionDescriptions, string permissionDetail,
            int sn, bool isFullPermission)
        {
            if (permissionDescriptions == null)
            {
                throw new ArgumentNullException("permissionDescriptions");
            }
            using (BypassPropertyChecks)
            {
                Name = name;
                Password = password;
                LogoutTime = logoutTime;
                Permission = permission;
                PermissionDetail = permissionDetail;
                IsFullPermission = isFullPermission;
                SN = sn;
                // Assigns the collection built by the collection's CreateAsChild factory from the
                // argument, not the argument directly; the list's add and edit methods rely on
                // this path to build a fresh account from an existing one.
                PermissionDescriptions = UserPermissionDescriptionInfoCollection.CreateAsChild(permissionDescriptions);
            }
        }
    }
}
