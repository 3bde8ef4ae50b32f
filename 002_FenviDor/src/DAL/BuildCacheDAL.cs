using System;
using System.Collections.Generic;
using System.Data;
using FenviDor.Utility;
using System.Data.SQLite;

namespace FenviDor.DAL
{
    /// <summary>
    /// Class BuildCacheDAL
    /// </summary>
    public class BuildCacheDAL
    {
        /// <summary>
        /// The build cache window switch table name
        /// </summary>
        public const string BuildCacheWindowSwitchTableName = "BuildCacheWindowSwitch";

        /// <summary>
        /// The picture image data dic
        /// </summary>
        public static Dictionary<string, byte[]> PictureImageDataDic = new Dictionary<string, byte[]>();

        /// <summary>
        /// The _image font keys image
        /// </summary>
        public static Dictionary<string, ImageLibData> _imageFontKeysImage = new Dictionary<string, ImageLibData>();
        /// <summary>
        /// 创建表
        /// </summary>
        /// <param name="projectDir">The project dir.</param>
        /// <returns><c>true</c> if the connection was set, <c>false</c> otherwise.</returns>
        public static bool CreateTable(string projectDir)
        {
            // This opens against projectDir instead of TempProjectDir, because InitDBFile sets
            // TempProjectDir only after table creation succeeds. If the connection string cannot
            // be set, the method returns false without touching the database.
            bool ret = false;
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                // IsTableExists runs on whatever connection string is current, so the
                // SetConnectString call above must come first. Each table is created only when it
                // is absent. An existing table keeps its rows and its old column list, so a column
                // added to these statements never reaches a database that already has the table.
                if (!DALInit.IsTableExists("BuildCacheWindowInfo"))
                {
                    // WindowId is not declared unique. There is one row per window only as long as
                    // writers go through InsertBuildCacheWindowInfo, which checks for an existing
                    // row first.
                    SQLiteHelper.ExecuteSql("CREATE TABLE [BuildCacheWindowInfo] ([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,[WindowId] NVARCHAR(50)  NOT NULL,[HasDataSample] BOOLEAN DEFAULT \'''FALSE''' NOT NULL,[HasPicture] BOOLEAN DEFAULT \'''FALSE''' NOT NULL,[HasTextLib] BOOLEAN DEFAULT \'''FALSE''' NOT NULL,[HasAddressLabel] BOOLEAN DEFAULT \'''FALSE''' NOT NULL,[HasAudio] BOOLEAN DEFAULT \'''FALSE''' NOT NULL,[HasWatchAddress] BOOLEAN DEFAULT \'''FALSE''' NOT NULL,[HasTagDevice] BOOLEAN DEFAULT \'''FALSE''' NOT NULL,[HasStructTagDevice] BOOLEAN DEFAULT \'''FALSE''' NOT NULL,[HasMacro] BOOLEAN DEFAULT \'FALSE\' NOT NULL,[HasFomular] BOOLEAN DEFAULT \'FALSE\' NOT NULL,[HasStringTable] BOOLEAN DEFAULT \'FALSE\' NOT NULL,[HasFontStyle] BOOLEAN DEFAULT \'FALSE\' NOT NULL)");
                }
                if (!DALInit.IsTableExists(BuildCacheWindowSwitchTableName))
                {
                    // Each row is one link from WindowId to ToWindowId. IsOrderIdChanged starts at
                    // the column default and is later written as text by the update and reset
                    // methods.
                    SQLiteHelper.ExecuteSql("CREATE TABLE [BuildCacheWindowSwitch] ([Id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,[WindowId] NVARCHAR(50)  NOT NULL,[ToWindowId] NVARCHAR(50)  NOT NULL,[IsOrderIdChanged] BOOLEAN DEFAULT \'FALSE\' NOT NULL)");
                }
                if (!DALInit.IsTableExists("BuildCacheWindowDetailInfo"))
                {
                    // There is no unique key on WindowId, PropertyType and PropertyId. Inserting
                    // the same three values twice stores two rows, and both read methods return
                    // both.
                    SQLiteHelper.ExecuteSql("CREATE TABLE [BuildCacheWindowDetailInfo] ([Id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,[WindowId] NVARCHAR(50)  NOT NULL,[PropertyType] INTEGER  NOT NULL,[PropertyId] NVARCHAR(50)  NOT NULL)");
                }
                // True means the connection string was set, not that any table was created. The
                // results of the ExecuteSql calls above are not checked.
                ret = true;
            }

