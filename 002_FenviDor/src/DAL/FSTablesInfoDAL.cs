/*
 * Keeps a bookkeeping table, FSTablesInfo, in a project's SQLite database that holds one row per
 * table name with a created time and a last-updated time. CreateTable sets the connection through
 * SQLiteHelper with a given project directory and the flag true, then creates the table if it is
 * missing. Every other method first points SQLiteHelper at DALInit.TempProjectDir with the flag
 * false, then runs parameterized SQL. Read methods return null when the connection cannot be set.
 * Write methods check whether the row exists first, so insert adds only new names while update and
 * delete touch only existing ones.
 */
using System;
using System.Data;
using System.Data.SQLite;

using FenviDor.Utility;

namespace FenviDor.DAL
{
	/// <summary>
	/// FSTablesInfo表数据访问类。
	/// </summary>
	public class FSTablesInfoDAL
	{
		public const string FSTablesInfoTableName = "FSTablesInfo";

		/// <summary>
		/// 新建FSTablesInfo表
		/// </summary>
		/// <param name="projectDir">工程路径</param>
		/// <returns>成功返回true，否则false</returns>
		public static bool CreateTable(string projectDir)
		{
			bool result = false;
			// Returns true once the connection is set, whether the table was just created or
			// already existed, because the result of ExecuteSql is not checked.
			if (SQLiteHelper.SetConnectString(projectDir, true)) {
				if (!DALInit.IsTableExists(FSTablesInfoTableName)) {
					SQLiteHelper.ExecuteSql(@"CREATE TABLE [FSTablesInfo] ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[TableName] VARCHAR[50]  NOT NULL,[CreatedTime] TIMESTAMP  NOT NULL,[UpdatedTime] TIMESTAMP  NOT NULL)");
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// 返回指定表名的记录信息。
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <returns>表数据</returns>
		public static DataTable GetFSTableInfo(string tableName)
		{
			DataTable data = null;
			if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false)) {
				string strSql = "SELECT UpdatedTime FROM FSTablesInfo WHERE TableName = @NAME";
				SQLiteParameter[] pars = new[]{ 
					SQLiteHelper.MakeSQLiteParameter("@NAME", DbType.String, tableName)
				};
				// If SetConnectString fails this is skipped and null is returned. Otherwise the
				// result holds only the UpdatedTime column and is empty when no row matches.
				data = SQLiteHelper.GetDataTable(strSql, pars);
			}
			return data;
		}

		/// <summary>
		/// 返回表名匹配的记录信息。
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <returns>表数据</returns>
		public static DataTable GetFSTableInfos(string tableName)
		{
			DataTable data = null;
			if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false)) {
				// LIKE treats the argument as a pattern, so "Data%" matches both "Data1" and
				// "DataX". With no wildcard it acts like equality, though SQLite's LIKE ignores
				// ASCII case by default.
				string strSql = "SELECT TableName,UpdatedTime FROM FSTablesInfo WHERE TableName LIKE @NAME";
				SQLiteParameter[] pars = new[]{ 
					SQLiteHelper.MakeSQLiteParameter("@NAME", DbType.String, tableName)
				};
				data = SQLiteHelper.GetDataTable(strSql, pars);
			}
			return data;
		}

		/// <summary>
		/// 判断FSTablesInfo中是否已有指定表的记录
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <returns>存在返回true，否则返回false</returns>
		public static bool IsFSTableExist(string tableName)
		{
			bool result = false;
			if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false)) {
				string strSql = "SELECT * FROM FSTablesInfo WHERE TableName = @NAME";
				SQLiteParameter[] pars = new[]{ 
					SQLiteHelper.MakeSQLiteParameter("@NAME", DbType.String, tableName)
				};
				result = (SQLiteHelper.GetSingle(strSql, pars) != null);
			}
			return result;
		}

		/// <summary>
		/// 插入FSTablesInfo
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <returns>成功返回true，否则false</returns>
		public static bool InsertFSTablesInfo(string tableName)
		{
			bool result = false;
			// The existence check stops duplicates, so a second insert with the same name returns
			// false. The table's schema has no unique constraint on TableName.
			if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false) && !IsFSTableExist(tableName)) {
				// Both timestamps come from the same local-time expression, so a new row has
				// CreatedTime equal to UpdatedTime.
				string strSql = @"INSERT INTO FSTablesInfo (TableName, CreatedTime, UpdatedTime) VALUES (@NAME, DateTime(CURRENT_TIMESTAMP,'localtime'), DateTime(CURRENT_TIMESTAMP,'localtime'))";
				SQLiteParameter[] pars = new[]{ 
					SQLiteHelper.MakeSQLiteParameter("@NAME", DbType.String, tableName)
				};
				result = (SQLiteHelper.ExecuteSql(strSql, pars) > 0);
			}
			return result;
		}

		/// <summary>
		/// 更新FSTablesInfo的更新时间
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <returns>成功返回true，否则false</returns>
		public static bool UpdateFSTablesInfo(string tableName)
		{
			bool result = false;
			// Only UpdatedTime changes and CreatedTime keeps its insert value. An unknown name
			// returns false and is not inserted.
			if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false) && IsFSTableExist(tableName)) {
				string strSql = @"UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = @NAME";
				SQLiteParameter[] pars = new[]{ 
					SQLiteHelper.MakeSQLiteParameter("@NAME", DbType.String, tableName)
				};
				result = (SQLiteHelper.ExecuteSql(strSql, pars) > 0);
			}
			return result;
		}

		/// <summary>
		/// 插入或者修改FSTablesInfo
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <returns>成功返回true，否则false</returns>
		public static bool InsertOrUpdateFSTablesInfo(string tableName)
		{
			// The existence check runs here and again inside the chosen method, so each call
			// queries twice. If the row appears or disappears between the two checks, the chosen
			// method returns false.
			if (IsFSTableExist(tableName)) {
				return UpdateFSTablesInfo(tableName);
			} else {
				return InsertFSTablesInfo(tableName);
			}
		}

		/// <summary>
		/// 删除FSTablesInfo
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <returns>成功返回true，否则false</returns>
		public static bool DeleteFSTablesInfo(string tableName)
		{
			bool result = false;
			// Deleting a name that has no row returns false, the same as a failed delete.
			if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false) && IsFSTableExist(tableName)) {
				string strSql = "DELETE FROM FSTablesInfo WHERE TableName = @NAME";
				SQLiteParameter[] pars = new[]{ 
					SQLiteHelper.MakeSQLiteParameter("@NAME", DbType.String, tableName)
				};
				result = (SQLiteHelper.ExecuteSql(strSql, pars) > 0);
			}
			return result;
		}
	}
}
