using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Graphic;
using FenviDor.HMI.GraphLibModel;

namespace FenviDor.HMI
{
    /// <summary>
    /// 图库Dialog显示标识
    /// </summary>
    [Flags]
    public enum GraphLibraryDialogType
    {
        /// <summary>
        /// 系统图库
        /// </summary>
        System = 0x1,

        /// <summary>
        /// 收藏夹图库
        /// </summary>
        Favorites = 0x2,

        /// <summary>
        /// 显示系统图库和收藏夹图库
        /// </summary>
        SystemAndFavorites = 0x1 | 0x2,

        /// <summary>
        /// 项目图库
        /// </summary>
        Project = 0x4,

        /// <summary>
        /// 显示系统图库、收藏夹图库和项目图库
        /// </summary>
        All = 0x1 | 0x2 | 0x4
    }

    /// <summary>
    /// 显示图库相关操作的服务
    /// </summary>
    public interface IGraphLibraryViewService
    {
        /// <summary>
        /// 选择当前图形库
        /// 默认显示项目图库
        /// </summary>
        /// <param name="graphLibraryDialogType">新增图库微代码选择器中显示的图库类型，缺省设置为显示所有图库</param>
        /// <param name="defaultGraphCategory">图库微代码选择器中显示默认图库类型，典型情况下是 当前图形元素所在的图库</param>
        /// <returns>用户选择的新图形，返回空表示用户取消或关闭了对话框</returns>
        [CanBeNull]
        GraphMetaData ShowSelectGraphDialog(GraphLibraryDialogType graphLibraryDialogType = GraphLibraryDialogType.All, string defaultGraphCategory = null);

        /// <summary>
        /// Same parameters as ShowSelectGraphDialog, but returns a GraphStatusInfo; null when
        /// nothing is chosen.
        /// </summary>
        [CanBeNull]
        GraphStatusInfo ShowSelectGraphStatusDialog(GraphLibraryDialogType graphLibraryDialogType = GraphLibraryDialogType.All, string defaultGraphCategory = null);

        /// <summary>
        /// 显示图形冲突对话框
        /// </summary>
        /// <param name="oldGraph">工程图库中的已有图形</param>
        /// <param name="newGraph">待新增图片</param>
        /// <param name="oldGraphName">解析主从元件时，原主元件的ActualName，此时oldGraph存储的主元件的ActualName用于标识主元件已经拷贝到g图库,用于生成连线等文件</param>
        /// <returns>用户选择的冲突处理方式，如果用户取消了对话框，返回GraphConflictHandleType.NoChanges</returns>
        [NotNull]
        GraphConflictResult ShowGraphConflictDialog([NotNull]GraphInfo oldGraph, [NotNull]GraphInfo newGraph,string oldGraphName=null);

        /// <summary>
        /// 打开指定的图形视图
        /// </summary>
        /// <param name="graphic"></param>
        /// <param name="switchToOpenedView"></param>
        void OpenGraph([NotNull] IObservableVectorGraphic graphic, bool switchToOpenedView = true);

        /// <summary>
        /// 目标图形是否打开
        /// </summary>
        /// <param name="id">图形Id</param>
        /// <returns>目标图形是否打开</returns>
        bool IsGraphOpened(Guid id);

        /// <summary>
        /// 关闭目标图形
        /// </summary>
        /// <param name="id">图形Id</param>
        /// <returns>关闭目标图形是否成功</returns>
        bool CloseGraph(Guid id);

        /// <summary>
        /// 批量新增图形
        /// </summary>
        void BatchAddGraphs();

        /// <summary>
        /// 强制刷新打开的windows里面的对应图形
        /// </summary>
        /// <param name="graphId"></param>
        void ForceUpdateWindowGraphs(Guid graphId);


    }
}
