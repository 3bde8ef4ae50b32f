/*
 * Exposes a static picture's raw image bytes and raises change notifications when they change.
 */
using System.ComponentModel;

using Torvoto.Annotations;
namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart
{
    /// <summary>
    /// 使用本地文件的静图的信息
    /// </summary>
    public interface ILocalStaticPictureInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Null means there is no image data, so check it before decoding.
        /// </summary>
        [CanBeNull]
        byte[] ImageSource { get; }
    }
}
