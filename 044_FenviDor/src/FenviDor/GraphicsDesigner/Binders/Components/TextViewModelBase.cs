/*
 * Extends the plain view model base with two notifying properties for text components: the
 * container of effective texts and the optional current text. Both setters are protected, so only
 * derived classes change them. Each setter raises a change notification through
 * NotifyOfPropertyChange only when the new reference differs from the stored one.
 */
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Models;
using Caliburn.Micro;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// 富文本组件基类
    /// </summary>
    public abstract class TextViewModelBase<TView, TModel> : ViewModelBase<TView, TModel>
        where TView : System.Windows.FrameworkElement
        where TModel : class
    {
        /// <summary>
        /// 包含的所有有效的文本集
        /// </summary>
        [NotNull]
        public IEffectiveTextsContainer EffectiveTextsContainer
        {
            get
            {

                return _effectiveTextsContainer;
            }
            protected set
            {
                // Assigning the same instance again raises no notification.
                if (value != _effectiveTextsContainer)
                {
                    _effectiveTextsContainer = value;
                    // The lambda supplies the property name, so renames stay in step.
                    NotifyOfPropertyChange(() => EffectiveTextsContainer);
                }
            }
        }
        /// <summary>
        /// 有效的文本集
        /// </summary>
        private IEffectiveTextsContainer _effectiveTextsContainer;

        /// <summary>
        /// 当前的文本
        /// </summary>
        [CanBeNull]
        public ICurrentText CurrentText
        {
            get
            {
                return _currentText;
            }
            protected set
            {
                // Null is a valid current text, and switching between null and an instance still
                // notifies.
                if (value != _currentText)
                {
                    _currentText = value;
                    NotifyOfPropertyChange(() => CurrentText);
                }
            }
        }
        /// <summary>
        /// 当前的文本
        /// </summary>
        private ICurrentText _currentText;

        /// <summary>
        /// constructor
        /// </summary>
        protected TextViewModelBase([NotNull] TView view,[NotNull] TModel model)
            : base(view, model)
        {

        }



    }
}
