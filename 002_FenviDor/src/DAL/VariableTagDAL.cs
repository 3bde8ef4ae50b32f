/*
 * Stores and reads device tag configuration in two SQLite tables: a mapping table that ties a
 * mapping Id to a device Id and carries a soft-delete flag, and a node table whose rows form a tag
 * tree and point back to a mapping through MapId. Every method first calls
 * SQLiteHelper.SetConnectString. The two table-creation methods pass the given project directory
 * with true, and all data methods pass DALInit.TempProjectDir with false. When that call returns
 * false, a method does nothing and returns its initial value. Device-scoped node queries join
 * nodes to mappings on MapId = mapping Id, so nodes are only found once their mapping row exists.
 * Most operations are bracketed by PerfLog start and end trace calls keyed by a method label.
 */
using FenviDor.DBModel;
using FenviDor.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;

namespace FenviDor.DAL
{
    /// <summary>
    /// 变量/标签配置相关DAL
    /// </summary>
    public class VariableTagDAL
    {
        #region 字段

        /// <summary>
        /// The SQL strings below spell this table name out literally rather than using the
        /// constant, so a rename must touch both the constant and every statement.
        /// </summary>
        private const string VariableTagMappingTableName = "VariableTagMapping"; // 变量/标签配置映射表表名
        private const string VariableTagItemDetailTableName = "VariableTagItemDetail"; // 变量/标签配置明细表表名
        /// <summary>
        /// Unlike the other two names this one is public, so it can be referenced outside the
        /// class; the statements below still repeat the literal, as with the mapping table.
        /// </summary>
        public const string VariableTagNodeInfoTableName = "VariableTagNodeInfo"; // 变量/标签(支持仿树形数据)信息表表名

        #endregion 字段

        #region 创建数据库表

        /// <summary>
        /// 创建数据库表
        /// </summary>
        /// <param name="projectDir">指定项目的目录地址</param>
        /// <returns>true成功/false失败</returns>
        public static bool CreateTable(string projectDir)
        {
            // Becomes true whenever the connection string can be set, whether or not the table had
            // to be created.
            bool returnVal = false;

            // Uses the caller's project directory with flag true, whereas every data method below
            // uses DALInit.TempProjectDir with false.
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                // The existence check makes repeated calls harmless: a second call skips the
                // CREATE and still returns true.
                if (!DALInit.IsTableExists(VariableTagMappingTableName))
                {
                    // Id is the primary key, so inserting an existing Id violates the constraint.
                    // SQLite does not enforce the bracketed lengths in the NVARCHAR type names.
                    string strSql = "CREATE TABLE VariableTagMapping " +
                        "([Id] NVARCHAR[1024]  PRIMARY KEY NOT NULL," +
                        "[DeviceId] NVARCHAR[1024] NOT NULL," +
                        "[IsDeleted] BOOLEAN NOT NULL)";
                    SQLiteHelper.ExecuteSql(strSql);
                }

                returnVal = true;
            }

            return returnVal;
        }

        #endregion 创建数据库表

        #region 变量/标签配置映射表操作

