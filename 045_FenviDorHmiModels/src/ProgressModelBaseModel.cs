namespace FenviDor.Hmi.Models
{
    using System;

    /// <summary>
    /// 支持进度通知的Model的基类。
    /// </summary>
    [Serializable]
    public abstract class ProgressModelBaseModel : ModelBaseModel
    {
    } // class ProgressModelBaseModel
} // namespace FenviDor.Hmi.Models
