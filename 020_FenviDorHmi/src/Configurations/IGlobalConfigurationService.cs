using System;
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Project;

namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 全局配置服务.
    /// </summary>
    /// <seealso cref="FenviDor.Hmi.Configurations.IHmiConfigurationService" />
    public interface IGlobalConfigurationService : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// 上载启用.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [upload is enabled]; otherwise, <c>false</c>.
        /// </value>
        bool UploadIsEnabled { get; }

        /// <summary>
        /// 上载密码.
        /// </summary>
        /// <value>
        /// The upload password.
        /// </value>
        string UploadPassword { get; }

        /// <summary>
        /// 下载启用.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [download is enabled]; otherwise, <c>false</c>.
        /// </value>
        bool DownloadIsEnabled { get; }

        /// <summary>
        /// 下载密码.
        /// </summary>
        /// <value>
        /// The download password.
        /// </value>
        string DownloadPassword { get; }

        /// <summary>
        /// 首页窗口配置
        /// </summary>
        Guid HomeWindowId { get; }

        /// <summary>
        /// GetFontNameByFontLibType maps this value to a font name.
        /// </summary>
        FontLibType FontLibType { get; }
        string GetFontNameByFontLibType();
    }
}
