/*
 * Moves alarm-and-event configuration records between callers and AlarmAndEventInfoDAL. Writes go
 * straight to the data layer. Reads take the DataTable it returns and turn each DataRow into an
 * AlarmAndEventDetailInfo through the private DataRowToInfo mapper. The page, group and id readers
 * catch and log every exception through LoggingService and return what they had built so far, so
 * their callers never see an exception from the data layer or from a bad column value. The two
 * bulk inserts also log and report failure as false. Every other method, including the per-group
 * count map, has no catch. The class is static, holds no state and needs no call order.
 */
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Text;
using FenviDor.Services.Fs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;

namespace FenviDor.HMI.AlarmAndEventItems
{
    /// <summary>
    /// Nothing is cached here, so every call goes back to the data layer, and two reads can differ
    /// if the table changed between them.
    /// </summary>
    public static class AlarmAndEventDetailInfoBLL
    {
        /// <summary>
        /// 创建或更新报警通知项
        /// </summary>
        public static bool InsertOrUpdateAlarmAndEventInfo(AlarmAndEventDetailInfo info, bool isAdd)
        {
            // 保存配置，但不保存事件配置，因为事件配置是由运行程序的时候自动产生的数据。
            if (isAdd)
            {
                return AlarmAndEventInfoDAL.InsertInfo(info);
            }
            else
            {
                return AlarmAndEventInfoDAL.UpdateInfo(info);
            }
        }

