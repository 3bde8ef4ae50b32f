using Torvoto.Annotations;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;
using System.ComponentModel;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// Combines readable, writable and positioned text with change notification, adding an editable
    /// font and measured sizes. Each WithPosition size is the measured size plus its margin, so a
    /// width of 80 with an XMargin of 4 gives 84.
    /// </summary>
    public interface IText : ITextPosition, IWritableTextPosition, IReadonlyTextPosition, INotifyPropertyChanged, IReadonlyText
    {
        /// <summary>
        /// 获取字体项目信息。默认设置对象与动态对象不能为空
        /// </summary>
        [NotNull]
        IEditableFontInfo Font { get; }

        /// <summary>
        /// 以文本内容测量出来的宽度。排布方向为横向时使用
        /// </summary>
        double Width { get; }

        /// <summary>
        /// 以文本内容测量出来的高度。排布方向为横向时使用
        /// </summary>
        double Height { get; }

        /// <summary>
        /// 以文本内容测量出来的宽度 + XMargin。排布方向为横向时使用
        /// </summary>
        double WidthWithPosition { get; }

        /// <summary>
        /// 以文本内容测量出来的高度 + YMargin。排布方向为横向时使用
        /// </summary>
        double HeightWithPosition { get; }
    }
}
