/*
 * Holds an OPC UA client connection setup as a CSLA child business object: endpoint, security
 * policy and mode, authentication, session and update settings. FetchAsChild sends a DTO through
 * the data portal to Child_Fetch, which copies it in with property checks bypassed. Save copies
 * the object back into a DTO the caller supplies. In both directions the user name and password
 * are copied only under account-password authentication, and the certificate fields only under
 * certificate authentication. Two lambda rules require a user name and password in
 * account-password mode, and OnPropertyChanged re-runs them when the mode or either value changes.
 */
using System;
using System.Linq.Expressions;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;
using FenviDor.Hmi.OPCUA;
using FenviDor.Model;
using FenviDor.OPCUA;
using SecurityPolicy = FenviDor.Hmi.OPCUA.OPCUASecurityPolicy;
using MessageSecurityMode = FenviDor.Hmi.OPCUA.OPCUAMessageSecurityMode;
using ValidationRule = FenviDor.Hmi.OPCUA.OPCUAValidationRule;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// OPC-UA客户端登录凭证信息
    /// </summary>
    [Serializable]
    public class OPCUALoginCredentialInfo : XmlModelBase<OPCUALoginCredentialInfo>, IOPCUALoginCredentialModel
    {
        /// <summary>
        /// Each field registers a managed CSLA property. Most setters use LoadProperty, which
        /// stores the value without running business rules or raising PropertyChanged, so edits to
        /// those properties are neither validated nor seen by OnPropertyChanged.
        /// </summary>
        private static readonly PropertyInfo<string> EndpointUrlProperty =
            RegisterProperty<string>(c => c.EndpointUrl);
        /// <summary>
        /// 服务端地址
        /// </summary>
        public string EndpointUrl
        {
            get { return GetProperty(EndpointUrlProperty); }
            set { LoadProperty(EndpointUrlProperty, value); }
        }

        private static readonly PropertyInfo<string> ServerNameProperty =
            RegisterProperty<string>(c => c.ServerName);
        /// <summary>
        /// 远程终端名称
        /// </summary>
        public string ServerName
        {
            get { return GetProperty(ServerNameProperty); }
            set { LoadProperty(ServerNameProperty, value); }
        }

        private static readonly PropertyInfo<SecurityPolicy> SecurityPolicyProperty =
            RegisterProperty<SecurityPolicy>(c => c.SecurityPolicy);
        /// <summary>
        /// 服务端安全策略
        /// </summary>
        public SecurityPolicy SecurityPolicy
        {
            get { return GetProperty(SecurityPolicyProperty); }
            set { LoadProperty(SecurityPolicyProperty, value); }
        }

        private static readonly PropertyInfo<MessageSecurityMode> MessageSecurityModeProperty =
            RegisterProperty<MessageSecurityMode>(c => c.MessageSecurityMode);
        /// <summary>
        /// 安全模式
        /// </summary>
        public MessageSecurityMode MessageSecurityMode
        {
            get { return GetProperty(MessageSecurityModeProperty); }
            set { LoadProperty(MessageSecurityModeProperty, value); }
        }

        private static readonly PropertyInfo<bool> ReverseConnectProperty =
            RegisterProperty<bool>(c => c.ReverseConnect);
        /// <summary>
        /// 是否支持反向连接
        /// </summary>
        public bool ReverseConnect
        {
            get { return GetProperty(ReverseConnectProperty); }
            set { LoadProperty(ReverseConnectProperty, value); }
        }

        private static readonly PropertyInfo<bool> SupportUncertainInitialValueProperty =
            RegisterProperty<bool>(c => c.SupportUncertainInitialValue);
        /// <summary>
        /// 是否支持不确定初始值
        /// </summary>
        public bool SupportUncertainInitialValue
        {
            get { return GetProperty(SupportUncertainInitialValueProperty); }
            set { LoadProperty(SupportUncertainInitialValueProperty, value); }
        }

        /// <summary>
        /// Authentication is set through SetProperty, so a change runs rules and raises
        /// PropertyChanged. OnPropertyChanged uses that to re-check the user name and password
        /// rules, which both read this value.
        /// </summary>
        private static readonly PropertyInfo<ValidationRule> AuthenticationProperty =
            RegisterProperty<ValidationRule>(c => c.Authentication);
        /// <summary>
        /// 认证功能
        /// </summary>
        public ValidationRule Authentication
        {
            get { return GetProperty(AuthenticationProperty); }
            set { SetProperty(AuthenticationProperty, value); }
        }

        /// <summary>
        /// UserName and Password are set through SetProperty and are each guarded by a lambda rule
        /// in AddBusinessRules that only applies under AccountPassword.
        /// </summary>
        private static readonly PropertyInfo<string> UserNameProperty =
            RegisterProperty<string>(c => c.UserName);
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            get { return GetProperty(UserNameProperty); }
            set { SetProperty(UserNameProperty, value); }
        }

        private static readonly PropertyInfo<string> PasswordProperty =
            RegisterProperty<string>(c => c.Password);
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }

        private static readonly PropertyInfo<bool> UseExistCertificateProperty =
            RegisterProperty<bool>(c => c.UseExistCertificate);
        /// <summary>
        /// 使用已有证书
        /// </summary>
        public bool UseExistCertificate
        {
            get { return GetProperty(UseExistCertificateProperty); }
            set { LoadProperty(UseExistCertificateProperty, value); }
        }

        private static readonly PropertyInfo<string> CertificateProperty =
            RegisterProperty<string>(c => c.Certificate);
        /// <summary>
        /// 服务器证书
        /// </summary>
        public string Certificate
        {
            get { return GetProperty(CertificateProperty); }
            set { LoadProperty(CertificateProperty, value); }
        }

        private static readonly PropertyInfo<string> PrivateKeyProperty =
            RegisterProperty<string>(c => c.PrivateKey);
        /// <summary>
        /// 私钥路径
        /// </summary>
        public string PrivateKey
        {
            get { return GetProperty(PrivateKeyProperty); }
            set { LoadProperty(PrivateKeyProperty, value); }
        }

        private static readonly PropertyInfo<string> PrivateKeyPasswordProperty =
            RegisterProperty<string>(c => c.PrivateKeyPassword);
        /// <summary>
        /// 私钥密码
        /// </summary>
        public string PrivateKeyPassword
        {
            get { return GetProperty(PrivateKeyPasswordProperty); }
            set { LoadProperty(PrivateKeyPasswordProperty, value); }
        }

        private static readonly PropertyInfo<string> SessionNameProperty =
            RegisterProperty<string>(c => c.SessionName);
        /// <summary>
        /// 会话名
        /// </summary>
        public string SessionName
        {
            get { return GetProperty(SessionNameProperty); }
            set { LoadProperty(SessionNameProperty, value); }
        }

        /// <summary>
        /// UpdateMode is set through SetProperty, so a change raises PropertyChanged. It also
        /// decides whether SubscribeInterval is copied to or from the DTO.
        /// </summary>
        private static readonly PropertyInfo<OPCUAUpdateMode> UpdateModeProperty =
            RegisterProperty<OPCUAUpdateMode>(c => c.UpdateMode);
        /// <summary>
        /// 数据更新方式
        /// </summary>
        public OPCUAUpdateMode UpdateMode
        {
            get { return GetProperty(UpdateModeProperty); }
            set { SetProperty(UpdateModeProperty, value); }
        }

        /// <summary>
        /// The interval is a uint, so it cannot go negative. Outside SubscribeMode it is neither
        /// written to nor read from the DTO and keeps whatever value it already had.
        /// </summary>
        private static readonly PropertyInfo<uint> SubscribeIntervalProperty =
            RegisterProperty<uint>(c => c.SubscribeInterval);
        /// <summary>
        /// 定时刷新间隔
        /// </summary>
        public uint SubscribeInterval
        {
            get { return GetProperty(SubscribeIntervalProperty); }
            set { LoadProperty(SubscribeIntervalProperty, value); }
        }

        private static readonly PropertyInfo<bool> IsEnableQuantityProperty =
            RegisterProperty<bool>(c => c.IsEnableQuantity);
        /// <summary>
        /// 是否启用量测
        /// </summary>
        public bool IsEnableQuantity
        {
            get { return GetProperty(IsEnableQuantityProperty); }
            set { LoadProperty(IsEnableQuantityProperty, value); }
        }

        #region Factory Method
        /// <summary>
        /// Factory method. Creates a new object.
        /// </summary>
        public static OPCUALoginCredentialInfo CreateAsChild()
        {
            // Goes through the CSLA child data portal rather than new, so the portal's
            // child-create handling runs on the new instance.
            return DataPortal.CreateChild<OPCUALoginCredentialInfo>();
        }

        /// <summary>
        /// Factory method. 
        /// </summary>
        public static OPCUALoginCredentialInfo FetchAsChild(OPCUALoginCredentialInfoDto loginCredentialInfoDto)
        {
            // The data portal hands loginCredentialInfoDto to Child_Fetch below, which rejects a
            // null DTO with ArgumentNullException.
            return DataPortal.FetchChild<OPCUALoginCredentialInfo>(loginCredentialInfoDto);
        }

        /// <summary>
        /// A parameterless constructor is needed because the data portal creates the instance
        /// itself in CreateChild and FetchChild.
        /// </summary>
        public OPCUALoginCredentialInfo()
        {
        }

        #endregion

        #region PropertyChanged
        /// <summary>
        /// Extends change notification so that rules depending on another property are
        /// re-evaluated, and bindings on IsValid refresh.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Both credential rules read Authentication, so switching it must re-check them. For
            // example, moving from Anonymous to AccountPassword while UserName is empty surfaces
            // the user-name error only through this branch. The nested
            // OnPropertyChanged("IsValid") matches none of these branches and only reaches the
            // base.
            if (propertyName == AuthenticationProperty.Name)
            {
                // 值变更时，检查依赖的属性
                CheckRulesAndNotifyChanged(UserNameProperty);
                CheckRulesAndNotifyChanged(PasswordProperty);
                OnPropertyChanged("IsValid");
                return;
            }
            // Re-checks the user name's own rule and tells bindings that IsValid may have changed.
            // The early return stops the password branch from also running.
            if (propertyName == UserNameProperty.Name)
            {
                //依赖验证
                BusinessRules.CheckRules(UserNameProperty);
                OnPropertyChanged("IsValid");
                return;
            }
            // Same handling for Password: re-check its rule, then raise IsValid.
            if (propertyName == PasswordProperty.Name)
            {
                BusinessRules.CheckRules(PasswordProperty);
                OnPropertyChanged("IsValid");
            }
        }
        #endregion

        #region BusinessRule
        /// <summary>
        /// Base rules are added first, then the two conditional required-field rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            //数据验证
            base.AddBusinessRules();
            BusinessRules.AddRule(new Lambda(UserNameProperty, c =>
            {
                OPCUALoginCredentialInfo loginCredentialInfo = (OPCUALoginCredentialInfo)c.Target;
                // Fails only when Authentication is AccountPassword and UserName is null or empty.
                // Under Anonymous or Certificate an empty name is accepted. The message text is
                // resolved from the resource key by StringParser.
                if (loginCredentialInfo.Authentication == ValidationRule.AccountPassword &&
                    string.IsNullOrEmpty(loginCredentialInfo.UserName))
                    c.AddErrorResult(UserNameProperty, StringParser.Parse("${res:FenviDor.HMIConfiguration.UserPermissionConfigView.UserNameNull}"));
            }));

            BusinessRules.AddRule(new Lambda(PasswordProperty, c =>
            {
                OPCUALoginCredentialInfo loginCredentialInfo = (OPCUALoginCredentialInfo)c.Target;
                // Same condition for Password, with its own resource message. A whitespace-only
                // password passes, because only null or empty is tested.
                if (loginCredentialInfo.Authentication == ValidationRule.AccountPassword &&
                    string.IsNullOrEmpty(loginCredentialInfo.Password))
                    c.AddErrorResult(PasswordProperty, StringParser.Parse("${res:FenviDor.HMI.UserLevelConfigPassWordValide}"));
            }));
        }

        #endregion

        #region Data Access
        /// <summary>
        /// Called by the data portal for FetchAsChild. It fills the object from the DTO field by
        /// field.
        /// </summary>
        private void Child_Fetch(OPCUALoginCredentialInfoDto clientInfoDto)
        {
            //数据初始化
            if (clientInfoDto == null)
                throw new ArgumentNullException("clientInfoDto");

            // BypassPropertyChecks makes SetProperty skip rules and notification while loading.
            // Assigning Authentication here therefore does not trigger the re-validation in
            // OnPropertyChanged partway through the load.
            using (BypassPropertyChecks)
            {
                EndpointUrl = clientInfoDto.EndpointUrl;
                ServerName = clientInfoDto.ServerName;
                SecurityPolicy = clientInfoDto.SecurityPolicy.FromDto();
                MessageSecurityMode = clientInfoDto.MessageSecurityMode.FromDto();
                ReverseConnect = clientInfoDto.ReverseConnect;
                SupportUncertainInitialValue = clientInfoDto.SupportUncertainInitialValue;
                Authentication = clientInfoDto.Authentication.FromDto();

                // 根据认证类型加载相应的认证数据
                switch (Authentication)
                {
                    // Only the active mode's fields are read. For Anonymous, or any value with no
                    // case, the user name, password and certificate fields keep their default
                    // values.
                    case ValidationRule.AccountPassword:
                        UserName = clientInfoDto.UserName;
                        Password = clientInfoDto.Password;
                        break;
                    case ValidationRule.Certificate:
                        UseExistCertificate = clientInfoDto.UseExistCertificate;
                        Certificate = clientInfoDto.Certificate;
                        PrivateKey = clientInfoDto.PrivateKey;
                        PrivateKeyPassword = clientInfoDto.PrivateKeyPassword;
                        break;
                    case ValidationRule.Anonymous:
                        break;
                }

                // SessionName and the fields after it are read whatever the authentication mode.
                SessionName = clientInfoDto.SessionName;
                UpdateMode = clientInfoDto.UpdateMode.FromDto();
                // SubscribeInterval is taken only for SubscribeMode, matching Save, which writes
                // it only in that mode.
                if (UpdateMode == OPCUAUpdateMode.SubscribeMode)
                    SubscribeInterval = clientInfoDto.SubscribeInterval;

                IsEnableQuantity = clientInfoDto.IsEnableQuantity;
            }
        }

        /// <summary>
        /// Writes the current state into the caller's DTO. Fields of inactive authentication modes,
        /// and SubscribeInterval outside SubscribeMode, are not touched, so a reused DTO keeps
        /// whatever it already held for them.
        /// </summary>
        public void Save(OPCUALoginCredentialInfoDto clientInfoDto)
        {
            if (clientInfoDto == null)
                clientInfoDto = new OPCUALoginCredentialInfoDto();

            clientInfoDto.EndpointUrl = EndpointUrl;
            clientInfoDto.ServerName = ServerName;
            clientInfoDto.SecurityPolicy = SecurityPolicy.ToDto();
            clientInfoDto.MessageSecurityMode = MessageSecurityMode.ToDto();
            clientInfoDto.ReverseConnect = ReverseConnect;
            clientInfoDto.SupportUncertainInitialValue = SupportUncertainInitialValue;
            // Authentication is written before the switch, so the DTO records which set of
            // credential fields is meaningful. Child_Fetch relies on that to choose what it reads
            // back.
            clientInfoDto.Authentication = Authentication.ToDto();

            // 根据认证类型保存相应的认证信息
            switch (Authentication)
            {
                case ValidationRule.AccountPassword:
                    clientInfoDto.UserName = UserName;
                    clientInfoDto.Password = Password;
                    break;
                case ValidationRule.Certificate:
                    clientInfoDto.UseExistCertificate = UseExistCertificate;
                    clientInfoDto.Certificate = Certificate;
                    clientInfoDto.PrivateKey = PrivateKey;
                    clientInfoDto.PrivateKeyPassword = PrivateKeyPassword;
                    break;
                case ValidationRule.Anonymous:
                    break;
            }

            clientInfoDto.SessionName = SessionName;
            clientInfoDto.UpdateMode = UpdateMode.ToDto();
            if (UpdateMode == OPCUAUpdateMode.SubscribeMode)
                clientInfoDto.SubscribeInterval = SubscribeInterval;

            clientInfoDto.IsEnableQuantity = IsEnableQuantity;
        }
        #endregion
    }
}
