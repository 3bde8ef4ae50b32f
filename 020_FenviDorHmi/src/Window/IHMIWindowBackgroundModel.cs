/*
 * A read-only window background: the fill mode, an image Guid, the image source type, and the raw
 * image bytes.
 */
namespace FenviDor.Hmi.Window {
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.Validation;

    /// <summary>
    /// 表示窗口背景模型的接口。
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IHMIWindowBackgroundModel {
        /// <summary>
        /// 获取背景填充的模式。
        /// </summary>
        BackgroundFillType BackgroundFillMode { get; }

        /// <summary>
        /// The image can be reached by this Guid and also as raw bytes through Image, with
        /// ImageSourceType alongside.
        /// </summary>
        Guid ImageId { get; }

        ImageSourceType ImageSourceType { get; }

        /// <summary>
        ///   获取显示的图片。
        /// </summary>
        byte[] Image { get; }
    }
}
