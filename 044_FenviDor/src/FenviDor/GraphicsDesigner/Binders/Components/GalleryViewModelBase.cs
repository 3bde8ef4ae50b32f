/*
 * Holds a gallery object for a view model and takes charge of disposing it. Assigning a new
 * Gallery disposes the one held before. Disposing the view model disposes the current gallery and
 * then runs the base disposal.
 */
using System.Windows;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using Torvoto.Infrastructure;
using Caliburn.Micro;
using ICSharpCode.WpfDesign;
using Reversible;
using FenviDor.GraphicsDesigner.Binders.Text;
using FenviDor.Components.Text;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public abstract class GalleryViewModelBase<TView, TModel> : ViewModelBase<TView, TModel>
        where TModel : class
        where TView : System.Windows.FrameworkElement
    {
        /// <summary>
        /// gallery
        /// </summary>
        private GalleryBase _gallery;

        /// <summary>
        /// gallery
        /// </summary>
        [CanBeNull]
        public GalleryBase Gallery
        {
            get
            {
                return this._gallery;
            }

            protected set
            {
                // There is no equality check, so the held gallery is disposed on each assignment
                // before the new value is stored and announced.
                if (this._gallery != null)
                {
                    this._gallery.Dispose();
                }

                this._gallery = value;

                NotifyOfPropertyChange(() => Gallery);
            }
        }

        protected GalleryViewModelBase([NotNull] TView view, [NotNull] TModel model)
            : base(view, model)
        {
        }

        /// <summary>
        /// Disposes the current gallery, if any, before handing on to the base disposal.
        /// </summary>
        public override void Dispose()
        {
            if (Gallery != null)
            {
                Gallery.Dispose();
            }

            base.Dispose();
        }
    }
}
