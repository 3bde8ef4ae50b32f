/*
 * Base for view models that show read-only text. Subclasses decide how text and size are
 * refreshed, and settings changes from the designer are recorded as refresh edits in the current
 * transaction. BeforeSettings records an edit before a change is applied. AfterSettings records
 * another edit and then refreshes text and size, only when the change was actually applied.
 * SizeLimt carries a size-limit object that subclasses assign.
 */
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Binders.Text;
using FenviDor.GraphicsDesigner.Utils;
using ICSharpCode.WpfDesign;
using Reversible;
using Component = FenviDor.Components.Component;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public abstract class ReadonlyTextViewModelBase<TView, TModel> : ViewModelBase<TView, TModel>, ITextRefreshable, IHandleSettings
        where TView : FrameworkElement
        where TModel : class
    {
        /// <summary>
        /// 大小限制
        /// </summary>
        private FenviDor.Hmi.Components.IComponentSizeLimt _sizeLimt;

        /// <summary>
        /// Called by AfterSettings once a setting has been applied; subclasses decide how the text
        /// is reloaded.
        /// </summary>
        public abstract void RefreshText();

        public abstract void RefreshSize();

        [NotNull]
        public FenviDor.Hmi.Components.IComponentSizeLimt SizeLimt
        {
            get { return _sizeLimt; }
            protected set
            {
                if (ReferenceEquals(value, _sizeLimt))
                    return;

                _sizeLimt = value;
                NotifyOfPropertyChange(() => SizeLimt);
            }
        }

        protected ReadonlyTextViewModelBase([NotNull] TView view, [NotNull] TModel model)
            : base(view, model)
        {
        }

        #region IHandleSettings

        /// <summary>
        /// The before settings.
        /// </summary>
        /// <param name="designItem">
        /// The design item.
        /// </param>
        public void BeforeSettings(DesignItem designItem)
        {
            // Edits can only be added to an open transaction, so with no current transaction, or a
            // finished one, nothing is recorded.
            if (Transaction.Current == null)
            {
                return;
            }

            if (Transaction.Current.IsFinished)
            {
                return;
            }

            // The first flag is true here and false in the matching call in AfterSettings; the
            // other two flags are true in both calls.
            Transaction.Current.AddEdit(new RefreshTextEdit(designItem, true, true, true));
        }

        /// <summary>
        /// The after settings.
        /// </summary>
        /// <param name="designItem">
        /// The design item.
        /// </param>
        /// <param name="isSetted">
        /// The is setted.
        /// </param>
        public virtual void AfterSettings(DesignItem designItem, bool isSetted)
        {
            // When no setting was applied, no edit is recorded and neither text nor size is
            // refreshed.
            if (!isSetted)
            {
                return;
            }

            if (Transaction.Current != null && !Transaction.Current.IsFinished)
            {
                Transaction.Current.AddEdit(new RefreshTextEdit(designItem, false, true, true));
            }

            // Text is refreshed before size, and both refreshes run even when no open transaction
            // took the edit.
            RefreshText();
            RefreshSize();
        }

        #endregion IHandleSettings
    }
}
