/*
 * Narrows the read-only language item, giving it a non-null IFontInfo font and an editable font.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Configurations.Language
{
    public interface ILanguageConfigItem : IReadonlyLanguageConfigItem
    {
        [NotNull]
        new IFontInfo Font { get; }
        [NotNull]
        new IEditableFontInfo EditableFont { get; }
    }
}
