/*
 * Base for a service provider that exposes project-level services as typed properties. Each getter
 * asks the inherited GetRequiredService for its type on every access, so a read returns whatever
 * is registered at that moment. Derived classes decide how services are stored by implementing the
 * two AddService overloads. They may also override ReplaceService and Dispose, whose bodies here
 * do nothing.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Hmi.AutoSystemOptimize;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Descriptor;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Mqtt;
using FenviDor.Hmi.OPCUA;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Services;

namespace FenviDor.Hmi.Services
{
    /// <summary>
    /// Declares no fields and holds no state of its own; all storage and lookup belong to the base
    /// provider and to subclasses.
    /// </summary>
    public abstract class FsServiceContainer : ServiceProviderBase, IDisposable
    {
        /// <summary>
        /// 音频库Service
        /// </summary>
        [NotNull]
        public IAudioService AudioService
        {
            // Every getter in this class follows this pattern. With no local field, a registration
            // or replacement made later is seen on the next read.
            get { return GetRequiredService<IAudioService>(); }
        }

        /// <summary>
        /// 配置库Service
        /// </summary>
        [NotNull]
        public IDataSampleService DataSampleService
        {
            get { return GetRequiredService<IDataSampleService>(); }
        }

        /// <summary>
        /// 窗口库Service
        /// </summary>
        [NotNull]
        public IHmiWindowService WindowService
        {
            get { return GetRequiredService<IHmiWindowService>(); }
        }

        /// <summary>
        /// 系统宏Service
        /// </summary>
        [NotNull]
        public IMacroService MacroService
        {
            get { return GetRequiredService<IMacroService>(); }
        }

        /// <summary>
        /// 字符串库Service
        /// </summary>
        [NotNull]
        public ITextLibService TextLibService
        {
            get { return GetRequiredService<ITextLibService>(); }
        }

        /// <summary>
        /// 文字标签变量的Service
        /// </summary>
        [NotNull]
        public IAddressLabelService AddressLabelService
        {
            get { return GetRequiredService<IAddressLabelService>(); }
        }

        /// <summary>
        /// 监视表Service
        /// </summary>
        [NotNull]
        public IWatchAddressTableService WatchAddressTableService
        {
            get { return GetRequiredService<IWatchAddressTableService>(); }
        }

        /// <summary>
        /// 工艺参数Service
        /// </summary>
        [NotNull]
        public IFormulaService FormulaService
        {
            get { return GetRequiredService<IFormulaService>(); }
        }

        /// <summary>
        /// 图形库Service
        /// </summary>
        [NotNull]
        public IGraphLibraryService GraphLibraryService
        {
            get { return GetRequiredService<IGraphLibraryService>(); }
        }

        [NotNull]
        public IDeviceService DeviceService
        {
            get { return GetRequiredService<IDeviceService>(); }
        }

        /// <summary>
        /// 配置状态Service
        /// </summary>
        [NotNull]
        public IStatusService StatusService
        {
            get { return GetRequiredService<IStatusService>(); }
        }

        /// <summary>
        /// 语言Service
        /// </summary>
        [NotNull]
        public ILanguageService LanguageService
        {
            get { return GetRequiredService<ILanguageService>(); }
        }

        /// <summary>
        /// 语言配置Service
        /// </summary>
        [NotNull]
        public ILanguageConfigurationService LanguageConfigurationService
        {
            get { return GetRequiredService<ILanguageConfigurationService>(); }
        }

        /// <summary>
        /// 字体Service
        /// </summary>
        [NotNull]
        public IFontFileService FontFileService
        {
            get { return GetRequiredService<IFontFileService>(); }
        }

        /// <summary>
        /// 工程图形库Service
        /// </summary>
        [NotNull]
        public IProjectGraphLibraryService ProjectGraphLibraryService
        {
            get { return GetRequiredService<IProjectGraphLibraryService>(); }
        }

        /// <summary>
        /// 工程文本库Service
        /// </summary>
        [NotNull]
        public ITextLibraryService TextLibraryService
        {
            get { return GetRequiredService<ITextLibraryService>(); }
        }

        /// <summary>
        /// Requested by its concrete class type, unlike the interface-typed services around it.
        /// </summary>
        [NotNull]
        public PropertiesDescriptorProviderFactory PropertiesDescriptorProviderFactory
        {
            get { return GetRequiredService<PropertiesDescriptorProviderFactory>(); }
        }

        [NotNull]
        public IGlobalConfigurationService GlobalConfigurationService
        {
            get { return GetRequiredService<IGlobalConfigurationService>(); }
        }

        [NotNull]
        public IExtendedPropertyInfoService ExtendedPropertyInfoService
        {
            get { return GetRequiredService<IExtendedPropertyInfoService>(); }
        }

        /// <summary>
        /// HMI自动保存Service
        /// </summary>
        [NotNull]
        public IHmiAutoRecoverService AutoRecoverService
        {
            get { return GetRequiredService<IHmiAutoRecoverService>(); }
        }

        /// <summary>
        /// Splash Screen Service
        /// </summary>
        [NotNull]
        public ISplashScreenService SplashScreenService
        {
            get { return GetRequiredService<ISplashScreenService>(); }
        }

        [NotNull]
        public IHmiAutoSystemOptimzieService AutoSystemOptimzieService
        {
            get { return GetRequiredService<IHmiAutoSystemOptimzieService>(); }
        }

        [NotNull]
        public IMacroPasswordConfigService MacroConfigService
        {
            get { return GetRequiredService<IMacroPasswordConfigService>(); }
        }

        [NotNull]
        public IHmiConfigurationService ConfigurationService
        {
            get { return GetRequiredService<IHmiConfigurationService>(); }
        }

        /// <summary>
        /// 定位Service
        /// </summary>
        [NotNull]
        public ILocatingService LocatingService
        {
            get { return GetRequiredService<ILocatingService>(); }
        }

        /// <summary>
        /// 监视表定位
        /// </summary>
        [NotNull]
        public IWatchAddressTableLocationService WatchAddressTableLocationService
        {
            get { return GetRequiredService<IWatchAddressTableLocationService>(); }
        }

        [NotNull]
        public IUserLevelService UserLevelService
        {
            get { return GetRequiredService<IUserLevelService>(); }
        }

        [NotNull]
        public IFontTemplateService FontTemplateService
        {
            get { return GetRequiredService<IFontTemplateService>(); }
        }

        [NotNull]
        public IDeviceTagLibraryService DeviceTagLibraryService
        {
            get { return GetRequiredService<IDeviceTagLibraryService>(); }
        }

        [NotNull]
        public IVariableTagLibraryService VariableTagLibraryService
        {
            get { return GetRequiredService<IVariableTagLibraryService>(); }
        }

        /// <summary>Registered by 017's DeviceStructTagLibraryRegister; read by 060's tree and 013's struct tags.</summary>
        [NotNull]
        public IDeviceStructTagLibraryService DeviceStructTagLibraryService
        {
            get { return GetRequiredService<IDeviceStructTagLibraryService>(); }
        }

        [NotNull]
        public IDeviceConfigurationService DeviceConfigurationService
        {
            get { return GetRequiredService<IDeviceConfigurationService>(); }
        }

        [NotNull]
        public IUserPermissionService UserPermissionService
        {
            get { return GetRequiredService<IUserPermissionService>(); }
        }

        [NotNull]
        public IFontStyleLibraryService FontStyleLibraryService
        {
            get { return GetRequiredService<IFontStyleLibraryService>(); }
        }

        [NotNull]
        public IOPCUANodeService OPCUANodeService
        {
            get { return GetRequiredService<IOPCUANodeService>(); }
        }

        /// <summary>
        /// Unlike the other getters, MqttService and StringTableService carry no NotNull
        /// annotation, although both still go through GetRequiredService.
        /// </summary>
        public IMqttService MqttService
        {
            get { return GetRequiredService<IMqttService>(); }
        }

        public IStringTableService StringTableService
        {
            get { return GetRequiredService<IStringTableService>(); }
        }

        /// <summary>
        /// Registers serviceInstance under serviceType; both arguments are annotated as not null.
        /// </summary>
        public abstract void AddService(
            [NotNull] Type serviceType,
            [NotNull] object serviceInstance);

        /// <summary>
        /// Keyed overload. The key is annotated as possibly null, so an implementation has to
        /// accept an unkeyed registration through this path as well.
        /// </summary>
        public abstract void AddService(
            [CanBeNull] string key,
            [NotNull] Type serviceType,
            [NotNull] object serviceInstance);

        /// <summary>
        /// Empty in the base class. A subclass that does not override it ignores replacement
        /// requests, and the getters keep returning the previously registered instance.
        /// </summary>
        public virtual void ReplaceService(
            [NotNull] Type serviceType,
            [NotNull] object serviceInstance)
        {
        }

        /// <summary>
        /// Empty in the base class, so disposing releases nothing unless a subclass overrides it.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
