/*
 * Finds window definition files under the project's window folders, looks up build numbers from
 * the window records, and runs the check-then-build pass over the windows. SetProjectDirectory
 * must run first, because every file path is made from the window root directory it stores.
 * CheckAndBuildAllWindows loads the windows in batches and fills the shared windowCache with each
 * batch so that GetWindow can serve those windows from memory. Webcam rules run over whole batches
 * first. Each window is then checked, and is built only when the shared rule context reports no
 * errors. Build numbers come from the window type plus an order id read from the database or from
 * the "BuildSqlWindowAllInfos" cache.
 */
namespace WindowServices;

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using BuildContexts;
using BuildMetadataChanges;
using Torvoto;
using Torvoto.Annotations;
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
using Fs = FenviDor.Services.Fs;
using GraphicStrategies;
using PictureTagging;
using WindowBuild;
using WindowLookups;

/// <summary>
/// 用于获取窗口对象、检查以及构建窗口的服务。
/// </summary>
internal class WindowService : IWindowLookup, IReadonlyWindowService
{
    /// <summary>
    /// <see cref="ICheckerFactory"/> 的实例。
    /// </summary>
    private readonly ICheckerFactory checkerFactory;

    /// <summary>
    /// 保存 Windows 窗口根目录的路径。
    /// </summary>
    private string windowRootDirectory;

    /// <summary>
    /// 存储窗口模型数据的缓存。
    /// </summary>
    private Dictionary<Guid, HmiWindowModel> windowCache;

    /// <summary>
    /// 项目路径。
    /// </summary>
    private DirectoryName projectDirectory;

    /// <summary>
    /// 锁定对象。
    /// </summary>
    private readonly object syncRoot;

    /// <summary>
    /// 摄像头组件计数。
    /// </summary>
    private int webCameraCount;

    /// <summary>
    /// 初始化 <see cref="WindowService"/> 类的新实例。
    /// </summary>
    /// <param name="checkerFactory">声明以启动对 <see cref="ICheckerFactory"/> 接口的构造函数注入。</param>
    public WindowService([NotNull] ICheckerFactory checkerFactory)
    {
        syncRoot = new object();
        // CheckWindow calls checkerFactory.Create for every window it checks, so a missing factory
        // is rejected here rather than failing part way through a build.
        if (checkerFactory == null)
        {
            throw new ArgumentNullException("checkerFactory");
        }
        this.checkerFactory = checkerFactory;
    }

    /// <inheritdoc/>
    public HmiWindowModel GetWindow(Guid id)
    {
        IdentifierConstraint.Windows.CheckIdArgument(id, "id");
        HmiWindowModel result = null;
        // windowCache stays null until CheckAndBuildAllWindows gets past its empty-list return.
        // Until then this method returns null even for windows whose files exist on disk. After a
        // run the cache is emptied but not set back to null, so lookups fall through to the disk.
        if (windowCache == null)
        {
            return null;
        }
        // During a build batch, windowCache holds only that batch's windows, and those are
        // returned from memory. Any other id is loaded from its file on each call, and the loaded
        // model is not added to the cache.
        if (windowCache.ContainsKey(id))
        {
            result = windowCache[id];
        }
        else
        {
            // The type is found by probing the folders in a fixed order, and the first folder
            // holding the file wins. If none holds it, Basic is assumed, the file check
            // fails, and null is returned.
            WindowType windowType = GetWindowType(id);
            FileName windowFile = GetWindowFileName(id, windowType);
            if (File.Exists((string)windowFile))
            {
                result = HmiWindowModel.Load(windowFile);
            }
        }
        return result;
    }

