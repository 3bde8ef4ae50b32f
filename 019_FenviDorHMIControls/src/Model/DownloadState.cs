using FenviDor.Hmi;

namespace FenviDor.HMI.Controls.Model
{
    /// <summary>
    /// Stages of a project download. UnEffective means the download finished but has not taken
    /// effect, which differs from Done.
    /// </summary>
    public enum DownloadState
    {
        /// <summary>
        /// 下载中
        /// </summary>
        Downloading,

        /// <summary>
        /// 已下载未生效
        /// </summary>
        UnEffective,
        /// <summary>
        /// 已下载已生效
        /// </summary>
        Done,
        /// <summary>
        /// 下载失败
        /// </summary>
        Failed,
        /// <summary>
        /// 回滚中
        /// </summary>
        RollingBack

    }
}
