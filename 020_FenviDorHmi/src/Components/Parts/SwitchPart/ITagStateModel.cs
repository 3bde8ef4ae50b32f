/*
 * Tag counterpart of ISwitchChangeStateModel, with the same members: a state Id and per-language
 * texts. Callers add a text, insert one at an index, or look one up by language id.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public interface ITagStateModel
    {
        #region Properties

        int Id { get; }

        IEnumerable<ITagLanguageTextModel> LanguageTextInfos { get; }

        #endregion

        #region Methods

        [NotNull]
        ITagLanguageTextModel Add([NotNull] IReadonlyLanguageConfigItem languageConfig);

        [NotNull]
        ITagLanguageTextModel Insert(int index, [NotNull] IReadonlyLanguageConfigItem languageConfig);

        #endregion

        #region Methods

        /// <summary>
        /// Annotated CanBeNull, so callers must null-check the lookup; Add and Insert are annotated
        /// NotNull.
        /// </summary>
        [CanBeNull]
        ITagLanguageTextModel TryGetItemById(int languageId);

        #endregion
    }
}
