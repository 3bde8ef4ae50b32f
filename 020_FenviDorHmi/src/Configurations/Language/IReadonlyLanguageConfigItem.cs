/*
 * Read-only language entry with an integer id and a non-null culture and font.
 */
using System.Globalization;
using Torvoto.Annotations;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Configurations.Language
{
    public interface IReadonlyLanguageConfigItem
    {
        int Id { get; }
        [NotNull]
        CultureInfo Culture { get; }
        [NotNull]
        IReadonlyFont Font { get; }
    }
}
