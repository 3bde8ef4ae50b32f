using System.ComponentModel;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// 额外大小容器接口
    /// </summary>
    public interface IExtraSizeContainer : INotifyPropertyChanged
    {
        /// <summary>
        /// 额外的宽度
        /// </summary>
        double ExtraWidth { get; }

        /// <summary>
        /// 额外的高度
        /// </summary>
        double ExtraHeight { get; }
    }
}
