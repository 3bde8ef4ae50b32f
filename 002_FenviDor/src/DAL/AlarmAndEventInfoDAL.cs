/*
 * Reads and writes the AlarmAndEventDetailInfo table of a project's SQLite database. It creates
 * the table and three change triggers, inserts and updates rows singly or in bulk, rewrites named
 * columns, deletes by Id or group, and reads pages, groups, counts and positions. Apart from the
 * two schema methods, which take a project directory, and the read from an explicit file path,
 * each method first sets SQLiteHelper's connection string from DALInit.TempProjectDir and skips
 * running its SQL when that fails. Wherever a groupId is taken, a value of 0 or below means all
 * groups. AlarmAndEventDataCache keeps the last groupId-0 read, and both delete methods clear it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using FenviDor.DBModel;
using FenviDor.Utility;
using System.Data.SQLite;


namespace FenviDor.DAL
{
    /// <summary>
    /// 报警及事件详细信息数据访问类
    /// </summary>
    public class AlarmAndEventInfoDAL
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string AlarmAndEventDetailInfoTableName = "AlarmAndEventDetailInfo";

        /// <summary>
        /// 报警及事件Id信息数据缓存
        /// </summary>
        public static DataTable AlarmAndEventDataCache;

        /// <summary>
        /// 表创建
        /// </summary>
        /// <returns></returns>
        public static bool CreateTable(string projectDir)
        {
            // success reflects only whether the connection string could be set. The existence
            // check and the CREATE run after that point, and their outcome never changes the
            // value.
            var success = false;

            // The second argument is true here, while every other method in this class passes
            // false; what that changes is decided inside SQLiteHelper. The directory comes from
            // the caller rather than from DALInit.TempProjectDir, so the table is made in
            // whichever database projectDir selects, which need not be the one the row methods
            // reach.
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                // 判断表是否存在
                if (!DALInit.IsTableExists(AlarmAndEventDetailInfoTableName))
                {
                    // 表结构
                    var sbStruct = new StringBuilder();
                    // The CREATE text is assembled one column per Append. Every piece ends with a
                    // comma except the last, which closes the parenthesis. Because of the
                    // existence check above, this text only runs against a database that lacks the
                    // table. A column added to this list therefore never reaches a table that
                    // already exists; such a database keeps the columns it was first created with.
                    sbStruct.Append("CREATE TABLE [AlarmAndEventDetailInfo] (");
                    // Id is the primary key, so the Guid bound as @Id by InsertInfo and
                    // BulkInsertInfo must not already be in the table. UpdateInfo, BulkUpdateInfo,
                    // BulkUpdateAddrColumns, Update, DeleteById and GetInfoById each reach a
                    // single row through it. SQLite takes only a type affinity from a declared
                    // name such as UNIQUEIDENTIFIER, so the stored form of a Guid follows from how
                    // the ADO.NET provider binds DbType.Guid.
                    sbStruct.Append("[Id] UNIQUEIDENTIFIER  PRIMARY KEY NOT NULL,");
                    // SN is the sort key for every ordered read here (GetListByPageNum,
                    // GetListByGroupId, GetRowNumberById) and the value GetMaxSN reports. The
                    // table does not make it unique, so equal SN values are allowed, and
                    // GetRowNumberById breaks such ties by rowid.
                    sbStruct.Append("[SN] INTEGER NOT NULL,");
                    // LanguageTextA through LanguageTextH are eight parallel nullable text slots
                    // filled from the same-named properties by every row writer. SQLite does not
                    // enforce the length written in NVARCHAR[1024] or in the other sized types
                    // below. The declared name only selects a type affinity, which is text for
                    // these CHAR-based names, so longer strings are stored whole.
                    sbStruct.Append("[LanguageTextA] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[LanguageTextB] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[LanguageTextC] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[LanguageTextD] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[LanguageTextE] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[LanguageTextF] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[LanguageTextG] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[LanguageTextH] NVARCHAR[1024] NULL,");
                    // GroupId is required. The read, count and delete methods treat a groupId
                    // argument of 0 or below as all groups. A row therefore appears in a filtered
                    // result only when its stored GroupId equals a positive argument; a row stored
                    // with GroupId 0 is reached only through the all-groups form.
                    sbStruct.Append("[GroupId] INTEGER NOT NULL,");
                    // UrgencyLevel is NOT NULL, so a write whose info.UrgencyLevel is null fails
                    // at this constraint instead of storing an empty value.
                    sbStruct.Append("[UrgencyLevel] VARCHAR[50] NOT NULL,");
                    // The First, Second and Third condition blocks that follow share one layout:
                    // an address type, a data type, a main address with an integer sub-address, a
                    // logic value, and operands A and B, each with its own sub-address. First and
                    // Second end with a combine-logic column; the Third block has none. The
                    // writers bind every sub-address as DbType.UInt32.
                    sbStruct.Append("[FirstConditionAddressType] VARCHAR[50] NULL,");
                    sbStruct.Append("[FirstDataType] VARCHAR[50] NULL,");
                    sbStruct.Append("[FirstConditionMainAddress] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[FirstConditionSubAddress] INTEGER NULL,");
                    sbStruct.Append("[FirstConditionLogic] VARCHAR[50] NULL,");
                    sbStruct.Append("[FirstConditionA] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[FirstConditionASubAddress] INTEGER NULL,");
                    sbStruct.Append("[FirstConditionB] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[FirstConditionBSubAddress] INTEGER NULL,");
                    sbStruct.Append("[FirstCombineLogic] VARCHAR[50] NULL,");
                    sbStruct.Append("[SecondConditionAddressType] VARCHAR[50] NULL,");
                    sbStruct.Append("[SecondDataType] VARCHAR[50] NULL,");
                    sbStruct.Append("[SecondConditionMainAddress] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[SecondConditionSubAddress] INTEGER NULL,");
                    sbStruct.Append("[SecondConditionLogic] VARCHAR[50] NULL,");
                    sbStruct.Append("[SecondConditionA] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[SecondConditionASubAddress] INTEGER NULL,");
                    sbStruct.Append("[SecondConditionB] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[SecondConditionBSubAddress] INTEGER NULL,");
                    sbStruct.Append("[SecondCombineLogic] VARCHAR[50] NULL,");
                    sbStruct.Append("[ThirdConditionAddressType] VARCHAR[50] NULL,");
                    sbStruct.Append("[ThirdDataType] VARCHAR[50] NULL,");
                    sbStruct.Append("[ThirdConditionMainAddress] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[ThirdConditionSubAddress] INTEGER NULL,");
                    sbStruct.Append("[ThirdConditionLogic] VARCHAR[50] NULL,");
                    sbStruct.Append("[ThirdConditionA] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[ThirdConditionASubAddress] INTEGER NULL,");
                    sbStruct.Append("[ThirdConditionB] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[ThirdConditionBSubAddress] INTEGER NULL,");
                    // IsBuzzer, IsOverTime and the many Use flags below are declared BOOLEAN, a
                    // name that SQLite maps to numeric affinity. The row writers bind them as
                    // DbType.Boolean.
                    sbStruct.Append("[IsBuzzer] BOOLEAN NULL,");
                    sbStruct.Append("[IsOverTime] BOOLEAN NULL,");
                    // Duration is a plain nullable integer. Every row writer, single and bulk,
                    // binds it as DbType.Int32.
                    sbStruct.Append("[Duration] INTEGER NULL,");
                    // Trigger, Confirm and Recover each get the same block. Each has a macro flag
                    // and name, a popup-window flag and name, a bit-address flag with main and sub
                    // address and a text bit value, and a word-address flag with data type, main
                    // and sub address and a word value. The three blocks must stay aligned with
                    // the matching parameter groups in all four row writers, which list them in
                    // this same order.
                    sbStruct.Append("[TriggerUseMacro] BOOLEAN NULL,");
                    sbStruct.Append("[TriggerMacro] VARCHAR[50] NULL,");
                    sbStruct.Append("[TriggerUsePopupWindow] BOOLEAN NULL,");
                    sbStruct.Append("[TriggerPopupWindow] VARCHAR[50] NULL,");
                    sbStruct.Append("[TriggerUseBitAddress] BOOLEAN NULL,");
                    sbStruct.Append("[TriggerBitMainAddress] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[TriggerBitSubAddress] INTEGER NULL,");
                    sbStruct.Append("[TriggerBitValue] VARCHAR[50] NULL,");
                    sbStruct.Append("[TriggerUseWordAddress] BOOLEAN NULL,");
                    sbStruct.Append("[TriggerDataType] VARCHAR[50] NULL,");
                    sbStruct.Append("[TriggerWordMainAddress] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[TriggerWordSubAddress] INTEGER NULL,");
                    // The word values are declared INTEGER but bound as DbType.Double by the
                    // writers. Under SQLite's integer affinity a real with no fractional part,
                    // such as 12.0, is stored as the integer 12, while 12.5 stays a real value in
                    // the column.
                    sbStruct.Append("[TriggerWordValue] INTEGER NULL,");
                    sbStruct.Append("[ConfirmUseMacro] BOOLEAN NULL,");
                    sbStruct.Append("[ConfirmMacro] VARCHAR[50] NULL,");
                    sbStruct.Append("[ConfirmUsePopupWindow] BOOLEAN NULL,");
                    sbStruct.Append("[ConfirmPopupWindow] VARCHAR[50] NULL,");
                    sbStruct.Append("[ConfirmUseBitAddress] BOOLEAN NULL,");
                    sbStruct.Append("[ConfirmBitMainAddress] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[ConfirmBitSubAddress] INTEGER NULL,");
                    sbStruct.Append("[ConfirmBitValue] VARCHAR[50] NULL,");
                    sbStruct.Append("[ConfirmUseWordAddress] BOOLEAN NULL,");
                    sbStruct.Append("[ConfirmDataType] VARCHAR[50] NULL,");
                    sbStruct.Append("[ConfirmWordMainAddress] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[ConfirmWordSubAddress] INTEGER NULL,");
                    sbStruct.Append("[ConfirmWordValue] INTEGER NULL,");
                    sbStruct.Append("[RecoverUseMacro] BOOLEAN NULL,");
                    sbStruct.Append("[RecoverMacro] VARCHAR[50] NULL,");
                    sbStruct.Append("[RecoverUsePopupWindow] BOOLEAN NULL,");
                    sbStruct.Append("[RecoverPopupWindow] VARCHAR[50] NULL,");
                    sbStruct.Append("[RecoverUseBitAddress] BOOLEAN NULL,");
                    sbStruct.Append("[RecoverBitMainAddress] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[RecoverBitSubAddress] INTEGER NULL,");
                    sbStruct.Append("[RecoverBitValue] VARCHAR[50] NULL,");
                    sbStruct.Append("[RecoverUseWordAddress] BOOLEAN NULL,");
                    sbStruct.Append("[RecoverDataType] VARCHAR[50] NULL,");
                    sbStruct.Append("[RecoverWordMainAddress] NVARCHAR[1024] NULL,");
                    sbStruct.Append("[RecoverWordSubAddress] INTEGER NULL,");
                    sbStruct.Append("[RecoverWordValue] INTEGER NULL,");
                    // TextUsingType is filled from a property with a different name,
                    // info.UsingType, cast to int. It defaults to 0 for any row written without
                    // it. StringIdType is likewise stored as the int cast of info.StringIdType.
                    sbStruct.Append("[TextUsingType] INTEGER DEFAULT '0' NOT NULL,");
                    // TextLibId is stored as the string form of info.TextLibId, produced with
                    // ToString at bind time. TextStatusId, TableId and StringId are bound as
                    // Int32, and StringIdAddress is the one address-style text column in this
                    // group.
                    sbStruct.Append("[TextLibId] VARCHAR[50]  NULL,");
                    sbStruct.Append("[TextStatusId] INTEGER  NULL,");
                    sbStruct.Append("[TableId] INTEGER  NULL,");
                    sbStruct.Append("[StringIdType] INTEGER  NULL,");
                    sbStruct.Append("[StringId] INTEGER  NULL,");
                    sbStruct.Append("[StringIdAddress] NVARCHAR[1024] NULL,");
                    // The declared length of 10 is not checked by SQLite, so BackgroundColor is
                    // stored exactly as given.
                    sbStruct.Append("[BackgroundColor] VARCHAR[10]  NULL,");
                    // Before, After and Restore each get a print flag, an e-mail flag, a group
                    // serial id, a use-content-as-title flag and text columns for title and
                    // content. The flags are NOT NULL with a default, so a row written without
                    // them still satisfies the constraint.
                    sbStruct.Append("[BeforeActionIsPrint] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[BeforeActionIsTriggerEmail] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[BeforeActionGroupSerialId] INTEGER NULL,");
                    sbStruct.Append("[BeforeActionUseContentAsTitle] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    // TEXT columns have no declared length at all. The title and content strings
                    // are bound as DbType.String and stored in full.
                    sbStruct.Append("[BeforeActionEmailTitle] TEXT NULL,");
                    sbStruct.Append("[BeforeActionEmailContent] TEXT NULL,");
                    sbStruct.Append("[AfterActionIsPrint] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[AfterActionIsTriggerEmail] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[AfterActionGroupSerialId] INTEGER NULL,");
                    sbStruct.Append("[AfterActionUseContentAsTitle] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[AfterActionEmailTitle] TEXT NULL,");
                    sbStruct.Append("[AfterActionEmailContent] TEXT NULL,");
                    sbStruct.Append("[RestoreActionIsPrint] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[RestoreActionIsTriggerEmail] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[RestoreActionGroupSerialId] INTEGER NULL,");
                    sbStruct.Append("[RestoreActionUseContentAsTitle] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[RestoreActionEmailTitle] TEXT NULL,");
                    // CloseWindowWhenRestore, IsSong, AudioFileId and IsLoop are written by all
                    // four row writers, including both bulk methods.
                    sbStruct.Append("[CloseWindowWhenRestore] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[IsSong] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[AudioFileId] VARCHAR[50]  NULL,");
                    sbStruct.Append("[IsLoop] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    // RestoreActionEmailContent is declared here, apart from the other Restore
                    // columns. The INSERT and UPDATE statements name every column explicitly, so
                    // position has no effect on them. SELECT * results do list the column in this
                    // position, after IsLoop.
                    sbStruct.Append("[RestoreActionEmailContent] TEXT NULL,");
                    // Each of the nine address slots gets a NOT NULL use-address-reference flag
                    // defaulting to 'FALSE' and a nullable index-information text declared at
                    // 1500. The slots are First, Second and Third, plus the bit and word addresses
                    // of Trigger, Confirm and Recover. BulkInsertInfo does not name these columns,
                    // so rows it creates keep these defaults whatever the items held.
                    sbStruct.Append("[FirstUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[FirstIndexInformation] VARCHAR[1500]  NULL,");
                    sbStruct.Append("[SecondUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[SecondIndexInformation] VARCHAR[1500]  NULL,");
                    sbStruct.Append("[ThirdUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[ThirdIndexInformation] VARCHAR[1500]  NULL,");
                    sbStruct.Append("[TriggerBitUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[TriggerBitIndexInformation] VARCHAR[1500]  NULL,");
                    sbStruct.Append("[ConfirmBitUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[ConfirmBitIndexInformation] VARCHAR[1500]  NULL,");
                    sbStruct.Append("[RecoverBitUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[RecoverBitIndexInformation] VARCHAR[1500]  NULL,");
                    sbStruct.Append("[TriggerWordUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[TriggerWordIndexInformation] VARCHAR[1500]  NULL,");
                    sbStruct.Append("[ConfirmWordUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[ConfirmWordIndexInformation] VARCHAR[1500]  NULL,");
                    sbStruct.Append("[RecoverWordUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[RecoverWordIndexInformation] VARCHAR[1500]  NULL,");
                    // Offsets follow the same pattern: a NOT NULL use-offset flag and an integer
                    // offset defaulting to 0. This covers the six Trigger, Confirm and Recover bit
                    // and word addresses, then the three condition slots. Like the reference
                    // columns, BulkInsertInfo leaves them at these defaults and BulkUpdateInfo
                    // leaves them unchanged.
                    sbStruct.Append("[TriggerBitUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[TriggerBitOffset] INTEGER  DEFAULT 0,");
                    sbStruct.Append("[TriggerWordUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[TriggerWordOffset] INTEGER  DEFAULT 0,");
                    sbStruct.Append("[ConfirmBitUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[ConfirmBitOffset] INTEGER  DEFAULT 0,");
                    sbStruct.Append("[ConfirmWordUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[ConfirmWordOffset] INTEGER  DEFAULT 0,");
                    sbStruct.Append("[RecoverBitUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[RecoverBitOffset] INTEGER  DEFAULT 0,");
                    sbStruct.Append("[RecoverWordUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[RecoverWordOffset] INTEGER  DEFAULT 0,");
                    sbStruct.Append("[FirstUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[FirstOffset] INTEGER  DEFAULT 0,");
                    sbStruct.Append("[SecondUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[SecondOffset] INTEGER  DEFAULT 0,");
                    sbStruct.Append("[ThirdUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[ThirdOffset] INTEGER  DEFAULT 0,");
                    // The StringId address has its own set: a reference flag, index information,
                    // an offset flag, an offset and an index position. Unlike the nine slots
                    // above, these five columns are written by every row writer, the bulk ones
                    // included.
                    sbStruct.Append("[StringIdUseAddressReference] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[StringIdAddressIndexInformation] VARCHAR[1500] NULL,");
                    sbStruct.Append("[StringIdAddressUseOffset] BOOLEAN DEFAULT 'FALSE' NOT NULL,");
                    sbStruct.Append("[StringIdAddressOffset] INTEGER  DEFAULT 0,");
                    // The last column closes the list with ')' instead of a comma. Any column
                    // appended after it has to take over that closing parenthesis, and this line
                    // then needs a comma.
                    sbStruct.Append("[StringIdAddressIndexPosition] INTEGER  DEFAULT 0)");
                    
                    // 执行创建
                    SQLiteHelper.ExecuteSql(sbStruct.ToString());
                }

                // Reached both when the table already existed and after the CREATE text was sent.
                // The value ExecuteSql returns is not consulted, so true does not by itself show
                // that the statement succeeded.
                success = true;
            }

            // Callers see false only for a connection string that could not be set.
            return success;
        }

        /// <summary>
        /// 触发器创建
        /// </summary>
        /// <returns></returns>
        public static bool CreateTrigger(string projectDir)
        {
            // As in CreateTable, the result records only whether the connection string could be
            // set.
            var success = false;

            // SQLite cannot create a trigger on a table that does not exist, so CreateTable must
            // have run first for the same projectDir. Below, one trigger is made for each of
            // INSERT, UPDATE and DELETE. Each trigger's body sets UpdatedTime on the FSTablesInfo
            // row whose TableName is AlarmAndEventDetailInfo to the current local time. As a
            // result, any insert, update or delete made by the methods below moves that timestamp.
            // If FSTablesInfo has no such row, the body's UPDATE matches nothing.
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // 判断触发器是否存在
                if (!DALInit.IsTriggerExists(AlarmAndEventDetailInfoTableName, "AlarmAndEventDetailInfoInsertTrigger"))
                {
                    // 触发器
                    var strTrigger = DALInit.GetCreateTriggerSQL(
                        "AlarmAndEventDetailInfoInsertTrigger",
                        "INSERT",
                        AlarmAndEventDetailInfoTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'AlarmAndEventDetailInfo'");

                    // 执行创建
                    SQLiteHelper.ExecuteSql(strTrigger);
                }

                // 判断触发器是否存在
                if (!DALInit.IsTriggerExists(AlarmAndEventDetailInfoTableName, "AlarmAndEventDetailInfoUpdateTrigger"))
                {
                    // 触发器
                    var strTrigger = DALInit.GetCreateTriggerSQL(
                        "AlarmAndEventDetailInfoUpdateTrigger",
                        "UPDATE",
                        AlarmAndEventDetailInfoTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'AlarmAndEventDetailInfo'");

                    // 执行创建
                    SQLiteHelper.ExecuteSql(strTrigger);
                }

                // 判断触发器是否存在
                if (!DALInit.IsTriggerExists(AlarmAndEventDetailInfoTableName, "AlarmAndEventDetailInfoDeleteTrigger"))
                {
                    // 触发器
                    var strTrigger = DALInit.GetCreateTriggerSQL(
                        "AlarmAndEventDetailInfoDeleteTrigger",
                        "DELETE",
                        AlarmAndEventDetailInfoTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'AlarmAndEventDetailInfo'");

                    // 执行创建
                    SQLiteHelper.ExecuteSql(strTrigger);
                }

                // Each trigger is created only when one of that name is missing. Calling this
                // again creates nothing new, and a trigger that already exists keeps whatever body
                // it was first created with.
                success = true;
            }

            // Returns false only for a connection string that could not be set.
            return success;
        }

        /// <summary>
        /// 添加信息
        /// </summary>
        /// <returns></returns>
        public static bool InsertInfo(AlarmAndEventDetailInfo info)
        {
            // False is returned both when the connection string cannot be set and when the INSERT
            // reports no affected row.
            bool bResult = false;

            // The target database is the one named by DALInit.TempProjectDir, as for every row
            // method here. The project directory used by CreateTable plays no part.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The tag must match the one passed to EndSQLTraceLog below. Both calls sit inside
                // the connection branch, so a failed connection leaves no trace entry.
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_InsertInfo");
                
                // The column list and the VALUES list are built in the same order, name for name:
                // column X pairs with @X. The parameter array further down supplies the values.
                // Adding or removing a column means changing all three in step.
                var strSql = new StringBuilder();
                strSql.Append("INSERT INTO AlarmAndEventDetailInfo (");
                // Id comes first and must be a Guid not yet present, because of the primary key.
                // SN follows; it may repeat.
                strSql.Append("Id,SN,LanguageTextA,LanguageTextB,LanguageTextC,LanguageTextD,");
                strSql.Append("LanguageTextE,LanguageTextF,LanguageTextG,LanguageTextH,GroupId,");
                strSql.Append("UrgencyLevel,FirstConditionAddressType,FirstDataType,FirstConditionMainAddress,FirstConditionSubAddress,");
                strSql.Append("FirstConditionLogic,FirstConditionA,FirstConditionASubAddress,FirstConditionB,FirstConditionBSubAddress,");
                strSql.Append("FirstCombineLogic,SecondConditionAddressType,SecondDataType,SecondConditionMainAddress,SecondConditionSubAddress,");
                strSql.Append("SecondConditionLogic,SecondConditionA,SecondConditionASubAddress,SecondConditionB,SecondConditionBSubAddress,");
                strSql.Append("SecondCombineLogic,ThirdConditionAddressType,ThirdDataType,ThirdConditionMainAddress,ThirdConditionSubAddress,");
                strSql.Append("ThirdConditionLogic,ThirdConditionA,ThirdConditionASubAddress,ThirdConditionB,ThirdConditionBSubAddress,");
                strSql.Append("IsBuzzer,IsOverTime,Duration,TriggerUseMacro,TriggerMacro,");
                strSql.Append("TriggerUsePopupWindow,TriggerPopupWindow,TriggerUseBitAddress,TriggerBitMainAddress,TriggerBitSubAddress,");
                strSql.Append("TriggerBitValue,TriggerUseWordAddress,TriggerDataType,TriggerWordMainAddress,TriggerWordSubAddress,");
                strSql.Append("TriggerWordValue,ConfirmUseMacro,ConfirmMacro,ConfirmUsePopupWindow,ConfirmPopupWindow,");
                strSql.Append("ConfirmUseBitAddress,ConfirmBitMainAddress,ConfirmBitSubAddress,ConfirmBitValue,ConfirmUseWordAddress,");
                strSql.Append("ConfirmDataType,ConfirmWordMainAddress,ConfirmWordSubAddress,ConfirmWordValue,RecoverUseMacro,");
                strSql.Append("RecoverMacro,RecoverUsePopupWindow,RecoverPopupWindow,RecoverUseBitAddress,RecoverBitMainAddress,");
                strSql.Append("RecoverBitSubAddress,RecoverBitValue,RecoverUseWordAddress,RecoverDataType,RecoverWordMainAddress,");
                strSql.Append("RecoverWordSubAddress,RecoverWordValue,");
                // TextUsingType here is filled from info.UsingType, and StringIdType from
                // info.StringIdType, both cast to int in the parameter array.
                strSql.Append("TextUsingType,TextLibId,TextStatusId,TableId,StringIdType,StringId,StringIdAddress,BackgroundColor,");
                // The Before, After and Restore action columns come in the same six-field order
                // each. Restore is followed by CloseWindowWhenRestore, and the VALUES list repeats
                // these lines placeholder for placeholder.
                strSql.Append("BeforeActionIsPrint,BeforeActionIsTriggerEmail,BeforeActionGroupSerialId,BeforeActionUseContentAsTitle,BeforeActionEmailTitle,BeforeActionEmailContent,");
                strSql.Append("AfterActionIsPrint,AfterActionIsTriggerEmail,AfterActionGroupSerialId,AfterActionUseContentAsTitle,AfterActionEmailTitle,AfterActionEmailContent,");
                strSql.Append("RestoreActionIsPrint,RestoreActionIsTriggerEmail,RestoreActionGroupSerialId,RestoreActionUseContentAsTitle,RestoreActionEmailTitle,RestoreActionEmailContent,CloseWindowWhenRestore,");
                // From IsSong onward this INSERT writes the nine reference pairs and then the nine
                // offset pairs. Those are exactly the columns the bulk INSERT leaves out.
                strSql.Append("IsSong,AudioFileId,IsLoop,FirstUseAddressReference,FirstIndexInformation,SecondUseAddressReference,SecondIndexInformation,ThirdUseAddressReference,ThirdIndexInformation,");
                strSql.Append("TriggerBitUseAddressReference,TriggerBitIndexInformation,ConfirmBitUseAddressReference,ConfirmBitIndexInformation,RecoverBitUseAddressReference,RecoverBitIndexInformation,");
                strSql.Append("TriggerWordUseAddressReference,TriggerWordIndexInformation,ConfirmWordUseAddressReference,ConfirmWordIndexInformation,RecoverWordUseAddressReference,RecoverWordIndexInformation,");
                strSql.Append("TriggerBitUseOffset,TriggerBitOffset,TriggerWordUseOffset,TriggerWordOffset,ConfirmBitUseOffset,ConfirmBitOffset,ConfirmWordUseOffset,ConfirmWordOffset,RecoverBitUseOffset,RecoverBitOffset,RecoverWordUseOffset,RecoverWordOffset,");
                strSql.Append("FirstUseOffset,FirstOffset,SecondUseOffset,SecondOffset,ThirdUseOffset,ThirdOffset,");
                // IsLanguageIndependent appears here and in UpdateInfo but in neither bulk
                // statement. Rows created by BulkInsertInfo therefore get whatever the table
                // supplies for it, and BulkUpdateInfo never changes it.
                strSql.Append("StringIdUseAddressReference,StringIdAddressIndexInformation,StringIdAddressUseOffset,StringIdAddressOffset,StringIdAddressIndexPosition,IsLanguageIndependent,");
                // Each condition slot also carries a type, a bit offset and a negative-logic flag,
                // then a byte-reference flag and a word offset. These fifteen columns are written
                // by all four row writers.
                strSql.Append("FirstConditionType,FirstBitOffset,FirstIsNegativeLogic,");
                strSql.Append("SecondConditionType,SecondBitOffset,SecondIsNegativeLogic,");
                strSql.Append("ThirdConditionType,ThirdBitOffset,ThirdIsNegativeLogic,");
                strSql.Append("FirstUseByteReference,FirstWordOffset,SecondUseByteReference,");
                // The closing parenthesis ends the column list. VALUES is appended directly after
                // it with no space, which SQL tokenising accepts.
                strSql.Append("SecondWordOffset,ThirdUseByteReference,ThirdWordOffset)");
                strSql.Append("VALUES (");
                // Each placeholder from here mirrors the column at the same position above. SQLite
                // binds parameters by name, so the order of the parameter array does not have to
                // match, but every name used in this text has to be supplied there.
                strSql.Append("@Id,@SN,@LanguageTextA,@LanguageTextB,@LanguageTextC,@LanguageTextD,");
                strSql.Append("@LanguageTextE,@LanguageTextF,@LanguageTextG,@LanguageTextH,@GroupId,");
                strSql.Append("@UrgencyLevel,@FirstConditionAddressType,@FirstDataType,@FirstConditionMainAddress,@FirstConditionSubAddress,");
                strSql.Append("@FirstConditionLogic,@FirstConditionA,@FirstConditionASubAddress,@FirstConditionB,@FirstConditionBSubAddress,");
                strSql.Append("@FirstCombineLogic,@SecondConditionAddressType,@SecondDataType,@SecondConditionMainAddress,@SecondConditionSubAddress,");
                strSql.Append("@SecondConditionLogic,@SecondConditionA,@SecondConditionASubAddress,@SecondConditionB,@SecondConditionBSubAddress,");
                strSql.Append("@SecondCombineLogic,@ThirdConditionAddressType,@ThirdDataType,@ThirdConditionMainAddress,@ThirdConditionSubAddress,");
                strSql.Append("@ThirdConditionLogic,@ThirdConditionA,@ThirdConditionASubAddress,@ThirdConditionB,@ThirdConditionBSubAddress,");
                strSql.Append("@IsBuzzer,@IsOverTime,@Duration,@TriggerUseMacro,@TriggerMacro,");
                strSql.Append("@TriggerUsePopupWindow,@TriggerPopupWindow,@TriggerUseBitAddress,@TriggerBitMainAddress,@TriggerBitSubAddress,");
                strSql.Append("@TriggerBitValue,@TriggerUseWordAddress,@TriggerDataType,@TriggerWordMainAddress,@TriggerWordSubAddress,");
                strSql.Append("@TriggerWordValue,@ConfirmUseMacro,@ConfirmMacro,@ConfirmUsePopupWindow,@ConfirmPopupWindow,");
                strSql.Append("@ConfirmUseBitAddress,@ConfirmBitMainAddress,@ConfirmBitSubAddress,@ConfirmBitValue,@ConfirmUseWordAddress,");
                strSql.Append("@ConfirmDataType,@ConfirmWordMainAddress,@ConfirmWordSubAddress,@ConfirmWordValue,@RecoverUseMacro,");
                strSql.Append("@RecoverMacro,@RecoverUsePopupWindow,@RecoverPopupWindow,@RecoverUseBitAddress,@RecoverBitMainAddress,");
                strSql.Append("@RecoverBitSubAddress,@RecoverBitValue,@RecoverUseWordAddress,@RecoverDataType,@RecoverWordMainAddress,");
                strSql.Append("@RecoverWordSubAddress,@RecoverWordValue,");
                strSql.Append("@TextUsingType,@TextLibId,@TextStatusId,@TableId,@StringIdType,@StringId,@StringIdAddress,@BackgroundColor,");
                strSql.Append("@BeforeActionIsPrint,@BeforeActionIsTriggerEmail,@BeforeActionGroupSerialId,@BeforeActionUseContentAsTitle,@BeforeActionEmailTitle,@BeforeActionEmailContent,");
                strSql.Append("@AfterActionIsPrint,@AfterActionIsTriggerEmail,@AfterActionGroupSerialId,@AfterActionUseContentAsTitle,@AfterActionEmailTitle,@AfterActionEmailContent,");
                strSql.Append("@RestoreActionIsPrint,@RestoreActionIsTriggerEmail,@RestoreActionGroupSerialId,@RestoreActionUseContentAsTitle,@RestoreActionEmailTitle,@RestoreActionEmailContent,@CloseWindowWhenRestore,");
                // The column list puts IsSong, AudioFileId and IsLoop on the same Append as the
                // reference columns, while the VALUES list gives them their own line. Only the
                // sequence matters, not how the text is split across Append calls.
                strSql.Append("@IsSong,@AudioFileId,@IsLoop,");
                strSql.Append("@FirstUseAddressReference,@FirstIndexInformation,@SecondUseAddressReference,@SecondIndexInformation,@ThirdUseAddressReference,@ThirdIndexInformation,");
                strSql.Append("@TriggerBitUseAddressReference,@TriggerBitIndexInformation,@ConfirmBitUseAddressReference,@ConfirmBitIndexInformation,@RecoverBitUseAddressReference,@RecoverBitIndexInformation,");
                strSql.Append("@TriggerWordUseAddressReference,@TriggerWordIndexInformation,@ConfirmWordUseAddressReference,@ConfirmWordIndexInformation,@RecoverWordUseAddressReference,@RecoverWordIndexInformation,");
                strSql.Append("@TriggerBitUseOffset,@TriggerBitOffset,@TriggerWordUseOffset,@TriggerWordOffset,@ConfirmBitUseOffset,@ConfirmBitOffset,@ConfirmWordUseOffset,@ConfirmWordOffset,@RecoverBitUseOffset,@RecoverBitOffset,@RecoverWordUseOffset,@RecoverWordOffset,");
                strSql.Append("@FirstUseOffset,@FirstOffset,@SecondUseOffset,@SecondOffset,@ThirdUseOffset,@ThirdOffset,");
                strSql.Append("@StringIdUseAddressReference,@StringIdAddressIndexInformation,@StringIdAddressUseOffset,@StringIdAddressOffset,@StringIdAddressIndexPosition,@IsLanguageIndependent,");
                strSql.Append("@FirstConditionType,@FirstBitOffset,@FirstIsNegativeLogic,");
                strSql.Append("@SecondConditionType,@SecondBitOffset,@SecondIsNegativeLogic,");
                strSql.Append("@ThirdConditionType,@ThirdBitOffset,@ThirdIsNegativeLogic,");
                strSql.Append("@FirstUseByteReference,@FirstWordOffset,@SecondUseByteReference,");
                // In the parameter array below, sub-addresses are bound as DbType.UInt32 and word
                // values as DbType.Double. UsingType and StringIdType are cast to int, and
                // TextLibId is converted with ToString. A null info throws NullReferenceException
                // while that array is built, before any SQL runs.
                strSql.Append("@SecondWordOffset,@ThirdUseByteReference,@ThirdWordOffset)");
                
                // 参数化
                var parm = new[]
                               {
                                   SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Guid, info.Id),
                                   SQLiteHelper.MakeSQLiteParameter("@SN", DbType.Int32, info.SN),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextA", DbType.String, info.LanguageTextA),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextB", DbType.String, info.LanguageTextB),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextC", DbType.String, info.LanguageTextC),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextD", DbType.String, info.LanguageTextD),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextE", DbType.String, info.LanguageTextE),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextF", DbType.String, info.LanguageTextF),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextG", DbType.String, info.LanguageTextG),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextH", DbType.String, info.LanguageTextH),
                                   SQLiteHelper.MakeSQLiteParameter("@GroupId", DbType.Int32, info.GroupId),
                                   SQLiteHelper.MakeSQLiteParameter("@UrgencyLevel", DbType.String, info.UrgencyLevel),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionAddressType", DbType.String, info.FirstConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstDataType", DbType.String, info.FirstDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionMainAddress", DbType.String, info.FirstConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionSubAddress", DbType.UInt32, info.FirstConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionLogic", DbType.String, info.FirstConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionA", DbType.String, info.FirstConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionASubAddress", DbType.UInt32, info.FirstConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionB", DbType.String, info.FirstConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionBSubAddress", DbType.UInt32, info.FirstConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstCombineLogic", DbType.String, info.FirstCombineLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionAddressType", DbType.String, info.SecondConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondDataType", DbType.String, info.SecondDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionMainAddress", DbType.String, info.SecondConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionSubAddress", DbType.UInt32, info.SecondConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionLogic", DbType.String, info.SecondConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionA", DbType.String, info.SecondConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionASubAddress", DbType.UInt32, info.SecondConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionB", DbType.String, info.SecondConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionBSubAddress", DbType.UInt32, info.SecondConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondCombineLogic", DbType.String, info.SecondCombineLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionAddressType", DbType.String, info.ThirdConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdDataType", DbType.String, info.ThirdDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionMainAddress", DbType.String, info.ThirdConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionSubAddress", DbType.UInt32, info.ThirdConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionLogic", DbType.String, info.ThirdConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionA", DbType.String, info.ThirdConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionASubAddress", DbType.UInt32, info.ThirdConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionB", DbType.String, info.ThirdConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionBSubAddress", DbType.UInt32, info.ThirdConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@IsBuzzer", DbType.Boolean, info.IsBuzzer),
                                   SQLiteHelper.MakeSQLiteParameter("@IsOverTime", DbType.Boolean, info.IsOverTime),
                                   SQLiteHelper.MakeSQLiteParameter("@Duration", DbType.Int32, info.Duration),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseMacro", DbType.Boolean, info.TriggerUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerMacro", DbType.String, info.TriggerMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUsePopupWindow", DbType.Boolean, info.TriggerUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerPopupWindow", DbType.String, info.TriggerPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseBitAddress", DbType.Boolean, info.TriggerUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitMainAddress", DbType.String, info.TriggerBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitSubAddress", DbType.UInt32, info.TriggerBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitValue", DbType.String, info.TriggerBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseWordAddress", DbType.Boolean, info.TriggerUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerDataType", DbType.String, info.TriggerDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordMainAddress", DbType.String, info.TriggerWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordSubAddress", DbType.UInt32, info.TriggerWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordValue", DbType.Double, info.TriggerWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseMacro", DbType.Boolean, info.ConfirmUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmMacro", DbType.String, info.ConfirmMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUsePopupWindow", DbType.Boolean, info.ConfirmUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmPopupWindow", DbType.String, info.ConfirmPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseBitAddress", DbType.Boolean, info.ConfirmUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitMainAddress", DbType.String, info.ConfirmBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitSubAddress", DbType.UInt32, info.ConfirmBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitValue", DbType.String, info.ConfirmBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseWordAddress", DbType.Boolean, info.ConfirmUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmDataType", DbType.String, info.ConfirmDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordMainAddress", DbType.String, info.ConfirmWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordSubAddress", DbType.UInt32, info.ConfirmWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordValue", DbType.Double, info.ConfirmWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseMacro", DbType.Boolean, info.RecoverUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverMacro", DbType.String, info.RecoverMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUsePopupWindow", DbType.Boolean, info.RecoverUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverPopupWindow", DbType.String, info.RecoverPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseBitAddress", DbType.Boolean, info.RecoverUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitMainAddress", DbType.String, info.RecoverBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitSubAddress", DbType.UInt32, info.RecoverBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitValue", DbType.String, info.RecoverBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseWordAddress", DbType.Boolean, info.RecoverUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverDataType", DbType.String, info.RecoverDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordMainAddress", DbType.String, info.RecoverWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordSubAddress", DbType.UInt32, info.RecoverWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordValue", DbType.Double, info.RecoverWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@TextUsingType", DbType.Int32, (int)info.UsingType),
                                   SQLiteHelper.MakeSQLiteParameter("@TextLibId", DbType.String, info.TextLibId.ToString()),
                                   SQLiteHelper.MakeSQLiteParameter("@TextStatusId", DbType.Int32, info.TextStatusId),
                                   SQLiteHelper.MakeSQLiteParameter("@TableId", DbType.Int32, info.TableId),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdType", DbType.Int32, (int)info.StringIdType),
                                   SQLiteHelper.MakeSQLiteParameter("@StringId", DbType.Int32, info.StringId),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddress", DbType.String, info.StringIdAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@BackgroundColor", DbType.String, info.BackgroundColor),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionIsPrint", DbType.Boolean, info.BeforeActionIsPrint),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionIsTriggerEmail", DbType.Boolean, info.BeforeActionIsTriggerEmail),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionGroupSerialId", DbType.Int32, info.BeforeActionGroupSerialId),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionUseContentAsTitle", DbType.Boolean, info.BeforeActionUseContentAsTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionEmailTitle", DbType.String, info.BeforeActionEmailTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionEmailContent", DbType.String, info.BeforeActionEmailContent),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionIsPrint", DbType.Boolean, info.AfterActionIsPrint),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionIsTriggerEmail", DbType.Boolean, info.AfterActionIsTriggerEmail),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionGroupSerialId", DbType.Int32, info.AfterActionGroupSerialId),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionUseContentAsTitle", DbType.Boolean, info.AfterActionUseContentAsTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionEmailTitle", DbType.String, info.AfterActionEmailTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionEmailContent", DbType.String, info.AfterActionEmailContent),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionIsPrint", DbType.Boolean, info.RestoreActionIsPrint),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionIsTriggerEmail", DbType.Boolean, info.RestoreActionIsTriggerEmail),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionGroupSerialId", DbType.Int32, info.RestoreActionGroupSerialId),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionUseContentAsTitle", DbType.Boolean, info.RestoreActionUseContentAsTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionEmailTitle", DbType.String, info.RestoreActionEmailTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionEmailContent", DbType.String, info.RestoreActionEmailContent),
                                   SQLiteHelper.MakeSQLiteParameter("@CloseWindowWhenRestore", DbType.Boolean, info.CloseWindowWhenRestore),
                                   SQLiteHelper.MakeSQLiteParameter("@IsSong", DbType.Boolean, info.IsSong),
                                   SQLiteHelper.MakeSQLiteParameter("@AudioFileId", DbType.String, info.AudioFileId),
                                   SQLiteHelper.MakeSQLiteParameter("@IsLoop", DbType.Boolean, info.IsLoop),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstUseAddressReference", DbType.Boolean, info.FirstUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstIndexInformation", DbType.String, info.FirstIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondUseAddressReference", DbType.Boolean, info.SecondUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondIndexInformation", DbType.String, info.SecondIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdUseAddressReference", DbType.Boolean, info.ThirdUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdIndexInformation", DbType.String, info.ThirdIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitUseAddressReference", DbType.Boolean, info.TriggerBitUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitIndexInformation", DbType.String, info.TriggerBitIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitUseAddressReference", DbType.Boolean, info.ConfirmBitUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitIndexInformation", DbType.String, info.ConfirmBitIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitUseAddressReference", DbType.Boolean, info.RecoverBitUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitIndexInformation", DbType.String, info.RecoverBitIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordUseAddressReference", DbType.Boolean, info.TriggerWordUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordIndexInformation", DbType.String, info.TriggerWordIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordUseAddressReference", DbType.Boolean, info.ConfirmWordUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordIndexInformation", DbType.String, info.ConfirmWordIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordUseAddressReference", DbType.Boolean, info.RecoverWordUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordIndexInformation", DbType.String, info.RecoverWordIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitUseOffset", DbType.Boolean, info.TriggerBitUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitOffset", DbType.Int32, info.TriggerBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordUseOffset", DbType.Boolean, info.TriggerWordUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordOffset", DbType.Int32, info.TriggerWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitUseOffset", DbType.Boolean, info.ConfirmBitUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitOffset", DbType.Int32, info.ConfirmBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordUseOffset", DbType.Boolean, info.ConfirmWordUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordOffset", DbType.Int32, info.ConfirmWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitUseOffset", DbType.Boolean, info.RecoverBitUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitOffset", DbType.Int32, info.RecoverBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordUseOffset", DbType.Boolean, info.RecoverWordUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordOffset", DbType.Int32, info.RecoverWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstUseOffset", DbType.Boolean, info.FirstUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstOffset", DbType.Int32, info.FirstOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondUseOffset", DbType.Boolean, info.SecondUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondOffset", DbType.Int32, info.SecondOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdUseOffset", DbType.Boolean, info.ThirdUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdOffset", DbType.Int32, info.ThirdOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdUseAddressReference", DbType.Boolean, info.StringIdUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressIndexInformation", DbType.String, info.StringIdAddressIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressUseOffset", DbType.Boolean, info.StringIdAddressUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressOffset", DbType.Int32, info.StringIdAddressOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressIndexPosition", DbType.Int32, info.StringIdAddressIndexPosition),
                                   SQLiteHelper.MakeSQLiteParameter("@IsLanguageIndependent", DbType.Boolean, info.IsLanguageIndependent),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionType", DbType.String, info.FirstConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstBitOffset", DbType.Int32, info.FirstBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstIsNegativeLogic", DbType.Boolean, info.FirstIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionType", DbType.String, info.SecondConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondBitOffset", DbType.Int32, info.SecondBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondIsNegativeLogic", DbType.Boolean, info.SecondIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionType", DbType.String, info.ThirdConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdBitOffset", DbType.Int32, info.ThirdBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdIsNegativeLogic", DbType.Boolean, info.ThirdIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstUseByteReference", DbType.Boolean, info.FirstUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstWordOffset", DbType.Int32, info.FirstWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondUseByteReference", DbType.Boolean, info.SecondUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondWordOffset", DbType.Int32, info.SecondWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdUseByteReference", DbType.Boolean, info.ThirdUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdWordOffset", DbType.Int32, info.ThirdWordOffset)
                               };
                
                // 执行
                bResult = SQLiteHelper.ExecuteSql(strSql.ToString(), parm) > 0;
                
                // bResult was set from ExecuteSql's affected-row count, which is 1 for a
                // successful single-row insert, so true means the row was written.
                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_InsertInfo");
            }

            // Callers cannot tell a failed connection from an INSERT that changed nothing; both
            // give false.
            return bResult;
        }

        /// <summary>
        /// 批量添加信息
        /// </summary>
        /// <returns></returns>
        public static void BulkInsertInfo(List<AlarmAndEventDetailInfo> infoList)
        {
            // Unlike InsertInfo, tracing starts before the connection check. The statement and all
            // parameter arrays are built even if the connection later cannot be set. The method
            // returns nothing, so the caller gets no signal of success or failure.
            PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_BulkInsertInfo");

            // One statement text is shared by every row, and only the parameter arrays differ per
            // item. A null infoList throws ArgumentNullException from OrderBy below, before any
            // parameters exist.
            var strSql = new StringBuilder();
            strSql.Append("INSERT INTO AlarmAndEventDetailInfo (");
            strSql.Append("Id,SN,LanguageTextA,LanguageTextB,LanguageTextC,LanguageTextD,");
            strSql.Append("LanguageTextE,LanguageTextF,LanguageTextG,LanguageTextH,GroupId,");
            strSql.Append("UrgencyLevel,FirstConditionAddressType,FirstDataType,FirstConditionMainAddress,FirstConditionSubAddress,");
            strSql.Append("FirstConditionLogic,FirstConditionA,FirstConditionASubAddress,FirstConditionB,FirstConditionBSubAddress,");
            strSql.Append("FirstCombineLogic,SecondConditionAddressType,SecondDataType,SecondConditionMainAddress,SecondConditionSubAddress,");
            strSql.Append("SecondConditionLogic,SecondConditionA,SecondConditionASubAddress,SecondConditionB,SecondConditionBSubAddress,");
            strSql.Append("SecondCombineLogic,ThirdConditionAddressType,ThirdDataType,ThirdConditionMainAddress,ThirdConditionSubAddress,");
            strSql.Append("ThirdConditionLogic,ThirdConditionA,ThirdConditionASubAddress,ThirdConditionB,ThirdConditionBSubAddress,");
            strSql.Append("IsBuzzer,IsOverTime,Duration,TriggerUseMacro,TriggerMacro,");
            strSql.Append("TriggerUsePopupWindow,TriggerPopupWindow,TriggerUseBitAddress,TriggerBitMainAddress,TriggerBitSubAddress,");
            strSql.Append("TriggerBitValue,TriggerUseWordAddress,TriggerDataType,TriggerWordMainAddress,TriggerWordSubAddress,");
            strSql.Append("TriggerWordValue,ConfirmUseMacro,ConfirmMacro,ConfirmUsePopupWindow,ConfirmPopupWindow,");
            strSql.Append("ConfirmUseBitAddress,ConfirmBitMainAddress,ConfirmBitSubAddress,ConfirmBitValue,ConfirmUseWordAddress,");
            strSql.Append("ConfirmDataType,ConfirmWordMainAddress,ConfirmWordSubAddress,ConfirmWordValue,RecoverUseMacro,");
            strSql.Append("RecoverMacro,RecoverUsePopupWindow,RecoverPopupWindow,RecoverUseBitAddress,RecoverBitMainAddress,");
            strSql.Append("RecoverBitSubAddress,RecoverBitValue,RecoverUseWordAddress,RecoverDataType,RecoverWordMainAddress,");
            strSql.Append("RecoverWordSubAddress,RecoverWordValue,");
            strSql.Append("TextUsingType,TextLibId,TextStatusId,TableId,StringIdType,StringId,StringIdAddress,BackgroundColor,");
            strSql.Append("BeforeActionIsPrint,BeforeActionIsTriggerEmail,BeforeActionGroupSerialId,BeforeActionUseContentAsTitle,BeforeActionEmailTitle,BeforeActionEmailContent,");
            strSql.Append("AfterActionIsPrint,AfterActionIsTriggerEmail,AfterActionGroupSerialId,AfterActionUseContentAsTitle,AfterActionEmailTitle,AfterActionEmailContent,");
            strSql.Append("RestoreActionIsPrint,RestoreActionIsTriggerEmail,RestoreActionGroupSerialId,RestoreActionUseContentAsTitle,RestoreActionEmailTitle,RestoreActionEmailContent,CloseWindowWhenRestore,");
            // This list skips IsLanguageIndependent, the nine use-address-reference and
            // index-information pairs, and the nine use-offset and offset pairs that InsertInfo
            // writes. Rows inserted here take the defaults CreateTable declares for the reference
            // and offset columns: 'FALSE', null index information and offset 0.
            strSql.Append("IsSong,AudioFileId,IsLoop,StringIdUseAddressReference,StringIdAddressIndexInformation,StringIdAddressUseOffset,StringIdAddressOffset,StringIdAddressIndexPosition,");
            strSql.Append("FirstConditionType,FirstBitOffset,FirstIsNegativeLogic,");
            strSql.Append("SecondConditionType,SecondBitOffset,SecondIsNegativeLogic,");
            strSql.Append("ThirdConditionType,ThirdBitOffset,ThirdIsNegativeLogic,");
            strSql.Append("FirstUseByteReference,FirstWordOffset,SecondUseByteReference,");
            strSql.Append("SecondWordOffset,ThirdUseByteReference,ThirdWordOffset)");           
            // The placeholders mirror the shortened column list above one for one. The parameter
            // array below supplies exactly these names and carries no reference or offset values.
            strSql.Append("VALUES (");
            strSql.Append("@Id,@SN,@LanguageTextA,@LanguageTextB,@LanguageTextC,@LanguageTextD,");
            strSql.Append("@LanguageTextE,@LanguageTextF,@LanguageTextG,@LanguageTextH,@GroupId,");
            strSql.Append("@UrgencyLevel,@FirstConditionAddressType,@FirstDataType,@FirstConditionMainAddress,@FirstConditionSubAddress,");
            strSql.Append("@FirstConditionLogic,@FirstConditionA,@FirstConditionASubAddress,@FirstConditionB,@FirstConditionBSubAddress,");
            strSql.Append("@FirstCombineLogic,@SecondConditionAddressType,@SecondDataType,@SecondConditionMainAddress,@SecondConditionSubAddress,");
            strSql.Append("@SecondConditionLogic,@SecondConditionA,@SecondConditionASubAddress,@SecondConditionB,@SecondConditionBSubAddress,");
            strSql.Append("@SecondCombineLogic,@ThirdConditionAddressType,@ThirdDataType,@ThirdConditionMainAddress,@ThirdConditionSubAddress,");
            strSql.Append("@ThirdConditionLogic,@ThirdConditionA,@ThirdConditionASubAddress,@ThirdConditionB,@ThirdConditionBSubAddress,");
            strSql.Append("@IsBuzzer,@IsOverTime,@Duration,@TriggerUseMacro,@TriggerMacro,");
            strSql.Append("@TriggerUsePopupWindow,@TriggerPopupWindow,@TriggerUseBitAddress,@TriggerBitMainAddress,@TriggerBitSubAddress,");
            strSql.Append("@TriggerBitValue,@TriggerUseWordAddress,@TriggerDataType,@TriggerWordMainAddress,@TriggerWordSubAddress,");
            strSql.Append("@TriggerWordValue,@ConfirmUseMacro,@ConfirmMacro,@ConfirmUsePopupWindow,@ConfirmPopupWindow,");
            strSql.Append("@ConfirmUseBitAddress,@ConfirmBitMainAddress,@ConfirmBitSubAddress,@ConfirmBitValue,@ConfirmUseWordAddress,");
            strSql.Append("@ConfirmDataType,@ConfirmWordMainAddress,@ConfirmWordSubAddress,@ConfirmWordValue,@RecoverUseMacro,");
            strSql.Append("@RecoverMacro,@RecoverUsePopupWindow,@RecoverPopupWindow,@RecoverUseBitAddress,@RecoverBitMainAddress,");
            strSql.Append("@RecoverBitSubAddress,@RecoverBitValue,@RecoverUseWordAddress,@RecoverDataType,@RecoverWordMainAddress,");
            strSql.Append("@RecoverWordSubAddress,@RecoverWordValue,");
            strSql.Append("@TextUsingType,@TextLibId,@TextStatusId,@TableId,@StringIdType,@StringId,@StringIdAddress,@BackgroundColor,");
            strSql.Append("@BeforeActionIsPrint,@BeforeActionIsTriggerEmail,@BeforeActionGroupSerialId,@BeforeActionUseContentAsTitle,@BeforeActionEmailTitle,@BeforeActionEmailContent,");
            strSql.Append("@AfterActionIsPrint,@AfterActionIsTriggerEmail,@AfterActionGroupSerialId,@AfterActionUseContentAsTitle,@AfterActionEmailTitle,@AfterActionEmailContent,");
            strSql.Append("@RestoreActionIsPrint,@RestoreActionIsTriggerEmail,@RestoreActionGroupSerialId,@RestoreActionUseContentAsTitle,@RestoreActionEmailTitle,@RestoreActionEmailContent,@CloseWindowWhenRestore,");
            strSql.Append("@IsSong,@AudioFileId,@IsLoop,@StringIdUseAddressReference,@StringIdAddressIndexInformation,@StringIdAddressUseOffset,@StringIdAddressOffset,@StringIdAddressIndexPosition,");
            strSql.Append("@FirstConditionType,@FirstBitOffset,@FirstIsNegativeLogic,@SecondConditionType,@SecondBitOffset,@SecondIsNegativeLogic,@ThirdConditionType,@ThirdBitOffset,@ThirdIsNegativeLogic,");
            strSql.Append("@FirstUseByteReference,@FirstWordOffset,@SecondUseByteReference,@SecondWordOffset,@ThirdUseByteReference,@ThirdWordOffset)");          

            // 参数化
            var parmList = new List<SQLiteParameter[]>();
            // Items are ordered by SN before their parameters are built, so they reach
            // ExecuteSqlTran in ascending SN. SQLite usually gives a new row a rowid one larger
            // than the largest in use, so within a fresh batch rowid order normally follows SN.
            // That matters to the rowid tie-break in GetRowNumberById. OrderBy is stable, so items
            // sharing an SN keep their list order.
            foreach (var info in infoList.OrderBy(p => p.SN))
            {
                // A new array per item keeps each row's values separate, because parmList holds
                // references to these arrays until ExecuteSqlTran runs.
                var parm = new[]
                               {
                                   SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Guid, info.Id),
                                   SQLiteHelper.MakeSQLiteParameter("@SN", DbType.Int32, info.SN),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextA", DbType.String, info.LanguageTextA),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextB", DbType.String, info.LanguageTextB),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextC", DbType.String, info.LanguageTextC),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextD", DbType.String, info.LanguageTextD),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextE", DbType.String, info.LanguageTextE),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextF", DbType.String, info.LanguageTextF),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextG", DbType.String, info.LanguageTextG),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextH", DbType.String, info.LanguageTextH),
                                   SQLiteHelper.MakeSQLiteParameter("@GroupId", DbType.Int32, info.GroupId),
                                   SQLiteHelper.MakeSQLiteParameter("@UrgencyLevel", DbType.String, info.UrgencyLevel),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionAddressType", DbType.String, info.FirstConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstDataType", DbType.String, info.FirstDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionMainAddress", DbType.String, info.FirstConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionSubAddress", DbType.UInt32, info.FirstConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionLogic", DbType.String, info.FirstConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionA", DbType.String, info.FirstConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionASubAddress", DbType.UInt32, info.FirstConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionB", DbType.String, info.FirstConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionBSubAddress", DbType.UInt32, info.FirstConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstCombineLogic", DbType.String, info.FirstCombineLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionAddressType", DbType.String, info.SecondConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondDataType", DbType.String, info.SecondDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionMainAddress", DbType.String, info.SecondConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionSubAddress", DbType.UInt32, info.SecondConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionLogic", DbType.String, info.SecondConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionA", DbType.String, info.SecondConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionASubAddress", DbType.UInt32, info.SecondConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionB", DbType.String, info.SecondConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionBSubAddress", DbType.UInt32, info.SecondConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondCombineLogic", DbType.String, info.SecondCombineLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionAddressType", DbType.String, info.ThirdConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdDataType", DbType.String, info.ThirdDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionMainAddress", DbType.String, info.ThirdConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionSubAddress", DbType.UInt32, info.ThirdConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionLogic", DbType.String, info.ThirdConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionA", DbType.String, info.ThirdConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionASubAddress", DbType.UInt32, info.ThirdConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionB", DbType.String, info.ThirdConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionBSubAddress", DbType.UInt32, info.ThirdConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@IsBuzzer", DbType.Boolean, info.IsBuzzer),
                                   SQLiteHelper.MakeSQLiteParameter("@IsOverTime", DbType.Boolean, info.IsOverTime),
                                   SQLiteHelper.MakeSQLiteParameter("@Duration", DbType.Int32, info.Duration),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseMacro", DbType.Boolean, info.TriggerUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerMacro", DbType.String, info.TriggerMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUsePopupWindow", DbType.Boolean, info.TriggerUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerPopupWindow", DbType.String, info.TriggerPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseBitAddress", DbType.Boolean, info.TriggerUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitMainAddress", DbType.String, info.TriggerBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitSubAddress", DbType.UInt32, info.TriggerBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitValue", DbType.String, info.TriggerBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseWordAddress", DbType.Boolean, info.TriggerUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerDataType", DbType.String, info.TriggerDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordMainAddress", DbType.String, info.TriggerWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordSubAddress", DbType.UInt32, info.TriggerWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordValue", DbType.Double, info.TriggerWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseMacro", DbType.Boolean, info.ConfirmUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmMacro", DbType.String, info.ConfirmMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUsePopupWindow", DbType.Boolean, info.ConfirmUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmPopupWindow", DbType.String, info.ConfirmPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseBitAddress", DbType.Boolean, info.ConfirmUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitMainAddress", DbType.String, info.ConfirmBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitSubAddress", DbType.UInt32, info.ConfirmBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitValue", DbType.String, info.ConfirmBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseWordAddress", DbType.Boolean, info.ConfirmUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmDataType", DbType.String, info.ConfirmDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordMainAddress", DbType.String, info.ConfirmWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordSubAddress", DbType.UInt32, info.ConfirmWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordValue", DbType.Double, info.ConfirmWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseMacro", DbType.Boolean, info.RecoverUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverMacro", DbType.String, info.RecoverMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUsePopupWindow", DbType.Boolean, info.RecoverUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverPopupWindow", DbType.String, info.RecoverPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseBitAddress", DbType.Boolean, info.RecoverUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitMainAddress", DbType.String, info.RecoverBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitSubAddress", DbType.UInt32, info.RecoverBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitValue", DbType.String, info.RecoverBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseWordAddress", DbType.Boolean, info.RecoverUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverDataType", DbType.String, info.RecoverDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordMainAddress", DbType.String, info.RecoverWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordSubAddress", DbType.UInt32, info.RecoverWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordValue", DbType.Double, info.RecoverWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@TextUsingType", DbType.Int32, (int)info.UsingType),
                                   SQLiteHelper.MakeSQLiteParameter("@TextLibId", DbType.String, info.TextLibId.ToString()),
                                   SQLiteHelper.MakeSQLiteParameter("@TextStatusId", DbType.Int32, info.TextStatusId),
                                   SQLiteHelper.MakeSQLiteParameter("@TableId", DbType.Int32, info.TableId),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdType", DbType.Int32, (int)info.StringIdType),
                                   SQLiteHelper.MakeSQLiteParameter("@StringId", DbType.Int32, info.StringId),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddress", DbType.String, info.StringIdAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@BackgroundColor", DbType.String, info.BackgroundColor),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionIsPrint", DbType.Boolean, info.BeforeActionIsPrint),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionIsTriggerEmail", DbType.Boolean, info.BeforeActionIsTriggerEmail),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionGroupSerialId", DbType.Int32, info.BeforeActionGroupSerialId),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionUseContentAsTitle", DbType.Boolean, info.BeforeActionUseContentAsTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionEmailTitle", DbType.String, info.BeforeActionEmailTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionEmailContent", DbType.String, info.BeforeActionEmailContent),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionIsPrint", DbType.Boolean, info.AfterActionIsPrint),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionIsTriggerEmail", DbType.Boolean, info.AfterActionIsTriggerEmail),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionGroupSerialId", DbType.Int32, info.AfterActionGroupSerialId),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionUseContentAsTitle", DbType.Boolean, info.AfterActionUseContentAsTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionEmailTitle", DbType.String, info.AfterActionEmailTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionEmailContent", DbType.String, info.AfterActionEmailContent),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionIsPrint", DbType.Boolean, info.RestoreActionIsPrint),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionIsTriggerEmail", DbType.Boolean, info.RestoreActionIsTriggerEmail),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionGroupSerialId", DbType.Int32, info.RestoreActionGroupSerialId),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionUseContentAsTitle", DbType.Boolean, info.RestoreActionUseContentAsTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionEmailTitle", DbType.String, info.RestoreActionEmailTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionEmailContent", DbType.String, info.RestoreActionEmailContent),
                                   SQLiteHelper.MakeSQLiteParameter("@CloseWindowWhenRestore", DbType.Boolean, info.CloseWindowWhenRestore),
                                   SQLiteHelper.MakeSQLiteParameter("@IsSong", DbType.Boolean, info.IsSong),
                                   SQLiteHelper.MakeSQLiteParameter("@AudioFileId", DbType.String, info.AudioFileId),
                                   SQLiteHelper.MakeSQLiteParameter("@IsLoop", DbType.Boolean, info.IsLoop),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdUseAddressReference", DbType.Boolean, info.StringIdUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressIndexInformation", DbType.String, info.StringIdAddressIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressUseOffset", DbType.Boolean, info.StringIdAddressUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressOffset", DbType.Int32, info.StringIdAddressOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressIndexPosition", DbType.Int32, info.StringIdAddressIndexPosition),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionType", DbType.String, info.FirstConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstBitOffset", DbType.Int32, info.FirstBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstIsNegativeLogic", DbType.Boolean, info.FirstIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionType", DbType.String, info.SecondConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondBitOffset", DbType.Int32, info.SecondBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondIsNegativeLogic", DbType.Boolean, info.SecondIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionType", DbType.String, info.ThirdConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdBitOffset", DbType.Int32, info.ThirdBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdIsNegativeLogic", DbType.Boolean, info.ThirdIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstUseByteReference", DbType.Boolean, info.FirstUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstWordOffset", DbType.Int32, info.FirstWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondUseByteReference", DbType.Boolean, info.SecondUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondWordOffset", DbType.Int32, info.SecondWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdUseByteReference", DbType.Boolean, info.ThirdUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdWordOffset", DbType.Int32, info.ThirdWordOffset)
                               };
                // An empty infoList leaves parmList empty, and the statement is then handed on
                // with no parameter sets.
                parmList.Add(parm);
            }

            // 执行
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // ExecuteSqlTran receives the one statement and the list of per-row parameter
                // arrays. How it applies them, and what happens when one row fails (for example a
                // duplicate Id against the primary key), is decided inside SQLiteHelper.
                SQLiteHelper.ExecuteSqlTran(strSql.ToString(), parmList);
            }
            
            // The end entry is logged whether or not the connection could be set, so a trace entry
            // alone does not show that rows were written.
            PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_BulkInsertInfo");
        }

        /// <summary>
        /// 更新信息
        /// </summary>
        /// <returns></returns>
        public static bool UpdateInfo(AlarmAndEventDetailInfo info)
        {
            // False covers both a failed connection and an UPDATE that matched no row, such as an
            // Id not present in the table.
            bool bResult = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // As in InsertInfo, this tag pairs with the EndSQLTraceLog call at the end of the
                // branch, and nothing is traced on a failed connection.
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_UpdateInfo");

                // Every column named in this SET list is overwritten from info, so info has to be
                // fully filled in. A property left at its default replaces whatever value the row
                // held before.
                var strSql = new StringBuilder();
                strSql.Append("UPDATE AlarmAndEventDetailInfo SET ");
                // SN is rewritten too, so an update can move the row to another place in SN order.
                // That changes what GetRowNumberById and the paged reads return for it.
                strSql.Append("SN=@SN,");
                strSql.Append("LanguageTextA=@LanguageTextA,");
                strSql.Append("LanguageTextB=@LanguageTextB,");
                strSql.Append("LanguageTextC=@LanguageTextC,");
                strSql.Append("LanguageTextD=@LanguageTextD,");
                strSql.Append("LanguageTextE=@LanguageTextE,");
                strSql.Append("LanguageTextF=@LanguageTextF,");
                strSql.Append("LanguageTextG=@LanguageTextG,");
                strSql.Append("LanguageTextH=@LanguageTextH,");
                // GroupId is rewritten as well, so an update can move the row into another group.
                // Later GetListByGroupId, GetTotalCountByGroupId and GetCountOfEachGroup results
                // then reflect the new group.
                strSql.Append("GroupId=@GroupId,");
                strSql.Append("UrgencyLevel=@UrgencyLevel,");
                strSql.Append("FirstConditionAddressType=@FirstConditionAddressType,");
                strSql.Append("FirstDataType=@FirstDataType,");
                strSql.Append("FirstConditionMainAddress=@FirstConditionMainAddress,");
                strSql.Append("FirstConditionSubAddress=@FirstConditionSubAddress,");
                strSql.Append("FirstConditionLogic=@FirstConditionLogic,");
                strSql.Append("FirstConditionA=@FirstConditionA,");
                strSql.Append("FirstConditionASubAddress=@FirstConditionASubAddress,");
                strSql.Append("FirstConditionB=@FirstConditionB,");
                strSql.Append("FirstConditionBSubAddress=@FirstConditionBSubAddress,");
                strSql.Append("FirstCombineLogic=@FirstCombineLogic,");
                strSql.Append("SecondConditionAddressType=@SecondConditionAddressType,");
                strSql.Append("SecondDataType=@SecondDataType,");
                strSql.Append("SecondConditionMainAddress=@SecondConditionMainAddress,");
                strSql.Append("SecondConditionSubAddress=@SecondConditionSubAddress,");
                strSql.Append("SecondConditionLogic=@SecondConditionLogic,");
                strSql.Append("SecondConditionA=@SecondConditionA,");
                strSql.Append("SecondConditionASubAddress=@SecondConditionASubAddress,");
                strSql.Append("SecondConditionB=@SecondConditionB,");
                strSql.Append("SecondConditionBSubAddress=@SecondConditionBSubAddress,");
                strSql.Append("SecondCombineLogic=@SecondCombineLogic,");
                strSql.Append("ThirdConditionAddressType=@ThirdConditionAddressType,");
                strSql.Append("ThirdDataType=@ThirdDataType,");
                strSql.Append("ThirdConditionMainAddress=@ThirdConditionMainAddress,");
                strSql.Append("ThirdConditionSubAddress=@ThirdConditionSubAddress,");
                strSql.Append("ThirdConditionLogic=@ThirdConditionLogic,");
                strSql.Append("ThirdConditionA=@ThirdConditionA,");
                strSql.Append("ThirdConditionASubAddress=@ThirdConditionASubAddress,");
                strSql.Append("ThirdConditionB=@ThirdConditionB,");
                strSql.Append("ThirdConditionBSubAddress=@ThirdConditionBSubAddress,");
                strSql.Append("IsBuzzer=@IsBuzzer,");
                strSql.Append("IsOverTime=@IsOverTime,");
                strSql.Append("Duration=@Duration,");
                strSql.Append("TriggerUseMacro=@TriggerUseMacro,");
                strSql.Append("TriggerMacro=@TriggerMacro,");
                strSql.Append("TriggerUsePopupWindow=@TriggerUsePopupWindow,");
                strSql.Append("TriggerPopupWindow=@TriggerPopupWindow,");
                strSql.Append("TriggerUseBitAddress=@TriggerUseBitAddress,");
                strSql.Append("TriggerBitMainAddress=@TriggerBitMainAddress,");
                strSql.Append("TriggerBitSubAddress=@TriggerBitSubAddress,");
                strSql.Append("TriggerBitValue=@TriggerBitValue,");
                strSql.Append("TriggerUseWordAddress=@TriggerUseWordAddress,");
                strSql.Append("TriggerDataType=@TriggerDataType,");
                strSql.Append("TriggerWordMainAddress=@TriggerWordMainAddress,");
                strSql.Append("TriggerWordSubAddress=@TriggerWordSubAddress,");
                strSql.Append("TriggerWordValue=@TriggerWordValue,");
                strSql.Append("ConfirmUseMacro=@ConfirmUseMacro,");
                strSql.Append("ConfirmMacro=@ConfirmMacro,");
                strSql.Append("ConfirmUsePopupWindow=@ConfirmUsePopupWindow,");
                strSql.Append("ConfirmPopupWindow=@ConfirmPopupWindow,");
                strSql.Append("ConfirmUseBitAddress=@ConfirmUseBitAddress,");
                strSql.Append("ConfirmBitMainAddress=@ConfirmBitMainAddress,");
                strSql.Append("ConfirmBitSubAddress=@ConfirmBitSubAddress,");
                strSql.Append("ConfirmBitValue=@ConfirmBitValue,");
                strSql.Append("ConfirmUseWordAddress=@ConfirmUseWordAddress,");
                strSql.Append("ConfirmDataType=@ConfirmDataType,");
                strSql.Append("ConfirmWordMainAddress=@ConfirmWordMainAddress,");
                strSql.Append("ConfirmWordSubAddress=@ConfirmWordSubAddress,");
                strSql.Append("ConfirmWordValue=@ConfirmWordValue,");
                strSql.Append("RecoverUseMacro=@RecoverUseMacro,");
                strSql.Append("RecoverMacro=@RecoverMacro,");
                strSql.Append("RecoverUsePopupWindow=@RecoverUsePopupWindow,");
                strSql.Append("RecoverPopupWindow=@RecoverPopupWindow,");
                strSql.Append("RecoverUseBitAddress=@RecoverUseBitAddress,");
                strSql.Append("RecoverBitMainAddress=@RecoverBitMainAddress,");
                strSql.Append("RecoverBitSubAddress=@RecoverBitSubAddress,");
                strSql.Append("RecoverBitValue=@RecoverBitValue,");
                strSql.Append("RecoverUseWordAddress=@RecoverUseWordAddress,");
                strSql.Append("RecoverDataType=@RecoverDataType,");
                strSql.Append("RecoverWordMainAddress=@RecoverWordMainAddress,");
                strSql.Append("RecoverWordSubAddress=@RecoverWordSubAddress,");
                strSql.Append("RecoverWordValue=@RecoverWordValue,");
                // From here through the e-mail columns, this single-row statement writes columns
                // that the bulk update's SET list skips. An edit to these values is only stored
                // when it goes through this method or InsertInfo.
                strSql.Append("TextUsingType=@TextUsingType,");
                strSql.Append("TextLibId=@TextLibId,");
                strSql.Append("TextStatusId=@TextStatusId,");
                strSql.Append("TableId=@TableId,");
                strSql.Append("StringIdType=@StringIdType,");
                strSql.Append("StringId=@StringId,");
                strSql.Append("StringIdAddress=@StringIdAddress,");
                strSql.Append("BackgroundColor=@BackgroundColor,");
                strSql.Append("BeforeActionIsPrint=@BeforeActionIsPrint,");
                strSql.Append("BeforeActionIsTriggerEmail=@BeforeActionIsTriggerEmail,");
                strSql.Append("BeforeActionGroupSerialId=@BeforeActionGroupSerialId,");
                strSql.Append("BeforeActionUseContentAsTitle=@BeforeActionUseContentAsTitle,");
                strSql.Append("BeforeActionEmailTitle=@BeforeActionEmailTitle,");
                strSql.Append("BeforeActionEmailContent=@BeforeActionEmailContent,");
                strSql.Append("AfterActionIsPrint=@AfterActionIsPrint,");
                strSql.Append("AfterActionIsTriggerEmail=@AfterActionIsTriggerEmail,");
                strSql.Append("AfterActionGroupSerialId=@AfterActionGroupSerialId,");
                strSql.Append("AfterActionUseContentAsTitle=@AfterActionUseContentAsTitle,");
                strSql.Append("AfterActionEmailTitle=@AfterActionEmailTitle,");
                strSql.Append("AfterActionEmailContent=@AfterActionEmailContent,");
                strSql.Append("RestoreActionIsPrint=@RestoreActionIsPrint,");
                strSql.Append("RestoreActionIsTriggerEmail=@RestoreActionIsTriggerEmail,");
                strSql.Append("RestoreActionGroupSerialId=@RestoreActionGroupSerialId,");
                strSql.Append("RestoreActionUseContentAsTitle=@RestoreActionUseContentAsTitle,");
                strSql.Append("RestoreActionEmailTitle=@RestoreActionEmailTitle,");
                strSql.Append("RestoreActionEmailContent=@RestoreActionEmailContent,");
                strSql.Append("CloseWindowWhenRestore=@CloseWindowWhenRestore,");
                strSql.Append("IsSong=@IsSong,");
                strSql.Append("AudioFileId=@AudioFileId,");
                strSql.Append("IsLoop=@IsLoop,");
                // The reference and index-information pairs for all nine slots are written here,
                // followed by the offset pairs. A row first created by BulkInsertInfo holds the
                // defaults for these until a statement such as this one writes them.
                strSql.Append("FirstUseAddressReference=@FirstUseAddressReference,");
                strSql.Append("FirstIndexInformation=@FirstIndexInformation,");
                strSql.Append("SecondUseAddressReference=@SecondUseAddressReference,");
                strSql.Append("SecondIndexInformation=@SecondIndexInformation,");
                strSql.Append("ThirdUseAddressReference=@ThirdUseAddressReference,");
                strSql.Append("ThirdIndexInformation=@ThirdIndexInformation,");
                strSql.Append("TriggerBitUseAddressReference=@TriggerBitUseAddressReference,");
                strSql.Append("TriggerBitIndexInformation=@TriggerBitIndexInformation,");
                strSql.Append("ConfirmBitUseAddressReference=@ConfirmBitUseAddressReference,");
                strSql.Append("ConfirmBitIndexInformation=@ConfirmBitIndexInformation,");
                strSql.Append("RecoverBitUseAddressReference=@RecoverBitUseAddressReference,");
                strSql.Append("RecoverBitIndexInformation=@RecoverBitIndexInformation,");
                strSql.Append("TriggerWordUseAddressReference=@TriggerWordUseAddressReference,");
                strSql.Append("TriggerWordIndexInformation=@TriggerWordIndexInformation,");
                strSql.Append("ConfirmWordUseAddressReference=@ConfirmWordUseAddressReference,");
                strSql.Append("ConfirmWordIndexInformation=@ConfirmWordIndexInformation,");
                strSql.Append("RecoverWordUseAddressReference=@RecoverWordUseAddressReference,");
                strSql.Append("RecoverWordIndexInformation=@RecoverWordIndexInformation,");
                strSql.Append("TriggerBitUseOffset=@TriggerBitUseOffset,");
                strSql.Append("TriggerBitOffset=@TriggerBitOffset,");
                strSql.Append("TriggerWordUseOffset=@TriggerWordUseOffset,");
                strSql.Append("TriggerWordOffset=@TriggerWordOffset,");
                strSql.Append("ConfirmBitUseOffset=@ConfirmBitUseOffset,");
                strSql.Append("ConfirmBitOffset=@ConfirmBitOffset,");
                strSql.Append("ConfirmWordUseOffset=@ConfirmWordUseOffset,");
                strSql.Append("ConfirmWordOffset=@ConfirmWordOffset,");
                strSql.Append("RecoverBitUseOffset=@RecoverBitUseOffset,");
                strSql.Append("RecoverBitOffset=@RecoverBitOffset,");
                strSql.Append("RecoverWordUseOffset=@RecoverWordUseOffset,");
                strSql.Append("RecoverWordOffset=@RecoverWordOffset,");
                strSql.Append("FirstUseOffset=@FirstUseOffset,");
                strSql.Append("FirstOffset=@FirstOffset,");
                strSql.Append("SecondUseOffset=@SecondUseOffset,");
                strSql.Append("SecondOffset=@SecondOffset,");
                strSql.Append("ThirdUseOffset=@ThirdUseOffset,");
                strSql.Append("ThirdOffset=@ThirdOffset,");
                strSql.Append("StringIdUseAddressReference=@StringIdUseAddressReference,");
                strSql.Append("StringIdAddressIndexInformation=@StringIdAddressIndexInformation,");
                strSql.Append("StringIdAddressUseOffset=@StringIdAddressUseOffset,");
                strSql.Append("StringIdAddressOffset=@StringIdAddressOffset,");
                strSql.Append("StringIdAddressIndexPosition=@StringIdAddressIndexPosition,");
                // Only this method and InsertInfo write IsLanguageIndependent.
                strSql.Append("IsLanguageIndependent=@IsLanguageIndependent,");
                strSql.Append("FirstConditionType=@FirstConditionType,");
                strSql.Append("FirstBitOffset=@FirstBitOffset,");
                strSql.Append("FirstIsNegativeLogic=@FirstIsNegativeLogic,");
                strSql.Append("SecondConditionType=@SecondConditionType,");
                strSql.Append("SecondBitOffset=@SecondBitOffset,");
                strSql.Append("SecondIsNegativeLogic=@SecondIsNegativeLogic,");
                strSql.Append("ThirdConditionType=@ThirdConditionType,");
                strSql.Append("ThirdBitOffset=@ThirdBitOffset,");
                // The space after some commas makes no difference to SQLite. What matters is that
                // the final assignment has no comma before the WHERE clause.
                strSql.Append("ThirdIsNegativeLogic=@ThirdIsNegativeLogic, ");
                strSql.Append("FirstUseByteReference=@FirstUseByteReference, ");
                strSql.Append("FirstWordOffset=@FirstWordOffset, ");
                strSql.Append("SecondUseByteReference=@SecondUseByteReference, ");
                strSql.Append("SecondWordOffset=@SecondWordOffset, ");
                strSql.Append("ThirdUseByteReference=@ThirdUseByteReference, ");
                strSql.Append("ThirdWordOffset=@ThirdWordOffset");
                // WHERE Id=@Id limits the change to the row with info.Id. If no row matches,
                // ExecuteSql reports zero and the method returns false; nothing is inserted in its
                // place.
                strSql.Append(" WHERE Id=@Id");
                    
                // 参数化
                var parm = new[]
                               {
                                   SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Guid, info.Id),
                                   SQLiteHelper.MakeSQLiteParameter("@SN", DbType.Int32, info.SN),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextA", DbType.String, info.LanguageTextA),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextB", DbType.String, info.LanguageTextB),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextC", DbType.String, info.LanguageTextC),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextD", DbType.String, info.LanguageTextD),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextE", DbType.String, info.LanguageTextE),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextF", DbType.String, info.LanguageTextF),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextG", DbType.String, info.LanguageTextG),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextH", DbType.String, info.LanguageTextH),
                                   SQLiteHelper.MakeSQLiteParameter("@GroupId", DbType.Int32, info.GroupId),
                                   SQLiteHelper.MakeSQLiteParameter("@UrgencyLevel", DbType.String, info.UrgencyLevel),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionAddressType", DbType.String, info.FirstConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstDataType", DbType.String, info.FirstDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionMainAddress", DbType.String, info.FirstConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionSubAddress", DbType.UInt32, info.FirstConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionLogic", DbType.String, info.FirstConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionA", DbType.String, info.FirstConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionASubAddress", DbType.UInt32, info.FirstConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionB", DbType.String, info.FirstConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionBSubAddress", DbType.UInt32, info.FirstConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstCombineLogic", DbType.String, info.FirstCombineLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionAddressType", DbType.String, info.SecondConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondDataType", DbType.String, info.SecondDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionMainAddress", DbType.String, info.SecondConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionSubAddress", DbType.UInt32, info.SecondConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionLogic", DbType.String, info.SecondConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionA", DbType.String, info.SecondConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionASubAddress", DbType.UInt32, info.SecondConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionB", DbType.String, info.SecondConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionBSubAddress", DbType.UInt32, info.SecondConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondCombineLogic", DbType.String, info.SecondCombineLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionAddressType", DbType.String, info.ThirdConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdDataType", DbType.String, info.ThirdDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionMainAddress", DbType.String, info.ThirdConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionSubAddress", DbType.UInt32, info.ThirdConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionLogic", DbType.String, info.ThirdConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionA", DbType.String, info.ThirdConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionASubAddress", DbType.UInt32, info.ThirdConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionB", DbType.String, info.ThirdConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionBSubAddress", DbType.UInt32, info.ThirdConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@IsBuzzer", DbType.Boolean, info.IsBuzzer),
                                   SQLiteHelper.MakeSQLiteParameter("@IsOverTime", DbType.Boolean, info.IsOverTime),
                                   SQLiteHelper.MakeSQLiteParameter("@Duration", DbType.Int32, info.Duration),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseMacro", DbType.Boolean, info.TriggerUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerMacro", DbType.String, info.TriggerMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUsePopupWindow", DbType.Boolean, info.TriggerUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerPopupWindow", DbType.String, info.TriggerPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseBitAddress", DbType.Boolean, info.TriggerUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitMainAddress", DbType.String, info.TriggerBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitSubAddress", DbType.UInt32, info.TriggerBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitValue", DbType.String, info.TriggerBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseWordAddress", DbType.Boolean, info.TriggerUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerDataType", DbType.String, info.TriggerDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordMainAddress", DbType.String, info.TriggerWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordSubAddress", DbType.UInt32, info.TriggerWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordValue", DbType.Double, info.TriggerWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseMacro", DbType.Boolean, info.ConfirmUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmMacro", DbType.String, info.ConfirmMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUsePopupWindow", DbType.Boolean, info.ConfirmUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmPopupWindow", DbType.String, info.ConfirmPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseBitAddress", DbType.Boolean, info.ConfirmUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitMainAddress", DbType.String, info.ConfirmBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitSubAddress", DbType.UInt32, info.ConfirmBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitValue", DbType.String, info.ConfirmBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseWordAddress", DbType.Boolean, info.ConfirmUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmDataType", DbType.String, info.ConfirmDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordMainAddress", DbType.String, info.ConfirmWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordSubAddress", DbType.UInt32, info.ConfirmWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordValue", DbType.Double, info.ConfirmWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseMacro", DbType.Boolean, info.RecoverUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverMacro", DbType.String, info.RecoverMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUsePopupWindow", DbType.Boolean, info.RecoverUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverPopupWindow", DbType.String, info.RecoverPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseBitAddress", DbType.Boolean, info.RecoverUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitMainAddress", DbType.String, info.RecoverBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitSubAddress", DbType.UInt32, info.RecoverBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitValue", DbType.String, info.RecoverBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseWordAddress", DbType.Boolean, info.RecoverUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverDataType", DbType.String, info.RecoverDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordMainAddress", DbType.String, info.RecoverWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordSubAddress", DbType.UInt32, info.RecoverWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordValue", DbType.Double, info.RecoverWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@TextUsingType", DbType.Int32, (int)info.UsingType),
                                   SQLiteHelper.MakeSQLiteParameter("@TextLibId", DbType.String, info.TextLibId.ToString()),
                                   SQLiteHelper.MakeSQLiteParameter("@TextStatusId", DbType.Int32, info.TextStatusId),
                                   SQLiteHelper.MakeSQLiteParameter("@TableId", DbType.Int32, info.TableId),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdType", DbType.Int32, (int)info.StringIdType),
                                   SQLiteHelper.MakeSQLiteParameter("@StringId", DbType.Int32, info.StringId),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddress", DbType.String, info.StringIdAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@BackgroundColor", DbType.String, info.BackgroundColor),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionIsPrint", DbType.Boolean, info.BeforeActionIsPrint),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionIsTriggerEmail", DbType.Boolean, info.BeforeActionIsTriggerEmail),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionGroupSerialId", DbType.Int32, info.BeforeActionGroupSerialId),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionUseContentAsTitle", DbType.Boolean, info.BeforeActionUseContentAsTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionEmailTitle", DbType.String, info.BeforeActionEmailTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@BeforeActionEmailContent", DbType.String, info.BeforeActionEmailContent),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionIsPrint", DbType.Boolean, info.AfterActionIsPrint),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionIsTriggerEmail", DbType.Boolean, info.AfterActionIsTriggerEmail),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionGroupSerialId", DbType.Int32, info.AfterActionGroupSerialId),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionUseContentAsTitle", DbType.Boolean, info.AfterActionUseContentAsTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionEmailTitle", DbType.String, info.AfterActionEmailTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@AfterActionEmailContent", DbType.String, info.AfterActionEmailContent),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionIsPrint", DbType.Boolean, info.RestoreActionIsPrint),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionIsTriggerEmail", DbType.Boolean, info.RestoreActionIsTriggerEmail),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionGroupSerialId", DbType.Int32, info.RestoreActionGroupSerialId),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionUseContentAsTitle", DbType.Boolean, info.RestoreActionUseContentAsTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionEmailTitle", DbType.String, info.RestoreActionEmailTitle),
                                   SQLiteHelper.MakeSQLiteParameter("@RestoreActionEmailContent", DbType.String, info.RestoreActionEmailContent),
                                   SQLiteHelper.MakeSQLiteParameter("@CloseWindowWhenRestore", DbType.Boolean, info.CloseWindowWhenRestore),
                                   SQLiteHelper.MakeSQLiteParameter("@IsSong", DbType.Boolean, info.IsSong),
                                   SQLiteHelper.MakeSQLiteParameter("@AudioFileId", DbType.String, info.AudioFileId),
                                   SQLiteHelper.MakeSQLiteParameter("@IsLoop", DbType.Boolean, info.IsLoop),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstUseAddressReference", DbType.Boolean, info.FirstUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstIndexInformation", DbType.String, info.FirstIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondUseAddressReference", DbType.Boolean, info.SecondUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondIndexInformation", DbType.String, info.SecondIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdUseAddressReference", DbType.Boolean, info.ThirdUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdIndexInformation", DbType.String, info.ThirdIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitUseAddressReference", DbType.Boolean, info.TriggerBitUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitIndexInformation", DbType.String, info.TriggerBitIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitUseAddressReference", DbType.Boolean, info.ConfirmBitUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitIndexInformation", DbType.String, info.ConfirmBitIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitUseAddressReference", DbType.Boolean, info.RecoverBitUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitIndexInformation", DbType.String, info.RecoverBitIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordUseAddressReference", DbType.Boolean, info.TriggerWordUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordIndexInformation", DbType.String, info.TriggerWordIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordUseAddressReference", DbType.Boolean, info.ConfirmWordUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordIndexInformation", DbType.String, info.ConfirmWordIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordUseAddressReference", DbType.Boolean, info.RecoverWordUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordIndexInformation", DbType.String, info.RecoverWordIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitUseOffset", DbType.Boolean, info.TriggerBitUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitOffset", DbType.Int32, info.TriggerBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordUseOffset", DbType.Boolean, info.TriggerWordUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordOffset", DbType.Int32, info.TriggerWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitUseOffset", DbType.Boolean, info.ConfirmBitUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitOffset", DbType.Int32, info.ConfirmBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordUseOffset", DbType.Boolean, info.ConfirmWordUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordOffset", DbType.Int32, info.ConfirmWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitUseOffset", DbType.Boolean, info.RecoverBitUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitOffset", DbType.Int32, info.RecoverBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordUseOffset", DbType.Boolean, info.RecoverWordUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordOffset", DbType.Int32, info.RecoverWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstUseOffset", DbType.Boolean, info.FirstUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstOffset", DbType.Int32, info.FirstOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondUseOffset", DbType.Boolean, info.SecondUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondOffset", DbType.Int32, info.SecondOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdUseOffset", DbType.Boolean, info.ThirdUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdOffset", DbType.Int32, info.ThirdOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdUseAddressReference", DbType.Boolean, info.StringIdUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressIndexInformation", DbType.String, info.StringIdAddressIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressUseOffset", DbType.Boolean, info.StringIdAddressUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressOffset", DbType.Int32, info.StringIdAddressOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressIndexPosition", DbType.Int32, info.StringIdAddressIndexPosition),
                                   SQLiteHelper.MakeSQLiteParameter("@IsLanguageIndependent", DbType.Boolean, info.IsLanguageIndependent),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionType", DbType.String, info.FirstConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstBitOffset", DbType.Int32, info.FirstBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstIsNegativeLogic", DbType.Boolean, info.FirstIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionType", DbType.String, info.SecondConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondBitOffset", DbType.Int32, info.SecondBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondIsNegativeLogic", DbType.Boolean, info.SecondIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionType", DbType.String, info.ThirdConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdBitOffset", DbType.Int32, info.ThirdBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdIsNegativeLogic", DbType.Boolean, info.ThirdIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstUseByteReference", DbType.Boolean, info.FirstUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstWordOffset", DbType.Int32, info.FirstWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondUseByteReference", DbType.Boolean, info.SecondUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondWordOffset", DbType.Int32, info.SecondWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdUseByteReference", DbType.Boolean, info.ThirdUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdWordOffset", DbType.Int32, info.ThirdWordOffset)
                               };

                // 执行
                bResult = SQLiteHelper.ExecuteSql(strSql.ToString(), parm) > 0;

                // bResult came from ExecuteSql's affected-row count, so true means at least one
                // row with this Id was changed.
                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_UpdateInfo");
            }

            // A failed connection and a missing Id both reach here as false.
            return bResult;
        }

        /// <summary>
        /// 批量更新信息
        /// </summary>
        /// <returns></returns>
        public static void BulkUpdateInfo(List<AlarmAndEventDetailInfo> infoList)
        {
            // Same shape as BulkInsertInfo: tracing and statement building happen before the
            // connection check, and nothing is returned.
            PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_BulkUpdateInfo");

            // One UPDATE text keyed on Id is reused for every item, so each item's parameter array
            // must carry every name used below.
            var strSql = new StringBuilder();
            strSql.Append("UPDATE AlarmAndEventDetailInfo SET ");
            // SN and GroupId are in this SET list, so a bulk update can reorder or regroup rows
            // just as UpdateInfo can.
            strSql.Append("SN=@SN,");
            strSql.Append("LanguageTextA=@LanguageTextA,");
            strSql.Append("LanguageTextB=@LanguageTextB,");
            strSql.Append("LanguageTextC=@LanguageTextC,");
            strSql.Append("LanguageTextD=@LanguageTextD,");
            strSql.Append("LanguageTextE=@LanguageTextE,");
            strSql.Append("LanguageTextF=@LanguageTextF,");
            strSql.Append("LanguageTextG=@LanguageTextG,");
            strSql.Append("LanguageTextH=@LanguageTextH,");
            strSql.Append("GroupId=@GroupId,");
            strSql.Append("UrgencyLevel=@UrgencyLevel,");
            strSql.Append("FirstConditionAddressType=@FirstConditionAddressType,");
            strSql.Append("FirstDataType=@FirstDataType,");
            strSql.Append("FirstConditionMainAddress=@FirstConditionMainAddress,");
            strSql.Append("FirstConditionSubAddress=@FirstConditionSubAddress,");
            strSql.Append("FirstConditionLogic=@FirstConditionLogic,");
            strSql.Append("FirstConditionA=@FirstConditionA,");
            strSql.Append("FirstConditionASubAddress=@FirstConditionASubAddress,");
            strSql.Append("FirstConditionB=@FirstConditionB,");
            strSql.Append("FirstConditionBSubAddress=@FirstConditionBSubAddress,");
            strSql.Append("FirstCombineLogic=@FirstCombineLogic,");
            strSql.Append("SecondConditionAddressType=@SecondConditionAddressType,");
            strSql.Append("SecondDataType=@SecondDataType,");
            strSql.Append("SecondConditionMainAddress=@SecondConditionMainAddress,");
            strSql.Append("SecondConditionSubAddress=@SecondConditionSubAddress,");
            strSql.Append("SecondConditionLogic=@SecondConditionLogic,");
            strSql.Append("SecondConditionA=@SecondConditionA,");
            strSql.Append("SecondConditionASubAddress=@SecondConditionASubAddress,");
            strSql.Append("SecondConditionB=@SecondConditionB,");
            strSql.Append("SecondConditionBSubAddress=@SecondConditionBSubAddress,");
            strSql.Append("SecondCombineLogic=@SecondCombineLogic,");
            strSql.Append("ThirdConditionAddressType=@ThirdConditionAddressType,");
            strSql.Append("ThirdDataType=@ThirdDataType,");
            strSql.Append("ThirdConditionMainAddress=@ThirdConditionMainAddress,");
            strSql.Append("ThirdConditionSubAddress=@ThirdConditionSubAddress,");
            strSql.Append("ThirdConditionLogic=@ThirdConditionLogic,");
            strSql.Append("ThirdConditionA=@ThirdConditionA,");
            strSql.Append("ThirdConditionASubAddress=@ThirdConditionASubAddress,");
            strSql.Append("ThirdConditionB=@ThirdConditionB,");
            strSql.Append("ThirdConditionBSubAddress=@ThirdConditionBSubAddress,");
            strSql.Append("IsBuzzer=@IsBuzzer,");
            strSql.Append("IsOverTime=@IsOverTime,");
            strSql.Append("Duration=@Duration,");
            strSql.Append("TriggerUseMacro=@TriggerUseMacro,");
            strSql.Append("TriggerMacro=@TriggerMacro,");
            strSql.Append("TriggerUsePopupWindow=@TriggerUsePopupWindow,");
            strSql.Append("TriggerPopupWindow=@TriggerPopupWindow,");
            strSql.Append("TriggerUseBitAddress=@TriggerUseBitAddress,");
            strSql.Append("TriggerBitMainAddress=@TriggerBitMainAddress,");
            strSql.Append("TriggerBitSubAddress=@TriggerBitSubAddress,");
            strSql.Append("TriggerBitValue=@TriggerBitValue,");
            strSql.Append("TriggerUseWordAddress=@TriggerUseWordAddress,");
            strSql.Append("TriggerDataType=@TriggerDataType,");
            strSql.Append("TriggerWordMainAddress=@TriggerWordMainAddress,");
            strSql.Append("TriggerWordSubAddress=@TriggerWordSubAddress,");
            strSql.Append("TriggerWordValue=@TriggerWordValue,");
            strSql.Append("ConfirmUseMacro=@ConfirmUseMacro,");
            strSql.Append("ConfirmMacro=@ConfirmMacro,");
            strSql.Append("ConfirmUsePopupWindow=@ConfirmUsePopupWindow,");
            strSql.Append("ConfirmPopupWindow=@ConfirmPopupWindow,");
            strSql.Append("ConfirmUseBitAddress=@ConfirmUseBitAddress,");
            strSql.Append("ConfirmBitMainAddress=@ConfirmBitMainAddress,");
            strSql.Append("ConfirmBitSubAddress=@ConfirmBitSubAddress,");
            strSql.Append("ConfirmBitValue=@ConfirmBitValue,");
            strSql.Append("ConfirmUseWordAddress=@ConfirmUseWordAddress,");
            strSql.Append("ConfirmDataType=@ConfirmDataType,");
            strSql.Append("ConfirmWordMainAddress=@ConfirmWordMainAddress,");
            strSql.Append("ConfirmWordSubAddress=@ConfirmWordSubAddress,");
            strSql.Append("ConfirmWordValue=@ConfirmWordValue,");
            strSql.Append("RecoverUseMacro=@RecoverUseMacro,");
            strSql.Append("RecoverMacro=@RecoverMacro,");
            strSql.Append("RecoverUsePopupWindow=@RecoverUsePopupWindow,");
            strSql.Append("RecoverPopupWindow=@RecoverPopupWindow,");
            strSql.Append("RecoverUseBitAddress=@RecoverUseBitAddress,");
            strSql.Append("RecoverBitMainAddress=@RecoverBitMainAddress,");
            strSql.Append("RecoverBitSubAddress=@RecoverBitSubAddress,");
            strSql.Append("RecoverBitValue=@RecoverBitValue,");
            strSql.Append("RecoverUseWordAddress=@RecoverUseWordAddress,");
            strSql.Append("RecoverDataType=@RecoverDataType,");
            strSql.Append("RecoverWordMainAddress=@RecoverWordMainAddress,");
            strSql.Append("RecoverWordSubAddress=@RecoverWordSubAddress,");
            strSql.Append("RecoverWordValue=@RecoverWordValue,");
            strSql.Append("CloseWindowWhenRestore=@CloseWindowWhenRestore,");
            strSql.Append("IsSong=@IsSong,");
            strSql.Append("AudioFileId=@AudioFileId,");
            strSql.Append("IsLoop=@IsLoop,");
            // This SET list, unlike UpdateInfo's, does not touch TextUsingType through
            // BackgroundColor, the print and e-mail action columns, IsLanguageIndependent, or the
            // address-reference, index-information and per-slot offset columns: its caller
            // (AlertAndEventItemModelHelper.SaveAlertAndEventItems) does not fill them, so they
            // keep their stored values after a bulk update.
            strSql.Append("StringIdUseAddressReference=@StringIdUseAddressReference,");
            strSql.Append("StringIdAddressIndexInformation=@StringIdAddressIndexInformation,");
            strSql.Append("StringIdAddressUseOffset=@StringIdAddressUseOffset,");
            strSql.Append("StringIdAddressOffset=@StringIdAddressOffset,");
            strSql.Append("StringIdAddressIndexPosition=@StringIdAddressIndexPosition,");
            strSql.Append("FirstConditionType=@FirstConditionType,");
            strSql.Append("FirstBitOffset=@FirstBitOffset,");
            strSql.Append("FirstIsNegativeLogic=@FirstIsNegativeLogic,");
            strSql.Append("SecondConditionType=@SecondConditionType,");
            strSql.Append("SecondBitOffset=@SecondBitOffset,");
            strSql.Append("SecondIsNegativeLogic=@SecondIsNegativeLogic,");
            strSql.Append("ThirdConditionType=@ThirdConditionType,");
            strSql.Append("ThirdBitOffset=@ThirdBitOffset,");
            strSql.Append("ThirdIsNegativeLogic=@ThirdIsNegativeLogic, ");
            strSql.Append("FirstUseByteReference=@FirstUseByteReference, ");
            strSql.Append("FirstWordOffset=@FirstWordOffset, ");
            strSql.Append("SecondUseByteReference=@SecondUseByteReference, ");
            strSql.Append("SecondWordOffset=@SecondWordOffset, ");
            strSql.Append("ThirdUseByteReference=@ThirdUseByteReference,");
            strSql.Append("ThirdWordOffset=@ThirdWordOffset");
            // Each item's Id selects its row. An Id with no stored row changes nothing and raises
            // no signal, since the method returns void.
            strSql.Append(" WHERE Id=@Id");
           
            // 参数化
            var parmList = new List<SQLiteParameter[]>();
            // Items are used in list order, unlike BulkInsertInfo, which sorts by SN. Each
            // statement touches only its own Id, so for distinct Ids the order does not affect the
            // stored result. A null infoList throws NullReferenceException here.
            foreach (var info in infoList)
            {
                // The array holds exactly the names used in the SET list and WHERE clause. A
                // column added to one of them has to be added to the other as well.
                var parm = new[]
                               {
                                   SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Guid, info.Id),
                                   SQLiteHelper.MakeSQLiteParameter("@SN", DbType.Int32, info.SN),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextA", DbType.String, info.LanguageTextA),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextB", DbType.String, info.LanguageTextB),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextC", DbType.String, info.LanguageTextC),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextD", DbType.String, info.LanguageTextD),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextE", DbType.String, info.LanguageTextE),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextF", DbType.String, info.LanguageTextF),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextG", DbType.String, info.LanguageTextG),
                                   SQLiteHelper.MakeSQLiteParameter("@LanguageTextH", DbType.String, info.LanguageTextH),
                                   SQLiteHelper.MakeSQLiteParameter("@GroupId", DbType.Int32, info.GroupId),
                                   SQLiteHelper.MakeSQLiteParameter("@UrgencyLevel", DbType.String, info.UrgencyLevel),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionAddressType", DbType.String, info.FirstConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstDataType", DbType.String, info.FirstDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionMainAddress", DbType.String, info.FirstConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionSubAddress", DbType.UInt32, info.FirstConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionLogic", DbType.String, info.FirstConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionA", DbType.String, info.FirstConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionASubAddress", DbType.UInt32, info.FirstConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionB", DbType.String, info.FirstConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionBSubAddress", DbType.UInt32, info.FirstConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstCombineLogic", DbType.String, info.FirstCombineLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionAddressType", DbType.String, info.SecondConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondDataType", DbType.String, info.SecondDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionMainAddress", DbType.String, info.SecondConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionSubAddress", DbType.UInt32, info.SecondConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionLogic", DbType.String, info.SecondConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionA", DbType.String, info.SecondConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionASubAddress", DbType.UInt32, info.SecondConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionB", DbType.String, info.SecondConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionBSubAddress", DbType.UInt32, info.SecondConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondCombineLogic", DbType.String, info.SecondCombineLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionAddressType", DbType.String, info.ThirdConditionAddressType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdDataType", DbType.String, info.ThirdDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionMainAddress", DbType.String, info.ThirdConditionMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionSubAddress", DbType.UInt32, info.ThirdConditionSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionLogic", DbType.String, info.ThirdConditionLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionA", DbType.String, info.ThirdConditionA),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionASubAddress", DbType.UInt32, info.ThirdConditionASubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionB", DbType.String, info.ThirdConditionB),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionBSubAddress", DbType.UInt32, info.ThirdConditionBSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@IsBuzzer", DbType.Boolean, info.IsBuzzer),
                                   SQLiteHelper.MakeSQLiteParameter("@IsOverTime", DbType.Boolean, info.IsOverTime),
                                   SQLiteHelper.MakeSQLiteParameter("@Duration", DbType.Int32, info.Duration),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseMacro", DbType.Boolean, info.TriggerUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerMacro", DbType.String, info.TriggerMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUsePopupWindow", DbType.Boolean, info.TriggerUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerPopupWindow", DbType.String, info.TriggerPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseBitAddress", DbType.Boolean, info.TriggerUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitMainAddress", DbType.String, info.TriggerBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitSubAddress", DbType.UInt32, info.TriggerBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerBitValue", DbType.String, info.TriggerBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerUseWordAddress", DbType.Boolean, info.TriggerUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerDataType", DbType.String, info.TriggerDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordMainAddress", DbType.String, info.TriggerWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordSubAddress", DbType.UInt32, info.TriggerWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@TriggerWordValue", DbType.Double, info.TriggerWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseMacro", DbType.Boolean, info.ConfirmUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmMacro", DbType.String, info.ConfirmMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUsePopupWindow", DbType.Boolean, info.ConfirmUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmPopupWindow", DbType.String, info.ConfirmPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseBitAddress", DbType.Boolean, info.ConfirmUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitMainAddress", DbType.String, info.ConfirmBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitSubAddress", DbType.UInt32, info.ConfirmBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmBitValue", DbType.String, info.ConfirmBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmUseWordAddress", DbType.Boolean, info.ConfirmUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmDataType", DbType.String, info.ConfirmDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordMainAddress", DbType.String, info.ConfirmWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordSubAddress", DbType.UInt32, info.ConfirmWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@ConfirmWordValue", DbType.Double, info.ConfirmWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseMacro", DbType.Boolean, info.RecoverUseMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverMacro", DbType.String, info.RecoverMacro),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUsePopupWindow", DbType.Boolean, info.RecoverUsePopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverPopupWindow", DbType.String, info.RecoverPopupWindow),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseBitAddress", DbType.Boolean, info.RecoverUseBitAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitMainAddress", DbType.String, info.RecoverBitMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitSubAddress", DbType.UInt32, info.RecoverBitSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverBitValue", DbType.String, info.RecoverBitValue),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverUseWordAddress", DbType.Boolean, info.RecoverUseWordAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverDataType", DbType.String, info.RecoverDataType),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordMainAddress", DbType.String, info.RecoverWordMainAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordSubAddress", DbType.UInt32, info.RecoverWordSubAddress),
                                   SQLiteHelper.MakeSQLiteParameter("@RecoverWordValue", DbType.Double, info.RecoverWordValue),
                                   SQLiteHelper.MakeSQLiteParameter("@CloseWindowWhenRestore", DbType.Boolean, info.CloseWindowWhenRestore),
                                   SQLiteHelper.MakeSQLiteParameter("@IsSong", DbType.Boolean, info.IsSong),
                                   SQLiteHelper.MakeSQLiteParameter("@AudioFileId", DbType.String, info.AudioFileId),
                                   SQLiteHelper.MakeSQLiteParameter("@IsLoop", DbType.Boolean, info.IsLoop),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdUseAddressReference", DbType.Boolean, info.StringIdUseAddressReference),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressIndexInformation", DbType.String, info.StringIdAddressIndexInformation),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressUseOffset", DbType.Boolean, info.StringIdAddressUseOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressOffset", DbType.Int32, info.StringIdAddressOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@StringIdAddressIndexPosition", DbType.Int32, info.StringIdAddressIndexPosition),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstConditionType", DbType.String, info.FirstConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstBitOffset", DbType.Int32, info.FirstBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstIsNegativeLogic", DbType.Boolean, info.FirstIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondConditionType", DbType.String, info.SecondConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondBitOffset", DbType.Int32, info.SecondBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondIsNegativeLogic", DbType.Boolean, info.SecondIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdConditionType", DbType.String, info.ThirdConditionType),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdBitOffset", DbType.Int32, info.ThirdBitOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdIsNegativeLogic", DbType.Boolean, info.ThirdIsNegativeLogic),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstUseByteReference", DbType.Boolean, info.FirstUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@FirstWordOffset", DbType.Int32, info.FirstWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondUseByteReference", DbType.Boolean, info.SecondUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@SecondWordOffset", DbType.Int32, info.SecondWordOffset),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdUseByteReference", DbType.Boolean, info.ThirdUseByteReference),
                                   SQLiteHelper.MakeSQLiteParameter("@ThirdWordOffset", DbType.Int32, info.ThirdWordOffset)
                               };
                parmList.Add(parm);
            }

            // 执行
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // An empty infoList passes an empty parameter list to ExecuteSqlTran.
                SQLiteHelper.ExecuteSqlTran(strSql.ToString(), parmList);
            }
            
            // Logged whether or not the connection was set, as in BulkInsertInfo.
            PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_BulkUpdateInfo");
        }

        /// <summary>
        /// 批量更新地址列信息
        /// </summary>
        /// <returns></returns>
        public static void BulkUpdateAddrColumns(Dictionary<Guid, Dictionary<string, string>> addrDic)
        {
            // addrDic maps a row Id to pairs of column name and value. Each Id gets its own UPDATE
            // text because the set of columns can differ from row to row.
            PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_BulkUpdateAddrColumns");

            // Each generated statement is paired with its own parameters. This overload of
            // ExecuteSqlTran therefore takes a list of different statements, rather than one
            // statement with many parameter sets.
            var parmList = new List<KeyValuePair<string, SQLiteParameter[]>>();
            foreach (var id in addrDic.Keys)
            {
                // A new builder per Id keeps one row's assignments out of the next row's
                // statement.
                var strSql = new StringBuilder();
                strSql.Append("UPDATE AlarmAndEventDetailInfo SET ");
                // allStr gathers ' column=@AddrValueN,' fragments; the trailing comma is trimmed
                // once the loop ends.
                var allStr = "";
                // @Id is added first, so the WHERE clause always has its parameter regardless of
                // how many columns follow.
                var parmItems = new List<SQLiteParameter>
                                    {
                                        SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Guid, id)
                                    };
                // valueIndex restarts at 0 for each Id. The names only need to be unique within
                // one statement, because each statement carries its own parameter array.
                var valueIndex = 0;
                // The keys of the inner dictionary go into the SQL text itself, not into
                // parameters, so each must be an actual column name of this table. Only the values
                // are bound.
                foreach (var item in addrDic[id])
                {
                    // If the inner dictionary yields TriggerBitMainAddress and then
                    // FirstConditionMainAddress, the first pass names @AddrValue0, the second
                    // @AddrValue1, and valueIndex ends at 2.
                    var parmName = "@AddrValue" + valueIndex++;
                    // Every value is bound as DbType.String, even for integer sub-address columns.
                    // SQLite's column affinity then decides the stored type, so a text such as '5'
                    // sent to an INTEGER column is stored as the integer 5.
                    allStr += string.Format(" {0}={1},", item.Key, parmName);
                    parmItems.Add(SQLiteHelper.MakeSQLiteParameter(parmName, DbType.String, item.Value));
                }
                
                // TrimEnd removes only the final comma. The example above becomes 'UPDATE
                // AlarmAndEventDetailInfo SET  TriggerBitMainAddress=@AddrValue0,
                // FirstConditionMainAddress=@AddrValue1 WHERE Id=@Id'. An empty inner dictionary
                // would leave SET with no assignments, so each one needs at least one entry.
                strSql.Append(allStr.TrimEnd(','));
                strSql.Append(" WHERE Id=@Id");

                // The text and its parameters travel together, so each row's column set stays
                // matched with its own values.
                parmList.Add(new KeyValuePair<string, SQLiteParameter[]>(strSql.ToString(), parmItems.ToArray()));
            }
             
            // 执行
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // An empty addrDic gives an empty list; what ExecuteSqlTran does with that is
                // decided inside SQLiteHelper.
                SQLiteHelper.ExecuteSqlTran(parmList);
            }
            
            // Logged whether or not the connection could be set, as in the other bulk methods.
            PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_BulkUpdateAddrColumns");
        }
      
        /// <summary>
        /// 更新
        /// </summary>
        public static bool Update(Guid id, string addrFiled, string addrStr, string subField, uint subAddr)
        {
            // Returns false on a failed connection or when no row has the given Id.
            bool bResult = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_Update");
                
                // Only the two named columns change; every other column of the row keeps its
                // value.
                var strSql = new StringBuilder();
                strSql.Append("UPDATE AlarmAndEventDetailInfo SET ");
                // addrFiled and subField are written into the SQL text and also serve as parameter
                // names, so each must be a plain column name of this table. For
                // TriggerBitMainAddress and TriggerBitSubAddress the text becomes 'UPDATE
                // AlarmAndEventDetailInfo SET
                // TriggerBitMainAddress=@TriggerBitMainAddress,TriggerBitSubAddress=@TriggerBitSubAddress
                // WHERE Id=@Id'.
                strSql.Append(string.Format(" {0}=@{0},{1}=@{1}", addrFiled, subField));
                // The address is bound as DbType.String and the sub-address as DbType.UInt32, the
                // same types the row writers use for main and sub addresses.
                strSql.Append(" WHERE Id=@Id");
                
                // 参数化
                var parm = new[]
                               {
                                   SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Guid, id),
                                   SQLiteHelper.MakeSQLiteParameter("@" + addrFiled, DbType.String, addrStr),
                                   SQLiteHelper.MakeSQLiteParameter("@" + subField, DbType.UInt32, subAddr)
                               };

                // 执行
                bResult = SQLiteHelper.ExecuteSql(strSql.ToString(), parm) > 0;

                // Reached only after a connection was set; bResult is true when a row with this Id
                // was changed.
                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_Update");
            }

            return bResult;
        }

        /// <summary>
        /// 删除
        /// </summary>
        public static bool DeleteById(Guid id)
        {
            // False when the connection fails or no row has this Id.
            bool bResult = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_DeleteById");
                
                // The parameter is spelled @ID here while other methods use @Id. The text and the
                // MakeSQLiteParameter call below use the same spelling, which is all binding
                // needs.
                var strSql = "DELETE FROM AlarmAndEventDetailInfo WHERE Id = @ID";
                
                // 参数化
                var parm = new[] { SQLiteHelper.MakeSQLiteParameter("@ID", DbType.Guid, id) };

                // 执行
                bResult = SQLiteHelper.ExecuteSql(strSql, parm) > 0;

                // Every delete that reaches this point drops the shared cache, even one that
                // matched no row. The next GetListByGroupId(0) call then refills it. If
                // CreateTrigger has run, the DELETE trigger has already stamped FSTablesInfo for
                // this change.
                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_DeleteById");

                // 数据置空
                AlarmAndEventDataCache = null;
            }

            // A failed connection leaves both the table and the cache untouched.
            return bResult;
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        public static bool DeleteByGroupId(int groupId)
        {
            // False when the connection fails or nothing was deleted, for example for a group with
            // no rows.
            bool bResult = false;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_DeleteByGroupId");
                
                var strSql = new StringBuilder();
                // Without a WHERE clause this statement removes every row in the table.
                strSql.Append("DELETE FROM AlarmAndEventDetailInfo");

                // Only a positive groupId narrows the delete. A groupId of 0 or below leaves the
                // statement unfiltered, so DeleteByGroupId(0) empties the table, in line with the
                // all-groups meaning the read methods give the same value.
                if (groupId > 0)
                {
                    // Adds the filter that the @GroupId parameter serves. That parameter is built
                    // in both cases, even when the unfiltered text never references it.
                    strSql.Append(" WHERE GroupId = @GroupId");
                }

                // 参数化
                var parm = new[] { SQLiteHelper.MakeSQLiteParameter("@GroupId", DbType.Int32, groupId) };

                // 执行
                bResult = SQLiteHelper.ExecuteSql(strSql.ToString(), parm) > 0;

                // The cache is then dropped whether or not any row was removed, as in DeleteById.
                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_DeleteByGroupId");

                // 数据置空
                AlarmAndEventDataCache = null;
            }

            // A true result only shows that at least one row went; it does not report how many.
            return bResult;
        }

        /// <summary>
        /// 根据页码查询信息
        /// </summary>
        public static DataTable GetListByPageNum(int pageNum, int countInPage, int groupId)
        {
            // index is the zero-based offset of the page's first row. For pageNum 3 and
            // countInPage 20 it is (3 - 1) * 20 = 40, so the page covers the 41st to 60th rows in
            // SN order. pageNum is treated as 1-based and is not checked here.
            var index = (pageNum - 1) * countInPage;

            // dt stays null when the connection cannot be set, so callers get null rather than an
            // empty table in that case.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // As in the other row methods, this tag pairs with the EndSQLTraceLog call inside
                // the same branch.
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_GetListByPageNum");
                
                var strSql = new StringBuilder();
                // The inner SELECT picks just the Ids of the page, filtered and ordered by SN
                // under LIMIT. The outer query joins back on Id to fetch the full rows for those
                // Ids only.
                strSql.Append("SELECT * FROM AlarmAndEventDetailInfo AS A JOIN");
                strSql.Append(" (SELECT Id FROM AlarmAndEventDetailInfo");
                // A groupId of 0 or below pages through all groups.
                if (groupId > 0)
                {
                    strSql.Append(" WHERE GroupId = @GroupId");
                }

                // In SQLite, 'LIMIT a,b' skips a rows and returns at most b, so @StartIndex is the
                // offset and @Count the page size. The example above becomes LIMIT 40,20. The last
                // page may hold fewer than countInPage rows.
                strSql.Append(" ORDER BY SN LIMIT @StartIndex,@Count ) AS B");
                // The join keeps only rows whose Id the inner query returned, so the result never
                // holds more than countInPage rows.
                strSql.Append(" ON A.Id = B.Id");
                
                // 参数化
                var parms = new[]
                                {
                                    SQLiteHelper.MakeSQLiteParameter("@StartIndex", DbType.Int32, index), 
                                    SQLiteHelper.MakeSQLiteParameter("@Count", DbType.Int32, countInPage),
                                    SQLiteHelper.MakeSQLiteParameter("@GroupId", DbType.Int32, groupId)
                                };

                // 执行
                dt = SQLiteHelper.GetDataTable(strSql.ToString(), parms);

                // The end entry is written only on the path where the query ran.
                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_GetListByPageNum");
            }

            // Null on a failed connection; otherwise the page, which may be empty.
            return dt;
        }

        /// <summary>
        /// 根据组Id查询信息
        /// </summary>
        public static DataTable GetListByGroupId(int groupId)
        {
            // Null on a failed connection, so callers must tell that apart from an empty result.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_GetListByGroupId");
                
                var strSql = new StringBuilder();
                // Returns every column of the matching rows; a groupId of 0 or below returns all
                // groups.
                strSql.Append("SELECT * FROM AlarmAndEventDetailInfo");
                if (groupId > 0)
                {
                    strSql.Append(" WHERE GroupId = @GroupId");
                }

                // Rows come back in ascending SN. Rows sharing an SN have no further ordering set
                // in the text.
                strSql.Append(" ORDER BY SN");

                // 参数化
                var parm = new[] { SQLiteHelper.MakeSQLiteParameter("@GroupId", DbType.Int32, groupId) };

                // 执行
                dt = SQLiteHelper.GetDataTable(strSql.ToString(), parm);

                // Only a successful connection reaches the end entry and the cache step below.
                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_GetListByGroupId");
                
                // 如果是查找全部，则保存到缓存
                if (groupId == 0)
                {
                    // Only a groupId of exactly 0 refreshes the cache. A negative groupId also
                    // returns all rows but leaves the cache as it was. The cache holds the same
                    // DataTable object that is returned, so changes the caller makes to it are
                    // also seen through AlarmAndEventDataCache.
                    AlarmAndEventDataCache = dt;
                }
            }

            // The same reference is returned that may now sit in the cache.
            return dt;
        }

        /// <summary>
        /// 根据组Id查询指定数据库文件中的信息
        /// </summary>
        /// <remarks>
        /// The same rows as GetListByGroupId, read from the database file at dbFilePath (a copy of a
        /// project's database) instead of the project's; the shared cache and connection are left as
        /// they are. Null when the file does not exist.
        /// </remarks>
        public static DataTable GetListByGroupIdSpecifyPath(int groupId, string dbFilePath)
        {
            // A null or empty path returns null before any SQL text is built, the same as a path
            // that does not exist.
            if (string.IsNullOrEmpty(dbFilePath) || !System.IO.File.Exists(dbFilePath))
            {
                return null;
            }

            // Same query text as GetListByGroupId: all groups for a groupId of 0 or below, ordered
            // by SN.
            var strSql = new StringBuilder();
            strSql.Append("SELECT * FROM AlarmAndEventDetailInfo");
            if (groupId > 0)
            {
                strSql.Append(" WHERE GroupId = @GroupId");
            }

            strSql.Append(" ORDER BY SN");

            // No PerfLog tags are written here. The connection string is built from the path alone
            // by SQLiteConnectionStringBuilder. The @GroupId parameter is passed even when the
            // text does not reference it.
            return SQLiteHelper.GetDataTable(strSql.ToString(), new SQLiteConnectionStringBuilder { DataSource = dbFilePath }.ConnectionString,
                SQLiteHelper.MakeSQLiteParameter("@GroupId", DbType.Int32, groupId));
        }

        /// <summary>
        /// 根据设备查询信息
        /// </summary>
        public static DataTable GetListByDevice(IEnumerable<string> deviceNameList, List<string> fieldList)
        {
            // Null on a failed connection.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_GetListByDevice");

                var strSql = new StringBuilder();
                // The select list is Id followed by each name in fieldList. Those names go into
                // the SQL text directly, so each must be a column of this table. fieldList needs
                // at least one entry, or the list ends with a bare comma before FROM.
                strSql.Append("SELECT Id,");
                strSql.Append(string.Join(",", fieldList));
                strSql.Append(" FROM AlarmAndEventDetailInfo ");
                // The WHERE clause is filled below with one 'field LIKE @DeviceN OR' term per
                // device and field. The last ' OR' is cut off before the query runs.
                strSql.Append(" WHERE ");

                // 参数化
                var parms = new List<SQLiteParameter>();
                // Each device gets one parameter, and all of that device's field terms share it.
                var deviceIndex = 0;
                foreach (var device in deviceNameList)
                {
                    var parmName = "@Device" + deviceIndex++;
                    // The pattern is the device name plus '#%', so a field matches when it begins
                    // with that name followed by '#'. SQLite's LIKE ignores ASCII case by default,
                    // and a '%' or '_' inside a device name acts as a wildcard.
                    parms.Add(SQLiteHelper.MakeSQLiteParameter(parmName, DbType.String, device + "#%"));

                    foreach (var field in fieldList)
                    {
                        // For devices DevA and DevB and fields FirstConditionMainAddress and
                        // TriggerBitMainAddress, four terms are appended: two use @Device0
                        // ('DevA#%') and two use @Device1 ('DevB#%'), all joined by OR. A row is
                        // returned when any listed field starts with either name and '#'.
                        strSql.Append(string.Format(" {0} LIKE {1} OR", field, parmName));
                    }
                }

                var sql = strSql.ToString();
                // Remove(sql.Length - 3) drops the final ' OR'. That needs at least one device and
                // one field, so that the last three characters really are that ' OR'.
                dt = SQLiteHelper.GetDataTable(sql.Remove(sql.Length - 3), parms.ToArray());
                
                // Traced only on the path where the query ran.
                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_GetListByDevice");
            }

            // Null on a failed connection; otherwise the Id and the listed fields of every
            // matching row.
            return dt;
        }

        /// <summary>
        /// 根据Id查询信息
        /// </summary>
        public static DataTable GetInfoById(Guid id)
        {
            // Null on a failed connection. Otherwise the table has one row for a known Id and none
            // for an unknown one, since Id is the primary key.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_GetInfoById");
                var strSql = new StringBuilder();
                strSql.Append("SELECT * FROM AlarmAndEventDetailInfo");
                // The Guid is bound as DbType.Guid, the same way the writers bind Id, so the
                // comparison matches rows stored by them.
                strSql.Append(" WHERE Id = @Id");

                // 参数化
                var parm = new[] { SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Guid, id) };

                // 执行
                dt = SQLiteHelper.GetDataTable(strSql.ToString(), parm);

                // The end entry is reached only when the query ran.
                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_GetInfoById");
            }

            return dt;
        }

        /// <summary>
        /// 获取行记录总数
        /// </summary>
        public static int GetTotalCountByGroupId(int groupId)
        {
            // Stays 0 when the connection fails.
            int totalCount = 0;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_GetTotalCountByGroupId");
               
                // COUNT(Id) counts rows with a non-null Id, which is every row, since Id is NOT
                // NULL.
                var strSql = "SELECT COUNT(Id) FROM AlarmAndEventDetailInfo";
                // A groupId of 0 or below counts the whole table.
                if (groupId > 0)
                {
                    strSql += " WHERE GroupId = @GroupId";
                }

                // 参数化
                var parm = new[] { SQLiteHelper.MakeSQLiteParameter("@GroupId", DbType.Int32, groupId) };

                // The scalar is turned into text and parsed. A null result is replaced by '0'
                // first, and a parse failure makes int.TryParse set totalCount to 0. A count of 57
                // comes back, prints as '57' and parses to 57.
                int.TryParse((SQLiteHelper.GetSingle(strSql, parm) ?? "0").ToString(), out totalCount);

                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_GetTotalCountByGroupId");
            }

            // 0 both for an empty group and for a failed connection.
            return totalCount;
        }

        /// <summary>
        /// 获取当前项目最大序号
        /// </summary>
        public static int GetMaxSN()
        {
            // 0 when the connection fails.
            var sn = 0;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_GetMaxSN");
                // MAX(SN) over an empty table gives SQL NULL. Whether GetSingle passes that on as
                // null or as DBNull.Value, the next line ends at 0. Null is replaced by '0', and
                // DBNull.Value prints as an empty string, which TryParse rejects, leaving sn at 0.
                string strSql = "SELECT MAX(SN) FROM AlarmAndEventDetailInfo";
                
                // For stored SNs 3, 8 and 5 the query yields 8, and sn becomes 8. The maximum is
                // taken over the whole table, not within a group.
                int.TryParse((SQLiteHelper.GetSingle(strSql) ?? "0").ToString(), out sn);

                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_GetMaxSN");
            }

            // An empty table and a failed connection both give 0.
            return sn;
        }

        /// <summary>
        /// 获取所有组报警及事件的数量信息
        /// </summary>
        public static DataTable GetCountOfEachGroup()
        {
            // Null on a failed connection.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_GetCountOfEachGroup");
               
                // One row per GroupId that has at least one row, with columns GroupId and Count. A
                // group with no rows is absent rather than listed with 0. For stored GroupIds 1, 1
                // and 2 the table holds (1, 2) and (2, 1).
                var strSql = "SELECT GroupId, COUNT(Id) Count FROM AlarmAndEventDetailInfo GROUP BY GroupId";

                dt = SQLiteHelper.GetDataTable(strSql.ToString());

                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_GetCountOfEachGroup");
            }

            // The caller receives the grouped rows in whatever order SQLite returns them, since
            // the text sets none.
            return dt;
        }

        /// <summary>
        /// 获取含有报警及事件的组数量
        /// </summary>
        public static int GetCountOfActiveGroup()
        {
            // 0 when the connection fails.
            int groupNum = 0;

            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_GetCountOfActiveGroup");
               
                // Counts the distinct GroupId values present. For stored GroupIds 1, 1, 2 and 4
                // the result is 3, and an empty table gives 0.
                var strSql = "SELECT COUNT(DISTINCT GroupId) FROM AlarmAndEventDetailInfo";

                // The same null-to-'0' and parse fallback as GetTotalCountByGroupId.
                int.TryParse((SQLiteHelper.GetSingle(strSql) ?? "0").ToString(), out groupNum);

                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_GetCountOfActiveGroup");
            }

            // The number of distinct groups with rows, or 0 for an empty table or a failed
            // connection.
            return groupNum;
        }

        /// <summary>
        /// 根据Id获取行号
        /// </summary>
        public static int GetRowNumberById(Guid id)
        {
            // Counts the rows whose SN comes before or equals that of the given Id, which gives
            // its 1-based position in SN order.
            int rowNumber = 0;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("AlarmAndEventInfoDAL_GetRowNumberById");
                // An unknown Id gives a count of 0, and the method then returns 0.
                var strSql = new StringBuilder();

                // Table B is pinned by the WHERE clause to the row with the given Id, so the count
                // runs over every row A that ranks at or before it. The count covers the whole
                // table, not one group.
                strSql.Append("SELECT COUNT(A.Id) FROM AlarmAndEventDetailInfo A, AlarmAndEventDetailInfo B");
                // The rowid comparison breaks SN ties, so rows sharing an SN still get distinct
                // numbers. For SNs 1, 2, 2 and 5, with the target being the later SN-2 row by
                // rowid, the count is 1 (SN 1) plus 2 (both SN-2 rows at or below its rowid),
                // giving 3.
                strSql.Append(" WHERE B.Id = @Id AND (A.SN < B.SN OR (A.SN = B.SN AND A.rowid <= B.rowid))");
                
                // 参数化
                var parm = new[]
                               {
                                  SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Guid, id)
                               };

                // The scalar is parsed the same way as in the count methods, and a failed parse
                // leaves rowNumber at 0.
                int.TryParse((SQLiteHelper.GetSingle(strSql.ToString(), parm) ?? "0").ToString(), out rowNumber);

                PerfLog.EndSQLTraceLog("AlarmAndEventInfoDAL_GetRowNumberById");

                // Returning inside the branch gives the same value as the final return below.
                return rowNumber;
            }

            // Reached only when the connection string could not be set, with rowNumber still 0.
            return rowNumber;
        }
    }
}
