/*
 * Describes one numbered state that holds per-language text entries. Callers add or insert an
 * entry built from a language config item, and look entries up by language id.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;

namespace FenviDor.Hmi.Components.Parts.SwitchChangePart
{
    public interface ISwitchChangeStateModel
    {
        #region Properties

        int Id { get; }

        IEnumerable<ISwitchChangeLanguageTextModel> LanguageTextInfos { get; }

        #endregion

        #region Methods

        [NotNull]
        ISwitchChangeLanguageTextModel Add([NotNull] IReadonlyLanguageConfigItem languageConfig);

        /// <summary>
        /// Insert places the new entry at the given index within LanguageTextInfos. Like Add, it is
        /// annotated NotNull, so callers do not null-check its result.
        /// </summary>
        [NotNull]
        ISwitchChangeLanguageTextModel Insert(int index, [NotNull] IReadonlyLanguageConfigItem languageConfig);

        #endregion

        #region Methods

        /// <summary>
        /// Annotated CanBeNull, so callers must null-check the lookup result.
        /// </summary>
        [CanBeNull]
        ISwitchChangeLanguageTextModel TryGetItemById(int languageId);

        #endregion
    }
}
