using Torvoto.Annotations;

using System.ComponentModel;

namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// 窗体信息
    /// </summary>
    public interface IWindowInformation : INotifyPropertyChanged
    {
        /// <summary>
        /// 此窗体的配置信息
        /// </summary>
        [NotNull]
        IWindowSettings Settings { get; }
    }
}
