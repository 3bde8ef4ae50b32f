/*
 * Wraps another effective-texts container and republishes its texts, narrowed by a
 * language-dependent setting. The constructor stores the setting and inner container and builds
 * the filtered collection once; after that, the static registration rebuilds it whenever the inner
 * container's EffectiveTexts collection is replaced.
 */
using System;
using Torvoto.Annotations;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using FenviDor.Hmi.Configurations;

namespace FenviDor.Components.Text
{
    public class LanguageDependentEffectiveTextsContainer : ReactiveObject, IEffectiveTextsContainer
    {
        public LanguageDependentEffectiveTextsContainer([NotNull] ILanguageDependentSetting languageDependentSetting, [NotNull] IEffectiveTextsContainer effectiveTextsContainer)
        {
            if (languageDependentSetting == null)
            {
                throw new ArgumentNullException("languageDependentSetting");
            }
            if (effectiveTextsContainer == null)
            {
                throw new ArgumentNullException("effectiveTextsContainer");
            }
            // The flag is raised around the assignments so any change callback fired during
            // construction returns early, and the explicit refresh below is the only one performed
            // while building.
            _initing = true;
            _languageDependentSetting = languageDependentSetting;
            EffectiveTextsContainer = effectiveTextsContainer;
            RefreshEffectiveTexts();
            _initing = false;
        }

        [NotNull]
        public IEffectiveTextsContainer EffectiveTextsContainer
        {
            get
            {
                return this._effectiveTextsContainer;
            }
            private set
            {
                if (value == _effectiveTextsContainer)
                    return;

                this._effectiveTextsContainer = value;

                OnPropertyChanged(() => EffectiveTextsContainer);
            }
        }

        public ReadOnlyContinuousCollection<IText> EffectiveTexts
        {
            get
            {
                return this._effectiveTexts;
            }
            private set
            {
                if (value == _effectiveTexts)
                    return;

                this._effectiveTexts = value;

                OnPropertyChanged(() => EffectiveTexts);
            }
        }

        static LanguageDependentEffectiveTextsContainer()
        {
            Register<LanguageDependentEffectiveTextsContainer>()
                .Call(t => t.OnEffectiveTextsChanged()).OnChanged(t => t.EffectiveTextsContainer.EffectiveTexts);
        }

        private void OnEffectiveTextsChanged()
        {
            if (_initing)
                return;

            RefreshEffectiveTexts();
        }

        /// <summary>
        /// When the setting is language-independent only texts with LanguageId 1 pass; otherwise
        /// the condition is true for every item. For example, items with ids 1, 2 and 3 give just
        /// the first in the independent case and all three in the other. The setting is read inside
        /// the predicate, not captured once.
        /// </summary>
        private void RefreshEffectiveTexts()
        {
            EffectiveTexts = EffectiveTextsContainer.EffectiveTexts
                             .Where(t => !_languageDependentSetting.IsLanguageIndependent || t.LanguageId == 1);
        }

        /// <summary>
        /// Set only during the constructor; OnEffectiveTextsChanged checks it to skip refreshes
        /// before construction finishes.
        /// </summary>
        private readonly bool _initing;
        private readonly ILanguageDependentSetting _languageDependentSetting;

        private IEffectiveTextsContainer _effectiveTextsContainer;
        private ReadOnlyContinuousCollection<IText> _effectiveTexts;
    }
}
