/*
 * Abstract reactive base holding a static picture's image bytes, its origin and its gallery
 * identifiers; callers can read them, but only derived classes can assign them. Each setter stores
 * the new value and raises a property-changed notification only when the value differs from the
 * stored one. The constructor registers the image and origin properties with the reactive base
 * before any derived constructor runs.
 */
namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart
{
    using System;
    using System.ComponentModel;
    using ContinuousLinq.Reactive;
    using FenviDor.Hmi.Components.Graphicses.StaticPicture;
    using FenviDor.Model;
    using System.Linq.Expressions;

    public abstract class StaticPictureInfoWrapperBase : ReactiveObject, IStaticPictureInfo, ILocalStaticPictureInfo
    {
        #region Fields

        private byte[] imageSource;
        private PictureOriginType pictureOrigin;

        private Guid galleryId;
        private int galleryStatusId;

        #endregion

        #region Ctors and Dtors

        protected StaticPictureInfoWrapperBase()
           
        {
            //bind to ImageSource and PictureOrigin
            this.Bindable(Model => Model.ImageSource);
            this.Bindable(Model => Model.PictureOrigin);
        }

        #endregion

        public byte[] ImageSource
        {
            get { return this.imageSource; }
            protected set
            {
                // Arrays compare by reference here, so assigning a new array with identical bytes
                // still raises a notification, while assigning the same array again does not.
                if (value == this.imageSource) return;
                this.imageSource = value;
                OnPropertyChanged(() => ImageSource);
            }
        }

        public PictureOriginType PictureOrigin
        {
            get { return this.pictureOrigin; }
            protected set
            {
                if (value == this.pictureOrigin) return;
                this.pictureOrigin = value;
                OnPropertyChanged(() => PictureOrigin);
            }
        }

        public Guid GalleryId 
        {
            get { return this.galleryId; }
            protected set
            {
                // Guid equality compares values, so setting an equal identifier that comes from
                // elsewhere raises no notification.
                if (value == this.galleryId) return;
                this.galleryId = value;
                OnPropertyChanged(() => GalleryId);
            }

        }

        public int GalleryStatusId 
        { 
            get { return this.galleryStatusId; }
            protected set
            {
                if (value == this.galleryStatusId) return;
                this.galleryStatusId = value;
                OnPropertyChanged(() => GalleryStatusId);
            }
        }
    }
}
