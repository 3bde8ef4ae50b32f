/*
 * Extends the read-only text view model base with a single IReadonlyText property. Subclasses
 * assign it and views bind to it.
 */
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public abstract class ReadonlyTextViewModel<TView, TModel> : ReadonlyTextViewModelBase<TView, TModel>
        where TView : FrameworkElement
        where TModel : class
    {
        /// <summary>
        /// 文本。
        /// </summary>
        private FenviDor.Hmi.Components.Text.IReadonlyText _text;

        /// <summary>
        /// 文本。
        /// </summary>
        [CanBeNull]
        public Hmi.Components.Text.IReadonlyText Text
        {
            get { return _text; }
            protected set
            {
                // Comparison is by reference, so a different object with equal contents still
                // raises a notification, while reassigning the same instance does not.
                if (ReferenceEquals(value, _text))
                    return;

                _text = value;

                NotifyOfPropertyChange(() => Text);
            }
        }

        protected ReadonlyTextViewModel([NotNull] TView view, [NotNull] TModel model)
            : base(view, model)
        {
        }
    }
}
