/*
 * Holds a static picture's image bytes, origin, gallery id and gallery status id as observable
 * properties. Each setter is protected, so only derived classes can change a value. Each setter
 * raises a change notification through OnPropertyChanged only when the new value differs from the
 * stored field, so repeated assignments of the same value stay silent.
 */
using System;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Helpers;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;

namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart
{
    public abstract class StaticPictureInfoWrapperBase : ReactiveObject, IStaticPictureInfo, ILocalStaticPictureInfo
    {
        private byte[ ] imageSource;

        public byte[ ] ImageSource
        {
            get
            {
                return imageSource;
            }
            protected set
            {
                // For a byte array this comparison checks references, not contents: assigning a
                // new array with identical bytes still notifies, while editing bytes inside the
                // current array never reaches this setter and raises nothing.
                if ( value == imageSource )
                {
                    return;
                }
                imageSource = value;
                OnPropertyChanged( ( ) => ImageSource );
            }
        }

        private PictureOriginType pictureOrigin;

        public PictureOriginType PictureOrigin
        {
            get
            {
                return pictureOrigin;
            }
            protected set
            {
                if ( value == pictureOrigin )
                {
                    return;
                }

                pictureOrigin = value;
                OnPropertyChanged( ( ) => PictureOrigin );
            }
        }

        private Guid galleryId;

        public Guid GalleryId
        {
            get
            {
                return galleryId;
            }
            protected set
            {
                // Guid equality compares values, so assigning an equal id built elsewhere raises
                // no notification.
                if ( value == galleryId )
                {
                    return;
                }
                galleryId = value;
                OnPropertyChanged( ( ) => GalleryId );
            }
        }

        private int galleryStatusId;
        public int GalleryStatusId
        {
            get
            {
                return galleryStatusId;
            }
            protected set
            {
                if ( value == galleryStatusId )
                {
                    return;
                }

                galleryStatusId = value;
                OnPropertyChanged( ( ) => GalleryStatusId );
            }
        }

        [ NotifyConstructor ]
        protected StaticPictureInfoWrapperBase()
        {
        }
    }
}
