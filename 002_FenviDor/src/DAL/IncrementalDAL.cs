/*
 * Applies step-by-step schema and data changes to a project's SQLite database, with one static
 * method per target version. Each method first points SQLiteHelper at the given project directory
 * through SetConnectString and does nothing more when that returns false. It then asks DALInit
 * whether a table or column is present, and it issues ALTER, DELETE or DROP statements only for
 * what is missing or stale, so a repeated call changes nothing further. Methods that add many
 * columns collect the statements in a StringBuilder and send them in one ExecuteSql call. Every
 * method reselects the database itself, so callers can invoke them in any order, one per upgrade
 * step.
 */
using FenviDor.Utility;
using DirectoryName = ICSharpCode.Core.DirectoryName;
using System.Text;
namespace FenviDor.DAL
{
    /// <summary>
    /// 增量升级数据库处理
    /// </summary>
    public  class IncrementalDAL
    {
        #region 升级后处理SQL语句
        /// <summary>
        /// 增量升级数据库
        /// </summary>
        /// <param name="projectDir">项目目录</param>
        public static void UpgradeTo11510(string projectDir)
        {
            // Every later statement runs against whatever database SetConnectString selected, so
            // this call must come first; when it returns false the method returns without reading
            // or changing any table.
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // Both checks together let the rename run only in the one state where it can
                // succeed: the old table is present and the new name is free. If WindowsInfo
                // already exists, the old table is left as it is, and a second call on an upgraded
                // database does nothing.
                if (DALInit.IsTableExists("OperationRecordWindows") && !DALInit.IsTableExists("WindowsInfo"))
                {
                    // SQLite's RENAME TO keeps the table's rows and columns, so existing window
                    // records appear under the new name without being copied.
                    SQLiteHelper.ExecuteSql("ALTER TABLE OperationRecordWindows RENAME TO WindowsInfo");
                }
            }
        }