        /// <summary>
        /// 插入变量/标签配置映射表记录
        /// </summary>
        /// <param name="mapping">变量/标签配置映射数据实体</param>
        public static void InsertTagMapping(VariableTagMapping mapping)
        {
            // If the connection string cannot be set, the insert is skipped without any signal to
            // the caller.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_InsertTagMapping");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("INSERT INTO VariableTagMapping");
                strSql.Append(" (Id,DeviceId,IsDeleted)");
                strSql.Append(" VALUES (@Id,@DeviceId,@IsDeleted)");

                // IsDeleted is always written as false, whatever mapping.IsDeleted holds, so every
                // new mapping starts out visible to GetTagMappingList(false).
                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@Id", DbType.String, mapping.Id), 
                    SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, mapping.DeviceId),
                    SQLiteHelper.MakeSQLiteParameter("@IsDeleted", DbType.Boolean, false)                    
                };

                SQLiteHelper.ExecuteSql(strSql.ToString(), paramters);

                PerfLog.EndSQLTraceLog("VariableTagDAL_InsertTagMapping");
            }
        }

        /// <summary>
        /// 删除指定变量/标签配置映射
        /// </summary>
        /// <param name="id">变量/标签配置映射ID</param>
        public static void DeleteTagMappingById(string id)
        {
            // Hard delete by primary key. Nodes whose MapId equals this Id stay in
            // VariableTagNodeInfo; DeleteTagNodesByMapId removes those separately.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_DeleteTagMappingById");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("DELETE FROM VariableTagMapping");
                strSql.Append(" WHERE Id=@Id");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@Id", DbType.String, id)                   
                };

                SQLiteHelper.ExecuteSql(strSql.ToString(), paramters);

                PerfLog.EndSQLTraceLog("VariableTagDAL_DeleteTagMappingById");
            }
        }

        /// <summary>
        /// 获取变量/标签配置映射列表
        /// </summary>
        /// <param name="isDeleted">变量/标签配置是否删除</param>
        /// <returns>List<VariableTagMapping></returns>       
        public static List<VariableTagMapping> GetTagMappingList(bool isDeleted)
        {
            // Starts as an empty list, so callers get an empty list rather than null when there
            // are no rows or the connection string cannot be set.
            List<VariableTagMapping> returnVal = new List<VariableTagMapping>();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_GetTagMappingList");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT * FROM VariableTagMapping");
                strSql.Append(" WHERE IsDeleted=@IsDeleted");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@IsDeleted", DbType.Boolean, isDeleted)                   
                };

                DataTable resultTable = SQLiteHelper.GetDataTable(strSql.ToString(), paramters);

                if (resultTable != null && resultTable.Rows.Count > 0)
                {
                    foreach (DataRow row in resultTable.Rows)
                    {
                        VariableTagMapping mapping = new VariableTagMapping();
                        // The helper fills the instance created on the line above; it does not
                        // allocate one itself.
                        DataRowToTagMapping(mapping, row);

                        returnVal.Add(mapping);
                    }
                }

                PerfLog.EndSQLTraceLog("VariableTagDAL_GetTagMappingList");
            }

            return returnVal;
        }

        /// <summary>
        /// 根据设备ID获取变量/标签配置映射
        /// </summary>
        /// <param name="deviceId">设备ID</param>
        /// <returns>变量/标签配置映射实体</returns>   
        public static VariableTagMapping GetTagMappingByDeviceId(string deviceId)
        {
            // Stays null when no mapping has this device Id or the connection string cannot be
            // set, so callers must null-check the result.
            VariableTagMapping returnVal = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_GetTagMappingByDeviceId");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT * FROM VariableTagMapping");
                // DeviceId has no unique constraint in the schema, so several rows can match; only
                // one of them is returned.
                strSql.Append(" WHERE DeviceId=@DeviceId");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, deviceId)                   
                };

                DataTable resultTable = SQLiteHelper.GetDataTable(strSql.ToString(), paramters);

                if (resultTable != null && resultTable.Rows.Count > 0)
                {
                    // 理应只有一条记录
                    foreach (DataRow row in resultTable.Rows)
                    {
                        returnVal = new VariableTagMapping();
                        DataRowToTagMapping(returnVal, row);

                        // Keeps only the first row. With no ORDER BY, SQLite does not promise
                        // which matching row comes first.
                        break; // 跳出循环
                    }
                }

                PerfLog.EndSQLTraceLog("VariableTagDAL_GetTagMappingByDeviceId");
            }

            return returnVal;
        }

        /// <summary>
        /// 根据设备ID将变量/标签配置映射的数据置为删除状态
        /// </summary>
        /// <param name="deviceId">设备ID</param>
        public static void SetTagMappingToDeletedById(string deviceId)
        {
            // Soft delete keyed on DeviceId: every mapping of that device gets IsDeleted = true,
            // but the rows stay. The node queries below do not filter on IsDeleted, so they still
            // find that device's nodes.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_SetTagMappingToDeletedById");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("UPDATE VariableTagMapping");
                strSql.Append(" SET IsDeleted=@IsDeleted");
                strSql.Append(" WHERE DeviceId=@DeviceId");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, deviceId), 
                    SQLiteHelper.MakeSQLiteParameter("@IsDeleted", DbType.Boolean, true)                    
                };

                SQLiteHelper.ExecuteSql(strSql.ToString(), paramters);

                PerfLog.EndSQLTraceLog("VariableTagDAL_SetTagMappingToDeletedById");
            }
        }

        /// <summary>
        /// 将所有变量/标签配置映射的数据置为不删除状态
        /// </summary>
        public static void SetAllTagMappingToNotDeleted()
        {
            // No WHERE clause, so the flag is reset on every mapping row, undoing all soft deletes
            // at once.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_SetAllTagMappingToNotDeleted");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("UPDATE VariableTagMapping");
                strSql.Append(" SET IsDeleted=@IsDeleted");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@IsDeleted", DbType.Boolean, false)                    
                };

                SQLiteHelper.ExecuteSql(strSql.ToString(), paramters);

                PerfLog.EndSQLTraceLog("VariableTagDAL_SetAllTagMappingToNotDeleted");
            }
        }

        /// <summary>
        /// DataRow to VariableTagMapping
        /// </summary>
        /// <param name="mapping">VariableTagMapping</param>
        /// <param name="row">DataRow</param>
        private static void DataRowToTagMapping(VariableTagMapping mapping, DataRow row)
        {
            // All three columns are NOT NULL in the schema, so for rows of this table the
            // conversions on the left of each conditional are the ones that run.
            mapping.Id = row["Id"] != null ? row["Id"].ToString() : "";
            mapping.DeviceId = row["DeviceId"] != null ? row["DeviceId"].ToString() : "";
            mapping.IsDeleted = row["IsDeleted"] != null ? Convert.ToBoolean(row["IsDeleted"]) : false;
        }

        #endregion 变量/标签配置映射操作

        #region 变量/标签(支持仿树形数据)信息表操作

        /// <summary>
        /// 创建数据库表
        /// </summary>
        /// <param name="projectDir">指定项目的目录地址</param>
        /// <returns>true成功/false失败</returns>
        public static bool CreateTableV2(string projectDir)
        {
            bool returnVal = false;

            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                // The trace log brackets only the creation; when the table already exists, nothing
                // is logged and true is still returned.
                if (!DALInit.IsTableExists(VariableTagNodeInfoTableName))
                {
                    PerfLog.StartSQLTraceLog("VariableTagDAL_CreateTableV2");

                    // Id is NOT NULL but not a primary key, so the table itself does not reject
                    // duplicate node Ids. A NULL ParentId is read back as the caller's rootNodeId.
                    // Level 1 rows are what GetRootTagItemsTableByDeviceId returns.
                    string strSql = "CREATE TABLE VariableTagNodeInfo " +
                        "([Id] NVARCHAR[1024] NOT NULL," +
                        "[ParentId] NVARCHAR[1024] NULL," +
                        "[MapId] NVARCHAR[1024] NULL," +
                        "[Name] NVARCHAR[4000] NOT NULL," +
                        "[FullName] NVARCHAR[4000] NOT NULL," +
                        "[Level] INTEGER NOT NULL," +
                        "[DataType] NVARCHAR[255] NULL," +
                        "[AddressType] INTEGER NOT NULL," +
                        "[OriginalId] INTEGER NULL," +
                        "[IsArray] BOOLEAN NOT NULL," +
                        "[ArrStart] INTEGER NOT NULL," +
                        "[ArrEnd] INTEGER NOT NULL," +
                        "[ArrIndex] INTEGER NOT NULL," +
                        "[Comments] NVARCHAR[4000] NULL," +
                        "[IsLeafNode] BOOLEAN NOT NULL)";
                    SQLiteHelper.ExecuteSql(strSql);

                    PerfLog.EndSQLTraceLog("VariableTagDAL_CreateTableV2");
                }

                returnVal = true;
            }

            return returnVal;
        }

        /// <summary>
        /// 批量插入变量/标签树节点实体数据（事务）
        /// </summary>
        /// <param name="tagList">变量/标签树节点实体集合</param>
        public static void BulkInsertTagNodes(List<VariableTagNodeInfo> tagList)
        {
            // A null tagList makes the foreach below throw NullReferenceException; an empty list
            // reaches the final flush with an empty parameter list.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_BulkInsertTagNodes");

                // One statement text is shared by every row; only the parameter arrays differ, and
                // they bind by name, so their order in the array does not matter.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("INSERT INTO VariableTagNodeInfo (");
                strSql.Append("Id,ParentId,MapId,Name,FullName,Level,DataType,AddressType,OriginalId,IsArray,ArrStart,ArrEnd,ArrIndex,Comments,IsLeafNode)");
                strSql.Append("VALUES (");
                strSql.Append("@Id,@ParentId,@MapId,@Name,@FullName,@Level,@DataType,@AddressType,@OriginalId,@IsArray,@ArrStart,@ArrEnd,@ArrIndex,@Comments,@IsLeafNode)");

                List<SQLiteParameter[]> paramList = new List<SQLiteParameter[]>();
                // A 1-based count of rows queued so far, so i % 50000 == 0 holds right after the
                // 50000th, 100000th and so on.
                int i = 1;
                foreach (var varTag in tagList)
                {
                    SQLiteParameter[] paramters = new SQLiteParameter[]{  
                        SQLiteHelper.MakeSQLiteParameter("@Id", DbType.String, varTag.Id), 
                        SQLiteHelper.MakeSQLiteParameter("@ParentId", DbType.String, varTag.ParentId),
                        SQLiteHelper.MakeSQLiteParameter("@MapId", DbType.String, varTag.MapId),
                        SQLiteHelper.MakeSQLiteParameter("@Name", DbType.String, varTag.Name),
                        SQLiteHelper.MakeSQLiteParameter("@FullName", DbType.String, varTag.FullName),
                        SQLiteHelper.MakeSQLiteParameter("@Level", DbType.Int32, varTag.Level),
                        SQLiteHelper.MakeSQLiteParameter("@DataType", DbType.String, varTag.DataType),
                        SQLiteHelper.MakeSQLiteParameter("@AddressType", DbType.Int32, varTag.AddressType),
                        SQLiteHelper.MakeSQLiteParameter("@OriginalId", DbType.Int32, varTag.OriginalId),
                        SQLiteHelper.MakeSQLiteParameter("@IsArray", DbType.Boolean, varTag.IsArray),
                        SQLiteHelper.MakeSQLiteParameter("@ArrStart", DbType.Int32, varTag.ArrStart),
                        SQLiteHelper.MakeSQLiteParameter("@ArrEnd", DbType.Int32, varTag.ArrEnd),
                        SQLiteHelper.MakeSQLiteParameter("@ArrIndex", DbType.Int32, varTag.ArrIndex),
                        SQLiteHelper.MakeSQLiteParameter("@Comments", DbType.String, varTag.Comments),
                        SQLiteHelper.MakeSQLiteParameter("@IsLeafNode", DbType.Boolean, varTag.IsLeafNode)                    
                    };

                    paramList.Add(paramters);

                    // 每50000条执行一次
                    if ((i % 50000) == 0)
                    {
                        // Flushes a full batch. For example, 120000 nodes go out as 50000 and
                        // 50000 inside the loop, then 20000 at the final flush after the loop.
                        SQLiteHelper.ExecuteSqlTran(strSql.ToString(), paramList);
                        // Clearing is required: without it the next flush would resend rows
                        // already written, and because Id is not a primary key, those duplicates
                        // would be stored rather than rejected.
                        paramList.Clear();
                    }

                    i++;
                }

                // Sends whatever is left after the loop. With exactly 100000 nodes, or none,
                // paramList is empty at this point.
                SQLiteHelper.ExecuteSqlTran(strSql.ToString(), paramList);

                PerfLog.EndSQLTraceLog("VariableTagDAL_BulkInsertTagNodes");
            }
        }

        /// <summary>
        /// 批量更新变量/标签注释实体数据（事务）
        /// </summary>
        /// <param name="commentsList">变量/标签注释集合</param>
        public static void BulkUpdateTagComments(Dictionary<string, string> commentsList)
        {
            // Dictionary keys are node Ids and values are the new comments. Because keys are
            // unique, each Id is updated once, but every stored row carrying that Id receives the
            // comment.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_BulkUpdateTagComments");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("UPDATE VariableTagNodeInfo SET ");
                strSql.Append(" Comments=@Comments");
                strSql.Append(" WHERE Id=@Id");

                List<SQLiteParameter[]> paramList = new List<SQLiteParameter[]>();
                foreach (var item in commentsList)
                {
                    SQLiteParameter[] paramters = new SQLiteParameter[]{  
                        SQLiteHelper.MakeSQLiteParameter("@Id", DbType.String, item.Key), 
                        SQLiteHelper.MakeSQLiteParameter("@Comments", DbType.String, item.Value)                    
                    };

                    paramList.Add(paramters);
                }

                // All updates go through ExecuteSqlTran as one list; unlike the bulk insert, there
                // is no batching by size.
                SQLiteHelper.ExecuteSqlTran(strSql.ToString(), paramList);

                PerfLog.EndSQLTraceLog("VariableTagDAL_BulkUpdateTagComments");
            }
        }

        /// <summary>
        /// 根据变量/标签配置映射Id删除变量/标签树节点
        /// </summary>
        /// <param name="mapId">变量/标签配置映射Id</param>
        public static void DeleteTagNodesByMapId(string mapId)
        {
            // Removes every node of one mapping. The mapping row is left alone;
            // DeleteTagMappingById removes that.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_DeleteTagNodesByMapId");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("DELETE FROM VariableTagNodeInfo");
                strSql.Append(" WHERE MapId=@MapId");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@MapId", DbType.String, mapId)                   
                };

                SQLiteHelper.ExecuteSql(strSql.ToString(), paramters);

                PerfLog.EndSQLTraceLog("VariableTagDAL_DeleteTagNodesByMapId");
            }
        }

        /// <summary>
        /// 通过所属设备Id，获取所有变量/标签树节点实体集合
        /// </summary>
        /// <param name="deviceId">变量/标签所属设备Id</param>
        /// <param name="addrTypeList">地址类型（IO/HMI等）</param>
        /// <param name="rootNodeId">父级节点Id</param>
        /// <returns>变量/标签树节点实体集合</returns> 
        public static Dictionary<int, Dictionary<string, List<VariableTagNodeInfo>>> GetNodeTagListByDeviceId(string deviceId, List<int> addrTypeList, string rootNodeId)
        {
            // Result is indexed by Level, then by ParentId, then holds the nodes in query row
            // order. Empty when nothing matches or the connection string cannot be set.
            var returnVal = new Dictionary<int, Dictionary<string, List<VariableTagNodeInfo>>>();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_GetNodeTagListByDeviceId");

                StringBuilder strSql = new StringBuilder();
                // Only these columns are read, so MapId, FullName, DataType, AddressType,
                // OriginalId and ArrIndex keep the defaults of a new VariableTagNodeInfo.
                strSql.Append(" SELECT A.Id,ParentId,Name,IsArray,ArrStart,ArrEnd,Comments,Level,IsLeafNode");
                strSql.Append(" FROM VariableTagNodeInfo A");
                strSql.Append(" INNER JOIN VariableTagMapping B");
                strSql.Append(" ON A.MapId = B.Id");
                strSql.Append(" WHERE B.DeviceId = @DeviceId");
                // Address types are integers joined straight into the SQL text, e.g. [1, 3] gives
                // "IN (1,3)". A null list makes string.Join throw ArgumentNullException.
                string addrTypes = string.Join<int>(",", addrTypeList);
                strSql.Append(" AND A.AddressType IN (" + addrTypes + ")");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, deviceId)           
                };

                DataTable resultTable = SQLiteHelper.GetDataTable(strSql.ToString(), paramters);

                if (resultTable != null && resultTable.Rows.Count > 0)
                {
                    foreach (DataRow row in resultTable.Rows)
                    {
                        VariableTagNodeInfo varTagNode = new VariableTagNodeInfo();
                        varTagNode.Id = !row.IsNull("Id") ? row["Id"].ToString() : "";
                        // Nodes with a NULL ParentId are filed under rootNodeId. If rootNodeId is
                        // null and such a row exists, ContainsKey(null) two steps later throws
                        // ArgumentNullException.
                        varTagNode.ParentId = !row.IsNull("ParentId") ? row["ParentId"].ToString() : rootNodeId;
                        varTagNode.IsArray = !row.IsNull("IsArray") ? Convert.ToBoolean(row["IsArray"]) : false;
                        varTagNode.ArrStart = !row.IsNull("ArrStart") ? Convert.ToInt32(row["ArrStart"]) : 0;
                        varTagNode.ArrEnd = !row.IsNull("ArrEnd") ? Convert.ToInt32(row["ArrEnd"]) : 0;
                        varTagNode.Name = !row.IsNull("Name") ? row["Name"].ToString() : "";
                        varTagNode.Comments = !row.IsNull("Comments") ? row["Comments"].ToString() : "";
                        varTagNode.Level = !row.IsNull("Level") ? Convert.ToInt32(row["Level"]) : 0;
                        varTagNode.IsLeafNode = !row.IsNull("IsLeafNode") ? Convert.ToBoolean(row["IsLeafNode"]) : false;

                        // Example with rootNodeId "root": A (Level 1, ParentId NULL), then B and C
                        // (Level 2, ParentId "A") give {1: {"root": [A]}, 2: {"A": [B, C]}}.
                        if (!returnVal.ContainsKey(varTagNode.Level))
                        {
                            returnVal.Add(varTagNode.Level, new Dictionary<string, List<VariableTagNodeInfo>>());
                        }

                        if (!returnVal[varTagNode.Level].ContainsKey(varTagNode.ParentId))
                        {
                            returnVal[varTagNode.Level].Add(varTagNode.ParentId, new List<VariableTagNodeInfo>());
                        }

                        returnVal[varTagNode.Level][varTagNode.ParentId].Add(varTagNode);
                    }
                }

                PerfLog.EndSQLTraceLog("VariableTagDAL_GetNodeTagListByDeviceId");
            }

            return returnVal;
        }

        /// <summary>
        /// 通过所属设备Id，获取所有变量/标签树节点截取字段
        /// </summary>
        /// <param name="deviceId">变量/标签所属设备Id</param>
        /// <param name="addrTypeList">地址类型（IO/HMI等）</param>
        /// <returns>DataTable</returns> 
        public static DataTable GetRootTagItemsTableByDeviceId(string deviceId, List<int> addrTypeList)
        {
            // Null is returned when the connection string cannot be set; otherwise the helper's
            // table comes back as is.
            DataTable returnVal = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_GetRootTagItemsTableByDeviceId");

                StringBuilder strSql = new StringBuilder();
                // SELECT * over the join yields the columns of both tables, so the result carries
                // two columns named Id, one from each table.
                strSql.Append(" SELECT * FROM VariableTagNodeInfo A");
                strSql.Append(" INNER JOIN VariableTagMapping B");
                strSql.Append(" ON A.MapId = B.Id");
                // Level 1 is treated as the top of the tree here, independent of ParentId.
                strSql.Append(" WHERE B.DeviceId = @DeviceId AND A.Level=1");
                string addrTypes = string.Join<int>(",", addrTypeList);
                strSql.Append(" AND A.AddressType IN (" + addrTypes + ")");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, deviceId)                   
                };

                returnVal = SQLiteHelper.GetDataTable(strSql.ToString(), paramters);

                PerfLog.EndSQLTraceLog("VariableTagDAL_GetRootTagItemsTableByDeviceId");
            }

            return returnVal;
        }

        /// <summary>
        /// 通过父级Id，获取所有变量/标签树节点截取字段
        /// </summary>
        /// <param name="parentId">父级Id</param>
        /// <param name="deviceId">变量/标签所属设备Id</param>
        /// <param name="addrTypeList">地址类型（IO/HMI等）</param>
        /// <returns>DataTable</returns> 
        public static DataTable GetTagItemsTableByParentId(string parentId, string deviceId, List<int> addrTypeList)
        {
            // Returns the direct children of one node for one device, or null when the connection
            // string cannot be set.
            DataTable returnVal = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_GetTagItemsTableByParentId");

                StringBuilder strSql = new StringBuilder();
                strSql.Append(" SELECT * FROM VariableTagNodeInfo A");
                strSql.Append(" INNER JOIN VariableTagMapping B");
                strSql.Append(" ON A.MapId = B.Id");
                // ParentId and AddressType are unqualified but exist only in the node table, so
                // they resolve there. A top node's NULL ParentId never equals a parameter, so
                // passing rootNodeId finds nothing; top nodes come from
                // GetRootTagItemsTableByDeviceId.
                strSql.Append(" WHERE ParentId=@ParentId AND B.DeviceId = @DeviceId");
                string addrTypes = string.Join<int>(",", addrTypeList);
                strSql.Append(" AND AddressType IN (" + addrTypes + ")");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@ParentId", DbType.String, parentId), 
                    SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, deviceId)                    
                };

                returnVal = SQLiteHelper.GetDataTable(strSql.ToString(), paramters);

                PerfLog.EndSQLTraceLog("VariableTagDAL_GetTagItemsTableByParentId");
            }

            return returnVal;
        }

        /// <summary>
        /// 通过标签Name，获取所有变量/标签树节点截取字段
        /// </summary>
        /// <param name="tagName">变量/标签Name</param>
        /// <param name="deviceId">变量/标签所属设备Id</param>
        /// <param name="addrTypeList">地址类型（IO/HMI等）</param>
        /// <returns>DataTable</returns> 
        public static DataTable GetTagItemsTableByTagName(string tagName, string deviceId, List<int> addrTypeList)
        {
            // Stays empty unless tagName ends in a bracketed index; its emptiness later selects
            // which LIKE filter is used.
            string leftTagName = string.Empty;

            string tempTagName = tagName;
            // A null tagName throws NullReferenceException here. Only names ending with "]" and
            // containing both brackets are split into a base name and an index.
            if (tagName.Contains("[") && tagName.Contains("]") && tagName.EndsWith("]"))
            {
                var sub = tagName.Split('[');
                // Takes the text after the last "[" and drops the final "]". For "Motor.Speed[3]",
                // the split gives ["Motor.Speed", "3]"], so str is "3".
                var str = sub[sub.Length - 1].Substring(0, sub[sub.Length - 1].Length - 1);

                // The cut point is Length - str.Length - 2: 14 - 1 - 2 = 11, so "Motor.Speed[3]"
                // yields the suffix "[3]" and the pattern "%[3]%". For "A[1].B[2]", only the last
                // index "[2]" is split off.
                leftTagName = "%" + tagName.Substring(tagName.Length - str.Length - 2) + "%";
                // The part before the last index becomes a substring pattern, e.g.
                // "%Motor.Speed%". In SQLite LIKE, only % and _ are wildcards, so brackets match
                // literally.
                tempTagName = "%" + tagName.Substring(0, tagName.Length - str.Length - 2) + "%";
            }

            DataTable returnVal = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_GetTagItemsTableByTagName");

                // The wrapped tagName is used only in the branch without an index.
                tagName = "%" + tagName + "%";

                StringBuilder strSql = new StringBuilder();
                strSql.Append(" SELECT * FROM VariableTagNodeInfo A");
                strSql.Append(" INNER JOIN VariableTagMapping B");
                strSql.Append(" ON A.MapId = B.Id");
                strSql.Append(" WHERE B.DeviceId = @DeviceId");
                string addrTypes = string.Join<int>(",", addrTypeList);
                strSql.Append(" AND A.AddressType IN (" + addrTypes + ")");

                SQLiteParameter[] paramters;
                if (string.IsNullOrEmpty(leftTagName))
                {
                    // Plain search: any node whose FullName contains the typed text.
                    strSql.Append(" AND A.FullName LIKE @TagName");
                    paramters = new SQLiteParameter[]{  
                        SQLiteHelper.MakeSQLiteParameter("@TagName", DbType.String, tagName), 
                        SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, deviceId)                    
                    };
                }
                else
                {
                    // Indexed search: FullName must contain the base name and Name must contain
                    // the bracketed index, so "Motor.Speed[3]" matches the element node whose Name
                    // includes "[3]".
                    strSql.Append(" AND A.FullName LIKE @ContentStr");
                    strSql.Append(" AND A.Name LIKE @IndexStr");
                    paramters = new SQLiteParameter[]{  
                        SQLiteHelper.MakeSQLiteParameter("@ContentStr", DbType.String, tempTagName), 
                        SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, deviceId), 
                        SQLiteHelper.MakeSQLiteParameter("@IndexStr", DbType.String, leftTagName)                    
                    };
                }

                returnVal = SQLiteHelper.GetDataTable(strSql.ToString(), paramters);

                PerfLog.EndSQLTraceLog("VariableTagDAL_GetTagItemsTableByTagName");
            }

            return returnVal;
        }

        /// <summary>
        /// 通过变量/标签配置映射ID，获取叶子结点变量/标签树节点截取字段
        /// </summary>
        /// <param name="mapId">变量/标签配置映射ID</param>
        /// <returns>DataTable</returns> 
        public static DataTable GetLeafNodeTagTableByMapId(string mapId)
        {
            DataTable returnVal = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_GetLeafNodeTagTableByMapId");

                StringBuilder strSql = new StringBuilder();
                // Rows that agree on all five grouped columns collapse into one row, keeping the
                // smallest Id. Id has text affinity, so "10" sorts before "9".
                strSql.Append(" SELECT MIN(Id) AS Id,FullName,DataType,IsArray,ArrStart,ArrEnd FROM VariableTagNodeInfo");
                // Only leaf rows of the given mapping are grouped; IsLeafNode is bound as true.
                strSql.Append(" WHERE MapId=@MapId AND IsLeafNode=@IsLeafNode");
                strSql.Append(" GROUP BY FullName,DataType,IsArray,ArrStart,ArrEnd");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@MapId", DbType.String, mapId), 
                    SQLiteHelper.MakeSQLiteParameter("@IsLeafNode", DbType.Boolean, true)  
                };

                returnVal = SQLiteHelper.GetDataTable(strSql.ToString(), paramters);

                PerfLog.EndSQLTraceLog("VariableTagDAL_GetLeafNodeTagTableByMapId");
            }

            return returnVal;
        }

        /// <summary>
        /// 通过变量/标签配置映射ID，获取变量/标签全名和注释的字典集合
        /// 只筛选出带有注释的标签
        /// </summary>
        /// <param name="mapId">变量/标签配置映射ID</param>
        /// <returns>变量/标签全名和注释的字典集合</returns>
        public static Dictionary<string, string> GetTagFullNameCommentDictionaryByMapId(string mapId)
        {
            // Keys have the form "FullName==ArrIndex", e.g. "Motor.Speed==3". The dictionary is
            // empty when nothing matches or the connection string cannot be set.
            Dictionary<string, string> returnVal = new Dictionary<string, string>();

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_GetTagFullNameCommentDictionaryByMapId");

                StringBuilder strSql = new StringBuilder();
                strSql.Append(" SELECT FullName,ArrIndex,Comments FROM VariableTagNodeInfo");
                // Rows whose comment is NULL or the empty string are excluded in SQL, so every
                // value added below is non-empty.
                strSql.Append(" WHERE MapId=@MapId AND Comments IS NOT NULL AND Comments<>''");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@MapId", DbType.String, mapId), 
                    SQLiteHelper.MakeSQLiteParameter("@IsLeafNode", DbType.Boolean, true)  
                };

                DataTable resultTable = SQLiteHelper.GetDataTable(strSql.ToString(), paramters);

                if (resultTable != null && resultTable.Rows.Count > 0)
                {
                    foreach (DataRow row in resultTable.Rows)
                    {
                        string fullname = !row.IsNull("FullName") ? row["FullName"].ToString() : "";
                        // The fallback of -1 makes a NULL index fail the arrIndex >= 0 test below,
                        // so such rows are skipped; the schema declares ArrIndex NOT NULL.
                        int arrIndex = !row.IsNull("ArrIndex") ? Convert.ToInt32(row["ArrIndex"]) : -1;
                        string comments = !row.IsNull("Comments") ? row["Comments"].ToString() : "";

                        string key = string.Format("{0}=={1}", fullname, arrIndex);

                        // Index 0 is kept; negative indexes are dropped. When two rows produce the
                        // same key, the first row read keeps its comment and later ones are
                        // ignored.
                        if (arrIndex >= 0 && (!returnVal.ContainsKey(key)))
                        {
                            returnVal.Add(key, comments);
                        }
                    }
                }

                PerfLog.EndSQLTraceLog("VariableTagDAL_GetTagFullNameCommentDictionaryByMapId");
            }

            return returnVal;
        }

        #endregion 变量/标签(支持仿树形数据)信息表操作
        
        /// <summary>
        /// 根据设备ID获取变量/标签完整数据
        /// </summary>
        /// <param name="deviceId">设备ID</param>
        /// <returns>List<VariableTagNodeInfo></returns>   
        public static List<VariableTagNodeInfo> GetVariableTagNodeInfoListByDeviceId(string deviceId, string rootNodeId)
        {
            // Stays null, not an empty list, when the device has no nodes or the connection string
            // cannot be set, so callers must null-check.
            List<VariableTagNodeInfo> returnVal = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_GetVariableTagNodeInfoListByDeviceId");

                var strSql = new StringBuilder();
                // Reads every node of the device with no address-type filter; MapId and OriginalId
                // are not selected and keep their defaults.
                strSql.Append("SELECT A.Id, A.ParentId, A.Name, A.FullName, A.Level, ")
                    .Append("A.DataType, A.AddressType, A.IsArray, ")
                    .Append("A.ArrStart, A.ArrEnd, A.ArrIndex, A.Comments, A.IsLeafNode ")
                    .Append("FROM VariableTagNodeInfo A ")
                    .Append("INNER JOIN VariableTagMapping B ON A.MapId = B.Id ")
                    .Append("WHERE B.DeviceId = @DeviceId");

                SQLiteParameter[] paramters = new SQLiteParameter[]{  
                    SQLiteHelper.MakeSQLiteParameter("@DeviceId", DbType.String, deviceId)                
                };

                DataTable resultTable = SQLiteHelper.GetDataTable(strSql.ToString(), paramters);

                if (resultTable != null && resultTable.Rows.Count > 0)
                {
                    returnVal = new List<VariableTagNodeInfo>();
                    foreach (DataRow row in resultTable.Rows)
                    {
                        VariableTagNodeInfo varTagNode = new VariableTagNodeInfo();
                        varTagNode.Id = !row.IsNull("Id") ? row["Id"].ToString() : string.Empty;
                        // A NULL ParentId becomes rootNodeId. No dictionary is involved here, so a
                        // null rootNodeId is simply stored as is.
                        varTagNode.ParentId = !row.IsNull("ParentId") ? row["ParentId"].ToString() : rootNodeId;
                        varTagNode.Name = !row.IsNull("Name") ? row["Name"].ToString() : string.Empty;
                        varTagNode.FullName = !row.IsNull("FullName") ? row["FullName"].ToString() : string.Empty;
                        varTagNode.Level = !row.IsNull("Level") ? Convert.ToInt32(row["Level"]) : 0;
                        varTagNode.DataType = !row.IsNull("DataType") ? row["DataType"].ToString() : string.Empty;
                        varTagNode.AddressType = !row.IsNull("AddressType") ? Convert.ToInt32(row["AddressType"]) : 0;
                        varTagNode.IsArray = !row.IsNull("IsArray") ? Convert.ToBoolean(row["IsArray"]) : false;
                        varTagNode.ArrStart = !row.IsNull("ArrStart") ? Convert.ToInt32(row["ArrStart"]) : 0;
                        varTagNode.ArrEnd = !row.IsNull("ArrEnd") ? Convert.ToInt32(row["ArrEnd"]) : 0;
                        // A NULL index falls back to 0 here, whereas the comment dictionary above
                        // falls back to -1.
                        varTagNode.ArrIndex = !row.IsNull("ArrIndex") ? Convert.ToInt32(row["ArrIndex"]) : 0;
                        varTagNode.Comments = !row.IsNull("Comments") ? row["Comments"].ToString() : string.Empty;
                        varTagNode.IsLeafNode = !row.IsNull("IsLeafNode") ? Convert.ToBoolean(row["IsLeafNode"]) : false;

                        returnVal.Add(varTagNode);
                    }
                }

                PerfLog.EndSQLTraceLog("VariableTagDAL_GetVariableTagNodeInfoListByDeviceId");
            }

            return returnVal;
        }

        /// <summary>
        /// 判断是否已有变量表的索引数据
        /// </summary>
        /// <returns>true是/false否</returns> 
        public static bool IsVariableTagNodeData()
        {
            // True when the node table holds at least one row, across all mappings and regardless
            // of IsDeleted; false also when the connection string cannot be set.
            bool val = false;
            DataTable resultTable = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_IsVariableTagNodeData");

                StringBuilder strSql = new StringBuilder();
                strSql.Append(" SELECT * FROM VariableTagNodeInfo");

                // Every node row is fetched, and only the row count is used.
                resultTable = SQLiteHelper.GetDataTable(strSql.ToString());

                if (resultTable != null && resultTable.Rows.Count > 0) {
                    val = true;
                }

                PerfLog.EndSQLTraceLog("VariableTagDAL_GetRootTagItemsTableByDeviceId");
            }

            return val;
        }

    }
}
