/*
 * Tracks data samples in two tables of the project's SQLite database: DataSampleInfo holds each
 * sample id once under a primary key, and DataSampleUsedInfo holds (DataSampleId, WindowId) pairs
 * recording which window uses which sample. CreateTable builds both tables for a given project
 * directory; every other method points SQLiteHelper at DALInit.TempProjectDir and does nothing
 * when that fails. Each query is bracketed by PerfLog start and end calls sharing one tag. Samples
 * are added singly or in bulk, usage pairs are added one at a time and removed by window or by
 * sample, and the two list methods return the ids from each table.
 */
using FenviDor.Utility;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;

namespace FenviDor.DAL
{
    public class DataSampleInfoDAL
    {
        /// <summary>
        /// Table names used only for the existence checks; the SQL text repeats them literally.
        /// </summary>
        private const string DataSampleInfoTableName = "DataSampleInfo";
        private const string DataSampleUsedInfoTableName = "DataSampleUsedInfo";

        /// <summary>
        /// 创建表
        /// </summary>
        public static bool CreateTable(string projectDir)
        {
            bool created = false;
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                if (!DALInit.IsTableExists(DataSampleInfoTableName))
                {
                    // DataSampleId is the primary key, so inserting an id already present violates
                    // the constraint.
                    SQLiteHelper.ExecuteSql(@"CREATE TABLE DataSampleInfo ([DataSampleId] NVARCHAR[50]  PRIMARY KEY NOT NULL)");
                }

                if (!DALInit.IsTableExists(DataSampleUsedInfoTableName))
                {
                    // No key here, so the same sample and window pair can be stored more than
                    // once; the delete methods remove every matching copy.
                    SQLiteHelper.ExecuteSql(@"CREATE TABLE DataSampleUsedInfo ([DataSampleId] NVARCHAR[50] NOT NULL,[WindowId] NVARCHAR[50] NOT NULL)");
                }

                created = true;
            }

            return created;
        }

