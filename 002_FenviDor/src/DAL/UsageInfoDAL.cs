/*
 * Tracks per-project usage statistics as a UsageInfo object held in CacheManager under the single
 * key "UsageInfo", and persists it as one JSON file per project name under the config directory.
 * LoadUsageInfo reads or creates the object and caches it. UpdateUsageInfo and ClearForBuild
 * change the cached object in place, and SaveUsageInfo writes it back to disk. Because there is
 * only one cache key, only one project's statistics are cached at a time, and the update, clear
 * and save calls work on whichever object was cached last.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using FenviDor.Cache;
using FenviDor.Model;
using FenviDor.Utility;

namespace FenviDor.DAL
{
    public class UsageInfoDAL
    {
        private const string CacheKey = "UsageInfo";

        /// <summary>
        /// 保存目录 ~/UsageInfo
        /// </summary>
        public static string UsageDirPath
        {
            get
            {
                // The folder is created on every read if it is missing, so callers can write into
                // it without checking first.
                var dir = Path.Combine(ICSharpCode.Core.PropertyService.ConfigDirectory, CacheKey);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                return dir;
            }
        }

        public static void LoadUsageInfo(string projectName, int pid)
        {
            // The file name is the project name itself, with no extension added.
            var file = Path.Combine(UsageDirPath, projectName);
            UsageInfo info;
            if (File.Exists(file))
            {
                info = JsonConvertUtil.Deserialize<UsageInfo>(file);
                // A loaded file keeps its counts, but its PId is replaced with the current pid.
                if (info.PId != pid)
                {
                    info.PId = pid;
                }
            }
            else
            {
                info = new UsageInfo
                {
                    ProjectName = projectName,
                    PId = pid
                };

            }
            // Stored under the one fixed key, so loading another project occupies the same cache
            // slot.
            CacheManager.Instance.AddCache(CacheKey, new CacheObject<UsageInfo>(info, false));
        }

        public static void SaveUsageInfo(string projectName)
        {
            var cache = CacheManager.Instance.GetCache(CacheKey);
            if (cache == null)
            {
                return;
            }
            var ci = cache as CacheObject<UsageInfo>;
            if (ci == null)
            {
                return;
            }
            // The three checks end the call silently when nothing usable is cached.
            var info = ci.GetCacheObject();
            if (info == null)
            {
                return;
            }
            // The target name comes from the projectName argument, not from info.ProjectName, so
            // passing a different name saves this data under that name.
            var file = Path.Combine(UsageDirPath, projectName);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            JsonConvertUtil.Serialize(file, info);
        }


        /// <summary>
        /// 获取指定工程的Usage 且为保存
        /// </summary>
        /// <param name="projectName"></param>
        /// <returns></returns>
        public static UsageInfo GetSingleUsageInfo(string projectName)
        {
            // projectName is not used. The result is whatever UsageInfo is cached, or null if none
            // is.
            UsageInfo ui = null;
            var cache = CacheManager.Instance.GetCache(CacheKey);
            if (cache != null)
            {
                var ci = cache as CacheObject<UsageInfo>;
                if (ci != null)
                {
                    var info = ci.GetCacheObject();
                    if (info != null)
                    {
                       ui= info;
                    }
                }
            }
            return ui;
        }

        /// <summary>
        /// 获取已有的统计信息   UsageDirPath文件夹中的文件 
        /// </summary>
        /// <returns>按工程的统计信息 JOSN</returns>
        public static List<string> GetAllUsageInfos()
        {
            List<string> result = null;
            if (Directory.Exists(UsageDirPath))
            {
                string[] files = Directory.GetFiles(UsageDirPath);
                if (files != null && files.Length > 0)
                {
                    result = new List<string>();
                    // Files are read in parallel, so the order of the texts does not follow the
                    // order of the files; the lock guards the shared list. The method returns
                    // null, not an empty list, when the folder has no files.
                    Parallel.ForEach(files, file =>
                    {
                        var text = File.ReadAllText(file);
                        lock (result)
                        {
                            result.Add(text);
                        }
                    });
                }
            }
            return result;
        }

        public static bool UpdateUsageInfo(string projectName,string driverIds,
            int? controlId = null,
            uint? featureFlag = null,
            KeyValuePair<int, int>? resource = null)
        {
            // The result is a constant false, so every path returns false and callers cannot use
            // it to detect success.
            const bool result = false;
            var cache = CacheManager.Instance.GetCache(CacheKey);
            if (cache == null)
            {
                return result;
            }
            var ci = cache as CacheObject<UsageInfo>;
            if (ci == null)
            {
                return result;
            }
            // If the cache holds a null object, a new one is built from the arguments and cached,
            // and no increments take place.
            var info = ci.GetCacheObject();
            if (info == null)
            {
                info = new UsageInfo
                {
                    ProjectName = projectName,
                    DriverIds = driverIds,
                    ControlCount = controlId == null ? null : new Dictionary<int, int>{{
                        controlId.Value,1}},
                    FeatureFlag = featureFlag ?? 0,
                    ResourceCount = resource == null ? null : new Dictionary<int, int> { {
                        resource.Value.Key ,resource.Value.Value} }
                };
                CacheManager.Instance.AddCache(CacheKey, new CacheObject<UsageInfo>(info, false));
                return result;
            }
            if (!string.IsNullOrEmpty(driverIds))
            {
                info.DriverIds = driverIds;
            }
            // Each call counts one more use of controlId. For example, {5:2} with controlId 5
            // becomes {5:3}, and an unseen id starts at 1.
            if (controlId != null)
            {
                if (info.ControlCount == null)
                {
                    info.ControlCount = new Dictionary<int, int> {{
                        controlId.Value,1}};
                }
                else if (info.ControlCount.ContainsKey(controlId.Value))
                {
                    info.ControlCount[controlId.Value]++;
                }
                else
                {
                    info.ControlCount.Add(controlId.Value, 1);
                }
            }
            // A given flag replaces the stored flag entirely; it is not combined with it.
            if (featureFlag != null)
            {
                info.FeatureFlag = featureFlag.Value;
            }
            // Resource values are overwritten, not summed. For example, {3:4} with resource (3,10)
            // becomes {3:10}.
            if (resource != null)
            {
                if (info.ResourceCount == null)
                {
                    info.ResourceCount = new Dictionary<int, int> {
                        { resource.Value.Key ,resource.Value.Value} };
                    return result;
                }
                if (info.ResourceCount.ContainsKey(resource.Value.Key))
                {
                    info.ResourceCount[resource.Value.Key] = resource.Value.Value;
                    return result;
                }
                info.ResourceCount.Add(resource.Value.Key, resource.Value.Value);
            }
            return result;
        }

        /// <summary>
        /// Nulls both count dictionaries so that later UpdateUsageInfo calls rebuild them from
        /// scratch. DriverIds and FeatureFlag are kept.
        /// </summary>
        public static void ClearForBuild(string projectName)
        {
            //构建时 清除 资源计数信息  之后  重算
            var cache = CacheManager.Instance.GetCache(CacheKey);
            if (cache == null)
            {
                return; 
            }
            var ci = cache as CacheObject<UsageInfo>;
            if (ci == null)
            {
                return;
            }
            var info = ci.GetCacheObject();
            if (info != null)
            {
                info.ControlCount = null;
                info.ResourceCount = null;
            }
        }

        /// <summary>
        /// Deletes the saved files only; the cached object stays in memory, and a later
        /// SaveUsageInfo writes it back.
        /// </summary>
        public static void ClearAllUsageInfos()
        {
            if (Directory.Exists(UsageDirPath))
            {
                var dirs = Directory.GetFiles(UsageDirPath);
                foreach (var fs in dirs)
                {
                    File.Delete(fs);
                }
            }
        }
    }
}
