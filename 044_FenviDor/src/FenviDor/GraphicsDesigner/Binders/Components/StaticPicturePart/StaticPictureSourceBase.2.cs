/*
 * Exposes a picture's source bytes, origin and gallery parameters as observable properties that
 * derived classes fill in through protected setters. Each setter stores the value and notifies
 * through OnPropertyChanged only when the value fails the equality check against the current
 * field. The base type is DisposableReactiveObject, so every derived source is disposable.
 */
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Helpers;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Model;

namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart
{
    public abstract class StaticPictureSourceBase : DisposableReactiveObject, IStaticPictureSource
    {
        private byte[ ] m_Source;
        private PictureOriginType m_PictureOrigin;
        public byte[ ] Source
        {
            get
            {
                return m_Source;
            }
            protected set
            {
                // This is a reference comparison on the array, so a fresh array holding the same
                // bytes still raises a notification.
                if ( value == m_Source )
                {
                    return;
                }
                m_Source = value;
                OnPropertyChanged( ( ) => Source );
            }
        }

        public PictureOriginType PictureOrigin
        {
            get
            {
                return m_PictureOrigin;
            }
            protected set
            {
                if ( value == m_PictureOrigin )
                {
                    return;
                }

                m_PictureOrigin = value;
                OnPropertyChanged( ( ) => PictureOrigin );
            }
        }

        private GalleryParam m_GalleryParam;

        public GalleryParam GalleryParam
        {
            get
            {
                return m_GalleryParam;
            }
            protected set
            {
                // GalleryParam is compared with ==, which is reference equality unless its type
                // defines its own operator.
                if ( value == m_GalleryParam )
                {
                    return;
                }

                m_GalleryParam = value;
                OnPropertyChanged( ( ) => GalleryParam );
            }
        }

        [ NotifyConstructor ]
        protected StaticPictureSourceBase()
        {
        }
    }
}
