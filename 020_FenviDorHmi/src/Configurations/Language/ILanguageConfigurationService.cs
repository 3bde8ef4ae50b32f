/*
 * Edits the language list. It exposes live read-only collections of items, observable items and
 * language entries, adds a language, opens the configuration, and raises ConfigurationsChanged.
 */
using System;
using System.Globalization;
using ContinuousLinq;
using Torvoto.Annotations;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Configurations.Language
{
    public interface ILanguageConfigurationService : IReadonlyLanguageConfigService
    {
        [NotNull]
        new ReadOnlyContinuousCollection<ILanguageConfigItem> Configurations { get; }

        [NotNull]
        ReadOnlyContinuousCollection<IObservableLanguageConfigItem> ObservableConfigurations { get; } 

        [NotNull]
        ReadOnlyContinuousCollection<LanguageItem> GetLanguageItems();

        /// <summary>
        /// Culture and font default to null, so a caller may add a language without either.
        /// </summary>
        int AddItem(CultureInfo culture = null, IReadonlyFont font = null);

        void OpenConfiguration();

        event EventHandler ConfigurationsChanged;

        int HmiDefaultLanguageId { get; }

    }

}
