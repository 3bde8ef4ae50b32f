/*
 * Locates window definition files (.wcfg) under the project's window root, turns window types and
 * order positions into numeric build IDs, and runs checks and builds on windows.
 * SetProjectDirectory has to run first, because every file path and the bulk loader depend on
 * windowRootDirectory and projectDirectory. CheckAndBuildAllWindows reads all window records from
 * OperationRecordDAL and finds the windows that hold webcam components, including those nested in
 * groups. It then works through the windows in batches, putting each batch in the shared window
 * dictionary that GetWindow reads and applying camera rules. Each window in the batch is
 * registered with the library services, its pictures are appended to a cache, and it is passed to
 * CheckAndBuild, which builds only when the rule context has no errors.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build;
using FenviDor.Cache;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.Utility;
using Gallery;
using PYjeKKNbmt6gT4VyStK;

namespace WindowService
{
    /// <summary>
    /// 窗口目录：定位窗口文件，计算BuildId，并校验与构建窗口
    /// </summary>
    internal class WindowCatalog : WindowLib.WindowBuildRegistry, IReadonlyWindowService
    {
        /// <summary>
        /// Creates the checker for each window in CheckWindow. It is set once, in the constructor.
        /// </summary>
        private readonly ICheckerFactory checkerFactory;
        /// <summary>
        /// Derived from projectDirectory in SetProjectDirectory. GetWindowFileName combines it with
        /// a type folder, so it must be set before any file lookup.
        /// </summary>
        private string windowRootDirectory;
        /// <summary>
        /// Holds only the current batch of CheckAndBuildAllWindows, keyed by UniqueId. It stays
        /// null until the first bulk run, and GetWindow returns null while it is null, even if the
        /// file exists.
        /// </summary>
        private Dictionary<Guid, HmiWindowModel> window;
        /// <summary>
        /// Passed to HmiWindowModel.ParallelLoadWindows for both the full preload and each batch
        /// load.
        /// </summary>
        private DirectoryName projectDirectory;
        private readonly object lockForBuildState;
        /// <summary>
        /// Accumulator incremented by HasWebCameraRecursion. The batch loop resets it to zero
        /// before counting and adds it to its own top-level count.
        /// </summary>
        private int groupWebCameraCount;

        public WindowCatalog([NotNull] ICheckerFactory checkerFactory)
        {
            // The null factory is rejected here, so CheckWindow can call Create without a check.
            if (checkerFactory == null)
            {
                throw new ArgumentNullException("checkerFactory");
            }

            this.checkerFactory = checkerFactory;
            this.lockForBuildState = new object();
        }

        /// <summary>
        /// 根据窗口ID获取窗口信息
        /// </summary>
        public HmiWindowModel GetWindow(Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            // Before any bulk run the dictionary is null, and the lookup returns null without
            // touching disk. After a run, a miss falls back to loading the file, and the loaded
            // model is not added to the dictionary.
            if (window == null)
            {
                return null;
            }
            if (!window.ContainsKey(id))
            {
                // If no type folder has the file, the enum's default value is returned,
                // File.Exists then fails for that path, and the method returns null.
                WindowType type = GetWindowTypeEnumByUniqueId(id);
                FileName fileName = GetWindowFileName(id, type);

                if (File.Exists((string)fileName))
                {
                    HmiWindowModel windowModel = HmiWindowModel.Load(fileName);
                    return windowModel;
                }
            }
            else
            {
                return window[id];
            }
            return null;
        }

        /// <summary>
        /// 通过窗口ID获取窗体的BuildID
        /// </summary>
        public uint GetWindowBuildId(Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            uint windowBuildId = 0;
            WindowsInfo windowInfo = null;

            // Prefers the "BuildSqlWindowAllInfos" cache, keyed by the Guid's string form. With no
            // cache object, the DAL is queried with perf logging; with a cache that lacks the key,
            // the DAL is queried without it.
            CacheObject<Dictionary<string, WindowsInfo>> allWindowInfos = CacheManager.Instance.GetCache("BuildSqlWindowAllInfos") as CacheObject<Dictionary<string, WindowsInfo>>;

            if (allWindowInfos == null)
            {
                PerfLog.StartPerfLog("GetWindowInfoByUniqueId====>" + id.ToString(), 0);
                windowInfo = OperationRecordDAL.GetWindowInfoByUniqueId(id.ToString());
                PerfLog.EndPerfLog("GetWindowInfoByUniqueId====>" + id.ToString());
            }
            else
            {
                Dictionary<string, WindowsInfo> allWinInfo = allWindowInfos.GetCacheObject();
                if (allWinInfo != null && allWinInfo.ContainsKey(id.ToString()))
                {
                    windowInfo = allWinInfo[id.ToString()];
                }
                else
                {
                    windowInfo = OperationRecordDAL.GetWindowInfoByUniqueId(id.ToString());
                }
            }

            // An unknown window is an error here rather than a zero build ID.
            if (windowInfo == null)
            {
                //窗口不存在
                throw new InvalidOperationException(string.Format("窗口不存在，窗口UniqueId:{0}", id.ToString()));
            }

            // A null or empty WindowType string falls back to Detail. A string that names no enum
            // member makes Enum.Parse throw.
            WindowType windowType = WindowType.Detail;
            if (!string.IsNullOrEmpty(windowInfo.WindowType))
            {
                windowType = (WindowType)Enum.Parse(typeof(WindowType), windowInfo.WindowType);
            }
            // OrderId is used as the index. For example, a Permanent window with OrderId 7 gets
            // 30000 + 7 = 30007.
            windowBuildId = GetBuildIdForType(windowType, windowInfo.OrderId);

            return windowBuildId;
        }

        public uint GetWindowBuildId(WindowType type, int windowId)
        {
            // windowId is used as a position into the type's list of order IDs, and the order ID
            // found there goes to GetBuildIdForType. For example, Temporary with windowId 2, where
            // the third row has OrderId 5, gives 50005. A found value of 0 is treated the same as
            // not found.
            int windowIndex = GetWindowId(type, windowId);
            if (windowIndex != 0)
            {
                return GetBuildIdForType(type, windowIndex);
            }

            return 0;
        }

        /// <summary>
        /// 生成窗口BuildId的第二种方式(BuildId固定，不需要先遍历)
        /// </summary>
        public uint GetWindowBuildIdV2(WindowType type, int windowId)
        {
            // Skips the database lookup and treats the given number directly as the index.
            return GetBuildIdForType(type, windowId);
        }

        public uint GetBuildIdForType(WindowType type, int windowIndex)
        {
            int buildId = 0;

            // Offsets are Detail 0, Permanent 30000, WorkStandardText 40000, Temporary 50000,
            // Systemic 50100 and OperationProcess 50200. Any other type leaves buildId at 0, for
            // example Systemic index 3 gives 50103.
            switch (type)
            {
                case WindowType.Detail:
                    buildId = windowIndex;
                    break;
                case WindowType.Temporary:
                    buildId = 50000 + windowIndex;
                    break;
                case WindowType.Permanent:
                    buildId = 30000 + windowIndex;
                    break;
                case WindowType.WorkStandardText:
                    buildId = 40000 + windowIndex;
                    break;
                case WindowType.Systemic:
                    buildId = 50100 + windowIndex;
                    break;
                case WindowType.OperationProcess:
                    buildId = 50200 + windowIndex;
                    break;
                default:
                    break;
            }
           
            // Convert.ToUInt32 throws OverflowException for a negative sum, such as Detail with
            // index -1.
            return Convert.ToUInt32(buildId);

        }

        public void SetProjectDirectory([NotNull] DirectoryName projectDirectory)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            this.projectDirectory = projectDirectory;
            // Every .wcfg path is built from this root, so calling this again redirects all later
            // lookups.
            this.windowRootDirectory = HmiPathManager.Windows.GetWindowRootDirectory((string)projectDirectory);
        }

        /// <summary>
        /// 验证指定ID的窗口是否存在
        /// </summary>
        public bool Exists(Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            // Probes each type folder in this order and stops at the first file found.
            return Exists(WindowType.Detail, id)
                || Exists(WindowType.Temporary, id)
                || Exists(WindowType.Permanent, id)
                || Exists(WindowType.WorkStandardText, id)
                || Exists(WindowType.Systemic, id)
                || Exists(WindowType.OperationProcess, id);
        }

        /// <summary>
        /// 验证指定ID及类型的窗口是否存在
        /// </summary>
        public bool Exists(WindowType windowType, Guid id)
        {
            IdentifierConstraint.Windows.CheckIdArgument(id, "id");
            // A single file-existence probe for the path of the given type.
            return File.Exists((string)GetWindowFileName(id, windowType));
        }

        /// <summary>
        /// 校验所有窗体，并构建
        /// </summary>
        public void CheckAndBuildAllWindows(bool isExport, BuildContexts.BuildContext filterForCheck, BuildContexts.BuildContext filterForBuild, IRuleContext context)
        {
            // A null or empty record list returns before any cache, service or dictionary is
            // touched.
            List<WindowsInfo> windowInfos = OperationRecordDAL.GetAllWindowInfo();
            if (windowInfos == null || windowInfos.Count <= 0)
            {
                return;
            }

            UsageInfoHelper.UpdateUsageInfoResCount(0, windowInfos.Count);

            //预加载模型
            IEnumerable<HmiWindowModel> allWindows = HmiWindowModel.ParallelLoadWindows(this.projectDirectory, windowInfos.Select(info => this.GetWindowFileName(new Guid(info.WindowId), (WindowType)Enum.Parse(typeof(WindowType), info.WindowType))));
            var webCameraWindows = new List<Guid>();

            foreach (var win in allWindows)
            {
                ((GraphicContainerBaseModel)win).Graphics.ForEach(g =>
                {
                    //组件
                    if (g is IComponentModel && g.GraphicType == GraphicTypes.WebCamera)
                    {
                        webCameraWindows.Add(win.UniqueId);
                    }
                    else if (g is IGroupGraphicModel && g.GraphicType == GraphicTypes.Group)
                    {
                        this.GetWebcameraInfo(win.UniqueId, ((IGroupGraphicModel)g).Graphics, webCameraWindows);
                    }
                });
            }

            // The dictionary is replaced before batching. Each batch then overwrites it with
            // ToDictionary, which throws if a batch holds two windows with the same UniqueId.
            this.window = new Dictionary<Guid, HmiWindowModel>();
            filterForCheck.Services.LoadOperationRecords(filterForCheck);

            int threadCount;
            // Batch size comes from the "BuildWindowInertval" app setting, and a missing or
            // non-numeric value gives 5. A value of 0 makes the quotient infinite, and
            // Convert.ToInt32 throws OverflowException.
            if (!int.TryParse(ConfigurationManager.AppSettings["BuildWindowInertval"], out threadCount))
            {
                threadCount = 5;
            }
            // Number of batches, rounded up. For example, 12 windows with a size of 5 gives
            // ceil(2.4) = 3.
            int loop = Convert.ToInt32(Math.Ceiling(windowInfos.Count * 1.0 / threadCount));

            // Library resources of both contexts are released once, before any window is added to
            // them.
            filterForCheck.Services.GetHmiLibraryService().ReleaseResource();
            if (filterForBuild != null)
            {
                filterForBuild.Services.GetHmiLibraryService().ReleaseResource();
            }

            //按配置的数量对窗体进行分组
            for (int i = 0; i < loop; i++)
            {
                int loopStart = i * threadCount;

                // A batch takes threadCount items unless it would pass the end, and then it takes
                // the remainder. With 12 windows and a size of 5, that is (0,5), (5,5), then 12 <
                // 15 gives (10,2).
                List<WindowsInfo> result = windowInfos.GetRange(loopStart, (windowInfos.Count < threadCount * (i + 1)) ? (windowInfos.Count % threadCount) : threadCount);

                PerfLog.StartPerfLog("ParallelLoadWindows_Check_3_7_Before", 0);
                IEnumerable<HmiWindowModel> windows = HmiWindowModel.ParallelLoadWindows(this.projectDirectory, result.Select(info => this.GetWindowFileName(new Guid(info.WindowId), (WindowType)Enum.Parse(typeof(WindowType), info.WindowType))));
                PerfLog.EndPerfLog("ParallelLoadWindows_Check_3_7_Before");

                // Only this batch is visible to GetWindow while its windows are checked and built.
                this.window = windows.ToDictionary(x => x.UniqueId, x => x);

                // Both counters restart per batch, so camera counts never carry over between
                // batches.
                var webCameraCount = 0;
                groupWebCameraCount = 0;
                // Only Temporary windows of the current batch are counted, at top level here and
                // inside groups through the shared field.
                foreach (var win in windows.Where(s => s.Type == WindowType.Temporary))
                {
                    ((GraphicContainerBaseModel)win).Graphics.ForEach(g =>
                    {
                        if (g is IComponentModel && g.GraphicType == GraphicTypes.WebCamera)
                        {
                            webCameraCount++;
                        }
                        else if (g is IGroupGraphicModel && g.GraphicType == GraphicTypes.Group)
                        {
                            this.HasWebCameraRecursion(((IGroupGraphicModel)g).Graphics);
                        }
                    });
                }
                // Any positive total makes every webcam in a non-Temporary window of this batch an
                // error in CheckWebCameras.
                webCameraCount = webCameraCount + groupWebCameraCount;

                Location rootLocation = new Location().AppendNew(RootLocationTable.Windows);

                foreach (var win in windows)
                {
                    // FirstOrDefault on Guid yields Guid.Empty when the ID is absent, so windows
                    // with no webcam are skipped.
                    if (webCameraWindows.FirstOrDefault(x => x == win.UniqueId) == Guid.Empty)
                    {
                        continue;
                    }

                    var currentWindowlocation = win.GetLocationFrame();
                    // The bottom, middle and top cascaded references are each tested, so one
                    // window can get up to three errors at its own location.
                    if (win.BottomCascadedWindow != Guid.Empty && webCameraWindows.FirstOrDefault(x => x == win.BottomCascadedWindow) != Guid.Empty)
                    {
                        var rootLocationNew = rootLocation.AppendNew(currentWindowlocation);
                        context.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.Note.The.current.window.can.only.useuptooncameracomponent.reference.window}"), rootLocationNew);
                    }

                    if (win.MiddleCascadedWindow != Guid.Empty && webCameraWindows.FirstOrDefault(x => x == win.MiddleCascadedWindow) != Guid.Empty)
                    {
                        var rootLocationNew = rootLocation.AppendNew(currentWindowlocation);
                        context.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.Note.The.current.window.can.only.useuptooncameracomponent.reference.window}"), rootLocationNew);
                    }

                    if (win.TopCascadedWindow != Guid.Empty && webCameraWindows.FirstOrDefault(x => x == win.TopCascadedWindow) != Guid.Empty)
                    {
                        var rootLocationNew = rootLocation.AppendNew(currentWindowlocation);
                        context.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.Note.The.current.window.can.only.useuptooncameracomponent.reference.window}"), rootLocationNew);
                    }
                }

                foreach (var model in windows)
                {
                    // Temporary windows are the ones counted above and are not themselves checked
                    // by CheckWebCameras.
                    if (model.Type != WindowType.Temporary)
                    {
                        CheckWebCameras(webCameraCount, rootLocation, model, context, ((GraphicContainerBaseModel)model).Graphics);
                    }

                    PerfLog.StartPerfLog(string.Format("窗口=={0}={1}==耗时", model.Name, model.UniqueId), 0);
                    filterForCheck.ShowBuildMessage(string.Format(Fs.StringParser.Parse("${res:Build_BuildingMessage}"), model.Name));
                    // CurrentWindow is set on each context before its library service receives the
                    // model.
                    filterForCheck.CurrentWindow = model.UniqueId;
                    filterForCheck.Services.GetHmiLibraryService().AddWindow(model);
                    if (filterForBuild != null)
                    {
                        filterForBuild.CurrentWindow = model.UniqueId;
                        filterForBuild.Services.GetHmiLibraryService().AddWindow(model);
                    }

                    // If the cache object exists but holds a null list, it is replaced by a new
                    // cache around an empty list that is then filled. Pictures therefore
                    // accumulate across windows and batches, and duplicates are not removed here.
                    IEnumerable<PictureItem> pictures = WindowRenderer.Create(model).CollectPictures(model, 1d, 1d);
                    if (pictures != null && pictures.Count() > 0)
                    {
                        var pictureCache = CacheManager.Instance.GetCache("UniquePictureResult") as CacheObject<List<PictureItem>>;
                        if (pictureCache != null)
                        {
                            List<PictureItem> pictureList = pictureCache.GetCacheObject();
                            if (pictureList == null)
                            {
                                pictureList = new List<PictureItem>();
                                CacheManager.Instance.RemoveCache("UniquePictureResult");
                                CacheManager.Instance.AddCache("UniquePictureResult", new CacheObject<List<PictureItem>>(pictureList, true));
                            }
                            pictureList.AddRange(pictures);
                        }
                        else
                        {
                            CacheManager.Instance.AddCache("UniquePictureResult", new CacheObject<List<PictureItem>>(pictures.ToList(), true));
                        }
                    }

                    // isSelectPre is the negation of IsModifyPublicBuild, and it lets CheckWindow
                    // take its cache shortcut.
                    CheckAndBuild(model, isExport, filterForCheck, filterForBuild, context, !FsProjectService.IsModifyPublicBuild);

                    PerfLog.EndPerfLog(string.Format("窗口=={0}={1}==耗时", model.Name, model.UniqueId));
                }
            }

            //清空window
            this.window.Clear();
            // The dictionary is cleared just before this line, not set to null, so later GetWindow
            // misses go to disk instead of returning null.
            CacheManager.Instance.RemoveCache("StaticTextTableName");
        }

        /// <summary>
        /// 获取窗口类型的窗口数量
        /// </summary>
        public int GetWindowCountByWindowType(WindowType type)
        {
            // Counts distinct WindowId values for the type, and a null result counts as 0.
            Dictionary<String, int> dict = GetWindowInfoByWindowType(type);

            return dict == null ? 0 : dict.Count;

        }

        /// <summary>
        /// 窗口类型和窗口在类型中的位置获取窗口ID
        /// </summary>
        public int GetWindowId(WindowType type, int windowIndex)
        {
            int id;

            Dictionary<String, int> dict = GetWindowInfoByWindowType(type);

            // A missing table or an index at or past the count gives 0. A negative index makes the
            // list indexer throw ArgumentOutOfRangeException.
            if (dict == null || dict.Values.Count <= windowIndex)
            {
                id = 0;
            }
            else
            {
                id = dict.Values.ToList()[windowIndex];
            }


            return id;
        }

        private Dictionary<string, int> GetWindowInfoByWindowType(WindowType type)
        {
            Dictionary<string, int> dict = null;

            // A null or empty table returns null rather than an empty dictionary, and callers
            // treat null as "none".
            DataTable dt = OperationRecordDAL.GetWindowByWindowType(type.ToString());

            if (dt != null && dt.Rows.Count > 0)
            {
                dict = new Dictionary<string, int>();
                foreach (DataRow row in dt.Rows)
                {
                    String windowId = row["WindowId"].ToString();
                    int orderId;
                    // An unparseable OrderId leaves orderId at 0, which GetWindowBuildId(type,
                    // int) then treats as not found.
                    int.TryParse(row["OrderId"].ToString(), out orderId);
                    // For duplicate WindowId rows, the first row's order ID is kept.
                    if (!dict.ContainsKey(windowId))
                    {
                        dict.Add(windowId, orderId);
                    }
                }

            }

            return dict;
        }

        public int GetWindowIndexByWindowTypeAndUniqueId(WindowType type, Guid windowId)
        {
            Dictionary<String, int> dict = GetWindowInfoByWindowType(type);

            if (dict == null)
            {
                return -1;
            }
            else
            {
                // Compares with Guid.ToString(), the lowercase hyphenated form, by ordinal string
                // equality. It returns -1 when there are no rows or the ID is absent.
                return dict.Keys.ToList().IndexOf(windowId.ToString());
            }

        }

        /// <summary>
        /// 检查窗口之间是否存在循环引用
        /// </summary>
        public static Boolean HasCircularReference(IEnumerable<HmiWindowModel> windows, Object rootLocation, Object context)
        {
            // guidSet records every window visited from any start, and guidSetCirculate holds only
            // the current recursion path. Parameters typed as Object are cast to Location and
            // IRuleContext, and other types throw InvalidCastException.
            var guidSet = new HashSet<Guid>();
            var guidSetCirculate = new HashSet<Guid>();
            foreach (var win in windows)
            {
                var currentWindowlocation = win.GetLocationFrame();
              
                // Stops at the first cycle found. The error is placed at the starting window's
                // location, which may not be one of the windows in the cycle.
                if (Circulate(win.UniqueId, windows, guidSet, guidSetCirculate))
                {
                    var rootLocationNew = ((Location)rootLocation).AppendNew(currentWindowlocation);
                    ((IRuleContext)context).AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.Window.has.a.circular.reference.please.adjust.the.window.reference.relationship.first}"), rootLocationNew);
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// 每一窗口的绑定关系检查
        /// </summary>
        static Boolean Circulate(Guid currentId, IEnumerable<HmiWindowModel> windows, HashSet<Guid> guidSet, HashSet<Guid> guidSetCirculate)
        {

            // A cycle needs the ID to be both seen before and on the current path. For A→B→A, the
            // second A fails Add and is on the path, so the result is true. In the diamond A→B→D,
            // A→C→D, the second D is seen but already removed from the path, so the result is
            // false.
            if (!guidSet.Add(currentId) && guidSetCirculate.Contains(currentId))
            {
                return true;
            }

            guidSetCirculate.Add(currentId);

            // Cascaded IDs that match no window in the sequence end that branch of the search.
            var window = windows.FirstOrDefault(w => w.UniqueId == currentId);
            if (window != null) {
                foreach (var winId in new Guid[] { window.BottomCascadedWindow, window.MiddleCascadedWindow, window.TopCascadedWindow })
                {
                    if (winId != Guid.Empty)
                    {
                        if (Circulate(winId, windows, guidSet, guidSetCirculate))
                        {
                            return true;
                        }
                    }
                }
            }


            // Backtracking removes the ID from the path so that shared descendants are not
            // mistaken for cycles.
            guidSetCirculate.Remove(currentId);

            return false;


        }

        /// <summary>
        /// 检查Group组件控件中是否含有摄像头
        /// </summary>
        private void GetWebcameraInfo(Guid waId, IEnumerable<IGraphicModel> graphs, List<Guid> graphicNodes)
        {
            // Adds waId once for each webcam found, recursing into groups. Other graphic kinds are
            // ignored.
            foreach (IGraphicModel g in graphs)
            {
                if (g is IComponentModel && g.GraphicType == GraphicTypes.WebCamera)
                {
                    graphicNodes.Add(waId);
                }
                else if (g is IGroupGraphicModel && g.GraphicType == GraphicTypes.Group)
                {
                    var instance = g as IGroupGraphicModel;
                    //需要递归
                    GetWebcameraInfo(waId, instance.Graphics, graphicNodes);
                }
            }
        }

        /// <summary>
        /// 判断窗口是否有摄像机
        /// </summary>
        private void HasWebCameraRecursion(IEnumerable<IGraphicModel> graphs)
        {
            // Adds to the shared field, so the caller must reset groupWebCameraCount first.
            foreach (IGraphicModel g in graphs)
            {
                if (g is IComponentModel && g.GraphicType == GraphicTypes.WebCamera)
                {
                    groupWebCameraCount++;
                }
                else if (g is IGroupGraphicModel && g.GraphicType == GraphicTypes.Group)
                {
                    var instance = g as IGroupGraphicModel;
                    //需要递归
                    HasWebCameraRecursion(instance.Graphics);
                }
            }
        }

        /// <summary>
        /// 校验窗口是否16位彩色相机组件
        /// </summary>
        private void CheckWebCameras(int webCamera,Location rootLocation, HmiWindowModel windowModel, IRuleContext context, IEnumerable<IGraphicModel> graphs)
        {
            // Reports one error per webcam, nested ones included, whenever webCamera is above 0,
            // and nothing when it is 0. For example, if one Temporary camera is in the batch, a
            // Detail window with two cameras gets two errors.
            foreach (IGraphicModel g in graphs)
            {
                if (g is IComponentModel && g.GraphicType == GraphicTypes.WebCamera)
                {
                    if (webCamera >0)
                    {
                        var currentWindowlocation = windowModel.GetLocationFrame();
                        Location rootLocationNew = rootLocation.AppendNew(currentWindowlocation);
                        context.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.16.bit.camera.component}"), rootLocationNew);
                    }
                  
                }
                else if (g is IGroupGraphicModel && g.GraphicType == GraphicTypes.Group)
                {
                    var instance = g as IGroupGraphicModel;
                    //需要递归
                    CheckWebCameras(webCamera,rootLocation,windowModel,context, instance.Graphics);
                }
            }
        }

        /// <summary>
        /// 校验单个窗体
        /// </summary>
        public void CheckAndBuildWindow(Guid id, Boolean isExport, BuildContexts.BuildContext filterForCheck, BuildContexts.BuildContext filterForBuild, IRuleContext context)
        {
            // GetWindow may return null, either before any bulk run or for a missing file, and
            // CheckAndBuild then does nothing. isSelectPre false skips the cache shortcut.
            CheckAndBuild(GetWindow(id), isExport, filterForCheck, filterForBuild, context, false);
        }

        /// <summary>
        /// 校验与构建
        /// </summary>
        private void CheckAndBuild(HmiWindowModel model,
              Boolean isExport, BuildContexts.BuildContext filterForCheck, BuildContexts.BuildContext filterForBuild,
              IRuleContext context, Boolean isSelectPre)
        {
            if (model == null)
            {
                return;
            }
            CheckWindow(model, isExport, context, isSelectPre);
            // HasErrors covers the whole shared context, so errors recorded earlier for other
            // windows also stop this build.
            if (context.HasErrors)
            {
                return;
            }
            // The flag is set only when a build actually follows a clean check.
            FsProjectService.IsStartBuildWindows = true;
            BuildWindow(model, filterForCheck, filterForBuild, isSelectPre);
        }

        /// <summary>
        /// WindowService的校验
        /// </summary>
        private void CheckWindow(HmiWindowModel windowModel,
           Boolean isExport, IRuleContext ruleContext, Boolean isSelectPre)
        {
            // The shortcut skips all checks only when isSelectPre is true and both cache checks
            // return false.
            if (isSelectPre
                && !BuildCache.BuildCacheChecker.HasValidWindowFile(windowModel.FileName)
                && !BuildCache.BuildCacheChecker.IsWindowCacheStale(windowModel.UniqueId, false))
            {
                PerfLog.AddPerfLog(String.Format("WindowService.Check_3_7_{0} use cache", windowModel.UniqueId), default(LogType));
                return;
            }

            PerfLog.StartPerfLog(String.Format("WindowService.Check_3_7_{0}", windowModel.UniqueId), 2);
            // The rule context is pointed at this window before any error is added.
            ruleContext.CurrentWindow = windowModel.UniqueId;
            // 纵向栈增加一层类型为“窗口”的节点
            Location rootLocation = new Location().AppendNew(RootLocationTable.Windows);

            // Media checks are skipped on export and for windows with no graphics.
            if (!isExport && ((GraphicContainerBaseModel)windowModel).Graphics.Count > 0)
            {
                CheckUnsupportedMedia(rootLocation, windowModel, ruleContext, ((GraphicContainerBaseModel)windowModel).Graphics);
            }

            // The window's build-cache entry is deleted before the checker runs.
            BuildCacheDAL.DeleteBuildCacheWindowSwitch(windowModel.UniqueId.ToString());
            checkerFactory.Create(windowModel).Check(ruleContext, rootLocation);

            PerfLog.EndPerfLog(String.Format("WindowService.Check_3_7_{0}", windowModel.UniqueId)); 
        }

        private void BuildWindow(HmiWindowModel model, BuildContexts.BuildContext filterForCheck, BuildContexts.BuildContext filterForBuild, Boolean isSelectPre)
        {
            // Parameters are always produced for the check context. The build context is handled
            // only when one is given.
            WindowBuild.WindowSegmentBuilder.GetOrCreateParameters(model, filterForCheck, isSelectPre);
            if (filterForBuild != null)
            {
                BuildService buildService = BuildService.Instance;
                // The finally block resets IsBuildingForSubCPU even if parameter creation throws.
                buildService.IsBuildingForSubCPU = true;

                try
                {
                    WindowBuild.WindowSegmentBuilder.GetOrCreateParameters(model, filterForBuild, isSelectPre);
                }
                finally
                {
                    buildService.IsBuildingForSubCPU = false;
                }
            }
        }

        private WindowType GetWindowTypeEnumByUniqueId(Guid id)
        {
            // new WindowType() is the enum's zero value. It is returned for an empty ID and when
            // no folder holds the file.
            WindowType type = new WindowType();

            if (Guid.Empty.Equals(id))
            {
                return type;
            }

            // If the same ID exists in several folders, the first in this order wins, starting
            // with Detail.
            if (Exists(WindowType.Detail, id))
            {
                type = WindowType.Detail;
            }
            else if (Exists(WindowType.Temporary, id))
            {
                type = WindowType.Temporary;
            }
            else if (Exists(WindowType.Permanent, id))
            {
                type = WindowType.Permanent;
            }
            else if (Exists(WindowType.WorkStandardText, id))
            {
                type = WindowType.WorkStandardText;
            }
            else if (Exists(WindowType.Systemic, id))
            {
                type = WindowType.Systemic;
            }
            else if (Exists(WindowType.OperationProcess, id))
            {
                type = WindowType.OperationProcess;
            }

            return type;
        }

        private FileName GetWindowFileName(Guid id, WindowType type)
        {
            String typeName;

            // Temporary files live in the "Common" folder, and other types use their enum name.
            // For example, Permanent gives <root>/Permanent/<id>.wcfg.
            switch (type)
            {
                case WindowType.Temporary:
                    typeName = "Common";
                    break;
                default:
                    typeName = type.ToString();
                    break;

            }

            // Guid.Empty yields null instead of a path.
            if (id != Guid.Empty)
            {
                return new FileName(Path.Combine(windowRootDirectory, typeName, String.Format("{0}.wcfg", id)));
            }

            return null;
        }

        private void CheckUnsupportedMedia(
            Location rootLocation, HmiWindowModel windowModel, IRuleContext context, IEnumerable<IGraphicModel> graphs)
        {
            // Each media player and each webcam, including those nested in groups, adds one error
            // at the window's location.
            foreach (IGraphicModel g in graphs)
            {
                if (g is IComponentModel && g.GraphicType == GraphicTypes.MediaPlayer)
                {
                    var currentWindowlocation =  windowModel.GetLocationFrame();
                    Location location = rootLocation.AppendNew(currentWindowlocation);
                    context.AddErrorResult(Fs.StringParser.Parse("${res:MediaPlayerNotSupport}"), location);
                }
                else if (g is IComponentModel && g.GraphicType == GraphicTypes.WebCamera)
                {
                    var currentWindowlocation = windowModel.GetLocationFrame();
                    Location location = rootLocation.AppendNew(currentWindowlocation);
                    context.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.16.bit.color.depth.does.not.support.cameras}"), location);
                }
                else if (g is IGroupGraphicModel && g.GraphicType == GraphicTypes.Group)
                {
                    var instance = g as IGroupGraphicModel;
                    //需要递归
                    CheckUnsupportedMedia(rootLocation, windowModel, context, instance.Graphics);
                }
            }
        }
    }
}
