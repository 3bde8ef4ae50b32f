/*
 * Stores and loads the IoT platform editor's variable rows in one SQLite table,
 * IotPlatformVariableInfo, where a DeviceId column ties each row to a device. CreateTable builds
 * the table once in the given project directory. Every other method first points SQLiteHelper at
 * DALInit.TempProjectDir and does nothing when that call returns false. Writes take
 * VariableTagItemData lists grouped by device Guid and insert them through parameterized
 * statements, with one ExecuteSqlTran call per device. The two dictionary loaders rebuild that
 * grouping from rows, and the other readers return raw DataTables that are unfiltered or filtered
 * by attribute type or by device.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

using FenviDor.Utility;
using FenviDor.Hmi.DeviceTag;


namespace FenviDor.DAL
{
    /// <summary>
    /// 数据层--物联管理表、表格数据
    /// </summary>
    public class IotPlatformVariableInfoDAL
    {
        #region    create table字段声明

        //Table Name IotPlatformVariableInfo
        private const string IotPlatformVariableInfo = "IotPlatformVariableInfo";

        //Filed  VariableName  IsArray  Start  End  NodeId  OPCUAId  CfgUUID  IPAddrA  IPAaddrB  ReduFlag  Index_Z  BitOffset  Offset  IsSafety
        //       DeviceName  DeviceId  DataType  Comment AccessRight AttributeType

        #endregion

        /// <summary>
        ///  创建物联编辑器变量表
        /// </summary>
        /// <param name="projectDir">工程文件夹目录</param>
        /// <returns></returns>
        public static bool CreateTable(string projectDir)
        {
            // Starts false, so the method reports failure whenever the connection string cannot be
            // set for projectDir.
            bool bret = false;
            // Unlike the other methods, this one targets the directory passed in rather than
            // DALInit.TempProjectDir, and it passes true as the second argument.
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                // The existence check makes repeated calls harmless: an existing table keeps its
                // rows and is never altered, so a column added to this statement does not reach
                // tables that were already created.
                if (!DALInit.IsTableExists(IotPlatformVariableInfo))
                {
                    // Column names must match the INSERT statements and the row readers below,
                    // including the spellings IPAaddrB and Index_Z. Start, End, AccessRight and
                    // AttributeType are integers defaulting to 0, while IsArray and IsSafety are
                    // text columns read back with bool.TryParse.
                    SQLiteHelper.ExecuteSql(@"CREATE TABLE IotPlatformVariableInfo ([Id] INTEGER  PRIMARY KEY "
                        + "AUTOINCREMENT NOT NULL,[VariableName] NVARCHAR[500],[IsArray] NVARCHAR[500],[Start] INTEGER "
                        + "DEFAULT 0,[End] INTEGER DEFAULT 0,[NodeId] NVARCHAR[500],[OPCUAId] NVARCHAR[500],[CfgUUID] NVARCHAR[500],"
                        + "[IPAddrA] NVARCHAR[500],[IPAaddrB] NVARCHAR[500],[ReduFlag] NVARCHAR[500],[Index_Z] NVARCHAR[500],"
                        + "[BitOffset] NVARCHAR[500],[Offset] NVARCHAR[500],"
                        + "[IsSafety] NVARCHAR[500],[DeviceName] NVARCHAR[500],[DeviceId] NVARCHAR[500],[DataType] NVARCHAR[500],"
                        + "[Comment] NVARCHAR[500],"
                        + "[AccessRight] INTEGER DEFAULT 0,[AttributeType] INTEGER DEFAULT 0)");
                 }
                // True means the connection was set and the table exists, whether it was created
                // now or earlier; the result of the CREATE statement itself is not checked.
                bret = true;
            }
            return bret;
        }

        /// <summary>
        /// 获取物联编辑器变量表格数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetIotPlatformVariableInfo()
        {
            // Stays null if the connection cannot be set, so callers must check for null as well
            // as for an empty table.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder strSql = new StringBuilder();
                // Returns every column of every row, in whatever order SQLite yields them, since
                // there is no ORDER BY.
                strSql.Append("SELECT * FROM IotPlatformVariableInfo");
                dt=SQLiteHelper.GetDataTable(strSql.ToString());
            }
            return dt;           
        }

        /// <summary>
        ///  执行Sql语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static bool ExecuteSqlSql(List<string> sql)
        {
            bool bret = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The whole list goes to ExecuteSqlTran in a single call, and the caller writes
                // the SQL text itself, so the statements need not touch this table.
                SQLiteHelper.ExecuteSqlTran(sql);
            }
            return bret;           
        }

        /// <summary>
        /// 获取物联编辑器变量表格数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetIotPlatformVariableInfoquery(string sql)
        {
            // Null when the connection cannot be set; otherwise whatever GetDataTable returns for
            // the caller's query.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The sql text is run exactly as given, with no parameters bound.
                dt = SQLiteHelper.GetDataTable(sql);
            }
            return dt;
        }

        /// <summary>
        /// 一次性加载设备对应的索引
        /// </summary>
        /// <returns></returns>
        public static Dictionary<Guid, List<VariableTagItemData>> GetAllIotVariableToDeviceInfo()
        {
            // Keyed by device Guid, and each list keeps that device's rows in the order the query
            // returned them. An empty dictionary, not null, comes back when the connection fails
            // or the table is empty.
            Dictionary<Guid, List<VariableTagItemData>> dictVariableList =
                new Dictionary<Guid, List<VariableTagItemData>>();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Loads the whole table in one query and groups it in memory, instead of querying
                // once per device.
                DataTable dt = SQLiteHelper.GetDataTable("SELECT * FROM IotPlatformVariableInfo");
                if (dt != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // A NULL or empty DeviceId makes the row be skipped entirely, so variables
                        // without a device never appear in the result.
                        string strDeviceId = row.IsNull("DeviceId") ? string.Empty : row["DeviceId"].ToString();

                        if (!string.IsNullOrEmpty(strDeviceId))
                        {
                            // Guid.Parse throws FormatException on text that is not a Guid, which
                            // aborts the whole load instead of skipping the row.
                            Guid deviceId = Guid.Parse(strDeviceId);
                            // Creates the device's list on its first row, and later rows of the
                            // same device append to it. Example: rows for devices A, A, B give two
                            // keys, A with two items and B with one.
                            if (!dictVariableList.ContainsKey(deviceId))
                            {
                                List<VariableTagItemData> listTemp
                                    = new List<VariableTagItemData>();
                                dictVariableList.Add(deviceId, listTemp);
                            }

                            VariableTagItemData variableTagItemData = new VariableTagItemData();

                            // VariableName and DataType are read without a NULL check; a DBNull
                            // value turns into an empty string through ToString.
                            variableTagItemData.Name = row["VariableName"].ToString();

                            variableTagItemData.DataType = row["DataType"].ToString();
                            bool bresult;
                            // TryParse accepts True or False in any letter case; anything else,
                            // including NULL or empty text, leaves bresult false.
                            bool.TryParse(row["IsArray"].ToString(), out bresult);

                            variableTagItemData.IsArray = bresult;

                            // NULL becomes 0, but non-numeric text makes int.Parse throw. Example:
                            // a stored Start of 5 gives 5, and a NULL Start gives 0.
                            variableTagItemData.Start = row.IsNull("Start") ? 0 : int.Parse(row["Start"].ToString());
                            variableTagItemData.End = row.IsNull("End") ? 0 : int.Parse(row["End"].ToString());
                            // Text columns map NULL to an empty string, so the item never carries
                            // null in these fields.
                            variableTagItemData.NodeId = row.IsNull("NodeId") ? string.Empty : row["NodeId"].ToString();
                            variableTagItemData.OPCUAId = row.IsNull("OPCUAId") ? string.Empty : row["OPCUAId"].ToString();
                            variableTagItemData.CfgUUID = row.IsNull("CfgUUID") ? string.Empty : row["CfgUUID"].ToString();
                            variableTagItemData.IPAddrA = row.IsNull("IPAddrA") ? string.Empty : row["IPAddrA"].ToString();
                            variableTagItemData.IPAaddrB = row.IsNull("IPAaddrB") ? string.Empty : row["IPAaddrB"].ToString();
                            variableTagItemData.ReduFlag = row.IsNull("ReduFlag") ? string.Empty : row["ReduFlag"].ToString();
                            variableTagItemData.Index_Z = row.IsNull("Index_Z") ? string.Empty : row["Index_Z"].ToString();
                            variableTagItemData.BitOffset = row.IsNull("BitOffset") ? string.Empty : row["BitOffset"].ToString();
                            variableTagItemData.Offset = row.IsNull("Offset") ? string.Empty : row["Offset"].ToString();
                            bool isSafety;
                            // Parsed the same way as IsArray: only a stored True, in any case,
                            // sets IsSafety.
                            bool.TryParse(row["IsSafety"].ToString(), out isSafety);

                            variableTagItemData.IsSafety = isSafety;

                            variableTagItemData.Comment = row.IsNull("Comment") ? string.Empty : row["Comment"].ToString();
                            //访问权限、属性类型为整型，读取时进行转换。
                            variableTagItemData.AccessRight = row.IsNull("AccessRight") ? 0 : int.Parse(row["AccessRight"].ToString());
                            // AttributeType is the column that GetIotVariableToTypeInfo and
                            // GetAllIotVariableToTypeInfo filter on; NULL reads as 0 here.
                            variableTagItemData.AttributeType = row.IsNull("AttributeType") ? 0 : int.Parse(row["AttributeType"].ToString());

                            // The list always exists at this point, because the key was added
                            // above on the device's first row.
                            dictVariableList[deviceId].Add(variableTagItemData);
                        }
                    }
                }
            }
            return dictVariableList;
        }

        /// <summary>
        /// 批量插入设备变量
        /// </summary>
        /// <param name="addTagLists"></param>
        public static void BulkInsertBuildTagToSql(Dictionary<Guid, List<VariableTagItemData>> addTagLists)
        {
            // When the connection cannot be set, nothing is inserted and the caller gets no
            // signal, since the method returns void.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The start and end trace calls bracket the whole batch under one label, so the
                // logged span covers all devices together.
                PerfLog.StartSQLTraceLog("IotPlatformVariableInfo_BulkInsertBuildTagToSql");

                // Each device gets its own statement text, its own parameter list and its own
                // ExecuteSqlTran call, so N devices mean N separate calls.
                foreach (Guid key in addTagLists.Keys)
                {
                    // The statement text is rebuilt for each device although it is identical each
                    // time; only the bound values differ.
                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("INSERT INTO IotPlatformVariableInfo (");
                    // The column list holds every table column except the autoincrement Id, which
                    // SQLite assigns itself.
                    strSql.Append("VariableName,IsArray,Start,End,NodeId,OPCUAId,CfgUUID,IPAddrA,IPAaddrB,ReduFlag,Index_Z,BitOffset,Offset,IsSafety,DeviceName,DeviceId,DataType,Comment,AccessRight,AttributeType)");
                    strSql.Append("VALUES (");
                    // Each placeholder must match a parameter name built below; the twenty columns
                    // and the twenty parameters line up one to one.
                    strSql.Append("@VariableName,@IsArray,@Start,@End,@NodeId,@OPCUAId,@CfgUUID,@IPAddrA,@IPAaddrB,@ReduFlag,@Index_Z,@BitOffset,@Offset,@IsSafety,@DeviceName,@DeviceId,@DataType,@Comment,@AccessRight,@AttributeType)");

                    // One parameter array per variable, and the same SQL runs once for each array.
                    // A device with an empty list still leads to an ExecuteSqlTran call with no
                    // parameter sets.
                    List<SQLiteParameter[]> parameter = new List<SQLiteParameter[]>();
                    foreach (VariableTagItemData item in addTagLists[key])
                    {
                        // IsArray and IsSafety are bound as strings from bool values, which the
                        // readers parse back with bool.TryParse. DeviceId comes from the
                        // dictionary key, not from the item, so the key decides which device owns
                        // the row.
                        SQLiteParameter[] parms = { 
                                    SQLiteHelper.MakeSQLiteParameter("@VariableName", DbType.String, item.Name),
                                    SQLiteHelper.MakeSQLiteParameter("@IsArray", DbType.String,item.IsArray),
                                    SQLiteHelper.MakeSQLiteParameter("@Start", DbType.Int32,item.Start),
                                    SQLiteHelper.MakeSQLiteParameter("@End", DbType.Int32,item.End),
                                    SQLiteHelper.MakeSQLiteParameter("@NodeId", DbType.String,item.NodeId),
                                    SQLiteHelper.MakeSQLiteParameter("@OPCUAId", DbType.String,item.OPCUAId),
                                    SQLiteHelper.MakeSQLiteParameter("@CfgUUID", DbType.String,item.CfgUUID),
                                    SQLiteHelper.MakeSQLiteParameter("@IPAddrA", DbType.String,item.IPAddrA),
                                    SQLiteHelper.MakeSQLiteParameter("@IPAaddrB", DbType.String,item.IPAaddrB),
                                    SQLiteHelper.MakeSQLiteParameter("@ReduFlag", DbType.String,item.ReduFlag),
                                    SQLiteHelper.MakeSQLiteParameter("@Index_Z", DbType.String,item.Index_Z),
                                    SQLiteHelper.MakeSQLiteParameter("@BitOffset", DbType.String,item.BitOffset),
                                    SQLiteHelper.MakeSQLiteParameter("@Offset", DbType.String,item.Offset),
                                    SQLiteHelper.MakeSQLiteParameter("@IsSafety", DbType.String,item.IsSafety),
                                    SQLiteHelper.MakeSQLiteParameter("@DeviceName", DbType.String, item.DeviceName),
                                    SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, key),
                                    SQLiteHelper.MakeSQLiteParameter("@DataType", DbType.String, item.DataType),
                                    SQLiteHelper.MakeSQLiteParameter("@Comment", DbType.String, item.Comment),
                                    SQLiteHelper.MakeSQLiteParameter("@AccessRight", DbType.Int32, item.AccessRight),
                                    SQLiteHelper.MakeSQLiteParameter("@AttributeType", DbType.Int32, item.AttributeType)
                                                        };
                        parameter.Add(parms);
                    }
                    SQLiteHelper.ExecuteSqlTran(strSql.ToString(), parameter);
                }
                PerfLog.EndSQLTraceLog("IotPlatformVariableInfo_BulkInsertBuildTagToSql");
            }
        }

        /// <summary>
        /// 批量插入设备变量，跳过需要移除的变量
        /// </summary>
        /// <param name="addTagLists"></param>
        /// <param name="removeIndexLists"></param>
        public static void BulkInsertBuildTagNeedToRemoveSql(Dictionary<Guid, List<VariableTagItemData>> addTagLists,
           Dictionary<Guid, Dictionary<string, string>> removeIndexLists)
        {
            // Performs the same insert as BulkInsertBuildTagToSql, except that names listed for a
            // device in removeIndexLists are left out.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Logs under the same trace label as BulkInsertBuildTagToSql, so the two bulk
                // inserts share one name in the trace.
                PerfLog.StartSQLTraceLog("IotPlatformVariableInfo_BulkInsertBuildTagToSql");

                foreach (Guid key in addTagLists.Keys)
                {
                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("INSERT INTO IotPlatformVariableInfo (");
                    strSql.Append("VariableName,IsArray,Start,End,NodeId,OPCUAId,CfgUUID,IPAddrA,IPAaddrB,ReduFlag,Index_Z,BitOffset,Offset,IsSafety,DeviceName,DeviceId,DataType,Comment,AccessRight,AttributeType)");
                    strSql.Append("VALUES (");
                    strSql.Append("@VariableName,@IsArray,@Start,@End,@NodeId,@OPCUAId,@CfgUUID,@IPAddrA,@IPAaddrB,@ReduFlag,@Index_Z,@BitOffset,@Offset,@IsSafety,@DeviceName,@DeviceId,@DataType,@Comment,@AccessRight,@AttributeType)");

                    // Devices absent from removeIndexLists insert all of their variables through
                    // the else branch, while devices that are present filter their variables by
                    // name.
                    if (removeIndexLists.ContainsKey(key))
                    {
                        // Only the keys of this inner dictionary matter: a variable is skipped
                        // when its Name is one of the keys, and the values are never read.
                        var removeTagDic = removeIndexLists[key];
                        //条件
                        List<SQLiteParameter[]> parameter = new List<SQLiteParameter[]>();
                        // Example: device A has tags T1, T2 and T3, and removeIndexLists[A] has
                        // the key T2, so two rows are inserted, T1 and T3. If every tag is
                        // filtered out, the parameter list is empty.
                        foreach (VariableTagItemData item in addTagLists[key].Where(p => !removeTagDic.ContainsKey(p.Name)))
                        {
                            // The parameters are built exactly as in BulkInsertBuildTagToSql, so
                            // rows written here match rows written there column for column.
                            SQLiteParameter[] parms = { 
                            SQLiteHelper.MakeSQLiteParameter("@VariableName", DbType.String, item.Name),
                            SQLiteHelper.MakeSQLiteParameter("@IsArray", DbType.String,item.IsArray),
                            SQLiteHelper.MakeSQLiteParameter("@Start", DbType.Int32,item.Start),
                            SQLiteHelper.MakeSQLiteParameter("@End", DbType.Int32,item.End),
                            SQLiteHelper.MakeSQLiteParameter("@NodeId", DbType.String,item.NodeId),
                            SQLiteHelper.MakeSQLiteParameter("@OPCUAId", DbType.String,item.OPCUAId),
                            SQLiteHelper.MakeSQLiteParameter("@CfgUUID", DbType.String,item.CfgUUID),
                            SQLiteHelper.MakeSQLiteParameter("@IPAddrA", DbType.String,item.IPAddrA),
                            SQLiteHelper.MakeSQLiteParameter("@IPAaddrB", DbType.String,item.IPAaddrB),
                            SQLiteHelper.MakeSQLiteParameter("@ReduFlag", DbType.String,item.ReduFlag),
                            SQLiteHelper.MakeSQLiteParameter("@Index_Z", DbType.String,item.Index_Z),
                            SQLiteHelper.MakeSQLiteParameter("@BitOffset", DbType.String,item.BitOffset),
                            SQLiteHelper.MakeSQLiteParameter("@Offset", DbType.String,item.Offset),
                            SQLiteHelper.MakeSQLiteParameter("@IsSafety", DbType.String,item.IsSafety),
                            SQLiteHelper.MakeSQLiteParameter("@DeviceName", DbType.String, item.DeviceName),
                            SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, key),
                            SQLiteHelper.MakeSQLiteParameter("@DataType", DbType.String, item.DataType),
                            SQLiteHelper.MakeSQLiteParameter("@Comment", DbType.String, item.Comment),
                            SQLiteHelper.MakeSQLiteParameter("@AccessRight", DbType.Int32, item.AccessRight),
                            SQLiteHelper.MakeSQLiteParameter("@AttributeType", DbType.Int32, item.AttributeType)
                                                        };
                            parameter.Add(parms);
                        }
                        SQLiteHelper.ExecuteSqlTran(strSql.ToString(), parameter);
                    }
                    else
                    {
                        // This device has no removal entry, so every one of its variables is
                        // inserted, as in BulkInsertBuildTagToSql.
                        List<SQLiteParameter[]> parameter = new List<SQLiteParameter[]>();
                        foreach (VariableTagItemData item in addTagLists[key])
                        {
                            SQLiteParameter[] parms = { 
                            SQLiteHelper.MakeSQLiteParameter("@VariableName", DbType.String, item.Name),
                            SQLiteHelper.MakeSQLiteParameter("@IsArray", DbType.String,item.IsArray),
                            SQLiteHelper.MakeSQLiteParameter("@Start", DbType.Int32,item.Start),
                            SQLiteHelper.MakeSQLiteParameter("@End", DbType.Int32,item.End),
                            SQLiteHelper.MakeSQLiteParameter("@NodeId", DbType.String,item.NodeId),
                            SQLiteHelper.MakeSQLiteParameter("@OPCUAId", DbType.String,item.OPCUAId),
                            SQLiteHelper.MakeSQLiteParameter("@CfgUUID", DbType.String,item.CfgUUID),
                            SQLiteHelper.MakeSQLiteParameter("@IPAddrA", DbType.String,item.IPAddrA),
                            SQLiteHelper.MakeSQLiteParameter("@IPAaddrB", DbType.String,item.IPAaddrB),
                            SQLiteHelper.MakeSQLiteParameter("@ReduFlag", DbType.String,item.ReduFlag),
                            SQLiteHelper.MakeSQLiteParameter("@Index_Z", DbType.String,item.Index_Z),
                            SQLiteHelper.MakeSQLiteParameter("@BitOffset", DbType.String,item.BitOffset),
                            SQLiteHelper.MakeSQLiteParameter("@Offset", DbType.String,item.Offset),
                            SQLiteHelper.MakeSQLiteParameter("@IsSafety", DbType.String,item.IsSafety),
                            SQLiteHelper.MakeSQLiteParameter("@DeviceName", DbType.String, item.DeviceName),
                            SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, key),
                            SQLiteHelper.MakeSQLiteParameter("@DataType", DbType.String, item.DataType),
                            SQLiteHelper.MakeSQLiteParameter("@Comment", DbType.String, item.Comment),
                            SQLiteHelper.MakeSQLiteParameter("@AccessRight", DbType.Int32, item.AccessRight),
                            SQLiteHelper.MakeSQLiteParameter("@AttributeType", DbType.Int32, item.AttributeType)
                                                        };
                            parameter.Add(parms);
                        }
                        SQLiteHelper.ExecuteSqlTran(strSql.ToString(), parameter);
                    }
                }
                PerfLog.EndSQLTraceLog("IotPlatformVariableInfo_BulkInsertBuildTagToSql");
            }
        }

        /// <summary>
        /// 根据属性类型获取变量表格数据
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public static DataTable GetIotVariableToTypeInfo(int typeId)
        {
            // Null when the connection cannot be set; an empty table when no row has this
            // attribute type.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("IotPlatformVariableInfoDAL_GetIotVariableToTypeInfo");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT * FROM IotPlatformVariableInfo");
                // typeId is bound as a parameter rather than spliced into the text. Only rows
                // whose stored AttributeType equals it are returned, and a NULL never matches.
                strSql.Append(" WHERE AttributeType = @AttributeType");

                SQLiteParameter[] parms = { 
                                    SQLiteHelper.MakeSQLiteParameter("@AttributeType",System.Data.DbType.Int32, typeId)
                                          };

                dt = SQLiteHelper.GetDataTable(strSql.ToString(), parms);
                PerfLog.EndSQLTraceLog("IotPlatformVariableInfoDAL_GetIotVariableToTypeInfo");
            }
            return dt;
        }

        /// <summary>
        /// 一次性加载设备对应的索引
        /// </summary>
        /// <returns></returns>
        public static Dictionary<Guid, List<VariableTagItemData>> GetAllIotVariableToTypeInfo(int typeId)
        {
            // Uses the same grouping and field mapping as GetAllIotVariableToDeviceInfo,
            // restricted to rows whose AttributeType equals typeId, so every returned item carries
            // that typeId.
            Dictionary<Guid, List<VariableTagItemData>> dictVariableList =
                new Dictionary<Guid, List<VariableTagItemData>>();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT * FROM IotPlatformVariableInfo");
                // Example: with typeId 2, only rows storing 2 are grouped, and a device with no
                // such rows gets no key at all.
                strSql.Append(" WHERE AttributeType = @AttributeType");

                SQLiteParameter[] parms = { 
                                    SQLiteHelper.MakeSQLiteParameter("@AttributeType",System.Data.DbType.Int32, typeId)};

                DataTable dt = SQLiteHelper.GetDataTable(strSql.ToString(), parms);
                if (dt != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        string strDeviceId = row.IsNull("DeviceId") ? string.Empty : row["DeviceId"].ToString();

                        // Rows without a DeviceId are skipped here as well.
                        if (!string.IsNullOrEmpty(strDeviceId))
                        {
                            // An unparsable DeviceId throws and ends the whole load.
                            Guid deviceId = Guid.Parse(strDeviceId);
                            if (!dictVariableList.ContainsKey(deviceId))
                            {
                                List<VariableTagItemData> listTemp
                                    = new List<VariableTagItemData>();
                                dictVariableList.Add(deviceId, listTemp);
                            }

                            VariableTagItemData variableTagItemData = new VariableTagItemData();

                            // This mapping must stay in step with GetAllIotVariableToDeviceInfo
                            // and with the insert columns; a column name that is missing from the
                            // table makes the row indexer throw.
                            variableTagItemData.Name = row["VariableName"].ToString();

                            variableTagItemData.DataType = row["DataType"].ToString();
                            bool bresult;
                            bool.TryParse(row["IsArray"].ToString(), out bresult);

                            variableTagItemData.IsArray = bresult;

                            variableTagItemData.Start = row.IsNull("Start") ? 0 : int.Parse(row["Start"].ToString());
                            variableTagItemData.End = row.IsNull("End") ? 0 : int.Parse(row["End"].ToString());
                            variableTagItemData.NodeId = row.IsNull("NodeId") ? string.Empty : row["NodeId"].ToString();
                            variableTagItemData.OPCUAId = row.IsNull("OPCUAId") ? string.Empty : row["OPCUAId"].ToString();
                            variableTagItemData.CfgUUID = row.IsNull("CfgUUID") ? string.Empty : row["CfgUUID"].ToString();
                            variableTagItemData.IPAddrA = row.IsNull("IPAddrA") ? string.Empty : row["IPAddrA"].ToString();
                            variableTagItemData.IPAaddrB = row.IsNull("IPAaddrB") ? string.Empty : row["IPAaddrB"].ToString();
                            variableTagItemData.ReduFlag = row.IsNull("ReduFlag") ? string.Empty : row["ReduFlag"].ToString();
                            variableTagItemData.Index_Z = row.IsNull("Index_Z") ? string.Empty : row["Index_Z"].ToString();
                            variableTagItemData.BitOffset = row.IsNull("BitOffset") ? string.Empty : row["BitOffset"].ToString();
                            variableTagItemData.Offset = row.IsNull("Offset") ? string.Empty : row["Offset"].ToString();
                            bool isSafety;
                            bool.TryParse(row["IsSafety"].ToString(), out isSafety);

                            variableTagItemData.IsSafety = isSafety;

                            variableTagItemData.Comment = row.IsNull("Comment") ? string.Empty : row["Comment"].ToString();
                            // AccessRight and AttributeType are integers: NULL reads as 0, and
                            // non-numeric text throws.
                            variableTagItemData.AccessRight = row.IsNull("AccessRight") ? 0 : int.Parse(row["AccessRight"].ToString());
                            variableTagItemData.AttributeType = row.IsNull("AttributeType") ? 0 : int.Parse(row["AttributeType"].ToString());

                            dictVariableList[deviceId].Add(variableTagItemData);
                        }
                    }
                }
            }
            return dictVariableList;
        }

        /// <summary>
        /// 删除物联编辑器变量表数据
        /// </summary>
        /// <returns></returns>
        public static bool DelIotPlatformVariableInfo()
        {
            // Returns false both when the connection fails and when the table was already empty.
            bool bret = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                 // Removes every row for all devices but keeps the table; true only when
                 // ExecuteSql reports more than zero affected rows.
                 bret = SQLiteHelper.ExecuteSql("DELETE FROM IotPlatformVariableInfo") > 0;
            }
            return bret;
        }

        #region  按设备查询

        /// <summary>
        /// 根据设备Id返回对应的结果
        /// </summary>
        /// <param name="DeviceId"></param>
        /// <returns></returns>
        public static DataTable GetIotPlatformVariableByDeviceId(Guid DeviceId)
        {
            // Null when the connection cannot be set; an empty table when the device has no
            // variables.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("GetIotPlatformVariableByDeviceId");
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT * FROM IotPlatformVariableInfo");
                strSql.Append(" WHERE DeviceId = @DeviceId");

                // The Guid is bound as a string parameter, so a row matches only if its DeviceId
                // is stored in the same text form that the bulk inserts produce from their Guid
                // keys.
                SQLiteParameter[] parms = { 
                                    SQLiteHelper.MakeSQLiteParameter("@DeviceId",System.Data.DbType.String, DeviceId)
                                          };

                dt = SQLiteHelper.GetDataTable(strSql.ToString(), parms);
                PerfLog.EndSQLTraceLog("GetIotPlatformVariableByDeviceId");
            }
            return dt;
        }

        #endregion
    }
}
