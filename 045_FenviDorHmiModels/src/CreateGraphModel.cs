using System;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 表示插入图模型。
    /// </summary>
    [Serializable]
    public class CreateGraphModel : ModelBaseModel
    {
        #region 属性
        /// <summary>
        /// 获取或设置当前图分类目录。
        /// </summary>
        public string CurrentCategoryDir { get; set; }

        /// <summary>
        /// 获取或设置图名字。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置图状态数。
        /// </summary>
        public int? StatusCount { get; set; }

        /// <summary>
        /// 获取或设置值，该差指示是否来自图分类。
        /// </summary>
        public bool IsFromCategory { get; set; }

        /// <summary>
        /// 获取或设置宽度。
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 获取或设置高度。
        /// </summary>
        public double Height { get; set; }
        #endregion
    }
}
