using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace FenviDor.Utility
{
    /// <summary>
    /// Access to the project's SQLite database (HMI\System\fs2.s3db in the project folder): the callers first
    /// point it at a project with SetConnectString, then run their statements against it.
    /// </summary>
    public static class SQLiteHelper
    {
        /// <summary>
        /// File name of the database in a project folder.
        /// </summary>
        public const string SQLiteFileName = @"HMI\System\fs2.s3db";

        private static string connectionString;

        /// <summary>
        /// Points the helper at the database of projectDir. Without isCreate a missing file is not
        /// made: the result is false and the helper keeps its former database.
        /// </summary>
        public static bool SetConnectString(string projectDir, bool isCreate = false)
        {
            if (string.IsNullOrEmpty(projectDir) || !Directory.Exists(projectDir))
            {
                return false;
            }

            var fileName = FileName(projectDir);
            if (!isCreate && !File.Exists(fileName))
            {
                return false;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            connectionString = new SQLiteConnectionStringBuilder { DataSource = fileName }.ConnectionString;
            return true;
        }

        public static bool IsDBFileExist(string projectDir)
        {
            return !string.IsNullOrEmpty(projectDir) && File.Exists(FileName(projectDir));
        }

        /// <summary>
        /// The database of projectDir, with the separators of this system (the native library maps no path).
        /// </summary>
        public static string FileName(string projectDir)
        {
            return Path.Combine(projectDir, SQLiteFileName.Replace('\\', Path.DirectorySeparatorChar));
        }

        public static SQLiteParameter MakeSQLiteParameter(string name, DbType type, object value)
        {
            return new SQLiteParameter(name, type) { Value = value };
        }

        /// <summary>
        /// Runs a statement; the number of rows it changed.
        /// </summary>
        public static int ExecuteSql(string sql, params SQLiteParameter[] parameters)
        {
            using (var connection = Open())
            using (var command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The first column of the first row, or null where there is no row or the value is NULL.
        /// </summary>
        public static object GetSingle(string sql, params SQLiteParameter[] parameters)
        {
            using (var connection = Open())
            using (var command = CreateCommand(connection, sql, parameters))
            {
                var value = command.ExecuteScalar();
                return value == null || value is System.DBNull ? null : value;
            }
        }

        public static bool Exists(string sql, params SQLiteParameter[] parameters)
        {
            return GetSingle(sql, parameters) != null;
        }

        public static DataTable GetDataTable(string sql, params SQLiteParameter[] parameters)
        {
            using (var connection = Open())
            {
                return Fill(connection, sql, parameters);
            }
        }

        /// <summary>
        /// Reads from the database of another connection string (another project's file); the helper's own
        /// connection string is left as it is.
        /// </summary>
        public static DataTable GetDataTable(string sql, string connectionString, params SQLiteParameter[] parameters)
        {
            using (var connection = new SQLiteConnection(connectionString))
            {
                return Fill(connection, sql, parameters);
            }
        }

        private static DataTable Fill(SQLiteConnection connection, string sql, SQLiteParameter[] parameters)
        {
            using (var command = CreateCommand(connection, sql, parameters))
            using (var adapter = new SQLiteDataAdapter(command))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// Runs one statement once for each set of parameters, all in one transaction.
        /// </summary>
        public static void ExecuteSqlTran(string sql, List<SQLiteParameter[]> parameterSets)
        {
            var statements = new List<KeyValuePair<string, SQLiteParameter[]>>();
            foreach (var parameters in parameterSets)
            {
                statements.Add(new KeyValuePair<string, SQLiteParameter[]>(sql, parameters));
            }

            ExecuteSqlTran(statements);
        }

        /// <summary>
        /// Runs the statements in one transaction.
        /// </summary>
        public static void ExecuteSqlTran(List<string> sqls)
        {
            var statements = new List<KeyValuePair<string, SQLiteParameter[]>>();
            foreach (var sql in sqls)
            {
                statements.Add(new KeyValuePair<string, SQLiteParameter[]>(sql, null));
            }

            ExecuteSqlTran(statements);
        }

        /// <summary>
        /// Runs each statement with its parameters in one transaction; on an error none stays.
        /// </summary>
        public static void ExecuteSqlTran(List<KeyValuePair<string, SQLiteParameter[]>> statements)
        {
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var statement in statements)
                {
                    using (var command = CreateCommand(connection, statement.Key, statement.Value))
                    {
                        command.Transaction = transaction;
                        command.ExecuteNonQuery();
                    }
                }

                transaction.Commit();
            }
        }

        private static SQLiteConnection Open()
        {
            var connection = new SQLiteConnection(connectionString);
            connection.Open();
            return connection;
        }

        private static SQLiteCommand CreateCommand(SQLiteConnection connection, string sql, SQLiteParameter[] parameters)
        {
            var command = new SQLiteCommand(sql, connection);
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    // A parameter object belongs to one command at a time; a copy lets the caller
                    // use its array again.
                    command.Parameters.Add(parameter.Clone());
                }
            }

            return command;
        }
    }
}
