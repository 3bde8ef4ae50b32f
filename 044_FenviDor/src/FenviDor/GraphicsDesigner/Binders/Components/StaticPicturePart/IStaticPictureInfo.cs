/*
 * Adds the picture's origin kind and its gallery entry and status to the local image bytes.
 */
using System;

using FenviDor.Hmi.Components.Graphicses.StaticPicture;
namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart
{
    /// <summary>
    /// 使用了画廊的静图的信息
    /// </summary>
    public interface IStaticPictureInfo : ILocalStaticPictureInfo
    {
        PictureOriginType PictureOrigin { get; }

        /// <summary>
        /// Together with GalleryStatusId, this locates the picture's gallery record.
        /// </summary>
        Guid GalleryId { get; }

        int GalleryStatusId { get; }
    }
}
