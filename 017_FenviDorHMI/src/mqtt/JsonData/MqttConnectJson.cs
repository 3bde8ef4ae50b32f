/*
 * Defines the Json.NET form of an MQTT connection's settings, with snake_case keys and each option
 * flag stored as 1 or 0. The constructor that takes MqttConnectData fills it for export and puts
 * the text of the certificate and key files into the JSON instead of their paths. LoaData turns a
 * read JSON object back into MqttConnectData. Options that are switched off leave their flag at 0
 * and their text fields null.
 */
using System.IO;
using FenviDor.Hmi.Mqtt;
using FenviDor.Hmi.Models.Mqtt;
using Microsoft.VisualBasic.Devices;

namespace FenviDor.Hmi.Mqtt.JsonData
{
    public class MqttConnectJson
    {
        /// <summary>
        /// 客户端证书
        /// </summary>
        [Newtonsoft.Json.JsonProperty("client_cert")]
        public string ClientCert { get; set; }
        /// <summary>
        /// 客户端标识
        /// </summary>
        [Newtonsoft.Json.JsonProperty("client_id")]
        public string CliendId { get; set; }
        /// <summary>
        /// 云平台名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cloud_name")]
        public string CloudName { get; set; }
        /// <summary>
        /// 保持连接
        /// </summary>
        [Newtonsoft.Json.JsonProperty("keepalive")]
        public int Keepalive { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        [Newtonsoft.Json.JsonProperty("password")]
        public string Password { get; set; }
        /// <summary>
        /// 客户端密钥
        /// </summary>
        [Newtonsoft.Json.JsonProperty("private_pem")]
        public string PrivatePem { get; set; }
        /// <summary>
        /// 服务器端证书
        /// </summary>
        [Newtonsoft.Json.JsonProperty("server_cert")]
        public string ServerCert { get; set; }
        /// <summary>
        /// 服务器端口
        /// </summary>
        [Newtonsoft.Json.JsonProperty("server_port")]
        public int ServerPort { get; set; }
        /// <summary>
        /// 服务器端Url
        /// </summary>
        [Newtonsoft.Json.JsonProperty("server_url")]
        public string ServerUrl { get; set; }
        /// <summary>
        /// 存储类型
        /// <see cref="StoreType"/> 
        /// </summary>
        [Newtonsoft.Json.JsonProperty("store")]
        public int Store { get; set; }
        /// <summary>
        /// 主题启用
        /// </summary>
        [Newtonsoft.Json.JsonProperty("topic_en")]
        public int TopicEn { get; set; }
        /// <summary>
        /// 主题
        /// </summary>
        [Newtonsoft.Json.JsonProperty("topic_str")]
        public string TopicStr { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        [Newtonsoft.Json.JsonProperty("username")]
        public string UserName { get; set; }
        /// <summary>
        /// 启用验证
        /// </summary>
        [Newtonsoft.Json.JsonProperty("with_authen")]
        public int WithAuthem { get; set; }
        /// <summary>
        /// 客户端证书启用
        /// </summary>
        [Newtonsoft.Json.JsonProperty("with_client_cert")]
        public int WithClientCert { get; set; }
        /// <summary>
        /// 客户端密钥启用
        /// </summary>
        [Newtonsoft.Json.JsonProperty("with_private_pem")]
        public int WithPrivatePem { get; set; }
        /// <summary>
        /// 服务器证书启用
        /// </summary>
        [Newtonsoft.Json.JsonProperty("with_server_cert")]
        public int WithServerCert { get; set; }
        /// <summary>
        /// Ssl启用
        /// </summary>
        [Newtonsoft.Json.JsonProperty("withssl")]
        public int UseSsl { get; set; }

        /// <summary>
        /// Lets Json.NET create an empty object and then fill it from the JSON keys.
        /// </summary>
        public MqttConnectJson()
        {
        }

        /// <summary>
        /// Sections are copied only when they are enabled. Authentication copies the user name and
        /// password, and each certificate or key option reads the whole file at its path. A missing
        /// or unreadable file makes File.ReadAllText throw, so construction fails instead of
        /// storing empty text.
        /// </summary>
        public MqttConnectJson(MqttConnectData data)
        {
            CliendId = data.ClientId;
            CloudName = data.CloudName;
            Keepalive = data.KeepAlive;
            if (data.CanAuthen)
            {
                WithAuthem = 1;
                UserName = data.UserName;
                Password = data.Password;
            }
            if (data.UseClientCert)
            {
                WithClientCert = 1;
                ClientCert = ReadFile(data.ClientCertPath);
            }
            if (data.UseClientPrivatePem)
            {
                WithPrivatePem = 1;
                PrivatePem = ReadFile(data.ClientPrivatePemPath);
            }
            if (data.UseServerCert)
            {
                WithServerCert = 1;
                ServerCert = ReadFile(data.ServerCertPath);
            }

            ServerPort = data.ServerPort;
            ServerUrl = data.ServerUrl;
            // The store type is stored as its enum's integer value and LoaData casts it back, so
            // the enum's numeric values must stay stable.
            Store = (int) data.StoreType;
            if (data.CanTopic)
            {
                TopicEn = 1;
                TopicStr = data.TopicStr;
            }
            // UseSsl is always written, as 1 or 0, while the other flags are set to 1 only inside
            // their branches.
            UseSsl = data.UseSsl ? 1 : 0;
        }

        /// <summary>
        /// Builds settings from a read JSON object. A flag counts as on only when it is exactly 1,
        /// so 0 or any other number means off. The three path fields are set empty because the JSON
        /// carries file contents, not paths, and the ClientCert, PrivatePem and ServerCert texts
        /// are not put into the result.
        /// </summary>
        public MqttConnectData LoaData()
        {
            return new MqttConnectData()
            {
                ClientId = CliendId,
                CloudName = CloudName,
                KeepAlive = Keepalive,
                ServerUrl = ServerUrl,
                ServerPort = ServerPort,
                StoreType = (StoreType)Store,
                CanTopic = TopicEn == 1,
                TopicStr = TopicStr,
                CanAuthen=WithAuthem==1,
                UserName = UserName,
                Password = Password,
                UseClientCert = WithClientCert == 1,
                ClientCertPath = string.Empty,
                UseClientPrivatePem = WithPrivatePem == 1,
                ClientPrivatePemPath = string.Empty,
                UseServerCert = WithServerCert == 1,
                ServerCertPath = string.Empty,
                UseSsl = UseSsl==1
            };
        }

        /// <summary>
        /// Reads the whole file as text using File.ReadAllText's default encoding detection.
        /// </summary>
        private string ReadFile(string name)
        {
            return File.ReadAllText(name);
        }
    }
}
