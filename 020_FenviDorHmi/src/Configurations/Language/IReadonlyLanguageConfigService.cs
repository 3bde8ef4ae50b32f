/*
 * Exposes the languages as a read-only collection keyed by integer language id.
 */
using Torvoto.Annotations;
using Torvoto.Collection;

namespace FenviDor.Hmi.Configurations.Language
{
    public interface IReadonlyLanguageConfigService
    {
        [NotNull]
        IKeyBasedReadonlyCollection<int, IReadonlyLanguageConfigItem> Languages { get; }
    }
}
