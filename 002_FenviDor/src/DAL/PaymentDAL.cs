/*
 * Keeps payment configuration in a one-column SQLite table, PaymentManage, whose rows hold plain
 * text in PaymentInfoDetail. CreateTable builds the table in a given project directory.
 * CreateTrigger adds insert, update and delete triggers there that stamp the PaymentManage entry
 * of FSTablesInfo with the local time, so the table must exist before the triggers are created.
 * The remaining methods add a row, read all rows or delete all rows against
 * DALInit.TempProjectDir, and each does nothing when the connection string cannot be set.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using FenviDor.Utility;


namespace FenviDor.DAL
{
    /// <summary>
    /// 缴费系统表
    /// </summary>
    public class PaymentDAL
    {
        #region   //table字段

        //Table Name PaymentManage
        public const string PaymentManage = "PaymentManage";

        //Filed  PaymentInfoDetail 

        #endregion

        /// <summary>
        ///  创建缴费系统表
        /// </summary>
        /// <returns></returns>
        public static bool CreateTable(string projectDir)
        {
            bool bret = false;
            // Works only after a successful connection. An existing table is left as it is, and
            // true is returned either way.
            if (SQLiteHelper.SetConnectString(projectDir, true))
            {
                if (!DALInit.IsTableExists(PaymentManage))
                {
                    SQLiteHelper.ExecuteSql(@"CREATE TABLE PaymentManage ([PaymentInfoDetail] NVARCHAR[50])");
                }
                bret = true;
            }
            return bret;
        }

        /// <summary>
        ///  创建缴费系统表触发器
        /// </summary>
        /// <returns></returns>
        public static bool CreateTrigger(string projectDir)
        {
            bool bret = false;
            if (SQLiteHelper.SetConnectString(projectDir, false))
            {
                // Each trigger is checked on its own, so a rerun creates only the triggers that
                // are still missing.
                if (!DALInit.IsTriggerExists(PaymentManage, "PaymentManageInsertTrigger"))
                {
                    // After any insert into PaymentManage, this trigger sets UpdatedTime on the
                    // FSTablesInfo row named PaymentManage; if that row is absent, the update
                    // changes nothing.
                    SQLiteHelper.ExecuteSql(DALInit.GetCreateTriggerSQL("PaymentManageInsertTrigger", "INSERT", PaymentManage,
                         "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'PaymentManage'"));
                }
                if (!DALInit.IsTriggerExists(PaymentManage, "PaymentManageUpdateTrigger"))
                {
                    SQLiteHelper.ExecuteSql(DALInit.GetCreateTriggerSQL("PaymentManageUpdateTrigger", "UPDATE", PaymentManage,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'PaymentManage'"));
                }
                if (!DALInit.IsTriggerExists(PaymentManage, "PaymentManageDeleteTrigger"))
                {
                    SQLiteHelper.ExecuteSql(DALInit.GetCreateTriggerSQL("PaymentManageDeleteTrigger", "DELETE", PaymentManage,
                        "UPDATE FSTablesInfo SET UpdatedTime = DateTime(CURRENT_TIMESTAMP,'localtime') WHERE TableName = 'PaymentManage'"));
                }
                bret = true;
            }
            return bret;
        }

        public static bool AddPaymentConfigInfo(string paymentInfoDetail)
        {
            bool bret = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                    // Each call appends a new row, and earlier rows are not replaced.
                    string sql = "INSERT INTO PaymentManage (PaymentInfoDetail) " 
                        + " values(@PaymentInfoDetail)";

                     SQLiteParameter[] parms = { SQLiteHelper.MakeSQLiteParameter("@PaymentInfoDetail", DbType.String, paymentInfoDetail)
	                                      };

                    // True only when ExecuteSql reports at least one affected row.
                    bret = SQLiteHelper.ExecuteSql(sql, parms) > 0;
            }
             return bret;
        }

        /// <summary>
        /// 获取支付配置表数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetPaymentManage()
        {
            DataTable dt = null;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
                // Null when the connection cannot be set.
                dt=SQLiteHelper.GetDataTable("SELECT * FROM PaymentManage");
            }
            return dt;
        }

        /// <summary>
        ///  删除支付系统表配置内容
        /// </summary>
        /// <returns></returns>
        public static bool DeletePaymentManage()
        {
            bool bret = false;
            if (SQLiteHelper.SetConnectString(DALInit.TempProjectDir, false))
            {
	            StringBuilder strSql=new StringBuilder();
	            strSql.Append("DELETE FROM PaymentManage");
	            // Clears every row. Unlike AddPaymentConfigInfo, the method returns true once the
	            // connection is set, whatever ExecuteSql returns.
	            SQLiteHelper.ExecuteSql(strSql.ToString());              
                bret = true;
            }
            return bret;
        }
    }
}
