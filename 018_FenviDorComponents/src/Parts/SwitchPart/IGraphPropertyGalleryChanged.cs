using System;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// 图库发生变化的接口
    /// </summary>
    public interface IGraphPropertyGalleryChanged
    {
        /// <summary>
        /// 图库发生变化时触发
        /// </summary>
        event EventHandler GalleryChanged;
    }
}
