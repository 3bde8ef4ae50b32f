/*
 * Reads and writes named string tables in SQLite. StringTableInfo holds one row per table name
 * with an AUTOINCREMENT Id, and StringTableContent holds one text row per table Id, string Id and
 * language serial number. CreateTable and CreateTrigger build the two tables and their INSERT,
 * UPDATE and DELETE triggers for a given project directory. Most other methods first point
 * SQLiteHelper at DALInit.TempProjectDir and fall back to false, null, 0, "0" or an empty string
 * when that fails. Methods taking a table name either join the two tables or look up the Id first,
 * and deleting a table clears its content before its info row. The static languageCount is written
 * by GetStringTableCountTotleByTableName and read by GetStringTableContentByTableNameAndIndex, so
 * a table must be counted before it is paged.
 */
using FenviDor.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;
using FenviDor.DBModel;

namespace FenviDor.DAL
{
    /// <summary>
    /// 文字列テーブル操作クラス
    /// </summary>
    public class StringTableDAL
    {
        /// <summary>
        /// Number of language rows assumed per string when paging. It starts at 1 and is
        /// overwritten by GetStringTableCountTotleByTableName with the highest LanguageSN found,
        /// never below 1. GetStringTableContentByTableNameAndIndex reads it to turn a page of
        /// strings into a page of rows. Being static, it holds the value from whichever table was
        /// counted last, for every caller.
        /// </summary>
        private static int languageCount = 1;
        #region 文字列テーブルデータベースの作成

        /// <summary>
       /// 文字列テーブルデータベースの作成
       /// </summary>
       /// <returns>Flase or True</returns>
        public static bool CreateTable(string projectDir)
        {
            // Stays false only when SetConnectString fails, in which case neither table is checked
            // or created.
            bool createDatabaseFlag = false;

            // Unlike the data methods, this connects with true as the second argument and uses the
            // projectDir passed in, not DALInit.TempProjectDir.
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                #region 文字列テーブル情報テーブルを作成
                // Each table is created only when missing, so calling this again on an existing
                // database leaves its schema and rows as they are.
                if (!DALInit.IsTableExists(StringTableInfoTableName))
                {
                    // One row per named string table; Id is the value that
                    // StringTableContent.TableId refers to.
                    string createStringTableInfoTableSql = "CREATE TABLE [StringTableInfo] ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL, [TableName] NVARCHAR(50)  NOT NULL)";
                    SQLiteHelper.ExecuteSql(createStringTableInfoTableSql);
                }
                #endregion

                #region 文字列テーブル内容テーブルを作成
                if (!DALInit.IsTableExists(StringTableContentTableName))
                {
                    // One row per table, string id and language. Nothing in this schema makes
                    // (TableId, StringId, LanguageSN) unique, and no foreign key ties TableId to
                    // StringTableInfo. Callers therefore check for existing rows themselves, and
                    // content rows are removed explicitly when a table is deleted.
                    string createStringTableContentTableSql = "CREATE TABLE [StringTableContent] ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL, [TableId] INTEGER  NOT NULL, [StringId] INTEGER  NOT NULL, [LanguageSN] INTEGER  NOT NULL, [LanguageText] TEXT  NOT NULL)";
                    SQLiteHelper.ExecuteSql(createStringTableContentTableSql);
                }
                #endregion

                createDatabaseFlag = true;
            }

            // This is true once the connection is set, even if the tables were already there.
            return createDatabaseFlag;
        }
        #endregion

