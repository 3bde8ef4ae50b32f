/*
 * Adds a single read-only Text source to the read-only text view-model base. Derived classes set
 * it through the protected setter, which ignores the instance already held and otherwise raises a
 * change notification. The accessors and constructor are marked NoInlining, so each stays a
 * separate method rather than being inlined into callers.
 */
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Text;
using IReadonlyText = FenviDor.Hmi.Components.Text.IReadonlyText;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// Represents a <see cref="ReadonlyText"/> MVVM-compliant model.
    /// </summary>
    public abstract class ReadonlyTextViewModel<TView, TModel> : ReadonlyTextViewModelBase<TView, TModel>
        where TView : System.Windows.FrameworkElement
        where TModel : class
    {
        private IReadonlyText _text;
        /// <summary>
        /// Gets the source text box.
        /// </summary>
        [CanBeNull]
        public IReadonlyText Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _text;
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set
            {
                // A reference-equal value returns early, so no notification is raised for it.
                if (ReferenceEquals(value, _text))
                    return;
                _text = value;
                NotifyOfPropertyChange(() => Text);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ReadonlyTextViewModel([NotNull] TView view, [NotNull] TModel model) : base(view, model)
        {
        }
    }
}
