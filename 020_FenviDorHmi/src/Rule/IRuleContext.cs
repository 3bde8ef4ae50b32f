namespace FenviDor.Hmi.Rule {
    using Torvoto.Annotations;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Services;
    using FenviDor.Locating;
    using FenviDor.Validation;

    /// <summary>
    ///   提供工程检查规则和解法过程中的服务。
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IRuleContext {
        /// <summary>
        /// Services available to rules while checking.
        /// </summary>
        [NotNull]
        RuleServiceContainer Services { get; }

        /// <summary>
        /// True once any error result has been added; warnings and information do not set it.
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// Index of the sub CPU being checked; null when none applies.
        /// </summary>
        int? CurrentSubCPUIndex { get; set; }

        string OutputDir { get; set; }

        /// <summary>
        ///   添加工程检查结果的错误信息
        /// </summary>
        /// <param name="description"> 错误出处所在的对象的描述。 </param>
        /// <param name="location"> 错误出处所在的对象的位置。 </param>
        void AddErrorResult([NotNull] string description, [NotNull] Location location);

        /// <summary>
        ///   添加工程检查结果的警告信息
        /// </summary>
        /// <param name="description"> 警告出处所在的对象的描述。 </param>
        /// <param name="location"> 警告出处所在的对象的位置。 </param>
        void AddWarningResult([NotNull] string description, [NotNull] Location location);

        /// <summary>
        ///   添加工程检查结果的提示信息
        /// </summary>
        /// <param name="description"> 提示出处所在的对象的描述。 </param>
        /// <param name="location"> 提示出处所在的对象的位置。 </param>
        void AddInformationResult([NotNull] string description, [NotNull] Location location);

        /// <summary>
        /// Id of the window being checked, set by the caller as checking moves between windows.
        /// </summary>
        System.Guid CurrentWindow { get; set; }

        /// <summary>
        /// Clears errors of the current module, or all errors when isClearAll is true.
        /// </summary>
        void ClearModuleError(bool isClearAll = false);

        /// <summary>
        /// 刷新error列表
        /// </summary>
        void RefreshError();
    }
}
