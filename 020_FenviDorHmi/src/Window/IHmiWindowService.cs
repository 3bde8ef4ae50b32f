using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// 窗体集合信息操作接口。
    /// 此接口仅作为窗体依赖属性和窗体内容的中转，不应当提供除读取外的任何操作
    /// </summary>
    public interface IHmiWindowService
    {
        /// <summary>
        /// 窗体管理器
        /// </summary>
        [NotNull]
        IHmiWindowManager WindowManager { get; }

        /// <summary>
        /// 打开或激活一个窗体
        /// </summary>
        /// <param name="id">要打开的窗体ID</param>
        /// <param name="showSetting">是否直接显示设置窗口</param>
        void OpenOrActiveWindow(Guid id, bool showSetting = false);

        /// <summary>
        /// 指定的窗体是否已经被打开
        /// </summary>
        /// <param name="id">窗体ID</param>
        /// <returns>True表示已经打开，False表示尚未打开</returns>
        bool IsWindowOpened(Guid id);

        /// <summary>
        /// 所有已经打开的窗体
        /// </summary>
        /// <returns>已经打开的窗体</returns>
        IEnumerable<IHmiWindowModel> GetAllOpenedWindows();

        /// <summary>
        /// 关闭并保存指定的窗体。如果未打开，仅做保存
        /// </summary>
        /// <param name="id">窗体ID</param>
        /// <param name="force">是否删除窗体</param>
        void CloseAndSaveWindow(Guid id, bool force = false);

        /// <summary>
        /// 定位到指定的地点
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        /// <param name="token">用于设置取消令牌</param>
        /// <param name="errorCallback">错误回调</param>
        /// <param name="option">目标地点打开选项</param>
        [NotNull]
        Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> errorCallback, LocatingOption option = LocatingOption.None);

        /// <summary>
        /// 能够定位到指定地点
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        bool CanLocate([NotNull] LocatingContext locatingContext);

        /// <summary>
        /// 异步搜索
        /// </summary>
        /// <param name="option">搜索选项</param>
        /// <param name="progressMonitor">进度监视器</param>
        /// <param name="callback">要调用的</param>
        /// <returns>异步任务</returns>
        [NotNull]
        Task FindTextAsync([NotNull] TextSearchOption option, [NotNull] IProgressMonitor progressMonitor,
            [NotNull] Action<TextSearchResult> callback);

        /// <summary>
        /// 替换文本
        /// </summary>
        /// <param name="locatingContext">定位上下文</param>
        /// <param name="replacementText">替换成的文本</param>
        void ReplaceText([NotNull] LocatingContext locatingContext, [NotNull] string replacementText);

        /// <summary>
        /// 获取项目所有地址
        /// </summary>
        /// <returns>地址</returns>
        [NotNull]
        IEnumerable<IWritableAddress> GetAddresses();

        /// <summary>
        /// 查找地址
        /// </summary>
        /// <param name="option">查找选项</param>
        /// <param name="progressMonitor">进度监视器</param>
        /// <param name="callback">回调函数</param>
        /// <param name="parentLocation">父位置</param>
        /// <param name="UniqueId">地址对象修改唯一ID</param>
        void FindAddresses([NotNull] AddressSearchOptions option, [NotNull] IProgressMonitor progressMonitor,
            [NotNull] Action<AddressSearchResult> callback, [NotNull] Location parentLocation, Guid? UniqueId);

        /// <summary>
        /// Replaces the address at one located item and returns the address that was put in its
        /// place, never null.
        /// </summary>
        [NotNull]
        IAddress ReplaceAddress([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options);

        /// <summary>
        /// Bulk form of ReplaceAddress; replacedAction is called for each location with the address
        /// written there, so the caller can track results without querying again.
        /// </summary>
        void ReplaceAddresses([NotNull] IEnumerable<LocationParameter> locations,
            [NotNull] AddressReplaceOptions options, [NotNull] IHmiProject project, [NotNull] Action<LocationParameter, IAddress> replacedAction);

        /// <summary>
        /// Runs action against the model of the given screen; title names the operation for the
        /// caller's use.
        /// </summary>
        void OperateWindow(Guid windowId, WindowType windowType, [NotNull] Action<IHmiWindowModel> action, string title);

        /// <summary>
        /// With updateOpenedWindows true, screens currently open in an editor are included with
        /// their in-editor state; pass false to read only the stored models.
        /// </summary>
        [NotNull]
        IEnumerable<IHmiWindowModel> GetAllWindows(bool updateOpenedWindows = true);

        /// <summary>
        /// Size of the screen that currently has focus in the designer.
        /// </summary>
        Size GetCurrentActiveWindowSize();

        /// <summary>
        /// Unique id of the active screen, which may differ from the numeric Id shown to users.
        /// </summary>
        Guid CurrentWindow { get; }

        /// <summary>
        /// Returns the unique id of the new basic screen, not its numeric Id.
        /// </summary>
        Guid CreateBasicWindow();

        /// <summary>
        /// Looks up by unique id despite the plural name.
        /// </summary>
        IHmiWindowModel GetWindowsById(Guid id);
    }
}
