/*
 * Options for resolving a layer conflict between a source and a destination, with None as the zero
 * value.
 */
namespace FenviDor.Components.Parts.SwitchPart {
    /// <summary>
    /// 图层冲突解决方案
    /// </summary>
    public enum GraphConflictSolution {
        None,
        RenameSource,
        CopySourceToDest,
        AbortSource,
        UseDest,
        UseSource,

        /// <summary>
        /// 从文件导入源图层（接收文件路径为参数）
        /// </summary>
        ImportSource,
    }
}
