/*
 * Declares the editable text model: position settings at model level plus per-language items that
 * callers add, insert or look up by language id.
 */
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Components.Text
{
    public interface IWritableTextModel : IReadonlyTextModel, IReadonlyTextPosition, IWritableTextPosition
    {
        bool UsePositionSettingsOfItem { get; set; }
        [NotNull]
        IEnumerable<IWritableTextModelItem> Items { get; }
        [NotNull]
        IWritableTextModelItem AddItem([NotNull] Configurations.Language.IReadonlyLanguageConfigItem languageConfig);
        [NotNull]
        IWritableTextModelItem InsertItem(int index, [NotNull] Configurations.Language.IReadonlyLanguageConfigItem languageConfig);
        /// <summary>
        /// May return null, per its CanBeNull annotation, so callers must check the result.
        /// </summary>
        [CanBeNull]
        IWritableTextModelItem TryGetTextModelItem(int languageId);
    }
}
