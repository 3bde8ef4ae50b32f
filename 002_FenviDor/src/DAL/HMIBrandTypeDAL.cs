/*
 * Stores three project-level settings in the project's SQLite database, each in its own table
 * meant to hold one row: the IsSelectMatic flag in BrandTypeInfo, an OEM name in OemNameInfo and a
 * domain name in DomainNameInfo. CreateTable creates whichever of the three tables is missing for
 * a given project directory, while the other methods point SQLiteHelper at DALInit.TempProjectDir.
 * For each table the same steps repeat: Add inserts a row, IsValue reports whether any row exists,
 * Updata inserts one when the table is empty and then updates rowid 1, and Get reads the first
 * row, turning any exception into a default value. UpdataBrandTypeInfo also copies the flag into
 * the static isGlobalMatic.
 */
using FenviDor.Utility;
using System;
using System.Data;
using System.Data.SQLite;

namespace FenviDor.DAL
{
    public class HMIBrandTypeDAL
    {
        /// <summary>
        /// Names handed to DALInit.IsTableExists; the SQL strings repeat them literally, so a
        /// rename must change both.
        /// </summary>
        public const string BrandTypeTableName = "BrandTypeInfo";
        public const string OemNameTableName = "OemNameInfo";
        public const string DomainNameTableName = "DomainNameInfo";

        /// <summary>
        /// Process-wide copy of the flag, written in this class only by UpdataBrandTypeInfo;
        /// GetBrandTypeInfo reads the database and does not refresh it.
        /// </summary>
        public static bool isGlobalMatic = false;
        public static bool isGlobalMaticOld = false;

        public static string OldProjectOEMName = string.Empty;

        /// <summary>
        /// 创建表
        /// </summary>
        public static bool CreateTable(string projectDir)
        {
            bool created = false;
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                if (!DALInit.IsTableExists(BrandTypeTableName))
                {
                    // The schema sets no key or row limit; the single-row rule comes only from the
                    // Updata methods writing rowid 1 and the Get methods reading the first row.
                    SQLiteHelper.ExecuteSql(@"CREATE TABLE BrandTypeInfo ([IsSelectMatic] BOOLEAN NOT NULL)");
                }
                if (!DALInit.IsTableExists(OemNameTableName))
                {
                    SQLiteHelper.ExecuteSql(@"CREATE TABLE OemNameInfo ([OemName] NVARCHAR[50] NOT NULL)");
                }
                if (!DALInit.IsTableExists(DomainNameTableName))
                {
                    SQLiteHelper.ExecuteSql(@"CREATE TABLE DomainNameInfo ([DomainName] NVARCHAR[50] NOT NULL)");
                }

                // True whenever the connection is set, even if all three tables already existed.
                created = true;
            }

            return created;
        }