            return ret;
        }

        #region BuildCacheWindowSwitch

        /// <summary>
        /// 某窗口之前切换到的目标窗口是否已不存在
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <returns><c>true</c> if a target window no longer exists, <c>false</c> otherwise.</returns>
        public static bool IsSwitchWindowNotExisted(string windowId)
        {
            bool ret = false;

            // A link counts as pointing at a missing window when its ToWindowId has no row in
            // WindowsInfo; the LEFT JOIN leaves the wi columns NULL for such links. The method
            // returns false both when there is no such link and when the connection cannot be set.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_IsSwitchWindowNotExisted");

                // WindowsInfo must be in the same database file as the cache tables for this join
                // to run.
                string sql = "SELECT * FROM BuildCacheWindowSwitch bcws LEFT JOIN WindowsInfo wi ON wi.WindowId == bcws.ToWindowId WHERE wi.WindowId IS NULL AND bcws.WindowId = @WINDOW_ID";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId)                        
                    };

                // A non-null result is taken to mean that at least one link from windowId points
                // at a missing window.
                ret = SQLiteHelper.GetSingle(sql, paramArray) != null;

                PerfLog.EndSQLTraceLog("BuildCacheDAL_IsSwitchWindowNotExisted");
            }

            return ret;
        }

        /// <summary>
        /// Determines whether [is switch window changed] [the specified window id].
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <returns><c>true</c> if [is switch window changed] [the specified window id]; otherwise, <c>false</c>.</returns>
        public static bool IsSwitchWindowChanged(string windowId)
        {
            bool ret = false;

            // This is true if any outgoing link of windowId has been flagged since the last reset.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_IsSwitchWindowChanged");

                // The flag is written and tested as the text 'True'. A row stored with any other
                // spelling does not match here.
                string sql = "SELECT * FROM BuildCacheWindowSwitch WHERE IsOrderIdChanged = 'True' AND WindowId = @WINDOW_ID";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId)                        
                    };

                ret = SQLiteHelper.GetSingle(sql, paramArray) != null;

                PerfLog.EndSQLTraceLog("BuildCacheDAL_IsSwitchWindowChanged");
            }

            return ret;
        }

        /// <summary>
        /// 新建表项
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <param name="toWindow">The to window.</param>
        /// <returns><c>true</c> if a row was inserted, <c>false</c> otherwise.</returns>
        public static bool InsertBuildCacheWindowSwitch(string windowId, string toWindow)
        {
            bool ret = false;

            // There is no duplicate check, so calling this twice with the same pair stores two
            // rows. New rows take the IsOrderIdChanged default. InsertBuildCacheWindowDetailInfo,
            // DeleteBuildCacheWindowDetailInfo and DeleteBuildCacheWindowInfo remove all links of
            // a window when they succeed.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_InsertBuildCacheWindowSwitch");

                string sql = "INSERT INTO BuildCacheWindowSwitch (WindowId, ToWindowId) VALUES (@WINDOW_ID, @TO_WINDOW_ID)";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                        SQLiteHelper.MakeSQLiteParameter("@TO_WINDOW_ID", DbType.String, toWindow)
                    };

                ret = SQLiteHelper.ExecuteSql(sql, paramArray) > 0;

                PerfLog.EndSQLTraceLog("BuildCacheDAL_InsertBuildCacheWindowSwitch");
            }

            return ret;
        }

        /// <summary>
        /// Updates the build cache window switch is order id changed.
        /// </summary>
        /// <param name="toWindow">The window id.</param>
        /// <returns><c>true</c> if any row was updated, <c>false</c> otherwise.</returns>
        public static bool UpdateBuildCacheWindowSwitchIsOrderIdChanged(string toWindow)
        {
            bool ret = false;

            // This flags every link whose target is toWindow, whatever its source window. Each of
            // those source windows then reports a change in IsSwitchWindowChanged.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_UpdateBuildCacheWindowSwitchIsOrderIdChanged");

                // The literal 'True' must match the one tested in IsSwitchWindowChanged and in the
                // reset method.
                string sql = "UPDATE BuildCacheWindowSwitch SET IsOrderIdChanged = 'True' WHERE ToWindowId = @TO_WINDOW_ID";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@TO_WINDOW_ID", DbType.String, toWindow)
                    };

                // This returns false when no link targets toWindow, not only on failure.
                ret = SQLiteHelper.ExecuteSql(sql, paramArray) > 0;

                PerfLog.EndSQLTraceLog("BuildCacheDAL_UpdateBuildCacheWindowSwitchIsOrderIdChanged");
            }

            return ret;
        }

        /// <summary>
        /// Resets the build cache window switch is order id changed.
        /// </summary>
        /// <returns><c>true</c> if any row was updated, <c>false</c> otherwise.</returns>
        public static bool ResetBuildCacheWindowSwitchIsOrderIdChanged()
        {
            bool ret = false;

            // This clears the flag on every link of every window, and is not limited to one
            // window.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_ResetBuildCacheWindowSwitchIsOrderIdChanged");

                string sql = "UPDATE BuildCacheWindowSwitch SET IsOrderIdChanged = 'False' WHERE IsOrderIdChanged = 'True'";                

                // False here also means that no flag was set, which is not an error.
                ret = SQLiteHelper.ExecuteSql(sql) > 0;

                PerfLog.EndSQLTraceLog("BuildCacheDAL_ResetBuildCacheWindowSwitchIsOrderIdChanged");
            }

            return ret;
        }

        /// <summary>
        /// Deletes the build cache window switch.
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <returns><c>true</c> if any row was deleted, <c>false</c> otherwise.</returns>
        public static bool DeleteBuildCacheWindowSwitch(string windowId = null)
        {
            bool ret = false;

            // A null or empty windowId removes every link in the table. Any other value removes
            // only the links whose source is windowId. Links pointing to windowId from other
            // windows are kept.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_DeleteBuildCacheWindowSwitch");

                string sql = "DELETE FROM BuildCacheWindowSwitch";

                if (string.IsNullOrEmpty(windowId))
                {
                    ret = SQLiteHelper.ExecuteSql(sql) > 0;
                }
                else
                {
                    sql += " WHERE WindowId = @WINDOW_ID";

                    SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId)
                    };

                    ret = SQLiteHelper.ExecuteSql(sql, paramArray) > 0;
                }

                PerfLog.EndSQLTraceLog("BuildCacheDAL_DeleteBuildCacheWindowSwitch");
            }

            return ret;
        }
        #endregion

        #region BuildCacheWindowInfo

        /// <summary>
        /// 根据WindowId查询
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <returns>DataTable.</returns>
        public static DataTable GetBuildCacheWindowInfoById(string windowId)
        {
            DataTable ret = null;

            // This returns null when the connection cannot be set. Callers must tell that apart
            // from an empty table, which means the window has no cache row. Columns come back in
            // the order they are listed in the SELECT.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_GetBuildCacheWindowInfoById");

                string sql = "SELECT HasDataSample, HasPicture, HasTextLib, HasAddressLabel, HasAudio, HasWatchAddress, HasTagDevice, HasStructTagDevice, HasMacro, HasFomular, HasStringTable, HasFontStyle FROM BuildCacheWindowInfo WHERE WindowId = @WINDOW_ID";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId)                        
                    };

                ret = SQLiteHelper.GetDataTable(sql, paramArray);

                PerfLog.EndSQLTraceLog("BuildCacheDAL_GetBuildCacheWindowInfoById");
            }

            return ret;
        }

        /// <summary>
        /// Determines whether [is build cache window exist] [the specified window id].
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <returns><c>true</c> if [is build cache window exist] [the specified window id]; otherwise, <c>false</c>.</returns>
        public static bool IsBuildCacheWindowExist(string windowId)
        {
            bool ret = false;

            // The connection is set here as well, so the check works on its own and also when
            // called from InsertBuildCacheWindowInfo.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_IsBuildCacheWindowExist");

                string sql = "SELECT * FROM BuildCacheWindowInfo WHERE WindowId = @WINDOW_ID";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId)                        
                    };

                ret = SQLiteHelper.GetSingle(sql, paramArray) != null;

                PerfLog.EndSQLTraceLog("BuildCacheDAL_IsBuildCacheWindowExist");
            }

            return ret;
        }

        /// <summary>
        /// 插入记录
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <param name="hasDataSample">if set to <c>true</c> [has data sample].</param>
        /// <param name="hasPicture">if set to <c>true</c> [has picture].</param>
        /// <param name="hasTextLib">if set to <c>true</c> [has text library].</param>
        /// <param name="hasAddressLabel">if set to <c>true</c> [has address label].</param>
        /// <param name="hasAudio">if set to <c>true</c> [has audio].</param>
        /// <param name="hasWatchAddress">if set to <c>true</c> [has watch address].</param>
        /// <param name="hasTagDevice">if set to <c>true</c> [has tag device].</param>
        /// <param name="hasStructTagDevice">if set to <c>true</c> [has struct tag device].</param>
        /// <param name="hasMacro">if set to <c>true</c> [has macro].</param>
        /// <param name="hasFomular">if set to <c>true</c> [has fomular].</param>
        /// <param name="hasStringTable">if set to <c>true</c> [has string table].</param>
        /// <param name="hasFontStyle">if set to <c>true</c> [has font style].</param>
        /// <returns><c>true</c> if a row was inserted or updated, <c>false</c> otherwise.</returns>
        public static bool InsertBuildCacheWindowInfo(string windowId, bool hasDataSample, bool hasPicture, bool hasTextLib,
                                                        bool hasAddressLabel, bool hasAudio, bool hasWatchAddress, bool hasTagDevice, bool hasStructTagDevice, bool hasMacro, bool hasFomular, bool hasStringTable, bool hasFontStyle)
        {
            bool ret = false;

            // This acts as an upsert: an existing row for windowId is updated, otherwise one row
            // is inserted. The check and the write are two separate statements.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // The update branch returns UpdateBuildCacheWindowInfo's result and writes only
                // that method's trace log entries.
                if (IsBuildCacheWindowExist(windowId))
                {
                    ret = UpdateBuildCacheWindowInfo(windowId, hasDataSample, hasPicture, hasTextLib, hasAddressLabel, hasAudio, hasWatchAddress, hasTagDevice, hasStructTagDevice, hasMacro, hasFomular, hasStringTable, hasFontStyle);
                }
                else
                {
                    PerfLog.StartSQLTraceLog("BuildCacheDAL_InsertBuildCacheWindowInfo");

                    string sql = "INSERT INTO BuildCacheWindowInfo (WindowId, HasDataSample, HasPicture, HasTextLib, HasAddressLabel, HasAudio, HasWatchAddress, HasTagDevice, HasStructTagDevice, HasMacro, HasFomular, HasStringTable, HasFontStyle)" +
                        "VALUES (@WINDOW_ID, @HAS_DATA_SAMPLE, @HAS_PICTURE, @HAS_TEXT_LIB, @HAS_ADDRESS_LABEL, @HAS_AUDIO, @HAS_WATCH_ADDRESS, @HAS_TAG_DEVICE, @HAS_STRUCT_TAG_DEVICE, @HAS_MACRO, @HAS_FOMULAR, @HAS_STRING_TABLE, @HAS_FONT_STYLE)";

                    SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_DATA_SAMPLE", DbType.Boolean, hasDataSample),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_PICTURE", DbType.Boolean, hasPicture),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_TEXT_LIB", DbType.Boolean, hasTextLib),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_ADDRESS_LABEL", DbType.Boolean, hasAddressLabel),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_AUDIO", DbType.Boolean, hasAudio),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_WATCH_ADDRESS", DbType.Boolean, hasWatchAddress),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_TAG_DEVICE", DbType.Boolean, hasTagDevice),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_STRUCT_TAG_DEVICE", DbType.Boolean, hasStructTagDevice),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_MACRO", DbType.Boolean, hasMacro),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_FOMULAR", DbType.Boolean, hasFomular),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_STRING_TABLE", DbType.Boolean, hasStringTable),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_FONT_STYLE", DbType.Boolean, hasFontStyle)
                    };

                    ret = SQLiteHelper.ExecuteSql(sql, paramArray) > 0;

                    PerfLog.EndSQLTraceLog("BuildCacheDAL_InsertBuildCacheWindowInfo");
                }
            }

            return ret;
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <param name="hasDataSample">if set to <c>true</c> [has data sample].</param>
        /// <param name="hasPicture">if set to <c>true</c> [has picture].</param>
        /// <param name="hasTextLib">if set to <c>true</c> [has text library].</param>
        /// <param name="hasAddressLabel">if set to <c>true</c> [has address label].</param>
        /// <param name="hasAudio">if set to <c>true</c> [has audio].</param>
        /// <param name="hasWatchAddress">if set to <c>true</c> [has watch address].</param>
        /// <param name="hasTagDevice">if set to <c>true</c> [has tag device].</param>
        /// <param name="hasStructTagDevice">if set to <c>true</c> [has struct tag device].</param>
        /// <param name="hasMacro">if set to <c>true</c> [has macro].</param>
        /// <param name="hasFomular">if set to <c>true</c> [has fomular].</param>
        /// <param name="hasStringTable">if set to <c>true</c> [has string table].</param>
        /// <param name="hasFontStyle">if set to <c>true</c> [has font style].</param>
        /// <returns><c>true</c> if any row was updated, <c>false</c> otherwise.</returns>
        public static bool UpdateBuildCacheWindowInfo(string windowId, bool hasDataSample, bool hasPicture, bool hasTextLib,
                                                        bool hasAddressLabel, bool hasAudio, bool hasWatchAddress, bool hasTagDevice, bool hasStructTagDevice, bool hasMacro, bool hasFomular, bool hasStringTable, bool hasFontStyle)
        {
            bool ret = false;

            // This returns false when there is no row for windowId, and it never inserts one.
            // Every flag is overwritten, so callers must pass the full current set of flags, not
            // only those that changed.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_UpdateBuildCacheWindowInfo");

                string sql = "UPDATE BuildCacheWindowInfo SET " +
                             "HasDataSample = @HAS_DATA_SAMPLE, " +
                             "HasPicture = @HAS_PICTURE, " +
                             "HasTextLib = @HAS_TEXT_LIB, " +
                             "HasAddressLabel = @HAS_ADDRESS_LABEL, " +
                             "HasAudio = @HAS_AUDIO, " +
                             "HasWatchAddress = @HAS_WATCH_ADDRESS, " +
                             "HasTagDevice = @HAS_TAG_DEVICE, " +
                             "HasStructTagDevice = @HAS_STRUCT_TAG_DEVICE, " +
                             "HasMacro = @HAS_MACRO, " +
                             "HasFomular = @HAS_FOMULAR, " +
                             "HasStringTable = @HAS_STRING_TABLE, " +
                             "HasFontStyle = @HAS_FONT_STYLE " +                             
                             "WHERE WindowId = @WINDOW_ID";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_DATA_SAMPLE", DbType.Boolean, hasDataSample),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_PICTURE", DbType.Boolean, hasPicture),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_TEXT_LIB", DbType.Boolean, hasTextLib),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_ADDRESS_LABEL", DbType.Boolean, hasAddressLabel),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_AUDIO", DbType.Boolean, hasAudio),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_WATCH_ADDRESS", DbType.Boolean, hasWatchAddress),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_TAG_DEVICE", DbType.Boolean, hasTagDevice),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_STRUCT_TAG_DEVICE", DbType.Boolean, hasStructTagDevice),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_MACRO", DbType.Boolean, hasMacro),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_FOMULAR", DbType.Boolean, hasFomular),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_STRING_TABLE", DbType.Boolean, hasStringTable),
                        SQLiteHelper.MakeSQLiteParameter("@HAS_FONT_STYLE", DbType.Boolean, hasFontStyle)
                    };

                ret = SQLiteHelper.ExecuteSql(sql, paramArray) > 0;

                PerfLog.EndSQLTraceLog("BuildCacheDAL_UpdateBuildCacheWindowInfo");
            }

            return ret;
        }

        /// <summary>
        /// Deletes the build cache window information.
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <returns><c>true</c> if any row was deleted, <c>false</c> otherwise.</returns>
        public static bool DeleteBuildCacheWindowInfo(string windowId)
        {
            bool ret = false;

            // A successful delete also removes the window's outgoing links, so a removed window
            // leaves no link rows as a source. When no info row was deleted, the links stay.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_DeleteBuildCacheWindowInfo");

                string sql = "DELETE FROM BuildCacheWindowInfo WHERE WindowId = @WINDOW_ID";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId)
                    };

                ret = SQLiteHelper.ExecuteSql(sql, paramArray) > 0;

                if (ret)
                {
                    DeleteBuildCacheWindowSwitch(windowId);
                }

                PerfLog.EndSQLTraceLog("BuildCacheDAL_DeleteBuildCacheWindowInfo");
            }

            return ret;
        }
        #endregion 

        #region BuildCacheWindowDetailInfo

        /// <summary>
        /// Gets the property identifier by type.
        /// </summary>
        /// <param name="propertyType">Type of the resource.</param>
        /// <returns>DataTable.</returns>
        public static DataTable GetPropertyIdByPropertyType(int propertyType)
        {
            DataTable ret = null;

            // The result spans all windows, with one row per detail record. A resource used by
            // several windows appears once for each window. Null means the connection could not be
            // set.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_GetPropertyIdByPropertyType");

                string sql = "SELECT PropertyId FROM BuildCacheWindowDetailInfo WHERE PropertyType = @PROPERTY_TYPE";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@PROPERTY_TYPE", DbType.Int32, propertyType)
                    };

                ret = SQLiteHelper.GetDataTable(sql, paramArray);

                PerfLog.EndSQLTraceLog("BuildCacheDAL_GetPropertyIdByPropertyType");
            }

            return ret;
        }

        /// <summary>
        /// Gets the property identifier by window identifier and property type.
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <param name="propertyType">Type of the resource.</param>
        /// <returns>DataTable.</returns>
        public static DataTable GetPropertyIdByWindowIdAndpropertyType(string windowId, int propertyType)
        {
            DataTable ret = null;

            // The result is limited to one window and one type. Duplicates come back exactly as
            // they were inserted.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_GetPropertyIdByWindowIdAndpropertyType");

                string sql = "SELECT PropertyId FROM BuildCacheWindowDetailInfo WHERE WindowId = @WINDOW_ID AND PropertyType = @PROPERTY_TYPE";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                        SQLiteHelper.MakeSQLiteParameter("@PROPERTY_TYPE", DbType.Int32, propertyType)
                    };

                ret = SQLiteHelper.GetDataTable(sql, paramArray);

                PerfLog.EndSQLTraceLog("BuildCacheDAL_GetPropertyIdByWindowIdAndpropertyType");
            }

            return ret;
        }

        /// <summary>
        ///插入缓存
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <param name="propertyType">Type of the resource.</param>
        /// <param name="propertyId">The property id.</param>
        /// <returns><c>true</c> if a row was inserted, <c>false</c> otherwise.</returns>
        public static bool InsertBuildCacheWindowDetailInfo(string windowId, int propertyType, string propertyId)
        {
            bool ret = false;

            // Each call adds exactly one row. A window that uses several resources of a type needs
            // one call per resource.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_InsertBuildCacheWindowDetailInfo");

                string sql = "INSERT INTO BuildCacheWindowDetailInfo (WindowId, PropertyType, PropertyId) VALUES (@WINDOW_ID, @PROPERTY_TYPE, @PROPERTY_ID)";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId),
                        SQLiteHelper.MakeSQLiteParameter("@PROPERTY_TYPE", DbType.Int32, propertyType),
                        SQLiteHelper.MakeSQLiteParameter("@PROPERTY_ID", DbType.String, propertyId)
                    };

                ret = SQLiteHelper.ExecuteSql(sql, paramArray) > 0;

                if (ret)
                {
                    // A successful insert also removes every link that starts at windowId. The
                    // links for a window therefore have to be written after its detail rows.
                    // Writing detail rows for W1 and then calling
                    // InsertBuildCacheWindowSwitch("W1", "W2") keeps that link; doing it the other
                    // way round loses it.
                    DeleteBuildCacheWindowSwitch(windowId);
                }

                PerfLog.EndSQLTraceLog("BuildCacheDAL_InsertBuildCacheWindowDetailInfo");
            }

            return ret;
        }

        /// <summary>
        /// 删除缓存(精确window）
        /// </summary>
        /// <param name="windowId">The window id.</param>
        /// <returns><c>true</c> if any row was deleted, <c>false</c> otherwise.</returns>
        public static bool DeleteBuildCacheWindowDetailInfo(string windowId)
        {
            bool ret = false;

            // This removes all detail rows for windowId, whatever their type. On success it also
            // removes the window's outgoing links. If the window had no detail rows, its links are
            // kept.
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                PerfLog.StartSQLTraceLog("BuildCacheDAL_DeleteBuildCacheWindowDetailInfo");

                string sql = "DELETE FROM BuildCacheWindowDetailInfo WHERE WindowId = @WINDOW_ID";

                SQLiteParameter[] paramArray = new SQLiteParameter[]{
                        SQLiteHelper.MakeSQLiteParameter("@WINDOW_ID", DbType.String, windowId)
                    };

                ret = SQLiteHelper.ExecuteSql(sql, paramArray) > 0;

                if (ret)
                {
                    DeleteBuildCacheWindowSwitch(windowId);
                }

                PerfLog.EndSQLTraceLog("BuildCacheDAL_DeleteBuildCacheWindowDetailInfo");
            }

            return ret;
        }
        #endregion
    }

    /// <summary>
    /// Class ImageLibData
    /// </summary>
    public class ImageLibData
    {
        /// <summary>
        /// Gets or sets the width image.
        /// </summary>
        /// <value>The width image.</value>
        public ushort WidthImage { get; set; }
        /// <summary>
        /// Gets or sets the height image.
        /// </summary>
        /// <value>The height image.</value>
        public ushort HeightImage { get; set; }
        /// <summary>
        /// Gets or sets the byte image.
        /// </summary>
        /// <value>The byte image.</value>
        public byte[] ByteImage { get; set; }
    }
}