        #region テーブルのトリガーを作成する
        /// <summary>
        /// テーブルのトリガーを作成する
        /// </summary>
        /// <returns>Flase or True</returns>
        public static bool CreateTrigger(string projectDir)
        {
            #region 文字列テーブル情報テーブルにトリガーを作成する
            // Six triggers are built, one per INSERT, UPDATE and DELETE on each of the two tables.
            // Each runs an UPDATE that sets UpdatedTime in FSTablesInfo to the local current time
            // for the row whose TableName matches the changed table.
            bool createTriggerFlag = false;

            // Connects with false as the second argument, like the data methods. CreateTable must
            // have run first, because a trigger can only be attached to a table that already
            // exists.
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // The trigger name is the table name plus the action, for example
                // StringTableInfoInsertTrigger. The existence check uses that same name, so a
                // rerun skips triggers that are already present.
                if (!(DALInit.IsTriggerExists(StringTableInfoTableName, StringTableInfoTableName + "InsertTrigger")))//新規追加されたトリガーの作成
                {
                    string createInsertTrigger = DALInit.GetCreateTriggerSQL(StringTableInfoTableName + "InsertTrigger", "INSERT", StringTableInfoTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = '" + StringTableInfoTableName + "'");

                    SQLiteHelper.ExecuteSql(createInsertTrigger);
                }

                if (!(DALInit.IsTriggerExists(StringTableInfoTableName, StringTableInfoTableName + "UpdateTrigger")))//update更改したのトリガー内容
                {
                    string createStringInsertTrigger = DALInit.GetCreateTriggerSQL(StringTableInfoTableName + "UpdateTrigger", "UPDATE", StringTableInfoTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = '" + StringTableInfoTableName + "'");
                    SQLiteHelper.ExecuteSql(createStringInsertTrigger);
                }

                if (!(DALInit.IsTriggerExists(StringTableInfoTableName, StringTableInfoTableName + "DeleteTrigger")))//削除されたトリガーの作成
                {
                    string createDeleteTrigger = DALInit.GetCreateTriggerSQL(StringTableInfoTableName + "DeleteTrigger", "DELETE", StringTableInfoTableName,
                         "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = '" + StringTableInfoTableName + "'");

                    SQLiteHelper.ExecuteSql(createDeleteTrigger);
                }

                #endregion

                #region 文字列テーブル内容テーブルにトリガーを作成する

                // The same three triggers for the content table. Their bodies stamp the
                // FSTablesInfo row named StringTableContent, so edits to content and edits to
                // table names are tracked as two separate timestamps.
                if (!(DALInit.IsTriggerExists(StringTableContentTableName, StringTableContentTableName + "InsertTrigger")))//新規追加されたトリガーの作成
                {
                    string createInsertTrigger = DALInit.GetCreateTriggerSQL(StringTableContentTableName + "InsertTrigger", "INSERT", StringTableContentTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = '" + StringTableContentTableName + "'");

                    SQLiteHelper.ExecuteSql(createInsertTrigger);
                }

                if (!(DALInit.IsTriggerExists(StringTableContentTableName, StringTableContentTableName + "UpdateTrigger")))//update更改したのトリガー内容
                {
                    string createStringInsertTrigger = DALInit.GetCreateTriggerSQL(StringTableContentTableName + "UpdateTrigger", "UPDATE", StringTableContentTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = '" + StringTableContentTableName + "'");
                    SQLiteHelper.ExecuteSql(createStringInsertTrigger);
                }

                if (!(DALInit.IsTriggerExists(StringTableContentTableName, StringTableContentTableName + "DeleteTrigger")))//削除されたトリガーの作成
                {
                    string createDeleteTrigger = DALInit.GetCreateTriggerSQL(StringTableContentTableName + "DeleteTrigger", "DELETE", StringTableContentTableName,
                         "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = '" + StringTableContentTableName + "'");

                    SQLiteHelper.ExecuteSql(createDeleteTrigger);
                }
                #endregion

                // True means the connection was set; it does not report whether any trigger was
                // newly created.
                createTriggerFlag = true;
            }

            return createTriggerFlag;
        }
        #endregion

        #region 異なるクラスで共有する定数

        /// <summary>
        /// CreateTable, CreateTrigger and their existence checks use these names. The SQL strings
        /// elsewhere in this class spell the table names out literally, so changing a constant
        /// alone does not change those queries.
        /// </summary>
        public const string StringTableInfoTableName = "StringTableInfo";
        public const string StringTableContentTableName = "StringTableContent";

        #endregion

        #region 文字列情報テーブル操作

        /// <summary>
        /// 指定する名前で文字列テーブルの情報を取得する
        /// </summary>
        /// <param name="tableName">対象文字列テーブルの名前</param>
        /// <returns>対象文字列テーブルは存在するかどうか</returns>
        public static bool IsStringTableExist(string tableName)
        {
            bool info = false;

            // Sets the connection to DALInit.TempProjectDir before querying; when SetConnectString
            // returns false, the method returns false without running the query.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Start and end calls use the same label to bracket the timed query.
                PerfLog.StartSQLTraceLog("StringTableDAL_IsStringTableExist");

                string cmdText = "SELECT * FROM StringTableInfo WHERE TableName = @TABLE_NAME";
                SQLiteParameter[] parameters = new SQLiteParameter[]{
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME",DbType.String,tableName)
                };

                // The lookup is by exact TableName through a bound parameter. The result is true
                // whenever GetSingle returns anything other than null.
                info = SQLiteHelper.GetSingle(cmdText, parameters) != null;

                PerfLog.EndSQLTraceLog("StringTableDAL_IsStringTableExist");
            }

            return info;
        }

        /// <summary>
        /// 文字列テーブルの名前情報を取得する
        /// </summary>
        /// <returns>文字列テーブルの名前に関するデータ</returns>
        public static DataTable GetStringTableName()
        {
            // Stays null if the connection cannot be set, so callers must tell that case apart
            // from an empty set of names.
            DataTable StringTableName = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_GetStringTableName");
                // No ORDER BY is given, so the names come back in whatever order SQLite returns
                // them.
                StringTableName = SQLiteHelper.GetDataTable("SELECT TableName FROM StringTableInfo");
                PerfLog.EndSQLTraceLog("StringTableDAL_GetStringTableName");
            }

            return StringTableName;
        }

        /// <summary>
        /// 文字列テーブルの名前を通して文字列テーブルのIdを取得する
        /// </summary>
        /// <param name="tableName">指定する文字列テーブルの名前</param>
        /// <returns>文字列テーブルのIdを取得する</returns>
        public static int GetStringTableIdByName(string tableName)
        {
            // This method does not call SetConnectString, so it queries whatever connection an
            // earlier call set. DeleteStringTableContentByTableName calls it right after setting
            // the connection to DALInit.TempProjectDir.
            PerfLog.StartSQLTraceLog("StringTableDAL_GetStringTableIdByName");
            string cmdText = "SELECT Id FROM StringTableInfo WHERE TableName = @TABLE_NAME";
            SQLiteParameter[] parameters =
            {
                SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME", DbType.String, tableName)
            };
            object value = SQLiteHelper.GetSingle(cmdText, parameters);
            int result=0;
            // A missing row gives null, which becomes "0" and so 0; a value that does not parse
            // also leaves result at 0. For example, a stored Id of 7 comes back as "7" and parses
            // to 7.
            int.TryParse((value == null ? "0" : value.ToString()),out result);
            PerfLog.EndSQLTraceLog("StringTableDAL_GetStringTableIdByName");

            return result;
        }

        /// <summary>
        /// 文字列テーブルのIdを通して文字列テーブルの名前を取得する
        /// </summary>
        /// <param name="tableId">指定する文字列テーブルのId</param>
        /// <returns>指定する文字列テーブルの名前</returns>
        public static string GetStringTableNameById(int tableId)
        {
            // Like GetStringTableIdByName, this runs against the connection last set by another
            // call.
            PerfLog.StartSQLTraceLog("StringTableDAL_GetStringTableNameById");

            string cmdText = "SELECT TableName FROM StringTableInfo WHERE Id = @ID";
            SQLiteParameter[] parameters =
            {
                SQLiteHelper.MakeSQLiteParameter("@ID", DbType.Int32, tableId)
            };
            object value = SQLiteHelper.GetSingle(cmdText, parameters);
            PerfLog.EndSQLTraceLog("StringTableDAL_GetStringTableNameById");

            // An unknown Id yields null rather than an empty string.
            if (value == null)
            {
                return null;
            }
            else
            {
                return value.ToString();
            }
        }


        /// <summary>
        /// 文字列テーブルに文字列情報のレコードを追加する
        /// </summary>
        /// <param name="tableName">新規追加する文字列テーブルの名前</param>
        /// <returns>True or False</returns>
        public static bool InsertStringTableInfo(string tableName)
        {
            bool insertFlag = false;

            // The connection is set here and again inside IsStringTableExist.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // An existing name counts as success: the flag becomes true and the insert is
                // skipped, so this method never adds the same name twice.
                insertFlag = IsStringTableExist(tableName);

                if (!insertFlag)
                {
                    PerfLog.StartSQLTraceLog("StringTableDAL_InsertStringTableInfo");

                    string cmdText = "INSERT INTO StringTableInfo (TableName) VALUES (@TABLE_NAME)";
                    SQLiteParameter[] InfoParameters =
                    {
                        SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME",DbType.String,tableName)
                    };

                    // True when one row was written. The new Id comes from AUTOINCREMENT and can
                    // be read back with GetStringTableIdByName.
                    insertFlag = SQLiteHelper.ExecuteSql(cmdText, InfoParameters) > 0;

                    PerfLog.EndSQLTraceLog("StringTableDAL_InsertStringTableInfo");
                }
            }

            return insertFlag;
        }

