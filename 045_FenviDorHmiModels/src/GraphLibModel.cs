using System;
using FenviDor.Hmi.Models;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 表示图库模型。
    /// </summary>
    [Serializable]
    public class GraphLibModel : ProjectModelBaseModel
    {
        #region 属性
        /// <summary>
        /// 获取或设置根分类。
        /// </summary>
        public GraphCategoryModel RootGraphCategory { get; set; }
        #endregion
    }
}
