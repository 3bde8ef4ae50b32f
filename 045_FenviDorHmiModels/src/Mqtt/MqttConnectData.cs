/*
 * Holds the settings for an MQTT connection: client id, server address and port, keep-alive, topic
 * subscription, authentication, certificate files and SSL. Each value is a Csla managed property
 * registered through a static PropertyInfo. Each public property reads and writes through
 * GetProperty and SetProperty, which is where Csla's rule checking and change notification take
 * place. The DTO constructor copies every field in with those checks bypassed, and SaveTo builds a
 * new DTO from the current values, converting StoreType through StoreTypeExtension in both
 * directions.
 */
using System;
using Csla;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Mqtt
{
    /// <summary>
    ///     Mqtt网关连接参数。
    /// </summary>
    public class MqttConnectData : ReversableBusinessBase<MqttConnectData>
    {
        /// <summary>
        ///     客户端标识。
        /// </summary>
        public static readonly PropertyInfo<string> ClientIdProperty =
            RegisterProperty<string>(c => c.ClientId);
        /// <summary>
        ///     云平台名：仅展示作用。
        /// </summary>
        public static readonly PropertyInfo<string> CloudNameProperty =
            RegisterProperty<string>(c => c.CloudName);
        /// <summary>
        ///     保持连接时间。
        /// </summary>
        public static readonly PropertyInfo<int> KeepAliveProperty =
            RegisterProperty<int>(c => c.KeepAlive);
        /// <summary>
        ///     服务器地址。
        /// </summary>
        public static readonly PropertyInfo<string> ServerUrlProperty =
            RegisterProperty<string>(c => c.ServerUrl);
        /// <summary>
        ///     服务器端口。
        /// </summary>
        public static readonly PropertyInfo<int> ServerPortProperty =
            RegisterProperty<int>(c => c.ServerPort);
        /// <summary>
        ///     连接类型。
        /// </summary>
        public static readonly PropertyInfo<StoreType> StoreTypeProperty =
            RegisterProperty<StoreType>(c => c.StoreType);
        /// <summary>
        ///     是否订阅主题。
        /// </summary>
        public static readonly PropertyInfo<bool> CanTopicProperty =
            RegisterProperty<bool>(c => c.CanTopic);
        /// <summary>
        ///     订阅主题。
        /// </summary>
        public static readonly PropertyInfo<string> TopicStrProperty =
            RegisterProperty<string>(c => c.TopicStr);
        /// <summary>
        ///     是否需要身份验证。
        /// </summary>
        public static readonly PropertyInfo<bool> CanAuthenProperty =
            RegisterProperty<bool>(c => c.CanAuthen);
        /// <summary>
        ///     用户名。
        /// </summary>
        public static readonly PropertyInfo<string> UserNameProperty =
            RegisterProperty<string>(c => c.UserName);
        /// <summary>
        ///     密码。
        /// </summary>
        public static readonly PropertyInfo<string> PasswordProperty =
            RegisterProperty<string>(c => c.Password);
        /// <summary>
        ///     客户端是否开启证书验证。
        /// </summary>
        public static readonly PropertyInfo<bool> UseClientCertProperty =
            RegisterProperty<bool>(c => c.UseClientCert);
        /// <summary>
        ///     客户端证书文件路径。
        /// </summary>
        public static readonly PropertyInfo<string> ClientCertPathProperty =
            RegisterProperty<string>(c => c.ClientCertPath);
        /// <summary>
        ///     客户端是否开启私钥文件路径。
        /// </summary>
        public static readonly PropertyInfo<bool> UseClientPrivatePemProperty =
            RegisterProperty<bool>(c => c.UseClientPrivatePem);
        /// <summary>
        ///     客户端私钥文件路径。
        /// </summary>
        public static readonly PropertyInfo<string> ClientPrivatePemPathProperty =
            RegisterProperty<string>(c => c.ClientPrivatePemPath);
        /// <summary>
        ///     服务器是否开启证书验证。
        /// </summary>
        public static readonly PropertyInfo<bool> UseServerCertProperty =
            RegisterProperty<bool>(c => c.UseServerCert);
        /// <summary>
        ///     服务器证书文件路径。
        /// </summary>
        public static readonly PropertyInfo<string> ServerCertPathProperty =
            RegisterProperty<string>(c => c.ServerCertPath);
        /// <summary>
        ///     是否开启SSL连接通道。
        /// </summary>
        public static readonly PropertyInfo<bool> UseSslProperty =
            RegisterProperty<bool>(c => c.UseSsl);
        /// <summary>
        ///     MQTT标识。
        /// </summary>
        public static readonly PropertyInfo<Guid?> MqttIdProperty =
            RegisterProperty<Guid?>(c => c.MqttId);

        /// <summary>
        /// Like every property in this class, the value is stored by Csla under ClientIdProperty
        /// rather than in a C# field, and the lambda passed to RegisterProperty ties that
        /// PropertyInfo to this property's name.
        /// </summary>
        public string ClientId
        {
            get { return GetProperty(ClientIdProperty); }
            set { SetProperty(ClientIdProperty, value); }
        }

        /// <summary>
        /// Carried through the DTO like every other field; this class does nothing else with it.
        /// </summary>
        public string CloudName
        {
            get { return GetProperty(CloudNameProperty); }
            set { SetProperty(CloudNameProperty, value); }
        }

        /// <summary>
        /// Stored as a plain int; no range or unit is checked here.
        /// </summary>
        public int KeepAlive
        {
            get { return GetProperty(KeepAliveProperty); }
            set { SetProperty(KeepAliveProperty, value); }
        }

        /// <summary>
        /// Stored as given; no format check happens in this class.
        /// </summary>
        public string ServerUrl
        {
            get { return GetProperty(ServerUrlProperty); }
            set { SetProperty(ServerUrlProperty, value); }
        }

        /// <summary>
        /// No range check on the port here; any int is kept and copied to the DTO.
        /// </summary>
        public int ServerPort
        {
            get { return GetProperty(ServerPortProperty); }
            set { SetProperty(ServerPortProperty, value); }
        }

        /// <summary>
        /// Kept as the model-side enum, while the DTO holds its own form, converted by
        /// StoreTypeExtension in both directions.
        /// </summary>
        public StoreType StoreType
        {
            get { return GetProperty(StoreTypeProperty); }
            set { SetProperty(StoreTypeProperty, value); }
        }

        /// <summary>
        /// CanTopic and TopicStr are stored separately, so a topic string is kept and saved even
        /// while CanTopic is false.
        /// </summary>
        public bool CanTopic
        {
            get { return GetProperty(CanTopicProperty); }
            set { SetProperty(CanTopicProperty, value); }
        }

        public string TopicStr
        {
            get { return GetProperty(TopicStrProperty); }
            set { SetProperty(TopicStrProperty, value); }
        }

        /// <summary>
        /// The same pairing holds for CanAuthen with UserName and Password: both credentials are
        /// copied to and from the DTO whatever this flag holds.
        /// </summary>
        public bool CanAuthen
        {
            get { return GetProperty(CanAuthenProperty); }
            set { SetProperty(CanAuthenProperty, value); }
        }

        public string UserName
        {
            get { return GetProperty(UserNameProperty); }
            set { SetProperty(UserNameProperty, value); }
        }

        public string Password
        {
            get { return GetProperty(PasswordProperty); }
            set { SetProperty(PasswordProperty, value); }
        }

        /// <summary>
        /// Each Use flag sits beside its file path (client certificate, client private key, server
        /// certificate). The class stores and copies both independently and does not check that a
        /// path is set when its flag is true.
        /// </summary>
        public bool UseClientCert
        {
            get { return GetProperty(UseClientCertProperty); }
            set { SetProperty(UseClientCertProperty, value); }
        }

        public string ClientCertPath
        {
            get { return GetProperty(ClientCertPathProperty); }
            set { SetProperty(ClientCertPathProperty, value); }
        }

        public bool UseClientPrivatePem
        {
            get { return GetProperty(UseClientPrivatePemProperty); }
            set { SetProperty(UseClientPrivatePemProperty, value); }
        }

        public string ClientPrivatePemPath
        {
            get { return GetProperty(ClientPrivatePemPathProperty); }
            set { SetProperty(ClientPrivatePemPathProperty, value); }
        }

        public bool UseServerCert
        {
            get { return GetProperty(UseServerCertProperty); }
            set { SetProperty(UseServerCertProperty, value); }
        }

        public string ServerCertPath
        {
            get { return GetProperty(ServerCertPathProperty); }
            set { SetProperty(ServerCertPathProperty, value); }
        }

        /// <summary>
        /// UseSsl is independent of the three certificate flags here; no combination is enforced.
        /// </summary>
        public bool UseSsl
        {
            get { return GetProperty(UseSslProperty); }
            set { SetProperty(UseSslProperty, value); }
        }

        /// <summary>
        /// Nullable, so a DTO without an id round-trips as null instead of an empty Guid.
        /// </summary>
        public Guid? MqttId
        {
            get { return GetProperty(MqttIdProperty); }
            set { SetProperty(MqttIdProperty, value); }
        }

        /// <summary>
        /// Used when creating settings from scratch; every property starts at its registered
        /// default.
        /// </summary>
        public MqttConnectData()
        {
        }

        /// <summary>
        /// Throws ArgumentNullException on a null DTO before touching any property.
        /// </summary>
        public MqttConnectData(FenviDor.MqttConnectDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            // BypassPropertyChecks suspends Csla's authorization and rule checks for the
            // assignments inside it, so stored values load as they are. The scope ends when the
            // using block disposes it, even if an assignment throws.
            using (BypassPropertyChecks)
            {
                ClientId = dto.ClientId;
                CloudName = dto.CloudName;
                KeepAlive = dto.KeepAlive;
                ServerUrl = dto.ServerUrl;
                ServerPort = dto.ServerPort;
                // The only conversion on load; all other fields are assigned directly.
                StoreType = StoreTypeExtension.FromDto(dto.StoreType);
                CanTopic = dto.CanTopic;
                TopicStr = dto.TopicStr;
                CanAuthen = dto.CanAuthen;
                UserName = dto.UserName;
                Password = dto.Password;
                UseClientCert = dto.UseClientCert;
                ClientCertPath = dto.ClientCertPath;
                UseClientPrivatePem = dto.UseClientPrivatePem;
                ClientPrivatePemPath = dto.ClientPrivatePemPath;
                UseServerCert = dto.UseServerCert;
                ServerCertPath = dto.ServerCertPath;
                UseSsl = dto.UseSsl;
                // A new setting needs a PropertyInfo, a property, a line here and a line in
                // SaveTo, and both lists follow the same order.
                MqttId = dto.MqttId;
            }
        }

        /// <summary>
        /// Returns a new DTO on each call, filled from the current property values, so edits made
        /// after loading are included; StoreType is the only field converted.
        /// </summary>
        public FenviDor.MqttConnectDto SaveTo()
        {
            return new FenviDor.MqttConnectDto()
            {
                ClientId = ClientId,
                CloudName = CloudName,
                KeepAlive = KeepAlive,
                ServerUrl = ServerUrl,
                ServerPort = ServerPort,
                StoreType = StoreTypeExtension.ToDto(StoreType),
                CanTopic = CanTopic,
                TopicStr = TopicStr,
                CanAuthen = CanAuthen,
                UserName = UserName,
                Password = Password,
                UseClientCert = UseClientCert,
                ClientCertPath = ClientCertPath,
                UseClientPrivatePem = UseClientPrivatePem,
                ClientPrivatePemPath = ClientPrivatePemPath,
                UseServerCert = UseServerCert,
                ServerCertPath = ServerCertPath,
                UseSsl = UseSsl,
                MqttId = MqttId,
            };
        }
    }
}
