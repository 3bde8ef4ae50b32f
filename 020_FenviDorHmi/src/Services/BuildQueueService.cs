/*
 * Keeps a static, keyed set of pending build items; a build thread takes the highest-priority one,
 * processes it and removes it. Items are accepted only while IsBuildThreadRunning is true. A key
 * is the unique id when one is given, otherwise the item type name. Adding an existing key
 * replaces the older entry with one that has a newer CreatedTime, and RemoveBuildItem uses that
 * time to keep an entry re-added while the older one was being processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace FenviDor.Hmi.Services
{
    public class BuildQueueService
    {
        public static bool IsBuildThreadRunning
        {
            get;
            set;
        }

        private static Dictionary<string, BuildItem> buildItemDict = new Dictionary<string, BuildItem>();

        public static bool HasTask
        {
            // False whenever the build thread is not marked as running, even if items are still
            // stored.
            get { return IsBuildThreadRunning && buildItemDict.Count > 0; }
        }

        public static bool IsBusy
        {
            get;
            set;
        }

        public static void AddBuildItem(BuildItemType buildItemType, Guid? uniqueId = null, int priority = 0)
        {
            var retryCount = 3;
            while (!AddBuildItemInner(buildItemType, uniqueId, priority))
            {
                if (--retryCount > 0)
                {
                    break;
                }
                Thread.Sleep(5000);
            }
        }

        public static BuildItem GetBuildItem()
        {
            BuildItem buildItem = null;
            if (buildItemDict.Values.Count > 0)
            {
                buildItem = buildItemDict.Values.First();
                // The strict greater-than keeps the first item enumerated when several share the
                // top priority.
                foreach (var item in buildItemDict.Values)
                {
                    if (item.Priority > buildItem.Priority)
                    {
                        buildItem = item;
                    }
                }
            }
            return buildItem;
        }

        public static void RemoveBuildItem(BuildItem removeItem)
        {
            // A stored entry newer than removeItem was added after removeItem was taken, so it
            // stays queued.
            if (buildItemDict.ContainsKey(removeItem.Key)
                && buildItemDict[removeItem.Key].CreatedTime <= removeItem.CreatedTime)
            {
                buildItemDict.Remove(removeItem.Key);
            }
        }

        static object lockObj = new object();

        public static void Clear(bool isReset)
        {
            if (isReset)
            {
                buildItemDict.Clear();
                // Reset is queued with priority 10 so that it outranks default-priority items; it
                // is added only while the thread is marked as running.
                AddBuildItem(BuildItemType.Reset, null, 10);
            }
            else
            {
                // A pending Reset or ConnectInfo item blocks a non-reset clear entirely, so
                // neither is dropped.
                if (!(buildItemDict.Keys.Contains(BuildItemType.Reset.ToString()) || buildItemDict.Keys.Contains(BuildItemType.ConnectInfo.ToString())))
                {
                    buildItemDict.Clear();
                }
            }
        }

        private static bool AddBuildItemInner(BuildItemType buildItemType, Guid? uniqueId, int priority)
        {
            var result = false;

            if (IsBuildThreadRunning)
            {
                // Keying by type when no id is given keeps at most one pending item per type, with
                // the latest request winning.
                var key = uniqueId != null ? uniqueId.ToString() : buildItemType.ToString();
                if (buildItemDict.ContainsKey(key))
                {
                    buildItemDict.Remove(key);
                }

                buildItemDict.Add(key, new BuildItem
                {
                    BuildItemType = buildItemType,
                    Priority = priority,
                    UniqueId = uniqueId ?? Guid.Empty,
                    CreatedTime = DateTime.Now,
                    Key = key
                });
                result = true;
            }

            return result;
        }
    }

    public class BuildItem
    {
        public BuildItemType BuildItemType { get; set; }

        public int Priority { get; set; }

        public Guid UniqueId { get; set; }

        public DateTime CreatedTime { get; set; }

        public string Key { get; set; }
    }
}
