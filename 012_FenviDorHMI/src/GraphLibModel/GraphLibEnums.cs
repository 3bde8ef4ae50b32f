using System.IO;

namespace FenviDor.HMI.GraphLibModel
{
    /// <summary>
    /// Root marks the top folder of a category; every folder below it is Sub.
    /// </summary>
    public enum NodeType
    {
        /// <summary>
        /// 根节点
        /// </summary>
        Root,
        /// <summary>
        /// 子节点
        /// </summary>
        Sub
    }

    /// <summary>
    /// ProjectLib, SelectPictureLib and Normal add the current project root to the tree.
    /// </summary>
    public enum GraphLibType
    {
        /// <summary>
        /// 工程图库
        /// </summary>
        ProjectLib,
        /// <summary>
        /// 选择图形库
        /// </summary>
        SelectPictureLib,
        /// <summary>
        /// 组件图库
        /// </summary>
        ComponentLib,
        // The graph library dialogs' other kinds (HMIGraphLibraryLibService, GraphLibViewModelNew): Normal is the library
        // opened to browse and edit (with the project root), Example the read-only picker (without it).
        SystemGraphLib,
        Normal,
        Example
    }

    public enum DisplayType
    {
        /// <summary>
        /// 文件夹
        /// </summary>
        Dir,

        /// <summary>
        /// 文件
        /// </summary>
        File
    }

    /// <summary>
    /// 图库节点类型
    /// </summary>
    public enum GraphLibCategoryType
    {
        /// <summary>
        /// 当前工程
        /// </summary>
        CurrentProject,
        /// <summary>
        /// 系统图库
        /// </summary>
        System,
        /// <summary>
        /// 收藏夹
        /// </summary>
        Favorites,
        /// <summary>
        /// 用户自定义
        /// </summary>
        Custom
    }
}

namespace FenviDor.HMI
{
    /// <summary>
    /// A flatter classification than GraphLibCategoryType, with separate values for roots,
    /// sub-folders and shapes.
    /// </summary>
    public enum GraphCategoryType
    {
        /// <summary>
        /// 图库类型为根结点
        /// </summary>
        Root,
        /// <summary>
        /// 图库类型为系统图库
        /// </summary>
        System,
        /// <summary>
        /// 图库类型为收藏夹图库
        /// </summary>
        Favorites,
        /// <summary>
        /// 图库类型为系统图库二级目录
        /// </summary>
        SystemSub,
        /// <summary>
        /// 图库类型为收藏夹图库二级子目录
        /// </summary>
        FavoritesSub,
        /// <summary>
        /// 图库类型为系统图形
        /// </summary>
        SystemShape,
        /// <summary>
        /// 图库类型为工程图形
        /// </summary>
        ProjectShape,
        /// <summary>
        /// 图库类型为项目
        /// </summary>
        CurrentProject,
        /// <summary>
        /// 图库类型为用户自定义
        /// </summary>
        Custom,
        /// <summary>
        /// 图库类型为用户自定义二级目录
        /// </summary>
        CustomSub
    }

    /// <summary>
    /// 图形冲突处理方式
    /// </summary>
    public enum GraphConflictHandleType
    {
        /// <summary>
        /// 重命名
        /// </summary>
        Rename,
        /// <summary>
        /// 替换
        /// </summary>
        Replace,
        /// <summary>
        /// 不做更改
        /// </summary>
        NoChanges
    }
}
