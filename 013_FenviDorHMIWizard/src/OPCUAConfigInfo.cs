using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Model;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// OPC UA 服务配置（以太网服务或 PLC 的 OPC UA 服务端）。
    /// </summary>
    [Serializable]
    public class OPCUAConfigInfo : XmlModelBase<OPCUAConfigInfo>
    {
        #region 属性

        public static readonly PropertyInfo<bool> UseOPCUAProperty = RegisterProperty<bool>(c => c.UseOPCUA);
        public bool UseOPCUA
        {
            get { return GetProperty(UseOPCUAProperty); }
            set { SetProperty(UseOPCUAProperty, value); }
        }

        public static readonly PropertyInfo<Guid> ServerIdProperty = RegisterProperty<Guid>(c => c.ServerId);
        public Guid ServerId
        {
            get { return GetProperty(ServerIdProperty); }
            set { SetProperty(ServerIdProperty, value); }
        }

        public static readonly PropertyInfo<string> NetServiceNameProperty = RegisterProperty<string>(c => c.NetServiceName);
        public string NetServiceName
        {
            get { return GetProperty(NetServiceNameProperty); }
            set { SetProperty(NetServiceNameProperty, value); }
        }

        public static readonly PropertyInfo<string> StandardNameProperty = RegisterProperty<string>(c => c.StandardName);
        public string StandardName
        {
            get { return GetProperty(StandardNameProperty); }
            set { SetProperty(StandardNameProperty, value); }
        }

        public static readonly PropertyInfo<string> DesciptionProperty = RegisterProperty<string>(c => c.Desciption);
        public string Desciption
        {
            get { return GetProperty(DesciptionProperty); }
            set { SetProperty(DesciptionProperty, value); }
        }

        public static readonly PropertyInfo<string> ServerUrlProperty = RegisterProperty<string>(c => c.ServerUrl);
        public string ServerUrl
        {
            get { return GetProperty(ServerUrlProperty); }
            set { SetProperty(ServerUrlProperty, value); }
        }

        public static readonly PropertyInfo<string> ServerNameProperty = RegisterProperty<string>(c => c.ServerName);
        public string ServerName
        {
            get { return GetProperty(ServerNameProperty); }
            set { SetProperty(ServerNameProperty, value); }
        }

        public static readonly PropertyInfo<int> ServerPortProperty = RegisterProperty<int>(c => c.ServerPort);
        public int ServerPort
        {
            get { return GetProperty(ServerPortProperty); }
            set { SetProperty(ServerPortProperty, value); }
        }

        public static readonly PropertyInfo<bool> EnableUserProperty = RegisterProperty<bool>(c => c.EnableUser);
        public bool EnableUser
        {
            get { return GetProperty(EnableUserProperty); }
            set { SetProperty(EnableUserProperty, value); }
        }

        public static readonly PropertyInfo<string> UsernameProperty = RegisterProperty<string>(c => c.Username);
        public string Username
        {
            get { return GetProperty(UsernameProperty); }
            set { SetProperty(UsernameProperty, value); }
        }

        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);
        public string Password
        {
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }

        #endregion

        #region 构造创建

        public OPCUAConfigInfo()
        { }

        public static OPCUAConfigInfo CreateAsChild()
        {
            return DataPortal.CreateChild<OPCUAConfigInfo>();
        }

        public static OPCUAConfigInfo FetchAsChild([NotNull] OPCUAConfigInfoDto dto)
        {
            return DataPortal.FetchChild<OPCUAConfigInfo>(dto);
        }

        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(OPCUAConfigInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            using (BypassPropertyChecks)
            {
                UseOPCUA = dto.UseOPCUA;
                ServerId = dto.ServerId;
                NetServiceName = dto.NetServiceName;
                StandardName = dto.StandardName;
                Desciption = dto.Desciption;
                ServerUrl = dto.ServerUrl;
                ServerName = dto.ServerName;
                ServerPort = dto.ServerPort;
                EnableUser = dto.EnableUser;
                Username = dto.Username;
                Password = dto.Password;
            }
        }

        public void Save([NotNull] OPCUAConfigInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            dto.UseOPCUA = UseOPCUA;
            dto.ServerId = ServerId;
            dto.NetServiceName = NetServiceName;
            dto.StandardName = StandardName;
            dto.Desciption = Desciption;
            dto.ServerUrl = ServerUrl;
            dto.ServerName = ServerName;
            dto.ServerPort = ServerPort;
            dto.EnableUser = EnableUser;
            dto.Username = Username;
            dto.Password = Password;
        }

        #endregion
    }
}
