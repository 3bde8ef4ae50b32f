namespace FenviDor.Wizard {
    /// <summary>
    /// 创建项目结果响应接口
    /// </summary>
    public interface IChildWizardResult {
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

    }
}
