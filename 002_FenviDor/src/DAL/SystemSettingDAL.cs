/*
 * Stores and reads key/value settings in the SystemSetting table of a project's SQLite database.
 * CreateTable takes an explicit project directory and creates the table if it is missing. The
 * other methods first point SQLiteHelper at DALInit.TempProjectDir, and skip the query and return
 * their default when that call reports failure. Keys and values are passed as SQL parameters, and
 * each query runs inside a PerfLog SQL trace start/end pair under its own label. The table has no
 * key constraint, so keeping one row per ParameterKey depends on callers checking
 * IsSystemSettingExists before InsertSystemSetting.
 */
using System;
using System.Data.SQLite;
using System.Text;
using FenviDor.Utility;
using FenviDor.DAL;

namespace FenviDor.DAL
{
    public class SystemSettingDAL
    {
        #region Const
        public const string SettingKeyMigradeVariableTagV2 = "MigradeVariableTagV2";
        public const string VariableTagIndexFixCommand = "VariableTagIndexFixCommand";      //变量表索引修复命令
        public static bool isRunChange6300 = false;//是否是完成运行变量迁移到变量的updatechange6300标记

        public const string SystemSettingTableName = "SystemSetting";
        #endregion
        #region CreateTable  创建表
        /// <summary>
        /// 创建表
        /// </summary>
        public static bool CreateTable(string projectDir)
        {
            bool result = false;
            // The directory comes from the caller and the second argument is true here, unlike the
            // false passed by every other method; if the call fails the method returns false and
            // nothing is created.
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                // Checking first makes CreateTable repeatable: on an existing database the table
                // and its rows are left as they are and the method still returns true.
                if (!DALInit.IsTableExists(SystemSettingTableName))
                {
                    // Neither column is a key, so two rows may share a ParameterKey, and NOT NULL
                    // means a null key or value cannot be stored; SQLite reads the declared 255
                    // length only as type affinity.
                    string strCreateTableCellGProperty = "CREATE TABLE SystemSetting ([ParameterKey] VARCHAR[255] NOT NULL,[ParameterValue] VARCHAR[255]  NOT NULL)";
                    SQLiteHelper.ExecuteSql(strCreateTableCellGProperty);
                }
                result = true;
            }
            return result;
        }
        #endregion
        #region IsSystemSettingExists 系统设置是否存在
        /// <summary>
        /// 系统设置是否存在
        /// </summary>
        public static bool IsSystemSettingExists(string pareKey)
        {
            bool isExists = false;
            // If the connection cannot be set the answer is false, the same as for a key that is
            // not stored.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("SystemSettingDAL_IsSystemSettingExists");

                string strsql = "SELECT ParameterKey FROM SystemSetting WHERE ParameterKey = @ParameterKey";

                SQLiteParameter[] parameter = new SQLiteParameter[]
                {
                    SQLiteHelper.MakeSQLiteParameter("@ParameterKey",System.Data.DbType.String,pareKey)
                };

                // Only whether a cell comes back matters; the selected column is the key itself,
                // so any matching row makes this true.
                isExists = (SQLiteHelper.GetSingle(strsql, parameter) != null);

                PerfLog.EndSQLTraceLog("SystemSettingDAL_IsSystemSettingExists");
            }
            return isExists;
        }
        #endregion
        #region InsertSystemSetting  插入一条系统设置数据

        /// <summary>
        /// 插入一条系统设置数据
        /// </summary>
        public static bool InsertSystemSetting(string paraKey, string paraValue)
        {
            // No existence check is made here, so inserting a key that is already present adds a
            // second row with the same ParameterKey.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("SystemSettingDAL_InsertSystemSetting");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("INSERT INTO SystemSetting");
                strSql.Append(" (ParameterKey,ParameterValue)");
                strSql.Append(" VALUES (@ParameterKey,@ParameterValue)");

                SQLiteParameter[] parameters = new SQLiteParameter[]
				{
					SQLiteHelper.MakeSQLiteParameter("@ParameterKey", System.Data.DbType.String, paraKey),
					SQLiteHelper.MakeSQLiteParameter("@ParameterValue", System.Data.DbType.String, paraValue)
				};

                SQLiteHelper.ExecuteSql(strSql.ToString(), parameters);

                PerfLog.EndSQLTraceLog("SystemSettingDAL_InsertSystemSetting");

            }
            return false;
        }
        #endregion
        #region GetSystemSettingByKey   通过设置Key获取设置内容
        /// <summary>
        /// 通过设置Key获取设置内容
        /// </summary>
        /// <param name="pareKey">设置Key</param>
        /// <returns>设置内容</returns>
        public static string GetSystemSettingByKey(string pareKey)
        {
            // An empty string is what comes back when the connection cannot be set.
            string result = "";
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("SystemSettingDAL_GetSystemSettingByKey");

                string strsql = "SELECT ParameterValue FROM SystemSetting WHERE ParameterKey = @ParameterKey";

                SQLiteParameter[] parameter = new SQLiteParameter[]
                {
                    SQLiteHelper.MakeSQLiteParameter("@ParameterKey",System.Data.DbType.String,pareKey)
                };

                object cell = SQLiteHelper.GetSingle(strsql, parameter);
                // With no matching row the cell is null and so is the returned string, which
                // differs from the "" returned on connection failure; callers need to handle both.
                result = cell?.ToString();

                PerfLog.EndSQLTraceLog("SystemSettingDAL_GetSystemSettingByKey");
            }
            return result;
        }
        #endregion
        #region UpdateSystemSetting 更新系统设置
        /// <summary>
        /// 更新系统设置
        /// </summary>
        public static bool UpdateSystemSetting(string paraKey, string paraValue)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("SystemSettingDAL_UpdateSystemSetting");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("UPDATE SystemSetting");
                strSql.Append(" SET ParameterValue=@ParameterValue");
                strSql.Append(" WHERE ParameterKey=@ParameterKey");

                SQLiteParameter[] parameters = new SQLiteParameter[]
				{
					SQLiteHelper.MakeSQLiteParameter("@ParameterKey", System.Data.DbType.String, paraKey),
					SQLiteHelper.MakeSQLiteParameter("@ParameterValue", System.Data.DbType.String, paraValue)
				};

                // True only when at least one row changed; a key with no row yields false and no
                // row is created, so a missing setting has to be added with InsertSystemSetting.
                // Every row sharing the key receives the new value.
                result = (SQLiteHelper.ExecuteSql(strSql.ToString(), parameters) > 0);

                PerfLog.EndSQLTraceLog("SystemSettingDAL_UpdateSystemSetting");

            }
            return result;
        }
        #endregion
        #region DeleteSystemSetting 删除系统设置
        /// <summary>
        /// 删除系统设置
        /// </summary>
        public static bool DeleteSystemSetting(string paraKey)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("SystemSettingDAL_DeleteSystemSetting");

                StringBuilder strSql = new StringBuilder();
                strSql.Append("DELETE FROM SystemSetting");
                strSql.Append(" WHERE ParameterKey=@ParameterKey");

                SQLiteParameter[] parameters = new SQLiteParameter[]
				{
					SQLiteHelper.MakeSQLiteParameter("@ParameterKey", System.Data.DbType.String, paraKey)
				};

                // False both when the key was absent and when the connection could not be set.
                result = (SQLiteHelper.ExecuteSql(strSql.ToString(), parameters) > 0);

                PerfLog.EndSQLTraceLog("SystemSettingDAL_DeleteSystemSetting");
            }
            return result;
        }
        #endregion
    }
}
