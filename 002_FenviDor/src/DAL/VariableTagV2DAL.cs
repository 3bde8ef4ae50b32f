/*
 * Persists per-device tag data in two SQLite tables: VariableTagDetailsV2 holds one TagDetails
 * text per DeviceId plus an IsDeleted flag, and VariableTagComments holds any number of
 * FullName/Comments rows per DeviceId. The flag supports mark-then-purge:
 * SetAllVariableTagToNotDeleted clears every flag, SetVariableTagToDeletedById marks one device,
 * GetActiveDeviceId lists unmarked devices and DeleteVariableTag removes marked rows. Comments are
 * written in batches through SQLiteHelper.ExecuteSqlTran from a name-to-comment dictionary and
 * read back as one. All methods but CreateTable use DALInit.TempProjectDir and return their
 * default if SetConnectString fails.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text;
using FenviDor.Utility;
using FenviDor.DAL;

namespace FenviDor.DAL
{
    /// <summary>
    /// 变量表存储
    /// </summary>
    public class VariableTagV2DAL
    {
        #region Const
        
        /// <summary>
        /// DeviceId is this table's primary key, so it holds at most one row per device.
        /// </summary>
        private const string VariableTagV2TableName = "VariableTagDetailsV2";

        /// <summary>
        /// This table has no key: a device has many rows here, and nothing prevents the same
        /// FullName from appearing twice for one device.
        /// </summary>
        private const string VariableTagCommentsTableName = "VariableTagComments";

        #endregion

        #region CreateTable  创建表

        /// <summary>
        /// 创建表
        /// </summary>
        public static bool CreateTable(string projectDir)
        {
            bool result = false;
            // Returns false without creating anything when the connection to projectDir cannot be
            // set; tables that already exist are left with their data in place.
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                if (!DALInit.IsTableExists(VariableTagV2TableName))
                {
                    //变量表存储主表，存储每个分站的TAG点 
                    string strCreateTableVariableTagV2 = "CREATE TABLE VariableTagDetailsV2 ([DeviceId] NVARCHAR[50]  PRIMARY KEY NOT NULL,[TagDetails] TEXT NOT NULL,[IsDeleted] BOOLEAN NOT NULL)";
                    SQLiteHelper.ExecuteSql(strCreateTableVariableTagV2);
                }
                // The two tables are checked separately, so a database that already has only the
                // details table still gets the comments table.
                if (!DALInit.IsTableExists(VariableTagCommentsTableName))
                {
                    //变量表。变量名以及注释储存，一个分站对应很多条注释  
                    string strCreateTableVariableTagComments = "CREATE TABLE VariableTagComments ([DeviceId] NVARCHAR[50] NOT NULL,[FullName] NVARCHAR[4000] NOT NULL,[Comments] NVARCHAR[4000] NULL)";
                    SQLiteHelper.ExecuteSql(strCreateTableVariableTagComments);
                }
                result = true;
            }
            return result;
        }

        #endregion
            
        #region InsertVariableTag   插入一条变量数据

        /// <summary>
        /// 插入一条变量数据
        /// </summary>
        public static void InsertVariableTag(string deviceId, string tagDetails)
        {
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_InsertVariableTag");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("INSERT INTO VariableTagDetailsV2");
                strSql.Append(" (DeviceId,TagDetails,IsDeleted)");
                strSql.Append(" VALUES (@DeviceId,@TagDetails,@IsDeleted)");

                // New rows start with IsDeleted false, so they show up in GetActiveDeviceId at
                // once. Because DeviceId is the primary key, a second insert for the same device
                // conflicts with the key; replacing TagDetails means removing the row with
                // DeleteVariableTagByDeviceId first.
                SQLiteParameter[] parameters = new SQLiteParameter[]
				{
					SQLiteHelper.MakeSQLiteParameter("@DeviceId", System.Data.DbType.String, deviceId),
					SQLiteHelper.MakeSQLiteParameter("@TagDetails", System.Data.DbType.String, tagDetails),
					SQLiteHelper.MakeSQLiteParameter("@IsDeleted", System.Data.DbType.Boolean, false)
				};

                SQLiteHelper.ExecuteSql(strSql.ToString(), parameters);

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_InsertVariableTag");
            }
        }

        #endregion
               
        #region DeleteVariableTagByDeviceId  删除一条变量数据

        /// <summary>
        /// 删除一条变量数据
        /// </summary>
        public static void DeleteVariableTagByDeviceId(string deviceId)
        {
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_DeleteVariableTagByDeviceId");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("DELETE FROM VariableTagDetailsV2");
                strSql.Append(" WHERE DeviceId=@DeviceId");

                SQLiteParameter[] parameters = new SQLiteParameter[]
				{
					SQLiteHelper.MakeSQLiteParameter("@DeviceId", System.Data.DbType.String, deviceId)
				};

                // Removes the details row outright whatever its IsDeleted flag; the device's rows
                // in VariableTagComments stay and need DeleteCommentsByDeviceId.
                SQLiteHelper.ExecuteSql(strSql.ToString(), parameters);

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_DeleteVariableTagByDeviceId");
            }
        }

        #endregion

        #region DeleteVariableTag  删除IsDeleted为true的数据

        /// <summary>
        /// 删除IsDeleted为true的数据
        /// </summary>
        public static bool DeleteVariableTag()
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_DeleteVariableTag");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("DELETE FROM VariableTagDetailsV2");
                // Purges only rows flagged by SetVariableTagToDeletedById; false comes back when
                // none were flagged, which does not mean the delete failed.
                strSql.Append(" WHERE IsDeleted = 1");

                result = (SQLiteHelper.ExecuteSql(strSql.ToString()) > 0);

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_DeleteVariableTag");
            }
            return result;
        }

        #endregion
        
        #region GetVariableTagByDeviceId  通过deviceId获取VariableTagDetailsV2的TagDetails字段

        /// <summary>
        /// 通过deviceId获取VariableTagDetailsV2的TagDetails字段
        /// </summary>
        public static string GetVariableTagByDeviceId(string deviceId)
        {
            string result = string.Empty;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_GetVariableTagByDeviceId");

                StringBuilder strSql = new StringBuilder();
                strSql.Append(" SELECT TagDetails FROM VariableTagDetailsV2");
                strSql.Append(" WHERE DeviceId=@DeviceId");

                SQLiteParameter[] parameter = new SQLiteParameter[]
                         {
                            SQLiteHelper.MakeSQLiteParameter("@DeviceId",System.Data.DbType.String,deviceId)
                         };

                object objResult = SQLiteHelper.GetSingle(strSql.ToString(), parameter);
                // string.Empty comes back when the connection cannot be set, null when no row has
                // this DeviceId.
                result = objResult?.ToString();

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_GetVariableTagByDeviceId");
            }
            return result;
        }
        #endregion
        
        #region GetActiveDeviceId  获取所有未删除的DeviceId

        /// <summary>
        /// 获取所有未删除的DeviceId
        /// </summary>
        public static List<string> GetActiveDeviceId()
        {
            // Stays null, not an empty list, when the connection fails or no row has IsDeleted =
            // 0, so callers must null-check before iterating.
            List<string> result = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_GetActiveDeviceId");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT DeviceId FROM VariableTagDetailsV2");
                strSql.Append(" WHERE IsDeleted = 0");

                System.Data.DataTable dt = SQLiteHelper.GetDataTable(strSql.ToString());
                if (dt != null && dt.Rows.Count > 0)
                {
                    result = new List<string>();
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // Null cells are skipped, so the list can hold fewer entries than the
                        // query returned rows.
                        if (!dr.IsNull("DeviceId"))
                        {
                            result.Add(dr["DeviceId"].ToString());
                        }
                    }
                }

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_GetActiveDeviceId");
            }
            return result;
        }

        #endregion

        #region SetVariableTagToDeletedById  把某个分站设置为删除状态

        /// <summary>
        /// 把某个分站设置为删除状态
        /// </summary>
        public static bool SetVariableTagToDeletedById(string deviceId)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_SetVariableTagToDeletedById");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("UPDATE VariableTagDetailsV2 ");
                strSql.Append("SET IsDeleted=@IsDeleted ");
                strSql.Append("WHERE DeviceId=@DeviceId");

                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                   SQLiteHelper.MakeSQLiteParameter("@DeviceId",System.Data.DbType.String,deviceId),
                  SQLiteHelper.MakeSQLiteParameter("@IsDeleted",System.Data.DbType.Boolean,true)
                };

                // True only when a row with this DeviceId exists; an unknown id changes nothing
                // and returns false. The flagged row stays in the table until DeleteVariableTag
                // runs.
                result = (SQLiteHelper.ExecuteSql(strSql.ToString(), parameters) > 0);

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_SetVariableTagToDeletedById");
            }
            return result;
        }
        #endregion

        #region SetAllVariableTagToNotDeleted  把所有分站设置为不删除状态

        /// <summary>
        /// 把所有分站设置为不删除状态
        /// </summary>
        public static bool SetAllVariableTagToNotDeleted()
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_SetAllVariableTagToNotDeleted");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("UPDATE VariableTagDetailsV2");
                strSql.Append(" SET IsDeleted=0");

                // There is no WHERE clause, so every row is cleared; false here only means the
                // table was empty or the connection could not be set.
                result = (SQLiteHelper.ExecuteSql(strSql.ToString()) > 0);

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_SetAllVariableTagToNotDeleted");
            }
            return result;
        }
        #endregion
        
        #region BulkInsertComments  变量注释字典批量插入

        /// <summary>
        /// 变量注释字典批量插入
        /// </summary>
        public static bool BulkInsertComments(string deviceId, Dictionary<string, string> commentsDic)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_BulkInsertComments");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("INSERT INTO VariableTagComments ");
                strSql.Append("(DeviceId, FullName, Comments) VALUES ");
                strSql.Append("(@DeviceId, @FullName, @Comments)");

                List<SQLiteParameter[]> lParameters = new List<SQLiteParameter[]>();
                // One parameter set is built per dictionary entry, all bound to the same INSERT
                // text; for {"A":"x","B":"y"} two arrays are built and two rows are added for
                // deviceId. A null commentsDic throws when Keys is read.
                foreach (string fullName in commentsDic.Keys)
                {
                    SQLiteParameter[] parameters = new SQLiteParameter[]
					{
                        SQLiteHelper.MakeSQLiteParameter("@DeviceId", System.Data.DbType.String, deviceId),
                        SQLiteHelper.MakeSQLiteParameter("@FullName", System.Data.DbType.String, fullName),
                        SQLiteHelper.MakeSQLiteParameter("@Comments", System.Data.DbType.String, commentsDic[fullName])
					};
                    lParameters.Add(parameters);
                }

                // All parameter sets go to ExecuteSqlTran with the single statement text; result
                // turns true once it returns, so true reflects that the connection was set and the
                // batch was handed over. A FullName that already has a row for this device gets an
                // extra row.
                SQLiteHelper.ExecuteSqlTran(strSql.ToString(), lParameters);

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_BulkInsertComments");

                result = true;
            }
            return result;
        }
        #endregion

        #region BulkUpdateComments  变量注释字典批量更新

        /// <summary>
        /// 变量注释字典批量更新
        /// </summary>
        public static bool BulkUpdateComments(string deviceId, Dictionary<string, string> commentsDic)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_BulkUpdateComments");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("UPDATE VariableTagComments ");
                strSql.Append("SET Comments = @Comments ");
                strSql.Append("WHERE DeviceId=@DeviceId AND FullName=@FullName");

                List<SQLiteParameter[]> lParameters = new List<SQLiteParameter[]>();
                foreach (string fullName in commentsDic.Keys)
                {
                    SQLiteParameter[] parameters = new SQLiteParameter[]
					{
                        SQLiteHelper.MakeSQLiteParameter("@DeviceId", System.Data.DbType.String, deviceId),
                        SQLiteHelper.MakeSQLiteParameter("@FullName", System.Data.DbType.String, fullName),
                        SQLiteHelper.MakeSQLiteParameter("@Comments", System.Data.DbType.String, commentsDic[fullName])
					};
                    lParameters.Add(parameters);
                }

                // Only existing rows change: a FullName with no row for this device is not added,
                // and every duplicate row for that device and FullName gets the new comment. New
                // names need BulkInsertComments.
                SQLiteHelper.ExecuteSqlTran(strSql.ToString(), lParameters);

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_BulkUpdateComments");

                result = true;
            }
            return result;
        }
        #endregion

        #region GetCommentsByDeviceId  获取变量注释字典

        /// <summary>
        /// 获取变量注释字典
        /// </summary>
        public static Dictionary<string, string> GetCommentsByDeviceId(string deviceId)
        {
            // Starts empty and is returned empty, never null, when the connection fails or the
            // device has no comments.
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_GetCommentsByDeviceId");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT FullName, Comments FROM VariableTagComments ");
                strSql.Append("WHERE DeviceId=@DeviceId");

                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                   SQLiteHelper.MakeSQLiteParameter("@DeviceId",System.Data.DbType.String,deviceId)
                };
                System.Data.DataTable dt = SQLiteHelper.GetDataTable(strSql.ToString(), parameters);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // A null FullName is treated as missing and skipped below, while a null
                        // Comments becomes an empty string so every kept entry has a non-null
                        // value.
                        string fullName = dr.IsNull("FullName") ? null : dr["FullName"].ToString();
                        string comments = dr.IsNull("Comments") ? string.Empty : dr["Comments"].ToString();

                        // Blank names are dropped and the first row read for a name wins; rows
                        // (A,"x"), (A,"y"), (B,NULL) give {A:"x", B:""}.
                        if (!string.IsNullOrEmpty(fullName) && !result.ContainsKey(fullName))
                        {
                            result.Add(fullName, comments);
                        }
                    }
                }

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_GetCommentsByDeviceId");
            }
            return result;
        }
        #endregion

        #region DeleteCommentsByDeviceId 通过deviceId删除VariableTagComments数据

        /// <summary>
        /// Removes every comment row of the device; true only when at least one row went away, so a
        /// device with no comments returns false, as does a failed connection.
        /// </summary>
        public static bool DeleteCommentsByDeviceId(string deviceId)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagV2DAL_DeleteCommentsByDeviceId");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("DELETE FROM VariableTagComments ");
                strSql.Append("WHERE DeviceId=@DeviceId");

                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                    SQLiteHelper.MakeSQLiteParameter("@DeviceId",System.Data.DbType.String,deviceId)
                };

                result = (SQLiteHelper.ExecuteSql(strSql.ToString(), parameters) > 0);

                PerfLog.EndSQLTraceLog("VariableTagV2DAL_DeleteCommentsByDeviceId");
            }
            return result;
        }
        #endregion

        #region IsVariableTagDetailsV2Data 是否存在变量表数据

        /// <summary>
        /// 是否存在变量表数据
        /// </summary>
        public static bool IsVariableTagDetailsV2Data()
        {
            // False covers both an empty table and a connection that could not be set.
            bool result = false;
            System.Data.DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("VariableTagDAL_IsVariableTagDetailsV2Data");

                StringBuilder strSql = new StringBuilder();
                strSql.Append(" SELECT * FROM VariableTagDetailsV2");

                dt = SQLiteHelper.GetDataTable(strSql.ToString());
                // Any row counts, including rows flagged IsDeleted, so this can be true while
                // GetActiveDeviceId returns null.
                if (dt != null && dt.Rows.Count > 0)
                {
                    result = true;
                }

                PerfLog.EndSQLTraceLog("VariableTagDAL_IsVariableTagDetailsV2Data");

            }
            return result;
        }

        #endregion
    }
}
