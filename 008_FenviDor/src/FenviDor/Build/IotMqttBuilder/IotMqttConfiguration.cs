namespace FenviDor.Build.IotMqttBuilder
{
    using System.Collections.Generic;
    using System;
    
    
    /// <summary>
    /// Class to represent the root
    /// </summary>
    public class IotMqttConfiguration
    {
        private Server_config server_configField;
        private Timestamp_format timestamp_formatField;
        /// <summary>
        /// Starts as an empty list, so a configuration with no data items has zero entries rather
        /// than null, unless the setter is given null.
        /// </summary>
        private List<Items_configItem> items_configField = new List<Items_configItem>();
        /// <summary>
        /// Typed as object, so any value can be stored here. It is null until assigned.
        /// </summary>
        private object function_configField = null;

        /// <summary>
        /// Both child objects are created here so a new configuration can be filled in through
        /// server_config and timestamp_format without null checks. The setters still accept null,
        /// and assigning null removes that guarantee.
        /// </summary>
        public IotMqttConfiguration()
        {
            this.server_config = new Server_config();
            this.timestamp_format = new Timestamp_format();
        }

        /// <summary>
        /// Gets or sets the member variable server_config
        /// </summary>
        public Server_config server_config
        {
            get
            {
                return this.server_configField;
            }
            set
            {
                this.server_configField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable timestamp_format
        /// </summary>
        public Timestamp_format timestamp_format
        {
            get
            {
                return this.timestamp_formatField;
            }
            set
            {
                this.timestamp_formatField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable items_config
        /// </summary>
        public List<Items_configItem> items_config
        {
            get
            {
                return this.items_configField;
            }
            set
            {
                this.items_configField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable function_config
        /// </summary>
        public object function_config
        {
            get
            {
                return this.function_configField;
            }
            set
            {
                this.function_configField = value;
            }
        }
    }
    
    /// <summary>
    /// Definition of items_config
    /// </summary>
    public class Items_configItem
    {
        private int idField;
        /// <summary>
        /// Null until assigned. id defaults to 0, so an item built without values has id 0 and no
        /// format.
        /// </summary>
        private string formatField = null;
        /// <summary>
        /// Gets or sets the member variable id
        /// </summary>
        public int id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable format
        /// </summary>
        public string format
        {
            get
            {
                return this.formatField;
            }
            set
            {
                this.formatField = value;
            }
        }
    }
    
    /// <summary>
    /// Holds one publish entry: the topic, an optional cache topic, the retained setting as text,
    /// and its format. All members are null until assigned.
    /// </summary>
    public class Pub
    {
        private string topicField;
        private string cache_topicField = null;
        /// <summary>
        /// Held as a string rather than a bool, so the text is kept exactly as given, with no
        /// conversion or validation in this class.
        /// </summary>
        private string retainedField;
        private Format formatField;
        public string topic
        {
            get
            {
                return this.topicField;
            }
            set
            {
                this.topicField = value;
            }
        }

        public string cache_topic
        {
            get
            {
                return this.cache_topicField;
            }
            set
            {
                this.cache_topicField = value;
            }
        }

        public string retained
        {
            get
            {
                return this.retainedField;
            }
            set
            {
                this.retainedField = value;
            }
        }

        public Format format
        {
            get
            {
                return this.formatField;
            }
            set
            {
                this.formatField = value;
            }
        }
    }
    
    public class Pub_way
    {
    }
    
    /// <summary>
    /// 服务器配置信息
    /// </summary>
    public class Server_config
    {
        private string config_nameField = null;
        private string platformField = null;
        private string server_urlField;
        /// <summary>
        /// Any int is accepted with no range check, and the value is 0 until assigned. The same
        /// holds for keepalive and pub_interval.
        /// </summary>
        private int server_portField;
        private string client_idField;
        private int keepaliveField;
        private string mqtt_versionField;
        private string connection_typeField;
        private string ca_crtField;
        private string client_crtField;
        private string client_keyField;
        private bool offline_cachingField = false;
        /// <summary>
        /// Nullable, so an unset cache time (null) stays distinct from an explicit 0. It is stored
        /// independently of offline_caching, which defaults to false.
        /// </summary>
        private Nullable<int> cache_timeField;
        /// <summary>
        /// Like cache_time, null means the value was never set, which a plain int could not
        /// express.
        /// </summary>
        private Nullable<int> cache_get_timeField;
        private CompressInfo compress_infoField;
        private string storeField;
        /// <summary>
        /// Defaults to false. username and password are stored whatever this flag says.
        /// </summary>
        private bool with_authenField = false;
        private string usernameField;
        private string passwordField;
        private string pub_modeField;
        private int pub_intervalField;
    
        private string variableField;
        /// <summary>
        /// Defaults to 0 until assigned. client_id and client_id_reg are kept alongside it whatever
        /// its value.
        /// </summary>
        private int client_id_typeField;
        private Client_d_reg client_id_regField = new Client_d_reg();

        /// <summary>
        /// compress_info is created here and client_id_reg by its field initializer, so both are
        /// non-null on a new instance. Either setter can still replace them with null.
        /// </summary>
        public Server_config()
        {
            this.compress_info = new CompressInfo();
        }
    
        /// <summary>
        /// 服务器配置项名称，若不填则使用数据集名或设备名
        /// </summary>
        public string config_name
        {
            get
            {
                return this.config_nameField;
            }
            set
            {
                this.config_nameField = value;
            }
        }

        /// <summary>
        /// 平台名称（如阿里云、onenet等），若不填则使用服务器URL作为平台名称
        /// </summary>
        public string platform
        {
            get
            {
                return this.platformField;
            }
            set
            {
                this.platformField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable server_url
        /// </summary>
        public string server_url
        {
            get
            {
                return this.server_urlField;
            }
            set
            {
                this.server_urlField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable server_port
        /// </summary>
        public int server_port
        {
            get
            {
                return this.server_portField;
            }
            set
            {
                this.server_portField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable client_id
        /// </summary>
        public string client_id
        {
            get
            {
                return this.client_idField;
            }
            set
            {
                this.client_idField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable keepalive
        /// </summary>
        public int keepalive
        {
            get
            {
                return this.keepaliveField;
            }
            set
            {
                this.keepaliveField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable mqtt_version
        /// </summary>
        public string mqtt_version
        {
            get
            {
                return this.mqtt_versionField;
            }
            set
            {
                this.mqtt_versionField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable connection_type
        /// </summary>
        public string connection_type
        {
            get
            {
                return this.connection_typeField;
            }
            set
            {
                this.connection_typeField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable ca_crt
        /// </summary>
        public string ca_crt
        {
            get
            {
                return this.ca_crtField;
            }
            set
            {
                this.ca_crtField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable client_crt
        /// </summary>
        public string client_crt
        {
            get
            {
                return this.client_crtField;
            }
            set
            {
                this.client_crtField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable client_key
        /// </summary>
        public string client_key
        {
            get
            {
                return this.client_keyField;
            }
            set
            {
                this.client_keyField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable offline_caching
        /// </summary>
        public bool offline_caching
        {
            get
            {
                return this.offline_cachingField;
            }
            set
            {
                this.offline_cachingField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable cache_time
        /// </summary>
        public Nullable<int> cache_time
        {
            get
            {
                return this.cache_timeField;
            }
            set
            {
                this.cache_timeField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable cache_get_time
        /// </summary>
        public Nullable<int> cache_get_time
        {
            get
            {
                return this.cache_get_timeField;
            }
            set
            {
                this.cache_get_timeField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable compress_info
        /// </summary>
        public CompressInfo compress_info
        {
            get
            {
                return this.compress_infoField;
            }
            set
            {
                this.compress_infoField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable store
        /// </summary>
        public string store
        {
            get
            {
                return this.storeField;
            }
            set
            {
                this.storeField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable with_authen
        /// </summary>
        public bool with_authen
        {
            get
            {
                return this.with_authenField;
            }
            set
            {
                this.with_authenField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable username
        /// </summary>
        public string username
        {
            get
            {
                return this.usernameField;
            }
            set
            {
                this.usernameField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable password
        /// </summary>
        public string password
        {
            get
            {
                return this.passwordField;
            }
            set
            {
                this.passwordField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable pub_mode
        /// </summary>
        public string pub_mode
        {
            get
            {
                return this.pub_modeField;
            }
            set
            {
                this.pub_modeField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable pub_interval
        /// </summary>
        public int pub_interval
        {
            get
            {
                return this.pub_intervalField;
            }
            set
            {
                this.pub_intervalField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable variable
        /// </summary>
        public string variable
        {
            get
            {
                return this.variableField;
            }
            set
            {
                this.variableField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable client_id_type
        /// </summary>
        public int client_id_type
        {
            get
            {
                return this.client_id_typeField;
            }
            set
            {
                this.client_id_typeField = value;
            }
        }

        /// <summary>
        /// Gets or sets the member variable client_id_reg
        /// </summary>
        public Client_d_reg client_id_reg
        {
            get
            {
                return this.client_id_regField;
            }
            set
            {
                this.client_id_regField = value;
            }
        }
    }
}