        /// <summary>
        /// 插入DataSample
        /// </summary>
        public static void InsertDataSample(string dataId)
        {
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                // The end call sits after the query with no try/finally, so it is reached only
                // when ExecuteSql returns normally.
                PerfLog.StartSQLTraceLog("DataSampleInfoDAL_InsertDataSample");

                var sql = new StringBuilder();
                sql.Append("INSERT INTO DataSampleInfo");
                sql.Append(" (DataSampleId)");
                sql.Append(" VALUES (@DataSampleId)");

                var parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@DataSampleId", DbType.String, dataId) };
                SQLiteHelper.ExecuteSql(sql.ToString(), parameters);

                PerfLog.EndSQLTraceLog("DataSampleInfoDAL_InsertDataSample");
            }
        }

        /// <summary>
        /// 批量插入DataSample
        /// </summary>
        public static void BulkInsertDataSample(List<string> listId)
        {
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("DataSampleInfoDAL_BulkInsertDataSample");

                var sql = new StringBuilder();
                sql.Append("INSERT INTO DataSampleInfo");
                sql.Append(" (DataSampleId)");
                sql.Append(" VALUES (@DataSampleId)");

                // One single-element parameter array per id, all for the same INSERT text; for ids
                // ["a","b"] the list holds two arrays. A null listId throws in the foreach, and an
                // empty one still calls ExecuteSqlTran with an empty list.
                var paramList = new List<SQLiteParameter[]>();
                foreach (var dataId in listId)
                {
                    var parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@DataSampleId", DbType.String, dataId) };
                    paramList.Add(parameters);
                }

                SQLiteHelper.ExecuteSqlTran(sql.ToString(), paramList);

                PerfLog.EndSQLTraceLog("DataSampleInfoDAL_BulkInsertDataSample");
            }
        }

        /// <summary>
        /// 获取指定DataSampleId的rowid
        /// </summary>
        public static string GetDataSampleByDataId(string dataId)
        {
            // Returns the sample's rowid as text: string.Empty when the connection cannot be set,
            // and null when GetSingle returns null, because of the ?. operator.
            var result = string.Empty;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("DataSampleInfoDAL_GetDataSampleByDataId");

                var sql = new StringBuilder();
                sql.Append(" SELECT rowid FROM DataSampleInfo");
                sql.Append(" WHERE DataSampleId=@DataSampleId");

                var parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@DataSampleId", DbType.String, dataId) };
                result = SQLiteHelper.GetSingle(sql.ToString(), parameters)?.ToString();

                PerfLog.EndSQLTraceLog("DataSampleInfoDAL_GetDataSampleByDataId");
            }

            return result;
        }

        /// <summary>
        /// 查询所有DataSampleId
        /// </summary>
        public static List<string> GetActiveDataId()
        {
            var dataIds = new List<string>();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("DataSampleInfoDAL_GetActiveDataId");

                var sql = new StringBuilder();
                sql.Append("SELECT DataSampleId FROM DataSampleInfo");

                var info = SQLiteHelper.GetDataTable(sql.ToString());
                // A null or empty result yields an empty list, never null.
                if (info != null && info.Rows.Count > 0)
                {
                    foreach (DataRow row in info.Rows)
                    {
                        // Null ids are skipped; no duplicate check is needed because DataSampleId
                        // is the primary key.
                        if (!row.IsNull("DataSampleId"))
                        {
                            dataIds.Add(row["DataSampleId"].ToString());
                        }
                    }
                }

                PerfLog.EndSQLTraceLog("DataSampleInfoDAL_GetActiveDataId");
            }

            return dataIds;
        }

        /// <summary>
        /// 插入DataSampleUsed
        /// </summary>
        public static void InsertDataSampleUsed(string dataId, string windowId)
        {
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("DataSampleInfoDAL_InsertDataSampleUsed");

                var sql = new StringBuilder();
                sql.Append("INSERT INTO DataSampleUsedInfo");
                sql.Append(" (DataSampleId,WindowId)");
                sql.Append(" VALUES (@DataSampleId,@WindowId)");

                // The pair is stored as given; there is no foreign key to DataSampleInfo, so
                // dataId need not be present there.
                var parameters = new[]
                                 {
                                     SQLiteHelper.MakeSQLiteParameter("@DataSampleId", DbType.String, dataId),
                                     SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, windowId),
                                 };
                SQLiteHelper.ExecuteSql(sql.ToString(), parameters);

                PerfLog.EndSQLTraceLog("DataSampleInfoDAL_InsertDataSampleUsed");
            }
        }

        /// <summary>
        /// 删除指定的DataSampleUsed
        /// </summary>
        public static void DeleteDataSampleUsedInfoByWindowId(string windowId)
        {
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("DataSampleInfoDAL_DeleteDataSampleUsedInfoByWindowId");

                var sql = new StringBuilder();
                sql.Append("DELETE FROM DataSampleUsedInfo");
                // Removes every pair for this window whatever the sample, e.g. pairs (A,w1),
                // (B,w1), (A,w2) deleted for w1 leave only (A,w2).
                sql.Append(" WHERE WindowId=@WindowId");

                var parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, windowId) };
                SQLiteHelper.ExecuteSql(sql.ToString(), parameters);

                PerfLog.EndSQLTraceLog("DataSampleInfoDAL_DeleteDataSampleUsedInfoByWindowId");
            }
        }

        /// <summary>
        /// 删除指定的DataSampleUsed
        /// </summary>
        public static void DeleteDataSampleUsedInfoByDataId(string dataId)
        {
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("DataSampleInfoDAL_DeleteDataSampleUsedInfoByDataId");

                var sql = new StringBuilder();
                sql.Append("DELETE FROM DataSampleUsedInfo");
                // Removes every pair for this sample across all windows, leaving its
                // DataSampleInfo row in place.
                sql.Append(" WHERE DataSampleId=@DataSampleId");

                var parameters = new[] { SQLiteHelper.MakeSQLiteParameter("@DataSampleId", DbType.String, dataId) };
                SQLiteHelper.ExecuteSql(sql.ToString(), parameters);

                PerfLog.EndSQLTraceLog("DataSampleInfoDAL_DeleteDataSampleUsedInfoByDataId");
            }
        }

        /// <summary>
        /// 查询所有已使用的DataSampleId
        /// </summary>
        public static List<string> GetActiveDataSampleId()
        {
            var dataIds = new List<string>();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("DataSampleInfoDAL_GetActiveDataSampleId");

                var sql = new StringBuilder();
                // Reads ids from the usage table, not DataSampleInfo, so only samples with at
                // least one window pair are listed.
                sql.Append("SELECT DataSampleId FROM DataSampleUsedInfo");

                var info = SQLiteHelper.GetDataTable(sql.ToString());
                if (info != null && info.Rows.Count > 0)
                {
                    foreach (DataRow row in info.Rows)
                    {
                        // Keeps each id once, in first-seen order: rows (A,w1), (A,w2), (B,w1)
                        // give [A, B]; List.Contains scans the list linearly for every row.
                        if (!row.IsNull("DataSampleId") && !dataIds.Contains(row["DataSampleId"].ToString()))
                        {
                            dataIds.Add(row["DataSampleId"].ToString());
                        }
                    }
                }

                PerfLog.EndSQLTraceLog("DataSampleInfoDAL_GetActiveDataSampleId");
            }

            return dataIds;
        }
    }
}
