using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Configurations;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.WatchAddressTable;
using System.Runtime.CompilerServices;

namespace ServiceAccess
{
    // ServiceContainer For FenviDor.Build
    internal class ServiceLocator : ServiceContainerBase
    {
        /// <summary>Gets <see cref="IWindowCatalog"/> instance from internal container.</summary>
        [NotNull] public IWindowCatalog DeviceStore => GetRequiredService<IWindowCatalog>();

        /// <summary>Gets <see cref="TextLookup.ITextLookup"/> instance from internal container.</summary>
        [NotNull] public TextLookup.ITextLookup ProjectStore => GetRequiredService<TextLookup.ITextLookup>();

        /// <summary>Gets <see cref="IDeviceIdResolver"/> instance from internal container.</summary>
        [NotNull] public IDeviceIdResolver TagStore => GetRequiredService<IDeviceIdResolver>();

        /// <summary>Gets <see cref="IModuleProvider"/> instance from internal container.</summary>
        [NotNull] public IModuleProvider ModuleStore => GetRequiredService<IModuleProvider>();

        /// <summary>Gets <see cref="IChannelProvider"/> instance from internal container.</summary>
        [NotNull] public IChannelProvider ChannelStore => GetRequiredService<IChannelProvider>();

        /// <summary>Gets <see cref="IScreenProvider"/> instance from internal container.</summary>
        [NotNull] public IScreenProvider ScreenStore => GetRequiredService<IScreenProvider>();

        /// <summary>Gets <see cref="FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService"/> instance from internal container.</summary>
        [NotNull] public FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService AddressLabelService => GetRequiredService<FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService>();

        /// <summary>Gets <see cref="IAlarmProvider"/> instance from internal container.</summary>
        [NotNull] public IAlarmProvider AlarmStore => GetRequiredService<IAlarmProvider>();

        /// <summary>Gets <see cref="FontRegistry"/> instance from internal container.</summary>
        [NotNull] public FontRegistry EventStore => GetRequiredService<FontRegistry>();

        /// <summary>Gets <see cref="FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService"/> instance from internal container.</summary>
        [NotNull] public FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService DeviceConfigurationService => GetRequiredService<FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService>();

        /// <summary>Gets <see cref="IFormulaRegistry"/> instance from internal container.</summary>
        [NotNull] public IFormulaRegistry RecipeStore => GetRequiredService<IFormulaRegistry>();

        /// <summary>Gets <see cref="Localization.ILanguageSettings"/> instance from internal container.</summary>
        [NotNull] public Localization.ILanguageSettings UnitStore => GetRequiredService<Localization.ILanguageSettings>();

        /// <summary>Gets <see cref="Torvoto.GraphBuilds.IGraphBuildService"/> instance from internal container.</summary>
        [NotNull] public Torvoto.GraphBuilds.IGraphBuildService LanguageStore => GetRequiredService<Torvoto.GraphBuilds.IGraphBuildService>();

        /// <summary>Gets <see cref="IImageProvider"/> instance from internal container.</summary>
        [NotNull] public IImageProvider ImageStore => GetRequiredService<IImageProvider>();

        /// <summary>Gets <see cref="Torvoto.DataSamples.IDataSampleBuildService"/> instance from internal container.</summary>
        [NotNull] public Torvoto.DataSamples.IDataSampleBuildService SymbolStore => GetRequiredService<Torvoto.DataSamples.IDataSampleBuildService>();

        /// <summary>Gets <see cref="AlarmService"/> instance from internal container.</summary>
        [NotNull] public AlarmService ComponentStore => GetRequiredService<AlarmService>();

        /// <summary>Gets <see cref="FenviDor.Hmi.WatchAddressTable.IWatchAddressTableBuildService"/> instance from internal container.</summary>
        [NotNull] public FenviDor.Hmi.WatchAddressTable.IWatchAddressTableBuildService WatchAddressTableBuildService => GetRequiredService<FenviDor.Hmi.WatchAddressTable.IWatchAddressTableBuildService>();

        /// <summary>Gets <see cref="FenviDor.Build.Configurations.IExtendedPropertyInfoService"/> instance from internal container.</summary>
        [NotNull] public FenviDor.Build.Configurations.IExtendedPropertyInfoService ExtendedPropertyInfoService => GetRequiredService<FenviDor.Build.Configurations.IExtendedPropertyInfoService>();

        /// <summary>Gets <see cref="ConfigurationScope"/> instance from internal container.</summary>
        [NotNull] public ConfigurationScope ReportStore => GetRequiredService<ConfigurationScope>();

        /// <summary>Gets <see cref="IPrinterProvider"/> instance from internal container.</summary>
        [NotNull] public IPrinterProvider PrinterStore => GetRequiredService<IPrinterProvider>();

        /// <summary>Gets <see cref="FenviDor.Build.Configurations.IEmailConfigService"/> instance from internal container.</summary>
        [NotNull] public FenviDor.Build.Configurations.IEmailConfigService EmailConfigService => GetRequiredService<FenviDor.Build.Configurations.IEmailConfigService>();

        /// <summary>Gets <see cref="FenviDor.Build.Configurations.IUserLevelService"/> instance from internal container.</summary>
        [NotNull] public FenviDor.Build.Configurations.IUserLevelService UserLevelService => GetRequiredService<FenviDor.Build.Configurations.IUserLevelService>();

        /// <summary>Gets <see cref="FenviDor.Build.Configurations.IUserPermissionService"/> instance from internal container.</summary>
        [NotNull] public FenviDor.Build.Configurations.IUserPermissionService UserPermissionService => GetRequiredService<FenviDor.Build.Configurations.IUserPermissionService>();

        /// <summary>Gets <see cref="FenviDor.Hmi.FontStyleLibrary.IReadonlyFontStyleLibraryService"/> instance from internal container.</summary>
        [NotNull] public FenviDor.Hmi.FontStyleLibrary.IReadonlyFontStyleLibraryService FontStyleLibraryService => GetRequiredService<FenviDor.Hmi.FontStyleLibrary.IReadonlyFontStyleLibraryService>();
    }
}
