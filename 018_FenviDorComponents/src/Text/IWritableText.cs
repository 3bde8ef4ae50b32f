using Torvoto.Annotations;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// Mirrors IText but exposes IWritableFont and adds no change notification. WidthWithPosition
    /// adds XMargin to Width, so 50 plus a margin of 6 gives 56.
    /// </summary>
    public interface IWritableText : IReadonlyText, IReadonlyTextPosition, IWritableTextPosition
    {
        /// <summary>
        /// 获取字体项目信息。默认设置对象与动态对象不能为空
        /// </summary>
        [NotNull]
        IWritableFont Font { get; }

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
