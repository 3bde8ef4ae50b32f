using System;
using System.IO;
using FenviDor.Utility;
using System.Data.SQLite;
using System.Data;
using ContinuousLinq;

namespace FenviDor.DAL
{
    /// <summary>
    /// Class DALInit
    /// </summary>
    public class DALInit
    {
        /// <summary>
        /// Gets the temporary project dir.
        /// </summary>
        /// <value>The temporary project dir.</value>
        public static string TempProjectDir { get; private set; }

        /// <summary>
        /// 初始化DB文件到工程文件夹下
        /// </summary>
        /// <param name="projectDir">The project dir.</param>
        /// <returns><c>true</c> if the tables were created, <c>false</c> otherwise.</returns>
        public static bool InitDBFile(string projectDir)
        {
            bool ret = false;

            // Tables are created only when the project has no database file. If the file already
            // exists, the method returns false and leaves TempProjectDir unchanged, so the caller
            // must call SetProjectDir itself.
            if (!File.Exists(SQLiteHelper.FileName(projectDir)))
            {
                ret = CreateTables(projectDir);

                if (ret)
                {
                    // TempProjectDir is set only after the tables exist. Every BuildCacheDAL
                    // method except CreateTable opens against it.
                    SetProjectDir(projectDir);
                }
            }            

            return ret;
        }

        /// <summary>
        /// Sets the project dir.
        /// </summary>
        /// <param name="projectDir">The project dir.</param>
        public static void SetProjectDir(string projectDir)
        {
            TempProjectDir = projectDir;
        }

        /// <summary>
        /// Creates the tables.
        /// </summary>
        /// <param name="projectDir">The project dir.</param>
        /// <returns>Always <c>true</c>.</returns>
        public static bool CreateTables(string projectDir)
        {
            // The calls run in this order, their results are ignored, and true is always returned.
            OperationRecordDAL.CreateTable(projectDir);
            OPCUAServerDAL.CreateTable(projectDir);
            BuildCacheDAL.CreateTable(projectDir);
            StringTableDAL.CreateTable(projectDir);
            FSTablesInfoDAL.CreateTable(projectDir);
            // This step comes after OperationRecordDAL.CreateTable, because SQLite needs a
            // trigger's table to exist before CREATE TRIGGER.
            OperationRecordDAL.CreateTrigger(projectDir);
            RecipeFunctionDAL.CreateTable(projectDir);
            DataSampleInfoDAL.CreateTable(projectDir);
            PaymentDAL.CreateTable(projectDir);
            BuildModeTypeDAL.CreateTable(projectDir);
            HMIBrandTypeDAL.CreateTable(projectDir);

            return true;
        }

        /// <summary>
        /// Determines whether [is table exists] [the specified table name].
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns><c>true</c> if [is table exists] [the specified table name]; otherwise, <c>false</c>.</returns>
        public static bool IsTableExists(string tableName)
        {
            // No connection string is set here; the query runs on the one set last. The name is
            // compared with =, so its case must match the stored table name.
            string sql = "SELECT * FROM sqlite_master WHERE type='table' AND NAME = @TABLE_NAME";

            SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME", DbType.String, tableName)                        
                    };

            return SQLiteHelper.GetSingle(sql, paramArray) != null;
        }

        /// <summary>
        /// Determines whether the specified table name is column exists.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <returns><c>true</c> if [is column exists] [the specified table name]; otherwise, <c>false</c>.</returns>
        public static bool IsColumnExists(string tableName, string columnName)
        {
            // LIKE treats brackets as plain characters. The column is found by its bracketed name
            // anywhere in the table's CREATE text, so HasMacro is searched as '%[HasMacro]%'. A
            // column declared without brackets is not found, and LIKE ignores ASCII case.
            string sql = "SELECT * FROM sqlite_master WHERE type='table' AND NAME = @TABLE_NAME AND SQL LIKE '%[' || @COLUMN_NAME || ']%'";

            SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME", DbType.String, tableName),
                        SQLiteHelper.MakeSQLiteParameter("@COLUMN_NAME", DbType.String, columnName)
                    };

            return SQLiteHelper.GetSingle(sql, paramArray) != null;
        }

        /// <summary>
        /// Determines whether [is trigger exists] [the specified table name].
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="triggerName">Name of the trigger.</param>
        /// <returns><c>true</c> if [is trigger exists] [the specified table name]; otherwise, <c>false</c>.</returns>
        public static bool IsTriggerExists(string tableName, string triggerName)
        {
            // Both the trigger name and the table it belongs to must match.
            string sql = "SELECT * FROM sqlite_master WHERE type = 'trigger' AND name = @TRIGGER_NAME AND tbl_name = @TABLE_NAME";
            SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME", DbType.String, tableName),
                        SQLiteHelper.MakeSQLiteParameter("@TRIGGER_NAME", DbType.String, triggerName)
                    };

            return SQLiteHelper.GetSingle(sql, paramArray) != null;
        }

        /// <summary>
        /// Gets the create trigger SQL.
        /// </summary>
        /// <param name="triggerName">Name of the trigger.</param>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="triggerLogic">The trigger logic.</param>
        /// <returns>The CREATE TRIGGER statement.</returns>
        public static string GetCreateTriggerSQL(string triggerName, string eventName, string tableName, string triggerLogic)
        {
            // The arguments go into the statement as raw text, not as parameters. ("trg",
            // "INSERT", "T", "UPDATE X SET a = 1") gives "CREATE TRIGGER trg AFTER INSERT ON T
            // BEGIN UPDATE X SET a = 1; END;".
            return string.Format("CREATE TRIGGER {0} AFTER {1} ON {2} BEGIN {3}; END;", triggerName, eventName, tableName, triggerLogic);
        }

        /// <summary>
        /// Vacuums the db.
        /// </summary>
        public static void VacuumDB()
        {
            // This runs on the connection string set last. SQLite refuses VACUUM while a
            // transaction is open.
            SQLiteHelper.ExecuteSql("VACUUM");
        }        
    }
}
