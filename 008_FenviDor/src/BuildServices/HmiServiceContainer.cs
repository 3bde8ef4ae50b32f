/*
 * Keeps one process-wide container that resolves build-time services from IoC on first use, loads
 * each one from the matching part of the project configuration cache, and caches it in an
 * object-typed field. The refresh and reset methods either drop a field or reload the instance it
 * holds. Some getters depend on others: the device service pulls in the formula service, and the
 * text library shares the mirror character map. LoadOperationRecords turns the placeholders in
 * enabled operation-record descriptions into numbered records. It matches each placeholder first
 * against the watch address table and then against window graphics that LoadWindowGraphics and
 * CollectGraphics flatten into a shared list.
 */
#pragma warning disable 0067
#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 1591
#pragma warning disable 8981

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Torvoto.Infrastructure;
using FenviDor.DBModel;
using FenviDor.Hmi.Components;
using FenviDor.Model;

namespace BuildServices
{
    /// <summary>
    /// 发布上下文的服务容器：按需创建、初始化并缓存发布过程所需的各项服务，
    /// 并汇总操作记录数据。
    /// </summary>
    internal class HmiServiceContainer
        : Torvoto.Services.ServiceContainerBase
    {
        /// <summary>
        /// 静态实例
        /// </summary>
        private static HmiServiceContainer _instance;

        /// <summary>
        /// 匹配描述中 {名称} 占位符的正则
        /// </summary>
        private static readonly Regex PlaceholderPattern = new Regex("{([^}]+)}", RegexOptions.Compiled);

        #region 各种服务实例声明

        /// <summary>
        /// Each cached service is held as object and cast to its concrete type to initialize it,
        /// and to its interface to return it, so the resolved type must implement both. Null means
        /// the service has not been created yet or was dropped by a refresh or reset method.
        /// </summary>
        private object _windowService = null;

        /// <summary>
        /// 文本库服务是否已初始化
        /// </summary>
        private bool _isTextLibraryInitialized = false;

        /// <summary>
        /// Shared by TextLibraryService, TextLibraryProvider and RefreshTextLibrary. Whichever of
        /// them first runs on a null field resolves the instance, and only TextLibraryService runs
        /// Initialize, guarded by _isTextLibraryInitialized.
        /// </summary>
        private object _textLibraryService = null;

        /// <summary>
        /// Depends on the formula service. HmiProjectService fills it, and RefreshProjectSettings
        /// and Reset set it back to null so the next access loads it against the current formulas.
        /// </summary>
        private object _deviceRegistry = null;

        private object _configurationRuleChecker = null;

        private object _macroService = null;

        private object _itemRegistry = null;

        private object _addressLabelService = null;

        private object _audioFileService = null;

        private object _fontCacheBuilder = null;

        private object _formulaCatalogService = null;

        private object _languageConfigService = null;

        private object _graphLibraryService = null;

        private object _pictureInfoCollection = null;

        private object _dataSampleManager = null;

        /// <summary>
        /// Mirror character map passed to the text library by both Initialize and
        /// LoadTextLibConfig. It is created through TextLibraryContext, so both calls get the same
        /// instance until Reset.
        /// </summary>
        private object _mirrorCharMap = null;

        private object _watchAddressTableBuildService = null;

        private object _extendedPropertyInfoService = null;

        private object _deviceTagLibraryService = null;

        private object _variableTagBuildLibraryService = null;

        private object _emailConfigService = null;

        private object _userLevelService = null;

        private object _userPermissionService = null;

        private object _fontStyleLibraryService = null;

        private object _stringTableBuilder = null;

        /// <summary>
        /// Reset does not clear this field, so the history data service outlives a full reset of
        /// the other services.
        /// </summary>
        private object _historyDataExporter = null;

        /// <summary>
        /// Replaced with a new list on every LoadOperationRecords call. It is null until that first
        /// call or a SetOperationRecords call.
        /// </summary>
        private List<OperationRecordModel> _operationRecords;

        /// <summary>
        /// Replaced as a whole, never merged, on each LoadOperationRecords call.
        /// </summary>
        private Dictionary<string, List<RecordComponentInfo>> _recordComponents;

        /// <summary>
        /// Scratch list of the leaf graphics of one window. It is replaced on every
        /// LoadWindowGraphics call and read by LoadOperationRecords right after each load.
        /// </summary>
        private List<IGraphicModel> _collectedGraphics;

        #endregion

        #region 发布上下文服务集定义

        /// <summary>
        /// 获取窗口查询服务；首次获取时设置工程目录。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WindowLookups.IWindowLookup WindowManager()
        {
            // The instance is resolved and given the project directory only once. Later calls
            // reuse it even if the cached project directory changes, until Reset clears the field.
            if (_windowService == null)
            {
                _windowService = IoC.Resolve<WindowServices.WindowService>();
                ((WindowServices.WindowService)_windowService).SetProjectDirectory(ConfigurationCache.ProjectConfigCache.GetInstance().GetDirectoryName());
            }

            return (WindowLookups.IWindowLookup)_windowService;
        }

        /// <summary>
        /// 获取文本库服务，并确保已按文本库配置初始化。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextLibrary.ITextLibraryAccess TextLibraryService()
        {
            // Handles three states. With no instance, it resolves one and initializes it. With an
            // instance created by TextLibraryProvider or RefreshTextLibrary while the flag is
            // false, it initializes that instance now. Otherwise it returns the instance as it is.
            if (_textLibraryService == null)
            {
                _isTextLibraryInitialized = true;
                _textLibraryService = IoC.Resolve<TextLibraryService.TextLibraryService2>();
                ((TextLibraryService.TextLibraryService2)_textLibraryService).Initialize(ConfigurationCache.ProjectConfigCache.GetInstance().GetTextLibConfig(), TextLibraryContext());
            }
            else if (!_isTextLibraryInitialized)
            {
                // Reached when the instance came from TextLibraryProvider or RefreshTextLibrary.
                // It initializes with the text library configuration and the shared mirror map,
                // then marks the instance done so Initialize does not run on it again.
                _isTextLibraryInitialized = true;
                ((TextLibraryService.TextLibraryService2)_textLibraryService).Initialize(ConfigurationCache.ProjectConfigCache.GetInstance().GetTextLibConfig(), TextLibraryContext());
            }

            return (TextLibrary.ITextLibraryAccess)_textLibraryService;
        }

        /// <summary>
        /// 获取文本库服务实例，不进行初始化。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextLibrary.ITextLibraryAccess TextLibraryProvider()
        {
            if (_textLibraryService == null)
            {
                // Only a fresh instance is marked uninitialized. An instance already initialized
                // by TextLibraryService keeps its flag, so calling this getter afterwards does not
                // cause a second Initialize.
                _isTextLibraryInitialized = false;
                _textLibraryService = IoC.Resolve<TextLibraryService.TextLibraryService2>();
            }

            return (TextLibrary.ITextLibraryAccess)_textLibraryService;
        }

        /// <summary>
        /// 获取按 HMI 工程和公式加载的设备服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceHosting.IDeviceModelService HmiProjectService()
        {
            // ProjectSettingsService is called before Load, so the formula service is created and
            // loaded from the cache first if needed. The cast requires the formula service to also
            // implement the read-only formula interface.
            if (_deviceRegistry == null)
            {
                _deviceRegistry = IoC.Resolve<HmiDeviceServices.DeviceRegistry>();
                ((HmiDeviceServices.DeviceRegistry)_deviceRegistry).Load(ConfigurationCache.ProjectConfigCache.GetInstance().GetHmiProject(), (FenviDor.Hmi.FormulaLibrary.IReadonlyFormulaService)ProjectSettingsService());
            }

            return (DeviceHosting.IDeviceModelService)_deviceRegistry;
        }

        /// <summary>
        /// 获取配置规则检查服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigRules.IConfigRules ConfigurationStore()
        {
            if (_configurationRuleChecker == null)
            {
                _configurationRuleChecker = IoC.Resolve<HmiConfigurationChecks.ConfigurationRuleChecker>();
            }

            return (ConfigRules.IConfigRules)_configurationRuleChecker;
        }

        /// <summary>
        /// 获取按宏及宏密码信息初始化的宏服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Macros.IMacroService MacroPasswordService()
        {
            if (_macroService == null)
            {
                _macroService = IoC.Resolve<MacroServices.MacroService>();
                ((MacroServices.MacroService)_macroService).Initialize(ConfigurationCache.ProjectConfigCache.GetInstance().GetMacros(), ConfigurationCache.ProjectConfigCache.GetInstance().GetMacroPasswordInfo(), ConfigurationCache.ProjectConfigCache.GetInstance().GetSubMacroPasswordInfo());
            }

            return (Macros.IMacroService)_macroService;
        }

        /// <summary>
        /// 获取寄存器表服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegisterTables.IRegisterTable RegisterTableService()
        {
            // Created directly instead of through IoC, and given no configuration from the cache.
            // Only Reset drops it.
            if (_itemRegistry == null)
            {
                _itemRegistry = new FenviDor.Build.Services.ItemRegistry();
            }

            return (RegisterTables.IRegisterTable)_itemRegistry;
        }

        /// <summary>
        /// 获取只读地址标签服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService AddressLabelService()
        {
            if (_addressLabelService == null)
            {
                // Built from the address label list taken from the cache at creation time.
                // ResetAddressLabelService or Reset drops it, so the next call sees the current
                // labels.
                _addressLabelService = new AddressLabelAdapters.ReadonlyAddressLabelService(ConfigurationCache.ProjectConfigCache.GetInstance().GetAddressLabelLib().AddressLabels);
            }

            return (FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService)_addressLabelService;
        }

        /// <summary>
        /// 获取按音频库加载的音频信息服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AudioInfos.IAudioInfoService AudioLibraryService()
        {
            if (_audioFileService == null)
            {
                // Loaded once from the audio library. ResetAudioLibraryService or Reset drops it,
                // which forces a reload on the next access.
                _audioFileService = IoC.Resolve<AudioFileIndex.AudioFileService>();
                ((AudioFileIndex.AudioFileService)_audioFileService).LoadLibrary(ConfigurationCache.ProjectConfigCache.GetInstance().GetAudioLib());
            }

            return (AudioInfos.IAudioInfoService)_audioFileService;
        }

        /// <summary>
        /// 获取 HMI 资源服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HmiResources.IHmiResourceService DataLibraryService()
        {
            if (_fontCacheBuilder == null)
            {
                // Resolved without any configuration call. Reset is the only method here that
                // drops it.
                _fontCacheBuilder = IoC.Resolve<FontCache.FontCacheBuilder>();
            }

            return (HmiResources.IHmiResourceService)_fontCacheBuilder;
        }

        /// <summary>
        /// 获取设备配置服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService DeviceConfigurationService()
        {
            // Not cached in this container: each call reads the static property, so Reset and the
            // refresh methods do not affect it.
            return FenviDor.Hmi.Services.HmiServices.DeviceConfigurationService;
        }

        /// <summary>
        /// 获取按公式加载的公式服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FormulaRegistries.IFormulaRegistry ProjectSettingsService()
        {
            if (_formulaCatalogService == null)
            {
                // Loaded from the cached formulas on first access. RefreshProjectSettings reloads
                // an existing instance in place instead of replacing it, so references already
                // handed out still point at the current instance.
                _formulaCatalogService = IoC.Resolve<FormulaCatalog.FormulaCatalogService>();
                ((FormulaCatalog.FormulaCatalogService)_formulaCatalogService).LoadFormulas(ConfigurationCache.ProjectConfigCache.GetInstance().GetFormulas());
            }

            return (FormulaRegistries.IFormulaRegistry)_formulaCatalogService;
        }

        /// <summary>
        /// 获取按语言配置加载的语言服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LanguageConfiguration.ILanguageDefaults LanguageService()
        {
            if (_languageConfigService == null)
            {
                // RefreshServices and Reset both drop it, so the language configuration is read
                // again on the next call after either of them.
                _languageConfigService = IoC.Resolve<HmiLanguageConfiguration.LanguageConfigService>();
                ((HmiLanguageConfiguration.LanguageConfigService)_languageConfigService).Initialize(ConfigurationCache.ProjectConfigCache.GetInstance().GetLanguageConfig());
            }

            return (LanguageConfiguration.ILanguageDefaults)_languageConfigService;
        }

        /// <summary>
        /// 获取按图库加载的图形使用服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public App.GraphLibrary.Contracts.IUsedGraphService MacroManager()
        {
            if (_graphLibraryService == null)
            {
                // The graphs are set only when the service is created. RefreshServices later calls
                // AddOrUpdateGraphs on the existing instance instead of recreating it.
                _graphLibraryService = IoC.Resolve<App.GraphLibrary.GraphLibraryService>();
                ((App.GraphLibrary.GraphLibraryService)_graphLibraryService).SetGraphs(ConfigurationCache.ProjectConfigCache.GetInstance().GetGraphs());
            }

            return (App.GraphLibrary.Contracts.IUsedGraphService)_graphLibraryService;
        }

        /// <summary>
        /// 获取图片信息服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PictureInfos.IPictureInfoService LogService()
        {
            if (_pictureInfoCollection == null)
            {
                // No configuration is loaded here, and only Reset drops the collection.
                _pictureInfoCollection = new PictureInfoStore.PictureInfoCollection();
            }

            return (PictureInfos.IPictureInfoService)_pictureInfoCollection;
        }

        /// <summary>
        /// 获取按数据采样配置加载的数据采样服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSamples.IDataSampleService DataSampleService()
        {
            if (_dataSampleManager == null)
            {
                // Created with SetInfo from the data sample configuration. RefreshServices merges
                // the current configuration into an existing instance with MergeDataSample.
                _dataSampleManager = IoC.Resolve<FenviDor.Build.Hmi.Configurations.DataSample.DataSampleManager>();
                ((FenviDor.Build.Hmi.Configurations.DataSample.DataSampleManager)_dataSampleManager).SetInfo(ConfigurationCache.ProjectConfigCache.GetInstance().GetDataSampleConfig());
            }

            return (DataSamples.IDataSampleService)_dataSampleManager;
        }

        /// <summary>
        /// 获取文本库使用的镜像字符映射。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MirrorText.MirrorCharMap TextLibraryContext()
        {
            if (_mirrorCharMap == null)
            {
                // Created lazily so that Initialize and LoadTextLibConfig receive the same map.
                // Only Reset clears it.
                _mirrorCharMap = new MirrorText.MirrorCharMap();
            }

            return (MirrorText.MirrorCharMap)_mirrorCharMap;
        }

        /// <summary>
        /// 获取按观察地址表初始化的观察地址表服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.WatchAddressTable.IWatchAddressTableBuildService WatchAddressTableBuilder()
        {
            if (_watchAddressTableBuildService == null)
            {
                // LoadOperationRecords reads this service to look up placeholders. RefreshServices
                // drops it, so the watch address table is read from the cache again on the next
                // call.
                _watchAddressTableBuildService = IoC.Resolve<FenviDor.Build.WatchAddressTable.WatchAddressTableBuildService>();
                ((FenviDor.Build.WatchAddressTable.WatchAddressTableBuildService)_watchAddressTableBuildService).Inititalize(ConfigurationCache.ProjectConfigCache.GetInstance().GetWatchAddressTable());
            }

            return (FenviDor.Hmi.WatchAddressTable.IWatchAddressTableBuildService)_watchAddressTableBuildService;
        }

        /// <summary>
        /// 获取按扩展属性配置初始化的扩展属性服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Build.Configurations.IExtendedPropertyInfoService ExtendedPropertyService()
        {
            if (_extendedPropertyInfoService == null)
            {
                // RefreshServices and Reset drop it. It is initialized again from the extended
                // property configuration on the next access.
                _extendedPropertyInfoService = IoC.Resolve<FenviDor.Build.Configurations.ExtendedPropertyInfoService>();
                ((FenviDor.Build.Configurations.ExtendedPropertyInfoService)_extendedPropertyInfoService).Inititalize(ConfigurationCache.ProjectConfigCache.GetInstance().GetExtendedPropertyConfig());
            }

            return (FenviDor.Build.Configurations.IExtendedPropertyInfoService)_extendedPropertyInfoService;
        }

        /// <summary>
        /// 获取按设备标签库加载的设备标签服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceTagAccess.IDeviceTagService DeviceTagLibraryService()
        {
            if (_deviceTagLibraryService == null)
            {
                // RefreshServices and Reset drop it. The device tag library is set again from the
                // cache on the next access.
                _deviceTagLibraryService = IoC.Resolve<DeviceTags.DeviceTagLibraryService>();
                ((DeviceTags.DeviceTagLibraryService)_deviceTagLibraryService).SetDeviceTagLibrary(ConfigurationCache.ProjectConfigCache.GetInstance().GetDeviceTagLibrary());
            }

            return (DeviceTagAccess.IDeviceTagService)_deviceTagLibraryService;
        }

        /// <summary>
        /// 获取变量标签服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VariableTags.IVariableTagService SessionCache()
        {
            if (_variableTagBuildLibraryService == null)
            {
                // Created directly. RefreshServices keeps the instance and only clears its tag
                // name caches, while Reset discards it.
                _variableTagBuildLibraryService = new VariableTagBuildLibrary.VariableTagBuildLibraryService();
            }

            return (VariableTags.IVariableTagService)_variableTagBuildLibraryService;
        }

        /// <summary>
        /// 获取按邮箱配置初始化的邮箱服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Build.Configurations.IEmailConfigService EmailSettingsService()
        {
            if (_emailConfigService == null)
            {
                // RefreshServices and Reset drop it, so the email configuration is read again on
                // the next call.
                _emailConfigService = IoC.Resolve<FenviDor.Build.Configurations.EmailConfigService>();
                ((FenviDor.Build.Configurations.EmailConfigService)_emailConfigService).Inititalize(ConfigurationCache.ProjectConfigCache.GetInstance().GetEmailConfig());
            }

            return (FenviDor.Build.Configurations.IEmailConfigService)_emailConfigService;
        }

        /// <summary>
        /// 获取按用户级别配置初始化的用户级别服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Build.Configurations.IUserLevelService UserLevelService()
        {
            if (_userLevelService == null)
            {
                // Unlike the user permission and font style services, this one is dropped by no
                // method except Reset.
                _userLevelService = IoC.Resolve<FenviDor.Build.Configurations.UserLevelService>();
                ((FenviDor.Build.Configurations.UserLevelService)_userLevelService).Inititalize(ConfigurationCache.ProjectConfigCache.GetInstance().GetUserLevelConfig());
            }

            return (FenviDor.Build.Configurations.IUserLevelService)_userLevelService;
        }

        /// <summary>
        /// 获取按用户权限配置初始化的用户权限服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Build.Configurations.IUserPermissionService UserPermissionService()
        {
            if (_userPermissionService == null)
            {
                // Dropped only by ResetUserPermissionService and Reset; RefreshServices leaves it
                // as it is.
                _userPermissionService = IoC.Resolve<FenviDor.Build.Configurations.UserPermissionService>();
                ((FenviDor.Build.Configurations.UserPermissionService)_userPermissionService).Inititalize(ConfigurationCache.ProjectConfigCache.GetInstance().GetUserPermissionConfig());
            }

            return (FenviDor.Build.Configurations.IUserPermissionService)_userPermissionService;
        }

        /// <summary>
        /// 获取按字体样式库加载的字体样式服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.FontStyleLibrary.IReadonlyFontStyleLibraryService FontStyleLibraryService()
        {
            if (_fontStyleLibraryService == null)
            {
                // Dropped by RefreshServices, ResetFontStyleLibrary and Reset, and loaded again
                // from the font style library on the next call.
                _fontStyleLibraryService = IoC.Resolve<FontStyleMapping.FontStyleLibraryService>();
                ((FontStyleMapping.FontStyleLibraryService)_fontStyleLibraryService).SetLibraryData(ConfigurationCache.ProjectConfigCache.GetInstance().GetFontStyleLib());
            }

            return (FenviDor.Hmi.FontStyleLibrary.IReadonlyFontStyleLibraryService)_fontStyleLibraryService;
        }

        /// <summary>
        /// 获取字符串表服务，首次创建时将其重置。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringTables.IStringTable ShutdownService()
        {
            if (_stringTableBuilder == null)
            {
                // Reset runs only when the builder is first obtained. Later calls return the same
                // builder without resetting it, until the container's Reset drops the instance.
                _stringTableBuilder = IoC.Resolve<HmiStringTables.StringTableBuilder>();
                ((HmiStringTables.StringTableBuilder)_stringTableBuilder).Reset();
            }

            return (StringTables.IStringTable)_stringTableBuilder;
        }

        /// <summary>
        /// 获取历史数据服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HistoryDataExport.IHistoryDataService ProjectLoader()
        {
            if (_historyDataExporter == null)
            {
                // Resolved without configuration. No method in this container clears it, so it
                // lives as long as the container.
                _historyDataExporter = IoC.Resolve<HistoryDataExport.HistoryDataExporter>();
            }

            return (HistoryDataExport.IHistoryDataService)_historyDataExporter;
        }

        #endregion

        #region 发布上下文发布状态维护回调定义

        /// <summary>
        /// 获取服务容器的唯一实例。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HmiServiceContainer Instance()
        {
            // Creates the single instance on the first call. Reset clears the services but keeps
            // this instance.
            if (_instance == null)
            {
                _instance = new HmiServiceContainer();
            }

            return _instance;
        }

        /// <summary>
        /// Private, so instances come only from Instance().
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HmiServiceContainer()
        {
        }

        /// <summary>
        /// 按当前文本库配置重新加载文本库服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshTextLibrary()
        {
            // Creates the instance if needed, but reloads it through LoadTextLibConfig instead of
            // Initialize. It leaves _isTextLibraryInitialized unchanged, so a later
            // TextLibraryService call still runs Initialize while that flag is false.
            if (_textLibraryService == null)
            {
                _textLibraryService = IoC.Resolve<TextLibraryService.TextLibraryService2>();
            }

            ((TextLibraryService.TextLibraryService2)_textLibraryService).LoadTextLibConfig(ConfigurationCache.ProjectConfigCache.GetInstance().GetTextLibConfig(), TextLibraryContext());
        }

        /// <summary>
        /// Only drops the cached instance. The next AddressLabelService call rebuilds it from the
        /// current label list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetAddressLabelService()
        {
            _addressLabelService = null;
        }

        /// <summary>
        /// Only drops the cached instance. The next AudioLibraryService call resolves a new one and
        /// loads the current audio library.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetAudioLibraryService()
        {
            _audioFileService = null;
        }

        /// <summary>
        /// 丢弃设备服务，并按当前公式重新加载公式服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshProjectSettings()
        {
            // The device service is dropped first, so the next HmiProjectService call loads it
            // against the reloaded formula service.
            _deviceRegistry = null;

            // If no formula service exists yet, nothing is loaded here. The next
            // ProjectSettingsService call loads the current formulas anyway.
            if (_formulaCatalogService != null)
            {
                ((FormulaCatalog.FormulaCatalogService)_formulaCatalogService).LoadFormulas(ConfigurationCache.ProjectConfigCache.GetInstance().GetFormulas());
            }
        }

        /// <summary>
        /// Returns the list last built by LoadOperationRecords or stored by SetOperationRecords; it
        /// is null before either.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<OperationRecordModel> OperationRecords()
        {
            return this._operationRecords;
        }

        /// <summary>
        /// Stores the reference as given. Records appended later through OperationRecords() go into
        /// whichever list was set last.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetOperationRecords(List<OperationRecordModel> a)
        {
            this._operationRecords = a;
        }

        /// <summary>
        /// Returns the component data last stored. LoadOperationRecords fills it but does not read
        /// it itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, List<RecordComponentInfo>> RecordComponents()
        {
            return this._recordComponents;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRecordComponents(Dictionary<string, List<RecordComponentInfo>> a)
        {
            this._recordComponents = a;
        }

        /// <summary>
        /// 生成操作记录数据集
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadOperationRecords(BuildContexts.IBuildContext a)
        {
            // Starts a new list so that records from an earlier call are not kept.
            this.SetOperationRecords(new List<OperationRecordModel>());

            this.SetRecordComponents(FenviDor.DAL.OperationRecordDAL.GetAllOperationRecordComponentData());

            var allOperationRecordComponentElements = FenviDor.DAL.OperationRecordDAL.GetAllOperationRecordComponentElements();

            // num is the running Id for records backed by a component, and 0 means none has been
            // added yet. It is seeded from the watch address count when the first such record is
            // added, so these Ids follow the watch address Ids.
            var num = 0;

            // Counts enabled elements. The count is reported at the end whether or not their
            // placeholders produced any records.
            var configNums = 0;

            foreach (var current in allOperationRecordComponentElements)
            {
                // Disabled elements are neither counted nor parsed.
                if (!current.Enable)
                {
                    continue;
                }

                configNums++;

                var description = current.Description;

                // The watch address items are read again for each enabled element. The lookups
                // below compare names with ==.
                var watchAddressItems = a.Services.WatchAddressTableBuilder().WatchAddressItems.ToList();

                // Each {name} placeholder is handled on its own. For example, "Set {Speed} to
                // {Mode}" yields Speed and then Mode, while empty braces {} do not match. The same
                // name in two descriptions gives two records.
                foreach (Match item in PlaceholderPattern.Matches(description))
                {
                    var windowId = current.WindowId;

                    var componentId = current.ComponentId;

                    // Converted for each placeholder; if Convert.ToInt32 throws on the value, the
                    // whole LoadOperationRecords call ends.
                    var languageSn = System.Convert.ToInt32(current.LanguageSN);

                    var name = item.Groups[1].Value;

                    // Watch address names take priority. A match here gets a record whose Id is
                    // its 1-based position in the table, and the component lookup is skipped.
                    if (watchAddressItems.FirstOrDefault(vv => vv.Name == name) != null)
                    {
                        var operationRecordModel = new OperationRecordModel();

                        operationRecordModel.Name = name;

                        operationRecordModel.windowId = windowId;

                        // FindIndex returns the first item with the name, consistent with the
                        // FirstOrDefault check above; for example, a name at index 2 gets Id 3.
                        // ComponentId is not assigned for these records.
                        operationRecordModel.Id = watchAddressItems.FindIndex(vw => vw.Name == name) + 1;

                        this.OperationRecords().Add(operationRecordModel);

                        continue;
                    }

                    // Otherwise the name is looked up as a component setting for this window,
                    // component and language. If no row comes back, or selectId is empty, the
                    // placeholder produces no record.
                    var dataTable = FenviDor.DAL.OperationRecordDAL.GetComponentSetDataInfo(windowId, componentId, languageSn, name);

                    if (dataTable.Rows.Count <= 0)
                    {
                        continue;
                    }

                    // Only the first row is read, so when several rows come back the first one
                    // decides.
                    var selectId = dataTable.Rows[0]["selectId"].ToString();

                    if (string.IsNullOrEmpty(selectId))
                    {
                        continue;
                    }

                    // Rebuilds the window's collected leaf graphics for every placeholder that
                    // reaches this point. The list is replaced, not appended to.
                    this.LoadWindowGraphics(a, windowId);

                    // selectId must parse as a GUID, or Guid.Parse throws. If no leaf graphic in
                    // the window matches, including graphics nested in groups, no record is made.
                    if (this.CollectedGraphics().FindIndex(g => g.UniqueId == Guid.Parse(selectId)) == -1)
                    {
                        continue;
                    }

                    // Seeded once per call, from the watch address count at that moment. For
                    // example, with 5 watch items the first component record gets Id 6, and each
                    // later one, in any element, gets the next number.
                    if (num == 0)
                    {
                        num = watchAddressItems.Count + 1;
                    }

                    var operationRecord = new OperationRecordModel();

                    operationRecord.windowId = windowId;

                    operationRecord.Name = name;

                    operationRecord.Id = num;

                    operationRecord.ComponentId = selectId;

                    this.OperationRecords().Add(operationRecord);

                    // Incremented only after a record is added, so skipped placeholders leave no
                    // gaps in the Ids.
                    num++;
                }
            }

            // Reports configNums, which is the number of enabled elements, not the number of
            // records created.
            FenviDor.Utility.UsageInfoHelper.UpdateUsageInfoResCount(3, configNums);
        }

        /// <summary>
        /// 按当前工程配置刷新已创建的后台服务，并丢弃需要重新创建的服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshServices()
        {
            // Services set to null here are rebuilt from the current configuration on their next
            // access. The graph library, data sample and variable tag services are updated in
            // place and remain the current instances. Services not named here keep their state.
            _macroService = null;

            _languageConfigService = null;

            // Only updates an existing instance. If none exists, the next MacroManager call sets
            // the graphs from the cache anyway.
            if (_graphLibraryService != null)
            {
                ((App.GraphLibrary.GraphLibraryService)_graphLibraryService).AddOrUpdateGraphs(ConfigurationCache.ProjectConfigCache.GetInstance().GetGraphs());
            }

            // Only merges into an existing instance. If none exists, the next DataSampleService
            // call applies SetInfo with the current configuration.
            if (_dataSampleManager != null)
            {
                ((FenviDor.Build.Hmi.Configurations.DataSample.DataSampleManager)_dataSampleManager).MergeDataSample(ConfigurationCache.ProjectConfigCache.GetInstance().GetDataSampleConfig());
            }

            _extendedPropertyInfoService = null;

            _deviceTagLibraryService = null;

            _emailConfigService = null;

            _fontStyleLibraryService = null;

            _watchAddressTableBuildService = null;

            // Keeps the instance but clears its tag name caches.
            if (_variableTagBuildLibraryService != null)
            {
                ((VariableTagBuildLibrary.VariableTagBuildLibraryService)_variableTagBuildLibraryService).ResetVariableTagNameCaches();
            }
        }

        /// <summary>
        /// 重置所有服务实例（历史数据服务除外）。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            // Drops every cached service except the history data exporter. The operation record
            // data, record components and collected graphics are left as they are.
            _windowService = null;

            _textLibraryService = null;
            // Cleared together with the field, so a new instance obtained through
            // TextLibraryService is initialized again.
            _isTextLibraryInitialized = false;

            _deviceRegistry = null;

            _configurationRuleChecker = null;

            _macroService = null;

            _itemRegistry = null;

            _addressLabelService = null;

            _audioFileService = null;

            _fontCacheBuilder = null;

            _formulaCatalogService = null;

            _languageConfigService = null;

            _graphLibraryService = null;

            _pictureInfoCollection = null;

            _dataSampleManager = null;

            // Cleared so the next text library initialization gets a new mirror map along with the
            // new library.
            _mirrorCharMap = null;

            _watchAddressTableBuildService = null;

            _extendedPropertyInfoService = null;

            _deviceTagLibraryService = null;

            _variableTagBuildLibraryService = null;

            _emailConfigService = null;

            _userLevelService = null;

            _userPermissionService = null;

            _fontStyleLibraryService = null;

            _stringTableBuilder = null;
        }

        /// <summary>
        /// 重置用户权限服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetUserPermissionService()
        {
            // The next UserPermissionService call reads the user permission configuration again.
            _userPermissionService = null;
        }

        /// <summary>
        /// 重置字体样式服务。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetFontStyleLibrary()
        {
            // The next FontStyleLibraryService call loads the font style library from the cache
            // again.
            _fontStyleLibraryService = null;
        }

        #endregion

        #region 子任务需求的集合
        /// <summary>
        /// Returns the list filled by the last LoadWindowGraphics call; it is null before the first
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<IGraphicModel> CollectedGraphics()
        {
            return this._collectedGraphics;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCollectedGraphics(List<IGraphicModel> a)
        {
            this._collectedGraphics = a;
        }
        #endregion

        #region 辅助函数

        /// <summary>
        /// b is the window id as a string and must parse as a GUID, or Guid.Parse throws. An
        /// unknown window leaves the list empty, so every component check against it fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadWindowGraphics(BuildContexts.IBuildContext a, string b)
        {
            this.SetCollectedGraphics(new List<IGraphicModel>());

            var windowModel = a.Services.WindowManager().GetWindow(System.Guid.Parse(b));

            if (windowModel != null)
            {
                // Top-level graphics are ordered by ZIndex before flattening, so the list runs
                // from the lowest ZIndex upward.
                var ordered = windowModel.Graphics.OrderBy(g => g.ZIndex);

                this.CollectGraphics(ordered);
            }
        }

        /// <summary>
        /// Recursively flattens groups into their leaf graphics, ordering each group's children by
        /// ZIndex. Groups themselves are not added, and null entries are skipped. Example: [C with
        /// ZIndex 0, Group with ZIndex 1 holding A with ZIndex 2 and B with ZIndex 0] gives C, B,
        /// A.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectGraphics(IEnumerable<IGraphicModel> a)
        {
            foreach (var iGraphicModel in a)
            {
                if (iGraphicModel != null)
                {
                    var groupGraphicModel = iGraphicModel as FenviDor.Hmi.Models.Components.GroupGraphicModel;

                    if (groupGraphicModel != null)
                    {
                        // The recursion goes as deep as the groups are nested.
                        CollectGraphics(groupGraphicModel.Graphics.OrderBy(g => g.ZIndex));
                    }
                    else
                    {
                        // Appends to the list created by LoadWindowGraphics, so this method must
                        // run only after SetCollectedGraphics has set that list.
                        CollectedGraphics().Add(iGraphicModel);
                    }
                }
            }
        }
        #endregion
    }
}