        /// <summary>
        /// 批量保存报警通知项
        /// </summary>
        public static bool BulkInsertAlarmAndEventInfo(ConcurrentQueue<AlarmAndEventDetailInfo> alertAndEventInfos)
        {
            // Items are moved into a plain list so the DAL receives a single batch, while other
            // threads may keep enqueueing into the ConcurrentQueue.
            List<AlarmAndEventDetailInfo> toSave = new List<AlarmAndEventDetailInfo>();
            // An empty queue returns true at once without touching the database. Count is only a
            // snapshot, so items enqueued after this check are still taken by the loop below if
            // they arrive before it ends.
            if (alertAndEventInfos.Count > 0)
            {
                try
                {
                    // TryDequeue removes each item as it reads it, and the loop stops the first
                    // time the queue is empty. Example: a queue of 3 entries ends as toSave with 3
                    // entries and an empty queue. Once taken, items leave the queue whether or not
                    // the insert below succeeds.
                    while (alertAndEventInfos.TryDequeue(out AlarmAndEventDetailInfo info))
                    {
                        toSave.Add(info);
                    }
                    // The whole batch goes in one call. Any value BulkInsertInfo gives back is not
                    // inspected, so true below means only that no exception was thrown.
                    AlarmAndEventInfoDAL.BulkInsertInfo(toSave);
                }
                catch (Exception ex)
                {
                    LoggingService.Error("AlarmAndEventInfoBLL: Failed to insert all AlertAndEventItems.", ex);
                    // Failure is logged and reported as false rather than thrown. The items
                    // already taken from the queue exist only in the local toSave list, which goes
                    // out of scope here.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 批量保存报警通知项
        /// </summary>
        public static bool BulkInsertAlarmAndEventInfo(List<AlarmAndEventDetailInfo> alertAndEventInfos)
        {
            // The list is handed to the DAL as is, without copying. Count is read before the try,
            // so the argument must not be null. An empty list returns true without a DAL call.
            if (alertAndEventInfos.Count > 0)
            {
                try
                {
                    AlarmAndEventInfoDAL.BulkInsertInfo(alertAndEventInfos);
                }
                catch (Exception ex)
                {
                    LoggingService.Error("AlarmAndEventInfoBLL: Failed to insert all AlertAndEventItems.", ex);
                    // This overload reports failure the same way as the queue overload: it logs
                    // the exception and returns false.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 根据页号获取报警通知项
        /// </summary>
        public static List<AlarmAndEventDetailInfo> GetAlarmAndEventInfoByPageNum(int pageNum, int pageItemsCount, int groupId)
        {
            // The list is created before the try, so the method never returns null. It returns an
            // empty list when there are no rows or when the failure comes before the first row is
            // mapped.
            List<AlarmAndEventDetailInfo> infos = new List<AlarmAndEventDetailInfo>();
            try
            {
                // The data layer does the paging from pageNum, pageItemsCount and groupId. This
                // method only converts the rows it gets back, in the order they arrive.
                DataTable dataTable = AlarmAndEventInfoDAL.GetListByPageNum(pageNum, pageItemsCount, groupId);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        AlarmAndEventDetailInfo info = new AlarmAndEventDetailInfo();
                        // Each row gets a new object. If DataRowToInfo throws on some row, the
                        // rows already added stay in infos, and the catch lets that partial list
                        // be returned.
                        DataRowToInfo(info, row);
                        infos.Add(info);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged but not rethrown, so the caller cannot tell a failure from
                // an empty or short page.
                LoggingService.Error("AlarmAndEventInfoBLL: Failed to get all AlertAndEventItem by pageNum.", ex);
            }
            // The rows keep the table's order; no sorting is done here.
            return infos;
        }

        /// <summary>
        /// 根据Group获取报警通知项
        /// </summary>
        public static List<AlarmAndEventDetailInfo> GetAlarmAndEventInfoByGroupId(int groupId)
        {
            // This reader has the same shape as the paged reader, but the DAL returns every row of
            // the group.
            List<AlarmAndEventDetailInfo> infos = new List<AlarmAndEventDetailInfo>();
            try
            {
                DataTable dataTable = AlarmAndEventInfoDAL.GetListByGroupId(groupId);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        AlarmAndEventDetailInfo info = new AlarmAndEventDetailInfo();
                        DataRowToInfo(info, row);
                        infos.Add(info);
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the paged reader, the error is logged and the rows mapped before it are
                // still returned.
                LoggingService.Error("AlarmAndEventInfoBLL: Failed to get all AlertAndEventItem by group.", ex);
            }
            return infos;
        }

        /// <summary>
        /// 根据ID获取报警通知项
        /// </summary>
        public static AlarmAndEventDetailInfo GetAlarmAndEventInfoById(Guid id)
        {
            // A default object is built up front, so a non-null object comes back even when the id
            // is not found or the read fails.
            AlarmAndEventDetailInfo info = new AlarmAndEventDetailInfo();
            try
            {
                DataTable dataTable = AlarmAndEventInfoDAL.GetInfoById(id);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    // Only the first row is mapped; any further rows returned for the id are
                    // ignored.
                    DataRowToInfo(info, dataTable.Rows[0]);
                }
            }
            catch (Exception ex)
            {
                // If mapping fails partway, info keeps the columns set before the failing one, and
                // the rest keep the values of a new object.
                LoggingService.Error("AlarmAndEventInfoBLL: Failed to get AlertAndEventItem by id.", ex);
            }
            return info;
        }

        /// <summary>
        /// 获取当前最大的SN号
        /// </summary>
        public static int GetMaxSN()
        {
            // This is a pass-through with no catch, so data-layer exceptions reach the caller.
            return AlarmAndEventInfoDAL.GetMaxSN();
        }

        /// <summary>
        /// 根据组号获取当前组内总数
        /// </summary>
        public static int GetTotalCountByGroupId(int groupId)
        {
            // This is a pass-through with no catch; the count comes directly from the data layer.
            return AlarmAndEventInfoDAL.GetTotalCountByGroupId(groupId);
        }

        /// <summary>
        /// 获取每个组内的数量
        /// </summary>
        public static Dictionary<int, int> GetGroupIdAndCount()
        {
            // Unlike the readers above, this method has no try/catch, so a data-layer or
            // conversion exception reaches the caller.
            Dictionary<int, int> groupIdAndCountOfItems = new Dictionary<int, int>();
            // The method reads one row per group with GroupId and Count columns.
            DataTable dataTable = AlarmAndEventInfoDAL.GetCountOfEachGroup();
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    // A column that reads as null maps to 0. Example: rows (GroupId 0, Count 5)
                    // and (GroupId 3, Count 12) give the map {3: 12}.
                    int groupId = row["GroupId"] == null ? 0 : Convert.ToInt32(row["GroupId"]);
                    int count = row["Count"] == null ? 0 : Convert.ToInt32(row["Count"]);
                    // Rows whose group id is zero or negative are skipped, so such ids never
                    // appear as keys.
                    if (groupId > 0)
                    {
                        // Dictionary.Add throws ArgumentException if the same group id appears in
                        // two rows.
                        groupIdAndCountOfItems.Add(groupId, count);
                    }
                }
            }
            // The result is an empty dictionary, not null, when the table is null or has no rows.
            return groupIdAndCountOfItems;
        }

        /// <summary>
        /// 根据id获取报警通知项所在的行号
        /// </summary>
        public static int GetRowNumberById(Guid id)
        {
            // This is a pass-through. The data layer decides what the row number means, including
            // the value returned for an unknown id.
            return AlarmAndEventInfoDAL.GetRowNumberById(id);
        }

        /// <summary>
        /// 根据组号删除报警和通知项
        /// </summary>
        public static bool DeleteAlarmAndEventInfosByGroupId(int groupId)
        {
            // The DAL's flag is returned unchanged, and exceptions are not caught.
            return AlarmAndEventInfoDAL.DeleteByGroupId(groupId);
        }

        /// <summary>
        /// 根据id删除报警和通知项
        /// </summary>
        public static bool DeleteAlarmAndEventInfoById(Guid id)
        {
            // The DAL's flag is returned unchanged, and exceptions are not caught.
            return AlarmAndEventInfoDAL.DeleteById(id);
        }

        /// <summary>
        /// Copies one DataRow into info, column by column in a fixed order. Each column named here
        /// must exist in the row's table, because the DataRow indexer throws for an unknown column
        /// name. There is no catch: the first failing conversion stops the copy with earlier
        /// properties set and later ones unchanged, and the exception goes to the calling reader.
        /// </summary>
        private static void DataRowToInfo(AlarmAndEventDetailInfo info, DataRow row)
        {
            // Id has no fallback. Guid.Parse throws FormatException unless the column's text is a
            // GUID.
            info.Id = Guid.Parse(row["Id"].ToString());
            // The rest of the method follows one pattern: a value that reads as null falls back to
            // 0, empty text or false, and any other value goes through Convert to the property's
            // type.
            info.SN = row["SN"] == null ? 0 : Convert.ToInt32(row["SN"]);
            // The eight LanguageText columns are read as text. A database NULL comes back as
            // DBNull, whose ToString is empty, so it also yields empty text.
            info.LanguageTextA = row["LanguageTextA"] == null ? "" : row["LanguageTextA"].ToString();
            info.LanguageTextB = row["LanguageTextB"] == null ? "" : row["LanguageTextB"].ToString();
            info.LanguageTextC = row["LanguageTextC"] == null ? "" : row["LanguageTextC"].ToString();
            info.LanguageTextD = row["LanguageTextD"] == null ? "" : row["LanguageTextD"].ToString();
            info.LanguageTextE = row["LanguageTextE"] == null ? "" : row["LanguageTextE"].ToString();
            info.LanguageTextF = row["LanguageTextF"] == null ? "" : row["LanguageTextF"].ToString();
            info.LanguageTextG = row["LanguageTextG"] == null ? "" : row["LanguageTextG"].ToString();
            info.LanguageTextH = row["LanguageTextH"] == null ? "" : row["LanguageTextH"].ToString();
            // GroupId is read as a plain int with 0 as fallback. Unlike GetGroupIdAndCount, this
            // keeps a group id of 0 or below as it is.
            info.GroupId = row["GroupId"] == null ? 0 : Convert.ToInt32(row["GroupId"]);
            // UrgencyLevel stays raw text and is not parsed into any type.
            info.UrgencyLevel = row["UrgencyLevel"] == null ? "" : row["UrgencyLevel"].ToString();
            // This starts the first condition block. The Second and Third blocks below repeat its
            // columns, except that only First and Second have a CombineLogic column.
            info.FirstConditionAddressType = row["FirstConditionAddressType"] == null ? "" : row["FirstConditionAddressType"].ToString();
            info.FirstDataType = row["FirstDataType"] == null ? "" : row["FirstDataType"].ToString();
            info.FirstConditionMainAddress = row["FirstConditionMainAddress"] == null ? "" : row["FirstConditionMainAddress"].ToString();
            // Sub-address columns go through Convert.ToUInt32, which throws OverflowException for
            // a negative stored value such as -1.
            info.FirstConditionSubAddress = row["FirstConditionSubAddress"] == null ? 0 : Convert.ToUInt32(row["FirstConditionSubAddress"]);
            info.FirstConditionLogic = row["FirstConditionLogic"] == null ? "" : row["FirstConditionLogic"].ToString();
            info.FirstConditionA = row["FirstConditionA"] == null ? "" : row["FirstConditionA"].ToString();
            info.FirstConditionASubAddress = row["FirstConditionASubAddress"] == null ? 0 : Convert.ToUInt32(row["FirstConditionASubAddress"]);
            info.FirstConditionB = row["FirstConditionB"] == null ? "" : row["FirstConditionB"].ToString();
            info.FirstConditionBSubAddress = row["FirstConditionBSubAddress"] == null ? 0 : Convert.ToUInt32(row["FirstConditionBSubAddress"]);
            info.FirstCombineLogic = row["FirstCombineLogic"] == null ? "" : row["FirstCombineLogic"].ToString();
            info.SecondConditionAddressType = row["SecondConditionAddressType"] == null ? "" : row["SecondConditionAddressType"].ToString();
            info.SecondDataType = row["SecondDataType"] == null ? "" : row["SecondDataType"].ToString();
            info.SecondConditionMainAddress = row["SecondConditionMainAddress"] == null ? "" : row["SecondConditionMainAddress"].ToString();
            info.SecondConditionSubAddress = row["SecondConditionSubAddress"] == null ? 0 : Convert.ToUInt32(row["SecondConditionSubAddress"]);
            info.SecondConditionLogic = row["SecondConditionLogic"] == null ? "" : row["SecondConditionLogic"].ToString();
            info.SecondConditionA = row["SecondConditionA"] == null ? "" : row["SecondConditionA"].ToString();
            info.SecondConditionASubAddress = row["SecondConditionASubAddress"] == null ? 0 : Convert.ToUInt32(row["SecondConditionASubAddress"]);
            info.SecondConditionB = row["SecondConditionB"] == null ? "" : row["SecondConditionB"].ToString();
            info.SecondConditionBSubAddress = row["SecondConditionBSubAddress"] == null ? 0 : Convert.ToUInt32(row["SecondConditionBSubAddress"]);
            info.SecondCombineLogic = row["SecondCombineLogic"] == null ? "" : row["SecondCombineLogic"].ToString();
            info.ThirdConditionAddressType = row["ThirdConditionAddressType"] == null ? "" : row["ThirdConditionAddressType"].ToString();
            info.ThirdDataType = row["ThirdDataType"] == null ? "" : row["ThirdDataType"].ToString();
            info.ThirdConditionMainAddress = row["ThirdConditionMainAddress"] == null ? "" : row["ThirdConditionMainAddress"].ToString();
            info.ThirdConditionSubAddress = row["ThirdConditionSubAddress"] == null ? 0 : Convert.ToUInt32(row["ThirdConditionSubAddress"]);
            info.ThirdConditionLogic = row["ThirdConditionLogic"] == null ? "" : row["ThirdConditionLogic"].ToString();
            info.ThirdConditionA = row["ThirdConditionA"] == null ? "" : row["ThirdConditionA"].ToString();
            info.ThirdConditionASubAddress = row["ThirdConditionASubAddress"] == null ? 0 : Convert.ToUInt32(row["ThirdConditionASubAddress"]);
            info.ThirdConditionB = row["ThirdConditionB"] == null ? "" : row["ThirdConditionB"].ToString();
            info.ThirdConditionBSubAddress = row["ThirdConditionBSubAddress"] == null ? 0 : Convert.ToUInt32(row["ThirdConditionBSubAddress"]);
            // Convert.ToBoolean accepts a stored bool, a number where any nonzero value is true,
            // or the text True or False in any case. Other text throws FormatException.
            info.IsBuzzer = row["IsBuzzer"] == null ? false : Convert.ToBoolean(row["IsBuzzer"]);
            info.IsOverTime = row["IsOverTime"] == null ? false : Convert.ToBoolean(row["IsOverTime"]);
            // Duration is read as an int with 0 as fallback; nothing here fixes its unit.
            info.Duration = row["Duration"] == null ? 0 : Convert.ToInt32(row["Duration"]);
            // The Trigger block holds macro, popup window, bit address and word address, each with
            // its own Use flag. The Confirm and Recover blocks below use the same layout.
            info.TriggerUseMacro = row["TriggerUseMacro"] == null ? false : Convert.ToBoolean(row["TriggerUseMacro"]);
            info.TriggerMacro = row["TriggerMacro"] == null ? "" : row["TriggerMacro"].ToString();
            info.TriggerUsePopupWindow = row["TriggerUsePopupWindow"] == null ? false : Convert.ToBoolean(row["TriggerUsePopupWindow"]);
            info.TriggerPopupWindow = row["TriggerPopupWindow"] == null ? "" : row["TriggerPopupWindow"].ToString();
            info.TriggerUseBitAddress = row["TriggerUseBitAddress"] == null ? false : Convert.ToBoolean(row["TriggerUseBitAddress"]);
            info.TriggerBitMainAddress = row["TriggerBitMainAddress"] == null ? "" : row["TriggerBitMainAddress"].ToString();
            info.TriggerBitSubAddress = row["TriggerBitSubAddress"] == null ? 0 : Convert.ToUInt32(row["TriggerBitSubAddress"]);
            info.TriggerBitValue = row["TriggerBitValue"] == null ? "" : row["TriggerBitValue"].ToString();
            info.TriggerUseWordAddress = row["TriggerUseWordAddress"] == null ? false : Convert.ToBoolean(row["TriggerUseWordAddress"]);
            info.TriggerDataType = row["TriggerDataType"] == null ? "" : row["TriggerDataType"].ToString();
            info.TriggerWordMainAddress = row["TriggerWordMainAddress"] == null ? "" : row["TriggerWordMainAddress"].ToString();
            info.TriggerWordSubAddress = row["TriggerWordSubAddress"] == null ? 0 : Convert.ToUInt32(row["TriggerWordSubAddress"]);
            // Word values are read as double, so a stored integer such as 100 becomes 100.0.
            info.TriggerWordValue = row["TriggerWordValue"] == null ? 0 : Convert.ToDouble(row["TriggerWordValue"]);
            info.ConfirmUseMacro = row["ConfirmUseMacro"] == null ? false : Convert.ToBoolean(row["ConfirmUseMacro"]);
            info.ConfirmMacro = row["ConfirmMacro"] == null ? "" : row["ConfirmMacro"].ToString();
            info.ConfirmUsePopupWindow = row["ConfirmUsePopupWindow"] == null ? false : Convert.ToBoolean(row["ConfirmUsePopupWindow"]);
            info.ConfirmPopupWindow = row["ConfirmPopupWindow"] == null ? "" : row["ConfirmPopupWindow"].ToString();
            info.ConfirmUseBitAddress = row["ConfirmUseBitAddress"] == null ? false : Convert.ToBoolean(row["ConfirmUseBitAddress"]);
            info.ConfirmBitMainAddress = row["ConfirmBitMainAddress"] == null ? "" : row["ConfirmBitMainAddress"].ToString();
            info.ConfirmBitSubAddress = row["ConfirmBitSubAddress"] == null ? 0 : Convert.ToUInt32(row["ConfirmBitSubAddress"]);
            info.ConfirmBitValue = row["ConfirmBitValue"] == null ? "" : row["ConfirmBitValue"].ToString();
            info.ConfirmUseWordAddress = row["ConfirmUseWordAddress"] == null ? false : Convert.ToBoolean(row["ConfirmUseWordAddress"]);
            info.ConfirmDataType = row["ConfirmDataType"] == null ? "" : row["ConfirmDataType"].ToString();
            info.ConfirmWordMainAddress = row["ConfirmWordMainAddress"] == null ? "" : row["ConfirmWordMainAddress"].ToString();
            info.ConfirmWordSubAddress = row["ConfirmWordSubAddress"] == null ? 0 : Convert.ToUInt32(row["ConfirmWordSubAddress"]);
            info.ConfirmWordValue = row["ConfirmWordValue"] == null ? 0 : Convert.ToDouble(row["ConfirmWordValue"]);
            info.RecoverUseMacro = row["RecoverUseMacro"] == null ? false : Convert.ToBoolean(row["RecoverUseMacro"]);
            info.RecoverMacro = row["RecoverMacro"] == null ? "" : row["RecoverMacro"].ToString();
            info.RecoverUsePopupWindow = row["RecoverUsePopupWindow"] == null ? false : Convert.ToBoolean(row["RecoverUsePopupWindow"]);
            info.RecoverPopupWindow = row["RecoverPopupWindow"] == null ? "" : row["RecoverPopupWindow"].ToString();
            info.RecoverUseBitAddress = row["RecoverUseBitAddress"] == null ? false : Convert.ToBoolean(row["RecoverUseBitAddress"]);
            info.RecoverBitMainAddress = row["RecoverBitMainAddress"] == null ? "" : row["RecoverBitMainAddress"].ToString();
            info.RecoverBitSubAddress = row["RecoverBitSubAddress"] == null ? 0 : Convert.ToUInt32(row["RecoverBitSubAddress"]);
            info.RecoverBitValue = row["RecoverBitValue"] == null ? "" : row["RecoverBitValue"].ToString();
            info.RecoverUseWordAddress = row["RecoverUseWordAddress"] == null ? false : Convert.ToBoolean(row["RecoverUseWordAddress"]);
            info.RecoverDataType = row["RecoverDataType"] == null ? "" : row["RecoverDataType"].ToString();
            info.RecoverWordMainAddress = row["RecoverWordMainAddress"] == null ? "" : row["RecoverWordMainAddress"].ToString();
            info.RecoverWordSubAddress = row["RecoverWordSubAddress"] == null ? 0 : Convert.ToUInt32(row["RecoverWordSubAddress"]);
            info.RecoverWordValue = row["RecoverWordValue"] == null ? 0 : Convert.ToDouble(row["RecoverWordValue"]);
            // Enum.Parse takes a member name or a numeric string and throws ArgumentException for
            // text that matches neither. The fallback for a null value is TextUsingType.TextLib.
            info.UsingType = row["TextUsingType"] == null ? TextUsingType.TextLib : (TextUsingType)Enum.Parse(typeof(TextUsingType), row["TextUsingType"].ToString());
            // The text is also checked for emptiness here, so a database NULL, whose DBNull text
            // is empty, yields Guid.Empty instead of reaching new Guid, which throws on empty
            // text.
            info.TextLibId = row["TextLibId"] == null || string.Empty.Equals(row["TextLibId"].ToString()) ? Guid.Empty : new Guid(row["TextLibId"].ToString());
            // The same empty-text check runs before int.Parse. For example, empty text gives 0 and
            // "7" gives 7, while non-numeric text throws FormatException.
            info.TextStatusId = row["TextStatusId"] == null || string.Empty.Equals(row["TextStatusId"].ToString()) ? 0 : int.Parse(row["TextStatusId"].ToString());
            info.TableId = row["TableId"] == null || string.Empty.Equals(row["TableId"].ToString()) ? 0 : int.Parse(row["TableId"].ToString());
            // An empty value falls back to VariableType.Constant. Other text must name a
            // VariableType member.
            info.StringIdType = row["StringIdType"] == null || string.Empty.Equals(row["StringIdType"].ToString()) ? VariableType.Constant : (VariableType)Enum.Parse(typeof(VariableType), row["StringIdType"].ToString());
            info.StringId = row["StringId"] == null || string.Empty.Equals(row["StringId"].ToString()) ? 0 : int.Parse(row["StringId"].ToString());
            // These two use ?. instead of a fallback, so a null value stays null while a DBNull
            // value becomes empty text.
            info.StringIdAddress = row["StringIdAddress"]?.ToString();
            info.BackgroundColor = row["BackgroundColor"]?.ToString();
            // The Before, After and Restore blocks share one layout: print flag, email flag, a
            // group serial id with the empty-text check, a content-as-title flag, and email title
            // and content.
            info.BeforeActionIsPrint = row["BeforeActionIsPrint"] == null ? false : Convert.ToBoolean(row["BeforeActionIsPrint"]);
            info.BeforeActionIsTriggerEmail = row["BeforeActionIsTriggerEmail"] == null ? false : Convert.ToBoolean(row["BeforeActionIsTriggerEmail"]);
            info.BeforeActionGroupSerialId = row["BeforeActionGroupSerialId"] == null || string.Empty.Equals(row["BeforeActionGroupSerialId"].ToString()) ? 0 : int.Parse(row["BeforeActionGroupSerialId"].ToString());
            info.BeforeActionUseContentAsTitle = row["BeforeActionUseContentAsTitle"] == null ? false : Convert.ToBoolean(row["BeforeActionUseContentAsTitle"]);
            info.BeforeActionEmailTitle = row["BeforeActionEmailTitle"] == null ? "" : row["BeforeActionEmailTitle"].ToString();
            info.BeforeActionEmailContent = row["BeforeActionEmailContent"] == null ? "" : row["BeforeActionEmailContent"].ToString();
            info.AfterActionIsPrint = row["AfterActionIsPrint"] == null ? false : Convert.ToBoolean(row["AfterActionIsPrint"]);
            info.AfterActionIsTriggerEmail = row["AfterActionIsTriggerEmail"] == null ? false : Convert.ToBoolean(row["AfterActionIsTriggerEmail"]);
            info.AfterActionGroupSerialId = row["AfterActionGroupSerialId"] == null || string.Empty.Equals(row["AfterActionGroupSerialId"].ToString()) ? 0 : int.Parse(row["AfterActionGroupSerialId"].ToString());
            info.AfterActionUseContentAsTitle = row["AfterActionUseContentAsTitle"] == null ? false : Convert.ToBoolean(row["AfterActionUseContentAsTitle"]);
            info.AfterActionEmailTitle = row["AfterActionEmailTitle"] == null ? "" : row["AfterActionEmailTitle"].ToString();
            info.AfterActionEmailContent = row["AfterActionEmailContent"] == null ? "" : row["AfterActionEmailContent"].ToString();
            info.RestoreActionIsPrint = row["RestoreActionIsPrint"] == null ? false : Convert.ToBoolean(row["RestoreActionIsPrint"]);
            info.RestoreActionIsTriggerEmail = row["RestoreActionIsTriggerEmail"] == null ? false : Convert.ToBoolean(row["RestoreActionIsTriggerEmail"]);
            info.RestoreActionGroupSerialId = row["RestoreActionGroupSerialId"] == null || string.Empty.Equals(row["RestoreActionGroupSerialId"].ToString()) ? 0 : int.Parse(row["RestoreActionGroupSerialId"].ToString());
            info.RestoreActionUseContentAsTitle = row["RestoreActionUseContentAsTitle"] == null ? false : Convert.ToBoolean(row["RestoreActionUseContentAsTitle"]);
            info.RestoreActionEmailTitle = row["RestoreActionEmailTitle"] == null ? "" : row["RestoreActionEmailTitle"].ToString();
            info.RestoreActionEmailContent = row["RestoreActionEmailContent"] == null ? "" : row["RestoreActionEmailContent"].ToString();
            info.CloseWindowWhenRestore = row["CloseWindowWhenRestore"] == null ? false : Convert.ToBoolean(row["CloseWindowWhenRestore"]);
            //声音
            info.IsSong = row["IsSong"] == null ? false : Convert.ToBoolean(row["IsSong"]);
            // AudioFileId uses the same empty-text check as TextLibId and yields Guid.Empty when
            // unset.
            info.AudioFileId = row["AudioFileId"] == null || string.Empty.Equals(row["AudioFileId"].ToString()) ? Guid.Empty : new Guid(row["AudioFileId"].ToString());
            info.IsLoop = row["IsLoop"] == null ? false : Convert.ToBoolean(row["IsLoop"]);
            // Each address slot reads a flag and an index-information text as a pair. The two are
            // stored independently and not checked against each other here.
            info.FirstUseAddressReference = row["FirstUseAddressReference"] == null ? false : Convert.ToBoolean(row["FirstUseAddressReference"]);
            info.FirstIndexInformation = row["FirstIndexInformation"] == null ? "" : row["FirstIndexInformation"].ToString();
            info.SecondUseAddressReference = row["SecondUseAddressReference"] == null ? false : Convert.ToBoolean(row["SecondUseAddressReference"]);
            info.SecondIndexInformation = row["SecondIndexInformation"] == null ? "" : row["SecondIndexInformation"].ToString();
            info.ThirdUseAddressReference = row["ThirdUseAddressReference"] == null ? false : Convert.ToBoolean(row["ThirdUseAddressReference"]);
            info.ThirdIndexInformation = row["ThirdIndexInformation"] == null ? "" : row["ThirdIndexInformation"].ToString();
            info.TriggerBitUseAddressReference = row["TriggerBitUseAddressReference"] == null ? false : Convert.ToBoolean(row["TriggerBitUseAddressReference"]);
            info.TriggerBitIndexInformation = row["TriggerBitIndexInformation"] == null ? "" : row["TriggerBitIndexInformation"].ToString();
            info.ConfirmBitUseAddressReference = row["ConfirmBitUseAddressReference"] == null ? false : Convert.ToBoolean(row["ConfirmBitUseAddressReference"]);
            info.ConfirmBitIndexInformation = row["ConfirmBitIndexInformation"] == null ? "" : row["ConfirmBitIndexInformation"].ToString();
            info.RecoverBitUseAddressReference = row["RecoverBitUseAddressReference"] == null ? false : Convert.ToBoolean(row["RecoverBitUseAddressReference"]);
            info.RecoverBitIndexInformation = row["RecoverBitIndexInformation"] == null ? "" : row["RecoverBitIndexInformation"].ToString();

            // These are the word-address reference pairs for the Trigger, Confirm and Recover word
            // slots, read separately from the bit pairs above.
            info.TriggerWordUseAddressReference = row["TriggerWordUseAddressReference"] == null ? false : Convert.ToBoolean(row["TriggerWordUseAddressReference"]);
            info.TriggerWordIndexInformation = row["TriggerWordIndexInformation"] == null ? "" : row["TriggerWordIndexInformation"].ToString();
            info.ConfirmWordUseAddressReference = row["ConfirmWordUseAddressReference"] == null ? false : Convert.ToBoolean(row["ConfirmWordUseAddressReference"]);
            info.ConfirmWordIndexInformation = row["ConfirmWordIndexInformation"] == null ? "" : row["ConfirmWordIndexInformation"].ToString();
            info.RecoverWordUseAddressReference = row["RecoverWordUseAddressReference"] == null ? false : Convert.ToBoolean(row["RecoverWordUseAddressReference"]);
            info.RecoverWordIndexInformation = row["RecoverWordIndexInformation"] == null ? "" : row["RecoverWordIndexInformation"].ToString();
            // Each offset pair is a Use flag and an int offset per slot, falling back to false and
            // 0.
            info.TriggerBitUseOffset = row["TriggerBitUseOffset"] == null ? false : Convert.ToBoolean(row["TriggerBitUseOffset"]);
            info.TriggerBitOffset = row["TriggerBitOffset"] == null ? 0 : Convert.ToInt32(row["TriggerBitOffset"]);
            info.TriggerWordUseOffset = row["TriggerWordUseOffset"] == null ? false : Convert.ToBoolean(row["TriggerWordUseOffset"]);
            info.TriggerWordOffset = row["TriggerWordOffset"] == null ? 0 : Convert.ToInt32(row["TriggerWordOffset"]);
            info.ConfirmBitUseOffset = row["ConfirmBitUseOffset"] == null ? false : Convert.ToBoolean(row["ConfirmBitUseOffset"]);
            info.ConfirmBitOffset = row["ConfirmBitOffset"] == null ? 0 : Convert.ToInt32(row["ConfirmBitOffset"]);
            info.ConfirmWordUseOffset = row["ConfirmWordUseOffset"] == null ? false : Convert.ToBoolean(row["ConfirmWordUseOffset"]);
            info.ConfirmWordOffset = row["ConfirmWordOffset"] == null ? 0 : Convert.ToInt32(row["ConfirmWordOffset"]);
            info.RecoverBitUseOffset = row["RecoverBitUseOffset"] == null ? false : Convert.ToBoolean(row["RecoverBitUseOffset"]);
            info.RecoverBitOffset = row["RecoverBitOffset"] == null ? 0 : Convert.ToInt32(row["RecoverBitOffset"]);
            info.RecoverWordUseOffset = row["RecoverWordUseOffset"] == null ? false : Convert.ToBoolean(row["RecoverWordUseOffset"]);
            info.RecoverWordOffset = row["RecoverWordOffset"] == null ? 0 : Convert.ToInt32(row["RecoverWordOffset"]);
            info.FirstUseOffset = row["FirstUseOffset"] == null ? false : Convert.ToBoolean(row["FirstUseOffset"]);
            info.FirstOffset = row["FirstOffset"] == null ? 0 : Convert.ToInt32(row["FirstOffset"]);
            info.SecondUseOffset = row["SecondUseOffset"] == null ? false : Convert.ToBoolean(row["SecondUseOffset"]);
            info.SecondOffset = row["SecondOffset"] == null ? 0 : Convert.ToInt32(row["SecondOffset"]);
            info.ThirdUseOffset = row["ThirdUseOffset"] == null ? false : Convert.ToBoolean(row["ThirdUseOffset"]);
            info.ThirdOffset = row["ThirdOffset"] == null ? 0 : Convert.ToInt32(row["ThirdOffset"]);
            // The StringId address settings use the same flag, text and offset fallbacks as the
            // other slots.
            info.StringIdUseAddressReference = row["StringIdUseAddressReference"] == null ? false : Convert.ToBoolean(row["StringIdUseAddressReference"]);
            info.StringIdAddressIndexInformation = row["StringIdAddressIndexInformation"] == null ? string.Empty : row["StringIdAddressIndexInformation"].ToString();
            info.StringIdAddressUseOffset = row["StringIdAddressUseOffset"] == null ? false : Convert.ToBoolean(row["StringIdAddressUseOffset"]);
            info.StringIdAddressOffset = row["StringIdAddressOffset"] == null ? 0 : Convert.ToInt32(row["StringIdAddressOffset"]);
            // The index position is read as an int and falls back to 0.
            info.StringIdAddressIndexPosition = row["StringIdAddressIndexPosition"] == null ? 0 : Convert.ToInt32(row["StringIdAddressIndexPosition"]);
            info.IsLanguageIndependent = row["IsLanguageIndependent"] == null ? false : Convert.ToBoolean(row["IsLanguageIndependent"]);

            // Each of the three condition slots gets a type text, a bit offset and a
            // negative-logic flag.
            info.FirstConditionType = row["FirstConditionType"] == null ? string.Empty : row["FirstConditionType"].ToString();
            info.FirstBitOffset = row["FirstBitOffset"] == null ? 0 : Convert.ToInt32(row["FirstBitOffset"]);
            info.FirstIsNegativeLogic = row["FirstIsNegativeLogic"] == null ? false : Convert.ToBoolean(row["FirstIsNegativeLogic"]);
            info.SecondConditionType = row["SecondConditionType"] == null ? string.Empty : row["SecondConditionType"].ToString();
            info.SecondBitOffset = row["SecondBitOffset"] == null ? 0 : Convert.ToInt32(row["SecondBitOffset"]);
            info.SecondIsNegativeLogic = row["SecondIsNegativeLogic"] == null ? false : Convert.ToBoolean(row["SecondIsNegativeLogic"]);
            info.ThirdConditionType = row["ThirdConditionType"] == null ? string.Empty : row["ThirdConditionType"].ToString();
            info.ThirdBitOffset = row["ThirdBitOffset"] == null ? 0 : Convert.ToInt32(row["ThirdBitOffset"]);
            info.ThirdIsNegativeLogic = row["ThirdIsNegativeLogic"] == null ? false : Convert.ToBoolean(row["ThirdIsNegativeLogic"]);
            // The last group is a byte-reference flag with a word offset for each condition slot,
            // and nothing after it reads the row.
            info.FirstUseByteReference = row["FirstUseByteReference"] == null ? false : Convert.ToBoolean(row["FirstUseByteReference"]);
            info.FirstWordOffset = row["FirstWordOffset"] == null ? 0 : Convert.ToInt32(row["FirstWordOffset"]);
            info.SecondUseByteReference = row["SecondUseByteReference"] == null ? false : Convert.ToBoolean(row["SecondUseByteReference"]);
            info.SecondWordOffset = row["SecondWordOffset"] == null ? 0 : Convert.ToInt32(row["SecondWordOffset"]);
            info.ThirdUseByteReference = row["ThirdUseByteReference"] == null ? false : Convert.ToBoolean(row["ThirdUseByteReference"]);
            info.ThirdWordOffset = row["ThirdWordOffset"] == null ? 0 : Convert.ToInt32(row["ThirdWordOffset"]);
        }
    }
}
