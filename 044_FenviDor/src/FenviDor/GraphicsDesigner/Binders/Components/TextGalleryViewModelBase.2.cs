/*
 * Adds a change-notifying CurrentText property to the gallery view model base, for text-aware
 * gallery components whose subclasses set the current text.
 */
using System.Windows;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Library;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public abstract class TextGalleryViewModelBase<TView,TModel> : GalleryViewModelBase<TView,TModel>
        where TView : FrameworkElement
        where TModel : class
    {
        private ICurrentText _currentText;
        [CanBeNull]
        public ICurrentText CurrentText
        {
            get{return _currentText;}
            protected set
            {
                // Assigning the same reference returns early, so bindings are notified only on a
                // real change; null is allowed.
                if (value == _currentText) return;
                _currentText = value;


                NotifyOfPropertyChange(() => CurrentText);
            }
        }

        protected TextGalleryViewModelBase([NotNull] TView view, [NotNull] TModel model) : base(view,model)
        {
        }
    }
}