    /// <inheritdoc/>
    public uint GetWindowBuildId(Guid id)
    {
        IdentifierConstraint.Windows.CheckIdArgument(id, "id");
        WindowsInfo windowsInfo;
        // The cache entry maps the window id string to its WindowsInfo record. When the entry is
        // absent, every call goes to the database, and that query is timed under a perf-log name
        // that includes the id.
        CacheObject<Dictionary<string, WindowsInfo>> cacheObject = CacheManager.Instance.GetCache("BuildSqlWindowAllInfos") as CacheObject<Dictionary<string, WindowsInfo>>;
        if (cacheObject == null)
        {
            string perfLogName = "GetWindowInfoByUniqueId====>" + id.ToString();
            PerfLog.StartPerfLog(perfLogName, 0);
            windowsInfo = OperationRecordDAL.GetWindowInfoByUniqueId(id.ToString());
            PerfLog.EndPerfLog(perfLogName);
        }
        else
        {
            Dictionary<string, WindowsInfo> cache = cacheObject.GetCacheObject();
            // If the cache exists but lacks this id, the database is queried directly, without
            // perf logging.
            if (cache != null && cache.ContainsKey(id.ToString()))
            {
                windowsInfo = cache[id.ToString()];
            }
            else
            {
                windowsInfo = OperationRecordDAL.GetWindowInfoByUniqueId(id.ToString());
            }
        }
        // A missing record throws here. The (type, index) overload returns 0 in the same
        // situation.
        if (windowsInfo == null)
        {
            throw new InvalidOperationException(string.Format("窗口不存在，窗口UniqueId:{0}", id.ToString()));
        }
        // An empty type string means Basic. A name that is not a WindowType makes Enum.Parse
        // throw.
        WindowType windowType = string.IsNullOrEmpty(windowsInfo.WindowType)
            ? WindowType.Basic
            : (WindowType)Enum.Parse(typeof(WindowType), windowsInfo.WindowType);
        // The record's OrderId, not the Guid, is offset by type. A Keyboard record with OrderId 4
        // gives 30004.
        return GetWindowBuildIdByType(windowType, windowsInfo.OrderId);
    }

    /// <inheritdoc/>
    public uint GetWindowBuildId(WindowType type, int windowId)
    {
        // windowId here is a position in the per-type list from GetOrderedWindowIds, and
        // GetWindowId maps it to the stored OrderId. If Keyboard rows have OrderIds 3 and 8, index
        // 1 gives 8 and then 30008. An out-of-range index and a stored OrderId of 0 both give 0,
        // and 0 is then returned without an offset.
        int id = GetWindowId(type, windowId);
        if (id != 0)
        {
            return GetWindowBuildIdByType(type, id);
        }
        return 0u;
    }

    /// <inheritdoc/>
    public uint GetWindowBuildIdV2(WindowType type, int windowId)
    {
        // Unlike GetWindowBuildId(type, windowId), no index lookup is done: windowId is already
        // the order id, so Public with 12 gives 50012.
        return GetWindowBuildIdByType(type, windowId);
    }

    /// <inheritdoc/>
    public uint GetWindowBuildIdByType(WindowType type, int windowId)
    {
        int num;
        switch (type)
        {
            case WindowType.Basic:
                num = windowId;
                break;
            case WindowType.Public:
                num = windowId + 50000;
                break;
            case WindowType.Keyboard:
                num = windowId + 30000;
                break;
            case WindowType.System:
                num = windowId + 40000;
                break;
            case WindowType.DropDown:
                num = windowId + 50100;
                break;
            case WindowType.RightDown:
                num = windowId + 50200;
                break;
            default:
                num = 0;
                break;
        }
        // Each window type is offset into its own build-number range. For an id of 7: Basic
        // gives 7, Keyboard 30007, System 40007, Public 50007, DropDown 50107 and
        // RightDown 50207 (045's HmiWindowHelper.GetBuildId). An unknown type gives 0. Convert.ToUInt32 throws OverflowException
        // if the sum is negative.
        return Convert.ToUInt32(num);
    }

    /// <inheritdoc/>
    public void SetProjectDirectory([NotNull] DirectoryName projectDirectory)
    {
        // The null check comes before any assignment, so a rejected call leaves the previous
        // project and root directory in place.
        if (projectDirectory == null)
        {
            throw new ArgumentNullException("projectDirectory");
        }
        this.projectDirectory = projectDirectory;
        // GetWindowFileName combines this root with the type folder. Until it is set, Path.Combine
        // throws ArgumentNullException for any non-empty id passed to GetWindow, Exists or the
        // build pass.
        windowRootDirectory = HmiPathManager.Windows.GetWindowRootDirectory((string)projectDirectory);
    }

    /// <inheritdoc/>
    public bool Exists(Guid id)
    {
        IdentifierConstraint.Windows.CheckIdArgument(id, "id");
        // The folders are probed in the same order as GetWindowType, and evaluation stops at the
        // first folder that holds the file.
        return Exists(WindowType.Basic, id)
            || Exists(WindowType.Public, id)
            || Exists(WindowType.Keyboard, id)
            || Exists(WindowType.System, id)
            || Exists(WindowType.DropDown, id)
            || Exists(WindowType.RightDown, id);
    }

    /// <inheritdoc/>
    public bool Exists(WindowType windowType, Guid id)
    {
        IdentifierConstraint.Windows.CheckIdArgument(id, "id");
        // Only the presence of the .wcfg file in that type's folder is tested; its content is not
        // read.
        return File.Exists((string)GetWindowFileName(id, windowType));
    }