        /// <summary>
        /// 11628窗口构建缓存增加字符串表标识
        /// </summary>
        public static void UpgradeTo11628(string projectDir)
        {
            // Same guard as the other upgrades: if no connection is set, no change is made.
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // SQLite rejects ADD COLUMN for a name the table already has, so this check is
                // what lets the method run again on an upgraded database without failing.
                if (!DALInit.IsColumnExists("BuildCacheWindowInfo", "HasStringTable"))
                {
                    // SQLite requires a non-null default when a NOT NULL column is added to a
                    // table that may already hold rows; each existing cache row receives the
                    // default given here.
                    SQLiteHelper.ExecuteSql("ALTER TABLE BuildCacheWindowInfo ADD COLUMN [HasStringTable] BOOLEAN DEFAULT '''FALSE''' NOT NULL");
                }
            }
        }

        /// <summary>
        /// 11697 修复删除的组件会构建到HMI中问题
        /// </summary>
        public static void UpgradeTo11697(string projectDir)
        {
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // The delete runs only when the table exists; a database without it is left
                // untouched and raises no error.
                if (DALInit.IsTableExists("OperationRecordComponent"))
                {
                    // Keeps one row per ComponentId, the one with the smallest Id, and deletes
                    // every other row that shares it. The inner query lists only ComponentIds that
                    // occur more than once, together with their smallest Id, and the join picks
                    // the rows of those components whose Id is larger. Example: rows with Id 3, 7
                    // and 9 for one component give MinId 3, so rows 7 and 9 are deleted and row 3
                    // stays. A component with a single row is never matched, and a second run
                    // finds no duplicates.
                    SQLiteHelper.ExecuteSql("DELETE FROM OperationRecordComponent WHERE Id IN (SELECT orc.Id FROM OperationRecordComponent orc INNER JOIN (SELECT ComponentId, min(Id) as MinId FROM OperationRecordComponent GROUP BY ComponentId HAVING count(1) > 1) dup ON dup.ComponentId = orc.ComponentId AND dup.MinId < orc.Id)");
                }
            }
        }

        /// <summary>
        /// 11744版本升级数据库
        /// </summary>
        public static void UpgradeTo11744(string projectDir)
        {
            // Without a selected database none of the column checks below would mean anything, so
            // the whole block depends on this result.
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // The eight columns are added only when none of them is reported present. If any
                // single one already exists, the whole block is skipped and none of the other
                // seven is added, so these columns are handled as one unit.
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TextUsingType")
                    && !DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TextLibId")
                    && !DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TextStatusId")
                    && !DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TableId")
                    && !DALInit.IsColumnExists("AlarmAndEventDetailInfo", "StringIdType")
                    && !DALInit.IsColumnExists("AlarmAndEventDetailInfo", "StringId")
                    && !DALInit.IsColumnExists("AlarmAndEventDetailInfo", "StringIdAddress")
                    && !DALInit.IsColumnExists("AlarmAndEventDetailInfo", "BackgroundColor"))
                {
                    // The eight ALTER statements are concatenated into one string, each ending in
                    // a semicolon, and passed in a single ExecuteSql call. TextUsingType is the
                    // only NOT NULL column and so the only one with a default; the other seven
                    // read NULL in existing rows.
                    SQLiteHelper.ExecuteSql("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TextUsingType] INTEGER DEFAULT '0' NOT NULL;" +
                                                    "ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TextLibId] VARCHAR[50]  NULL;" +
                                                    "ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TextStatusId] INTEGER  NULL;" +
                                                    "ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TableId] INTEGER  NULL;" +
                                                    "ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [StringIdType] INTEGER  NULL;" +
                                                    "ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [StringId] INTEGER  NULL;" +
                                                    "ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [StringIdAddress] NVARCHAR[1024]  NULL;" +
                                                    "ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [BackgroundColor] VARCHAR[10]  NULL;");            
                }
            }            
        }

        /// <summary>
        /// 增加报警/事件的字、位条件布尔逻辑设置
        /// </summary>
        public static void UpgradeTo13557(string projectDir)
        {
            // Any exception from setting the connection, checking the columns or running the batch
            // ends in the empty catch at the end, so the method returns normally whether or not
            // the columns were added and the caller gets no signal either way.
            try
            {
                if (SQLiteHelper.SetConnectString(projectDir, false))
                {
                    // The builder collects statements only for columns that are still missing, so
                    // a database left half-upgraded by an earlier call receives just the remaining
                    // ones.
                    StringBuilder sbSql = new StringBuilder();

                    // Each of the nine columns is checked on its own. The First, Second and Third
                    // groups each get a condition type, a bit offset and a negative-logic flag, in
                    // that order.
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "FirstConditionType"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [FirstConditionType] NVARCHAR[100] NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "FirstBitOffset"))
                    {
                        // The bit offset is NOT NULL, so existing alarm rows are filled with the
                        // default; the condition type columns have no default and stay NULL in
                        // those rows.
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [FirstBitOffset] INTEGER DEFAULT '0' NOT NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "FirstIsNegativeLogic"))
                    {
                        // The negative-logic flag is NOT NULL with a default for the same reason,
                        // so every existing row gets a value.
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [FirstIsNegativeLogic] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "SecondConditionType"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [SecondConditionType] NVARCHAR[100] NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "SecondBitOffset"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [SecondBitOffset] INTEGER DEFAULT '0' NOT NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "SecondIsNegativeLogic"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [SecondIsNegativeLogic] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ThirdConditionType"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ThirdConditionType] NVARCHAR[100] NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ThirdBitOffset"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ThirdBitOffset] INTEGER DEFAULT '0' NOT NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ThirdIsNegativeLogic"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ThirdIsNegativeLogic] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                    }

                    // An empty builder means every column was already present. Example: on a
                    // second call all nine checks fail, nothing is appended, and ExecuteSql is not
                    // called at all.
                    if (!string.Empty.Equals(sbSql.ToString()))
                    {
                        // All appended statements are sent as one semicolon-separated string in a
                        // single call.
                        SQLiteHelper.ExecuteSql(sbSql.ToString());
                    }                    
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 11748修复丢弃组件信息导致无法生成HMI缓存
        /// </summary>
        public static void UpgradeTo11748(string projectDir)
        {
            // No connection means no cleanup; the method simply returns.
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // The cleanup needs all three tables because each DELETE reads from another of
                // them; if any one is absent, nothing runs.
                if (DALInit.IsTableExists("WindowsInfo") && DALInit.IsTableExists("OperationRecordComponent") && DALInit.IsTableExists("OperationRecordTextLib"))
                {
                    // Removes component records whose window is no longer in WindowsInfo, then
                    // removes text records whose component is no longer in
                    // OperationRecordComponent. The order matters because the second statement
                    // sees the table after the first has run. Example: a component of a deleted
                    // window loses its own row in step one and its text rows in step two. Under
                    // SQL rules, if a subquery returns a NULL, NOT IN is never true and that
                    // statement deletes nothing.
                    SQLiteHelper.ExecuteSql("DELETE FROM OperationRecordComponent WHERE WindowID NOT IN (SELECT WindowId FROM WindowsInfo); " +
                                            "DELETE FROM OperationRecordTextLib WHERE ComponentId NOT IN (SELECT ComponentId FROM OperationRecordComponent);");
                }
            }
        }

        /// <summary>
        /// 11771字符可设置文字样式
        /// </summary>
        public static void UpgradeTo11771(string projectDir)
        {
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // Same existence check as in UpgradeTo11628, here for a second flag column on the
                // same cache table.
                if (!DALInit.IsColumnExists("BuildCacheWindowInfo", "HasFontStyle"))
                {
                    // Existing cache rows receive the default because the new column is NOT NULL.
                    SQLiteHelper.ExecuteSql("ALTER TABLE BuildCacheWindowInfo ADD COLUMN [HasFontStyle] BOOLEAN DEFAULT '''FALSE''' NOT NULL");
                }
            }
        }

        /// <summary>
        /// 升级数据库到v11843;2016-3-4
        /// </summary>
        /// <param name="projectDir">工程的根目录</param>
        public static void UpgradeTo11843(string projectDir)
        {
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // SQLite raises an error on DROP TABLE for a table that does not exist, so this
                // check makes repeat calls harmless.
                if (DALInit.IsTableExists("BuildCacheBuildIdInfo"))
                {
                    // DROP TABLE removes the table together with all its rows; none of its data is
                    // kept or moved.
                    SQLiteHelper.ExecuteSql("DROP TABLE BuildCacheBuildIdInfo");
                }
            }
        }
        /// <summary>
        /// 升级数据库到v11857。2016-3-18
        /// 增加报警报表/报警邮件的设置
        /// </summary>
        public static void UpgradeTo11857(string projectDir)
        {
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // One builder collects the statements from all three regions below, so the whole
                // set goes out in a single ExecuteSql call at the end.
                StringBuilder sbSql = new StringBuilder();

                #region 之前动作
                // Each action group adds the same six columns: a print flag, an email-trigger
                // flag, a group serial id, a use-content-as-title flag, an email title and an
                // email content.
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "BeforeActionIsPrint"))
                {
                    // The flags are NOT NULL with a default so existing alarm rows get a value;
                    // the id and the two TEXT columns are nullable and start as NULL.
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [BeforeActionIsPrint] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "BeforeActionIsTriggerEmail"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [BeforeActionIsTriggerEmail] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "BeforeActionGroupSerialId"))
                {
                    // INTEGER NULL with no default, so existing rows read NULL here until a value
                    // is written.
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [BeforeActionGroupSerialId] INTEGER NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "BeforeActionUseContentAsTitle"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [BeforeActionUseContentAsTitle] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "BeforeActionEmailTitle"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [BeforeActionEmailTitle] TEXT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "BeforeActionEmailContent"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [BeforeActionEmailContent] TEXT NULL;");
                }
                #endregion

                #region 之后动作
                // Same six columns as the group above, with the After prefix.
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "AfterActionIsPrint"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [AfterActionIsPrint] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "AfterActionIsTriggerEmail"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [AfterActionIsTriggerEmail] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "AfterActionGroupSerialId"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [AfterActionGroupSerialId] INTEGER NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "AfterActionUseContentAsTitle"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [AfterActionUseContentAsTitle] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "AfterActionEmailTitle"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [AfterActionEmailTitle] TEXT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "AfterActionEmailContent"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [AfterActionEmailContent] TEXT NULL;");
                }
                #endregion

                #region 复归动作
                // Same six columns again, with the Restore prefix. Every column in all three
                // groups is checked separately, so a single missing column is added without the
                // others.
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RestoreActionIsPrint"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RestoreActionIsPrint] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RestoreActionIsTriggerEmail"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RestoreActionIsTriggerEmail] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RestoreActionGroupSerialId"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RestoreActionGroupSerialId] INTEGER NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RestoreActionUseContentAsTitle"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RestoreActionUseContentAsTitle] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RestoreActionEmailTitle"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RestoreActionEmailTitle] TEXT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RestoreActionEmailContent"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RestoreActionEmailContent] TEXT NULL;");
                }
                #endregion

                // Skips the database call when all eighteen columns already exist.
                if (!string.Empty.Equals(sbSql.ToString()))
                {
                    SQLiteHelper.ExecuteSql(sbSql.ToString());
                }
            }

        }

        /// <summary>
        /// Adds four columns to AlarmAndEventDetailInfo and one to BuildCacheWindowSwitch in one
        /// batch. Each column is checked on its own, so the method can be run again after a partial
        /// upgrade.
        /// </summary>
        public static void UpgradeTo11866(string projectDir)
        {
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // Starts empty; only statements for missing columns are appended.
                StringBuilder sbSql = new StringBuilder();

                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "CloseWindowWhenRestore"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [CloseWindowWhenRestore] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "IsSong"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [IsSong] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "AudioFileId"))
                {
                    // AudioFileId is the only nullable column in this method; the four flags are
                    // NOT NULL and get a default for existing rows.
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [AudioFileId] VARCHAR[50]  NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "IsLoop"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [IsLoop] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                // This check targets a different table from the ones above, but its statement
                // joins the same batch, so both tables are altered in one ExecuteSql call.
                if (!DALInit.IsColumnExists("BuildCacheWindowSwitch", "IsOrderIdChanged"))
                {
                    sbSql.Append("ALTER TABLE BuildCacheWindowSwitch ADD COLUMN [IsOrderIdChanged] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }

                // An empty builder means nothing is missing in either table, and no SQL is sent.
                if (!string.Empty.Equals(sbSql.ToString()))
                {
                    SQLiteHelper.ExecuteSql(sbSql.ToString());
                }
            }
        }

        /// <summary>
        /// 自6.500版本
        /// </summary>
        public static void UpgradeTo12180(DirectoryName projectDirectory)
        {
            // DirectoryName is cast to string because SetConnectString takes the directory as a
            // string, as the string-parameter upgrades pass it directly.
            if (SQLiteHelper.SetConnectString((string)projectDirectory, false))
            {
                // A builder is used even for a single column, so the method keeps the same
                // empty-check pattern as its neighbours.
                StringBuilder sbSql = new StringBuilder();

                if (!DALInit.IsColumnExists("OperationRecordComponent", "IsRecordChanges"))
                {
                    // Existing component records receive the default because the column is NOT
                    // NULL.
                    sbSql.Append("ALTER TABLE OperationRecordComponent ADD COLUMN [IsRecordChanges] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }

                // Nothing is sent when the column already exists.
                if (!string.Empty.Equals(sbSql.ToString()))
                {
                    SQLiteHelper.ExecuteSql(sbSql.ToString());
                }
            }
        }

        public static void UpgradeTo12213(DirectoryName projectDir)
        {
            // The same string cast as in UpgradeTo12180 selects the project database.
            if (SQLiteHelper.SetConnectString((string)projectDir, false))
            {
                // Collects up to thirty-six ADD COLUMN statements, each appended only when its
                // column is missing; a database where some of them were added earlier gets only
                // the rest.
                StringBuilder sbSql = new StringBuilder();
                // Each of nine slots gets a NOT NULL use-address-reference flag and a nullable
                // index-information column. The slots are First, Second and Third, then trigger,
                // confirm and recover, each for both bit and word.
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "FirstUseAddressReference"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [FirstUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "FirstIndexInformation"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [FirstIndexInformation] VARCHAR[1500]  NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "SecondUseAddressReference"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [SecondUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "SecondIndexInformation"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [SecondIndexInformation] VARCHAR[1500]  NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ThirdUseAddressReference"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ThirdUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ThirdIndexInformation"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ThirdIndexInformation] VARCHAR[1500]  NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TriggerBitUseAddressReference"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TriggerBitUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TriggerBitIndexInformation"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TriggerBitIndexInformation] VARCHAR[1500]  NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ConfirmBitUseAddressReference"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ConfirmBitUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ConfirmBitIndexInformation"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ConfirmBitIndexInformation] VARCHAR[1500]  NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RecoverBitUseAddressReference"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RecoverBitUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RecoverBitIndexInformation"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RecoverBitIndexInformation] VARCHAR[1500]  NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TriggerWordUseAddressReference"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TriggerWordUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TriggerWordIndexInformation"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TriggerWordIndexInformation] VARCHAR[1500]  NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ConfirmWordUseAddressReference"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ConfirmWordUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ConfirmWordIndexInformation"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ConfirmWordIndexInformation] VARCHAR[1500]  NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RecoverWordUseAddressReference"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RecoverWordUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RecoverWordIndexInformation"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RecoverWordIndexInformation] VARCHAR[1500]  NULL;");
                }
                // From here the trigger, confirm and recover slots for bit and word each get a
                // use-offset flag and an offset value.
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TriggerBitUseOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TriggerBitUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TriggerBitOffset"))
                {
                    // Unlike the flags, the offset columns have DEFAULT 0 without NOT NULL:
                    // existing rows read 0, but later inserts may still store NULL.
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TriggerBitOffset] INTEGER  DEFAULT 0;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TriggerWordUseOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TriggerWordUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "TriggerWordOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [TriggerWordOffset] INTEGER  DEFAULT 0;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ConfirmBitUseOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ConfirmBitUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ConfirmBitOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ConfirmBitOffset] INTEGER  DEFAULT 0;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ConfirmWordUseOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ConfirmWordUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ConfirmWordOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ConfirmWordOffset] INTEGER  DEFAULT 0;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RecoverBitUseOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RecoverBitUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RecoverBitOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RecoverBitOffset] INTEGER  DEFAULT 0;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RecoverWordUseOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RecoverWordUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "RecoverWordOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [RecoverWordOffset] INTEGER  DEFAULT 0;");
                }
                // The First, Second and Third slots follow with the same flag-and-offset pair,
                // which completes the nine slots.
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "FirstUseOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [FirstUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "FirstOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [FirstOffset] INTEGER  DEFAULT 0;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "SecondUseOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [SecondUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "SecondOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [SecondOffset] INTEGER  DEFAULT 0;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ThirdUseOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ThirdUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ThirdOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ThirdOffset] INTEGER  DEFAULT 0;");
                }

                // Skips the call when all thirty-six columns already exist.
                if (!string.Empty.Equals(sbSql.ToString()))
                {
                    SQLiteHelper.ExecuteSql(sbSql.ToString());
                }
            }
        }

        public static void UpgradeTo12490(DirectoryName projectDir)
        {
            // Cast to string for SetConnectString, as in the other DirectoryName upgrades.
            if (SQLiteHelper.SetConnectString((string)projectDir, false))
            {
                // Five columns for the string id address: the reference flag, index information
                // and offset pair already given to the nine slots in UpgradeTo12213, plus an index
                // position.
                StringBuilder sbSql = new StringBuilder();
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "StringIdUseAddressReference"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [StringIdUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "StringIdAddressIndexInformation"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [StringIdAddressIndexInformation] VARCHAR[1500] NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "StringIdAddressUseOffset"))
                {
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [StringIdAddressUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "StringIdAddressOffset"))
                {
                    // DEFAULT 0 without NOT NULL, as with the offsets in UpgradeTo12213: existing
                    // rows read 0, while new rows may hold NULL.
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [StringIdAddressOffset] INTEGER DEFAULT 0;");
                }
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "StringIdAddressIndexPosition"))
                {
                    // The index position follows the same rule: existing rows get 0, and the
                    // column stays nullable.
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [StringIdAddressIndexPosition] INTEGER DEFAULT 0;");
                }
                
                // Nothing is sent when all five columns exist.
                if (!string.Empty.Equals(sbSql.ToString()))
                {
                    SQLiteHelper.ExecuteSql(sbSql.ToString());
                }
            }
        }

        public static void UpgradeTo12678(DirectoryName projectDir)
        {
            // Cast to string for SetConnectString; when it returns false the method does nothing.
            if (SQLiteHelper.SetConnectString((string)projectDir, false))
            {
                StringBuilder sbSql = new StringBuilder();
                if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "IsLanguageIndependent"))
                {
                    // A NOT NULL flag with a default, so every existing alarm row gets a value.
                    sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [IsLanguageIndependent] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                }

                // The single statement is sent only when the column was missing.
                if (!string.Empty.Equals(sbSql.ToString()))
                {
                    SQLiteHelper.ExecuteSql(sbSql.ToString());
                }
            }
        }

        public static void UpgradeTo13653(string projectDir)
        {
            // As in UpgradeTo13557, any exception here ends in the empty catch below, so the
            // method returns normally and the caller cannot tell whether the columns were added.
            try
            {
                if (SQLiteHelper.SetConnectString(projectDir, false))
                {
                    StringBuilder sbSql = new StringBuilder();

                    // Each of First, Second and Third gets a NOT NULL byte-reference flag and a
                    // NOT NULL word offset, and both defaults fill existing rows.
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "FirstUseByteReference"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [FirstUseByteReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "FirstWordOffset"))
                    {
                        // Unlike the offsets in UpgradeTo12213, this offset is NOT NULL, so new
                        // rows must also supply a value or take the default.
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [FirstWordOffset] INTEGER DEFAULT '0' NOT NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "SecondUseByteReference"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [SecondUseByteReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "SecondWordOffset"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [SecondWordOffset] INTEGER DEFAULT '0' NOT NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ThirdUseByteReference"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ThirdUseByteReference] BOOLEAN DEFAULT 'FALSE' NOT NULL;");
                    }
                    if (!DALInit.IsColumnExists("AlarmAndEventDetailInfo", "ThirdWordOffset"))
                    {
                        sbSql.Append("ALTER TABLE AlarmAndEventDetailInfo ADD COLUMN [ThirdWordOffset] INTEGER DEFAULT '0' NOT NULL;");
                    }
                    
                    // Nothing is sent when all six columns already exist.
                    if (!string.Empty.Equals(sbSql.ToString()))
                    {
                        SQLiteHelper.ExecuteSql(sbSql.ToString());
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
