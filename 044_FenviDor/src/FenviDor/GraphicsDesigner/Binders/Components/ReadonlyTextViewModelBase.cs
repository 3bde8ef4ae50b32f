/*
 * Base for view models of read-only text components that join the designer's settings workflow and
 * expose text and size refreshing. BeforeSettings and AfterSettings bracket a settings change.
 * Each records a RefreshTextEdit on the current reversible transaction when an unfinished one
 * exists, the first with true and the second with false as the leading flag. AfterSettings then
 * calls the abstract RefreshText and RefreshSize that subclasses implement. SizeLimt holds the
 * size limits and is set only by subclasses.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Text;
using FenviDor.GraphicsDesigner.Binders.Text;
using ICSharpCode.WpfDesign;
using Reversible;
using Csla.Rules;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// Represents the <see cref="ReadonlyText"/> MVVM-compliant model.
    /// </summary>
    public abstract class ReadonlyTextViewModelBase<TView, TModel> : ViewModelBase<TView, TModel>
        , ITextRefreshable, IHandleSettings
        where TView : System.Windows.FrameworkElement
        where TModel : class
    {
        /// <inheritdoc/>
        public abstract void RefreshText();

        /// <inheritdoc/>
        public abstract void RefreshSize();

        private IComponentSizeLimt _sizeLimt;
        /// <summary>
        /// Gets the size limites of the <see cref="Text"/>.
        /// </summary>
        [NotNull]
        public IComponentSizeLimt SizeLimt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _sizeLimt;
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set
            {
                if (ReferenceEquals(value, _sizeLimt))
                    return;
                _sizeLimt = value;
                NotifyOfPropertyChange(() => SizeLimt);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ReadonlyTextViewModelBase([NotNull] TView view, [NotNull] TModel model) : base(view, model)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BeforeSettings(DesignItem designItem)
        {
            // If there is no current transaction, or it has already finished, nothing is recorded
            // and the call has no effect.
            if (Transaction.Current != null && !Transaction.Current.IsFinished)
                Transaction.Current.AddEdit(new RefreshTextEdit(designItem, true, true, true));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void AfterSettings(DesignItem designItem, bool isSetted)
        {
            // When the settings were not applied, no edit is recorded and neither refresh runs.
            if (!isSetted)
                return;
            if (Transaction.Current != null && !Transaction.Current.IsFinished)
                Transaction.Current.AddEdit(new RefreshTextEdit(designItem, false, true, true));
            // These refreshes sit outside the transaction check, so they run whenever isSetted is
            // true, even without an open transaction.
            RefreshText();

            RefreshSize();
        }
    }
}
