/*
 * Plain data classes describe an IoT MQTT setup: a root configuration holds server connection
 * settings, a timestamp format, a list of numbered items, and an untyped function setting. Every
 * member is a public property backed by a private field, with no validation or logic in the
 * accessors. Values read back exactly as they were last assigned. The constructors pre-create some
 * nested objects, so a fresh root already has a server configuration, a timestamp format and an
 * empty item list to fill in. Other references, and every string, stay null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace FenviDor.Build.IotMqttBuilder
{
    /// <summary>
    /// Root of the configuration tree; callers reach the server, timestamp and item settings
    /// through its properties.
    /// </summary>
    public class IotMqttConfiguration {
        
        private Server_config server_configField;
        
        private Timestamp_format timestamp_formatField;
        
        private System.Collections.Generic.List<Items_configItem> items_configField;
        
        /// <summary>
        /// Typed as object, so any value, including a nested object or a plain string, can be
        /// stored here; nothing here constrains its shape.
        /// </summary>
        private object function_configField;

        /// <summary>
        /// Pre-creating the three nested parts lets a caller write, say,
        /// config.server_config.server_port = 1883 right after construction without a
        /// NullReferenceException. function_config is not created here and stays null, so readers
        /// must check it. The setters below still accept null, which would undo this guarantee.
        /// </summary>
        public IotMqttConfiguration() {
            this.server_config = new Server_config();
            this.timestamp_format = new Timestamp_format();
            this.items_config = new System.Collections.Generic.List<Items_configItem>();
        }

        public Server_config server_config {
            get {
                return this.server_configField;
            }
            set {
                this.server_configField = value;
            }
        }
        
        public Timestamp_format timestamp_format {
            get {
                return this.timestamp_formatField;
            }
            set {
                this.timestamp_formatField = value;
            }
        }
        
        /// <summary>
        /// The setter swaps the whole list reference. Code that kept the old list will not see
        /// items added to the new one. A new configuration starts with zero items.
        /// </summary>
        public System.Collections.Generic.List<Items_configItem> items_config {
            get {
                return this.items_configField;
            }
            set {
                this.items_configField = value;
            }
        }
        
        public object function_config {
            get {
                return this.function_configField;
            }
            set {
                this.function_configField = value;
            }
        }
    }

    /// <summary>
    /// One configured item: an integer id paired with a format string. Without assignment, id is 0
    /// and format is null; nothing here enforces unique ids across the list.
    /// </summary>
    public class Items_configItem {
        
        private int idField;
        
        private string formatField;

        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
    }

    /// <summary>
    /// Publish settings. There is no constructor, so format starts null, unlike the nested objects
    /// that Server_config pre-creates.
    /// </summary>
    public class Pub {
        
        private string topicField;
        
        private string cache_topicField;
        
        /// <summary>
        /// Held as a string rather than a bool, so any text is accepted; interpreting it is left to
        /// the code that reads it.
        /// </summary>
        private string retainedField;
        
        private Format formatField;

        public string topic {
            get {
                return this.topicField;
            }
            set {
                this.topicField = value;
            }
        }
        
        public string cache_topic {
            get {
                return this.cache_topicField;
            }
            set {
                this.cache_topicField = value;
            }
        }
        
        public string retained {
            get {
                return this.retainedField;
            }
            set {
                this.retainedField = value;
            }
        }
        
        public Format format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
    }

    public class Pub_way {
    }

    /// <summary>
    /// Connection, security, caching, authentication and publishing settings for one MQTT server.
    /// Only compress_info and client_id_reg are created up front; strings start null, integers 0
    /// and booleans false.
    /// </summary>
    public class Server_config {
        
        private string config_nameField;
        
        private string platformField;
        
        private string server_urlField;
        
        /// <summary>
        /// A plain int with no range check, so values outside the valid TCP port range are stored
        /// as given.
        /// </summary>
        private int server_portField;
        
        private string client_idField;
        
        private int keepaliveField;
        
        private string mqtt_versionField;
        
        private string connection_typeField;
        
        /// <summary>
        /// The certificate and key fields are plain strings, with no check on their content.
        /// Whether they hold file paths or inline text is decided by whoever consumes them.
        /// </summary>
        private string ca_crtField;
        
        private string client_crtField;
        
        private string client_keyField;
        
        private bool offline_cachingField;
        
        /// <summary>
        /// Nullable so that an unset cache time (null) can be told apart from an explicit 0. The
        /// same holds for cache_get_time.
        /// </summary>
        private System.Nullable<int> cache_timeField;
        
        private System.Nullable<int> cache_get_timeField;
        
        private CompressInfo compress_infoField;
        
        private string storeField;
        
        /// <summary>
        /// Nothing here ties this flag to username and password. The getters return whatever was
        /// assigned, even when the flag is false or the credentials are null.
        /// </summary>
        private bool with_authenField;
        
        private string usernameField;
        
        private string passwordField;
        
        private string pub_modeField;
        
        private int pub_intervalField;
        
        private string variableField;
        
        /// <summary>
        /// An integer selector stored alongside client_id and client_id_reg; this class does not
        /// link or check the three against each other.
        /// </summary>
        private int client_id_typeField;
        
        private Client_d_reg client_id_regField;

        /// <summary>
        /// Creating both nested objects here lets callers set compress and client-id options
        /// directly on a new instance. Assigning null through the setters later removes them again.
        /// </summary>
        public Server_config() {
            this.compress_info = new CompressInfo();
            this.client_id_reg = new Client_d_reg();
        }

        public string config_name {
            get {
                return this.config_nameField;
            }
            set {
                this.config_nameField = value;
            }
        }
        
        public string platform {
            get {
                return this.platformField;
            }
            set {
                this.platformField = value;
            }
        }
        
        public string server_url {
            get {
                return this.server_urlField;
            }
            set {
                this.server_urlField = value;
            }
        }
        
        public int server_port {
            get {
                return this.server_portField;
            }
            set {
                this.server_portField = value;
            }
        }
        
        public string client_id {
            get {
                return this.client_idField;
            }
            set {
                this.client_idField = value;
            }
        }
        
        public int keepalive {
            get {
                return this.keepaliveField;
            }
            set {
                this.keepaliveField = value;
            }
        }
        
        public string mqtt_version {
            get {
                return this.mqtt_versionField;
            }
            set {
                this.mqtt_versionField = value;
            }
        }
        
        public string connection_type {
            get {
                return this.connection_typeField;
            }
            set {
                this.connection_typeField = value;
            }
        }
        
        public string ca_crt {
            get {
                return this.ca_crtField;
            }
            set {
                this.ca_crtField = value;
            }
        }
        
        public string client_crt {
            get {
                return this.client_crtField;
            }
            set {
                this.client_crtField = value;
            }
        }
        
        public string client_key {
            get {
                return this.client_keyField;
            }
            set {
                this.client_keyField = value;
            }
        }
        
        public bool offline_caching {
            get {
                return this.offline_cachingField;
            }
            set {
                this.offline_cachingField = value;
            }
        }
        
        /// <summary>
        /// Returns null until assigned, so callers need HasValue or a default before doing
        /// arithmetic with it.
        /// </summary>
        public System.Nullable<int> cache_time {
            get {
                return this.cache_timeField;
            }
            set {
                this.cache_timeField = value;
            }
        }
        
        public System.Nullable<int> cache_get_time {
            get {
                return this.cache_get_timeField;
            }
            set {
                this.cache_get_timeField = value;
            }
        }
        
        public CompressInfo compress_info {
            get {
                return this.compress_infoField;
            }
            set {
                this.compress_infoField = value;
            }
        }
        
        public string store {
            get {
                return this.storeField;
            }
            set {
                this.storeField = value;
            }
        }
        
        public bool with_authen {
            get {
                return this.with_authenField;
            }
            set {
                this.with_authenField = value;
            }
        }
        
        public string username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        public string pub_mode {
            get {
                return this.pub_modeField;
            }
            set {
                this.pub_modeField = value;
            }
        }
        
        /// <summary>
        /// No unit or lower bound is enforced, so 0 or a negative number is stored as given.
        /// </summary>
        public int pub_interval {
            get {
                return this.pub_intervalField;
            }
            set {
                this.pub_intervalField = value;
            }
        }
        
        public string variable {
            get {
                return this.variableField;
            }
            set {
                this.variableField = value;
            }
        }
        
        public int client_id_type {
            get {
                return this.client_id_typeField;
            }
            set {
                this.client_id_typeField = value;
            }
        }
        
        /// <summary>
        /// The setter accepts null or a shared instance. Assigning one Client_d_reg to two
        /// configurations makes later edits through either visible in both.
        /// </summary>
        public Client_d_reg client_id_reg {
            get {
                return this.client_id_regField;
            }
            set {
                this.client_id_regField = value;
            }
        }
    }
}