    /// <inheritdoc/>
    public void CheckAndBuildAllWindows(
        bool bCheck,
        [NotNull] IBuildContext buildContext,
        IBuildContext hmiBuildContext,
        [NotNull] IRuleContext ruleContext)
    {
        // A null or empty list returns before windowCache is created, so a first run with no
        // windows leaves GetWindow returning null.
        List<WindowsInfo> windowsInfoList = OperationRecordDAL.GetAllWindowInfo();
        if (windowsInfoList == null || windowsInfoList.Count <= 0)
        {
            return;
        }

        UsageInfoHelper.UpdateUsageInfoResCount(0, windowsInfoList.Count);
        // This first pass loads every window only to learn which ones hold a webcam anywhere in
        // their graphics. The same files are loaded again batch by batch below. An empty
        // WindowType string makes Enum.Parse throw here, whereas GetWindowBuildId maps an empty
        // string to Basic.
        IEnumerable<HmiWindowModel> allWindows = HmiWindowModel.ParallelLoadWindows(
            projectDirectory,
            windowsInfoList.Select(info => GetWindowFileName(new Guid(info.WindowId), (WindowType)Enum.Parse(typeof(WindowType), info.WindowType))));
        // An id is added once per webcam found, top-level or nested, so duplicates are possible.
        // Later code only tests whether an id is in the list.
        List<Guid> webCameraWindows = new List<Guid>();
        foreach (HmiWindowModel window in allWindows)
        {
            // The return inside the ForEach lambda ends the handling of that one graphic only, and
            // the scan continues with the next graphic.
            window.Graphics.ForEach(g =>
            {
                if (g is IComponentModel && g.GraphicType == GraphicTypes.WebCamera)
                {
                    webCameraWindows.Add(window.UniqueId);
                    return;
                }
                IGroupGraphicModel group = g as IGroupGraphicModel;
                if (group != null && g.GraphicType == GraphicTypes.Group)
                {
                    CollectWebCameraWindows(window.UniqueId, group.Graphics, webCameraWindows);
                }
            });
        }

        // The cache is made non-null before the batches, so GetWindow used during the build
        // consults memory first.
        windowCache = new Dictionary<Guid, HmiWindowModel>();
        // Operation records are loaded into the build context once, before any window is built.
        buildContext.Services.LoadOperationRecords(buildContext);
        int interval;
        // The batch size comes from the "BuildWindowInertval" app setting, and a missing or
        // non-numeric value means 5. A value of 0 makes the quotient below infinite, and
        // Convert.ToInt32 then throws OverflowException.
        if (!int.TryParse(ConfigurationManager.AppSettings["BuildWindowInertval"], out interval))
        {
            interval = 5;
        }

        // The batch count is rounded up: 12 windows with a batch size of 5 give Math.Ceiling(2.4)
        // = 3 batches.
        int batchCount = Convert.ToInt32(Math.Ceiling(windowsInfoList.Count * 1d / interval));
        // The data library caches of both contexts are cleared once, before the first batch, not
        // per batch.
        buildContext.Services.DataLibraryService().ClearCaches();
        if (hmiBuildContext != null)
        {
            hmiBuildContext.Services.DataLibraryService().ClearCaches();
        }

        for (int batch = 0; batch < batchCount; batch++)
        {
            int start = batch * interval;
            // Only the last batch can be short. With 12 windows and a batch size of 5, batch 2
            // starts at 10 and takes 12 % 5 = 2. With exactly 10 windows the remainder is 0, so
            // every batch takes 5.
            int count = (batch == batchCount - 1 && windowsInfoList.Count % interval != 0)
                ? windowsInfoList.Count % interval
                : interval;
            List<WindowsInfo> batchInfos = windowsInfoList.GetRange(start, count);

            PerfLog.StartPerfLog("ParallelLoadWindows_Check_3_7_Before", 0);
            // The window files of this batch alone are loaded. The cache is then replaced by this
            // batch keyed by UniqueId, and ToDictionary throws if two loaded windows share a
            // UniqueId.
            IEnumerable<HmiWindowModel> windows = HmiWindowModel.ParallelLoadWindows(
                projectDirectory,
                batchInfos.Select(info => GetWindowFileName(new Guid(info.WindowId), (WindowType)Enum.Parse(typeof(WindowType), info.WindowType))));
            PerfLog.EndPerfLog("ParallelLoadWindows_Check_3_7_Before");
            windowCache = windows.ToDictionary(win => win.UniqueId, win => win);

            // webCameraCount is a field that CountWebCameras increments for webcams nested in
            // groups, so it must be reset here before each batch. Top-level and nested counts are
            // added up: one Public window with a top-level webcam and a group holding two webcams
            // gives 1 + 2 = 3.
            int commonWebCameraCount = 0;
            webCameraCount = 0;
            // Only Public windows in the current batch are counted, so whether the rule below
            // fires depends on which windows share a batch.
            foreach (HmiWindowModel window in windows.Where(x => x.Type == WindowType.Public))
            {
                window.Graphics.ForEach(g =>
                {
                    if (g is IComponentModel && g.GraphicType == GraphicTypes.WebCamera)
                    {
                        commonWebCameraCount++;
                        return;
                    }
                    IGroupGraphicModel group = g as IGroupGraphicModel;
                    if (group != null && g.GraphicType == GraphicTypes.Group)
                    {
                        CountWebCameras(group.Graphics);
                    }
                });
            }
            commonWebCameraCount += webCameraCount;

            // Every webcam error in this method is placed under the Windows root location, with
            // the offending window's frame appended.
            Location rootLocation = new Location().AppendNew(RootLocationTable.Windows);

            foreach (HmiWindowModel window in windows)
            {
                // FirstOrDefault returns Guid.Empty when there is no match. Windows that hold no
                // webcam are therefore skipped, and only webcam windows have their cascaded
                // references checked.
                if (webCameraWindows.FirstOrDefault(x => x == window.UniqueId) == Guid.Empty)
                {
                    continue;
                }
                WindowLocationFrame locationFrame = HmiWindowHelper.GetLocationFrame(window);
                // The bottom, middle and top cascaded slots are tested separately. A webcam window
                // that cascades webcam windows in all three slots gets three identical errors.
                if (window.BottomCascadedWindow != Guid.Empty
                    && webCameraWindows.FirstOrDefault(x => x == window.BottomCascadedWindow) != Guid.Empty)
                {
                    Location location = rootLocation.AppendNew(locationFrame);
                    ruleContext.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.Note.The.current.window.can.only.useuptooncameracomponent.reference.window}"), location);
                }
                if (window.MiddleCascadedWindow != Guid.Empty
                    && webCameraWindows.FirstOrDefault(x => x == window.MiddleCascadedWindow) != Guid.Empty)
                {
                    Location location = rootLocation.AppendNew(locationFrame);
                    ruleContext.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.Note.The.current.window.can.only.useuptooncameracomponent.reference.window}"), location);
                }
                if (window.TopCascadedWindow != Guid.Empty
                    && webCameraWindows.FirstOrDefault(x => x == window.TopCascadedWindow) != Guid.Empty)
                {
                    Location location = rootLocation.AppendNew(locationFrame);
                    ruleContext.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.Note.The.current.window.can.only.useuptooncameracomponent.reference.window}"), location);
                }
            }

            foreach (HmiWindowModel window in windows)
            {
                // Public windows are exempt. In any other window, each webcam, top-level or
                // nested, adds one error when this batch's Public windows hold at least one
                // webcam.
                if (window.Type != WindowType.Public)
                {
                    window.Graphics.ForEach(g =>
                    {
                        if (g is IComponentModel && g.GraphicType == GraphicTypes.WebCamera)
                        {
                            if (commonWebCameraCount > 0)
                            {
                                Location location = rootLocation.AppendNew(HmiWindowHelper.GetLocationFrame(window));
                                ruleContext.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.16.bit.camera.component}"), location);
                            }
                            return;
                        }
                        IGroupGraphicModel group = g as IGroupGraphicModel;
                        if (group != null && g.GraphicType == GraphicTypes.Group)
                        {
                            CheckCascadedWebCameras(commonWebCameraCount, rootLocation, window, ruleContext, group.Graphics);
                        }
                    });
                }

                // Each window's validation, picture collection, check and build are timed under a
                // perf-log name built from its name and UniqueId.
                string perfLogName = string.Format("窗口=={0}={1}==耗时", window.Name, window.UniqueId);
                PerfLog.StartPerfLog(perfLogName, 0);
                buildContext.ReportMessage(string.Format(Fs.StringParser.Parse("${res:Build_BuildingMessage}"), window.Name));
                // CurrentWindow is set on both contexts before validation, so anything they report
                // during this window's processing is tied to its UniqueId.
                buildContext.CurrentWindow = window.UniqueId;
                buildContext.Services.DataLibraryService().ValidateWindow(window);
                if (hmiBuildContext != null)
                {
                    hmiBuildContext.CurrentWindow = window.UniqueId;
                    hmiBuildContext.Services.DataLibraryService().ValidateWindow(window);
                }

                // Graphic elements are taken at scale 1 on both axes. The first window that yields
                // any creates the shared "UniquePictureResult" list, and later windows append to
                // that same list.
                IEnumerable<TaggedPicture> pictures = GraphicStrategy.GetStrategy(window).GetGraphicElements(window, 1d, 1d);
                if (pictures != null && pictures.Count() > 0)
                {
                    List<TaggedPicture> uniquePictures = (CacheManager.Instance.GetCache("UniquePictureResult") as CacheObject<List<TaggedPicture>>)?.GetCacheObject();
                    if (uniquePictures != null)
                    {
                        uniquePictures.AddRange(pictures);
                    }
                    else
                    {
                        CacheManager.Instance.AddCache("UniquePictureResult", new CacheObject<List<TaggedPicture>>(pictures.ToList(), true));
                    }
                }

                // periodicCheck is true unless FsProjectService.IsModifyPublicBuild is set. When
                // true, windows whose metadata has not changed skip their checks in CheckWindow.
                CheckAndBuildWindow(window, bCheck, buildContext, hmiBuildContext, ruleContext, !FsProjectService.IsModifyPublicBuild);
                PerfLog.EndPerfLog(perfLogName);
            }
        }

        // The cache is emptied rather than nulled, so GetWindow afterwards loads from disk. The
        // "StaticTextTableName" cache entry is dropped once all batches are done.
        windowCache.Clear();
        CacheManager.Instance.RemoveCache("StaticTextTableName");
    }

    /// <summary>
    /// 统计图元集合（含组合图元）中的摄像头组件数量。
    /// </summary>
    /// <param name="graphics">图元集合。</param>
    private void CountWebCameras(IEnumerable<IGraphicModel> graphics)
    {
        // The result goes into the webCameraCount field rather than a return value, so callers
        // reset it before the first call. Groups are descended into recursively, and each webcam
        // at any depth adds 1.
        foreach (IGraphicModel graphic in graphics)
        {
            if (graphic is IComponentModel && graphic.GraphicType == GraphicTypes.WebCamera)
            {
                webCameraCount++;
            }
            else
            {
                IGroupGraphicModel group = graphic as IGroupGraphicModel;
                if (group != null && graphic.GraphicType == GraphicTypes.Group)
                {
                    CountWebCameras(group.Graphics);
                }
            }
        }
    }

    /// <summary>
    /// 检查窗口之间是否存在循环引用。
    /// </summary>
    /// <param name="windows">窗口集合。</param>
    /// <param name="rootLocation">根位置。</param>
    /// <param name="ruleContext">规则环境。</param>
    /// <returns>存在循环引用时返回 true。</returns>
    public static bool HasCircularReference(IEnumerable<HmiWindowModel> windows, object rootLocation, object ruleContext)
    {
        // visited and path are shared across all start windows. The first cycle found reports one
        // error, located at the start window of that search, and returns true. The two object
        // parameters are cast to Location and IRuleContext only when a cycle is found, so other
        // types throw InvalidCastException only then.
        HashSet<Guid> visited = new HashSet<Guid>();
        HashSet<Guid> path = new HashSet<Guid>();
        foreach (HmiWindowModel window in windows)
        {
            WindowLocationFrame locationFrame = HmiWindowHelper.GetLocationFrame(window);
            if (DetectCycle(window.UniqueId, windows, visited, path))
            {
                Location location = ((Location)rootLocation).AppendNew(locationFrame);
                ((IRuleContext)ruleContext).AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.Window.has.a.circular.reference.please.adjust.the.window.reference.relationship.first}"), location);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Depth-first search over the bottom, middle and top cascaded references, with path holding
    /// the current chain. If A cascades B and B cascades A, the walk is A, B, A, and A is already
    /// visited and on the path, so the result is true. A window that cascades itself is caught the
    /// same way.
    /// </summary>
    private static bool DetectCycle(Guid currentId, IEnumerable<HmiWindowModel> windows, HashSet<Guid> visited, HashSet<Guid> path)
    {
        if (!visited.Add(currentId) && path.Contains(currentId))
        {
            return true;
        }
        path.Add(currentId);
        // A referenced id with no matching window in the collection ends that branch without
        // error.
        HmiWindowModel window = windows.FirstOrDefault(w => w.UniqueId == currentId);
        if (window != null)
        {
            foreach (Guid cascadedId in new Guid[] { window.BottomCascadedWindow, window.MiddleCascadedWindow, window.TopCascadedWindow })
            {
                if (cascadedId != Guid.Empty && DetectCycle(cascadedId, windows, visited, path))
                {
                    return true;
                }
            }
        }
        // The window leaves the path when its branch is done. If A cascades B and C, and both
        // cascade D, reaching D a second time through C is then not taken for a cycle.
        path.Remove(currentId);
        return false;
    }

    /// <summary>
    /// Adds windowId once per webcam found in the groups at any depth; anything that is not a group
    /// and not a webcam is ignored.
    /// </summary>
    private void CollectWebCameraWindows(Guid windowId, IEnumerable<IGraphicModel> graphics, List<Guid> webCameraWindows)
    {
        foreach (IGraphicModel graphic in graphics)
        {
            if (graphic is IComponentModel && graphic.GraphicType == GraphicTypes.WebCamera)
            {
                webCameraWindows.Add(windowId);
            }
            else
            {
                IGroupGraphicModel group = graphic as IGroupGraphicModel;
                if (group != null && graphic.GraphicType == GraphicTypes.Group)
                {
                    CollectWebCameraWindows(windowId, group.Graphics, webCameraWindows);
                }
            }
        }
    }

    /// <summary>
    /// Applies the same rule as the top-level loop in CheckAndBuildAllWindows to webcams nested in
    /// groups. One error is added per nested webcam whenever commonWebCameraCount is above 0.
    /// </summary>
    private void CheckCascadedWebCameras(int commonWebCameraCount, Location rootLocation, HmiWindowModel window, IRuleContext ruleContext, IEnumerable<IGraphicModel> graphics)
    {
        foreach (IGraphicModel graphic in graphics)
        {
            if (graphic is IComponentModel && graphic.GraphicType == GraphicTypes.WebCamera)
            {
                if (commonWebCameraCount > 0)
                {
                    Location location = rootLocation.AppendNew(HmiWindowHelper.GetLocationFrame(window));
                    ruleContext.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.16.bit.camera.component}"), location);
                }
            }
            else
            {
                IGroupGraphicModel group = graphic as IGroupGraphicModel;
                if (group != null && graphic.GraphicType == GraphicTypes.Group)
                {
                    CheckCascadedWebCameras(commonWebCameraCount, rootLocation, window, ruleContext, group.Graphics);
                }
            }
        }
    }

    /// <inheritdoc/>
    public void CheckAndBuildWindow(
        Guid windowId,
        bool bCheck,
        [NotNull] IBuildContext buildContext,
        IBuildContext hmiBuildContext,
        [NotNull] IRuleContext ruleContext)
    {
        CheckAndBuildWindow(GetWindow(windowId), bCheck, buildContext, hmiBuildContext, ruleContext, periodicCheck: false);
    }

    /// <summary>
    /// 获取指定窗口类型所对应的窗口数量。
    /// Get the number of windows for the specified window type.
    /// </summary>
    /// <param name="windowType">窗口类型。The window type. </param>
    /// <returns>窗口数量。The number of windows. </returns>
    public int GetWindowCountByWindowType(WindowType windowType)
    {
        // The count is of distinct WindowId values for the type, and 0 when the query returns no
        // rows.
        Dictionary<string, int> orderWindowIds = GetOrderedWindowIds(windowType);
        if (orderWindowIds != null)
        {
            return orderWindowIds.Count;
        }
        return 0;
    }

    /// <summary>
    /// 获取窗口的Id。
    /// </summary>
    /// <param name="windowType">窗口类型。</param>
    /// <param name="windowIndex">窗口索引。</param>
    /// <returns>窗口的Id。</returns>
    public int GetWindowId(WindowType windowType, int windowIndex)
    {
        int result = 0;
        Dictionary<string, int> orderWindowIds = GetOrderedWindowIds(windowType);
        // An index at or past the count returns 0. A negative index passes this test, and the list
        // indexer then throws ArgumentOutOfRangeException.
        if (orderWindowIds == null || orderWindowIds.Values.Count <= windowIndex)
        {
            return result;
        }
        result = orderWindowIds.Values.ToList()[windowIndex];
        return result;
    }

    /// <summary>
    /// 获取窗口的索引。
    /// </summary>
    /// <param name="windowType">窗口类型。</param>
    /// <param name="uniqueId">窗口唯一Id。</param>
    /// <returns>窗口索引。</returns>
    public int GetWindowIndexByWindowTypeAndUniqueId(WindowType windowType, Guid uniqueId)
    {
        Dictionary<string, int> orderWindowIds = GetOrderedWindowIds(windowType);
        if (orderWindowIds != null)
        {
            // The id is matched as the exact string from Guid.ToString(). The result is -1 when
            // there is no match or no rows.
            return orderWindowIds.Keys.ToList().IndexOf(uniqueId.ToString());
        }
        return -1;
    }

    private Dictionary<string, int> GetOrderedWindowIds(WindowType windowType)
    {
        Dictionary<string, int> result = null;
        // Rows are keyed by their WindowId text. An OrderId that does not parse becomes 0 because
        // TryParse outputs 0 on failure. For a repeated WindowId only the first row is kept, and a
        // query with no rows gives null, not an empty dictionary.
        DataTable windowByWindowType = OperationRecordDAL.GetWindowByWindowType(windowType.ToString());
        if (windowByWindowType != null && windowByWindowType.Rows.Count > 0)
        {
            result = new Dictionary<string, int>();
            foreach (DataRow row in windowByWindowType.Rows)
            {
                string key = row["WindowId"].ToString();
                int orderId;
                int.TryParse(row["OrderId"].ToString(), out orderId);
                if (!result.ContainsKey(key))
                {
                    result.Add(key, orderId);
                }
            }
        }
        return result;
    }

    private FileName GetWindowFileName(Guid id, WindowType windowType)
    {
        // Public windows live in the "Common" folder and other types in a folder named after the
        // enum value, so a Keyboard window resolves to root\Keyboard\<guid>.wcfg. Guid.Empty
        // yields null instead of a path.
        string folder = windowType == WindowType.Public ? "Common" : windowType.ToString();
        if (id == Guid.Empty)
        {
            return null;
        }
        return new FileName(Path.Combine(windowRootDirectory, folder, string.Format("{0}.wcfg", id)));
    }

    /// <summary>
    /// 构建窗口。
    /// </summary>
    /// <param name="windowModel">窗口模型。</param>
    /// <param name="bCheck">检查标志，为 true 时跳过组件色深检查。</param>
    /// <param name="buildContext">构建环境。</param>
    /// <param name="hmiBuildContext">HMI 构建环境。</param>
    /// <param name="ruleContext">规则环境。</param>
    /// <param name="periodicCheck">启用内存中组件编译缓存。</param>
    private void CheckAndBuildWindow(
        HmiWindowModel windowModel,
        bool bCheck,
        [NotNull] IBuildContext buildContext,
        IBuildContext hmiBuildContext,
        [NotNull] IRuleContext ruleContext,
        bool periodicCheck)
    {
        // A null model, as GetWindow returns when no file is found, is skipped without adding any
        // error.
        if (windowModel == null)
        {
            return;
        }
        CheckWindow(windowModel, bCheck, ruleContext, periodicCheck);
        // The rule context is shared across all windows in CheckAndBuildAllWindows. Once HasErrors
        // is true, whether from this window, an earlier one or the webcam rules, later windows are
        // still checked but no longer built.
        if (ruleContext.HasErrors)
        {
            return;
        }
        // The flag is set just before the first window actually gets built, and this method does
        // not clear it.
        FsProjectService.IsStartBuildWindows = true;
        BuildWindow(windowModel, buildContext, hmiBuildContext, periodicCheck);
    }

    /// <summary>
    /// 检查窗口
    /// </summary>
    /// <param name="windowModel">窗口模型。</param>
    /// <param name="bCheck">检查标志，为 true 时跳过组件色深检查。</param>
    /// <param name="ruleContext">为验证规则提供上下文。</param>
    /// <param name="periodicCheck">启用内存中组件编译缓存。</param>
    private void CheckWindow(HmiWindowModel windowModel, bool bCheck, IRuleContext ruleContext, bool periodicCheck)
    {
        // With periodicCheck on, a window whose metadata has not changed and which
        // ProjectChangeDetector does not mark for rebuild skips every rule below. It then adds no
        // errors, and its build cache switch entry is not deleted.
        if (periodicCheck
            && !ProjectChangeDetector.IsMetadataChanged(windowModel.FileName)
            && !ProjectChangeDetector.ShouldRebuildWindow(windowModel.UniqueId, false))
        {
            PerfLog.AddPerfLog(string.Format("WindowService.Check_3_7_{0} use cache", windowModel.UniqueId), LogType.Info);
            return;
        }

        string perfLogName = string.Format("WindowService.Check_3_7_{0}", windowModel.UniqueId);
        PerfLog.StartPerfLog(perfLogName, 2);
        ruleContext.CurrentWindow = windowModel.UniqueId;
        Location rootLocation = new Location().AppendNew(RootLocationTable.Windows);
        // bCheck false turns on the colour-depth rules. Each media player or webcam at the top
        // level adds one error, and those inside groups are handled by CheckColorDepthComponents.
        if (!bCheck && windowModel.Graphics.Count > 0)
        {
            windowModel.Graphics.ForEach(g =>
            {
                if (g is IComponentModel && g.GraphicType == GraphicTypes.MediaPlayer)
                {
                    Location location = rootLocation.AppendNew(HmiWindowHelper.GetLocationFrame(windowModel));
                    ruleContext.AddErrorResult(Fs.StringParser.Parse("${res:MediaPlayerNotSupport}"), location);
                    return;
                }
                if (g is IComponentModel && g.GraphicType == GraphicTypes.WebCamera)
                {
                    Location location = rootLocation.AppendNew(HmiWindowHelper.GetLocationFrame(windowModel));
                    ruleContext.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.16.bit.color.depth.does.not.support.cameras}"), location);
                    return;
                }
                IGroupGraphicModel group = g as IGroupGraphicModel;
                if (group != null && g.GraphicType == GraphicTypes.Group)
                {
                    CheckColorDepthComponents(rootLocation, windowModel, ruleContext, group.Graphics);
                }
            });
        }

        // The window's build cache switch entry is deleted before the factory-chosen checker runs
        // its rules against the Windows root location.
        BuildCacheDAL.DeleteBuildCacheWindowSwitch(windowModel.UniqueId.ToString());
        checkerFactory.Create(windowModel).Check(ruleContext, rootLocation);
        PerfLog.EndPerfLog(perfLogName);
    }

    /// <summary>
    /// 构建窗口。
    /// </summary>
    /// <param name="windowModel">窗口模型。</param>
    /// <param name="buildContext">构建环境。</param>
    /// <param name="hmiBuildContext">HMI 构建环境。</param>
    /// <param name="periodicCheck">启用内存中组件编译缓存。</param>
    private void BuildWindow(
        HmiWindowModel windowModel,
        [NotNull] IBuildContext buildContext,
        IBuildContext hmiBuildContext,
        bool periodicCheck)
    {
        // The main context is always built. The second build runs only when an HMI context is
        // given.
        WindowSegmentBuilder.ResolveWndPrm(windowModel, buildContext, periodicCheck);
        if (hmiBuildContext == null)
        {
            return;
        }
        // The flag is true only while the HMI-context build runs, and the finally block resets it
        // even if that build throws.
        FenviDor.Build.BuildService.Instance.IsBuildingForSubCPU = true;
        try
        {
            WindowSegmentBuilder.ResolveWndPrm(windowModel, hmiBuildContext, periodicCheck);
        }
        finally
        {
            FenviDor.Build.BuildService.Instance.IsBuildingForSubCPU = false;
        }
    }

    /// <summary>
    /// Probes the type folders in the order Basic, Public, Keyboard, System, DropDown and
    /// RightDown, and returns the first one holding the file. Guid.Empty returns Basic without
    /// probing.
    /// </summary>
    private WindowType GetWindowType(Guid id)
    {
        WindowType windowType = WindowType.Basic;
        if (Guid.Empty.Equals(id))
        {
            return windowType;
        }
        if (Exists(WindowType.Basic, id))
        {
            return WindowType.Basic;
        }
        if (Exists(WindowType.Public, id))
        {
            return WindowType.Public;
        }
        if (Exists(WindowType.Keyboard, id))
        {
            return WindowType.Keyboard;
        }
        if (Exists(WindowType.System, id))
        {
            return WindowType.System;
        }
        if (Exists(WindowType.DropDown, id))
        {
            return WindowType.DropDown;
        }
        if (Exists(WindowType.RightDown, id))
        {
            return WindowType.RightDown;
        }
        return windowType;
    }

    /// <summary>
    /// Recursive form of the colour-depth rules for graphics inside groups. Media players are
    /// tested before webcams, and each one found adds its own error at the window's location.
    /// </summary>
    private void CheckColorDepthComponents(Location rootLocation, HmiWindowModel window, IRuleContext ruleContext, IEnumerable<IGraphicModel> graphics)
    {
        foreach (IGraphicModel graphic in graphics)
        {
            if (graphic is IComponentModel && graphic.GraphicType == GraphicTypes.MediaPlayer)
            {
                Location location = rootLocation.AppendNew(HmiWindowHelper.GetLocationFrame(window));
                ruleContext.AddErrorResult(Fs.StringParser.Parse("${res:MediaPlayerNotSupport}"), location);
            }
            else if (graphic is IComponentModel && graphic.GraphicType == GraphicTypes.WebCamera)
            {
                Location location = rootLocation.AppendNew(HmiWindowHelper.GetLocationFrame(window));
                ruleContext.AddErrorResult(Fs.StringParser.Parse("${res:FenviDor.Camera.16.bit.color.depth.does.not.support.cameras}"), location);
            }
            else
            {
                IGroupGraphicModel group = graphic as IGroupGraphicModel;
                if (group != null && graphic.GraphicType == GraphicTypes.Group)
                {
                    CheckColorDepthComponents(rootLocation, window, ruleContext, group.Graphics);
                }
            }
        }
    }
}
