/*
 * Abstract holder for an observable collection of effective texts. Subclasses replace the
 * collection through the protected setter, which notifies only when the reference changes.
 */
using ContinuousLinq;
using Torvoto.Model;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// 可用文本行为
    /// </summary>
    public abstract class EffectiveTextsBehaviorBase : PropertyChangedBase, IEffectiveTextsContainer
    {
        public ReadOnlyContinuousCollection<IText> EffectiveTexts
        {
            get { return _effectiveTexts; }
            protected set
            {
                if (value == _effectiveTexts) return;
                _effectiveTexts = value;
                NotifyOfPropertyChange(() => EffectiveTexts);
            }
        }

        /// <summary>
        /// Starts as FakeText.EmptyTexts, so readers get a collection instead of null before a
        /// subclass sets one.
        /// </summary>
        private ReadOnlyContinuousCollection<IText> _effectiveTexts = FakeText.EmptyTexts;
    }
}
