/*
 * Holds a gallery's parameter object and raises a property-change notification whenever a derived
 * class replaces it with a different value.
 */
using System.Runtime.CompilerServices;
using Csla;
using Torvoto.Model;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;

namespace FenviDor.GraphicsDesigner.Binders.Gallery
{
    public abstract class GalleryBase : DisposableInfo
    {
        private GalleryParam _galleryParam;
        public GalleryParam GalleryParam
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _galleryParam;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected set
            {
                // The setter compares with the != operator, so assigning a value that compares
                // equal changes nothing and raises no notification.
                if (_galleryParam != value)
                {
                    _galleryParam = value;
                    this.NotifyOfPropertyChange(() => GalleryParam);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected GalleryBase()
        {
        }
    }
}
