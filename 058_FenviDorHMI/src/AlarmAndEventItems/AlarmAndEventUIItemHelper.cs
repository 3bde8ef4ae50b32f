/*
 * Converts alarm-and-event records from AlarmAndEventDetailInfoBLL into AlertAndEventItem objects
 * for the UI, and converts items back through AlarmAndEventDetailInfoConverter before handing them
 * to the BLL to store. Each method catches any exception and logs it through LoggingService, so
 * callers get a default result instead of an exception. The list readers return null, not an empty
 * list, when nothing is found or a call fails. A single-item save also queues an alert-and-event
 * build item and sets the DAL cache to null; the bulk save and the migration do neither. The
 * migration numbers the items held in a file configuration, bulk inserts them, and then rewrites
 * the file.
 */
using System.Collections.Generic;
using FenviDor.DBModel;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.DAL;
using FenviDor.Hmi.Services;
using FenviDor.Asynchronous;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.HMI.AlarmAndEventItems
{
    public static class AlarmAndEventUIItemHelper
    {
        /// <summary>
        /// Fetches one page of a group's records and converts each one. Both pageNum and
        /// pageItemsCount must be positive, or the query is skipped and null is returned. Records
        /// that the converter turns into null are left out, so a page can hold fewer than
        /// pageItemsCount items.
        /// </summary>
        public static List<AlertAndEventItem> GetAlarmAndEventItems(int pageNum, int pageItemsCount, int groupdId)
        {
            List<AlertAndEventItem> itemList = null;
            try
            {
                if (pageNum > 0 && pageItemsCount > 0)
                {
                    var alertAndEventInfo = AlarmAndEventDetailInfoBLL.GetAlarmAndEventInfoByPageNum(pageNum, pageItemsCount, groupdId);
                    // The null-conditional comparison is false for a null list as well as an empty
                    // one, so in both cases itemList stays null rather than becoming an empty
                    // list.
                    if (alertAndEventInfo?.Count > 0)
                    {
                        itemList = new List<AlertAndEventItem>();
                        alertAndEventInfo.ForEach(info =>
                        {
                            var item = AlarmAndEventDetailInfoConverter.ConvertAlarmAndEventInfoToItem(info);
                            if (item != null)
                            {
                                itemList.Add(item);
                            }
                        });
                    }
                }
            }
            catch (System.Exception exception)
            {
                LoggingService.Error("AlarmAndEventItemsHelper:Failed to get all AlertAndEventItem by pageNum and group.", exception);
            }

            return itemList;
        }

        /// <summary>
        /// Loads every record of the group in one call and reports progress while converting the
        /// records one by one.
        /// </summary>
        public static List<AlertAndEventItem> GetAlarmAndEventItems(int groupdId, IProgressMonitor progress)
        {
            List<AlertAndEventItem> itemList = null;
            try
            {
                var alertAndEventInfo = AlarmAndEventDetailInfoBLL.GetAlarmAndEventInfoByGroupId(groupdId);
                if (alertAndEventInfo?.Count > 0)
                {
                    itemList = new List<AlertAndEventItem>();
                    var progressNum = 1;
                    var total = alertAndEventInfo.Count;
                    alertAndEventInfo.ForEach(info =>
                    {
                        var item = AlarmAndEventDetailInfoConverter.ConvertAlarmAndEventInfoToItem(info);
                        if (item != null)
                        {
                            itemList.Add(item);
                        }
                        // Progress advances for every record, whether or not it converts: with 4
                        // records it reads 0.25, 0.5, 0.75 and then 1.0. The cast to double avoids
                        // integer division, which would give 0 until the last record.
                        progress.Progress = (double)progressNum / total;
                        progressNum++;
                    });
                }
            }
            catch (System.Exception exception)
            {
                LoggingService.Error("AlarmAndEventItemsHelper:Failed to get all AlertAndEventItem by group.", exception);
            }

            return itemList;
        }

        public static AlertAndEventItem GetAlarmAndEventItemsById(System.Guid id)
        {
            AlertAndEventItem item = null;
            try
            {
                var alertAndEventInfo = AlarmAndEventDetailInfoBLL.GetAlarmAndEventInfoById(id);
                // A record whose Id differs from the requested id is treated as not found, so item
                // stays null.
                if (alertAndEventInfo != null && alertAndEventInfo.Id == id)
                {
                    item = AlarmAndEventDetailInfoConverter.ConvertAlarmAndEventInfoToItem(alertAndEventInfo);
                }
            }
            catch (System.Exception exception)
            {
                LoggingService.Error("AlarmAndEventItemsHelper:Failed to get AlertAndEventItem by pageNum and group.", exception);
            }

            return item;
        }
        /// <summary>
        /// isAdd is passed to the BLL to choose between insert and update, and it also picks the
        /// wording of the perf-log entry.
        /// </summary>
        public static bool SaveAlarmAndEventItem(AlertAndEventItem item, bool isAdd)
        {
            try
            {
                var info = AlarmAndEventDetailInfoConverter.ConvertAlarmAndEventItemToInfo(item);
                if (info != null)
                {
                    var result = AlarmAndEventDetailInfoBLL.InsertOrUpdateAlarmAndEventInfo(info, isAdd);
                    if (isAdd)
                    {
                        PerfLog.AddPerfLog("Create AlarmAndEventItem : " + item.Id.ToString());
                    }
                    else
                    {
                        PerfLog.AddPerfLog("Update AlarmAndEventItem : " + item.Id.ToString());
                    }

                    // After a converted item is saved, an alert-and-event build is queued and the
                    // DAL's shared cache is set to null, whatever value result holds.
                    BuildQueueService.AddBuildItem(Hmi.Services.BuildItemType.AlertAndEvent);
                    AlarmAndEventInfoDAL.AlarmAndEventDataCache = null;

                    return result;
                }
            }
            catch (System.Exception exception)
            {
                LoggingService.Error("AlarmAndEventItemsHelper:Failed to insert or update AlertAndEventItem.", exception);
            }

            return true;
        }

        /// <summary>
        /// Converts every item and stores them all in one bulk insert call. Items the converter
        /// returns null for are dropped, and a null or empty list makes no call.
        /// </summary>
        public static bool SaveAllAlarmAndEventItems(List<AlertAndEventItem> itemList)
        {
            try
            {
                List<AlarmAndEventDetailInfo> infoList = new List<AlarmAndEventDetailInfo>();
                if (itemList?.Count > 0)
                {
                    itemList.ForEach(item =>
                    {
                        var info = AlarmAndEventDetailInfoConverter.ConvertAlarmAndEventItemToInfo(item);
                        if (info != null)
                        {
                            infoList.Add(info);
                        }
                    });

                    AlarmAndEventDetailInfoBLL.BulkInsertAlarmAndEventInfo(infoList);
                }
            }
            catch (System.Exception exception)
            {
                LoggingService.Error("AlarmAndEventItemsHelper:Failed to insert or update AlertAndEventItem.", exception);
            }

            return true;
        }

        /// <summary>
        /// Moves file-held items into the database, then keeps only the items that failed to
        /// convert in the file copy and saves it.
        /// </summary>
        public static void MigrateItemsFromFileToDb(AlertAndEventConfigInfo config)
        {
            try
            {
                if (config?.AlertAndEventItems?.Count > 0)
                {
                    // SN is assigned in file order before conversion, so three items get 1, 2 and
                    // 3 even when the second fails to convert.
                    var sn = 1;
                    List<AlarmAndEventDetailInfo> list = new List<AlarmAndEventDetailInfo>();
                    var failedItems = new List<AlertAndEventItem>();
                    config.AlertAndEventItems.ForEach(item =>
                    {
                        try
                        {
                            item.SN = sn++;
                            var info = AlarmAndEventDetailInfoConverter.ConvertAlarmAndEventItemToInfo(item);
                            if (info != null)
                            {
                                list.Add(info);
                            }
                            else
                            {
                                failedItems.Add(item);
                            }
                        }
                        catch (System.Exception exception)
                        {
                            LoggingService.Error("AlarmAndEventItemsHelper:Failed to convert AlarmAndEventItem from file to info.", exception);
                        }
                    });

                    // The migrated items are removed from the file and it is saved only if this
                    // insert succeeds. A failed insert leaves the file items in place.
                    if (!AlarmAndEventDetailInfoBLL.BulkInsertAlarmAndEventInfo(list))
                    {
                        return;
                    }
                    config.AlertAndEventItems.Clear();
                    config.AlertAndEventItems.AddRange(failedItems);
                    config.Save();
                }
            }
            catch (System.Exception exception)
            {
                LoggingService.Error("AlarmAndEventItemsHelper:Failed to migrate all AlarmAndEventItem from file to database.", exception);
            }
        }
    }
}
