/*
 * Builds, per configured language, a text entry (text source, font and position) for whatever
 * status and text model a subclass supplies, and publishes the result as EffectiveTexts with a
 * change notification. Subclasses override GetStatusId and GetTextModel, then call
 * RefreshEffectiveTexts whenever either changes. The Create* hooks build each language's parts and
 * can be overridden. A negative status or a null model resets the result to the empty collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ContinuousLinq;
using Torvoto.Annotations;
using Torvoto.Model;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.Components.Text
{
    public abstract class EffectiveTextsContainerAdapter : PropertyChangedBase, IEffectiveTextsContainer
    {
        #region Properties

        #region EffectiveTexts

        /// <summary>
        /// Gets the effective texts.
        /// </summary>
        /// <value>The effective texts.</value>
        public ReadOnlyContinuousCollection<IText> EffectiveTexts
        {
            get { return _effectiveTexts; }
            protected set
            {
                // The reference check raises no notification when the same collection instance is
                // assigned again, for example the empty collection twice in a row.
                if (ReferenceEquals(value, _effectiveTexts)) return;
                _effectiveTexts = value;
                NotifyOfPropertyChange(() => EffectiveTexts);
            }
        }
        /// <summary>
        /// Starts as the same empty collection that refresh falls back to, so readers see that
        /// value before the first refresh.
        /// </summary>
        private ReadOnlyContinuousCollection<IText> _effectiveTexts = FakeText.EmptyTexts;

        #endregion

        #endregion

        #region Fields

        private readonly IHmiProject _project;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="EffectiveTextsContainerAdapter"/> class.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <exception cref="System.ArgumentNullException">project</exception>
        protected EffectiveTextsContainerAdapter([NotNull] IHmiProject project)
        {
            if (project == null) throw new ArgumentNullException("project");
            _project = project;
        }

        #endregion

        #region Protrected

        /// <summary>
        /// Both guards must pass before the project's language and text library services are read.
        /// </summary>
        protected void RefreshEffectiveTexts()
        {
            var statusId = GetStatusId();

            // With the default hooks the status id is -1, so this path is taken and the result
            // stays empty.
            if (statusId < 0)
            {
                EffectiveTexts = FakeText.EmptyTexts;
                return;
            }

            var textModel = GetTextModel();

            if (textModel == null)
            {
                EffectiveTexts = FakeText.EmptyTexts;
                return;
            }

            var languageConfigItems = _project.Services.LanguageConfigurationService.Configurations;
            var textLibraryItems = _project.Services.TextLibraryService.ObservableItems;

            // The ContinuousLinq Select over the language configurations yields the
            // ReadOnlyContinuousCollection the property needs. Each language id is passed to all
            // three factories.
            EffectiveTexts = languageConfigItems.Select(info => (IText)new FakeText(statusId, info.Id,
                CreateTextSource(info.Id, textModel, textLibraryItems), CreateFont(info.Id, textModel, languageConfigItems), CreatePosition(info.Id, textModel, languageConfigItems)));
        }

        [CanBeNull]
        protected virtual ITextModel GetTextModel()
        {
            // The default has no model, so the base class alone never builds texts.
            return null;
        }

        protected virtual int GetStatusId()
        {
            return -1;
        }

        [NotNull]
        protected virtual ITextSource CreateTextSource(int languageId, [NotNull] ITextModel textModel,
                                                       [NotNull] ReadOnlyContinuousCollection<IObservableTextLibraryItem> textLibraryItems)
        {
            return new TextSource(languageId, textModel, textLibraryItems);
        }

        [NotNull]
        protected virtual IEditableFontInfo CreateFont(int languageId, [NotNull] ITextModel textModel,
                                                       [NotNull] IEnumerable<ILanguageConfigItem> languageConfigItems)
        {
            // Single throws if no configuration, or more than one, has this language id.
            return new FakeFontInfo(textModel, languageConfigItems.Single(t => t.Id == languageId));
        }

        [NotNull]
        protected virtual ITextPosition CreatePosition(int languageId, [NotNull] ITextModel textModel,
                                                       [NotNull] IEnumerable<ILanguageConfigItem> languageConfigItems)
        {
            // Same lookup as CreateFont, with the same rule that exactly one configuration must
            // match.
            return new FakeTextPosition(textModel, languageConfigItems.Single(t => t.Id == languageId));
        }

        #endregion
    }
}
