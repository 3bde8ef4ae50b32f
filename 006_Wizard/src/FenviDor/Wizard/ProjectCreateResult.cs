namespace FenviDor.Wizard
{
    /// <summary>
    /// 项目创建结果
    /// </summary>
    public class ProjectCreateResult : IProjectCreateResult
    {
        /// <summary>
        /// 获取或设置是否成功
        /// </summary>
        public bool Success
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置项目文件路径
        /// </summary>
        public string ProjectFileName
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置位置
        /// </summary>
        public string Location { get; set; }
    }
}
