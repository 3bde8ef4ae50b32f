/*
 * Stores OPC UA server settings and their node configurations in two SQLite tables, OPCUAServers
 * and OPCUANodes, through static methods built on SQLiteHelper. CreateTable adds any missing table
 * in a caller-given project directory. The other data methods point SQLiteHelper at
 * DALInit.TempProjectDir before running parameterized SQL, except the two void delete methods at
 * the end, which use whatever connection string was set last. Server rows are looked up by the
 * text ServerId, and each node row carries a matching ServerId value that links it to its server.
 * Write methods report success as an affected row count above zero. Queries return a DataTable, or
 * null when the connection string could not be set.
 */
using System;
using System.Data;
using System.Windows;
using System.Collections.Generic;
using FenviDor.Utility;
using System.Data.SQLite;
using Torvoto;

namespace FenviDor.DAL
{
    #region 类 封装了对OPCUAServers动态库中包含表的操作
    /// <summary>
    /// 类 封装了对OPCUAServers动态库中包含表的操作
    /// </summary>
    public class OPCUAServerDAL
    {
        #region 静态方法
        /// <summary>
        /// 创建OPCUAServers表
        /// </summary>
        /// <returns>执行成功标识</returns>
        public static Boolean CreateTable(String projectDir)
        {
            Boolean flag = false;

            // Unlike the rest of the class, this targets the caller's projectDir and passes true
            // as the second argument; every other method uses DALInit.TempProjectDir with false.
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                #region 数据库中所有数据表字段结构
                // Each table is checked on its own, so a database that already has OPCUAServers
                // but lacks OPCUANodes gets only the node table created; an existing table is
                // never altered.
                if (!DALInit.IsTableExists("OPCUAServers"))
                {
                    #region OPCUAServers表
                    // ServerId is a text column separate from the autoincrement Id, and the server
                    // methods below look servers up by ServerId rather than Id; Username and
                    // Password are the only nullable columns.
                    SQLiteHelper.ExecuteSql(
                        @"CREATE TABLE [OPCUAServers] (
                        [Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [NetServiceName] NVARCHAR(100)  NOT NULL,
                        [StandardName] NVARCHAR(100)  NOT NULL,
                        [Desciption] NVARCHAR(100)  NOT NULL,
                        [ServerUrl] NVARCHAR(50)  NOT NULL,
                        [ServerName] NVARCHAR(50)  NOT NULL,
                        [ServerPort] NVARCHAR(50)  NOT NULL,
                        [UseUserAuthentication] NVARCHAR(5)  NOT NULL,
                        [Username] NVARCHAR(50)  NULL,
                        [Password] NVARCHAR(50)  NULL,
                        [ServerId] NVARCHAR(50)  NOT NULL
                        )");
                    #endregion

                }

                if (!DALInit.IsTableExists("OPCUANodes"))
                {
                    #region OPCUANodes表
                    // Nodes refer to their server only through the ServerId text value; no foreign
                    // key is declared, so removing a server row leaves its nodes in place unless
                    // they are deleted separately.
                    SQLiteHelper.ExecuteSql(
                        @"CREATE TABLE [OPCUANodes] (
                        [Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [BrowseName] NVARCHAR(100)  NOT NULL,
                        [NodeId] NVARCHAR(100)  NOT NULL,
                        [ServerId] NVARCHAR(50)  NOT NULL,
                        [Organizes] NVARCHAR(100)  NOT NULL,
                        [AddressInfo] NVARCHAR(200)  NULL,
                        [DataType] NVARCHAR(20)  NULL,
                        [DeviceAddrInfo] NVARCHAR(120) NULL, 
                        [NodeClass] NVARCHAR(20) NOT NULL )");
                    #endregion
                }
                #endregion
                // Reached whenever the connection string was set, so the returned flag does not
                // show whether ExecuteSql created anything in this call.
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// 掺入数据之前删除掉 OPCUAServers 和OPCUANodes表里除该serverId之外的数据
        /// </summary>
        /// <param name="serverId">服务器编号</param>
        /// <returns>执行成功标识</returns>
        public static Boolean DelOPCUAConfigExcept(String serverId)
        {
            // Node deletion runs whatever server deletion returned; the result is true when
            // either step removed at least one row.
            return DelAllServer(serverId)
                | DelAllNode(serverId);
        }
        #endregion

        #region 产品服务器 方法

        /// <summary>
        /// 获取所有产品中服务器的配置信息
        /// </summary>
        /// <returns>产品中所有服务器的配置信息数据表</returns>
        public static DataTable GetAllOPCUAServers()
        {
            DataTable serversInfo = null;

            // Reads every server row, including Username and Password, in a fixed column order; an
            // empty table means no servers are stored, while null means the connection string
            // could not be set.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                serversInfo = SQLiteHelper.GetDataTable(
                      @"SELECT Id, NetServiceName, Desciption, ServerUrl, ServerName, ServerPort,
                    UseUserAuthentication, Username, Password, ServerId, StandardName FROM OPCUAServers");
            }

            return serversInfo;
        }

        /// <summary>
        /// 获取OPC UA服务器的配置信息
        /// </summary>
        /// <param name="serverId">OPC UA服务器Id</param>
        /// <returns>OPC UA服务器配置信息数据表</returns>
        public static DataTable GetOPCUAServer(String serverId)
        {
            DataTable serversInfo = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Returns every row with this ServerId; the schema does not make ServerId unique,
                // so the result is a table rather than a single record.
                String strSql = @"SELECT Id, NetServiceName, Desciption, ServerUrl, ServerName, ServerPort,
                    UseUserAuthentication, Username, Password, ServerId, StandardName
                    FROM OPCUAServers
                    WHERE ServerId = @SERVER_ID";

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId)
                                              };

                serversInfo = SQLiteHelper.GetDataTable(strSql, sqlparams);
            }

