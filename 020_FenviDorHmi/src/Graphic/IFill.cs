/*
 * Describes how a shape is filled: solid foreground and background colors, a fill type, a gradient
 * orientation and kind, and a texture index. Every property is read-write. The interface extends
 * INotifyPropertyChanged, so implementations raise PropertyChanged when a value is set, which lets
 * bound views refresh when a fill is edited.
 */
using System.ComponentModel;
using System.Windows.Media;
using FenviDor.Validation;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Hmi.Graphic {
    [CheckTypePublic, CheckMemberPublic]
    public interface IFill:INotifyPropertyChanged {
        bool IsFillUsed { get; set; }

        bool CanFillChanged { get; set; }

        /// <summary>
        /// 获取或设置前景色（单色填充无渐变色）
        /// </summary>
        Color ForegroundFillColor { get; set; }

        /// <summary>
        /// 获取或设置背景色（单色填充无渐变色）
        /// </summary>
        Color BackgroundFillColor { get; set; }

        /// <summary>
        /// 获取或设置填充类型。
        /// </summary>
        BackgroundFillType FillType { get; set; }

        /// <summary>
        /// 获取或设置渐变方向类型。
        /// </summary>
        GradientOrientationType GradientOrientation { get; set; }

        /// <summary>
        /// 渐变类型
        /// </summary>
        GradientType GradientType { get; set; }

        /// <summary>
        /// 获取或设置纹理的索引，用于指定其在应用程序纹理中的位置。
        /// 当矢量/图片的填充类型是绘制纹理填充时调用。
        /// </summary>
        int TextureIndex { get; set; }
    }
}
