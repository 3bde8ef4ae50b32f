/*
 * Exposes a static picture's source bytes, origin kind and optional gallery parameters, with
 * change notification.
 */
using System.ComponentModel;

using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Project;
namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart
{
    /// <summary>
    /// 静图的源数据信息
    /// </summary>
    public interface IStaticPictureSource : INotifyPropertyChanged
    {
        /// <summary>
        /// May be null, so consumers must check it before use.
        /// </summary>
        [CanBeNull]
        byte[] Source { get; }


        PictureOriginType PictureOrigin { get; }

        /// <summary>
        /// May be null; nothing in this contract ties its presence to PictureOrigin.
        /// </summary>
        [CanBeNull]
        GalleryParam GalleryParam { get; }
    }
}
