namespace FenviDor.Hmi.Models
{
    using System;

    /// <summary>
    /// 支持地域化的文本Model的基类
    /// </summary>
    [Serializable]
    public abstract class LocalizedItemModel : ModelBaseModel
    {
        /// <summary>
        /// 文本表的文本ID。
        /// </summary>
        public int Key
        {
            // An id into a text table that subclasses share; the value is not checked here.
            get;
            set;
        }
    } // class LocalizedItemModel
} // namespace FenviDor.Hmi.Models
