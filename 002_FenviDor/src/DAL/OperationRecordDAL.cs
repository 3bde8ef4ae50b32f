/*
 * Stores and reads, in a SQLite project database, the operation-record settings of each window and
 * each component, along with the components' descriptions in several languages. WindowsInfo rows
 * own OperationRecordComponent rows through WindowId. OperationRecordTextLib rows attach to
 * components through ComponentId, and two further tables hold per-language selection data and
 * address entries. Nearly every method first points SQLiteHelper at DALInit.TempProjectDir and
 * does nothing when that fails, returning null, false or an empty collection. Component and text
 * inserts share static paste and deleted-item buffers, so a pasted or restored component gets its
 * earlier flags and description back. A lock per ComponentId keeps concurrent component inserts
 * apart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

using FenviDor.DBModel;
using FenviDor.Utility;

namespace FenviDor.DAL
{
    /// <summary>
    /// Every member is static, so all callers share the same buffers, counters and lock table. The
    /// class holds no connection of its own and works through whatever connection string
    /// SQLiteHelper currently has.
    /// </summary>
    public class OperationRecordDAL
    {

        /// <summary>
        /// 是否是导出Deslabel
        /// </summary>
        public static bool isExportLabel = false;
        #region 表名和数据库字段

        /// <summary>
        /// These names drive the table-existence checks, but the SQL text throughout the class
        /// spells the table names out literally, so changing one of these constants alone does not
        /// rename the table the queries use.
        /// </summary>
        public const string WindowsInfoTableName = "WindowsInfo";

        public const string OperationRecordComponentTableName = "OperationRecordComponent";

        public const string OperationRecordTextLibTableName = "OperationRecordTextLib";
        /// <summary>
        /// The constant names and values differ: ComponentSetDataInfo holds the table name
        /// OperationComponentData, and AddressSetDataInfo holds AddressSetData.
        /// </summary>
        public const string ComponentSetDataInfo = "OperationComponentData";
        public const string AddressSetDataInfo = "AddressSetData";

        #endregion

        #region 创建表

        /// <summary>
        /// 创建表
        /// </summary>
        /// <param name="projectDir"> 打开数据库的路径 </param>
        /// <returns>是否修改</returns>
        public static bool CreateTable(string projectDir)
        {
            // The result reports only whether the connection string for projectDir could be set;
            // the results of the CREATE statements are not inspected, so true does not by itself
            // prove that every table now exists.
            bool res = false;
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                // Each table is created only when it is absent, so the method can run every time a
                // project opens. A table that already exists keeps its old columns, so a column
                // added to one of these CREATE strings never reaches a database that already has
                // that table.
                if (!DALInit.IsTableExists(WindowsInfoTableName))
                {
                    string sql = "CREATE TABLE WindowsInfo ("
                        + "[Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,"
                        + "[WindowId] NVARCHAR(50)  NOT NULL,"
                        + "[Name] NVARCHAR(20)  NOT NULL,"
                        + "[FullName] NVARCHAR(100)  NOT NULL,"
                        + "[WindowType] NVARCHAR(50)  NOT NULL,"
                        + "[OrderId] INTEGER NULL)";

                    SQLiteHelper.ExecuteSql(sql);
                }

                if (!DALInit.IsTableExists(OperationRecordComponentTableName))
                {
                    // Unlike the other tables, this Id has no AUTOINCREMENT. SQLite still fills it
                    // as the rowid when an insert leaves it out, as InsertOperationRecordComponent
                    // does, but it can hand out the largest value again after the row holding it
                    // is deleted.
                    string sql = "CREATE TABLE OperationRecordComponent ("
                        + "[Id] INTEGER  PRIMARY KEY NOT NULL,"
                        + "[ComponentId] NVARCHAR(50)  NOT NULL,"
                        + "[Name] NVARCHAR(100)  NOT NULL,"
                        + "[FullName] NVARCHAR(100)  NOT NULL,"
                        + "[Enable] BOOLEAN DEFAULT '''False''' NOT NULL,"
                        + "[IsRecordChanges] BOOLEAN DEFAULT '''False''' NOT NULL,"
                        + "[GraphicType] NVARCHAR(50)  NOT NULL,"
                        + "[WindowId] NVARCHAR(50)  NOT NULL)";

                    SQLiteHelper.ExecuteSql(sql);
                }

                if (!DALInit.IsTableExists(OperationRecordTextLibTableName))
                {
                    // One description per component and language. The schema does not make the
                    // ComponentId plus LanguageSN pair unique; UpdateOperationRecordTextLib keeps
                    // it unique by checking for an existing row before it inserts.
                    string sql = "CREATE TABLE OperationRecordTextLib ("
                        + "[Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,"
                        + "[ComponentId] NVARCHAR(50)  NOT NULL,"
                        + "[LanguageSN] INTEGER  NOT NULL,"
                        + "[Description] TEXT  NULL)";

                    SQLiteHelper.ExecuteSql(sql);
                }

                if (!DALInit.IsTableExists(ComponentSetDataInfo))
                {
                    // Selection rows keyed by window, component and language; several rows with
                    // different SelectName values can share the same key.
                    string sql = "CREATE TABLE OperationComponentData ("
                       + "[Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,"
                       + "[WindowId] NVARCHAR(50)  NOT NULL,"
                       + "[ComponentId] NVARCHAR(50)  NOT NULL,"
                       + "[SelectId] NVARCHAR(50)  NOT NULL,"
                        + "[LanguageSN] INTEGER  NOT NULL,"
                       + "[SelectName]  NVARCHAR(200)  NOT NULL)";

                    SQLiteHelper.ExecuteSql(sql);
                }

                if (!DALInit.IsTableExists(AddressSetDataInfo))
                {
                    // Address entries keyed the same way as OperationComponentData, with one
                    // AddressLib value per row.
                    string sql = "CREATE TABLE AddressSetData ("
                     + "[Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,"
                     + "[WindowId] NVARCHAR(50)  NOT NULL,"
                     + "[ComponentId] NVARCHAR(50)  NOT NULL,"
                        + "[LanguageSN] INTEGER  NOT NULL,"
                     + "[AddressLib] NVARCHAR(50)  NOT NULL)";
                    SQLiteHelper.ExecuteSql(sql);

                }

                res = true;
            }

            return res;

        }

        /// <summary>
        /// Runs caller-supplied SQL unchanged against the current connection, which is the way to
        /// add a column to a table that CreateTable will not recreate. It does not set the
        /// connection string itself, so a project must already be selected.
        /// </summary>
        public static void AddOperationRecordComponentColumn(string sql)
        {
            SQLiteHelper.ExecuteSql(sql);
        }

        #endregion

        #region 创建触发器

        /// <summary>
        /// Adds six triggers, one each for insert, update and delete on OperationRecordComponent
        /// and on OperationRecordTextLib. Each trigger stamps that table's FSTablesInfo row with
        /// the current local time. WindowsInfo, OperationComponentData and AddressSetData get no
        /// triggers. Returns true whenever the connection string was set, whether or not any
        /// trigger was new.
        /// </summary>
        public static bool CreateTrigger(string projectDir)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(projectDir))
            {
                // Each trigger is looked up by table and name before it is created, so repeated
                // calls do not fail on an existing trigger, and a trigger dropped by hand comes
                // back on the next call.
                if (!DALInit.IsTriggerExists(OperationRecordComponentTableName, "OperationRecordComponentInsertTrigger"))
                {
                    // The trigger body only updates an FSTablesInfo row whose TableName equals the
                    // literal table name. If no such row exists, the trigger still fires but
                    // changes nothing.
                    SQLiteHelper.ExecuteSql(DALInit.GetCreateTriggerSQL("OperationRecordComponentInsertTrigger", "INSERT",
                        OperationRecordComponentTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'OperationRecordComponent'"));
                }

                if (!DALInit.IsTriggerExists(OperationRecordComponentTableName, "OperationRecordComponentUpdateTrigger"))
                {
                    SQLiteHelper.ExecuteSql(DALInit.GetCreateTriggerSQL("OperationRecordComponentUpdateTrigger", "UPDATE",
                        OperationRecordComponentTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'OperationRecordComponent'"));
                }

                if (!DALInit.IsTriggerExists(OperationRecordComponentTableName, "OperationRecordComponentDeleteTrigger"))
                {
                    SQLiteHelper.ExecuteSql(DALInit.GetCreateTriggerSQL("OperationRecordComponentDeleteTrigger", "DELETE",
                        OperationRecordComponentTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'OperationRecordComponent'"));
                }

                if (!DALInit.IsTriggerExists(OperationRecordTextLibTableName, "OperationRecordTextLibInsertTrigger"))
                {
                    SQLiteHelper.ExecuteSql(DALInit.GetCreateTriggerSQL("OperationRecordTextLibInsertTrigger", "INSERT",
                        OperationRecordTextLibTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'OperationRecordTextLib'"));
                }

                if (!DALInit.IsTriggerExists(OperationRecordTextLibTableName, "OperationRecordTextLibUpdateTrigger"))
                {
                    SQLiteHelper.ExecuteSql(DALInit.GetCreateTriggerSQL("OperationRecordTextLibUpdateTrigger", "UPDATE",
                        OperationRecordTextLibTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'OperationRecordTextLib'"));
                }

                if (!DALInit.IsTriggerExists(OperationRecordTextLibTableName, "OperationRecordTextLibDeleteTrigger"))
                {
                    SQLiteHelper.ExecuteSql(DALInit.GetCreateTriggerSQL("OperationRecordTextLibDeleteTrigger", "DELETE",
                        OperationRecordTextLibTableName,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'OperationRecordTextLib'"));
                }

                res = true;
            }

            return res;

        }

        #endregion

        #region 获取数据信息(导出SQL脚本时使用)

        /// <summary>
        /// Export query that returns one flat row per window, component and language, so a script
        /// writer can walk windows and components in display order without further lookups.
        /// </summary>
        public static DataTable GetOperationRecordElements()
        {
            DataTable dt = null;
            // Returns null when the connection string for DALInit.TempProjectDir cannot be set;
            // otherwise it returns what SQLiteHelper.GetDataTable produces.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetOperationRecordElements");
                // The inner join drops windows that have no components. The left join keeps
                // components with no text row, giving them null LanguageSN and Description, and
                // gives a component with three languages three rows. Text is joined on ComponentId
                // alone, so a ComponentId stored under two windows brings the same text rows into
                // both. Windows sort by rank: Public 1, Basic 2, Keyboard 3, System 4 and any
                // other type 5, then by OrderId.
                string sql = @"SELECT 
orw.Id as WID, 
orw.WindowId, 
orw.Name as WindowName, 
orw.FullName as WindowFullName, 
orw.WindowType, 
orc.Id as CID, 
orc.ComponentId, 
orc.Name as ComponentName, 
orc.FullName as ComponentFullName, 
orc.Enable,
orc.IsRecordChanges,
orc.GraphicType, 
ortl.LanguageSN, 
ortl.Description,
CASE orw.WindowType WHEN 'Public' THEN 1 WHEN 'Basic' THEN 2 WHEN 'Keyboard' THEN 3 WHEN 'System' THEN 4 ELSE 5 END as WindowTypeOrder 
FROM WindowsInfo orw INNER JOIN OperationRecordComponent orc ON orc.WindowId = orw.WindowId 
LEFT JOIN OperationRecordTextLib ortl on ortl.ComponentId = orc.ComponentId 
ORDER BY WindowTypeOrder, orw.OrderId";

                dt = SQLiteHelper.GetDataTable(sql);
                FenviDor.Utility.PerfLog.EndSQLTraceLog("OperationRecordDAL_GetOperationRecordElements");
            }
            return dt;
        }

        #endregion

        #region 加载表数据

        /// <summary>
        /// 加载TreeView的父节点数据
        /// </summary>
        public static DataTable LoadParentNode()
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_LoadParentNode");

                // Uses the same WindowTypeOrder ranking as GetOperationRecordElements, so tree
                // parents come out in the same order as the export rows. Windows without
                // components are included here, unlike in that join.
                string sql = @" select   Id as WID,WindowId, Name as WindowName,FullName WindowFullName,WindowType,
                                CASE WindowType WHEN 'Public' THEN 1 WHEN 'Basic' THEN 2 WHEN 'Keyboard' THEN 3 WHEN 'System' THEN 4 ELSE 5 END as WindowTypeOrder
                                from  WindowsInfo ORDER BY WindowTypeOrder,OrderId";
                dt = SQLiteHelper.GetDataTable(sql);
                FenviDor.Utility.PerfLog.EndSQLTraceLog("OperationRecordDAL_LoadParentNode");
            }

            return dt;
        }

        /// <summary>
        /// 加载TreeView的子节点数据
        /// </summary>
        public static DataTable LoadRecordComponent(string windowId = "")
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_LoadRecordComponent");

                string sql = @"select Id,ComponentId,Name,FullName,Enable,IsRecordChanges,GraphicType,WindowId from OperationRecordComponent ";
                SQLiteParameter[] parameters = null;
                // A null, empty or whitespace windowId leaves the WHERE clause off and returns
                // every component of every window. Otherwise the filter is bound as a parameter.
                // The trailing space in the base SQL keeps the appended clause apart from the
                // table name.
                if (!string.IsNullOrWhiteSpace(windowId))
                {
                    sql += "where WindowId=@WindowId";
                    parameters = new SQLiteParameter[]
                    {
                        SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, windowId)
                    };
                }
                // The parameterless overload is used when no filter was added, because parameters
                // stays null in that case.
                dt = parameters == null ? SQLiteHelper.GetDataTable(sql) : SQLiteHelper.GetDataTable(sql, parameters);
                FenviDor.Utility.PerfLog.EndSQLTraceLog("OperationRecordDAL_LoadRecordComponent");
            }
            return dt;
        }


        /// <summary>
        /// Returns every selection row for the window and component, across all languages and
        /// SelectName values, or null when the connection cannot be set. No trace log is written
        /// here.
        /// </summary>
        public static DataTable GetComponentSetDataInfo(string WindowId, string componentId)
        {
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = @"select*from OperationComponentData where WindowId=@WindowId and ComponentId=@ComponentId";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                       {
                          SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, WindowId),
                          SQLiteHelper.MakeSQLiteParameter("@ComponentId", DbType.String, componentId)
                       };

                return SQLiteHelper.GetDataTable(sql, parameters);
            }
            return null;
        }
       
        public static DataTable LoadRecordTextLib(string componentId = "")
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_LoadRecordTextLib");
                string sql = @"select Id, ComponentId,LanguageSN,Description from OperationRecordTextLib ";
                SQLiteParameter[] parameters = null;
                // Same optional-filter pattern as LoadRecordComponent, keyed by ComponentId: a
                // blank componentId returns the text rows of all components in all languages.
                if (!string.IsNullOrWhiteSpace(componentId))
                {
                    sql += "where ComponentId=@ComponentId";
                    parameters = new SQLiteParameter[]
                    {
                        SQLiteHelper.MakeSQLiteParameter("@ComponentId", DbType.String, componentId)
                    };
                }
                dt = parameters == null ? SQLiteHelper.GetDataTable(sql) : SQLiteHelper.GetDataTable(sql, parameters);
                FenviDor.Utility.PerfLog.EndSQLTraceLog("OperationRecordDAL_LoadRecordTextLib");
            }
            return dt;
        }
        //根节点下的所有子节点
        public static DataTable LoadChildNodes(string WindowId = "")
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_LoadChildNodes");
                // Because of the left join, a component with no text row still appears once with
                // null LanguageSN and Description, and a component with several languages appears
                // once per language. WindowId is left unqualified in both the SELECT and the
                // WHERE; this resolves to the component table only while OperationRecordTextLib
                // has no column of that name.
                string sql = @" select  a.Id as CID, a.ComponentId, a.Name as ComponentName, a.FullName as ComponentFullName, a.Enable,a.IsRecordChanges, a.GraphicType, 
                            b.LanguageSN, b.Description,WindowId from OperationRecordComponent as a left join  OperationRecordTextLib as b on a.ComponentId=b.ComponentId";

                SQLiteParameter[] parameters = null;
                if (!string.IsNullOrWhiteSpace(WindowId))
                {
                    // The leading space is required because the base SQL ends directly after the
                    // join condition.
                    sql += " where WindowId=@WindowId ";
                    parameters = new SQLiteParameter[]
                    {
                        SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, WindowId)
                    };
                }
                dt = parameters == null ? SQLiteHelper.GetDataTable(sql) : SQLiteHelper.GetDataTable(sql, parameters);
                FenviDor.Utility.PerfLog.EndSQLTraceLog("OperationRecordDAL_LoadChildNodes");
            }

            return dt;
        }

        #endregion

        #region Window

        /// <summary>        
        /// 根据WindowId获取WindowInfo信息        
        /// </summary>        
        /// <param name="windowId">窗口Id</param>        
        /// <returns>WindowsInfo</returns>        
        public static WindowsInfo GetWindowInfoByUniqueId(string windowId)
        {
            // Returns null both when the window is missing and when the connection string cannot
            // be set; IsWindowExist and InsertOperationRecordWindow treat the two cases the same.
            // Only the first matching row is read.
            WindowsInfo windowsInfo = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetWindowInfoByUniqueId");
                string sql = "SELECT Name, FullName, WindowType, OrderId FROM WindowsInfo WHERE WindowId = @WINDOW_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId)
               };

                DataTable dt = SQLiteHelper.GetDataTable(sql, parameters);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Each column is turned into text with ToString. OrderId is then parsed with
                    // int.Parse, so a stored 3 becomes "3" and then 3.
                    windowsInfo = new WindowsInfo
                    {
                        WindowId = windowId,
                        Name = dt.Rows[0]["Name"]?.ToString(),
                        FullName = dt.Rows[0]["FullName"]?.ToString(),
                        WindowType = dt.Rows[0]["WindowType"]?.ToString(),
                        OrderId = dt.Rows[0]["OrderId"] == null ? 0 : int.Parse(dt.Rows[0]["OrderId"].ToString()),
                    };
                }
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetWindowInfoByUniqueId");
            }
            return windowsInfo;
        }

        public static Dictionary<string, WindowsInfo> GetWindowInfoAll()
        {
            // Starts as an empty dictionary, so callers get an empty dictionary rather than null
            // when the connection fails or the table has no rows.
            Dictionary<string, WindowsInfo> windowsInfoList = new Dictionary<string, WindowsInfo>();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetWindowInfoAll");
                string sql = "SELECT * FROM WindowsInfo ";
                DataTable dt = SQLiteHelper.GetDataTable(sql);
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        WindowsInfo windowsInfo = new WindowsInfo
                        {
                            WindowId = dr["WindowId"].ToString(),
                            Name = dr["Name"]?.ToString(),
                            FullName = dr["FullName"]?.ToString(),
                            WindowType = dr["WindowType"]?.ToString(),
                            OrderId = dr["OrderId"] == null ? 0 : int.Parse(dr["OrderId"].ToString()),
                        };
                        // Keyed by WindowId. When several rows share a WindowId, the first row
                        // read is kept and later ones are skipped, so Add never throws on a
                        // duplicate key.
                        if (!windowsInfoList.ContainsKey(windowsInfo.WindowId))
                        {
                            windowsInfoList.Add(windowsInfo.WindowId, windowsInfo);
                        }

                    }
                }
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetWindowInfoAll");
            }

            return windowsInfoList;
        }


        /// <summary>
        /// 根据WindowInfoType 获取WindowInfoTable数据
        /// </summary>
        public static DataTable GetWindowByWindowType(string windowType)
        {
            // Returns only WindowId and OrderId for the windows of one type, in ascending OrderId.
            // For example, every 'Basic' window comes back in display order.
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetWindowByWindowType");
                string sql = "SELECT WindowId, OrderId FROM WindowsInfo WHERE WindowType = @WINDOW_TYPE ORDER BY OrderId";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@WINDOW_TYPE", DbType.String, windowType)
               };

                dt = SQLiteHelper.GetDataTable(sql, parameters);
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetWindowByWindowType");
            }
            return dt;
        }

        /// <summary>
        /// 通过Name获取WindowInfo数据
        /// </summary>
        public static DataTable GetWindowByWindowInfoName(string name)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetWindowByWindowType");
                // Name is not unique in the schema, so several windows can match; they are
                // returned in OrderId order.
                string sql = "SELECT WindowId, OrderId FROM WindowsInfo WHERE Name = @Name ORDER BY OrderId";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@Name", DbType.String, name)
               };

                dt = SQLiteHelper.GetDataTable(sql, parameters);
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetWindowByWindowType");
            }
            return dt;
        }

        /// <summary>
        /// 获取所有的WindowInfo信息
        /// </summary>
        public static List<WindowsInfo> GetAllWindowInfo()
        {
            // Unlike GetWindowInfoAll, this returns a list that keeps duplicate WindowIds, and it
            // returns null rather than an empty collection when the table has no rows or the
            // connection fails.
            List<WindowsInfo> windowList = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetAllWindowInfo");

                string sql = "SELECT WindowId, Name, FullName, WindowType, OrderId FROM WindowsInfo";

                DataTable dt = SQLiteHelper.GetDataTable(sql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    windowList = new List<WindowsInfo>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        var item = new WindowsInfo
                        {
                            WindowId = dr["WindowId"]?.ToString(),
                            Name = dr["Name"]?.ToString(),
                            FullName = dr["FullName"]?.ToString(),
                            WindowType = dr["WindowType"]?.ToString(),
                            OrderId = dr["OrderId"] == null ? 0 : int.Parse(dr["OrderId"].ToString()),
                        };
                        windowList.Add(item);
                    }
                }
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetAllWindowInfo");
            }
            return windowList;
        }

        /// <summary>
        /// 判断Window是否存在
        /// </summary>
        public static bool IsWindowExist(string windowId)
        {
            // Reuses the full lookup, so it also returns false when the connection string cannot
            // be set.
            var windowInfo = GetWindowInfoByUniqueId(windowId);
            return windowInfo != null;
        }

        /// <summary>
        /// insert操作记录Window
        /// </summary>
        public static bool InsertOperationRecordWindow(string windowId, string name, string fullName, string windowType, int orderId)
        {
            // Works as an upsert keyed by WindowId. A missing window is inserted. If Name or
            // OrderId differs, Name, FullName, WindowType and OrderId are all rewritten. If only
            // FullName differs, that column alone is updated. Otherwise the method returns true
            // without writing. Example: with Name "Main" and OrderId 2 stored, a call with "Main"
            // and 3 takes the full update, and a call with "Main", 2 and a new full name takes the
            // FullName-only path.
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                WindowsInfo windowsInfo = GetWindowInfoByUniqueId(windowId);
                if (windowsInfo == null)
                {
                    PerfLog.StartSQLTraceLog("OperationRecordDAL_InsertOperationRecordWindow");
                    string sql = "INSERT INTO WindowsInfo (WindowId, Name, FullName, WindowType, OrderId) VALUES (@WINDOW_ID, @NAME, @FULL_NAME, @WINDOW_TYPE, @ORDER_ID)";
                    SQLiteParameter[] parameters = new SQLiteParameter[]
                   {
                        SQLiteHelper.MakeSQLiteParameter("@NAME", DbType.String, name) ,
                        SQLiteHelper.MakeSQLiteParameter("@FULL_NAME", DbType.String, fullName),
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_TYPE", DbType.String, windowType),
                        SQLiteHelper.MakeSQLiteParameter("@ORDER_ID", DbType.Int32, orderId)
                   };

                    // True only when SQLite reports at least one inserted row.
                    res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                    PerfLog.EndSQLTraceLog("OperationRecordDAL_InsertOperationRecordWindow");
                }
                else if (windowsInfo.Name != name || windowsInfo.OrderId != orderId)
                {
                    res = UpdateOperationRecordWindow(windowId, name, fullName, windowType, orderId);
                }
                else if (windowsInfo.FullName != fullName)
                {
                    res = UpdateOperationRecordWindowFullName(windowId, fullName);
                }
                else
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Overwrites every descriptive column of the window matched by WindowId, and returns false
        /// when no row has that WindowId.
        /// </summary>
        public static bool UpdateOperationRecordWindow(string windowId, string name, string fullName, string windowType, int orderId)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_UpdateOperationRecordWindow");
                string sql = "UPDATE WindowsInfo SET Name = @NAME, FullName = @FULL_NAME, WindowType = @WINDOW_TYPE, OrderId = @ORDER_ID WHERE WindowId = @WINDOW_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@NAME", DbType.String, name),
                    SQLiteHelper.MakeSQLiteParameter("@FULL_NAME", DbType.String, fullName),
                    SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                    SQLiteHelper.MakeSQLiteParameter("@WINDOW_TYPE", DbType.String, windowType),
                    SQLiteHelper.MakeSQLiteParameter("@ORDER_ID", DbType.Int32, orderId)
               };

                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_UpdateOperationRecordWindow");
            }
            return res;
        }

        /// <summary>
        /// Changes only FullName and leaves Name, WindowType and OrderId as stored.
        /// </summary>
        public static bool UpdateOperationRecordWindowFullName(string windowId, string fullName)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_UpdateOperationRecordWindowFullName");
                string sql = "UPDATE WindowsInfo SET FullName = @FULL_NAME WHERE WindowId = @WINDOW_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                    SQLiteHelper.MakeSQLiteParameter("@FULL_NAME", DbType.String, fullName)
               };

                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_UpdateOperationRecordWindowFullName");
            }
            return res;
        }
        /// <summary>
        /// 针对原来代码中没有windowId的情况，通过Name进行修改
        /// </summary>
        public static bool UpdateWindowInfoWindowIdForName(string windowId, string name)
        {
            // Gives windowId to every WindowsInfo row whose Name matches, so windows that share a
            // name all receive the same WindowId. Components keep the WindowId they already had;
            // UpdateOperationRecordWindowId moves them in a separate call.
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("UpdateWindowInfoWindowIdForName");
                string sql = "UPDATE WindowsInfo SET windowId = @windowId WHERE Name = @name";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@windowId", DbType.String, windowId),
                    SQLiteHelper.MakeSQLiteParameter("@name", DbType.String, name)
               };

                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                PerfLog.EndSQLTraceLog("UpdateWindowInfoWindowIdForName");
            }
            return res;
        }

        public static bool DeleteOperationRecordWindow(string windowId)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_DeleteOperationRecordWindow");
                // Three statements run in one batch, and their order matters. Text rows go first,
                // because their subquery finds the window's components and would match nothing
                // once those rows were gone. Components go next, then the window.
                // OperationComponentData and AddressSetData rows for the window are not deleted
                // here.
                string sql = "DELETE FROM OperationRecordTextLib WHERE ComponentId IN (SELECT ComponentId FROM OperationRecordComponent WHERE WindowId = @WINDOW_ID);" +
                    "DELETE FROM OperationRecordComponent WHERE WindowId = @WINDOW_ID;" +
                    "DELETE FROM WindowsInfo WHERE WindowId = @WINDOW_ID;";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId)
               };

                // The boolean comes from the count SQLiteHelper.ExecuteSql returns for the whole
                // batch, and is true when that count is above zero.
                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_DeleteOperationRecordWindow");
            }
            return res;
        }

        public static bool DeleteDropDownWindow()
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_DeleteDropDownWindow");
                // Components and their text must go first, because DeleteDropDownComponent finds
                // them by joining to WindowsInfo on WindowType 'DropDown'; once those windows are
                // deleted, the join finds nothing. Its result is ignored, so this method returns
                // false whenever no DropDown window row was deleted.
                DeleteDropDownComponent();
                {
                    string sql = "DELETE FROM WindowsInfo WHERE WindowType = 'DropDown';";
                    res = SQLiteHelper.ExecuteSql(sql) > 0;
                }
                PerfLog.EndSQLTraceLog("OperationRecordDAL_DeleteDropDownWindow");
            }
            return res;
        }

        public static bool DeleteRightDownWindow()
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_DeleteRightDownWindow");
                // Same ordering as DeleteDropDownWindow, for the 'RightDown' type: component and
                // text rows first, then the windows. The result again reflects only the
                // WindowsInfo delete.
                DeleteRightDownComponent();
                string sql = "DELETE FROM WindowsInfo WHERE WindowType = 'RightDown';";
                res = SQLiteHelper.ExecuteSql(sql) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_DeleteRightDownWindow");
            }
            return res;
        }

        #endregion

        #region Component

        /// <summary>
        /// Unlike LoadRecordComponent, the window filter is required here and IsRecordChanges is
        /// not selected.
        /// </summary>
        public static DataTable GetOperationRecordComponent(string windowId)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetOperationRecordComponent");
                string sql = "SELECT Id, ComponentId, Name, FullName, Enable, GraphicType FROM OperationRecordComponent WHERE WindowId = @WINDOW_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId)
               };

                dt = SQLiteHelper.GetDataTable(sql, parameters);
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetOperationRecordComponent");
            }
            return dt;
        }

        /// <summary>
        /// 根据componentId查询操作记录表 
        /// </summary>
        public static DataTable GetOperationRecordComponentByComponentId(string componentId, Guid CurrentWindow)
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetOperationRecordComponentByComponentId");
                // A left join on ComponentId gives one row per language of the component, or a
                // single row with null Description and LanguageSN when it has no text.
                // CurrentWindow is a Guid passed with DbType.String, and it is matched against the
                // text stored in WindowId.
                string sql = "SELECT orc.Id, orc.ComponentId, orc.Name, orc.FullName, orc.Enable, orc.IsRecordChanges, ortl.Description, ortl.LanguageSN ,orc.WindowId FROM OperationRecordComponent orc LEFT JOIN OperationRecordTextLib ortl on ortl.ComponentId = orc.ComponentId WHERE orc.ComponentId = @COMPONENT_ID AND WindowId=@WindowId";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId),
                     SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, CurrentWindow)       
               };

                dt = SQLiteHelper.GetDataTable(sql, parameters);
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetOperationRecordComponentByComponentId");
            }
            return dt;
        }

        public static OperationRecordComponentInfo GetOperationRecordComponentInfoByWindowIdAndComponentId(string windowId, string componentId)
        {
            OperationRecordComponentInfo recordComponentInfo = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetOperationRecordComponentInfoByWindowIdAndComponentId");
                DataTable dt = null;
                // When the window exists, the lookup is limited to that window. When windowId has
                // no WindowsInfo row, any row with the ComponentId is accepted and the first one
                // is used, so the returned WindowId can differ from the argument. As a result,
                // InsertOperationRecordComponent treats a component stored under another window as
                // already present only in that second case.
                if (IsWindowExist(windowId))
                {
                    string sql = "SELECT Name, FullName, Enable, GraphicType, WindowId FROM OperationRecordComponent WHERE WindowId = @WINDOW_ID AND ComponentId = @COMPONENT_ID";
                    SQLiteParameter[] parameters = new SQLiteParameter[]
                   {
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                        SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId)
                   };

                    dt = SQLiteHelper.GetDataTable(sql, parameters);
                }
                else
                {
                    string sql = "SELECT Name, FullName, Enable, GraphicType, WindowId FROM OperationRecordComponent WHERE ComponentId = @COMPONENT_ID";
                    SQLiteParameter[] parameters = new SQLiteParameter[]
                   {
                   SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId)
                   };
                    dt = SQLiteHelper.GetDataTable(sql, parameters);

                }

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Enable is read by passing the cell's text to bool.Parse, so a stored value
                    // must format as True or False, in any letter case.
                    recordComponentInfo = new OperationRecordComponentInfo
                    {
                        ComponentId = componentId,
                        Name = dt.Rows[0]["Name"]?.ToString(),
                        FullName = dt.Rows[0]["FullName"]?.ToString(),
                        Enable = dt.Rows[0]["Enable"] != null && bool.Parse(dt.Rows[0]["Enable"].ToString()),
                        GraphicType = dt.Rows[0]["GraphicType"]?.ToString(),
                        WindowId = dt.Rows[0]["WindowId"]?.ToString(),
                    };
                }
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetOperationRecordComponentInfoByWindowIdAndComponentId");
            }

            return recordComponentInfo;
        }

        /// <summary>
        /// 导出需要查询的0记录表
        /// </summary>
        public static DataTable GetOperationRecordComponentIsEnable()
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetOperationRecordComponentIsEnable");
                // Despite the method name, no Enable filter is applied: every component row of
                // every window is returned.
                dt = SQLiteHelper.GetDataTable("SELECT *FROM OperationRecordComponent");
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetOperationRecordComponentIsEnable");
            }

            return dt;
        }

        /// <summary>
        /// 导出时用的,把数据分类 
        /// </summary>
        public static Dictionary<string, List<RecordComponentInfo>> GetAllOperationRecordComponentData()
        {
            // Builds a map keyed by ComponentId, holding one RecordComponentInfo per language. A
            // component with text in two languages gives a two-item list. A component with no text
            // gets one entry with an empty Description and LanguageSN "1". Because the key is
            // ComponentId alone, the same ComponentId stored under two windows puts both windows'
            // entries into one list. An empty table gives an empty dictionary.
            PerfLog.StartSQLTraceLog("OperationRecordDAL_GetAllOperationRecordComponentData");

            DataTable dt = GetOperationRecordComponentIsEnable();
            Dictionary<string, List<RecordComponentInfo>> componentList = new Dictionary<string, List<RecordComponentInfo>>();

            if (dt != null && dt.Rows.Count > 0)
            {
                // All text rows are read once into a map and looked up per component, instead of
                // running one query per component.
                Dictionary<string, List<RecordTextLibInfo>> allTextLibInfoLanguage = GetAllTextLibInfoLanguage();

                foreach (DataRow dr in dt.Rows)
                {
                    if (allTextLibInfoLanguage.ContainsKey(dr["ComponentId"]?.ToString()))
                    {
                        foreach (var textInfo in allTextLibInfoLanguage[dr["ComponentId"]?.ToString()])
                        {
                            // Each language gets its own object, and the component's columns are
                            // copied into every one, so the entries can be changed independently.
                            var recordComponentInfo = new RecordComponentInfo
                            {
                                WindowId = dr["WindowId"]?.ToString(),
                                Name = dr["Name"]?.ToString(),
                                FullName = dr["FullName"]?.ToString(),
                                Id = dr["Id"]?.ToString(),

                                ComponentId = dr["ComponentId"]?.ToString(),
                                Enable = dr["Enable"] != null && bool.Parse(dr["Enable"].ToString()),
                                IsRecordChanges = dr["IsRecordChanges"] != null && bool.Parse(dr["IsRecordChanges"].ToString()),
                            };
                            recordComponentInfo.Description = textInfo.Description;
                            recordComponentInfo.LanguageSN = textInfo.LanguageSN;
                            if (componentList.ContainsKey(recordComponentInfo.ComponentId))
                            {
                                componentList[recordComponentInfo.ComponentId].Add(recordComponentInfo);
                            }
                            else
                            {
                                List<RecordComponentInfo> recordInfos = new List<RecordComponentInfo>();
                                recordInfos.Add(recordComponentInfo);
                                componentList.Add(recordComponentInfo.ComponentId, recordInfos);
                            }
                        }
                    }
                    else
                    {
                        // Fallback for a component without text: a single entry whose LanguageSN
                        // is the string "1". This is the same text form LanguageSN takes when it
                        // is read from a text row.
                        var recordComponentInfo = new RecordComponentInfo
                        {
                            WindowId = dr["WindowId"]?.ToString(),
                            Name = dr["Name"]?.ToString(),
                            FullName = dr["FullName"]?.ToString(),
                            Id = dr["Id"]?.ToString(),

                            ComponentId = dr["ComponentId"]?.ToString(),
                            Enable = dr["Enable"] != null && bool.Parse(dr["Enable"].ToString()),
                            IsRecordChanges = dr["IsRecordChanges"] != null && bool.Parse(dr["IsRecordChanges"].ToString()),
                            Description = string.Empty,
                            LanguageSN = "1",
                        };
                        if (componentList.ContainsKey(recordComponentInfo.ComponentId))
                        {
                            componentList[recordComponentInfo.ComponentId].Add(recordComponentInfo);
                        }
                        else
                        {
                            List<RecordComponentInfo> recordInfos = new List<RecordComponentInfo>();
                            recordInfos.Add(recordComponentInfo);
                            componentList.Add(recordComponentInfo.ComponentId, recordInfos);
                        }
                    }
                }
            }
            PerfLog.EndSQLTraceLog("OperationRecordDAL_GetAllOperationRecordComponentData");
            return componentList;
        }

        /// <summary>
        /// Same expansion as GetAllOperationRecordComponentData, but into one flat list in table
        /// row order: each component is followed by its language entries. Components without text
        /// get one entry with LanguageSN "1" and an empty Description.
        /// </summary>
        public static List<RecordComponentInfo> GetAllOperationRecordComponentElements()
        {
            PerfLog.StartSQLTraceLog("OperationRecordDAL_GetAllOperationRecordComponentElements");

            DataTable dt = GetOperationRecordComponentIsEnable();
            List<RecordComponentInfo> componentList = new List<RecordComponentInfo>();

            if (dt != null && dt.Rows.Count > 0)
            {
                Dictionary<string, List<RecordTextLibInfo>> allTextLibInfoLanguage = GetAllTextLibInfoLanguage();

                foreach (DataRow dr in dt.Rows)
                {
                    if (allTextLibInfoLanguage.ContainsKey(dr["ComponentId"]?.ToString()))
                    {
                        foreach (var textInfo in allTextLibInfoLanguage[dr["ComponentId"]?.ToString()])
                        {
                            var recordComponentInfo = new RecordComponentInfo
                            {
                                WindowId = dr["WindowId"]?.ToString(),
                                Name = dr["Name"]?.ToString(),
                                FullName = dr["FullName"]?.ToString(),
                                Id = dr["Id"]?.ToString(),

                                ComponentId = dr["ComponentId"]?.ToString(),
                                Enable = dr["Enable"] != null && bool.Parse(dr["Enable"].ToString()),
                                IsRecordChanges = dr["IsRecordChanges"] != null && bool.Parse(dr["IsRecordChanges"].ToString()),
                            };
                            recordComponentInfo.Description = textInfo.Description;
                            recordComponentInfo.LanguageSN = textInfo.LanguageSN;
                            componentList.Add(recordComponentInfo);
                        }
                    }
                    else
                    {
                        RecordComponentInfo recordComponentInfo = new RecordComponentInfo();
                        recordComponentInfo.WindowId = dr["WindowId"]?.ToString();
                        recordComponentInfo.Name = dr["Name"]?.ToString();
                        recordComponentInfo.FullName = dr["FullName"]?.ToString();
                        recordComponentInfo.Id = dr["Id"]?.ToString();
                        recordComponentInfo.ComponentId = dr["ComponentId"]?.ToString();
                        recordComponentInfo.Enable = dr["Enable"] != null && bool.Parse(dr["Enable"].ToString());
                        recordComponentInfo.IsRecordChanges = dr["IsRecordChanges"] != null && bool.Parse(dr["IsRecordChanges"].ToString());
                        recordComponentInfo.LanguageSN = "1";
                        recordComponentInfo.Description = "";
                        componentList.Add(recordComponentInfo);

                    }
                }
            }
            PerfLog.EndSQLTraceLog("OperationRecordDAL_GetAllOperationRecordComponentElements");
            return componentList;
        }

        /// <summary>
        ///根据窗口Id更新操记录表  
        /// </summary>
        public static void UpdateOperationRecordComponentForWindows(bool enable, string windowId)
        {
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_UpdateOperationRecordComponentForWindows");
                // windowId is a comma-separated list that is placed into the IN clause as SQL text
                // once its trailing commas are trimmed. string.Join over a one-element array
                // returns that element unchanged. Each id must therefore already be written as an
                // SQL literal: "'w1','w2'," becomes IN('w1','w2'). Only Enable is bound as a
                // parameter, and no result is returned.
                string sql = "update OperationRecordComponent set Enable=@Enable where  WindowId in(" + string.Join(",", new String[] { windowId.TrimEnd(',') }) + ")";
                SQLiteParameter[] paramData = new SQLiteParameter[] { SQLiteHelper.MakeSQLiteParameter("@Enable", DbType.Boolean, enable) };
                SQLiteHelper.ExecuteSql(sql, paramData);
                PerfLog.EndSQLTraceLog("OperationRecordDAL_UpdateOperationRecordComponentForWindows");
            }
        }

        /// <summary>
        /// Returns true when a row was inserted or the stored full name was changed. It returns
        /// false when the component already exists with the same full name, or when the connection
        /// cannot be set.
        /// </summary>
        public static bool InsertOperationRecordComponent(string componentId, string name, string fullName, string graphicType, string windowId, bool isEnable = false, bool isRecordChange = false
)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                // The lock is per ComponentId, so two threads inserting the same component cannot
                // both pass the existence check and insert it twice, while different components
                // proceed in parallel. Each RequestLockObject is paired with the ReleaseLockObject
                // after the block.
                lock (RequestLockObject(componentId))
                {
                    // Existence is checked within the window when windowId is known, and by
                    // ComponentId alone otherwise.
                    var recordComponentInfo = GetOperationRecordComponentInfoByWindowIdAndComponentId(windowId, componentId);
                    if (recordComponentInfo == null)
                    {
                        // A pending paste entry for this ComponentId replaces the isEnable and
                        // isRecordChange arguments and fills in an empty fullName. A paste entry
                        // takes priority over a deleted-item entry when both exist.
                        var info = OperationRecordPasteInfos.FirstOrDefault(p => p.ComponentId == componentId);
                        if (info != null)
                        {
                            isEnable = info.IsEnable;
                            isRecordChange = info.IsRecordChange;
                            if (string.IsNullOrEmpty(fullName) && !string.IsNullOrEmpty(info.FullName))
                            {
                                fullName = info.FullName;
                            }
                            // componentCount and textLibCount count how many pasted components
                            // have been written to each table. The buffer is cleared only when
                            // both counts equal the number of paste entries. For example, with 3
                            // entries, it is cleared after the third component insert and the
                            // third text insert, in whichever order they finish. Entries are found
                            // by ComponentId rather than being removed one at a time.
                            componentCount++;
                            if (textLibCount == componentCount && textLibCount == OperationRecordPasteInfos.Count)
                            {
                                textLibCount = 0;
                                componentCount = 0;
                                OperationRecordPasteInfos.Clear();
                            }

                        }
                        else if (OperationRecordDelectedInfos.ContainsKey(componentId))
                        {
                            var item = OperationRecordDelectedInfos[componentId];
                            if (item != null)
                            {
                                isEnable = item.IsEnable;
                                isRecordChange = item.IsRecordChange;
                            }
                        }
                        PerfLog.StartSQLTraceLog("OperationRecordDAL_InsertOperationRecordComponent");
                        // Id is left out so that SQLite assigns the rowid.
                        string sql = "INSERT INTO OperationRecordComponent (ComponentId, Name, FullName, GraphicType, WindowId,Enable,IsRecordChanges) VALUES (@COMPONENT_ID, @NAME, @FULL_NAME, @GRAPHIC_TYPE, @WINDOW_ID,@Enable,@IsRecordChanges)";
                        SQLiteParameter[] parameters = new SQLiteParameter[]
                       {
                        SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId),
                        SQLiteHelper.MakeSQLiteParameter("@NAME", DbType.String, name),
                        SQLiteHelper.MakeSQLiteParameter("@FULL_NAME", DbType.String, fullName),
                        SQLiteHelper.MakeSQLiteParameter("@GRAPHIC_TYPE", DbType.String, graphicType),
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                        SQLiteHelper.MakeSQLiteParameter("@Enable", DbType.Boolean, isEnable),
                        SQLiteHelper.MakeSQLiteParameter("@IsRecordChanges", DbType.Boolean, isRecordChange)

                       };
                        res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                        PerfLog.EndSQLTraceLog("OperationRecordDAL_InsertOperationRecordComponent");
                    }
                    else
                    {
                        // For an existing component, only FullName can change here, and
                        // UpdateOperationRecordFullName rewrites it on every row with this
                        // ComponentId, in all windows.
                        if (recordComponentInfo.FullName != fullName)
                        {
                            res = UpdateOperationRecordFullName(componentId, fullName);
                        }
                    }
                }
                // Runs after the lock is left, and decrements the use count that RequestLockObject
                // raised for this key.
                ReleaseLockObject(componentId);
            }

            return res;
        }

        /// <summary>
        /// Sets both flags on one component in one window, and returns false when that ComponentId
        /// and WindowId pair has no row.
        /// </summary>
        public static bool UpdateOperationRecordComponent(string componentId, string windowId, bool enable, bool IsRecordChanges)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_UpdateOperationRecordComponent");
                string sql = "UPDATE OperationRecordComponent SET Enable = @Enable,IsRecordChanges=@IsRecordChanges WHERE ComponentId = @COMPONENT_ID AND WindowId = @WINDOW_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId),
                    SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                    SQLiteHelper.MakeSQLiteParameter("@Enable", DbType.Boolean, enable),
                     SQLiteHelper.MakeSQLiteParameter("@IsRecordChanges", DbType.Boolean, IsRecordChanges)
               };

                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_UpdateOperationRecordComponent");
            }

            return res;

        }

        /// <summary>
        /// Overload that changes Enable only and leaves IsRecordChanges as stored.
        /// </summary>
        public static bool UpdateOperationRecordComponent(string componentId, string windowId, bool enable)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_UpdateOperationRecordComponent");
                string sql = "UPDATE OperationRecordComponent SET Enable = @Enable WHERE ComponentId = @COMPONENT_ID AND WindowId = @WINDOW_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId),
                    SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                    SQLiteHelper.MakeSQLiteParameter("@Enable", DbType.Boolean, enable)
               };

                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_UpdateOperationRecordComponent");
            }

            return res;

        }

        /// <summary>
        /// There is no window filter: every row with this ComponentId gets the new full name.
        /// </summary>
        public static bool UpdateOperationRecordFullName(string componentId, string fullName)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_UpdateOperationRecordFullName");
                string sql = "UPDATE OperationRecordComponent SET FullName = @FULL_NAME WHERE ComponentId = @COMPONENT_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId),
                    SQLiteHelper.MakeSQLiteParameter("@FULL_NAME", DbType.String, fullName)
               };

                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_UpdateOperationRecordFullName");
            }

            return res;

        }

        /// <summary>
        /// Passes the caller's statements to SQLiteHelper.ExecuteSqlTran unchanged, without setting
        /// the connection string first, so an earlier call must already have selected the project
        /// database.
        /// </summary>
        public static void UpdateOperationRecordFullName(List<string> sql)
        {
            PerfLog.StartSQLTraceLog("OperationRecordDAL_UpdateOperationRecordFullName2");
            SQLiteHelper.ExecuteSqlTran(sql);

            PerfLog.EndSQLTraceLog("OperationRecordDAL_UpdateOperationRecordFullName2");
        }
        /// <summary>
        /// Runs one caller-built statement against the current connection without selecting the
        /// project first; nothing is returned to the caller.
        /// </summary>
        public static void ExecutionOperationSQL(string sql)
        {
            PerfLog.StartSQLTraceLog("OperationRecordDAL_ExecutionOperationSQL");
            SQLiteHelper.ExecuteSql(sql);

            PerfLog.EndSQLTraceLog("OperationRecordDAL_ExecutionOperationSQL");
        }

        /// <summary>
        /// Moves components from one window id to another in OperationRecordComponent only.
        /// WindowsInfo, OperationComponentData and AddressSetData keep the old id, and text rows
        /// need no change because they are keyed by ComponentId.
        /// </summary>
        public static bool UpdateOperationRecordWindowId(string originWindowId, string newWindowId)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_UpdateOperationRecordWindowId");
                string sql = "UPDATE OperationRecordComponent SET WindowId = @NEW_WINDOW_ID WHERE WindowId = @OLD_WINDOW_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@NEW_WINDOW_ID", DbType.String, newWindowId),
                    SQLiteHelper.MakeSQLiteParameter("@OLD_WINDOW_ID", DbType.String, originWindowId)
               };

                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_UpdateOperationRecordWindowId");
            }
            return res;
        }

        public static bool DeleteOperationRecordComponentByComponentId(string componentId)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_DeleteOperationRecordComponentByComponentId");
                // Removes the component from every window, then its text in every language. The
                // text delete uses the ComponentId directly, so the order of these two statements
                // does not matter here, unlike in the window deletes. Selection and address rows
                // are left in place.
                string sql = @"DELETE FROM OperationRecordComponent WHERE ComponentId = @COMPONENT_ID;DELETE FROM OperationRecordTextLib WHERE ComponentId = @COMPONENT_ID;";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId)
               };
                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_DeleteOperationRecordComponentByComponentId");
            }

            return res;
        }

        public static bool DeleteDropDownComponent()
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_DeleteDropDownComponent");
                {
                    // The text delete runs first because its subquery joins components to windows
                    // to find the DropDown ComponentIds, and that join finds nothing once the
                    // components are deleted. Since text rows are keyed by ComponentId alone, a
                    // ComponentId that also exists under another window type loses its text there
                    // too.
                    string sql = @"DELETE FROM OperationRecordTextLib WHERE ComponentId IN (SELECT ComponentId FROM OperationRecordComponent comp INNER JOIN WindowsInfo win ON win.WindowId = comp.WindowId WHERE win.WindowType = 'DropDown');
DELETE FROM OperationRecordComponent WHERE WindowId IN (SELECT WindowId FROM WindowsInfo WHERE WindowType = 'DropDown');";
                    res = SQLiteHelper.ExecuteSql(sql) > 0;
                }
                PerfLog.EndSQLTraceLog("OperationRecordDAL_DeleteDropDownComponent");
            }
            return res;
        }

        public static bool DeleteRightDownComponent()
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_DeleteRightDownComponent");
                // Same two-step order as DeleteDropDownComponent, for windows of type 'RightDown',
                // with the same ComponentId-wide effect on text rows.
                string sql = "DELETE FROM OperationRecordTextLib WHERE ComponentId IN (SELECT ComponentId FROM OperationRecordComponent comp INNER JOIN WindowsInfo win ON win.WindowId = comp.WindowId WHERE win.WindowType = 'RightDown');DELETE FROM OperationRecordComponent WHERE WindowId IN (SELECT WindowId FROM WindowsInfo WHERE WindowType = 'RightDown');";
                res = SQLiteHelper.ExecuteSql(sql) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_DeleteRightDownComponent");
            }
            return res;
        }
        #endregion

        #region TextLib

        public static Dictionary<string, List<RecordTextLibInfo>> GetAllTextLibInfoLanguage()
        {
            // Groups every text row by ComponentId, keeping table row order within each list. For
            // example, rows (c1,1), (c2,1), (c1,2) give c1 → [1,2] and c2 → [1]. LanguageSN is
            // kept as text. Returns an empty dictionary rather than null when there is nothing to
            // read.
            Dictionary<string, List<RecordTextLibInfo>> TextlibList = new Dictionary<string, List<RecordTextLibInfo>>();
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetAllTextLibInfo");
                string sql = "SELECT * FROM OperationRecordTextLib";
                DataTable dt = SQLiteHelper.GetDataTable(sql);

                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        var textInfo = new RecordTextLibInfo();
                        textInfo.ComponentId = dr["ComponentId"].ToString();
                        textInfo.LanguageSN = dr["LanguageSN"]?.ToString();
                        textInfo.Description = dr["Description"]?.ToString();
                        if (TextlibList.ContainsKey(dr["ComponentId"].ToString()))
                        {
                            TextlibList[dr["ComponentId"].ToString()].Add(textInfo);
                        }
                        else
                        {
                            List<RecordTextLibInfo> recordInfos = new List<RecordTextLibInfo>();
                            recordInfos.Add(textInfo);
                            TextlibList.Add(textInfo.ComponentId, recordInfos);
                        }
                    }
                }
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetAllTextLibInfo");
            }
            return TextlibList;
        }

        public static List<string> GetAllDescription()
        {
            // Returns null when the table has no rows or the connection fails, but an empty list
            // when rows exist and every description is blank. Duplicates are kept and no language
            // filter is applied.
            List<string> descriptionList = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetAllDescription");
                string sql = "SELECT Description FROM OperationRecordTextLib";
                DataTable dt = SQLiteHelper.GetDataTable(sql);

                if (dt != null && dt.Rows.Count > 0)
                {
                    descriptionList = new List<string>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["Description"] != null && !string.IsNullOrWhiteSpace(dr["Description"].ToString()))
                        {
                            descriptionList.Add(dr["Description"].ToString());
                        }
                    }
                }
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetAllDescription");
            }
            return descriptionList;
        }

        /// <summary>
        /// 判断TextLib是否存在
        /// </summary>
        public static bool IsTextLibExist(string componentId, int languageSN)
        {
            // Existence means SQLiteHelper.GetSingle returned anything other than null for this
            // component and language pair.
            bool isExist = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_IsTextLibExist");
                string sql = "SELECT * FROM OperationRecordTextLib WHERE ComponentId = @COMPONENT_ID AND LanguageSN = @Language_SN";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                   SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId),
                   SQLiteHelper.MakeSQLiteParameter("@Language_SN", DbType.Int32, languageSN)
               };

                isExist = SQLiteHelper.GetSingle(sql, parameters) != null;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_IsTextLibExist");
            }
            return isExist;

        }

        public static string GetTextLibItem(string componentId, int languageSN)
        {
            // Returns null when no row matches or when the connection string cannot be set.
            string res = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                PerfLog.StartSQLTraceLog("OperationRecordDAL_GetTextLibItem");
                string sql = "SELECT Description FROM OperationRecordTextLib WHERE ComponentId = @COMPONENT_ID AND LanguageSN = @Language_SN";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                   SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId),
                   SQLiteHelper.MakeSQLiteParameter("@Language_SN", DbType.Int32, languageSN)
               };

                res = SQLiteHelper.GetSingle(sql, parameters)?.ToString();
                PerfLog.EndSQLTraceLog("OperationRecordDAL_GetTextLibItem");
            }
            return res;

        }

        /// <summary>
        /// Upserts one description per component and language. An existing row is updated with the
        /// description given. A new row may instead take its description from a pending paste
        /// entry, replacing the argument even when that entry's Description is empty, or else from
        /// a deleted-item entry. Example: pasting component c whose copied description was "Start"
        /// inserts "Start", whatever text the caller passed.
        /// </summary>
        public static bool UpdateOperationRecordTextLib(string componentId, int languageSN, string description)
        {
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                // The existence check runs before this method's trace log starts, so it is logged
                // as a separate entry.
                bool isTextLibExist = IsTextLibExist(componentId, languageSN);
                PerfLog.StartSQLTraceLog("OperationRecordDAL_UpdateOperationRecordTextLib");
                string sql;
                if (isTextLibExist)
                {
                    sql = "UPDATE OperationRecordTextLib SET Description = @DESCRIPTION WHERE ComponentId = @COMPONENT_ID AND LanguageSN = @LANGUAGE_SN";
                }
                else
                {
                    var info = OperationRecordPasteInfos.FirstOrDefault(p => p.ComponentId == componentId);
                    if (info != null)
                    {
                        description = info.Description;
                        // This is the text-side paste counter. Whichever of the component insert
                        // and the text insert brings its count level with the other and with the
                        // number of entries clears the paste buffer and resets both counters.
                        textLibCount++;
                        if (textLibCount == componentCount && textLibCount == OperationRecordPasteInfos.Count)
                        {
                            textLibCount = 0;
                            componentCount = 0;
                            OperationRecordPasteInfos.Clear();
                        }
                    }
                    else if (OperationRecordDelectedInfos.ContainsKey(componentId))
                    {
                        var item = OperationRecordDelectedInfos[componentId];
                        if (item != null)
                        {
                            description = item.Description;
                        }
                    }

                    sql = "INSERT INTO OperationRecordTextLib (ComponentId, LanguageSN, Description) VALUES (@COMPONENT_ID, @LANGUAGE_SN, @DESCRIPTION)";
                }
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId),
                    SQLiteHelper.MakeSQLiteParameter("@LANGUAGE_SN", DbType.Int32, languageSN),
                    SQLiteHelper.MakeSQLiteParameter("@DESCRIPTION", DbType.String, description)
               };

                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
                PerfLog.EndSQLTraceLog("OperationRecordDAL_UpdateOperationRecordTextLib");
            }

            return res;
        }

        #endregion

        #region 锁
        /// <summary>
        /// Guards the dictionary of per-key locks. It is held only while a key's entry is looked up
        /// or changed, never while database work runs.
        /// </summary>
        private static object OperationRecordComponentLockObject = new object();
        /// <summary>
        /// Maps a ComponentId to its lock object and a count of current users. An entry is removed
        /// when its count reaches zero, so the map does not keep an entry for every component ever
        /// inserted.
        /// </summary>
        private static Dictionary<string, LockObject> OperationRecordComponentLockObjectDic = new Dictionary<string, LockObject>();

        /// <summary>
        /// Returns the same lock object for a key while its entry exists, and increments the
        /// entry's count for each additional request. A new entry is added without incrementing, so
        /// the first user's count is whatever a new LockObject starts with.
        /// </summary>
        private static object RequestLockObject(string key)
        {
            lock (OperationRecordComponentLockObject)
            {
                LockObject lockInfo;
                if (OperationRecordComponentLockObjectDic.ContainsKey(key))
                {
                    lockInfo = OperationRecordComponentLockObjectDic[key];
                    lockInfo.LockCount++;
                }
                else
                {
                    lockInfo = new LockObject();
                    OperationRecordComponentLockObjectDic.Add(key, lockInfo);
                }
                return lockInfo.LockObj;
            }
        }

        /// <summary>
        /// Decrements the count and removes the entry when it reaches zero; an unknown key is
        /// ignored. After removal, the next request for that key creates a fresh lock object.
        /// </summary>
        private static void ReleaseLockObject(string key)
        {
            lock (OperationRecordComponentLockObject)
            {
                if (OperationRecordComponentLockObjectDic.ContainsKey(key))
                {
                    LockObject lockInfo = OperationRecordComponentLockObjectDic[key];
                    lockInfo.LockCount--;
                    if (lockInfo.LockCount == 0)
                    {
                        OperationRecordComponentLockObjectDic.Remove(key);
                    }
                }
            }
        }
        #endregion


        public static List<OperationRecordCopyInfo> OperationRecordCopyIds = new List<OperationRecordCopyInfo>();
        /// <summary>
        /// Paste buffer read by both the component insert and the text insert. Entries are matched
        /// with FirstOrDefault on ComponentId, so only the first entry for a duplicated ComponentId
        /// is used.
        /// </summary>
        public static List<OperationRecordPasteInfo> OperationRecordPasteInfos = new List<OperationRecordPasteInfo>();
        /// <summary>
        /// Snapshots of removed components, keyed by ComponentId and written by
        /// InsertAndUpdataDeleteInfo; a newer snapshot replaces an older one.
        /// </summary>
        public static Dictionary<string, OperationRecordPasteInfo> OperationRecordDelectedInfos = new Dictionary<string, OperationRecordPasteInfo>();

        /// <summary>
        /// Counts of pasted components written into OperationRecordComponent and into
        /// OperationRecordTextLib. Both return to 0 when the paste buffer is cleared.
        /// </summary>
        private static int componentCount = 0;
        private static int textLibCount = 0;

        /// <summary>
        /// 更新是否回占记录
        /// </summary>
        public static bool UpdateOperationIsRecordChanges(string componentId, string windowId, bool IsRecordChanges)
        {
            // Changes IsRecordChanges for one component in one window and leaves Enable as stored.
            // Unlike most of the writers here, it writes no trace log.
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = "UPDATE OperationRecordComponent SET IsRecordChanges=@IsRecordChanges WHERE ComponentId = @COMPONENT_ID AND WindowId = @WINDOW_ID";
                SQLiteParameter[] parameters = new SQLiteParameter[]
               {
                    SQLiteHelper.MakeSQLiteParameter("@COMPONENT_ID", DbType.String, componentId),
                    SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                    SQLiteHelper.MakeSQLiteParameter("@IsRecordChanges", DbType.Boolean, IsRecordChanges)
               };
                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
            }
            return res;

        }

        public static bool DelDesComponentData(string WindowId, string componentId, int LanguageSN)
        {
            // Removes every selection row for the window, component and language, whatever their
            // SelectName, and returns false when none existed.
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = "DELETE FROM OperationComponentData WHERE WindowId =@WindowId AND ComponentId=@componentId AND LanguageSN= @LanguageSN;";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                   {
                          SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, WindowId),
                          SQLiteHelper.MakeSQLiteParameter("@componentId", DbType.String, componentId),
                          SQLiteHelper.MakeSQLiteParameter("@LanguageSN", DbType.Int32, LanguageSN)
                   };
                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
            }
            return res;
        }

        public static bool DelDesAddress(string WindowId, string componentId, int LanguageSN)
        {
            // Removes every address row for the window, component and language, and returns false
            // when none existed.
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = "DELETE FROM AddressSetData WHERE WindowId =@WindowId AND ComponentId=@componentId AND LanguageSN=@LanguageSN ;";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                   {
                          SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, WindowId),
                          SQLiteHelper.MakeSQLiteParameter("@componentId", DbType.String, componentId),
                          SQLiteHelper.MakeSQLiteParameter("@LanguageSN", DbType.Int32, LanguageSN)
                   };
                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
            }
            return res;
        }

        public static bool AddDesComponentData(string WindowId, string componentId, string SelectId, string SelectName, int LanguageSN)
        {
            // Adds a row without checking for an existing one, and the table has no unique
            // constraint. Calling twice with the same values therefore stores two rows, and the
            // SelectName lookup overload then returns both.
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = "INSERT INTO OperationComponentData (WindowId, ComponentId, SelectId, SelectName,LanguageSN) VALUES (@WindowId, @ComponentId, @SelectId, @SelectName,@LanguageSN)";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                   {
                        SQLiteHelper.MakeSQLiteParameter("@componentId", DbType.String, componentId),
                        SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, WindowId),
                        SQLiteHelper.MakeSQLiteParameter("@SelectId", DbType.String, SelectId),
                        SQLiteHelper.MakeSQLiteParameter("@SelectName", DbType.String, SelectName),
                          SQLiteHelper.MakeSQLiteParameter("@LanguageSN", DbType.Int32, LanguageSN)
                   };


                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
            }

            return res;

        }

        public static bool AddDesAddress(string WindowId, string ComponentId, string AddressLib, int LanguageSN)
        {
            // Adds one address row without a duplicate check; repeated calls with the same values
            // store several identical rows.
            bool res = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = "INSERT INTO AddressSetData (WindowId, ComponentId, AddressLib,LanguageSN) VALUES (@WindowId, @ComponentId, @AddressLib,@LanguageSN)";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                   {
                        SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, WindowId),
                         SQLiteHelper.MakeSQLiteParameter("@ComponentId", DbType.String, ComponentId),
                          SQLiteHelper.MakeSQLiteParameter("@AddressLib", DbType.String, AddressLib),
                          SQLiteHelper.MakeSQLiteParameter("@LanguageSN", DbType.Int32, LanguageSN)
                   };


                res = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
            }

            return res;
        }

        public static DataTable GetComponentSetDataInfo(string WindowId, string ComponentId, int LanguageSN,string SelectName)
        {
            // The narrowest selection lookup: window, component, language and exact SelectName.
            // Returns null when the connection cannot be set; otherwise it returns a table that
            // may be empty.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = @"select*from OperationComponentData where WindowId=@WindowId and ComponentId=@ComponentId AND LanguageSN=@LanguageSN and  SelectName =@SelectName";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                       {
                          SQLiteHelper.MakeSQLiteParameter("@WindowId", DbType.String, WindowId),
                          SQLiteHelper.MakeSQLiteParameter("@ComponentId", DbType.String, ComponentId),
                          SQLiteHelper.MakeSQLiteParameter("@LanguageSN", DbType.Int32, LanguageSN),
                          SQLiteHelper.MakeSQLiteParameter("@SelectName", DbType.String, SelectName)
                       };


                return SQLiteHelper.GetDataTable(sql, parameters);
            }

            return null;
        }



        public static DataTable GetRecordTextLibForSN(string ComponentId, int LanguageSN)
        {

            // There is no SetConnectString call here, so the query goes to whatever database
            // SQLiteHelper was last pointed at, and callers must have selected the project first.
            // Every column is returned for the component and language pair.
            string sql = @"select*from OperationRecordTextLib where ComponentId=@ComponentId and LanguageSN=@LanguageSN";

            SQLiteParameter[] parameters = new SQLiteParameter[]
                   {
                          SQLiteHelper.MakeSQLiteParameter("@ComponentId", DbType.String, ComponentId),
                          SQLiteHelper.MakeSQLiteParameter("@LanguageSN", DbType.Int32, LanguageSN)
                   };


            return SQLiteHelper.GetDataTable(sql, parameters);


        }

        /// <summary>
        /// Records a component's flags and description in OperationRecordDelectedInfos, where the
        /// component and text inserts look them up again for the same ComponentId. recordLists is
        /// expected in the shape GetAllOperationRecordComponentData builds, where every list holds
        /// at least one item.
        /// </summary>
        public static void InsertAndUpdataDeleteInfo(string componentId, Dictionary<string, List<RecordComponentInfo>> recordLists)
        {
            // Components absent from recordLists are skipped, and any earlier snapshot for them is
            // left untouched.
            if (recordLists.ContainsKey(componentId))
            {
                var item = recordLists[componentId];

                if (item != null)
                {
                    // Only the first entry is used, which is the first language row for the
                    // component, so only that language's description is kept in the snapshot.
                    var recordInfo = item[0];

                    OperationRecordPasteInfo operationRecordPasteInfo = new OperationRecordPasteInfo();
                    operationRecordPasteInfo.IsEnable = recordInfo.Enable;
                    operationRecordPasteInfo.IsRecordChange = recordInfo.IsRecordChanges;
                    operationRecordPasteInfo.Description = recordInfo.Description;
                    operationRecordPasteInfo.ComponentId = componentId;

                    if (OperationRecordDelectedInfos.ContainsKey(componentId))
                    {
                        OperationRecordDelectedInfos[componentId] = operationRecordPasteInfo;
                    }
                    else
                    {
                        OperationRecordDelectedInfos.Add(componentId, operationRecordPasteInfo);
                    }

                }
            }
        }

    }


}
