/*
 * Exposes a static picture's single normal setting: where its picture comes from.
 */
namespace FenviDor.Hmi.Components.Graphicses.StaticPicture.StaticPictureNormal
{
    /// <summary>
    ///     表示静态图片组件的普通信息的接口。
    /// </summary>
    public interface IStaticPictureNormalModel
    {
        PictureOriginType PictureOrigin { get; }
    }
}
