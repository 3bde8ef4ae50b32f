/*
 * Holds a disposable GalleryBase for gallery-shaped view models and ties its lifetime to the view
 * model. Replacing the gallery disposes the previous one, and disposing the view model disposes
 * the current gallery before the base cleanup runs.
 */
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Binders.Gallery;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// Represents the base <see cref="ViewModelBase{TView,TComponent} "/> of <see cref="GalleryViewModelBase{TView,TModel}" /> shape.
    /// </summary>
    public abstract class GalleryViewModelBase<TView, TModel> : ViewModelBase<TView, TModel>
        where TView : System.Windows.FrameworkElement
        where TModel : class
    {
        private GalleryBase _gallery;

        /// <summary>
        /// Gets or sets the <see cref="GalleryBase"/> that provides LINQ functions for creating new collections.
        /// </summary>
        [CanBeNull]
        public GalleryBase Gallery
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _gallery;
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set
            {
                // The gallery being replaced is disposed before the new value is stored, so the
                // view model owns each gallery assigned to it.
                if (_gallery != null)
                    _gallery.Dispose();


                _gallery = value;
                // Raised on every assignment, including assigning null to clear a previous
                // gallery.
                NotifyOfPropertyChange(() => Gallery);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected GalleryViewModelBase([NotNull] TView view, [NotNull] TModel model) : base(view, model)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Dispose()
        {
            // Gallery is null until a subclass assigns one, so the check skips disposal in that
            // case; base.Dispose runs either way.
            if(Gallery!= null)
            Gallery.Dispose();
            base.Dispose();
        }
    }
}
