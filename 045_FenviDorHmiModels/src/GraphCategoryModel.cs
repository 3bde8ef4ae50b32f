using System;
using System.Collections.Generic;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 表示图分类模型。
    /// </summary>
    [Serializable]
    public class GraphCategoryModel : ModelBaseModel
    {
        #region 属性
        /// <summary>
        /// 获取或设置分类名字。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置分类显示文本。
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 获取或设置分类路径。
        /// </summary>
        public string Dir { get; set; }

        /// <summary>
        /// 获取或设置其子分类集合。
        /// </summary>
        public List<GraphCategoryModel> ChildCategories { get; set; }

        /// <summary>
        /// 获取或设置此分类下图集合。
        /// </summary>
        public List<GraphModel> Graphs { get; set; }

        #endregion
    }
}