        /// <summary>
        /// 添加信息
        /// </summary>
        public static bool AddBrandTypeInfo(bool isChecked)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string strSql = "INSERT INTO BrandTypeInfo (IsSelectMatic)  values(@IsSelectMatic)";
                SQLiteParameter[] parameters = {
				                                SQLiteHelper.MakeSQLiteParameter("@IsSelectMatic", System.Data.DbType.Boolean, isChecked)
			                                   };
                // True only when a row was inserted.
                result = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }

            return result;
        }

        /// <summary>
        /// 修改信息
        /// </summary>
        public static bool UpdataBrandTypeInfo(bool isChecked)
        {
            // On an empty table the value is inserted first and the UPDATE below then rewrites
            // that same row with the same value, so the return value comes from the update.
            if (!IsValueBrandTypeTable())
            {
                AddBrandTypeInfo(isChecked);
            }

            // rowid 1 is the row SQLite gives the first insert into an empty table; extra rows
            // added by repeated AddBrandTypeInfo calls are left untouched by this update.
            int rowId = 1;
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = "UPDATE BrandTypeInfo SET IsSelectMatic=@IsSelectMatic WHERE rowid=@rowid";
                SQLiteParameter[] parameters = {
				                                SQLiteHelper.MakeSQLiteParameter("@rowid", System.Data.DbType.Int32, rowId),
                                                SQLiteHelper.MakeSQLiteParameter("@IsSelectMatic", System.Data.DbType.Boolean, isChecked)
			                                   };
                result = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
            }

            // Assigned whether or not the update succeeded or the connection could be set, so
            // after a failure it can differ from the stored value.
            isGlobalMatic = isChecked;
            return result;
        }

        /// <summary>
        /// 查询信息
        /// </summary>
        public static bool GetBrandTypeInfo()
        {
            bool flag = false;
            // Any exception, such as text that Convert.ToBoolean cannot parse, yields false
            // instead of propagating.
            try
            {
                if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
                {
                    System.Data.DataTable brandTypeInfo = SQLiteHelper.GetDataTable("SELECT * FROM BrandTypeInfo");
                    if (brandTypeInfo != null && brandTypeInfo.Rows.Count > 0)
                    {
                        // Only the first row counts; its value goes through its string form, which
                        // Convert.ToBoolean parses as "True" or "False" in any case.
                        flag = System.Convert.ToBoolean(brandTypeInfo.Rows[0]["IsSelectMatic"].ToString());
                    }
                }
            }
            catch
            {
                flag = false;
            }
            return flag;
        }
        /// <summary>
        /// 判断BrandTypeInfo表中是否有值
        /// </summary>
        public static bool IsValueBrandTypeTable()
        {
            // False for an empty table and when the connection cannot be set alike, which makes
            // UpdataBrandTypeInfo insert first.
            bool result = false;
            DataTable brandTypeInfo = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                brandTypeInfo = SQLiteHelper.GetDataTable("SELECT * FROM BrandTypeInfo");
                if (brandTypeInfo != null)
                {
                    if (brandTypeInfo.Rows.Count > 0)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 添加信息
        /// </summary>
        public static bool AddOemNameInfo(string name)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string strSql = "INSERT INTO OemNameInfo (OemName)  values(@OemName)";
                SQLiteParameter[] parameters = {
				                                SQLiteHelper.MakeSQLiteParameter("@OemName", System.Data.DbType.String, name)
			                                   };
                // True only when a row was inserted; OemName is NOT NULL in the schema.
                result = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }

            return result;
        }

        /// <summary>
        /// 修改信息
        /// </summary>
        public static bool UpdataOemNameInfo(string name)
        {
            // Same ensure-then-update steps as UpdataBrandTypeInfo, but no static field mirrors
            // the name.
            if (!IsValueOemNameTable())
            {
                AddOemNameInfo(name);
            }

            int rowId = 1;
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                // Only rowid 1 is changed, and the result is false when no such row exists.
                string sql = "UPDATE OemNameInfo SET OemName=@OemName WHERE rowid=@rowid";
                SQLiteParameter[] parameters = {
				                                SQLiteHelper.MakeSQLiteParameter("@rowid", System.Data.DbType.Int32, rowId),
                                                SQLiteHelper.MakeSQLiteParameter("@OemName", System.Data.DbType.String, name)
			                                   };
                result = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
            }

            return result;
        }

        /// <summary>
        /// 查询信息
        /// </summary>
        public static string GetOemNameInfo()
        {
            string strName = string.Empty;
            // Failures while connecting or reading give an empty string rather than an exception.
            try
            {
                if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
                {
                    System.Data.DataTable brandTypeInfo = SQLiteHelper.GetDataTable("SELECT * FROM OemNameInfo");
                    if (brandTypeInfo != null && brandTypeInfo.Rows.Count > 0)
                    {
                        // First row only; an empty table leaves the result as string.Empty.
                        strName = brandTypeInfo.Rows[0]["OemName"].ToString();
                    }
                }
            }
            catch
            {
                strName = "";
            }
            return strName;
        }
        /// <summary>
        /// 判断OemNameInfo表中是否有值
        /// </summary>
        public static bool IsValueOemNameTable()
        {
            bool result = false;
            DataTable brandTypeInfo = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                // Any row at all counts, so one row is enough for UpdataOemNameInfo to skip its
                // insert.
                brandTypeInfo = SQLiteHelper.GetDataTable("SELECT * FROM OemNameInfo");
                if (brandTypeInfo != null)
                {
                    if (brandTypeInfo.Rows.Count > 0)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 添加信息
        /// </summary>
        public static bool AddDomainNameInfo(string name)
        {
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string strSql = "INSERT INTO DomainNameInfo (DomainName)  values(@DomainName)";
                SQLiteParameter[] parameters = {
				                                SQLiteHelper.MakeSQLiteParameter("@DomainName", System.Data.DbType.String, name)
			                                   };
                result = SQLiteHelper.ExecuteSql(strSql, parameters) > 0;
            }

            return result;
        }

        /// <summary>
        /// 修改信息
        /// </summary>
        public static bool UpdataDomainNameInfo(string name)
        {
            // Inserts the name when the table is empty, then overwrites rowid 1 with it.
            if (!IsValueDomainNameTable())
            {
                AddDomainNameInfo(name);
            }

            int rowId = 1;
            bool result = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                string sql = "UPDATE DomainNameInfo SET DomainName=@DomainName WHERE rowid=@rowid";
                SQLiteParameter[] parameters = {
				                                SQLiteHelper.MakeSQLiteParameter("@rowid", System.Data.DbType.Int32, rowId),
                                                SQLiteHelper.MakeSQLiteParameter("@DomainName", System.Data.DbType.String, name)
			                                   };
                // False when no row has rowid 1 or the connection cannot be set.
                result = SQLiteHelper.ExecuteSql(sql, parameters) > 0;
            }

            return result;
        }

        /// <summary>
        /// 查询信息
        /// </summary>
        public static string GetDomainNameInfo()
        {
            string strName = string.Empty;
            try
            {
                if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
                {
                    System.Data.DataTable brandTypeInfo = SQLiteHelper.GetDataTable("SELECT * FROM DomainNameInfo");
                    if (brandTypeInfo != null && brandTypeInfo.Rows.Count > 0)
                    {
                        // Returns the first row's name; it stays empty when there are no rows, the
                        // connection fails or an exception is caught.
                        strName = brandTypeInfo.Rows[0]["DomainName"].ToString();
                    }
                }
            }
            catch
            {
                strName = "";
            }
            return strName;
        }

        /// <summary>
        /// 判断DomainNameInfo表中是否有值
        /// </summary>
        public static bool IsValueDomainNameTable()
        {
            // Row-count check that UpdataDomainNameInfo uses to decide whether an insert is needed
            // before its update.
            bool result = false;
            DataTable brandTypeInfo = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir))
            {
                brandTypeInfo = SQLiteHelper.GetDataTable("SELECT * FROM DomainNameInfo");
                if (brandTypeInfo != null)
                {
                    if (brandTypeInfo.Rows.Count > 0)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }
    }
}
