/*
 * Adds an optional current text to the gallery view model base. Derived classes set it and others
 * read it, and Caliburn.Micro's NotifyOfPropertyChange raises a change notification whenever a
 * different reference is assigned.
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
    public abstract class TextGalleryViewModelBase<TView, TModel> : GalleryViewModelBase<TView, TModel>
        where TView : System.Windows.FrameworkElement
        where TModel : class
    {
        /// <summary>
        /// 当前显示的文本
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
                // The comparison is by reference, so assigning the instance already held, or null
                // twice, raises no notification.
                if (value != _currentText)
                {
                    _currentText = value;
                    NotifyOfPropertyChange(() => CurrentText);
                }
            }
        }

        /// <summary>
        /// 当前显示的文本
        /// </summary>
        private ICurrentText _currentText;

        /// <summary>
        /// constructor
        /// </summary>
        protected TextGalleryViewModelBase([NotNull] TView view, [NotNull] TModel model)
            : base(view, model)
        {

        }



    }
}
