/*
 * Stores recipe data for a project in three SQLite tables: recipe titles, the parameter rows under
 * each recipe, and the links from recipe parameters to controls on windows. CreateTable has to run
 * first for a project directory, because it creates any table that is missing. Every other method
 * except GetRecipeDataInfoConvDataTable begins by pointing Utility.SQLiteHelper at
 * DALInit.TempProjectDir, and it returns its empty or false default if that step fails. Title and
 * data rows are grouped by FormulaId, and deleting by FormulaId removes a whole group at once.
 * Link rows are found by RecipeId, optionally narrowed by RecipeDataId, and are deleted by window
 * and component.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace FenviDor.DAL
{
    /// <summary>
    /// 配方功能
    /// </summary>
    public class RecipeFunctionDAL
    {
        //配方功能主题表
        public const string RecipeFunctionTitleInfoTableName = "RecipeFunctionTitleInfo";
        //配方功能数据表
        public const string RecipeDataInfoTableName = "RecipeDataInfo";
        //配方绑定关系
        public const string RecipeUseLogInfo = "RecipeUseLogInfo";

        /// <summary>
        /// Returns true once the connection string for projectDir is set, even if all three tables
        /// already existed, and false only when that step fails. Each table is created only when
        /// DALInit.IsTableExists does not report it, so calling this again on an existing project
        /// leaves the data as it is.
        /// </summary>
        public static bool CreateTable(string projectDir)
        {
            Boolean result = false;
            if (Utility.SQLiteHelper.SetConnectString(projectDir, true))
            {
                // Title table: Id is AUTOINCREMENT, and AdressNum defaults to 0 when an insert
                // leaves it out.
                if (!DALInit.IsTableExists(RecipeFunctionTitleInfoTableName))
                {
                    //配方功能表
                    Utility.SQLiteHelper.ExecuteSql
                        (string.Concat("CREATE TABLE [", RecipeFunctionTitleInfoTableName, "] ",
                                       "([Id] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,",
                                       "[RecipeId] NVARCHAR(50)  NOT NULL,", //配方主题ID
                                       "[FormulaId] NVARCHAR(50)  NOT NULL,", //配方设备ID   
                                       "[AdressNum] INTEGER  DEFAULT '0',", //地址 表示从第几位数开始  有效位数从小到大 开始地址
                                       "[RecipeTitle] NVARCHAR(1800)  NOT NULL)"));
                }
                // Data table: Id is INTEGER PRIMARY KEY without AUTOINCREMENT, so SQLite assigns a
                // rowid when InsertRecipeData leaves Id out.
                if (!DALInit.IsTableExists(RecipeDataInfoTableName))
                {
                    //配方功能子表
                    Utility.SQLiteHelper.ExecuteSql
                        (string.Concat("CREATE TABLE [", RecipeDataInfoTableName, "] ",
                                       "([Id] INTEGER  PRIMARY KEY NOT NULL,",
                                       "[RecipeId] NVARCHAR(50)  NOT NULL,", //配方表头ID
                                       "[FormulaId] NVARCHAR(50)  NOT NULL,", //配方设备ID
                                       "[Name] NVARCHAR(100)  NOT NULL,", //配方数据名称  根据标签名称 取配置参数节点下面的 属性 名称 ——记录的是属性名称
                                       "[AdressNum] INTEGER  DEFAULT '0',", //地址 表示从第几位数开始  从小到大 
                                       "[Value] NVARCHAR(100)  NOT NULL)")); //配方数据
                }
                // Link table, one row per binding of a recipe parameter (RecipeDataId) to a
                // control (componentId) on a window (WindowsId), tagged with a ComponentType
                // number.
                if (!DALInit.IsTableExists(RecipeUseLogInfo))
                {
                    
                    Utility.SQLiteHelper.ExecuteSql
                        (string.Concat("CREATE TABLE [", RecipeUseLogInfo, "] ",
                                       "([Id] INTEGER  PRIMARY KEY NOT NULL,",
                                       "[ComponentType] INTEGER DEFAULT '0',",
                                       "[RecipeId] NVARCHAR(50)  NOT NULL,", //配方主键ID
                                       "[RecipeDataId] NVARCHAR(50)  NOT NULL,", //参数ID  
                                       "[WindowsId] NVARCHAR(100)  NOT NULL,",//控件所在   窗体id
                                       "[componentId] NVARCHAR(100)  DEFAULT '0')"));
                    //配方对应的 控件名称
                }
                // Reached only after the connection string was set, whether or not any CREATE ran.
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 添加配方功能主题
        /// </summary>
        /// <param name="recipeTitle"></param>
        /// <returns></returns>
        public static bool InsertRecipeTitle(FenviDor.DBModel.RecipeTitleModel recipeTitle)
        {
            // Id is not sent, so the database assigns it. The result is true only when the INSERT
            // reports at least one affected row.
            bool result = false;
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("INSERT INTO RecipeFunctionTitleInfo(");
                strSql.Append("RecipeId,RecipeTitle,AdressNum,FormulaId)");
                strSql.Append("VALUES (");
                strSql.Append("@RecipeId,@RecipeTitle,@AdressNum,@FormulaId)");

                SQLiteParameter[] parameter ={
                        Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeId", System.Data.DbType.String, recipeTitle.RecipeId),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeTitle", System.Data.DbType.String, recipeTitle.RecipeTitle),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@AdressNum", System.Data.DbType.Int32, recipeTitle.AdressNum),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@FormulaId", System.Data.DbType.String, recipeTitle.FormulaId)
                    };
                // Any count above zero counts as success; zero or a failed connection leaves the
                // result false.
                result = Utility.SQLiteHelper.ExecuteSql(strSql.ToString(), parameter) > 0;
            }
            return result;
        }

        /// <summary>
        /// 录入配方信息
        /// </summary>
        /// <param name="recipeData"></param>
        /// <returns></returns>
        public static bool InsertRecipeData(FenviDor.DBModel.RecipeDataModel recipeData)
        {
            // Writes one parameter row. Id is left to SQLite, and FormulaId is the key later used
            // by DelRecipeDataById and GetListRecipeDataById.
            bool result = false;
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("INSERT INTO RecipeDataInfo(");
                strSql.Append("RecipeId,Name,Value,AdressNum,FormulaId)");
                strSql.Append("VALUES (");
                strSql.Append("@RecipeId,@Name,@Value,@AdressNum,@FormulaId)");

                SQLiteParameter[] parameter ={
                        Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeId", System.Data.DbType.String, recipeData.RecipeId),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@Name", System.Data.DbType.String, recipeData.Name),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@Value", System.Data.DbType.String, recipeData.Value),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@AdressNum", System.Data.DbType.Int32, recipeData.AdressNum),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@FormulaId", System.Data.DbType.String, recipeData.FormulaId)
                    };
                // True when at least one row was inserted.
                result = Utility.SQLiteHelper.ExecuteSql(strSql.ToString(), parameter) > 0;
            }
            return result;
        }

        /// <summary>
        /// 配方编辑保存功能主题
        /// </summary>
        /// <param name="recipeTitle"></param>
        /// <returns></returns>
        public static bool UndateRecipeTitle(FenviDor.DBModel.RecipeTitleModel recipeTitle)
        {
            // Matches the row by recipeTitle.Id and rewrites RecipeId, RecipeTitle and FormulaId
            // only; the stored AdressNum stays unchanged. If no row has that Id, the result is
            // false.
            bool result = false;
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("UPDATE  RecipeFunctionTitleInfo SET ");
                strSql.Append("RecipeId=@RecipeId,RecipeTitle=@RecipeTitle,FormulaId=@FormulaId");
                strSql.Append(" WHERE Id=@Id");

                SQLiteParameter[] parameter ={
                        Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeId", System.Data.DbType.String, recipeTitle.RecipeId),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeTitle", System.Data.DbType.String, recipeTitle.RecipeTitle),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@FormulaId", System.Data.DbType.String, recipeTitle.FormulaId),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@Id", System.Data.DbType.Int32, recipeTitle.Id)
                    };
                // An unmatched Id gives a count of 0 and so a false result.
                result = Utility.SQLiteHelper.ExecuteSql(strSql.ToString(), parameter) > 0;
            }
            return result;
        }

        /// <summary>
        /// 保存其他信息
        /// </summary>
        /// <param name="recipeTitle"></param>
        /// <returns></returns>
        public static bool UndateRecipeData(FenviDor.DBModel.RecipeDataModel recipeTitle)
        {
            // Matches the row by Id and rewrites RecipeId, Name, Value and FormulaId; AdressNum is
            // not in the SET list and keeps its stored value.
            bool result = false;
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("UPDATE  RecipeDataInfo SET ");
                strSql.Append("RecipeId=@RecipeId,Name=@Name,Value=@Value,FormulaId=@FormulaId");
                strSql.Append(" WHERE Id=@Id");

                SQLiteParameter[] parameter ={
                        Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeId", System.Data.DbType.String, recipeTitle.RecipeId),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@Name", System.Data.DbType.String, recipeTitle.Name),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@Value", System.Data.DbType.String, recipeTitle.Value),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@FormulaId", System.Data.DbType.String, recipeTitle.FormulaId),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@Id", System.Data.DbType.Int32, recipeTitle.Id)
                    };
                // False when no row carries the given Id.
                result = Utility.SQLiteHelper.ExecuteSql(strSql.ToString(), parameter) > 0;
            }
            return result;
        }

        /// <summary>
        /// 删除配方功能主题数据
        /// </summary>
        /// <param name="FormulaId"></param>
        /// <returns></returns>
        public static bool DelRecipeTitleById(string FormulaId)
        {
            // Deletes every title row sharing this FormulaId, not a single row by Id. Returns
            // false when nothing matched, for example a FormulaId with no titles.
            Boolean result = false;
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("DELETE FROM RecipeFunctionTitleInfo  WHERE FormulaId = @FormulaId");
                SQLiteParameter[] parameter ={
                        Utility.SQLiteHelper.MakeSQLiteParameter("@FormulaId", System.Data.DbType.String,FormulaId)
                     };
                // For example, two rows with FormulaId "F1" give a count of 2 and a true result.
                result = Utility.SQLiteHelper.ExecuteSql(strSql.ToString(), parameter) > 0;
            }
            return result;
        }

        /// <summary>
        /// 删除当配方功能设备下配方参数数据
        /// </summary>
        /// <param name="FormulaId"></param>
        /// <returns></returns>
        public static bool DelRecipeDataById(string FormulaId)
        {
            // Deletes all parameter rows with this FormulaId. As with titles, removing zero rows
            // returns false, so callers cannot tell "nothing to delete" from a connection failure.
            Boolean result = false;
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("DELETE FROM RecipeDataInfo  WHERE FormulaId = @FormulaId");
                SQLiteParameter[] parameter ={
                        Utility.SQLiteHelper.MakeSQLiteParameter("@FormulaId", System.Data.DbType.String,FormulaId)
                     };
                result = Utility.SQLiteHelper.ExecuteSql(strSql.ToString(), parameter) > 0;
            }
            return result;
        }

        /// <summary>
        /// 获取整个配方功能主表数据
        /// </summary>
        /// <param name="RecipeId"></param>
        public static List<FenviDor.DBModel.RecipeTitleModel> GetListRecipeTitleById(string RecipeId)
        {
            // Always returns a list, never null, and it is empty when the connection fails or
            // nothing matches.
            List<FenviDor.DBModel.RecipeTitleModel> list = new List<FenviDor.DBModel.RecipeTitleModel>();
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder strSql = new StringBuilder();
                // Filters on RecipeId, unlike the data query, which filters on FormulaId.
                strSql.Append("SELECT*FROM RecipeFunctionTitleInfo WHERE RecipeId=@RecipeId");
                SQLiteParameter[] parameters ={
                      Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeId",System.Data.DbType.String,RecipeId)
                    };
                DataTable data = Utility.SQLiteHelper.GetDataTable(strSql.ToString(), parameters);
                if (data != null && data.Rows.Count > 0)
                {
                    foreach (DataRow dr in data.Rows)
                    {
                        FenviDor.DBModel.RecipeTitleModel Model = new FenviDor.DBModel.RecipeTitleModel();
                        // Id goes through ToString and Convert.ToInt32, so a non-numeric value
                        // would throw here. AdressNum is not read, so it keeps the model's
                        // default.
                        Model.Id = Convert.ToInt32(dr["Id"].ToString());
                        Model.RecipeId = dr["RecipeId"].ToString();
                        Model.RecipeTitle = dr["RecipeTitle"].ToString();
                        Model.FormulaId = dr["FormulaId"].ToString();
                        list.Add(Model);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 查询配方功能信息表
        /// </summary>
        /// <param name="FormulaId"></param>
        public static List<FenviDor.DBModel.RecipeDataModel> GetListRecipeDataById(string FormulaId)
        {
            // Maps every column of RecipeDataInfo into a model, including AdressNum, and returns
            // an empty list when the connection fails or nothing matches.
            List<FenviDor.DBModel.RecipeDataModel> list = new List<FenviDor.DBModel.RecipeDataModel>();
            DataTable data = null;
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT*FROM RecipeDataInfo WHERE FormulaId=@FormulaId");
                SQLiteParameter[] parameters ={
                      Utility.SQLiteHelper.MakeSQLiteParameter("@FormulaId",System.Data.DbType.String,FormulaId)
                    };
                data = Utility.SQLiteHelper.GetDataTable(strSql.ToString(), parameters);
                if (data != null && data.Rows.Count > 0)
                {
                    foreach (DataRow dr in data.Rows)
                    {
                        FenviDor.DBModel.RecipeDataModel Model = new FenviDor.DBModel.RecipeDataModel();
                        Model.Id = Convert.ToInt32(dr["Id"].ToString());
                        Model.FormulaId = dr["FormulaId"].ToString();
                        Model.RecipeId = dr["RecipeId"].ToString();
                        Model.Name = dr["Name"].ToString();
                        Model.Value = dr["Value"].ToString();
                        // AdressNum has a column default of 0, so rows inserted without a value
                        // parse as 0.
                        Model.AdressNum = Convert.ToInt32(dr["AdressNum"].ToString());
                        list.Add(Model);
                    }
                }
            }
            return list;
        }
        
        /// <summary>
        /// Returns the raw rows for a FormulaId as a DataTable. It does not call SetConnectString,
        /// so it runs against whatever connection string the helper last held; call it after one of
        /// the other methods has set TempProjectDir.
        /// </summary>
        public static DataTable GetRecipeDataInfoConvDataTable(string FormulaId)
        {
         
            DataTable data = null;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT*FROM RecipeDataInfo WHERE FormulaId=@FormulaId");
            SQLiteParameter[] parameters ={
                      Utility.SQLiteHelper.MakeSQLiteParameter("@FormulaId",System.Data.DbType.String,FormulaId)
                    };
            data = Utility.SQLiteHelper.GetDataTable(strSql.ToString(), parameters);
            // An empty result is turned into null, so callers must test for null rather than for
            // zero rows.
            if (data != null && data.Rows.Count > 0)
            {
               return data;
            }
            return null; 
        }

        /// <summary>
        /// 获取配方与 控件绑定关系
        /// </summary>
        /// <param name="RecipeId"></param>
        /// <param name="RecipeDataId"></param>
        /// <returns></returns>
        public static DataTable GetRecipeLogByComId(string RecipeId,String RecipeDataId)
        {
            // Starts as an empty table, which is what callers get if the connection cannot be set.
            DataTable dt = new DataTable();
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // A null RecipeId is sent as an empty string, so it matches only rows stored with
                // an empty RecipeId.
                var sql = @"select*from RecipeUseLogInfo where RecipeId=@RecipeId";
                var parameters = new List<SQLiteParameter>
                {
                    Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeId", System.Data.DbType.String, RecipeId ?? string.Empty)
                };
                // The RecipeDataId filter is optional. For example, RecipeId "R1" with
                // RecipeDataId null returns every binding of R1, while "R1" with "D2" returns only
                // D2's bindings.
                if (!string.IsNullOrEmpty(RecipeDataId))
                {
                    sql = sql + " and RecipeDataId=@RecipeDataId ";
                    parameters.Add(Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeDataId", System.Data.DbType.String, RecipeDataId));
                }
                // The value is whatever GetDataTable returns, so the empty-table default holds
                // only on the connection-failure path.
                dt = Utility.SQLiteHelper.GetDataTable(sql, parameters.ToArray());
                return dt;
            }
            return dt;
        }

        /// <summary>
        /// 添加配方关系
        /// </summary>
        /// <param name="ComponentType"></param>
        /// <param name="RecipeId"></param>
        /// <param name="RecipeDataId"></param>
        /// <param name="WindowsId"></param>
        /// <param name="componentId"></param>
        public static void AddRecipeLogInfo(int ComponentType, string RecipeId, string RecipeDataId, string WindowsId,string componentId)
        {

            // Adds a binding row; Id is assigned by SQLite. Nothing stops a duplicate of an
            // existing binding, and the affected-row count is discarded, so callers get no success
            // signal.
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {

                StringBuilder strSql = new StringBuilder();
                strSql.Append(@"insert into RecipeUseLogInfo
                                    (ComponentType,RecipeId,RecipeDataId,WindowsId,componentId)
                                    values(@ComponentType,@RecipeId,@RecipeDataId,@WindowsId,@componentId)");

                SQLiteParameter[] parameter ={
                         Utility.SQLiteHelper.MakeSQLiteParameter("@ComponentType", System.Data.DbType.Int32, ComponentType),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeId", System.Data.DbType.String, RecipeId),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@RecipeDataId", System.Data.DbType.String, RecipeDataId),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@WindowsId", System.Data.DbType.String, WindowsId),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@componentId", System.Data.DbType.String, componentId)
                    };

                Utility.SQLiteHelper.ExecuteSql(strSql.ToString(), parameter);
            }

        }


        /// <summary>
        /// 删除关系信息
        /// </summary>
        /// <param name="ComponentType"></param>
        /// <param name="WindowsId"></param>
        /// <param name="componentId"></param>
        public static bool DelRecipeLogInfo(int ComponentType,string WindowsId, string componentId)
        {

            // Removes every binding for one control on one window, but only if its ComponentType
            // also matches. Nulls for WindowsId or componentId are sent as empty strings.
            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                SQLiteParameter[] parameters ={
                        Utility.SQLiteHelper.MakeSQLiteParameter("@WindowsId", System.Data.DbType.String, WindowsId ?? string.Empty),
                        Utility.SQLiteHelper.MakeSQLiteParameter("@componentId", System.Data.DbType.String, componentId ?? string.Empty)
                    };
                // ComponentType is an int, so it is formatted straight into the SQL, while the
                // string keys go in as parameters.
                DataTable dtTagItem = Utility.SQLiteHelper.GetDataTable(string.Format("select*from RecipeUseLogInfo where ComponentType={0} ", ComponentType) + "and WindowsId=@WindowsId and componentId=@componentId", parameters);
                if (dtTagItem.Rows.Count > 0)
                {
                    // Rows are deleted one at a time by their Id after the SELECT, so each match
                    // costs one extra statement.
                    foreach (DataRow dr in dtTagItem.Rows)
                    {
                        Utility.SQLiteHelper.ExecuteSql(string.Format("delete FROM RecipeUseLogInfo where Id ={0}", Convert.ToInt32(dr["Id"].ToString())));
                    }
                }
            }
            // Always returns true, whether or not any row matched and whether or not the
            // connection string could be set.
            return true;

        }

        /// <summary>
        /// Removes every binding of a componentId, whatever its window or ComponentType. A null id
        /// becomes an empty string. It always returns true.
        /// </summary>
        public static bool DelRecipeLogInfoBycomId(string componentId)
        {

            if (Utility.SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                SQLiteParameter[] parameters ={
                        Utility.SQLiteHelper.MakeSQLiteParameter("@componentId", System.Data.DbType.String, componentId ?? string.Empty)
                    };
                DataTable dtTagItem = Utility.SQLiteHelper.GetDataTable("select*from RecipeUseLogInfo where componentId=@componentId", parameters);
                if (dtTagItem.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtTagItem.Rows)
                    {
                        // Deletes each matched row by its numeric Id, as DelRecipeLogInfo does.
                        Utility.SQLiteHelper.ExecuteSql(string.Format("delete FROM RecipeUseLogInfo where Id ={0}", Convert.ToInt32(dr["Id"].ToString())));
                    }
                }
            }
            return true;

        }
    }

}
