/*
 * Contract for objects that hand out a GalleryParam on request and signal changes through
 * GalleryChanged.
 */
using System;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public interface IGallerySource
    {
        event EventHandler GalleryChanged;

        GalleryParam GetGallery();
    }
}
