using FenviDor.Hmi.Components;
using System.ComponentModel;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// Text大小限制器的参数
    /// </summary>
    public interface ITextSizeLimiterParameter : INotifyPropertyChanged
    {
        /// <summary>
        /// 是否截断文本
        /// </summary>
        bool ToTruncate { get; }

        /// <summary>
        /// 是否使用动画
        /// </summary>
        bool UsingAnimation { get; }

        /// <summary>
        /// 动画方向类型
        /// </summary>
        GraphicsAnimationDirectionType AnimationDirectionType { get; }
    }
}
