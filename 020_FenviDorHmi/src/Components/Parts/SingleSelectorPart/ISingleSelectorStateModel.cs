/*
 * One single-selector state: a settable id and its texts for each language. TryGetItemById may
 * return null for a language id. Add and Insert build a text entry from a language config item and
 * return it non-null.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart
{
    public interface ISingleSelectorStateModel
    {
        int Id { get; set; }

        IEnumerable<ISingleSelectorLanguageTextModel> LanguageTextInfos { get; }

        [CanBeNull]
        ISingleSelectorLanguageTextModel TryGetItemById(int languageId);

        [NotNull]
        ISingleSelectorLanguageTextModel Add([NotNull]IReadonlyLanguageConfigItem languageConfig);

        [NotNull]
        ISingleSelectorLanguageTextModel Insert(int index, [NotNull]IReadonlyLanguageConfigItem languageConfig);
    }
}
