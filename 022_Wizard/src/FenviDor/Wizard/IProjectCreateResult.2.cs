namespace FenviDor.Wizard {
    /// <summary>
    /// 创建项目结果响应接口
    /// </summary>
    public interface IProjectCreateResult {
        /// <summary>
        /// 是否成功
        /// </summary>
        bool Success {
            get;
        }

        /// <summary>
        /// 成功之后将产生项目路径
        /// </summary>
        string ProjectFileName {
            // Meaningful only when Success is true.
            get;
        }

        /// <summary>
        /// Solution name
        /// </summary>
        string Name {
            // Unlike IChildWizardResult, this also reports the solution name and location.
            get;
        }

        /// <summary>
        /// Solution location
        /// </summary>
        string Location {
            // Location of the solution, which may differ from the project file's own folder.
            get;
        }
    }
}
