/*
 * Holds a flag that turns account-and-password protection on, plus the user name and password it
 * uses, as a CSLA child business object. Instances come from CreateAsChild or FetchAsChild, and
 * FetchAsChild goes through the data portal to Child_Fetch to copy a DTO in. Save copies the
 * values back out to a DTO. Two rules make the user name and password required only while the flag
 * is on, and OnPropertyChanged reruns them whenever the flag or either value changes, so validity
 * follows the flag.
 */
using System;
using Csla;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Data;
using FenviDor.Model;
using System.Xml.Serialization;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 账号和密码
    /// </summary>
    [Serializable]
    public class AccountAndPasswordInfo : XmlModelBase<AccountAndPasswordInfo>, IAccountAndPasswordModel
    {
        /// <summary>
        /// 是否使用账户密码
        /// </summary>
        public bool UseAccountAndPwd
        {
            get { return GetProperty(UseAccountAndPwdProperty); }
            set { SetProperty(UseAccountAndPwdProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseAccountAndPwdProperty =
            RegisterProperty<bool>(c => c.UseAccountAndPwd);

        /// <summary>
        /// 指定某一用户有操作特定权限的密码
        /// </summary>
        public string UserName
        {
            get { return GetProperty(UserNameProperty); }
            set { SetProperty(UserNameProperty, value); }
        }

        public static readonly PropertyInfo<string> UserNameProperty = RegisterProperty<string>(c => c.UserName);

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }

        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);

        public static AccountAndPasswordInfo CreateAsChild()
        {
            return DataPortal.CreateChild<AccountAndPasswordInfo>();
        }

        public static AccountAndPasswordInfo FetchAsChild(AccountAndPasswordInfoDto accountAndPasswordInfoDto)
        {
            // The data portal calls Child_Fetch with this DTO, and a null DTO ends there in
            // ArgumentNullException.
            return DataPortal.FetchChild<AccountAndPasswordInfo>(accountAndPasswordInfoDto);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Both rules read UseAccountAndPwd, so changing it must recheck the user name and
            // password: turning it off clears their empty-value errors, and turning it on can
            // raise them. Raising IsValid comes back into this override with a name that no branch
            // matches, so it doesn't recurse further.
            if (propertyName == UseAccountAndPwdProperty.Name)
            {
                CheckRulesAndNotifyChanged(UserNameProperty);
                CheckRulesAndNotifyChanged(PasswordProperty);
                OnPropertyChanged("IsValid");
            }
            else if (propertyName == UserNameProperty.Name)
            {
                BusinessRules.CheckRules(UserNameProperty);
                OnPropertyChanged("IsValid");
            }
            else if (propertyName == PasswordProperty.Name)
            {
                BusinessRules.CheckRules(PasswordProperty);
                OnPropertyChanged("IsValid");
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new Lambda(UserNameProperty, c =>
            {
                var accountAndPasswordInfo = (AccountAndPasswordInfo)c.Target;
                // Only a null or empty name fails, and only while the flag is on; a name made of
                // spaces passes.
                if (accountAndPasswordInfo.UseAccountAndPwd && string.IsNullOrEmpty(accountAndPasswordInfo.UserName))
                {
                    c.AddErrorResult(UserNameProperty,
                        ICSharpCode.Core.StringParser.Parse(
                            "${res:FenviDor.HMIConfiguration.UserPermissionConfigView.UserNameNull}"));
                }
            }));
            BusinessRules.AddRule(new Lambda(PasswordProperty, c =>
            {
                var accountAndPasswordInfo = (AccountAndPasswordInfo)c.Target;
                if (accountAndPasswordInfo.UseAccountAndPwd && string.IsNullOrEmpty(accountAndPasswordInfo.Password))
                {
                    c.AddErrorResult(PasswordProperty,
                        ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.UserLevelConfigPassWordValide}"));
                }
            }));
        }

        private void Child_Fetch(AccountAndPasswordInfoDto accountAndPasswordInfoDto)
        {
            if (accountAndPasswordInfoDto == null)
            {
                throw new ArgumentNullException("accountAndPasswordInfoDto");
            }

            // Property checks are bypassed so loading doesn't run the rules on each assignment.
            // The flag is set first, and the name and password are only copied when it is true;
            // otherwise they keep their current values.
            using (BypassPropertyChecks)
            {
                UseAccountAndPwd = accountAndPasswordInfoDto.UseAccountAndPwd;
                if (UseAccountAndPwd)
                {
                    UserName = accountAndPasswordInfoDto.UserName;
                    Password = accountAndPasswordInfoDto.Password;
                }
            }
        }

        public void Save(AccountAndPasswordInfoDto accountAndPasswordInfoDto)
        {
            if (accountAndPasswordInfoDto == null)
            {
                accountAndPasswordInfoDto = new AccountAndPasswordInfoDto();
            }
            // The name and password are written only when the flag is on, so with it off the DTO
            // keeps whatever user name and password it already held.
            accountAndPasswordInfoDto.UseAccountAndPwd = UseAccountAndPwd;
            if (UseAccountAndPwd)
            {
                accountAndPasswordInfoDto.UserName = UserName;
                accountAndPasswordInfoDto.Password = Password;
            }

        }
    }
}