        /// <summary>
        /// 文字列テーブルのレコードを削除する
        /// </summary>
        /// <param name="tableName">削除する文字列テーブルの名前</param>
        /// <returns>True or False or isDoExist</returns>
        public static bool DeleteStringTableInfo(string tableName, bool isDoExist = false)
        {
            bool deleteFlag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Content rows go first because DeleteStringTableContentByTableName finds them
                // through the Id looked up by name. Once the info row is gone that lookup returns
                // 0, and the content rows would be left behind. Its result is not checked, so a
                // table with no content still proceeds.
                DeleteStringTableContentByTableName(tableName);

                PerfLog.StartSQLTraceLog("StringTableDAL_DeleteStringTableInfo");
                // With isDoExist true, only the content is cleared and the info row stays. The
                // method then returns true however many content rows were removed.
                deleteFlag = isDoExist;

                if (!isDoExist)
                {
                    string cmdText = "DELETE FROM StringTableInfo WHERE TableName = @TABLE_NAME";
                    SQLiteParameter[] parameters = new SQLiteParameter[]
                    {
                        SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME",DbType.String,tableName)
                    };

                    // False when no info row had this name.
                    deleteFlag = SQLiteHelper.ExecuteSql(cmdText, parameters) > 0;
                    PerfLog.EndSQLTraceLog("StringTableDAL_DeleteStringTableInfo");
                }
            }


