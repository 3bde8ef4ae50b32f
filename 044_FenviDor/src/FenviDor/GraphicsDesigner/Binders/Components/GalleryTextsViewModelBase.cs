/*
 * Adds a Texts collection to the gallery view-model base for controls that carry more than one
 * text. Only derived classes can set it. The setter ignores an assignment of the instance already
 * held and raises a change notification for Texts otherwise. The constructor only forwards view
 * and model to the base.
 */
using ContinuousLinq;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using Torvoto.Infrastructure;
using Caliburn.Micro;
using Reversible;


namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public abstract class GalleryTextsViewModelBase<TView, TModel> : GalleryViewModelBase<TView, TModel>
        where TModel : class
        where TView : System.Windows.FrameworkElement
    {
        /// <summary>
        /// 文本 有部分控件包含多个文本。
        /// </summary>
        private ReadOnlyContinuousCollection<IText> _texts;

        /// <summary>
        /// 文本 有部分控件包含多个文本。
        /// </summary>
        [CanBeNull]
        public ReadOnlyContinuousCollection<IText> Texts
        {
            get
            {
                return this._texts;
            }

            protected set
            {
                // Reference comparison means a different collection with the same content still
                // triggers a notification.
                if (ReferenceEquals(value, this._texts))
                {
                    return;
                }

                this._texts = value;
                NotifyOfPropertyChange(() => Texts);
            }
        }

        protected GalleryTextsViewModelBase([NotNull] TView view, [NotNull] TModel model)
            : base(view, model)
        {
        }
    }
}
