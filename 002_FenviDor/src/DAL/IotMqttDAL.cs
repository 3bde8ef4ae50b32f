/*
 * Keeps a project's MQTT IoT settings in SQLite: it creates and upgrades the tables, seeds system
 * rows, and offers add, update, query and delete helpers for each table. Most methods first call
 * SQLiteHelper.SetConnectString with DALInit.TempProjectDir. When that fails they return a
 * default: null, false, 0, an empty string or an empty DataTable. CreateTable,
 * AddDefauleLibraryInternalVariable and the UpgradeTo methods take a project directory instead.
 * Tables link through plain Id columns with no foreign keys: connection rows own data
 * configurations by ConnectId, and data configurations own publish and subscribe rows by
 * DataConfigId. Cascading deletes are therefore done by hand, as in DeleteMqttConfigConnection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text;
using FenviDor.Hmi.Address;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using DirectoryName = ICSharpCode.Core.DirectoryName;
using System.Data;
using FenviDor.IotMqtt.TypeDto;
using ICSharpCode.SharpDevelop.Project;

namespace FenviDor.DAL
{
    /// <summary>
    /// 物联网 数据库操作类
    /// </summary>
    public class IotMqttDAL
    {
        /// <summary>
        /// Table names. Each is concatenated straight into SQL text and passed to
        /// DALInit.IsTableExists or IsColumnExists, so it must stay a bare identifier. Several
        /// statements below spell a table name literally instead of using these constants, so a
        /// rename has to change both places.
        /// </summary>
        private const string IotMqttConfigManage = "IotMqttConfigManage";
        /// <summary>
        /// Holds one row per MQTT connection. Its Id is the value that IotMqttDataConfig,
        /// IotMqttDataPublish and IotMqttDataSubscribe store as ConnectId, which is how
        /// DeleteMqttConfigConnection finds the children of a connection.
        /// </summary>
        private const string IotMqttConfigConnection = "IotMqttConfigConnection";
        /// <summary>
        /// Holds data configurations. Each row points to its connection through ConnectId and is in
        /// turn the DataConfigId owner of publish and subscribe rows and of usage rows.
        /// </summary>
        private const string IotMqttDataConfig = "IotMqttDataConfig";
        /// <summary>
        /// Holds named Format templates. Rows seeded by DefaultBinationType carry IsSystem = true
        /// and the Describe text "System"; rows added through AddBinationType default to IsSystem =
        /// false.
        /// </summary>
        private const string IotMqttBinationType = "IotMqttBinationType";
        /// <summary>
        /// Holds publish rows, keyed to a data configuration by DataConfigId and to a connection by
        /// ConnectId.
        /// </summary>
        private const string IotMqttDataPublish = "IotMqttDataPublish";
        /// <summary>
        /// Holds subscribe rows. They have the same layout as the publish table without the
        /// IsRetain column.
        /// </summary>
        private const string IotMqttDataSubscribe = "IotMqttDataSubscribe";
        /// <summary>
        /// Holds the monitor-point library, filtered by GetMqttLibraryMonitorPoint on device,
        /// register name, tag name and group.
        /// </summary>
        private const string IotMqttLibraryMonitorPoint = "IotMqttLibraryMonitorPoint";
        /// <summary>
        /// Holds the fixed list of internal variables. AddDefauleLibraryInternalVariable empties
        /// and refills it as a whole, so rows added by other means do not survive that call.
        /// </summary>
        private const string IotMqttLibraryInternalVariable = "IotMqttLibraryInternalVariable";

        /// <summary>
        /// Usage table linking a type Id to the data configuration, publish row or subscribe row
        /// that uses it. Rows are removed one by one or in bulk by the delete helpers below.
        /// </summary>
        private const string IotMqttBinationTypeUse = "IotMqttBinationTypeUse";
        /// <summary>
        /// Usage table linking a monitor point to a connection (ConnId), a data configuration, a
        /// publish row or a subscribe row. A 0 in a level column means the row is not tied to that
        /// level; for example, AddMonitorPointUseByConnId writes 0 for DataConfigId, PublishId and
        /// SubscribeId.
        /// </summary>
        private const string IotMqttMonitorPointUse = "IotMqttMonitorPointUse";
        /// <summary>
        /// Holds the monitor points read by the GetIotMqttMonitorPoint methods and written by
        /// AddIotMqttMonitorPoint and UpdIotMqttMonitorPoint.
        /// </summary>
        private const string IotMqttMonitorPoint = "IotMqttMonitorPoint";
        /// <summary>
        /// Holds time formats. The primary key is TimeId, while the text column Id holds a
        /// caller-supplied identifier; DefaultTimeFormatInit fills it with a new Guid.
        /// </summary>
        private const string IotMqttTimeFormat = "IotMqttTimeFormat";
        /// <summary>
        /// Usage table linking a TimeId to a connection through ConnId. DeleteMqttTimeFormatInfo
        /// does not clear it, so callers check GetMqttTimeFormatUse before deleting a format.
        /// </summary>
        private const string IotMqttTimeFormatUse = "IotMqttTimeFormatUse";

        #region 数据库创建
        /// <summary>
        /// 数据库创建
        /// </summary>
        /// <param name="projectDir"></param>
        /// <returns></returns>
        public static bool CreateTable(string projectDir)
        {
            // IsErr is the success flag. It is returned as true only after the connection was set
            // and every table check ran. A false result from SetConnectString leaves it false, and
            // any exception from a CREATE statement is not caught here.
            bool IsErr = false;

            // Connects to the database under the projectDir argument rather than
            // DALInit.TempProjectDir. Each table is created only when DALInit.IsTableExists
            // returns false, so running this again on an existing project leaves current tables
            // and rows as they are.
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                //是否使能Mqtt物联网表
                if (!DALInit.IsTableExists(IotMqttConfigManage))
                {
                    // AddIotMqttConfigManage deletes everything here before inserting, which keeps
                    // this table at a single row.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttConfigManage + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[ConfigId] NVARCHAR[50]," +
                                       "[IsEnableMqtt] BOOLEAN NOT NULL)");
                }

                //物联网连接基础表
                if (!DALInit.IsTableExists(IotMqttConfigConnection))
                {
                    // ConfigNormal, ConfigAddress and ConfigTimeFormat are free text columns. This
                    // class only stores and returns them; GetIotMqttConfigConnectionByName does a
                    // substring search on ConfigNormal.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttConfigConnection + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[ConfigId] NVARCHAR[50]," +
                                       "[ConfigNormal] NVARCHAR[max],[ConfigAddress] NVARCHAR[max],[ConfigTimeFormat] NVARCHAR[max])");
                }

                //物联网数据配置
                if (!DALInit.IsTableExists(IotMqttDataConfig))
                {
                    // ConnectId stores the Id of an IotMqttConfigConnection row. DataConfigNormal
                    // is the text that GetDataConfigurationExistByDesc searches when checking for
                    // duplicates inside one connection.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttDataConfig + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[ConfigId] NVARCHAR[50]," +
                                       "[ConnectId] NVARCHAR[50],[DataConfigNormal] NVARCHAR[max])");
                }

                //物联网model表
                if (!DALInit.IsTableExists(IotMqttBinationType))
                {
                    // The Format column holds the JSON templates defined by the Default*Format
                    // constants for seeded rows. IsSystem defaults to FALSE, so only rows inserted
                    // with an explicit true are system rows.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttBinationType + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[ConnectId] NVARCHAR[50]," +
                                       "[Name] NVARCHAR[max],[Format] NVARCHAR[max],[IsSystem] BOOLEAN DEFAULT 'FALSE' NOT NULL,[Describe] NVARCHAR[max])");
                    // Seeding runs only when the table has just been created here. For existing
                    // databases, UpgradeTo14254 calls the same method, and DefaultBinationType
                    // skips names that already exist, so both paths can run without duplicating
                    // rows.
                    DefaultBinationType();
                }
                //发布报文表
                if (!DALInit.IsTableExists(IotMqttDataPublish))
                {
                    // Each Variable* column has a Cache* counterpart with the same type.
                    // AddDataPublish writes all fifteen data columns, but UpdateDataPublish writes
                    // only the first eight, so the Variable* and Cache* values set at insert time
                    // survive an update.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttDataPublish + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[DataConfigId] INTEGER,[ConfigId] NVARCHAR[50]," +
                                       "[ConnectId] NVARCHAR[50],[Topic] NVARCHAR[100],[VariablesCount] INTEGER,[IsRetain] BOOLEAN DEFAULT 'FALSE' NOT NULL,[ConfigPublishData] NVARCHAR[max],[JsonConfig] NVARCHAR[max]," +
                                       "[VariableType] NVARCHAR[100],[MaxStringLength] INTEGER DEFAULT 0,[VariableTypeAddress] NVARCHAR[max],[CacheTopic] NVARCHAR[100],[CacheVariableType] NVARCHAR[100],[CacheMaxStringLength] INTEGER DEFAULT 0," +
                                       "[CacheVariableTypeAddress] NVARCHAR[max])");
                }

                //订阅报文表
                if (!DALInit.IsTableExists(IotMqttDataSubscribe))
                {
                    // The columns added in the last steps (VariableType through
                    // CacheVariableTypeAddress) are also added by UpgradeTo14086 for older
                    // databases, so both definitions have to be kept in step.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttDataSubscribe + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[DataConfigId] INTEGER,[ConfigId] NVARCHAR[50]," +
                                       "[ConnectId] NVARCHAR[50],[Topic] NVARCHAR[100],[VariablesCount] INTEGER,[ConfigSubscribeData] NVARCHAR[max],[JsonConfig] NVARCHAR[max],[VariableType] NVARCHAR[100],[MaxStringLength] INTEGER DEFAULT 0," +
                                       "[VariableTypeAddress] NVARCHAR[max],[CacheTopic] NVARCHAR[100],[CacheVariableType] NVARCHAR[100],[CacheMaxStringLength] INTEGER DEFAULT 0,[CacheVariableTypeAddress] NVARCHAR[max])");
                }

                //IOTMqtt监控点
                if (!DALInit.IsTableExists(IotMqttLibraryMonitorPoint))
                {
                    // DeviceID is written from a Guid and is matched as text by
                    // GetMqttLibraryMonitorPoint. AddressInfo is unbounded text while the other
                    // columns are NVARCHAR[50].
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttLibraryMonitorPoint + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[GroupName] NVARCHAR[50]," +
                                       "[DeviceID] NVARCHAR[50],[TagName] NVARCHAR[50],[AnotherName] NVARCHAR[50],[StationNumber] NVARCHAR[50],[AddressType] NVARCHAR[50]," +
                                       "[RegInfoName] NVARCHAR[50],[AddressMain] NVARCHAR[50],[Describe] NVARCHAR[50],[AddressInfo] NVARCHAR[max])");
                }
                //IOTMqtt固有变量
                if (!DALInit.IsTableExists(IotMqttLibraryInternalVariable))
                {
                    // DataType stores a comma-separated list of accepted types such as
                    // "long,string". Function stores the FunctionTypeDto value that tells publish
                    // rows from subscribe rows.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttLibraryInternalVariable + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[Function] NVARCHAR[50]," +
                                       "[Name] NVARCHAR[50],[DataType] NVARCHAR[50],[Describe] NVARCHAR[50])");
                }

                //IOTMqtt 类型使用
                if (!DALInit.IsTableExists(IotMqttBinationTypeUse))
                {
                    // PublishId and SubscribeId are separate columns, so one usage row can name a
                    // publish row, a subscribe row, or neither. The delete helpers below select
                    // rows on DataConfigId together with one of these columns.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttBinationTypeUse + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[BinationTypeId] INTEGER,[DataConfigId] INTEGER," +
                                       "[PublishId] INTEGER,[SubscribeId] INTEGER)");
                }

                //IOTMqtt 监控点使用变量
                if (!DALInit.IsTableExists(IotMqttMonitorPointUse))
                {
                    // Every link column defaults to 0, so an INSERT that omits a level stores 0
                    // there. For example, AddMonitorPointUse does not write ConnId, so its rows
                    // get ConnId = 0. MonitorPointId is text; UpgradeTo13265 converts older
                    // databases to this type.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttMonitorPointUse + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[MonitorPointId] NVARCHAR[50],[ConnId] INTEGER DEFAULT '0'," +
                                      "[DataConfigId] INTEGER DEFAULT '0',[PublishId] INTEGER DEFAULT '0',[SubscribeId] INTEGER DEFAULT '0')");
                }

                //IOTMqtt监控点
                if (!DALInit.IsTableExists(IotMqttMonitorPoint))
                {
                    // The ten columns from readWriteType to deadZone are also added by
                    // UpgradeTo14064 with the same types. A change to either definition should be
                    // mirrored in the other so that new and upgraded databases match.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttMonitorPoint + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[GroupName] NVARCHAR[50]," +
                                       "[MonitorInternalTagType] NVARCHAR[50],[Name] NVARCHAR[50],[AddressType] NVARCHAR[50],[VariableAddress] NVARCHAR[max],[DataType] NVARCHAR[50]," +
                                       "[DecimalPlace] NVARCHAR[50],[IntergerPlace] NVARCHAR[50],[StringLength] NVARCHAR[50],[IsPossibleHighLow] BOOLEAN DEFAULT 'FALSE' NOT NULL,[Encode] NVARCHAR[50]," +
                                       "[readWriteType] INTEGER DEFAULT '0',[unit] NVARCHAR[50],[conversion] INTEGER DEFAULT '0',[minValue] NVARCHAR[50],[maxValue] NVARCHAR[50],[gainValue] NVARCHAR[50],[offsetValue] NVARCHAR[50]," +
                                       "[minProportion] NVARCHAR[50],[maxProportion] NVARCHAR[50],[deadZone]  NVARCHAR[50])");
                }

                // The same DDL appears in UpgradeTo14086 and UpgradeTo14254, so a column change
                // here has to be copied to both.
                if (!DALInit.IsTableExists(IotMqttTimeFormat))
                {
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttTimeFormat + " ([TimeId] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[Id] NVARCHAR[200],[Name] NVARCHAR[200],[TimeFormat] NVARCHAR[200],[TimeZone] NVARCHAR[200],[Describe] NVARCHAR[200]," +
                                       "[IsSystem] BOOLEAN DEFAULT 'FALSE' NOT NULL)");
                    // DefaultTimeFormatInit does not set the connection itself. It runs on the
                    // projectDir connection opened above and inserts the system time row only if
                    // none exists.
                    DefaultTimeFormatInit();
                }

                if (!DALInit.IsTableExists(IotMqttTimeFormatUse))
                {
                    // ConnId is declared as text here while AddMqttTimeFormatUse and
                    // DeletetMqttTimeFormatUse pass Int32 parameters for it.
                    SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttTimeFormatUse + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[TimeId] INTEGER,[ConnId] NVARCHAR[200])");
                }
                IsErr = true;
            }
            return IsErr;

        } 
        #endregion

        #region 添加默认数据
        /// <summary>
        /// 添加默认数据
        /// </summary>
        /// <param name="projectDir"></param>
        public static void AddDefauleLibraryInternalVariable(string projectDir)
        {
            // Opens the database under projectDir to check and empty the table. The inserts
            // themselves go through AddLibraryInternalVariable, which reconnects with
            // DALInit.TempProjectDir, so that must name the same project.
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                // When the table does not exist nothing happens, so CreateTable has to run first.
                if (DALInit.IsTableExists(IotMqttLibraryInternalVariable))
                {
                    // Deleting every row first makes the method repeatable: each call ends with
                    // the same twelve rows instead of appending another copy.
                    SQLiteHelper.ExecuteSql(" delete from  " + IotMqttLibraryInternalVariable + "; ");
                    // All INSERT statements are gathered into one string and handed to
                    // AddLibraryInternalVariable, which passes it to a single ExecuteSql call.
                    var sb = new StringBuilder(); //用于批量数据导入
                    #region 发送

                    // The first four rows use the publish function value. The block below switches
                    // to the subscribe value.
                    var function = FunctionTypeDto.Publishmonitorin;
                    //时间戳
                    var name = "torvoto_timestamp";
                    // DataType lists alternative types separated by a comma. Here a timestamp can
                    // be handled as long or as string.
                    var dataType = "long,string";
                    // Describe stores a ${res:...} key rather than display text; this is the same
                    // placeholder form that GetMqttLibraryMonitorPoint resolves with
                    // StringParser.Parse.
                    var describe = "${res:iotmqtt.Timestamp.is.required.for.MQTT.clients}"; //MQTT客户端要求的时间戳
                    // Values are inlined inside single quotes by string.Format rather than bound
                    // as parameters. The literals here contain no quote character; a new value
                    // containing one would end the SQL string early.
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));

                    //数值1
                    name = "torvoto_message_id";
                    // The same four names appear again under the subscribe function, so Name alone
                    // is not unique in this table; the pair (Function, Name) is.
                    dataType = "long,string";
                    describe = "${res:iotmqtt.Customer.defined.numerical.field}"; //自定义数值域
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));

                    //数值2
                    name = "torvoto_message_id1";
                    dataType = "long,string";
                    describe = "${res:iotmqtt.Customer.defined.numerical.field}"; //自定义数值域
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));

                    //数值3
                    name = "torvoto_message_id2";
                    dataType = "long,string";
                    describe = "${res:iotmqtt.Customer.defined.numerical.field}"; //自定义数值域
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));

                    #endregion

                    #region 订阅

                    // From here on, every row, including the shared section below, is written with
                    // Function = WriteMonitorin (subscribe).
                    function = FunctionTypeDto.WriteMonitorin;
                    //时间戳
                    name = "torvoto_timestamp";
                    dataType = "long,string";
                    describe = "${res:iotmqtt.Timestamp.is.required.for.MQTT.clients}"; //MQTT客户端要求的时间戳
                    // This is the first subscribe row. It repeats the publish timestamp entry with
                    // only Function changed.
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));

                    //数值1
                    name = "torvoto_message_id";
                    dataType = "long,string";
                    describe = "${res:iotmqtt.Customer.defined.numerical.field}"; //自定义数值域
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));

                    //数值2
                    name = "torvoto_message_id1";
                    dataType = "long,string";
                    describe = "${res:iotmqtt.Customer.defined.numerical.field}"; //自定义数值域
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));

                    //数值3
                    name = "torvoto_message_id2";
                    dataType = "long,string";
                    describe = "${res:iotmqtt.Customer.defined.numerical.field}"; //自定义数值域
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));



                    //报文
                    name = "torvoto_message";
                    // torvoto_message and torvoto_error_code exist only as subscribe rows; the
                    // publish block has no counterpart for them.
                    dataType = "string";
                    describe = "${res:iotmqtt.Text.description.of.the.return}"; //返回的报文描述
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));

                    //代码
                    name = "torvoto_error_code";
                    // "int,string" lets the status code be read either as a number or as text.
                    dataType = "int,string";
                    describe = "${res:iotmqtt.Status.code.returned.after.operation}"; //操作后返回的状态代码
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));
                    #endregion

                    #region 共用

                    // function is still WriteMonitorin (subscribe) here, so these two shared variables are stored
                    // only as subscribe rows.
                    name = "gy_deviceId";
                    // Counting the rows: 4 publish rows, 6 subscribe rows and these 2, which gives
                    // 12 rows. Only 4 of them carry the publish function.
                    dataType = "string";
                    describe = "${res:iotmqtt.The.id.number.of.the.device.defined.by.the.root.cloud}"; //由根云定义的设备的编号ID
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe));

                    name = "gy_error_code";
                    dataType = "string";
                    // gy_error_code is typed "string" only, unlike torvoto_error_code, which also
                    // accepts int.
                    describe = "${res:iotmqtt.Error.codedefined.by.cloud.string.type}"; //由云自己定义的错误代码，字符串类型
                    sb.Append(string.Format("INSERT INTO {0} (Function,Name,DataType,Describe)  values('{1}','{2}','{3}','{4}');", IotMqttLibraryInternalVariable, function, name, dataType, describe)); 
                    #endregion
                    // The whole batch runs in one call. Its boolean result is discarded, so a
                    // failed insert leaves the table empty after the delete above.
                    AddLibraryInternalVariable(sb.ToString());
                }
            }
        } 
        #endregion
        #region 物联网基础配置表
        #region 查询
        /// <summary>
        /// 读取配置文件
        /// </summary>
        public static DataTable GetIotMqttConfigManage()
        {
            // Returns null when the connection cannot be set, so callers such as
            // AddIotMqttConfigManage rely on a successful connection before indexing into Rows.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                dt = SQLiteHelper.GetDataTable("SELECT * FROM " + IotMqttConfigManage + "");
            }
            return dt;
        }
        /// <summary>
        /// 是否使能Mqtt配置表
        /// </summary>
        public static string AddIotMqttConfigManage(string configId, bool IsEnableMqtt)
        {
            string mqttConfigManageId = string.Empty;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The delete and the insert are sent as one SQL string, which keeps the table at
                // exactly one row. The count returned by ExecuteSql decides success.
                string strSql = " delete from  " + IotMqttConfigManage + "; " +
                    "INSERT INTO " + IotMqttConfigManage + " (ConfigId,IsEnableMqtt)  values(@ConfigId,@IsEnableMqtt)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigId",DbType.String,configId)  ,
                                                  SQLiteHelper.MakeSQLiteParameter("@IsEnableMqtt",DbType.Boolean,IsEnableMqtt)
 };
                // On success the row is read back through GetIotMqttConfigManage. The table now
                // holds a single row, so Rows[0] is the row just written, and its ConfigId is
                // returned.
                if (SQLiteHelper.ExecuteSql(strSql, parameters) > 0)
                {
                    mqttConfigManageId = GetIotMqttConfigManage().Rows[0]["ConfigId"].ToString();
                    return mqttConfigManageId;
                }


            }
            // Returns an empty string when the connection fails or ExecuteSql reports no affected
            // rows.
            return mqttConfigManageId;
        }
        /// <summary>
        /// 添加数据配置数据
        /// </summary>
        /// <param name="configId"></param>
        /// <param name="configNormal"></param>
        /// <param name="configAddress"></param>
        /// <returns></returns>
        public static bool AddIotMqttConfigConnection(string configId, string configNormal, string configAddress, string configTimeFormat)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Id is assigned by AUTOINCREMENT. Callers that need it afterwards use
                // GetIotMqttConfigConnectionMaxId, because this method returns only a boolean.
                string strSql = "INSERT INTO " + IotMqttConfigConnection + " (ConfigId,ConfigNormal,ConfigAddress,ConfigTimeFormat)  values(@ConfigId,@configNormal,@configAddress,@configTimeFormat)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigId",DbType.String,configId)  ,
                                                  SQLiteHelper.MakeSQLiteParameter("@configNormal",DbType.String,configNormal),
                                                   SQLiteHelper.MakeSQLiteParameter("@configAddress",DbType.String,configAddress),
                                                   SQLiteHelper.MakeSQLiteParameter("@configTimeFormat",DbType.String,configTimeFormat)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 添加数据配置数据
        /// </summary>
        /// <param name="configId"></param>
        /// <param name="configNormal"></param>
        /// <param name="configAddress"></param>
        /// <returns></returns>
        public static bool AddIotMqttConfigConnectionWriteId(int id, string configId, string configNormal, string configAddress, string configTimeFormat)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Writes an explicit Id, so a row can take an Id that other tables already hold as
                // ConnectId. Supplying an Id that is already present violates the primary key.
                string strSql = "INSERT INTO " + IotMqttConfigConnection + " (Id ,ConfigId,ConfigNormal,ConfigAddress,ConfigTimeFormat)  values(@Id ,@ConfigId,@configNormal,@configAddress,@configTimeFormat)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.Int32,id)  ,
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigId",DbType.String,configId)  ,
                                                  SQLiteHelper.MakeSQLiteParameter("@configNormal",DbType.String,configNormal),
                                                   SQLiteHelper.MakeSQLiteParameter("@configAddress",DbType.String,configAddress),
                                                    SQLiteHelper.MakeSQLiteParameter("@configTimeFormat",DbType.String,configTimeFormat)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 获取最大Id
        /// </summary>
        /// <returns></returns>
        public static int GetIotMqttConfigConnectionMaxId()
        {
            int id = 0;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Sorting by Id descending with limit 1 gives the highest Id, not a row count.
                // With rows 1, 2 and 5 the result is 5; an empty table gives 0. Because the key
                // uses AUTOINCREMENT, SQLite does not reuse deleted Ids, so the next insert may
                // get more than this value plus one.
                DataTable dt = SQLiteHelper.GetDataTable("SELECT  * FROM " + IotMqttConfigConnection + " order by id desc  limit  1");
                if (dt.Rows.Count > 0)
                {
                    // Convert.ToInt32 accepts the Int64 that SQLite returns for an INTEGER column.
                    id = Convert.ToInt32(dt.Rows[0]["Id"]);
                }
            }
            return id;
        }

        /// <summary>
        /// 获取数据配置数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetIotMqttConfigConnection(string configId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Rows are matched by the ConfigId text, so all connections saved under one
                // configuration are returned together.
                const string strSql = "SELECT * FROM " + IotMqttConfigConnection + " where ConfigId=@configId";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@configId",DbType.String,configId)  
 };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 获取Id获取 数据配置
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetIotMqttConfigConnectionById(int id)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Matches on the primary key, so the table has zero rows or one.
                const string strSql = "SELECT * FROM " + IotMqttConfigConnection + " where Id=@id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@id",DbType.String,id)  
 };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 判断 是否存在重复配置
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetIotMqttConfigConnectionByName(string name, int id = 0)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // This is a substring match: "Line" also matches "Line1" and "MyLine". SQLite LIKE
                // ignores ASCII case by default. The name is trimmed before binding, so a null
                // name throws before any query runs.
                string strSql = "SELECT * FROM " + IotMqttConfigConnection + " where ConfigNormal like  '%' || @name || '%'";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@name", DbType.String, name.Trim()) };

                // A non-zero id excludes that row, so editing a connection does not report its own
                // ConfigNormal as a duplicate. With id 0 every row is compared.
                if (id != 0)
                {
                    // The id is an int formatted into the text, so only digits and a possible
                    // minus sign reach the SQL.
                    strSql += string.Format(" and Id !={0} ", id);
                }
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        #endregion

        #region 更改
        /// <summary>
        /// 更改数据配置数据
        /// </summary>
        /// <param name="configNormal"></param>
        /// <param name="configAddress"></param>
        /// <returns></returns>
        public static bool UpdIotMqttConfigConnection(int Id, string configNormal, string configAddress, string configTimeFormat)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // SQLite identifiers are case-insensitive, so configTimeFormat in the SET list
                // refers to the ConfigTimeFormat column. The result is false when no row has the
                // given Id.
                const string strSql = "UPDATE IotMqttConfigConnection SET ConfigNormal=@configNormal,ConfigAddress=@configAddress,configTimeFormat=@configTimeFormat WHERE Id=@Id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.Int32,Id)  ,
                                                  SQLiteHelper.MakeSQLiteParameter("@configNormal",DbType.String,configNormal),
                                                  SQLiteHelper.MakeSQLiteParameter("@configAddress",DbType.String,configAddress),
                                                  SQLiteHelper.MakeSQLiteParameter("@configTimeFormat",DbType.String,configTimeFormat)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion
        #region 删除
        /// <summary>
        /// 删除数据配置数据
        /// </summary>
        /// <returns></returns>
        public static bool DeleteMqttConfigConnection(int id)
        {
            //P->数据配置->数据报文->订配置业务配置
            bool isTrue = false;
            // The whole cascade runs inside this try block. An exception turns the result into
            // false, but no transaction is opened here, so statements that already ran stay
            // applied.
            try
            {
                if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
                {
                    // A connection row's Id is the value stored as ConnectId in the child tables,
                    // so it is reused as the lookup key below.
                    int connectId = id;
                    //删除数据配置
                    string strSql = "DELETE FROM " + IotMqttConfigConnection + " WHERE Id=@Id";
                    SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Int32, id) };
                    // The connection row is deleted before its children. This order works because
                    // there are no foreign keys, and the children are found by the ConnectId
                    // value, not through the deleted row.
                    SQLiteHelper.ExecuteSql(strSql, parameters);

                    //查询数据绑定配置
                    strSql = "select*from " + IotMqttDataConfig + "  WHERE ConnectId=@connectId";
                    parameters = new SQLiteParameter[] { SQLiteHelper.MakeSQLiteParameter("@connectId", DbType.String, connectId) };
                    DataTable dt = SQLiteHelper.GetDataTable(strSql, parameters);
                    // For each data configuration under this connection, the order is: publish
                    // usage rows, the publish row, subscribe usage rows, the subscribe row, and
                    // then the data configuration itself. Usage rows are found through the publish
                    // or subscribe Id, so they are cleared before those rows go.
                    foreach (DataRow row in dt.Rows)
                    {
                        // Row Ids are read through ToString and Convert.ToInt32, which works for
                        // the integer values SQLite returns.
                        int dataConfigId = Convert.ToInt32(row["Id"].ToString());

                        //删除数据报文数据
                        strSql = "select*from " + IotMqttDataPublish + "  WHERE ConnectId=@connectId and DataConfigId=@DataConfigId";
                        parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@connectId", DbType.Int32, connectId), SQLiteHelper.MakeSQLiteParameter("@DataConfigId", DbType.Int32, dataConfigId) };
                        // Only Rows[0] is handled, so this cascade expects at most one publish row
                        // per data configuration.
                        DataTable publishDt = SQLiteHelper.GetDataTable(strSql, parameters);
                        int publishId = 0;
                        if (publishDt.Rows.Count > 0)
                        {
                            publishId = Convert.ToInt32(publishDt.Rows[0]["Id"].ToString());

                            //删除业务类型使用
                            foreach (DataRow rowUse in GetPublishIdBinationTypeByDataId(dataConfigId, publishId).Rows)
                            {
                                var binationTypeUseId = Convert.ToInt32(rowUse["Id"].ToString());
                                DeleteBinationTypeUse(binationTypeUseId);
                            }
                            //删除监控点使用
                            foreach (DataRow rowUse in GetPublishIdMonitorPointByDataId(dataConfigId, publishId).Rows)
                            {
                                var monitorPointUseId = Convert.ToInt32(rowUse["Id"].ToString());
                                DeleteMonitorPointUse(monitorPointUseId);
                            }

                            //删除数据发布
                            strSql = "DELETE FROM " + IotMqttDataPublish + " WHERE Id=@pubId";
                            parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@pubId", DbType.Int32, publishId) };
                            // The publish row is deleted only after its usage rows, whose lookup
                            // needed publishId.
                            SQLiteHelper.ExecuteSql(strSql, parameters);
                        }

                        //删除数据订阅
                        strSql = "select*from " + IotMqttDataSubscribe + "  WHERE ConnectId=@connectId and DataConfigId=@DataConfigId";
                        parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@connectId", DbType.Int32, connectId), SQLiteHelper.MakeSQLiteParameter("@DataConfigId", DbType.Int32, dataConfigId) };
                        // This mirrors the publish branch; a data configuration with no subscribe
                        // row simply skips it.
                        DataTable subscribeDt = SQLiteHelper.GetDataTable(strSql, parameters);
                        int subscribeId = 0;
                        if (subscribeDt.Rows.Count > 0)
                        {
                            subscribeId = Convert.ToInt32(subscribeDt.Rows[0]["Id"].ToString());
                            //删除业务类型使用
                            foreach (DataRow rowUse in GetSubscribeBinationTypeByDataId(dataConfigId, subscribeId).Rows)
                            {
                                var binationTypeUseId = Convert.ToInt32(rowUse["Id"].ToString());
                                DeleteBinationTypeUse(binationTypeUseId);
                            }
                            //删除监控点使用
                            foreach (DataRow rowUse in GetSubscribeMonitorPointByDataId(dataConfigId, subscribeId).Rows)
                            {
                                var monitorPointUseId = Convert.ToInt32(rowUse["Id"].ToString());
                                DeleteMonitorPointUse(monitorPointUseId);
                            }


                            //删除数据订阅。
                            strSql = "DELETE FROM " + IotMqttDataSubscribe + " WHERE Id=@subId";
                            parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@subId", DbType.Int32, subscribeId) };
                            SQLiteHelper.ExecuteSql(strSql, parameters);
                        }

                        //删除数据配置数据

                        strSql = "DELETE FROM " + IotMqttDataConfig + " WHERE Id=@dataConfigId";
                        parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@dataConfigId", DbType.Int32, dataConfigId) };
                        // The data configuration goes last, after every row that referenced its Id
                        // has been handled.
                        SQLiteHelper.ExecuteSql(strSql, parameters);
                    }
                   
                    // Returns true once the loop finishes, even if individual helper deletes
                    // reported no rows, because their results are not checked.
                    isTrue = true;
                }
            }
            catch (Exception)
            {
                // Any exception from the helpers or from Convert.ToInt32 ends up here and gives
                // false.
                isTrue = false;
            }
            return isTrue;
        }
        #endregion
        #endregion



        #region 数据绑定业务
        #region 查询
        /// <summary>
        /// 根据Id 获取数据配置
        /// 用于比较数据配置使用。不涉及数据操作
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetDataConfigurationById(int id)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Matches on the primary key, so the table has zero rows or one; the data is only
                // read.
                const string strSql = "SELECT * FROM " + IotMqttDataConfig + " where Id=@id";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@id", DbType.Int32, id) };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 根据Id 获取数据配置
        /// 用于比较数据配置使用。不涉及数据操作
        /// </summary>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetDataConfigurationByIdExist(int connectId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Runs the same query as GetDataConfigurationByConnId: every data configuration of
                // one connection.
                const string strSql = "SELECT * FROM " + IotMqttDataConfig + " where ConnectId=@ConnectId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@ConnectId", DbType.Int32, connectId) };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }


        /// <summary>
        /// 获取 数据配置
        /// </summary>
        /// <param name="configId"></param>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetDataConfiguration(string configId, string connectId = "")
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // configId always filters; connectId narrows the result further only when it is
                // not null or empty.
                string strSql = "SELECT * FROM " + IotMqttDataConfig + " where configId=@configId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@configId", DbType.String, configId) };
                if (!string.IsNullOrEmpty(connectId))
                {
                    strSql += " AND ConnectId=@ConnectId";
                    // The parameter array is rebuilt with the original configId entry first, so
                    // the number of parameters always matches the placeholders in strSql.
                    parameters = new[] { parameters[0], SQLiteHelper.MakeSQLiteParameter("@ConnectId", DbType.String, connectId) };
                }
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 根据连接获取数据配置。
        /// 判断是否输入重复
        /// </summary>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetDataConfigurationByConnId(int connectId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                const string strSql = "SELECT * FROM " + IotMqttDataConfig + " where ConnectId=@ConnectId";
                // A connection with no data configurations gives an empty table, not null. Null
                // appears only when the connection string cannot be set.
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@ConnectId", DbType.Int32, connectId) };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        #endregion

        #region 添加
        /// <summary>
        /// 添加数据配置
        /// </summary>
        /// <param name="configId"></param>
        /// <param name="connectId"></param>
        /// <param name="dataConfigNormal"></param>
        /// <returns></returns>
        public static bool AddDataConfiguration(string configId, string connectId, string dataConfigNormal, string combinationType, string timeFormat, string publish, string subscribe)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The Id comes from AUTOINCREMENT and is not returned. GetDataConfigMaxId reads
                // the highest Id afterwards.
                const string strSql = "INSERT INTO " + IotMqttDataConfig + " (ConfigId,ConnectId,DataConfigNormal)  values(@ConfigId,@ConnectId,@DataConfigNormal)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigId",DbType.String,configId),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConnectId",DbType.String,connectId),
                                                   SQLiteHelper.MakeSQLiteParameter("@DataConfigNormal",DbType.String,dataConfigNormal)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion

        #region 更改
        /// <summary>
        /// 更改数据配置
        /// </summary>
        /// <param name="configId"></param>
        /// <param name="connectId"></param>
        /// <param name="dataConfigNormal"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool UpdateDataConfiguration(string configId, string connectId, string dataConfigNormal, int id)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Updates by the primary key and may move the row to another ConfigId or
                // ConnectId. Publish and subscribe rows keep their own ConfigId and ConnectId
                // values.
                const string strSql = "UPDATE " + IotMqttDataConfig + " SET ConfigId=@ConfigId,ConnectId=@ConnectId,DataConfigNormal=@DataConfigNormal WHERE Id=@Id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.Int32,id),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigId",DbType.String,configId),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConnectId",DbType.String,connectId),
                                                   SQLiteHelper.MakeSQLiteParameter("@DataConfigNormal",DbType.String,dataConfigNormal)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 修哦过去 报文绑定配置
        /// </summary>
        /// <param name="connectId"></param>
        /// <param name="configDesc"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetDataConfigurationExistByDesc(int connectId, string configDesc, int id = 0)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // connectId is an int formatted into the text, while the description is bound and
                // searched as a substring. For example, connectId 3 with "Temp" matches "Temp1" on
                // connection 3 but not "Temp" on connection 4.
                string strSql = string.Format("SELECT * FROM {0} where ConnectId={1} and DataConfigNormal like '%' || @configDesc || '%'", IotMqttDataConfig, connectId);
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@configDesc", DbType.String, configDesc.Trim()) };
                // A non-zero id excludes the row being edited, so it is not reported as a
                // duplicate of itself.
                if (id != 0)
                {
                    strSql += string.Format(" and  Id !={0} ", id);
                }
                dt = SQLiteHelper.GetDataTable(strSql, parameters);

            }
            return dt;
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除数据配置
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DelDataConfiguration(int id)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes only the data configuration row. Publish, subscribe and usage rows stay
                // unless the caller also calls DeletePublishByDataId, DeleteSubscribeByDataId and
                // the usage delete helpers.
                const string strSql = "DELETE FROM " + IotMqttDataConfig + " WHERE Id=@Id";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Int32, id) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion
        #region 辅助操作
        /// <summary>
        /// 获取最大Id
        /// </summary>
        /// <returns></returns>
        public static int GetDataConfigMaxId()
        {
            int id = 0;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Highest Id, or 0 for an empty table. AUTOINCREMENT does not reuse deleted Ids,
                // so a deleted top row still counts toward the next Id.
                DataTable dt = SQLiteHelper.GetDataTable("SELECT  * FROM " + IotMqttDataConfig + " order by id desc  limit  1");
                if (dt.Rows.Count > 0)
                {
                    id = Convert.ToInt32(dt.Rows[0]["Id"]);
                }
            }
            return id;
        }
        #endregion
        #endregion

        #region 数据绑定业务类型

        #region 查询

        /// <summary>
        /// 根据连接Id 获取数据业务
        /// </summary>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetBinationType(int connectId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Returns every type row, system seeds included.
                const string strSql = "SELECT * FROM " + IotMqttBinationType + "";
                dt = SQLiteHelper.GetDataTable(strSql);
            }
            return dt;
        }

        /// <summary>
        /// 模糊 根据连接Id 获取类型名称
        /// </summary>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetMqttBinationTypeByNameExTent(string name, int connectId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Substring search on Name: "K" matches every type whose name contains that
                // letter.
                const string strSql = "SELECT * FROM " + IotMqttBinationType + " where Name like '%' || @name || '%'";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@name", DbType.String, name) };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }


        /// <summary>
        /// 根据连接Id 获取类型名称
        /// 用于同连接内同类型名称存在
        /// </summary>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetMqttBinationTypeByName(string name, int connectId, int id = 0)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Exact name match. A non-zero id excludes the row being edited, so renaming a
                // type to its own current name is not flagged.
                string strSql = "SELECT * FROM " + IotMqttBinationType + " where Name=@name ";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@name", DbType.String, name) };

                if (id != 0)
                {
                    // id is formatted into the text as an int, so only numeric text reaches the
                    // SQL.
                    strSql += string.Format(" and Id !={0} ", id);
                }

                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }


        /// <summary>
        /// 根据类型名称
        /// 用于同连接内同类型名称存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static DataTable GetMqttBinationTypeByTypeName(string name)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Exact, case-sensitive name comparison with the default SQLite collation.
                // DefaultBinationType relies on this to see whether a seed row exists.
                const string strSql = "SELECT * FROM " + IotMqttBinationType + " where Name=@name ";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@name", DbType.String, name) };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 根据Id 获取类型名称
        /// </summary>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetMqttBinationTypeById(int connectId, int id = 0)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The id is written as a quoted literal. Because Id has integer affinity, SQLite
                // compares it as a number. The default id of 0 matches nothing, since
                // AUTOINCREMENT keys start at 1.
                const string strSql = "SELECT * FROM " + IotMqttBinationType + " where id='{0}'";
                dt = SQLiteHelper.GetDataTable(string.Format(strSql, id));
            }
            return dt;
        }

        /// <summary>
        /// 根据名称 获取类型
        /// </summary>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetMqttBinationTypeByName(int connectId, string name)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Exact name match with no Id exclusion. It returns all rows with that name,
                // whichever connection created them.
                string strSql = "SELECT * FROM " + IotMqttBinationType + " where Name=@name ";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@name", DbType.String, name) };

                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }
        #endregion

        #region 添加
        /// <summary>
        /// 添加 数据业务
        /// </summary>
        /// <param name="connectId"></param>
        /// <param name="name"></param>
        /// <param name="format"></param>
        /// <param name="describe"></param>
        /// <returns></returns>
        public static bool AddBinationType(int connectId, string name, string format, string describe, bool isSystem = false)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // IsSystem defaults to false; DefaultBinationType passes true to mark its four
                // seeded rows.
                const string strSql = "INSERT INTO " + IotMqttBinationType + " (Name,Format,Describe,IsSystem)  values(@Name,@Format,@Describe,@IsSystem)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Name",DbType.String,name),
                                                   SQLiteHelper.MakeSQLiteParameter("@Format",DbType.String,format),
                                                   SQLiteHelper.MakeSQLiteParameter("@Describe",DbType.String,describe),
                                                   SQLiteHelper.MakeSQLiteParameter("@IsSystem",DbType.Boolean,isSystem)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion

        #region 更改
        /// <summary>
        /// Rewrites Name, Format and Describe by Id. IsSystem is not in the SET list, so a seeded
        /// row keeps its system mark after editing.
        /// </summary>
        public static bool UpdateBinationType(int id, string name, string format, string describe)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                const string strSql = "UPDATE IotMqttBinationType SET Name=@name,Format=@format,Describe=@describe WHERE Id=@Id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.Int32,id),
                                                   SQLiteHelper.MakeSQLiteParameter("@name",DbType.String,name),
                                                   SQLiteHelper.MakeSQLiteParameter("@format",DbType.String,format),
                                                   SQLiteHelper.MakeSQLiteParameter("@describe",DbType.String,describe)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        #endregion

        #region 删除
        /// <summary>
        /// 按名称删除类型
        /// </summary>
        /// <param name="connectId"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool DelBinationTypeByName(int connectId, string name)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // A row is deleted only if both Name and ConnectId match. The result is false when
                // no row matched.
                const string strSql = "DELETE FROM " + IotMqttBinationType + " WHERE Name=@name and ConnectId=@connectId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@connectId", DbType.Int32, connectId),
                                                   SQLiteHelper.MakeSQLiteParameter("@name",DbType.String,name)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        /// <summary>
        /// 按Id删除类型
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeleteBinationType(int id)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Deletes a single type by primary key. Usage rows in IotMqttBinationTypeUse that
                // point to it are not touched; GetBinationTypeUse can check for them first.
                const string strSql = "DELETE FROM " + IotMqttBinationType + " WHERE Id=@Id";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Int32, id)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 删除ConnectId
        /// </summary>
        /// <param name="connectId"></param>
        public static bool DeleteBinationTypeByConnectId(int connectId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes every type row whose ConnectId equals the argument.
                const string strSql = "DELETE FROM " + IotMqttBinationType + " WHERE ConnectId=@ConnectId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@ConnectId", DbType.Int32, connectId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 根据数据连接
        /// </summary>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetBinationTypeByConnectId(int connectId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // ConnectId is bound as a string here, while DeleteBinationTypeByConnectId binds
                // the same value as Int32.
                const string strSql = "SELECT * FROM " + IotMqttBinationType + " where ConnectId=@ConnectId";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@ConnectId",DbType.String,connectId)
 };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 根据Id 获取业务类型
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static DataTable GetBinationTypeById(int Id)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Primary-key lookup returning zero rows or one.
                const string strSql = "SELECT * FROM " + IotMqttBinationType + " where Id=@Id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.String,Id)
 };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }
        #endregion
        #endregion
        #region 数据物联网数据绑定报文数据
        #region 发布

        #region 增加

        /// <summary>
        /// 增加数据，发布返回
        /// </summary>
        /// <param name="dataConfigId"></param>
        /// <param name="configId"></param>
        /// <param name="connectId"></param>
        /// <param name="topic"></param>
        /// <param name="variablesCount"></param>
        /// <param name="isRetain"></param>
        /// <param name="configPublishData"></param>
        /// <param name="jsonConfig"></param>
        /// <returns></returns>
        public static bool AddDataPublish(int dataConfigId, string configId, string connectId, string topic, int variablesCount, bool isRetain, string configPublishData, string jsonConfig, string variableType, int maxStringLength, string variableTypeAddress, string cacheTopic, string cacheVariableType, int cacheMaxStringLength, string cacheVariableTypeAddress)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Inserts all fifteen data columns in one statement. The Id comes from
                // AUTOINCREMENT; GetIotMqttDataPublishMaxId can read it afterwards.
                const string strSql = "INSERT INTO " + IotMqttDataPublish + " (DataConfigId,ConfigId,ConnectId,Topic,VariablesCount,IsRetain,ConfigPublishData,JsonConfig,VariableType,MaxStringLength,VariableTypeAddress,CacheTopic,CacheVariableType,CacheMaxStringLength,CacheVariableTypeAddress)values" +
                    "(@DataConfigId,@ConfigId,@ConnectId,@Topic,@VariablesCount,@IsRetain,@ConfigPublishData,@JsonConfig,@VariableType,@MaxStringLength,@VariableTypeAddress,@CacheTopic,@CacheVariableType,@CacheMaxStringLength,@CacheVariableTypeAddress)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@DataConfigId",DbType.Int32,dataConfigId),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigId",DbType.String,configId),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConnectId",DbType.String,connectId),
                                                   SQLiteHelper.MakeSQLiteParameter("@Topic",DbType.String,topic),
                                                   SQLiteHelper.MakeSQLiteParameter("@VariablesCount",DbType.Int32,variablesCount),
                                                   SQLiteHelper.MakeSQLiteParameter("@IsRetain",DbType.Boolean,isRetain),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigPublishData",DbType.String,configPublishData),
                                                   SQLiteHelper.MakeSQLiteParameter("@JsonConfig",DbType.String,jsonConfig),
                                                   SQLiteHelper.MakeSQLiteParameter("@VariableType",DbType.String,variableType),
                                                   SQLiteHelper.MakeSQLiteParameter("@MaxStringLength",DbType.Int32,maxStringLength),
                                                   SQLiteHelper.MakeSQLiteParameter("@VariableTypeAddress",DbType.String,variableTypeAddress),
                                                   SQLiteHelper.MakeSQLiteParameter("@CacheTopic",DbType.String,cacheTopic),
                                                   SQLiteHelper.MakeSQLiteParameter("@CacheVariableType",DbType.String,cacheVariableType),
                                                   SQLiteHelper.MakeSQLiteParameter("@CacheMaxStringLength",DbType.Int32,cacheMaxStringLength),
                                                   SQLiteHelper.MakeSQLiteParameter("@CacheVariableTypeAddress",DbType.String,cacheVariableTypeAddress)
 };
                // Returns true when ExecuteSql reports at least one affected row.
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 增加数据，发布返回
        /// </summary>
        /// <param name="dataConfigId"></param>
        /// <param name="configId"></param>
        /// <param name="connectId"></param>
        /// <param name="topic"></param>
        /// <param name="variablesCount"></param>
        /// <param name="isRetain"></param>
        /// <param name="configPublishData"></param>
        /// <param name="jsonConfig"></param>
        /// <returns></returns>
        public static bool UpdateDataPublish(int dataConfigId, string configId, string connectId, string topic, int variablesCount, bool isRetain, string configPublishData, string jsonConfig, int id)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Only DataConfigId, ConfigId, ConnectId, Topic, VariablesCount, IsRetain,
                // ConfigPublishData and JsonConfig are rewritten. VariableType, MaxStringLength,
                // VariableTypeAddress and the Cache* columns keep their inserted values.
                string strSql = "UPDATE " + IotMqttDataPublish + " SET DataConfigId=@DataConfigId,ConfigId=@ConfigId,ConnectId=@ConnectId,Topic=@Topic,VariablesCount=@VariablesCount,IsRetain=@IsRetain,ConfigPublishData=@ConfigPublishData,JsonConfig=@JsonConfig WHERE Id=@Id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@DataConfigId",DbType.Int32,dataConfigId),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigId",DbType.String,configId),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConnectId",DbType.String,connectId),
                                                   SQLiteHelper.MakeSQLiteParameter("@Topic",DbType.String,topic),
                                                   SQLiteHelper.MakeSQLiteParameter("@VariablesCount",DbType.Int32,variablesCount),
                                                   SQLiteHelper.MakeSQLiteParameter("@IsRetain",DbType.Boolean,isRetain),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigPublishData",DbType.String,configPublishData),
                                                   SQLiteHelper.MakeSQLiteParameter("@JsonConfig",DbType.String,jsonConfig),
                                                 SQLiteHelper.MakeSQLiteParameter("@Id",DbType.Int32,id)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion

        #region 查询

        /// <summary>
        /// 根据数据Id 查询
        /// </summary>
        /// <param name="dataConfigId"></param>
        /// <returns></returns>
        public static DataTable GetPublishByDataConfigId(int dataConfigId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Returns every publish row of the data configuration; DeleteMqttConfigConnection
                // handles only the first of them.
                const string strSql = "SELECT * FROM " + IotMqttDataPublish + " WHERE DataConfigId=@DataConfigId";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@DataConfigId",DbType.String,dataConfigId)
 };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 根据数据Id 查询
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetPublishById(int id)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Primary-key lookup, with the int bound as DbType.String.
                const string strSql = "SELECT * FROM " + IotMqttDataPublish + " WHERE Id=@Id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.String,id)
 };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }


        #endregion

        #region 删除
        /// <summary>
        /// 根据数据绑定Id 删除
        /// </summary>
        /// <param name="dataConfigId"></param>
        /// <returns></returns>
        public static bool DeletePublishByDataId(int dataConfigId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes every publish row of the data configuration and returns false when none
                // existed. Usage rows pointing to those publish Ids are left alone.
                const string strSql = "DELETE FROM " + IotMqttDataPublish + " WHERE DataConfigId=@dataConfigId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@dataConfigId", DbType.Int32, dataConfigId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion

        /// <summary>
        /// 获取sqlite插入的记录ID
        /// </summary>
        /// <returns></returns>
        public static DataTable GetInsertRowid()
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // SQLite's last_insert_rowid() reports the rowid of the latest INSERT on the same
                // database connection, and 0 if that connection has made none. The value comes
                // back as a one-row table with a column named Id.
                dt = SQLiteHelper.GetDataTable("SELECT last_insert_rowid() Id;");
            }
            return dt;
        }

        /// <summary>
        /// 获取highest
        /// </summary>
        /// <returns></returns>
        public static int GetIotMqttDataPublishMaxId()
        {
            int id = 0;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Highest publish Id, or 0 for an empty table, read from the newest row rather
                // than a counter.
                DataTable dt = SQLiteHelper.GetDataTable("SELECT  * FROM " + IotMqttDataPublish + " order by id desc  limit  1");
                if (dt.Rows.Count > 0)
                {
                    id = Convert.ToInt32(dt.Rows[0]["Id"]);
                }
            }
            return id;
        }

        /// <summary>
        /// 获取highest
        /// </summary>
        /// <returns></returns>
        public static int GetIotMqttDataSubscribeMaxId()
        {
            int id = 0;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Same approach for the subscribe table: highest Id, or 0 when empty.
                DataTable dt = SQLiteHelper.GetDataTable("SELECT  * FROM " + IotMqttDataSubscribe + " order by id desc  limit  1");
                if (dt.Rows.Count > 0)
                {
                    id = Convert.ToInt32(dt.Rows[0]["Id"]);
                }
            }
            return id;
        }

        /// <summary>
        /// 数据报文发布 查询
        /// configId
        /// </summary>
        /// <param name="configId"></param>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetDataPublish(string configId, string connectId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Both ConfigId and ConnectId must match, so one connection's publish rows under
                // one configuration are returned.
                const string strSql = "SELECT * FROM " + IotMqttDataPublish + " WHERE ConfigId=@ConfigId AND  ConnectId=@ConnectId ";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigId",DbType.String,configId),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConnectId",DbType.String,connectId)
 };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }
        #endregion

        #region 订阅

        #region 增加

        /// <summary>
        /// 添加订阅数据库
        /// </summary>
        /// <param name="dataConfigId"></param>
        /// <param name="configId"></param>
        /// <param name="connectId"></param>
        /// <param name="topic"></param>
        /// <param name="variablesCount"></param>
        /// <param name="configSubscribeData"></param>
        /// <param name="jsonConfig"></param>
        /// <returns></returns>
        public static bool AddDataSubscribe(int dataConfigId, string configId, string connectId, string topic, int variablesCount, string configSubscribeData, string jsonConfig, string variableType, int maxStringLength, string variableTypeAddress, string cacheTopic, string cacheVariableType, int cacheMaxStringLength, string cacheVariableTypeAddress)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The table name is written literally, and the lowercase variableType,
                // maxStringLength and variableTypeAddress resolve to the declared columns because
                // SQLite identifiers are case-insensitive.
                const string strSql = "INSERT INTO IotMqttDataSubscribe (DataConfigId,ConfigId,ConnectId,Topic,VariablesCount,ConfigSubscribeData,JsonConfig,variableType,maxStringLength,variableTypeAddress,CacheTopic,CacheVariableType,CacheMaxStringLength,CacheVariableTypeAddress)values" +
                    "(@DataConfigId,@ConfigId,@ConnectId,@Topic,@VariablesCount,@ConfigSubscribeData,@JsonConfig,@variableType,@maxStringLength,@variableTypeAddress,@CacheTopic,@CacheVariableType,@CacheMaxStringLength,@CacheVariableTypeAddress)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@DataConfigId",DbType.Int32,dataConfigId),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigId",DbType.String,configId),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConnectId",DbType.String,connectId),
                                                   SQLiteHelper.MakeSQLiteParameter("@Topic",DbType.String,topic),
                                                   SQLiteHelper.MakeSQLiteParameter("@VariablesCount",DbType.Int32,variablesCount),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigSubscribeData",DbType.String,configSubscribeData),
                                                   SQLiteHelper.MakeSQLiteParameter("@JsonConfig",DbType.String,jsonConfig),
                                                   SQLiteHelper.MakeSQLiteParameter("@variableType",DbType.String,variableType),
                                                   SQLiteHelper.MakeSQLiteParameter("@maxStringLength",DbType.Int32,maxStringLength),
                                                   SQLiteHelper.MakeSQLiteParameter("@variableTypeAddress",DbType.String,variableTypeAddress),
                                                   SQLiteHelper.MakeSQLiteParameter("@CacheTopic",DbType.String,cacheTopic),
                                                   SQLiteHelper.MakeSQLiteParameter("@CacheVariableType",DbType.String,cacheVariableType),
                                                   SQLiteHelper.MakeSQLiteParameter("@CacheMaxStringLength",DbType.Int32,cacheMaxStringLength),
                                                   SQLiteHelper.MakeSQLiteParameter("@CacheVariableTypeAddress",DbType.String,cacheVariableTypeAddress)
 };
                // Returns true when at least one row was written.
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion

        #region 查询

        /// <summary>
        /// 添加订阅数据库
        /// </summary>
        /// <param name="dataConfigId"></param>
        /// <returns></returns>
        public static DataTable GetSubscribeByDataConfigId(int dataConfigId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Returns every subscribe row of a data configuration.
                const string strSql = "SELECT * FROM " + IotMqttDataSubscribe + " WHERE DataConfigId=@DataConfigId";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@DataConfigId",DbType.String,dataConfigId)
 };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }
        #endregion

        #region 删除
        /// <summary>
        /// 添加订阅数据库
        /// </summary>
        /// <param name="dataConfigId"></param>
        /// <returns></returns>
        public static bool DeleteSubscribeByDataId(int dataConfigId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes every subscribe row of the data configuration and returns false when
                // none existed. Related usage rows are not touched.
                const string strSql = "DELETE FROM " + IotMqttDataSubscribe + " WHERE DataConfigId=@dataConfigId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@dataConfigId", DbType.Int32, dataConfigId) };

                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion
        #region 业务逻辑
        /// <summary>
        /// 数据报文订阅查询
        /// configId
        /// </summary>
        /// <param name="configId"></param>
        /// <param name="connectId"></param>
        /// <returns></returns>
        public static DataTable GetDataSubscribe(string configId, string connectId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Both ConfigId and ConnectId must match, as in GetDataPublish.
                const string strSql = "SELECT * FROM " + IotMqttDataSubscribe + " WHERE ConfigId=@ConfigId AND  ConnectId=@ConnectId ";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@ConfigId",DbType.String,configId),
                                                   SQLiteHelper.MakeSQLiteParameter("@ConnectId",DbType.String,connectId)
 };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }
        #endregion

        #region 辅助
        /// <summary>
        /// 业务前删除
        /// </summary>
        public static void DelTransactionDelete(int DataConfigId)
        {
            // Runs on whatever connection was set last, because this method does not call
            // SetConnectString. It clears the publish and subscribe rows of one data
            // configuration; usage rows keep their old PublishId and SubscribeId values.
            SQLiteHelper.ExecuteSql(string.Format("delete from {0} where DataConfigId={1}", IotMqttDataPublish, DataConfigId));
            SQLiteHelper.ExecuteSql(string.Format("delete from {0} where DataConfigId={1}", IotMqttDataSubscribe, DataConfigId));
        }
        #endregion



        #endregion
        #endregion
        #region IOTMqtt固有变量
        /// <summary>
        /// Executes caller-built SQL text as it is, which may hold several statements.
        /// AddDefauleLibraryInternalVariable passes its whole INSERT batch here.
        /// </summary>
        public static bool AddLibraryInternalVariable(string sql)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Success is a positive count from ExecuteSql. The method does not check how that
                // count relates to the number of statements in the text.
                isTrue = SQLiteHelper.ExecuteSql(sql) > 0;

            }
            return isTrue;
        }
        #endregion

        #region IotMqtt监控点
        #region 查询
        /// <summary>
        /// 查询监控点
        /// </summary>
        /// <param name="deviceID">设备ID</param>
        /// <param name="regInfoName">地址名称</param>
        /// <param name="tagName">监控点名称</param>
        /// <param name="groupName">分组名称</param>
        /// <returns></returns>
        public static DataTable GetMqttLibraryMonitorPoint(Guid deviceID, string regInfoName, string tagName, string groupName)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // "where 1=1" lets each optional filter below be appended as " AND ...", whichever
                // filters are present.
                string strSql = "SELECT * FROM " + IotMqttLibraryMonitorPoint + " where 1=1";
                var parameters = new List<SQLiteParameter>();
                // Guid.Empty means no device filter. Otherwise the Guid is formatted into the text
                // in its default hyphenated form, matching how AddMonitorPoint stores DeviceID as
                // a string.
                if (deviceID != Guid.Empty)
                {
                    strSql += string.Format(" AND  DeviceID='{0}'", deviceID);
                }
                // The localized "All" label is resolved from the same resource table as the UI.
                // When regInfoName equals it, the register filter is skipped; blank or null also
                // skips it.
                var all = StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.All}");
                if (!string.IsNullOrWhiteSpace(regInfoName) && regInfoName != all)
                {
                    strSql += " AND  RegInfoName=@RegInfoName";
                    parameters.Add(SQLiteHelper.MakeSQLiteParameter("@RegInfoName", DbType.String, regInfoName));
                }
                if (!string.IsNullOrWhiteSpace(tagName))
                {
                    // Tag name is a substring match: "Pump" finds "Pump1" and "MainPump".
                    strSql += " AND  TagName like '%' || @TagName || '%'";
                    parameters.Add(SQLiteHelper.MakeSQLiteParameter("@TagName", DbType.String, tagName));
                }
                if (!string.IsNullOrWhiteSpace(groupName))
                {
                    // Group name is a substring match, like the tag name.
                    strSql += " AND  GroupName like '%' || @GroupName || '%'";
                    parameters.Add(SQLiteHelper.MakeSQLiteParameter("@GroupName", DbType.String, groupName));
                }
                // Parameters are gathered in a List so that only the filters actually appended are
                // bound. With no filters the array is empty and every row is returned.
                dt = SQLiteHelper.GetDataTable(strSql, parameters.ToArray());
            } return dt;
        }

        #endregion

        #endregion
        #region Mqtt固有变量
        #region 查询
        /// <summary>
        /// Returns every internal variable row, both publish and subscribe entries; callers tell
        /// them apart by the Function column.
        /// </summary>
        public static DataTable GetMqttLibraryInternalVariable()
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                dt = SQLiteHelper.GetDataTable("SELECT * FROM " + IotMqttLibraryInternalVariable + "");
            }
            return dt;
        } 
        #endregion
        #endregion

        #region IotMqtt时间戳


        /// <summary>
        /// 获取mqtt存储的时间戳
        /// </summary>
        /// <returns></returns>
        public static DataTable GetMqttTimeFormatInfo()
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Returns every time format, system and user rows together.
                dt = SQLiteHelper.GetDataTable("SELECT * FROM " + IotMqttTimeFormat + "");
            }
            return dt;
        }

        /// <summary>
        /// 获取mqtt存储的时间戳
        /// </summary>
        /// <returns></returns>
        public static DataTable GetMqttTimeFormatInfoByIsSystem()
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Selects only rows seeded as system formats, which is the check
                // DefaultTimeFormatInit also makes.
                const string strSql = "SELECT * FROM " + IotMqttTimeFormat + " where IsSystem=@IsSystem";
                var parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@IsSystem", DbType.Boolean, true) };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 添加存储格式数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="timeFormat"></param>
        /// <param name="timeZone"></param>
        /// <param name="describe"></param>
        /// <param name="isSystem"></param>
        /// <returns></returns>
        public static bool AddMqttTimeFormatInfo(string id, string name, string timeFormat, string timeZone, string describe, bool isSystem)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // TimeId is assigned by AUTOINCREMENT; the text Id comes from the caller and is
                // not checked for uniqueness.
                const string strSql = "INSERT INTO IotMqttTimeFormat (Id,Name,TimeFormat,TimeZone,Describe,IsSystem)values(@Id,@Name,@TimeFormat,@TimeZone,@Describe,@IsSystem)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.String,id),
SQLiteHelper.MakeSQLiteParameter("@Name",DbType.String,name),
SQLiteHelper.MakeSQLiteParameter("@TimeFormat",DbType.String,timeFormat),
SQLiteHelper.MakeSQLiteParameter("@TimeZone",DbType.String,timeZone),
SQLiteHelper.MakeSQLiteParameter("@Describe",DbType.String,describe),
SQLiteHelper.MakeSQLiteParameter("@IsSystem",DbType.Boolean,isSystem)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }


        /// <summary>
        /// 获取时间戳使用
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetMqttTimeFormatUse(int id)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // TimeId is an int formatted into the text. A non-empty result means at least one
                // connection uses that format.
                dt = SQLiteHelper.GetDataTable(String.Format("SELECT * FROM {0} where TimeId={1}", IotMqttTimeFormatUse, id));
            }
            return dt;
        }


        /// <summary>
        /// 根据连接Id 删除时间戳
        /// 用于删除当前连接使用
        /// </summary>
        /// <param name="connId"></param>
        /// <returns></returns>
        public static bool DeletetMqttTimeFormatUse(int connId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes every time-format usage of one connection, whichever TimeId it pointed
                // to.
                const string strSql = "DELETE FROM IotMqttTimeFormatUse WHERE ConnId =@connId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@connId", DbType.Int32, connId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 添加使用到
        /// </summary>
        /// <param name="timeId"></param>
        /// <param name="connId"></param>
        /// <returns></returns>
        public static bool AddMqttTimeFormatUse(int timeId, int connId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // One row per use. Adding the same pair twice stores two rows, because there is no
                // unique constraint.
                const string strSql = "INSERT INTO IotMqttTimeFormatUse (TimeId,ConnId)values (@TimeId,@ConnId)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@TimeId",DbType.Int32,timeId),
SQLiteHelper.MakeSQLiteParameter("@ConnId",DbType.Int32,connId)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }


        /// <summary>
        /// 更新时间戳
        /// </summary>
        /// <param name="timeId"></param>
        /// <param name="name"></param>
        /// <param name="timeFormat"></param>
        /// <param name="timeZone"></param>
        /// <param name="describe"></param>
        /// <param name="isSystem"></param>
        /// <returns></returns>
        public static bool UpdMqttTimeFormatInfo(int timeId, string name, string timeFormat, string timeZone, string describe, bool isSystem)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Updates by TimeId and can also change IsSystem. Clearing it on the seeded row
                // makes DefaultTimeFormatInit insert a new system row on its next run.
                const string strSql = "UPDATE IotMqttTimeFormat SET Name=@Name,TimeFormat=@TimeFormat,TimeZone=@TimeZone,Describe=@Describe,IsSystem=@IsSystem WHERE TimeId=@TimeId";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Name",DbType.String,name),
SQLiteHelper.MakeSQLiteParameter("@TimeFormat",DbType.String,timeFormat),
SQLiteHelper.MakeSQLiteParameter("@TimeZone",DbType.String,timeZone),
SQLiteHelper.MakeSQLiteParameter("@Describe",DbType.String,describe),
SQLiteHelper.MakeSQLiteParameter("@IsSystem",DbType.Boolean,isSystem),
SQLiteHelper.MakeSQLiteParameter("@TimeId",DbType.Int32,timeId)

 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 删除时间戳
        /// </summary>
        /// <param name="timeId"></param>
        /// <returns></returns>
        public static bool DeleteMqttTimeFormatInfo(int timeId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Deletes the format only; rows in IotMqttTimeFormatUse that reference this TimeId
                // remain.
                const string strSql = "DELETE FROM IotMqttTimeFormat WHERE TimeId =@TimeId";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@TimeId",DbType.Int32,timeId)
 };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion

        #region 根据id取组态变量名称
        /// <summary>
        /// 获取固有变量
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetMqttLibraryInternalVariableById(int id)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The id is formatted into the text as an int. The result has zero rows or one.
                dt = SQLiteHelper.GetDataTable(String.Format("SELECT * FROM {0} where Id={1}", IotMqttLibraryInternalVariable, id));
            }
            return dt;
        }
        #endregion

        #region 监控点添加到地址库

        /// <summary>
        /// 监控点添加到地址图
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="anotherName"></param>
        /// <param name="stationNumber"></param>
        /// <param name="addressType"></param>
        /// <param name="regInfoName"></param>
        /// <param name="addressMain"></param>
        /// <param name="groupName"></param>
        /// <param name="tagName"></param>
        /// <param name="describe"></param>
        /// <param name="addressInfo"></param>
        /// <returns></returns>
        public static bool AddMonitorPoint(Guid deviceID, string anotherName, string stationNumber, AddressType addressType, string regInfoName, string addressMain, string groupName, string tagName, string describe, string addressInfo)
        {
            bool IsTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Ten columns are written; the Id comes from AUTOINCREMENT.
                const string strSql = "INSERT INTO " + IotMqttLibraryMonitorPoint + " (GroupName,DeviceID,TagName,AnotherName,StationNumber,AddressType,RegInfoName,AddressMain,Describe,AddressInfo)values" +
                      "(@GroupName,@DeviceID,@TagName,@AnotherName,@StationNumber,@AddressType,@RegInfoName,@AddressMain,@Describe,@AddressInfo)";

                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@GroupName",DbType.String,groupName),
                                                   SQLiteHelper.MakeSQLiteParameter("@DeviceID",DbType.String,deviceID),
                                                   SQLiteHelper.MakeSQLiteParameter("@TagName",DbType.String,tagName),
                                                   SQLiteHelper.MakeSQLiteParameter("@AnotherName",DbType.String,anotherName),
                                                   SQLiteHelper.MakeSQLiteParameter("@StationNumber",DbType.String,stationNumber),
                                                   SQLiteHelper.MakeSQLiteParameter("@AddressType",DbType.String,addressType),
                                                   SQLiteHelper.MakeSQLiteParameter("@RegInfoName",DbType.String,regInfoName),
                                                   SQLiteHelper.MakeSQLiteParameter("@AddressMain",DbType.String,addressMain),
                                                   SQLiteHelper.MakeSQLiteParameter("@Describe",DbType.String,describe),
                                                   SQLiteHelper.MakeSQLiteParameter("@AddressInfo",DbType.String,addressInfo)
 };
                // Returns true when at least one row was written.
                IsTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return IsTrue;
        }





        #endregion

        #region 监控点库每一项
        #region 查询

        /// <summary>
        /// Primary-key lookup with the int formatted into the SQL text.
        /// </summary>
        public static DataTable GetMqttLibraryMonitorPointById(int id)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                dt = SQLiteHelper.GetDataTable(String.Format("SELECT * FROM {0} where Id={1}", IotMqttLibraryMonitorPoint, id));
            }
            return dt;
        }


        /// <summary>
        /// 根据监控点名称获取对应值(避免重复名字)
        /// </summary>
        public static DataTable GetMqttLibraryMonitorPointByTagName(string tagName, int id = 0)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Exact tag match. A non-zero id excludes the row being edited so that it is not
                // counted as a duplicate of itself.
                string strSql = "SELECT * FROM " + IotMqttLibraryMonitorPoint + " where TagName=@TagName";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@TagName", DbType.String, tagName) };
                if (id != 0)
                {
                    strSql += " and  Id !=" + id + " ";
                }
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 根据监控点名称获取对应值(模糊查询)
        /// </summary>
        public static DataTable GetMqttLibraryMonitorPointByTagNameExite(string tagName)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Substring search on TagName, used where partial names should also match.
                const string strSql = "SELECT * FROM " + IotMqttLibraryMonitorPoint + " where TagName like '%' || @TagName || '%'";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@TagName", DbType.String, tagName) };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }
        #endregion
        #region 更改
        /// <summary>
        /// 地址监控点更改
        /// </summary>
        /// <param name="id"></param>
        /// <param name="deviceID"></param>
        /// <param name="anotherName"></param>
        /// <param name="stationNumber"></param>
        /// <param name="addressType"></param>
        /// <param name="regInfoName"></param>
        /// <param name="addressMain"></param>
        /// <param name="groupName"></param>
        /// <param name="tagName"></param>
        /// <param name="describe"></param>
        /// <param name="addressInfo"></param>
        /// <returns></returns>
        public static bool UpdMonitorPoint(int id, Guid deviceID, string anotherName, string stationNumber, AddressType addressType, string regInfoName, string addressMain, string groupName, string tagName, string describe, string addressInfo)
        {
            bool IsTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Rewrites every column except Id, so a caller has to pass the current values for
                // fields it does not mean to change.
                const string strSql = "UPDATE IotMqttLibraryMonitorPoint SET GroupName=@GroupName,DeviceID=@DeviceID,TagName=@TagName,AnotherName=@AnotherName,StationNumber=@StationNumber,AddressType=@AddressType,RegInfoName=@RegInfoName,AddressMain=@AddressMain,Describe=@Describe,AddressInfo=@AddressInfo  WHERE Id=@Id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@GroupName",DbType.String,groupName),
                                                   SQLiteHelper.MakeSQLiteParameter("@DeviceID",DbType.String,deviceID),
                                                   SQLiteHelper.MakeSQLiteParameter("@TagName",DbType.String,tagName),
                                                   SQLiteHelper.MakeSQLiteParameter("@AnotherName",DbType.String,anotherName),
                                                   SQLiteHelper.MakeSQLiteParameter("@StationNumber",DbType.String,stationNumber),
                                                   SQLiteHelper.MakeSQLiteParameter("@AddressType",DbType.String,addressType),
                                                   SQLiteHelper.MakeSQLiteParameter("@RegInfoName",DbType.String,regInfoName),
                                                   SQLiteHelper.MakeSQLiteParameter("@AddressMain",DbType.String,addressMain),
                                                   SQLiteHelper.MakeSQLiteParameter("@Describe",DbType.String,describe),
                                                   SQLiteHelper.MakeSQLiteParameter("@AddressInfo",DbType.String,addressInfo),
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.Int32,id)
                };
                IsTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return IsTrue;
        }
        #endregion
        #region 删除

        /// <summary>
        /// 根据Id 删除 监控点
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeleteMonitorPoint(int id)
        {
            bool IsTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes the library monitor point only. Usage rows in IotMqttMonitorPointUse
                // keep its Id.
                const string strSql = "DELETE FROM " + IotMqttLibraryMonitorPoint + " WHERE Id=@Id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.Int32,id)
                };
                IsTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return IsTrue;
        }
        #endregion
        #endregion

        #region 业务类型使用监控点
        #region 查询

        /// <summary>
        /// 业务类型使用
        /// </summary>
        /// <param name="binationTypeId"></param>
        /// <returns></returns>
        public static DataTable GetBinationTypeUse(int binationTypeId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // A non-empty result means the type is still referenced by some data
                // configuration, publish row or subscribe row.
                dt = SQLiteHelper.GetDataTable(string.Format("SELECT * FROM {0} where BinationTypeId={1}", IotMqttBinationTypeUse, binationTypeId));
            }
            return dt;

        }

        #endregion

        #region 新增
        /// <summary>
        /// 业务类型使用
        /// </summary>
        /// <param name="binationTypeId"></param>
        /// <returns></returns>
        public static bool AddBinationTypeUse(int binationTypeId,int dataConfigId, int publishId, int subscribeId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // One row per use. Pass the publish or subscribe Id that uses the type, because
                // the delete helpers select rows by those columns.
                const string strSql = "INSERT INTO IotMqttBinationTypeUse (BinationTypeId,DataConfigId,PublishId,SubscribeId)values" +
                "(@BinationTypeId,@DataConfigId,@PublishId,@SubscribeId)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@BinationTypeId",DbType.Int32,binationTypeId),
                                                   SQLiteHelper.MakeSQLiteParameter("@DataConfigId",DbType.Int32,dataConfigId),
                                                  SQLiteHelper.MakeSQLiteParameter("@PublishId",DbType.Int32,publishId),
                                                  SQLiteHelper.MakeSQLiteParameter("@SubscribeId",DbType.Int32,subscribeId)
                };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        #endregion

        #region 删除
        /// <summary>
        /// 根据前检查使用
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetPublishIdBinationTypeByDataId(int id, int publishId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Finds usages that match both the data configuration and the publish Id;
                // DeleteMqttConfigConnection uses it to clear usages before deleting the publish
                // row.
                dt = SQLiteHelper.GetDataTable(string.Format("SELECT * FROM {0} where DataConfigId={1} and PublishId={2}", IotMqttBinationTypeUse, id, publishId));
            }
            return dt;
        }

        /// <summary>
        /// 根据前检查使用
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetSubscribeBinationTypeByDataId(int id, int subscribeId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Subscribe counterpart: finds usages that match both the data configuration and
                // the subscribe Id.
                dt = SQLiteHelper.GetDataTable(string.Format("SELECT * FROM {0} where DataConfigId={1} and SubscribeId={2}", IotMqttBinationTypeUse, id, subscribeId));
            }
            return dt;
        }

        /// <summary>
        /// 业务类型使用-删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DeleteBinationTypeUse(int id)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes one usage row by its own Id.
                const string strSql = "DELETE FROM IotMqttBinationTypeUse WHERE Id=@Id";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Int32, id) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 运行删除
        /// </summary>
        /// <param name="publishId"></param>
        /// <returns></returns>
        public static bool DeletePublishBinationTypeUse(int publishId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes every usage of any type tied to this publish row, across all data
                // configurations.
                const string strSql = "DELETE FROM IotMqttBinationTypeUse WHERE PublishId=@publishId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@publishId", DbType.Int32, publishId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 运行删除
        /// </summary>
        /// <param name="subscribeId"></param>
        /// <returns></returns>
        public static bool DeleteSubscribeBinationTypeUse(int subscribeId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes every usage tied to this subscribe row.
                const string strSql = "DELETE FROM IotMqttBinationTypeUse WHERE SubscribeId=@SubscribeId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@SubscribeId", DbType.Int32, subscribeId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 根据dataConfigId删除
        /// </summary>
        /// <param name="dataConfigId"></param>
        /// <returns></returns>
        public static bool DeleteBinationTypeUseByDataId(int dataConfigId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes every type usage of one data configuration, whatever its publish or
                // subscribe Id.
                const string strSql = "DELETE FROM IotMqttBinationTypeUse WHERE DataConfigId=@dataConfigId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@dataConfigId", DbType.Int32, dataConfigId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion
        #endregion

        #region 监控点使用业务信息
        #region 查询

        /// <summary>
        /// 共用数据配置信息
        /// </summary>
        /// <param name="monitorPointId"></param>
        /// <returns></returns>
        public static DataTable GetMonitorPointUse(string monitorPointId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // MonitorPointId is text, so the caller's string has to match the stored form
                // exactly; for example, "7" and "07" are different.
                const string strSql = "SELECT * FROM IotMqttMonitorPointUse where MonitorPointId=@monitorPointId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@monitorPointId", DbType.String, monitorPointId) };
                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 如果使用信息，带监控点id
        /// </summary>
        /// <returns></returns>
        public static DataTable GetMonitorPointAllUse()
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Returns every monitor-point usage row, which callers can group by
                // MonitorPointId.
                dt = SQLiteHelper.GetDataTable("SELECT * FROM " + IotMqttMonitorPointUse + "");
            }
            return dt;
        }
        #endregion

        #region 增加
        /// <summary>
        /// 共用数据配置信息
        /// </summary>
        /// <param name="monitorPointId"></param>
        /// <param name="dataConfigId"></param>
        /// <param name="publishId"></param>
        /// <param name="subscribeId"></param>
        /// <returns></returns>
        public static bool AddMonitorPointUse(string monitorPointId, int dataConfigId, int publishId, int subscribeId)
        {
            // A null or empty monitor-point Id is stored as "0" instead of NULL, so queries
            // comparing MonitorPointId still see a value.
            if (string.IsNullOrEmpty(monitorPointId))
            {
                monitorPointId = "0";
            }
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // ConnId is left out and takes its default of 0, so these rows are not picked up
                // by the ConnId-based queries and deletes.
                const string strSql = "INSERT INTO IotMqttMonitorPointUse (MonitorPointId,DataConfigId,PublishId,SubscribeId)values" +
                         "(@MonitorPointId,@DataConfigId,@PublishId,@SubscribeId)";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@MonitorPointId",DbType.String,monitorPointId),
                                                    SQLiteHelper.MakeSQLiteParameter("@DataConfigId",DbType.Int32,dataConfigId),
                                                  SQLiteHelper.MakeSQLiteParameter("@PublishId",DbType.Int32,publishId),
                                                  SQLiteHelper.MakeSQLiteParameter("@SubscribeId",DbType.Int32,subscribeId)
                };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion
        #region 删除

        /// <summary>
        /// 根据dataconfigId删除
        /// </summary>
        /// <param name="dataConfigId"></param>
        public static bool DeleteMonitorPointUseByDataId(int dataConfigId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes every monitor-point usage of one data configuration at any level: data
                // configuration, publish or subscribe.
                const string strSql = "DELETE FROM IotMqttMonitorPointUse WHERE DataConfigId=@dataConfigId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@dataConfigId", DbType.Int32, dataConfigId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }


        /// <summary>
        /// 根据dataconfigId删除
        /// </summary>
        /// <param name="dataConfigId"></param>
        public static bool DeleteMonitorPointUseZeroPubSubByDataId(int dataConfigId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // In SQLite "==" is the same as "=". Only rows with both PublishId and SubscribeId
                // at 0 are removed, which are the rows AddMonitorPointUseByDataConfigId writes.
                const string strSql = "DELETE FROM IotMqttMonitorPointUse WHERE DataConfigId=@dataConfigId and PublishId==0 and SubscribeId==0 ";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@dataConfigId", DbType.Int32, dataConfigId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }


        /// <summary>
        /// 根据ConnId删除
        /// </summary>
        /// <param name="ConnId"></param>
        public static bool DeleteMonitorPointUseByConnId(int ConnId, int DataConfigId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Builds the delete for one connection's monitor-point usages.
                string strSql = "DELETE FROM IotMqttMonitorPointUse WHERE ConnId=@ConnId ";
                // A DataConfigId of 0 restricts the delete to connection-level rows (DataConfigId
                // = 0). Any other value deletes every row of the connection, whatever its data
                // configuration; the value itself is not used.
                if (DataConfigId == 0)
                {
                    strSql += " and DataConfigId=0";
                }
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@ConnId", DbType.Int32, ConnId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 共用数据配置信息
        /// </summary>
        /// <returns></returns>
        public static bool DeleteMonitorPointUse(int id)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes one usage row by its own Id.
                const string strSql = "DELETE FROM IotMqttMonitorPointUse WHERE Id=@Id";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Int32, id) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 运行删除
        /// </summary>
        /// <param name="publishId"></param>
        /// <returns></returns>
        public static bool DeletePublishMonitorPointUse(int publishId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes every monitor-point usage tied to this publish row.
                const string strSql = "DELETE FROM IotMqttMonitorPointUse WHERE PublishId=@PublishId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@PublishId", DbType.Int32, publishId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }

        /// <summary>
        /// 运行删除
        /// </summary>
        /// <param name="subscribeId"></param>
        /// <returns></returns>
        public static bool DeleteSubscribeMonitorPointUse(int subscribeId)
        {
            bool isTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes every monitor-point usage tied to this subscribe row.
                const string strSql = "DELETE FROM IotMqttMonitorPointUse WHERE SubscribeId=@SubscribeId";
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@SubscribeId", DbType.Int32, subscribeId) };
                isTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return isTrue;
        }
        #endregion

        #region 辅助
        /// <summary>
        /// 根据前检查使用
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetPublishIdMonitorPointByDataId(int id, int publishId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Both Ids are ints formatted into the text. DeleteMqttConfigConnection uses this
                // to find rows to remove before deleting the publish row.
                dt = SQLiteHelper.GetDataTable(string.Format("SELECT * FROM {0} where DataConfigId={1} and PublishId={2}", IotMqttMonitorPointUse, id, publishId));
            }
            return dt;
        }

        /// <summary>
        /// 根据前检查使用
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DataTable GetSubscribeMonitorPointByDataId(int id, int subscribeId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Subscribe counterpart: rows that match the data configuration and the subscribe
                // Id.
                dt = SQLiteHelper.GetDataTable(string.Format("SELECT * FROM {0} where DataConfigId={1} and SubscribeId={2}", IotMqttMonitorPointUse, id, subscribeId));
            }
            return dt;
        }
        #endregion
        #endregion


        #region 升级

        /// <summary>
        /// Rebuilds IotMqttMonitorPointUse with a text MonitorPointId column. It creates a
        /// temporary table, copies the rows over, drops the old table and renames the temporary
        /// one. The temporary table has no ConnId column, so UpgradeTo13626 has to run after this
        /// step to add it back.
        /// </summary>
        public static void UpgradeTo13265(DirectoryName projectDir)
        {
            try
            {
                // The name is kept because the temporary table takes it over in the final rename.
                string oldTableName = IotMqttMonitorPointUse;
                if (SQLiteHelper.SetConnectString(projectDir, false))
                {
                    string newTableName = "IotMqttMonitorPointUse_Temp";
                    // A temporary table left by an earlier run is reused rather than created
                    // again.
                    if (!DALInit.IsTableExists(newTableName))
                    {
                        SQLiteHelper.ExecuteSql("CREATE TABLE " + newTableName + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[MonitorPointId] NVARCHAR[50],[DataConfigId] INTEGER," +
                                              "[PublishId] INTEGER,[SubscribeId] INTEGER)");
                    }
                    // CAST to NVARCHAR(50) gives text affinity in SQLite, because the type name
                    // contains "CHAR". For example, a stored integer 7 is copied as the text '7'.
                    // The other three columns are copied unchanged.
                    SQLiteHelper.ExecuteSql("INSERT INTO " + newTableName + " (MonitorPointId, DataConfigId,PublishId,SubscribeId) SELECT CAST(MonitorPointId AS NVARCHAR(50))," +
                                         "DataConfigId,PublishId, SubscribeId FROM " + oldTableName + ";");
                    //删除旧表
                    try
                    {
                        // A failed drop is swallowed here. The rename then fails while the old
                        // table still exists, and the outer catch swallows that too, so this
                        // upgrade never throws to its caller.
                        SQLiteHelper.ExecuteSql("DROP TABLE " + oldTableName);
                    }
                    catch { }
                    //重命名临时表
                    SQLiteHelper.ExecuteSql("ALTER TABLE " + newTableName + " RENAME TO " + oldTableName + ";");

                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// 为了增删连接Id 表字段升级
        /// </summary>
        /// <param name="projectDir"></param>
        public static void UpgradeTo13626(DirectoryName projectDir)
        {
            try
            {
                if (SQLiteHelper.SetConnectString(projectDir, false))
                {
                    StringBuilder sb = new StringBuilder();
                    // ConnId is added only when DALInit.IsColumnExists says it is absent, with the
                    // same INTEGER DEFAULT '0' definition that CreateTable uses. Existing rows
                    // therefore read 0 for it.
                    if (!DALInit.IsColumnExists(IotMqttMonitorPointUse, "ConnId"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPointUse ADD COLUMN [ConnId]" + " INTEGER DEFAULT '0';");
                    }
                    // Nothing runs when no column was added, so repeated upgrades are no-ops.
                    if (!string.Empty.Equals(sb.ToString()))
                    {
                        SQLiteHelper.ExecuteSql(sb.ToString());
                    }

                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// 为了1.5.1 Iot Mqtt增加选择
        /// </summary>
        /// <param name="projectDir"></param>
        public static void UpgradeTo14064(DirectoryName projectDir)
        {
            try
            {
                if (SQLiteHelper.SetConnectString(projectDir, false))
                {
                    StringBuilder sb = new StringBuilder();
                    // Each of the ten columns is appended to the batch only when absent, using the
                    // types CreateTable declares. Existing rows get 0 for readWriteType and
                    // conversion and NULL for the text columns.
                    if (!DALInit.IsColumnExists(IotMqttMonitorPoint, "readWriteType"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPoint ADD COLUMN [readWriteType]" + " INTEGER DEFAULT '0';");
                    }
                    if (!DALInit.IsColumnExists(IotMqttMonitorPoint, "unit"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPoint ADD COLUMN [unit]" + " NVARCHAR[50];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttMonitorPoint, "conversion"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPoint ADD COLUMN [conversion]" + " INTEGER DEFAULT '0';");
                    }
                    if (!DALInit.IsColumnExists(IotMqttMonitorPoint, "minValue"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPoint ADD COLUMN [minValue]" + " NVARCHAR[50];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttMonitorPoint, "maxValue"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPoint ADD COLUMN [maxValue]" + " NVARCHAR[50];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttMonitorPoint, "gainValue"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPoint ADD COLUMN [gainValue]" + " NVARCHAR[50];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttMonitorPoint, "offsetValue"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPoint ADD COLUMN [offsetValue]" + " NVARCHAR[50];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttMonitorPoint, "minProportion"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPoint ADD COLUMN [minProportion]" + " NVARCHAR[50];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttMonitorPoint, "maxProportion"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPoint ADD COLUMN [maxProportion]" + " NVARCHAR[50];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttMonitorPoint, "deadZone"))
                    {
                        sb.Append("ALTER TABLE IotMqttMonitorPoint ADD COLUMN [deadZone]" + " NVARCHAR[50];");
                    }
                    // The collected ALTER statements run as one string. Any exception is swallowed
                    // by the catch below, so a partial failure is silent.
                    if (!string.Empty.Equals(sb.ToString()))
                    {
                        SQLiteHelper.ExecuteSql(sb.ToString());
                    }

                }
            }
            catch
            {

            }

        }


        /// <summary>
        /// 为了1.5.2 预分配值字段增加
        /// </summary>
        /// <param name="projectDir"></param>
        public static void UpgradeTo14086(DirectoryName projectDir)
        {
            try
            {
                if (SQLiteHelper.SetConnectString(projectDir, false))
                {
                    StringBuilder sb = new StringBuilder();
                    // The publish table gets the seven Variable* and Cache* columns, each only
                    // when absent. The types match CreateTable, so the defaults give existing rows
                    // 0 for both length columns.
                    if (!DALInit.IsColumnExists(IotMqttDataPublish, "VariableType"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataPublish ADD COLUMN [VariableType]" + " NVARCHAR[100];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataPublish, "MaxStringLength"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataPublish ADD COLUMN [MaxStringLength]" + " INTEGER DEFAULT 0;");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataPublish, "VariableTypeAddress"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataPublish ADD COLUMN [VariableTypeAddress]" + " NVARCHAR[max];");
                    }

                    if (!DALInit.IsColumnExists(IotMqttDataPublish, "CacheTopic"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataPublish ADD COLUMN [CacheTopic]" + " NVARCHAR[100];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataPublish, "CacheVariableType"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataPublish ADD COLUMN [CacheVariableType]" + " NVARCHAR[100];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataPublish, "CacheMaxStringLength"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataPublish ADD COLUMN [CacheMaxStringLength]" + "  INTEGER DEFAULT 0;");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataPublish, "CacheVariableTypeAddress"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataPublish ADD COLUMN [CacheVariableTypeAddress]" + " NVARCHAR[max];");
                    }


                    // The publish batch runs before the subscribe batch is built, which is why the
                    // builder is replaced afterwards.
                    if (!string.Empty.Equals(sb.ToString()))
                    {
                        SQLiteHelper.ExecuteSql(sb.ToString());
                    }
                    sb = new StringBuilder();

                    // The subscribe table gets the same seven columns, checked one by one, so a
                    // partly upgraded table only gets the columns it lacks.
                    if (!DALInit.IsColumnExists(IotMqttDataSubscribe, "VariableType"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataSubscribe ADD COLUMN [VariableType]" + " NVARCHAR[100];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataSubscribe, "MaxStringLength"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataSubscribe ADD COLUMN [MaxStringLength]" + " INTEGER DEFAULT 0;");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataSubscribe, "VariableTypeAddress"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataSubscribe ADD COLUMN [VariableTypeAddress]" + " NVARCHAR[max];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataSubscribe, "CacheTopic"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataSubscribe ADD COLUMN [CacheTopic]" + " NVARCHAR[100];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataSubscribe, "CacheVariableType"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataSubscribe ADD COLUMN [CacheVariableType]" + " NVARCHAR[100];");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataSubscribe, "CacheMaxStringLength"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataSubscribe ADD COLUMN [CacheMaxStringLength]" + "  INTEGER DEFAULT 0;");
                    }
                    if (!DALInit.IsColumnExists(IotMqttDataSubscribe, "CacheVariableTypeAddress"))
                    {
                        sb.Append("ALTER TABLE IotMqttDataSubscribe ADD COLUMN [CacheVariableTypeAddress]" + " NVARCHAR[max];");
                    }
                    if (!string.Empty.Equals(sb.ToString()))
                    {
                        SQLiteHelper.ExecuteSql(sb.ToString());
                    }

                    // The time format table is created if absent but not seeded here;
                    // UpgradeTo14254 calls DefaultTimeFormatInit for that.
                    if (!DALInit.IsTableExists(IotMqttTimeFormat))
                    {
                        SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttTimeFormat + " ([TimeId] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[Id] NVARCHAR[200],[Name] NVARCHAR[200],[TimeFormat] NVARCHAR[200],[TimeZone] NVARCHAR[200],[Describe] NVARCHAR[200]," +
                                           "[IsSystem] BOOLEAN DEFAULT 'FALSE' NOT NULL)");
                    }
                }

            }
            catch (Exception)
            {

                // Unlike the earlier upgrade steps, failures are rethrown; "throw;" keeps the
                // original stack trace.
                throw;
            }

        }

        /// <summary>
        /// 利用升级添加Iot Mqtt默认数据
        /// </summary>
        /// <param name="projectDir"></param>
        public static void UpgradeTo14254(DirectoryName projectDir)
        {
            try
            {
                if (SQLiteHelper.SetConnectString(projectDir, false))
                {

                    // The table creation is repeated here so this step works even when
                    // UpgradeTo14086 did not run before it.
                    if (!DALInit.IsTableExists(IotMqttTimeFormat))
                    {
                        SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttTimeFormat + " ([TimeId] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[Id] NVARCHAR[200],[Name] NVARCHAR[200],[TimeFormat] NVARCHAR[200],[TimeZone] NVARCHAR[200],[Describe] NVARCHAR[200]," +
                                                "[IsSystem] BOOLEAN DEFAULT 'FALSE' NOT NULL)");
                    }
                    // Inserts the system time row only when no IsSystem row exists, so running
                    // this on every upgrade does not add duplicates.
                    DefaultTimeFormatInit();
                    
                    //时间戳使用
                    if (!DALInit.IsTableExists(IotMqttTimeFormatUse))
                    {
                        // The usage table is created only when absent, with the same definition as
                        // CreateTable.
                        SQLiteHelper.ExecuteSql("CREATE TABLE " + IotMqttTimeFormatUse + " ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[TimeId] INTEGER,[ConnId] NVARCHAR[200])");
                    }

                    // DefaultBinationType's helpers set their connection from
                    // DALInit.TempProjectDir, so this step expects that to name the same project
                    // as projectDir.
                    DefaultBinationType();
                }

            }
            catch (Exception)
            {
                throw;
            }

        }


        #endregion
        /// <summary>
        /// Names and Format templates of the four seeded types. Every template contains the %name%
        /// and %value% tokens; they differ only in JSON shape. One nests the value under the name,
        /// one wraps it in an array under "v", one uses separate name and value keys, and one maps
        /// the name straight to the value.
        /// </summary>
        private const string DefaultAliName = "Ali";
        private const string DefaultAliFormat = "{\"%name%\":{\"value\":\"%value%\"}}";
        private const string DefaultOneNetName = "OneNet";
        private const string DefaultOneNetFormat = "{\"%name%\":[{\"v\":\"%value%\"}]}";
        private const string DefaultNvName = "NV";
        private const string DefaultNvFormat = "{\"name\":\"%name%\",\"value\":\"%value%\"}";
        private const string DefaultKvName = "KV";
        private const string DefaultKvFormat = "{\"%name%\":\"%value%\"}";
        /// <summary>
        /// 默认数据初始化
        /// </summary>
        public static void DefaultTimeFormatInit()
        {
            // Uses the connection already set by the caller, since this method does not call
            // SetConnectString; CreateTable and UpgradeTo14254 set it before calling.
            string strSql = "select*from " + IotMqttTimeFormat + " where IsSystem=@IsSystem";
            SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@IsSystem", DbType.Boolean, true) };

            DataTable dataTimeFormatIsSystem = SQLiteHelper.GetDataTable(strSql, parameters);
            // Seeding happens only when there are no system rows at all. Deleting the seeded row,
            // or clearing its IsSystem flag, brings it back on the next call.
            if (dataTimeFormatIsSystem.Rows.Count < 1)
            {
                // A fresh Guid is created for each insert and bound as text into the Id column;
                // the key itself is TimeId.
                var id = Guid.NewGuid();
                var name = "Time";
                // Stored verbatim in TimeFormat, together with the "UTC" time zone and the
                // "System" description.
                var timeFormat = "unix-long-s-utc";
                var timeZone = "UTC";
                const string des = "System";
                const bool isSystem = true;
                strSql = "INSERT INTO " + IotMqttTimeFormat + " (Id,Name,TimeFormat,TimeZone,Describe,IsSystem)values(@Id,@Name,@TimeFormat,@TimeZone,@Describe,@IsSystem)";
                parameters = new[]
                                    { 
                                                    SQLiteHelper.MakeSQLiteParameter("@Id",DbType.String,id),
                                                    SQLiteHelper.MakeSQLiteParameter("@Name",DbType.String,name),
                                                    SQLiteHelper.MakeSQLiteParameter("@TimeFormat",DbType.String,timeFormat),
                                                    SQLiteHelper.MakeSQLiteParameter("@TimeZone",DbType.String,timeZone),
                                                    SQLiteHelper.MakeSQLiteParameter("@Describe",DbType.String,des),
                                                    SQLiteHelper.MakeSQLiteParameter("@IsSystem",DbType.Boolean,isSystem)
                                    };
                // The result is ignored; a failed insert shows up only as a missing system row on
                // the next query.
                SQLiteHelper.ExecuteSql(strSql, parameters);
            }
        }




        /// <summary>
        /// 默认数据初始化
        /// </summary>
        public static void DefaultBinationType()
        {
            // Each of the four names is checked separately by exact name and inserted only when no
            // row has that name. A user-made type with the same name therefore stops the matching
            // seed.
            string name = DefaultOneNetName;
            DataTable dataOneNetErrCode = GetMqttBinationTypeByTypeName(name);
            string format = DefaultOneNetFormat;
            string des = "System";
            if (dataOneNetErrCode.Rows.Count <= 0)
            {
                // Passes isSystem = true, so the row is marked as system and
                // GetMqttTimeFormatInfoByIsSystem-style filters on IsSystem can find it.
                AddBinationType(0, name, format, des, true);
            }

            name = DefaultAliName;
            format = DefaultAliFormat;
            des = "System";
            // The remaining three seeds repeat the same check-then-insert pattern. Each check
            // reconnects through the helper, so all four checks are made against
            // DALInit.TempProjectDir.
            if (GetMqttBinationTypeByTypeName(name).Rows.Count <= 0)
            {
                AddBinationType(0, name, format, des, true);
            }

            name = DefaultNvName;
            format = DefaultNvFormat;
            des = "System";
            if (GetMqttBinationTypeByTypeName(name).Rows.Count <= 0)
            {
                AddBinationType(0, name, format, des, true);
            }

            name = DefaultKvName;
            format = DefaultKvFormat;
            des = "System";
            if (GetMqttBinationTypeByTypeName(name).Rows.Count <= 0)
            {
                AddBinationType(0, name, format, des, true);
            }
        }
        #region 物联网监控点
        #region 增加删除查重监控点


        #region 监控点新的
        /// <summary>
        /// 物联网监控点查询
        /// </summary>
        /// <returns></returns>
        public static DataTable GetIotMqttMonitorPoint()
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Returns every monitor point, unfiltered.
                dt = SQLiteHelper.GetDataTable("SELECT * FROM " + IotMqttMonitorPoint + " ");
            }
            return dt;
        }

        /// <summary>
        /// 物联网监控点查询
        /// </summary>
        /// <returns></returns>
        public static DataTable GetIotMqttMonitorPointByIds(List<int> ints)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The ints are joined with commas into an IN list: [3, 7] gives "id in (3,7)".
                // SQLite accepts an empty list, so an empty List returns no rows instead of
                // failing.
                dt = SQLiteHelper.GetDataTable("SELECT * FROM " + IotMqttMonitorPoint + " where id in (" + string.Join(",",ints) + ")");
            }
            return dt;
        }


        /// <summary>
        /// 根据名称查重
        /// </summary>
        public static DataTable GetIotMqttMonitorPointByName(string name, int tagid=0)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                //判断新加的和名称不重复
                string strSql = "SELECT * FROM " + IotMqttMonitorPoint + " where Name=@Name";
                // Exact match on the trimmed name. A null name throws on Trim before the query
                // runs.
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@Name", DbType.String, name.Trim()) };

                // A non-zero tagid excludes the point being edited, so its own name is not
                // reported as a duplicate.
                if (tagid != 0)
                {
                    strSql += string.Format(" and  Id !={0} ", tagid);
                }

                dt = SQLiteHelper.GetDataTable(strSql, parameters);
            }
            return dt;
        }

        /// <summary>
        /// 根据名称查重
        /// </summary>
        public static DataTable GetIotMqttMonitorPointByNameLike(string name, int tagid = 0)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                //判断新加的和名称不重复
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@Name", DbType.String, name.Trim()) };
                // Substring search on the trimmed name: "Temp" matches "Temp1" and "RoomTemp".
                dt = SQLiteHelper.GetDataTable("SELECT * FROM " + IotMqttMonitorPoint + " where Name like  '%' || @Name || '%'", parameters);
            }
            return dt;
        }



        /// <summary>
        /// 根据分组查重
        /// </summary>
        public static DataTable GetIotMqttMonitorPointByGroupNameLike(string name, int tagid = 0)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                //判断新加的和名称不重复
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@GroupName", DbType.String, name) };
                // Substring search on GroupName; the name is bound untrimmed.
                dt = SQLiteHelper.GetDataTable("SELECT * FROM " + IotMqttMonitorPoint + " where GroupName like  '%' || @GroupName || '%'", parameters);
            }
            return dt;
        }


        /// <summary>
        /// 主配置监控点查询
        /// </summary>
        /// <returns></returns>
        public static DataTable GetIotMqttMonitorPointUse(int ConnId)
        {
            // Starts as an empty DataTable, so a failed connection gives an empty table rather
            // than null, unlike most queries in this class.
            DataTable dt = new DataTable();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // DataConfigId = 0 selects connection-level uses, the rows written by
                // AddMonitorPointUseByConnId.
                dt = SQLiteHelper.GetDataTable(string.Format("select*from {0} where ConnId={1} and DataConfigId=0", IotMqttMonitorPointUse, ConnId));
            }
            return dt;
        }
        /// <summary>
        /// 监控点使用
        /// </summary>
        /// <returns></returns>
        public static DataTable GetIotMqttMonitorPointUseData(int dataConfigId)
        {
            DataTable dt = new DataTable();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Selects data-configuration-level uses, where both publish and subscribe links
                // are 0; these are the rows written by AddMonitorPointUseByDataConfigId.
                dt = SQLiteHelper.GetDataTable(string.Format("select*from {0} where DataConfigId={1} and PublishId=0 and SubscribeId=0 ", IotMqttMonitorPointUse, dataConfigId));
            }
            return dt;
        }

        /// <summary>
        /// 物联网监控点查询
        /// </summary>
        /// <returns></returns>
        public static DataTable GetIotMqttMonitorPointById(int tagId)
        {
            DataTable dt = new DataTable();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // tagId is an int formatted into the text; the result has zero rows or one.
                dt = SQLiteHelper.GetDataTable(string.Format("select*from {0} where Id={1}", IotMqttMonitorPoint, tagId));
            }
            return dt;
        }

        /// <summary>
        /// 物联网监控点查询
        /// </summary>
        /// <returns></returns>
        public static DataTable GetIotMqttMonitorPointByName(string Name)
        {
            DataTable dt = new DataTable();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                SQLiteParameter[] parameters = { SQLiteHelper.MakeSQLiteParameter("@Name", DbType.String, Name) };
                // Exact name match, with the name bound untrimmed, unlike the duplicate check
                // above.
                dt = SQLiteHelper.GetDataTable("select*from " + IotMqttMonitorPoint + " where Name=@Name", parameters);
            }
            return dt;
        }
        /// <summary>
        /// 监控点添加到地址图
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="monitorInternalTagType"></param>
        /// <param name="name"></param>
        /// <param name="addressType"></param>
        /// <param name="variableAddress"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static bool AddIotMqttMonitorPoint( string groupName, string monitorInternalTagType, string name, string addressType, string variableAddress, string dataType, string decimalPlace, string intergerPlace, string stringLength, string encode, bool isPossibleHighLow,int readWriteType, string unit, int conversion, string minValue, string maxValue, string gainValue, string offsetValue, string minProportion, string maxProportion, string deadZone)
        {
            bool IsTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Writes 21 columns. ReadWriteType, Unit, Conversion and the Min, Max, Gain and
                // Offset names resolve to the lowercase declared columns, because SQLite
                // identifiers are case-insensitive.
                const string strSql = "INSERT INTO " + IotMqttMonitorPoint + " (GroupName,MonitorInternalTagType,Name,AddressType,VariableAddress,DataType,DecimalPlace,IntergerPlace,StringLength,IsPossibleHighLow,Encode,ReadWriteType,Unit,Conversion,MinValue,MaxValue,GainValue,OffsetValue,minProportion,maxProportion,deadZone)values" +
                      "(@GroupName,@MonitorInternalTagType,@Name,@AddressType,@VariableAddress,@DataType,@DecimalPlace,@IntergerPlace,@StringLength,@IsPossibleHighLow,@Encode,@ReadWriteType,@Unit,@Conversion,@MinValue,@MaxValue,@GainValue,@OffsetValue,@minProportion,@maxProportion,@deadZone)";

                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@GroupName",DbType.String,groupName),
                                                   SQLiteHelper.MakeSQLiteParameter("@MonitorInternalTagType",DbType.String,monitorInternalTagType),
                                                   SQLiteHelper.MakeSQLiteParameter("@Name",DbType.String,name),
                                                   SQLiteHelper.MakeSQLiteParameter("@AddressType",DbType.String,addressType),
                                                   SQLiteHelper.MakeSQLiteParameter("@VariableAddress",DbType.String,variableAddress),
                                                   SQLiteHelper.MakeSQLiteParameter("@DataType",DbType.String,dataType),
                                                   SQLiteHelper.MakeSQLiteParameter("@DecimalPlace",DbType.String,decimalPlace),
                                                   SQLiteHelper.MakeSQLiteParameter("@IntergerPlace",DbType.String,intergerPlace),
                                                   SQLiteHelper.MakeSQLiteParameter("@StringLength",DbType.String,stringLength),
                                                   SQLiteHelper.MakeSQLiteParameter("@IsPossibleHighLow",DbType.Boolean,isPossibleHighLow),
                                                   SQLiteHelper.MakeSQLiteParameter("@Encode",DbType.String,encode),
                                                   SQLiteHelper.MakeSQLiteParameter("@ReadWriteType",DbType.Int32,readWriteType),
                                                   SQLiteHelper.MakeSQLiteParameter("@Unit",DbType.String,unit),
                                                   SQLiteHelper.MakeSQLiteParameter("@Conversion",DbType.Int32,conversion),
                                                   SQLiteHelper.MakeSQLiteParameter("@MinValue",DbType.String,minValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@MaxValue",DbType.String,maxValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@GainValue",DbType.String,gainValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@OffsetValue",DbType.String,offsetValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@minProportion",DbType.String,minProportion),
                                                   SQLiteHelper.MakeSQLiteParameter("@maxProportion",DbType.String,maxProportion),
                                                   SQLiteHelper.MakeSQLiteParameter("@deadZone",DbType.String,deadZone)
                                               };
                // Returns true when one row was written; the new Id comes from AUTOINCREMENT.
                IsTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return IsTrue;
        }

        /// <summary>
        /// 地址监控点更改
        /// </summary>
        /// <param name="id"></param>
        /// <param name="groupName"></param>
        /// <param name="monitorInternalTagType"></param>
        /// <param name="name"></param>
        /// <param name="addressType"></param>
        /// <param name="variableAddress"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static bool UpdIotMqttMonitorPoint(int id, string groupName, string monitorInternalTagType, string name, string addressType, string variableAddress,string dataType, string decimalPlace, string intergerPlace, string stringLength,string encode,bool isPossibleHighLow,int readWriteType, string unit, int conversion, string minValue, string maxValue, string gainValue, string offsetValue, string minProportion, string maxProportion, string deadZone)
        {
            bool IsTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Rewrites every column except Id by primary key, so callers pass the current
                // values for fields they leave unchanged.
                const string strSql = "UPDATE IotMqttMonitorPoint SET GroupName=@GroupName,MonitorInternalTagType=@MonitorInternalTagType,Name=@Name,AddressType=@AddressType,VariableAddress=@VariableAddress,DataType=@DataType,DecimalPlace=@DecimalPlace,IntergerPlace=@IntergerPlace,StringLength=@StringLength,Encode=@Encode,IsPossibleHighLow=@IsPossibleHighLow, ReadWriteType=@ReadWriteType,Unit=@Unit,Conversion=@Conversion,MinValue=@MinValue,MaxValue=@MaxValue,GainValue=@GainValue,OffsetValue=@OffsetValue,minProportion=@minProportion,maxProportion=@maxProportion,deadZone=@deadZone  WHERE Id=@Id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@GroupName",DbType.String,groupName),
                                                    SQLiteHelper.MakeSQLiteParameter("@MonitorInternalTagType",DbType.String,monitorInternalTagType),
                                                    SQLiteHelper.MakeSQLiteParameter("@Name",DbType.String,name),
                                                   SQLiteHelper.MakeSQLiteParameter("@AddressType",DbType.String,addressType),
                                                   SQLiteHelper.MakeSQLiteParameter("@VariableAddress",DbType.String,variableAddress),
                                                    SQLiteHelper.MakeSQLiteParameter("@DataType",DbType.String,dataType),
                                                   SQLiteHelper.MakeSQLiteParameter("@DecimalPlace",DbType.String,decimalPlace),
                                                   SQLiteHelper.MakeSQLiteParameter("@IntergerPlace",DbType.String,intergerPlace),
                                                   SQLiteHelper.MakeSQLiteParameter("@StringLength",DbType.String,stringLength),
                                                   SQLiteHelper.MakeSQLiteParameter("@Encode",DbType.String,encode),
                                                   SQLiteHelper.MakeSQLiteParameter("@IsPossibleHighLow",DbType.Boolean,isPossibleHighLow),
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.Int32,id),
                                                   SQLiteHelper.MakeSQLiteParameter("@ReadWriteType",DbType.Int32,readWriteType),
                                                   SQLiteHelper.MakeSQLiteParameter("@Unit",DbType.String,unit),
                                                   SQLiteHelper.MakeSQLiteParameter("@Conversion",DbType.Int32,conversion),
                                                   SQLiteHelper.MakeSQLiteParameter("@MinValue",DbType.String,minValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@MaxValue",DbType.String,maxValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@GainValue",DbType.String,gainValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@OffsetValue",DbType.String,offsetValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@minProportion",DbType.String,minProportion),
                                                   SQLiteHelper.MakeSQLiteParameter("@maxProportion",DbType.String,maxProportion),
                                                   SQLiteHelper.MakeSQLiteParameter("@deadZone",DbType.String,deadZone)
                                               };
                IsTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return IsTrue;
        }
        /// <summary>
        /// 按名称更改监控点
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="monitorInternalTagType"></param>
        /// <param name="name"></param>
        /// <param name="addressType"></param>
        /// <param name="variableAddress"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static bool UpdIotMqttMonitorPointUpdataForName(string groupName, string monitorInternalTagType, string name, string addressType, string variableAddress, string dataType, string decimalPlace, string intergerPlace, string stringLength, string encode, bool isPossibleHighLow, int readWriteType, string unit, int conversion, string minValue, string maxValue, string gainValue, string offsetValue, string minProportion, string maxProportion, string deadZone)
        {
            bool IsTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Name is used as the key and is not in the SET list, so it cannot change here.
                // Every row with that exact name is updated, which is one row when
                // GetIotMqttMonitorPointByName was used to block duplicates.
                const string strSql = "UPDATE IotMqttMonitorPoint SET GroupName=@GroupName,MonitorInternalTagType=@MonitorInternalTagType,AddressType=@AddressType,VariableAddress=@VariableAddress,DataType=@DataType,DecimalPlace=@DecimalPlace,IntergerPlace=@IntergerPlace,StringLength=@StringLength,Encode=@Encode,IsPossibleHighLow=@IsPossibleHighLow, ReadWriteType=@ReadWriteType,Unit=@Unit,Conversion=@Conversion,MinValue=@MinValue,MaxValue=@MaxValue,GainValue=@GainValue,OffsetValue=@OffsetValue,minProportion=@minProportion,maxProportion=@maxProportion,deadZone=@deadZone  WHERE Name=@Name";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@GroupName",DbType.String,groupName),
                                                    SQLiteHelper.MakeSQLiteParameter("@MonitorInternalTagType",DbType.String,monitorInternalTagType),
                                                    SQLiteHelper.MakeSQLiteParameter("@Name",DbType.String,name),
                                                   SQLiteHelper.MakeSQLiteParameter("@AddressType",DbType.String,addressType),
                                                   SQLiteHelper.MakeSQLiteParameter("@VariableAddress",DbType.String,variableAddress),
                                                    SQLiteHelper.MakeSQLiteParameter("@DataType",DbType.String,dataType),
                                                   SQLiteHelper.MakeSQLiteParameter("@DecimalPlace",DbType.String,decimalPlace),
                                                   SQLiteHelper.MakeSQLiteParameter("@IntergerPlace",DbType.String,intergerPlace),
                                                   SQLiteHelper.MakeSQLiteParameter("@StringLength",DbType.String,stringLength),
                                                   SQLiteHelper.MakeSQLiteParameter("@Encode",DbType.String,encode),
                                                   SQLiteHelper.MakeSQLiteParameter("@IsPossibleHighLow",DbType.Boolean,isPossibleHighLow),
                                                    SQLiteHelper.MakeSQLiteParameter("@ReadWriteType",DbType.Int32,readWriteType),
                                                   SQLiteHelper.MakeSQLiteParameter("@Unit",DbType.String,unit),
                                                   SQLiteHelper.MakeSQLiteParameter("@Conversion",DbType.Int32,conversion),
                                                   SQLiteHelper.MakeSQLiteParameter("@MinValue",DbType.String,minValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@MaxValue",DbType.String,maxValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@GainValue",DbType.String,gainValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@OffsetValue",DbType.String,offsetValue),
                                                   SQLiteHelper.MakeSQLiteParameter("@minProportion",DbType.String,minProportion),
                                                   SQLiteHelper.MakeSQLiteParameter("@maxProportion",DbType.String,maxProportion),
                                                   SQLiteHelper.MakeSQLiteParameter("@deadZone",DbType.String,deadZone),
                                               };
                IsTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return IsTrue;
        }

        /// <summary>
        /// 根据Id 删除 监控点
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool DelIotMqttMonitorPoint(int id)
        {
            bool IsTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Deletes the monitor point only; its rows in IotMqttMonitorPointUse keep the old
                // Id.
                const string strSql = "DELETE FROM " + IotMqttMonitorPoint + " WHERE Id=@Id";
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@Id",DbType.Int32,id)
                                               };
                IsTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return IsTrue;
        }
        #endregion
        /// <summary>
        /// 按连接添加监控点使用
        /// </summary>
        /// <param name="connId"></param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public static bool AddMonitorPointUseByConnId(int connId, int tagId)
        {
            bool IsTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // DataConfigId, PublishId and SubscribeId are written as literal 0s, which marks a
                // connection-level use that GetIotMqttMonitorPointUse finds.
                const string strSql = "INSERT INTO IotMqttMonitorPointUse (ConnId,MonitorPointId,DataConfigId,PublishId,SubscribeId)values" +
                      "(@ConnId,@MonitorPointId,0,0,0)";

                // tagId is bound as Int32 into the text MonitorPointId column, so the column
                // stores the text form, for example '12' for 12.
                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@ConnId",DbType.Int32,connId),
                                                   SQLiteHelper.MakeSQLiteParameter("@MonitorPointId",DbType.Int32,tagId)
                                               };
                IsTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return IsTrue;
        }

        /// <summary>
        /// 按数据配置添加监控点使用
        /// </summary>
        /// <param name="ConnId"></param>
        /// <param name="DataConfigId"></param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public static bool AddMonitorPointUseByDataConfigId(int ConnId, int DataConfigId, int tagId)
        {
            bool IsTrue = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // PublishId and SubscribeId are literal 0s, which marks a data-configuration-level
                // use that GetIotMqttMonitorPointUseData finds and
                // DeleteMonitorPointUseZeroPubSubByDataId removes.
                const string strSql = "INSERT INTO IotMqttMonitorPointUse (ConnId,MonitorPointId,DataConfigId,PublishId,SubscribeId)values" +
                      "(@ConnId,@MonitorPointId,@DataConfigId,0,0)";

                SQLiteParameter[] parameters = {
                                                   SQLiteHelper.MakeSQLiteParameter("@ConnId",DbType.Int32,ConnId),
                                                   SQLiteHelper.MakeSQLiteParameter("@DataConfigId",DbType.Int32,DataConfigId),
                                                   SQLiteHelper.MakeSQLiteParameter("@MonitorPointId",DbType.Int32,tagId)
                                               };
                // Returns true when one usage row was written.
                IsTrue = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }
            return IsTrue;
        }


        #endregion
        #endregion
    }
}
