using System;
using System.Data;
using System.Data.SQLite;

using FenviDor.Utility;

namespace FenviDor.DAL
{
	/// <summary>
	/// 国际化（AI翻译）数据访问类：把翻译后的数据库副本中的表复制回工程数据库。
	/// </summary>
	public class InternationalDAL
	{
		/// <summary>
		/// The table whose texts the translation changes in the database copy: the alarm and event
		/// texts (LanguageTextA..H), the only table the translation command reads from it.
		/// </summary>
		public const string InternationalInfoTableName = AlarmAndEventInfoDAL.AlarmAndEventDetailInfoTableName;

		/// <summary>
		/// 把源数据库中的翻译表复制到目标数据库
		/// </summary>
		/// <param name="targetDbFile">目标数据库文件（工程的数据库）</param>
		/// <param name="sourceDbFile">源数据库文件（翻译后的副本）</param>
		/// <remarks>
		/// The target's rows of the table are replaced by the source's in one transaction, so the
		/// target keeps its own table definition and triggers; on an error the target is left as it was.
		/// </remarks>
		public static void CopyTableToDatabase(string targetDbFile, string sourceDbFile)
		{
			if (string.IsNullOrEmpty(targetDbFile) || !System.IO.File.Exists(targetDbFile))
			{
				throw new System.IO.FileNotFoundException("The target database does not exist.", targetDbFile);
			}
			if (string.IsNullOrEmpty(sourceDbFile) || !System.IO.File.Exists(sourceDbFile))
			{
				throw new System.IO.FileNotFoundException("The source database does not exist.", sourceDbFile);
			}

			using (var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = targetDbFile }.ConnectionString))
			{
				connection.Open();
				// ATTACH is not allowed inside a transaction: the source is attached first.
				using (var attach = new SQLiteCommand("ATTACH DATABASE @Source AS src", connection))
				{
					attach.Parameters.Add(SQLiteHelper.MakeSQLiteParameter("@Source", DbType.String, sourceDbFile));
					attach.ExecuteNonQuery();
				}
				try
				{
					using (var transaction = connection.BeginTransaction())
					{
						foreach (var sql in new[]
						                    {
							                    "DELETE FROM main.[" + InternationalInfoTableName + "]",
							                    "INSERT INTO main.[" + InternationalInfoTableName + "] SELECT * FROM src.[" + InternationalInfoTableName + "]"
						                    })
						{
							using (var command = new SQLiteCommand(sql, connection, transaction))
							{
								command.ExecuteNonQuery();
							}
						}
						transaction.Commit();
					}
				}
				finally
				{
					using (var detach = new SQLiteCommand("DETACH DATABASE src", connection))
					{
						detach.ExecuteNonQuery();
					}
				}
			}
		}
	}
}
