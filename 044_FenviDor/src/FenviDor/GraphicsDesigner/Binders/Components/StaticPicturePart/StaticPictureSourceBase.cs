/*
 * Abstract disposable reactive source for a static picture that carries the raw image bytes, where
 * the picture comes from, and its gallery parameters. Derived classes assign the three properties
 * through protected setters. Each setter stores the value and raises a change notification only
 * when the new value is not equal to the stored one.
 */
namespace FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart
{
    using System.ComponentModel;
    using System.Linq.Expressions;

    using FenviDor.Hmi.Components.Graphicses.StaticPicture;
    using FenviDor.Model;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;

    public abstract class StaticPictureSourceBase : DisposableReactiveObject, IStaticPictureSource
    {
        #region Fields

        private byte[] source;
        private PictureOriginType pictureOrigin;
        private GalleryParam galleryParam;
        
        #endregion Fields

        #region Ctors and Dtors

        protected StaticPictureSourceBase()
        {
            //钉住 Source GalleryParam与PictureOrigin属性,也就是说,一旦这三个对象变动,将相应触发属性改变事件
            this.Bindable(Targets => Targets.Source);
            this.Bindable(Targets => Targets.GalleryParam);
            this.Bindable(Targets => Targets.PictureOrigin);
        }

        #endregion

        public byte[] Source
        {
            get { return this.source; }
            protected set
            {
                // Arrays compare by reference, so a new array with the same contents counts as a
                // change.
                if (value == this.source) return;
                this.source = value;
                OnPropertyChanged(() => Source);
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

        public GalleryParam GalleryParam
        {
            get { return this.galleryParam; }
            protected set
            {
                // This uses GalleryParam's own == comparison, so whether an equal but distinct
                // value raises a notification depends on how that type defines equality.
                if (value == this.galleryParam) return;
                this.galleryParam = value;
                OnPropertyChanged(() => GalleryParam);
            }
        }
    }
}
