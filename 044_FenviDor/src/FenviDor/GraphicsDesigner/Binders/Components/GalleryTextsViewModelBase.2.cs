/*
 * Adds a replaceable, change-notifying collection of IText items on top of the gallery view model
 * base. Subclasses assign it through the protected setter, and bindings read it through the public
 * getter.
 */
using ContinuousLinq;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// Represents the base <see cref="GalleryViewModelBase{TView,TModel}"/>, but containing the <see cref="Texts"/> property.
    /// </summary>
    public abstract class GalleryTextsViewModelBase<TView, TModel> : GalleryViewModelBase<TView, TModel>
        where TView : System.Windows.FrameworkElement
        where TModel : class
    {
        /// <summary>
        /// Stays null until a subclass assigns it, which is why Texts is marked CanBeNull.
        /// </summary>
        private ReadOnlyContinuousCollection<IText> _texts;
        /// <summary>
        /// Gets the collection of <see cref="IText"/> for further use.
        /// </summary>
        [CanBeNull]
        public ReadOnlyContinuousCollection<IText> Texts
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _texts;
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set
            {
                // Equality is by reference, so assigning the same instance again raises no
                // notification, while a different collection with equal contents still does.
                if (ReferenceEquals(value, _texts))
                    return;
                _texts = value;
                NotifyOfPropertyChange(() => Texts);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected GalleryTextsViewModelBase([NotNull] TView view, [NotNull] TModel model) : base(view, model)
        {
        }
    }
}
