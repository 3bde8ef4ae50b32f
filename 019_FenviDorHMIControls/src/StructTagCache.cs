/*
 * Looks up device struct tags by port and name in a static per-port cache shared by all callers.
 * Each port's list is loaded from a CSV file in the current project's directory the first time
 * that port is requested. Entries stay until CleanDeviceStructTagCache drops one port or all
 * ports, and the next lookup then rereads the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Services;

namespace FenviDor.HMI.Controls
{
    internal class StructTagCache
    {
        /// <summary>
        /// 设备结构变量缓存
        /// </summary>
        private static Dictionary<int, List<DeviceStructTagItemData>> _innerCache =
            new Dictionary<int, List<DeviceStructTagItemData>>();

        /// <summary>
        /// 获取某一设备端口上名为tagName的结构变量信息
        /// </summary>
        /// <param name="port"></param>
        /// <param name="tagName"></param>
        /// <returns></returns>
        public static DeviceStructTagItemData GetStructTagByPortAndName(int port, string tagName)
        {
            var tags = new List<DeviceStructTagItemData>();
            if (_innerCache.ContainsKey(port))
            {
                tags = _innerCache[port];
            }
            else
            {
                var path = Path.Combine(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory,
                    $"HMI\\System\\StructTags\\drv_{port}.csv");
                // If the file is missing, the result stays an empty list and nothing is cached, so
                // later calls for this port check the disk again.
                if (File.Exists(path))
                {
                    tags = ImportExportHelper.ReadCsvFileRows<DeviceStructTagItemData>(path) as List<DeviceStructTagItemData>;
                    if (tags != null)
                    {
                        _innerCache.Add(port, tags);
                    }
                }
            }
            // The name match is case-sensitive, and null is returned when no tag matches, for
            // example port 3 with no drv_3.csv.
            return tags.Where(tag => tag.Name.Equals(tagName)).FirstOrDefault();
        }
        /// <summary>
        /// 清除某一端口号下结构变量缓存，如果port为null清除所有缓存
        /// </summary>
        /// <param name="port"></param>
        public static void CleanDeviceStructTagCache(int? port)
        {
            if (port.HasValue)
            {
                // Removing a port that is not cached does nothing.
                _innerCache.Remove(port.Value);
                return;
            }
            _innerCache.Clear();
        }
    }
}
