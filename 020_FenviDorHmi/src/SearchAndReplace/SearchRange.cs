namespace FenviDor.Hmi.SearchAndReplace {
    using System.ComponentModel;
    using Torvoto.Annotations;
    using FenviDor.Validation;

    /// <summary>
    /// Scope of search and replace, from widest to narrowest; CurrentProject as 0 is the default
    /// value.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public enum SearchRange {
        /// <summary>
        /// The search range extended to the whole project.
        /// </summary>
        [Description("当前工程")]
        [UsedImplicitly]
        CurrentProject = 0,

        /// <summary>
        /// The search range extended to current window.
        /// </summary>
        [Description("当前窗口")]
        [UsedImplicitly]
        CurrentWindow,

        /// <summary>
        /// The search range only extending to current selected object.
        /// </summary>
        [Description("编辑器当前选中")]
        [UsedImplicitly]
        CurrentSelected
    }
}