            return deleteFlag;
        }

        #endregion

        #region 文字列情報内容テーブル操作

        /// <summary>
        /// 指定する文字列テーブルと文字列Idで指定する項目は存在するかどうかを確認する
        /// </summary>
        /// <param name="tableName">文字列テーブルの名前</param>
        /// <param name="stringId">文字列Id</param>
        /// <returns>True or False</returns>
        public static bool IsContentExist(string tableName, int stringId)
        {
            bool contentExistFlag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_IsContentExist");

                // Matches any language of the given StringId in the named table. The join goes
                // through StringTableInfo, so a name with no info row gives false.
                string cmdText = "SELECT * FROM StringTableContent stc INNER JOIN StringTableInfo sti ON sti.Id = stc.TableId WHERE sti.TableName = @TABLE_NAME AND stc.StringId = @STRING_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[] {
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME",DbType.String,tableName),
                    SQLiteHelper.MakeSQLiteParameter("@STRING_ID",DbType.Int32,stringId)
                };

                contentExistFlag = SQLiteHelper.GetSingle(cmdText, parameters) != null;

                PerfLog.EndSQLTraceLog("StringTableDAL_IsContentExist");
            }

            return contentExistFlag;
        }

        /// <summary>
        /// 文字列テーブルのIdと文字列Idで文字列の項目は存在するかどうかを確認する
        /// </summary>
        /// <param name="tableId">文字列テーブルのId</param>
        /// <param name="stringId">文字列Id</param>
        /// <param name="languageSN">言語SN</param>
        /// <returns>True or False</returns>
        public static bool IsContentExist(int tableId, int stringId, int languageSN)
        {
            PerfLog.StartPerfLog("IsContentExist Start", 0);
            bool contentExistFlag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_IsContentExist");

                // Unlike the name-based overload, this checks one exact (TableId, StringId,
                // LanguageSN) triple and needs no join. UpdateStringTableContent uses it to choose
                // between update and insert.
                string cmdText = "SELECT * FROM StringTableContent WHERE TableId = @TABLE_ID AND StringId = @STRING_ID AND LanguageSN = @LANGUAGE_SN";
                SQLiteParameter[] parameters = new SQLiteParameter[] {
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_ID",DbType.Int32,tableId),
                    SQLiteHelper.MakeSQLiteParameter("@STRING_ID",DbType.Int32,stringId),
                    SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_SN",DbType.Int32,languageSN)
                };

                contentExistFlag = SQLiteHelper.GetSingle(cmdText, parameters) != null;

                PerfLog.EndSQLTraceLog("StringTableDAL_IsContentExist");
            }

            PerfLog.EndPerfLog("IsContentExist Start");
            return contentExistFlag;
        }

        /// <summary>
        /// 文字列テーブルの内容情報を取得する
        /// </summary>
        /// <param name="tableName">対象文字列テーブルの名前</param>
        /// <returns>対象文字列テーブルの内容</returns>
        public static DataTable GetStringTableContentByTableName(string tableName)
        {
            // Stays null when the connection cannot be set.
            DataTable content = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_GetStringTableContentByTableName");

                // Rows come sorted by StringId, so the languages of one string sit next to each
                // other. The order of languages within one StringId is not fixed by this query.
                string cmdText = "SELECT stc.StringId, stc.LanguageSN, stc.LanguageText FROM StringTableContent stc INNER JOIN StringTableInfo sti ON sti.Id = stc.TableId WHERE sti.TableName = @TABLE_NAME ORDER BY stc.StringId";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME",DbType.String,tableName)
                };

                content = SQLiteHelper.GetDataTable(cmdText, parameters);
                
                PerfLog.EndSQLTraceLog("StringTableDAL_GetStringTableContentByTableName");
            }

            return content;
        }

        /// <summary>
        /// 文字列テーブルの内容情報を取得する
        /// </summary>
        /// <param name="tableName">対象文字列テーブルの名前</param>
        /// <returns>対象文字列テーブルの内容</returns>
        public static DataTable GetStringTableContentByTableNameAndLanguageSN(string tableName,int languageSN)
        {
            DataTable content = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_GetStringTableContentByTableNameAndLanguageSN");

                // Unlike GetStringTableContentByTableName, no ORDER BY is given, so rows come in
                // whatever order SQLite returns them.
                string cmdText = "SELECT stc.StringId, stc.LanguageText FROM StringTableContent stc INNER JOIN StringTableInfo sti ON sti.Id = stc.TableId WHERE sti.TableName = @TABLE_NAME AND stc.LanguageSN = @LANGUAGE_SN";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME",DbType.String,tableName),
                    SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_SN",DbType.Int32,languageSN)
                };

                content = SQLiteHelper.GetDataTable(cmdText, parameters);
                PerfLog.EndSQLTraceLog("StringTableDAL_GetStringTableContentByTableNameAndLanguageSN");
            }

            return content;
        }

        /// <summary>
        /// 文字列テーブルのおける設定言語の内容情報を取得する
        /// </summary>
        /// <param name="tableName">対象文字列テーブルの名前</param>
        /// <returns>対象文字列テーブルのおける設定言語の内容</returns>
        public static string GetFirstStringTableContentDetail(string tableName, int languageSN)
        {
            string content = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_GetFirstStringTableContentDetail");

                // ORDER BY StringId with LIMIT 0, 1 picks the text of the lowest StringId for that
                // language. For example, with StringIds 3, 5 and 9 present for LanguageSN 2, the
                // text of StringId 3 is returned.
                string cmdText = "SELECT stc.LanguageText FROM StringTableContent stc INNER JOIN StringTableInfo sti ON sti.Id = stc.TableId WHERE sti.TableName = @TABLE_NAME AND stc.LanguageSN = @LANGUAGE_SN ORDER BY stc.StringId LIMIT 0, 1";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME",DbType.String,tableName),
                    SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_SN",DbType.Int32,languageSN)
                };

                content = SQLiteHelper.GetSingle(cmdText, parameters)?.ToString();
                PerfLog.EndSQLTraceLog("StringTableDAL_GetFirstStringTableContentDetail");
            }

            // A missing row, a failed connection and a stored empty text all come back as
            // string.Empty, so callers cannot tell them apart from the result alone.
            return content ?? string.Empty;
        }

        /// <summary>
        /// 文字列テーブル対象項目の内容情報を取得する
        /// </summary>
        /// <param name="tableName">対象文字列テーブルの名前</param>
        /// <param name="stringId">文字列Id</param>
        /// <returns>対象文字列テーブル対象項目の内容</returns>
        public static string GetStringTableContentDetail(string tableName, int stringId, int languageSN)
        {
            string content = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_GetStringTableContentDetail");

                string cmdText = "SELECT stc.LanguageText FROM StringTableContent stc INNER JOIN StringTableInfo sti ON sti.Id = stc.TableId WHERE sti.TableName = @TABLE_NAME AND stc.StringId = @STRING_ID AND stc.LanguageSN = @LANGUAGE_SN";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME",DbType.String,tableName),
                    SQLiteHelper.MakeSQLiteParameter("@STRING_ID",DbType.Int32,stringId),
                    SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_SN",DbType.Int32,languageSN)
                };

                // GetSingle's null for no matching row is kept as null by the null-conditional
                // instead of throwing on ToString.
                content = SQLiteHelper.GetSingle(cmdText, parameters)?.ToString();
                PerfLog.EndSQLTraceLog("StringTableDAL_GetStringTableContentDetail");
            }

            // Uses the same empty-string fallback as GetFirstStringTableContentDetail, so an
            // absent translation and an empty one look alike.
            return content ?? string.Empty;
        }

        /// <summary>
        /// 文字列テーブルの内容情報を追加する
        /// </summary>
        /// <param name="tableId">文字列テーブルのId</param>
        /// <param name="stringId">文字列Id</param>
        /// <param name="languageSN">言語SN</param>
        /// <param name="languageText">言語</param>
        /// <returns>True or False</returns>
        public static bool InsertStringTableContent(int tableId, int stringId, int languageSN, string languageText)
        {
            bool exportFlag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_InsertStringTableContent");

                // Always adds a new row without looking for an existing one, so calling it twice
                // with the same tableId, stringId and languageSN leaves two rows.
                string cmdText = "INSERT INTO StringTableContent (TableId, StringId, LanguageSN, LanguageText) VALUES (@TABLE_ID, @STRING_ID, @LANGUAGE_SN, @LANGUAGE_TEXT)";

                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_ID",DbType.Int32,tableId),
                    SQLiteHelper.MakeSQLiteParameter("@STRING_ID",DbType.Int32,stringId),
                    SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_SN",DbType.Int32,languageSN),
                    SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_TEXT",DbType.String,languageText)
                };

                // True when the insert affected at least one row.
                exportFlag = (SQLiteHelper.ExecuteSql(cmdText, parameters) > 0);
                PerfLog.EndSQLTraceLog("StringTableDAL_InsertStringTableContent");

            }

            return exportFlag;
        }

        /// <summary>
        /// 文字列テーブルの内容情報を更新する
        /// </summary>
        /// <param name="tableId">文字列テーブルのId</param>
        /// <param name="stringId">文字列Id</param>
        /// <param name="languageSN">言語SN</param>
        /// <param name="languageText">言語テキスト</param>
        /// <returns>True or False</returns>
        public static bool UpdateStringTableContent(int tableId, int stringId, int languageSN, string languageText)
        {
            bool exportFlag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Upsert in two steps. The existence check runs as its own query, then either an
                // UPDATE of the matching rows or an insert through InsertStringTableContent
                // follows.
                if (IsContentExist(tableId, stringId, languageSN))
                {
                    PerfLog.StartPerfLog("StringTableDAL_UpdateStringTableContent Syart", 0);
                    PerfLog.StartSQLTraceLog("StringTableDAL_UpdateStringTableContent");
                    string cmdText = "UPDATE StringTableContent SET LanguageText = @LANGUAGE_TEXT WHERE TableId = @TABLE_ID AND StringId = @STRING_ID AND LanguageSN = @LANGUAGE_SN";
                    SQLiteParameter[] parameters = new SQLiteParameter[]
                    {
                        SQLiteHelper.MakeSQLiteParameter("@TABLE_ID",DbType.Int32,tableId),
                        SQLiteHelper.MakeSQLiteParameter("@STRING_ID",DbType.Int32,stringId),
                        SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_SN",DbType.Int32,languageSN),
                        SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_TEXT",DbType.String,languageText)
                    };

                    // If several rows exist for the triple, this UPDATE changes all of them and
                    // still returns true.
                    exportFlag = (SQLiteHelper.ExecuteSql(cmdText, parameters) > 0);
                    PerfLog.EndSQLTraceLog("StringTableDAL_UpdateStringTableContent");
                    PerfLog.EndPerfLog("StringTableDAL_UpdateStringTableContent Syart");
                }
                else
                {
                    PerfLog.StartPerfLog("InsertStringTableContent Start", 0);
                    // InsertStringTableContent sets the connection again itself, and its result
                    // becomes this method's result.
                    exportFlag = InsertStringTableContent(tableId, stringId, languageSN, languageText);
                    PerfLog.EndPerfLog("InsertStringTableContent Start");
                }
            }

            return exportFlag;
        }
        /// <summary>
        /// 文字列テーブルの内容情報を更新する
        /// </summary>
        /// <param name="tableId">文字列テーブルのId</param>
        /// <param name="stringId">文字列Id</param>
        /// <param name="languageSN">言語SN</param>
        /// <param name="languageText">言語テキスト</param>
        /// <returns>True or False</returns>
        public static bool UpdateStringTableContentExport(int tableId, int stringId, int languageSN, string languageText)
        {
            bool exportFlag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartPerfLog("UpdateStringTableContentExport Start", 0);
                
                // Despite the Update name, this only inserts, with no existence check. It suits a
                // content table that was emptied beforehand, for instance with
                // DeleteStringTableContentByTableName; otherwise duplicate rows build up.
                exportFlag = InsertStringTableContent(tableId, stringId, languageSN, languageText);

                PerfLog.EndPerfLog("UpdateStringTableContentExport Start");
            }

            return exportFlag;
        }

        /// <summary>
        /// Bulk Update string table Export
        /// </summary>
        /// <param name="stringTables"></param>
        /// <returns>true or false</returns>
        public static bool BulkUpdateStringTableExport(List<StringTableExportTemp> stringTables)
        {
            bool exportFlag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BulkUpdateStringTableExport");

                var sb = new StringBuilder();
                // One parameterised INSERT is built once and reused for every item; only the
                // parameter values change per row.
                sb.Append("INSERT INTO StringTableContent");
                sb.Append("(TableId, StringId, LanguageSN, LanguageText) VALUES ");
                sb.Append("(@TABLE_ID, @STRING_ID, @LANGUAGE_SN, @LANGUAGE_TEXT)");

                var parametersAll = new List<SQLiteParameter[]>();
                
                // Each item contributes one parameter set that maps TempStringTableId,
                // TempStringId, TempSN and TempText to the four columns. An empty list gives an
                // empty batch, and a null list throws here.
                foreach(var item in stringTables)
                {
                    var parameters = new SQLiteParameter[]
                    {
                        SQLiteHelper.MakeSQLiteParameter("@TABLE_ID",DbType.Int32,item.TempStringTableId),
                        SQLiteHelper.MakeSQLiteParameter("@STRING_ID",DbType.Int32,item.TempStringId),
                        SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_SN",DbType.Int32,item.TempSN),
                        SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_TEXT",DbType.String,item.TempText)
                    };

                    parametersAll.Add(parameters);
                }

                // ExecuteSqlTran receives the single statement with all parameter sets; its return
                // value is not examined.
                SQLiteHelper.ExecuteSqlTran(sb.ToString(),parametersAll);

                PerfLog.EndSQLTraceLog("BulkUpdateStringTableExport");

                // True once the batch has been handed over, regardless of how many rows were
                // written. Like UpdateStringTableContentExport, this makes no existence check.
                exportFlag = true;            
            }

            return exportFlag;
        }

        /// <summary>
        /// 指定する文字列テーブル名前情報で文字列テーブルの内容を削除する
        /// </summary>
        /// <param name="tableName">文字列テーブルの名前</param>
        /// <returns>True or False</returns>
        public static bool DeleteStringTableContentByTableName(string tableName)
        {
            bool deleteFlag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // An unknown name gives Id 0, so the DELETE then targets rows with TableId 0
                // instead of any real table.
                int stringTableId = GetStringTableIdByName(tableName);

                PerfLog.StartSQLTraceLog("StringTableDAL_DeleteStringTableContentByTableName");

                string cmdText = "DELETE FROM StringTableContent WHERE TableId = @TABLE_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_ID", DbType.Int32, stringTableId)
                };

                // Also false when the table exists but has no content rows, which is why
                // DeleteStringTableInfo ignores this result.
                deleteFlag = SQLiteHelper.ExecuteSql(cmdText, parameters) > 0;

                PerfLog.EndSQLTraceLog("StringTableDAL_DeleteStringTableContentByTableName");
            }

            return deleteFlag;
        }

        /// <summary>
        /// 指定する文字列テーブルと文字列Id情報で文字列テーブル対象項目を削除する
        /// </summary>
        /// <param name="tableId">文字列テーブルId</param>
        /// <param name="stringId">文字列Id</param>
        /// <returns>True or False</returns>
        public static bool DeleteStringTableContentByStringId(int tableId, int stringId)
        {
            bool deleteFlag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_DeleteStringTableContentByStringId");

                // Removes the string in every language at once, since LanguageSN is not part of
                // the condition.
                string cmdText = "DELETE FROM StringTableContent WHERE TableId = @TABLE_ID AND StringId = @STRING_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[] {
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_ID",DbType.Int32,tableId),
                    SQLiteHelper.MakeSQLiteParameter("@STRING_ID",DbType.Int32,stringId)
                };

                deleteFlag = SQLiteHelper.ExecuteSql(cmdText, parameters) > 0;

                PerfLog.EndSQLTraceLog("StringTableDAL_DeleteStringTableContentByStringId");
            }

            return deleteFlag;
        }

        /// <summary>
        /// 複数の文字列テーブルと文字列Id情報で文字列テーブル対象項目を削除する
        /// </summary>
        /// <param name="tableId">文字列テーブルId</param>
        /// <param name="stringIdList">文字列Idリスト</param>
        /// <returns>True or False</returns>
        public static bool BulkDeleteStringTableContentByStringId(int tableId, List<int> stringIdList)
        {
            bool deleteFlag = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_BulkDeleteStringTableContentByStringId");

                var cmdText = "DELETE FROM StringTableContent WHERE TableId = @TABLE_ID AND StringId = @STRING_ID";
                var parametersAll = new List<SQLiteParameter[]>();

                // One parameter set per StringId, all run with the same DELETE through
                // ExecuteSqlTran. A duplicate id in the list repeats a delete that then matches
                // nothing.
                foreach (var stringId in stringIdList)
                {
                    var parameters = new SQLiteParameter[]
                    {
                        SQLiteHelper.MakeSQLiteParameter("@TABLE_ID",DbType.Int32,tableId),
                        SQLiteHelper.MakeSQLiteParameter("@STRING_ID",DbType.Int32,stringId)
                    };

                    parametersAll.Add(parameters);
                }

                SQLiteHelper.ExecuteSqlTran(cmdText.ToString(), parametersAll);

                // Set to true once the batch is handed over, even for an empty list, without
                // checking ExecuteSqlTran's outcome.
                deleteFlag = true;

                PerfLog.EndSQLTraceLog("StringTableDAL_BulkDeleteStringTableContentByStringId");
            }

            return deleteFlag;
        }


        /// <summary>
        /// 文字列テーブルの内容情報を取得する
        /// </summary>
        /// <returns>文字列テーブルの内容</returns>
        public static DataTable GetAllStringTableContentDetail(string tableName="")
        {
            DataTable content = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Returns the content of every string table, each row carrying its TableName
                // through the join. Content rows whose TableId has no info row are dropped by the
                // INNER JOIN, and no ORDER BY is applied.
                content = SQLiteHelper.GetDataTable(@"SELECT stc.StringId,stc.LanguageSN, stc.LanguageText,sti.TableName 
                    FROM StringTableContent stc INNER JOIN StringTableInfo sti ON sti.Id = stc.TableId
                    ");
            }

            return content;
        }

        /// <summary>
        /// 文字列テーブル全ての項目を取得する
        /// </summary>
        /// <param name="tableName">文字列テーブル名</param>
        /// <returns>文字列テーブルの全項目</returns>
        public static int GetStringTableCountTotleByTableName(string tableName)
        {
            var countTotle = 0;
            DataTable content = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_GetStringTableContentByTableName");

                string cmdText = "SELECT stc.StringId, stc.LanguageSN, stc.LanguageText FROM StringTableContent stc INNER JOIN StringTableInfo sti ON sti.Id = stc.TableId WHERE sti.TableName = @TABLE_NAME ORDER BY stc.StringId";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                    SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME",System.Data.DbType.String,tableName)
                };

                // Loads every content row of the table in order to count them in memory.
                content = SQLiteHelper.GetDataTable(cmdText, parameters);

                if (content != null)
                {
                    // The loop finds the highest LanguageSN, starting from 1 so the divisor below
                    // is never 0. Rows with LanguageSN 0 or below do not lower it.
                    var maxLanguageSn = 1;
                    foreach (DataRow item in content.Rows)
                    {
                        var snCurrent = item["LanguageSN"] == null ? 0 : int.Parse(item["LanguageSN"].ToString());
                        if (snCurrent >= maxLanguageSn)
                        {
                            maxLanguageSn = snCurrent;
                        }
                    }

                    // Stored for GetStringTableContentByTableNameAndIndex, which pages by rows
                    // using this value. It is left unchanged when content is null.
                    languageCount = maxLanguageSn;
                    // Dividing rows by the language count gives the number of strings, assuming
                    // each string has one row per LanguageSN from 1 to the maximum. For example,
                    // 30 rows with LanguageSN 1, 2 and 3 give a maximum of 3 and 10 strings. 31
                    // rows also give 10, since integer division drops the remainder.
                    countTotle = content.Rows.Count / maxLanguageSn;
                }

                PerfLog.EndSQLTraceLog("StringTableDAL_GetStringTableContentByTableName");
            }

            return countTotle;
        }

        /// <summary>
        /// 文字列テーブル対象項目を取得する
        /// </summary>
        /// <param name="tableName">文字列テーブル名</param>
        /// <param name="pageNum">ページ数</param>
        /// <param name="countInPage">一ページ中の数量</param>
        /// <returns>文字列テーブルの対象項目</returns>
        public static DataTable GetStringTableContentByTableNameAndIndex(string tableName, int pageNum, int countInPage)
        {
            // The table Id comes back as a string, "0" when the name is unknown, and is bound as
            // an Int32 parameter below.
            string tableId = GetStringTableNameId(tableName);
            // pageNum is 1-based and pages are counted in strings, so the row offset is multiplied
            // by languageCount. For example, page 3 with 20 strings per page and languageCount 2
            // starts at row 80 and fetches 40 rows. languageCount comes from the last
            // GetStringTableCountTotleByTableName call, which should be for this same table.
            int startIndex = (pageNum - 1) * countInPage * languageCount;
            DataTable dataResult = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder sb = new StringBuilder();
                // The subquery orders the table's content Ids by StringId and cuts out the page
                // with LIMIT offset, count. The outer join then returns the full rows for those
                // Ids, with no ORDER BY of its own.
                sb.Append("SELECT * FROM StringTableContent AS A JOIN");
                sb.Append(" (SELECT Id FROM StringTableContent");
                sb.Append(" WHERE TableId = @TableId");
                sb.Append(" ORDER BY StringId LIMIT @StartIndex,@Count ) AS B");
                sb.Append(" ON A.Id = B.Id");

                // Pages are cut by row, not by StringId, so a page holds whole strings only when
                // every StringId has exactly languageCount rows. Otherwise one string's languages
                // can be split across two pages.
                SQLiteParameter[] parameters =
                {
                    SQLiteHelper.MakeSQLiteParameter("@StartIndex",DbType.Int32,startIndex),
                    SQLiteHelper.MakeSQLiteParameter("@Count",DbType.Int32,countInPage*languageCount),
                    SQLiteHelper.MakeSQLiteParameter("@TableId",DbType.Int32,tableId)
                };

                dataResult = SQLiteHelper.GetDataTable(sb.ToString(), parameters);
            }

            return dataResult;
        }

        /// <summary>
        /// 文字列テーブルNameで文字列テーブルのIdを取得する
        /// </summary>
        /// <param name="tableName">文字列テーブルの名前</param>
        /// <returns>文字列テーブルのId</returns>
        public static string GetStringTableNameId(string tableName)
        {
            // "0" is returned when the name is not found or the connection cannot be set.
            // GetStringTableIdByName returns the same Id as an int but does not set the connection
            // itself.
            string result = "0";
            DataTable info = null;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT * FROM StringTableInfo");
                sb.Append(" WHERE TableName = @TableName");

                SQLiteParameter[] parameters =
                {
                    SQLiteHelper.MakeSQLiteParameter("@TableName",DbType.String,tableName)
                };

                info = SQLiteHelper.GetDataTable(sb.ToString(), parameters);

                if (info != null && info.Rows.Count > 0)
                {
                    // If several info rows share the name, the Id of the first row returned is
                    // used.
                    result = info.Rows[0]["Id"].ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// 指定する文字列テーブルIdで文字列テーブルの対象項目を削除する
        /// </summary>
        /// <param name="tableId">文字列テーブルのId</param>
        /// <returns>True or False</returns>
        public static bool DeleteStringTableContentByTableId(string tableId)
        {
            bool deleteFlag=false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("StringTableDAL_DeleteStringTableContentByTableId");

                // tableId arrives as a string, for example from GetStringTableNameId, and is bound
                // as Int32. The result is true only when at least one content row was removed.
                string cmdText = "DELETE FROM StringTableContent WHERE TableId = @TABLE_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                     SQLiteHelper.MakeSQLiteParameter("@TABLE_ID", DbType.Int32, tableId)
                };

                deleteFlag=SQLiteHelper.ExecuteSql(cmdText, parameters) > 0;

                PerfLog.EndSQLTraceLog("StringTableDAL_DeleteStringTableContentByTableId");
            }
            return deleteFlag;
        }

        #endregion
    }
}