            return serversInfo;
        }

        /// <summary>
        /// Same columns as GetOPCUAServer but matched on NetServiceName; an empty table means no
        /// server uses that name, and null means the connection string could not be set.
        /// </summary>
        public static DataTable GetOPCUAServerByNetServiceName(String netServiceName)
        {
            DataTable serversInfo = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                String strSql = @"SELECT Id, NetServiceName, Desciption, ServerUrl, ServerName, ServerPort,
                    UseUserAuthentication, Username, Password, ServerId, StandardName
                    FROM OPCUAServers
                    WHERE NetServiceName = @NetServiceName";

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@NetServiceName", DbType.String, netServiceName)
                                              };

                serversInfo = SQLiteHelper.GetDataTable(strSql, sqlparams);
            }

            return serversInfo;
        }

        /// <summary>
        /// 保存(添加或更新)OPC UA服务器的配置信息
        /// </summary>
        /// <param name="netServiceName">服务名</param>
        /// <param name="desciption">描述</param>
        /// <param name="serverUrl">服务器URL</param>
        /// <param name="serverName">服务器名</param>
        /// <param name="serverPort">服务器端口</param>
        /// <param name="useUserAuthentication">是否启用用户验证（"True" or "False"）</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="serverId">服务器ID</param>
        /// <param name="standardName">对应的OPC UA标准名</param>
        /// <returns>执行成功标识</returns>
        public static Boolean SaveOPCUAServer(String netServiceName, String desciption, String serverUrl,
                                              String serverName, String serverPort, String useUserAuthentication,
                                              String username, String password, String serverId, String standardName)
        {
            // IsServerExist sets the connection string itself, so both branches below run against
            // DALInit.TempProjectDir; a server already stored under serverId is updated in place
            // instead of being added a second time.
            if (IsServerExist(serverId))
            {
                return UpdateOPCUAServer(netServiceName, desciption, serverUrl, serverName, serverPort,
                                         useUserAuthentication, username, password, serverId, standardName);
            }
            else
            {
                bool flag = false;
                // Insert path: returns false when the connection string cannot be set or when no
                // row is added.
                if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
                {
                    String strSql = @"INSERT INTO OPCUAServers
                        (NetServiceName, Desciption, ServerUrl, ServerName, ServerPort, UseUserAuthentication, Username, Password, ServerId, StandardName)
                        VALUES (@NET_SERVICE_NAME, @DESCIPTION, @SERVER_URL, @SERVER_NAME, @SERVER_PORT, @USE_USER_AUTHENTICATION,
                        @USERNAME, @PASSWORD, @SERVER_ID, @STANDARD_NAME)";

                    // Parameters are bound by name, so their order in this array need not match
                    // the column order in the SQL text; the node methods below rely on the same
                    // rule.
                    SQLiteParameter[] sqlparams = {
                                                      SQLiteHelper.MakeSQLiteParameter("@NET_SERVICE_NAME", DbType.String, netServiceName),
                                                      SQLiteHelper.MakeSQLiteParameter("@DESCIPTION", DbType.String, desciption),
                                                      SQLiteHelper.MakeSQLiteParameter("@SERVER_URL", DbType.String, serverUrl),
                                                      SQLiteHelper.MakeSQLiteParameter("@SERVER_NAME", DbType.String, serverName),
                                                      SQLiteHelper.MakeSQLiteParameter("@SERVER_PORT", DbType.String, serverPort),
                                                      SQLiteHelper.MakeSQLiteParameter("@USE_USER_AUTHENTICATION", DbType.String, useUserAuthentication),
                                                      SQLiteHelper.MakeSQLiteParameter("@USERNAME", DbType.String, username),
                                                      SQLiteHelper.MakeSQLiteParameter("@PASSWORD", DbType.String, password),
                                                      SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId),
                                                      SQLiteHelper.MakeSQLiteParameter("@STANDARD_NAME", DbType.String, standardName)
                                                  };

                    flag = (SQLiteHelper.ExecuteSql(strSql, sqlparams) > 0);

                }
                return flag;

            }
        }

        /// <summary>
        /// 更新OPC UA服务器的配置信息
        /// </summary>
        /// <param name="newServiceName">服务名</param>
        /// <param name="desciption">描述</param>
        /// <param name="serverUrl">服务器URL</param>
        /// <param name="serverName">服务器名</param>
        /// <param name="serverPort">服务器端口</param>
        /// <param name="useUserAuthentication">启用用户验证</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="serverId">ID</param>
        /// <param name="standardName">对应的OPC UA标准名</param>
        /// <returns>执行成功标识</returns>
        public static Boolean UpdateOPCUAServer(String newServiceName, String desciption, String serverUrl,
                                                String serverName, String serverPort, String useUserAuthentication,
                                                String username, String password, String serverId, String standardName)
        {
            Boolean flag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Rows are matched by ServerId, and ServerId is not in the SET list, so this
                // method cannot give a server a new ServerId.
                String strSql = @"UPDATE OPCUAServers SET
                    NetServiceName = @NET_SERVICE_NAME, 
                    Desciption = @DESCIPTION, ServerUrl = @SERVER_URL, ServerName = @SERVER_NAME, 
                    ServerPort = @SERVER_PORT, UseUserAuthentication = @USE_USER_AUTHENTICATION, 
                    Username = @USERNAME, Password = @PASSWORD, StandardName = @STANDARD_NAME 
                    WHERE ServerId = @SERVER_ID ";

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@NET_SERVICE_NAME", DbType.String, newServiceName),
                                                  SQLiteHelper.MakeSQLiteParameter("@DESCIPTION", DbType.String, desciption),
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_URL", DbType.String, serverUrl),
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_NAME", DbType.String, serverName),
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_PORT", DbType.String, serverPort),
                                                  SQLiteHelper.MakeSQLiteParameter("@USE_USER_AUTHENTICATION", DbType.String, useUserAuthentication),
                                                  SQLiteHelper.MakeSQLiteParameter("@USERNAME", DbType.String, username),
                                                  SQLiteHelper.MakeSQLiteParameter("@PASSWORD", DbType.String, password),
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId),
                                                  SQLiteHelper.MakeSQLiteParameter("@STANDARD_NAME", DbType.String, standardName)
                                              };

                // False when no row has this ServerId; calling this method directly for an unknown
                // server does not insert one.
                flag = (SQLiteHelper.ExecuteSql(strSql, sqlparams) > 0);
            }

            return flag;
        }

        /// <summary>
        /// 删除参数化目录下OPCUAServers表 除指定编号外的产品
        /// </summary>
        /// <param name="serverId">OPC UA服务器编号</param>
        /// <returns>执行成功标识</returns>
        private static Boolean DelAllServer(String serverId)
        {
            Boolean flag = false;

            // Unlike DelAllNode, this also requires the database file to exist in
            // DALInit.TempProjectDir; if it is missing, nothing is deleted and false is returned.
            if (SQLiteHelper.IsDBFileExist(DALInit.TempProjectDir) && SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // With a non-empty serverId every other server row is removed. Example: rows for
                // servers A, B and C with serverId B leave only the B row.
                if (!serverId.IsNullOrEmpty())
                {
                    String strSql = @"DELETE FROM OPCUAServers WHERE ServerId != @SERVER_ID";

                    SQLiteParameter[] sqlparams = { SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId) };

                    flag = (SQLiteHelper.ExecuteSql(strSql, sqlparams) > 0);
                }
                else
                {
                    // When IsNullOrEmpty reports serverId as empty, the whole table is cleared
                    // instead of keeping one server.
                    flag = (SQLiteHelper.ExecuteSql("DELETE FROM OPCUAServers") > 0);
                }
            }

            return flag;
        }

        /// <summary>
        /// 删除指定的OPCUAServers库存储的服务器配置数据
        /// </summary>
        /// <param name="serverId">服务器ID</param>
        /// <returns>执行成功标识</returns>
        public static Boolean DelServer(String serverId)
        {
            Boolean flag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Removes only the matching server rows; node rows with the same ServerId stay in
                // OPCUANodes.
                String strSql = @"DELETE FROM OPCUAServers WHERE ServerId = @SERVER_ID";

                SQLiteParameter[] sqlparams = { SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId) };

                flag = (SQLiteHelper.ExecuteSql(strSql, sqlparams) > 0);
            }

            return flag;
        }

        /// <summary>
        /// 检查OPCUAServers库中是否已经存储了服务器的配置信息
        /// </summary>
        /// <param name="serverId">服务器ID</param>
        /// <returns>检查OPCUAServers库中是否已经存储了该服务器的配置</returns>
        public static Boolean IsServerExist(String serverId)
        {
            Boolean flag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                String strSql = @"SELECT Id FROM OPCUAServers WHERE ServerId = @SERVER_ID";

                SQLiteParameter[] sqlparams = { SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId) };

                // The answer comes from SQLiteHelper.Exists on the Id query; false is also
                // returned when the connection string cannot be set, and SaveOPCUAServer then
                // takes its insert path.
                flag = SQLiteHelper.Exists(strSql, sqlparams);
            }

            return flag;
        }

        #endregion

        #region OPCUANodes 服务器中节点管理相关方法
        /// <summary>
        /// 保存(添加或更新)OPC UA节点的信息
        /// </summary>
        /// <param name="id">记录Id</param>
        /// <param name="browseName">浏览名</param>
        /// <param name="nodeId">节点Id</param>
        /// <param name="organizes">组织编号</param>
        /// <param name="address">地址信息</param>
        /// <param name="dataType">变量数据类型</param>
        /// <param name="nodeClass">节点类型</param>
        /// <returns>执行成功标识</returns>
        public static Boolean SaveNode(Int32 id, String browseName, String nodeId, String organizes,
                                   String address, String dataType, String nodeClass, String serverId, String deviceAddrInfo)
        {
            // Any id above zero is treated as an existing record Id, and zero or a negative id
            // inserts a new row. Example: id 12 calls UpdateNode for row 12, while id 0 calls
            // InsertNode.
            if (id > 0)
            {
                // serverId is not passed on, so an update never moves a node to another server;
                // serverId only matters on insert.
                return UpdateNode(id, browseName, nodeId, organizes, address, dataType, nodeClass, deviceAddrInfo);
            }
            else
            {
                return InsertNode(browseName, nodeId, organizes, address, dataType, nodeClass, serverId, deviceAddrInfo);
            }
        }

        /// <summary>
        /// 插入OPC UA节点的信息
        /// </summary>
        /// <param name="browseName">浏览名</param>
        /// <param name="nodeId">节点Id</param>
        /// <param name="organizes">组织编号</param>
        /// <param name="address">地址信息</param>
        /// <param name="dataType">变量数据类型</param>
        /// <param name="nodeClass">节点类型</param>
        /// <returns>执行成功标识</returns>
        public static Boolean InsertNode(String browseName, String nodeId, String organizes,
                                         String address, String dataType, String nodeClass, String serverId, String deviceAddrInfo)
        {
            Boolean flag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // No duplicate check happens here, and the schema has no unique constraint, so the
                // same NodeId can be stored more than once for a server; IsNodeIdExist and
                // NodeIdList are the lookups for that.
                String strSql = @"INSERT INTO OPCUANodes
                    (BrowseName, NodeId, Organizes, AddressInfo, DataType, NodeClass, ServerId, DeviceAddrInfo)
                    VALUES (@BROWSE_NAME, @NODE_ID, @ORGANIZES, @ADDRESS_INFO, @DATA_TYPE, @NODE_CLASS, @SERVER_ID, @DEVICE_ADDRINFO )";

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId),
                                                  SQLiteHelper.MakeSQLiteParameter("@BROWSE_NAME", DbType.String, browseName),
                                                  SQLiteHelper.MakeSQLiteParameter("@NODE_ID", DbType.String, nodeId),
                                                  SQLiteHelper.MakeSQLiteParameter("@ORGANIZES", DbType.String, organizes),
                                                  SQLiteHelper.MakeSQLiteParameter("@ADDRESS_INFO", DbType.String, address),
                                                  SQLiteHelper.MakeSQLiteParameter("@DATA_TYPE", DbType.String, dataType),
                                                  SQLiteHelper.MakeSQLiteParameter("@NODE_CLASS", DbType.String, nodeClass),
                                                  SQLiteHelper.MakeSQLiteParameter("@DEVICE_ADDRINFO", DbType.String, deviceAddrInfo)
                                              };

                flag = (SQLiteHelper.ExecuteSql(strSql, sqlparams) > 0);

            }
            return flag;
        }

        /// <summary>
        /// 更新OPC UA节点的信息
        /// </summary>
        /// <param name="id">记录Id</param>
        /// <param name="browseName">浏览名</param>
        /// <param name="nodeId">节点Id</param>
        /// <param name="organizes">组织编号</param>
        /// <param name="address">地址信息</param>
        /// <param name="dataType">变量数据类型</param>
        /// <param name="nodeClass">节点类型</param>
        /// <returns>执行成功标识</returns>
        public static Boolean UpdateNode(Int32 id, String browseName, String nodeId, String organizes,
                                         String address, String dataType, String nodeClass, String deviceAddrInfo)
        {
            Boolean flag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Matched by the integer Id primary key, so at most one row changes; ServerId is
                // left as it was.
                String strSql = @"UPDATE OPCUANodes SET
                BrowseName = @BROWSE_NAME, NodeId = @NODE_ID, Organizes = @ORGANIZES,
                AddressInfo = @ADDRESS_INFO, DataType = @DATA_TYPE, NodeClass = @NODE_CLASS, DeviceAddrInfo = @DEVICE_ADDRINFO 
                WHERE Id = @ID";

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@ID", DbType.Int32, id),
                                                  SQLiteHelper.MakeSQLiteParameter("@BROWSE_NAME", DbType.String, browseName),
                                                  SQLiteHelper.MakeSQLiteParameter("@NODE_ID", DbType.String, nodeId),
                                                  SQLiteHelper.MakeSQLiteParameter("@ORGANIZES", DbType.String, organizes),
                                                  SQLiteHelper.MakeSQLiteParameter("@ADDRESS_INFO", DbType.String, address),
                                                  SQLiteHelper.MakeSQLiteParameter("@DATA_TYPE", DbType.String, dataType),
                                                  SQLiteHelper.MakeSQLiteParameter("@NODE_CLASS", DbType.String, nodeClass),
                                                  SQLiteHelper.MakeSQLiteParameter("@DEVICE_ADDRINFO", DbType.String, deviceAddrInfo)
                                              };

                // False when no row has this Id, as well as when the connection string cannot be
                // set.
                flag = (SQLiteHelper.ExecuteSql(strSql, sqlparams) > 0);
            }

            return flag;
        }

        /// <summary>
        /// 更新OPC UA节点表里的用组织编号
        /// </summary>
        /// <param name="oldOrganizes">原组织编号</param>
        /// <param name="newOrganizes">新组织编号</param>
        /// <returns>执行成功标识</returns>
        public static Boolean UpdateNodeOrganizes(String oldOrganizes, String newOrganizes)
        {
            Boolean flag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // There is no ServerId filter, so every node whose Organizes equals oldOrganizes
                // is changed across all servers. Example: renaming A to B updates the matching
                // rows of every server.
                String strSql = @"UPDATE OPCUANodes SET Organizes = @NEW_ORGANIZES WHERE Organizes = @OLD_ORGANIZES";

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@OLD_ORGANIZES", DbType.String, oldOrganizes),
                                                  SQLiteHelper.MakeSQLiteParameter("@NEW_ORGANIZES", DbType.String, newOrganizes)
                                              };

                // False when no node used oldOrganizes, even though nothing failed.
                flag = (SQLiteHelper.ExecuteSql(strSql, sqlparams) > 0);

            }

            return flag;
        }

        /// <summary>
        /// 删除除指定OPC UA服务器外所有节点的配置信息
        /// </summary>
        /// <param name="serverId">OPC UA服务器</param>
        /// <returns>执行成功标识</returns>
        private static Boolean DelAllNode(String serverId)
        {
            Boolean flag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Mirrors DelAllServer without its database-file check: a non-empty serverId keeps
                // only that server's nodes, and an empty one clears the whole table.
                if (!serverId.IsNullOrEmpty())
                {
                    String strSql = @"DELETE FROM OPCUANodes WHERE ServerId != @SERVER_ID";

                    SQLiteParameter[] sqlparams = { SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId) };

                    flag = (SQLiteHelper.ExecuteSql(strSql, sqlparams) > 0);
                }
                else
                {
                    flag = (SQLiteHelper.ExecuteSql("DELETE FROM OPCUANodes") > 0);
                }
            }

            return flag;
        }

        /// <summary>
        /// 根据节点Id删除节点
        /// </summary>
        /// <param name="nodeIds">节点Id集合</param>
        /// <param name="serverId">服务器Id</param>
        /// <returns>执行成功标识</returns>
        public static Boolean DeletedNodeByNodeId(List<String> nodeIds, String serverId)
        {
            Boolean flag = false;

            // An empty list returns false without touching the database.
            if (nodeIds.Count <= 0)
            {
                return flag;
            }

            // Builds one named placeholder per node Id so that every value is bound as a
            // parameter. Example: three ids give the text @NODE_ID0,@NODE_ID1,@NODE_ID2 with three
            // matching parameters.
            String strNodeIds = "";
            List<SQLiteParameter> sqlparams = new List<SQLiteParameter>();
            Int32 index = 0;
            foreach (String item in nodeIds)
            {
                // A comma goes before every placeholder except the first, because strNodeIds is
                // empty only on the first pass.
                if (!strNodeIds.IsNullOrEmpty())
                {
                    strNodeIds += ",";
                }

                // index starts at zero and rises once per item, so no placeholder name repeats
                // within one call.
                String paramName = "@NODE_ID" + index;
                index++;
                strNodeIds += paramName;
                sqlparams.Add(SQLiteHelper.MakeSQLiteParameter(paramName, DbType.String, item));
            }

            // The placeholders are built before the connection check; if the connection string
            // cannot be set, they are dropped and false is returned.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {

                // Only the placeholder names are concatenated into the SQL, while the values and
                // ServerId go in as parameters; nodes of other servers that share a NodeId are
                // left alone.
                String strSql = "DELETE FROM OPCUANodes WHERE NodeId IN (" + strNodeIds + ") AND ServerId = @SERVER_ID";

                sqlparams.Add(SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId));

                // Success is judged by the affected row count being greater than zero.
                flag = (SQLiteHelper.ExecuteSql(strSql, sqlparams.ToArray()) > 0);
            }

            return flag;
        }
        #endregion

        #region OPC节点查询语句 外部访问方法
        /// <summary>
        /// 获取OPCUANodes库的所有数据
        /// </summary>
        /// <returns>OPCUANodes库的所有数据</returns>
        public static DataTable GetNodes()
        {

            DataTable opcInfo = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // This overload leaves ServerId out of the selected columns, unlike
                // GetNodes(serverId), so it returns the nodes of all servers in a table with no
                // ServerId column.
                opcInfo = SQLiteHelper.GetDataTable(
                    @"SELECT Id, BrowseName, NodeId, Organizes, AddressInfo, DataType, NodeClass, DeviceAddrInfo 
                    FROM OPCUANodes");
            }

            return opcInfo;
        }

        /// <summary>
        /// 根据服务器ID获取OPCUANodes库里的指定服务器配置
        /// </summary>
        /// <param name="serverId">服务器ID</param>
        /// <returns>指定OPC UA服务器下的所有节点配置</returns>
        public static DataTable GetNodes(String serverId)
        {

            DataTable opcInfo = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Also selects ServerId; returns an empty table when the server has no nodes, and
                // null when the connection string cannot be set.
                String strSql = @"SELECT Id, BrowseName, NodeId, Organizes, AddressInfo, DataType, NodeClass, ServerId, DeviceAddrInfo 
                    FROM OPCUANodes WHERE ServerId = @SERVER_ID";

                SQLiteParameter[] sqlparams = { SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId) };

                opcInfo = SQLiteHelper.GetDataTable(strSql, sqlparams);
            }
            return opcInfo;
        }

        /// <summary>
        /// 根据节点Id，获取节点配置
        /// </summary>
        /// <param name="nodeId">节点Id</param>
        /// <returns>节点配置</returns>
        public static DataTable GetNodesByNodeId(String nodeId)
        {

            DataTable nodeConfig = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Matches NodeId across all servers, so the same NodeId configured under two
                // servers yields two rows.
                String strSql = @"SELECT Id, BrowseName, NodeId, Organizes, AddressInfo, DataType, NodeClass, ServerId, DeviceAddrInfo 
                    FROM OPCUANodes WHERE NodeId = @NODE_ID";

                SQLiteParameter[] sqlparams = { SQLiteHelper.MakeSQLiteParameter("@NODE_ID", DbType.String, nodeId) };

                nodeConfig = SQLiteHelper.GetDataTable(strSql, sqlparams);
            }
            return nodeConfig;
        }

        /// <summary>
        /// 检查OPCUANodes库中是否已经存在了节点的配置信息
        /// </summary>
        /// <param name="nodeId">节点Id</param>
        /// <param name="serverId">服务器Id</param>
        /// <returns>是否存在该节点</returns>
        public static Boolean IsNodeIdExist(String nodeId, String serverId)
        {
            Boolean flag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                String strSql = @"SELECT Id FROM OPCUANodes WHERE NodeId = @NODE_ID AND ServerId = @SERVER_ID";

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@NODE_ID", DbType.String, nodeId),
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId)
                                              };

                // Only Id is selected, and any non-null value from GetSingle counts as a match.
                flag = SQLiteHelper.GetSingle(strSql, sqlparams) != null;
            }

            return flag;
        }

        /// <summary>
        /// 检查OPCUANodes库里存在了指定的节点配置信息
        /// </summary>
        /// <param name="nodeId">节点Id</param>
        /// <param name="serverId">服务器Id</param>
        /// <returns>指定节点配置信息集合</returns>
        public static DataTable NodeIdList(String nodeId, String serverId, Int32 id)
        {
            DataTable nodeList = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                String strSql = @"SELECT Id FROM OPCUANodes WHERE NodeId = @NODE_ID AND ServerId = @SERVER_ID";

                // A non-zero id excludes that record, so the result lists other rows with the same
                // NodeId and server. Example: id 7 appends and Id !='7'; SQLite's affinity rules
                // compare the quoted text numerically with the INTEGER Id column.
                if (id != 0)
                {
                    strSql += String.Format(" and Id !='{0}' ", id);
                }

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@NODE_ID", DbType.String, nodeId),
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId)
                                              };

                nodeList = SQLiteHelper.GetDataTable(strSql, sqlparams);
            }

            return nodeList;
        }

        /// <summary>
        /// 检查OPCUANodes库里存在了指定的节点配置信息
        /// </summary>
        /// <param name="nodeId">节点Id</param>
        /// <param name="serverId">服务器Id</param>
        /// <returns>指定节点配置信息集合</returns>
        public static DataTable NodeIdListToBrowseName(String nodeId, String serverId, String BrowseName)
        {
            DataTable nodeList = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Returns the BrowseName of rows that share NodeId and ServerId but have a
                // different BrowseName; an empty table means there is no such row.
                String strSql = @"SELECT BrowseName FROM OPCUANodes WHERE NodeId = @NODE_ID AND ServerId = @SERVER_ID and  BrowseName!=@BrowseName";

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@NODE_ID", DbType.String, nodeId),
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId),
                                                  SQLiteHelper.MakeSQLiteParameter("@BrowseName", DbType.String, BrowseName)
                                              };

                nodeList = SQLiteHelper.GetDataTable(strSql, sqlparams);
            }

            return nodeList;
        }

        /// <summary>
        /// 检查OPCUANodes库里存在同一组织下的指定浏览名
        /// </summary>
        /// <param name="browseName">浏览名</param>
        /// <param name="organizes">组织编号</param>
        /// <param name="serverId">服务器Id</param>
        /// <returns>是否存在同一组织下的指定浏览名</returns>
        public static Boolean IsBrowseNameExist(String browseName, String organizes, String serverId)
        {
            Boolean flag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The check is scoped to one Organizes value within one server, so the same browse
                // name under another Organizes value or another server does not count.
                String strSql = @"SELECT Id FROM OPCUANodes WHERE Organizes = @ORGANIZES
                AND ServerId = @SERVER_ID AND BrowseName = @BROWSE_NAME";

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@BROWSE_NAME", DbType.String, browseName),
                                                  SQLiteHelper.MakeSQLiteParameter("@ORGANIZES", DbType.String, organizes),
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId)
                                              };

                flag = SQLiteHelper.GetSingle(strSql, sqlparams) != null;
            }

            return flag;
        }

        /// <summary>
        /// 获取5.Node相关信息的“节点浏览信息”信息
        /// </summary>
        /// <param name="browseName">浏览名</param>
        /// <param name="organizes">组织编号</param>
        /// <param name="serverId">服务器Id</param>
        /// <returns>节点配置信息集</returns>
        public static DataTable BrowseNameExistById(String browseName, String organizes, String serverId, Int32 id)
        {
            DataTable nodeList = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // SELECT * returns every node column, ServerId included, unlike the fixed column
                // lists in the other queries.
                String strSql = @"SELECT * FROM OPCUANodes WHERE Organizes = @ORGANIZES AND ServerId = @SERVER_ID AND BrowseName = @BROWSE_NAME";

                // A non-zero id drops that record from the result, the same exclusion as
                // NodeIdList; id 0 excludes nothing.
                if (id != 0)
                {
                    strSql += String.Format(" and Id !='{0}' ", id);
                }

                SQLiteParameter[] sqlparams = {
                                                  SQLiteHelper.MakeSQLiteParameter("@BROWSE_NAME", DbType.String, browseName),
                                                  SQLiteHelper.MakeSQLiteParameter("@ORGANIZES", DbType.String, organizes),
                                                  SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId)
                                              };

                nodeList = SQLiteHelper.GetDataTable(strSql, sqlparams);
            }

            return nodeList;
        }

        /// <summary>
        /// 获取5.Node相关信息的“节点浏览信息”信息
        /// </summary>
        /// <param name="id">记录Id</param>
        /// <returns>节点配置信息集</returns>
        public static DataTable OPCUANodesById(Int32 id)
        {
            DataTable nodeList = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The id is written into the SQL as a quoted literal (id 5 gives Id ='5'), which
                // SQLite compares numerically with the INTEGER Id column, so at most one row can
                // match.
                nodeList = SQLiteHelper.GetDataTable(String.Format("SELECT * FROM OPCUANodes WHERE Id ='{0}' ", id));
            }

            return nodeList;
        }

        /// <summary>
        /// 获取用的组织编号
        /// </summary>
        /// <param name="organizes">组织编号</param>
        /// <returns>组织编号集合</returns>
        public static DataTable NodeIdListOrganizes(String organizes)
        {
            DataTable opcInfo = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // No ServerId filter is applied, so matching rows from every server are returned.
                SQLiteParameter[] sqlparams = { SQLiteHelper.MakeSQLiteParameter("@ORGANIZES", DbType.String, organizes) };

                // Returns the rows whose own Organizes column equals the given value.
                opcInfo = SQLiteHelper.GetDataTable("select*from OPCUANodes where Organizes = @ORGANIZES ", sqlparams);
            }

            return opcInfo;
        }

        /// <summary>
        /// 删除所有节点配置信息
        /// </summary>
        /// <param name="serverId">服务器Id</param>
        public static void DeletedAllNode(String serverId)
        {
            // This method sets no connection string, so the DELETE runs on whatever database
            // SQLiteHelper was last pointed at.
            String strSql = @"DELETE FROM OPCUANodes WHERE  ServerId = @SERVER_ID";

            SQLiteParameter[] sqlparams = { SQLiteHelper.MakeSQLiteParameter("@SERVER_ID", DbType.String, serverId) };

            // The DELETE is issued through GetSingle and its result is discarded, so the caller
            // gets no row count or success flag.
            SQLiteHelper.GetSingle(strSql, sqlparams);
        }

        /// <summary>
        /// 删除指定服务器下的指定节点
        /// </summary>
        /// <param name="serverId">服务器Id</param>
        /// <param name="organizes">组织编号</param>
        /// <param name="browseName">浏览名</param>
        public static void DeleteOPCUANodes(String serverId, String organizes, String browseName)
        {
            // Deletes by the same Organizes, ServerId and BrowseName triple that IsBrowseNameExist
            // checks; like DeletedAllNode, it sets no connection string of its own.
            String strSql = @"DELETE FROM OPCUANodes  where Organizes=@organizes AND ServerId = @serverId AND BrowseName = @browseName";

            SQLiteParameter[] sqlparams = {
                                              SQLiteHelper.MakeSQLiteParameter("@serverId", DbType.String, serverId),
                                              SQLiteHelper.MakeSQLiteParameter("@organizes", DbType.String, organizes),
                                              SQLiteHelper.MakeSQLiteParameter("@browseName", DbType.String, browseName),
                                          };

            // Issued through GetSingle with the result ignored, so a delete that matched nothing
            // looks the same as one that removed rows.
            SQLiteHelper.GetSingle(strSql, sqlparams);
        }
        #endregion
    }
    #endregion
}
