/*
 * Extends the generic view model base with two change-notifying properties, the container of
 * effective texts and the current text, which only subclasses may set.
 */
using System.Windows;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Library;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public abstract class TextViewModelBase<TView, TModel> : ViewModelBase<TView, TModel>
        where TView : FrameworkElement
        where TModel : class
    {
        private IEffectiveTextsContainer _effectiveTextsContainer;
        /// <summary>
        /// Although marked NotNull, the field stays null until a subclass assigns it.
        /// </summary>
        [NotNull]
        public IEffectiveTextsContainer EffectiveTextsContainer
        {
            get{return _effectiveTextsContainer;}
            protected set
            {
                if (value == _effectiveTextsContainer) return;
                _effectiveTextsContainer = value;


                NotifyOfPropertyChange(() => EffectiveTextsContainer);
            }
        }

        private ICurrentText _currentText;

        [CanBeNull]
        public ICurrentText CurrentText
        {
            get{return _currentText;}
            protected set
            {
                // Same early return as above: setting the same reference raises no PropertyChanged
                // event.
                if (value == _currentText) return;
                _currentText = value;


                NotifyOfPropertyChange(() => CurrentText);
            }
        }

        /// <summary>
        /// Does no binding itself; subclasses call the inherited Bind when ready.
        /// </summary>
        protected TextViewModelBase([NotNull] TView view, [NotNull] TModel model) : base(view, model)
        {
        }
    }
}
