/*
 * Lazily creates, caches and hands out the services a device project build needs. Most are
 * resolved from the IoC container and, on first access, initialized from the current
 * ProjectConfigStore data. One process-wide instance is reached through GetInstance, and the
 * Clear, Refresh, ReleaseServices and Reset methods drop cached instances so that the next getter
 * rebuilds them from whatever configuration is then current. LoadOperationRecords also builds the
 * operation-record list by resolving brace placeholders in component descriptions against the
 * watch address table and the flattened graphics of each component's window, with _graphics as
 * shared scratch state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using ConfigurationLoading;
using FenviDor.Build.Configurations;
using FenviDor.Build.WatchAddressTable;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Model;

namespace DeviceHosting
{
    internal class StudioServiceContainer : Torvoto.Services.ServiceContainerBase
    {
        /// <summary>
        /// Captures the text between a pair of braces; at least one character is required, so
        /// "{Speed}" yields "Speed" while "{}" does not match at all.
        /// </summary>
        private static readonly Regex PlaceholderRegex = new Regex("{([^}]+)}", RegexOptions.Compiled);

        /// <summary>
        /// Single shared container; the private constructor leaves GetInstance as the only way to
        /// get one.
        /// </summary>
        private static StudioServiceContainer _instance;

        private WindowService.WindowCatalog _windowManager;
        /// <summary>
        /// Tracks whether _textLibService has had Initialize run, so that a service created without
        /// initialization by GetTextLibReader is initialized on the next GetTextLibService call.
        /// </summary>
        private bool _textLibInitialized;
        private TextLibraryCache.TextLibraryService _textLibService;
        private App.Devices.DeviceService _deviceService;
        private HmiConfigurationRules.ConfigurationRuleChecker _projectSettings;
        private MacroPasswordService _macroPasswordService;
        private TempStore _tempStore;
        private AddressLabelLookup.AddressLabelService _addressLabelService;
        private AudioLibService _audioLibService;
        private HmiLibraryService _hmiLibraryService;
        private RecipeRuntime.DeviceTagService _deviceTagService;
        private LanguageConfiguration.LanguageConfigService _languageConfigService;
        private HmiSettingsService _hmiSettingsService;
        private SessionState _sessionState;
        private DataSampleService _dataSampleService;
        private MirrorTextTranslator _textTranslator;
        private WatchAddressTableBuildService _watchAddressTableBuildService;
        private ExtendedPropertyInfoService _extendedPropertyInfoService;
        private DeviceBuildFlags.DeviceTagLibraryService _deviceTagLibraryService;
        private VariableTagBuild.VariableTagBuildLibraryService _variableTagBuildLibraryService;
        private EmailConfigService _emailConfigService;
        private UserLevelService _userLevelService;
        private UserPermissionService _userPermissionService;
        private FontStyleLibraryService _fontStyleLibraryService;
        private StringTables.StringTableBuilder _stringTableBuilder;
        private HistoryDataHandlers.HistoryDataPartHandler _historyDataPartHandler;

        /// <summary>
        /// Filled by LoadOperationRecords; stays null until that method or SetOperationRecords
        /// runs.
        /// </summary>
        private List<OperationRecordModel> _operationRecords;
        private Dictionary<string, List<RecordComponentInfo>> _recordComponents;
        /// <summary>
        /// Scratch list rebuilt by CollectWindowGraphics for one window at a time and read back
        /// only inside LoadOperationRecords.
        /// </summary>
        private List<IGraphicModel> _graphics;

        private StudioServiceContainer()
        {
        }

        /// <summary>
        /// Creates the instance on first call and returns that same object on every later call
        /// until the process ends; Reset clears the cached services but keeps the instance.
        /// </summary>
        public static StudioServiceContainer GetInstance()
        {
            if (_instance == null)
            {
                _instance = new StudioServiceContainer();
            }
            return _instance;
        }

        /// <summary>
        /// After the first call the directory is not set again, so a changed project directory
        /// needs Reset before this getter picks it up.
        /// </summary>
        public WindowLib.WindowBuildRegistry GetWindowManager()
        {
            if (_windowManager == null)
            {
                _windowManager = Torvoto.Infrastructure.IoC.Resolve<WindowService.WindowCatalog>();
                _windowManager.SetProjectDirectory(ProjectConfigStore.Instance().GetProjectDirectory());
            }
            return _windowManager;
        }

        /// <summary>
        /// Returns a text library that has been initialized with the current text library config
        /// and the shared MirrorTextTranslator from GetTextLibraryData.
        /// </summary>
        public TextLibraries.TextLibrary2 GetTextLibService()
        {
            if (_textLibService == null)
            {
                // The flag is set before Initialize runs, so if Initialize throws, the flag
                // already reads true.
                _textLibInitialized = true;
                _textLibService = Torvoto.Infrastructure.IoC.Resolve<TextLibraryCache.TextLibraryService>();
                _textLibService.Initialize(ProjectConfigStore.Instance().GetTextLibConfig(), GetTextLibraryData());
            }
            // Reached when GetTextLibReader created the service without initializing it, or when a
            // Reset-then-ApplyTextLibConfig sequence left the flag false.
            if (!_textLibInitialized)
            {
                _textLibInitialized = true;
                _textLibService.Initialize(ProjectConfigStore.Instance().GetTextLibConfig(), GetTextLibraryData());
            }
            return _textLibService;
        }

        /// <summary>
        /// Returns the cached text library as is, or a fresh one that has not been initialized,
        /// without loading any config.
        /// </summary>
        public TextLibraries.TextLibrary2 GetTextLibReader()
        {
            if (_textLibService == null)
            {
                // Marks the new service as not yet initialized so that the first later
                // GetTextLibService call runs Initialize on it.
                _textLibInitialized = false;
                _textLibService = Torvoto.Infrastructure.IoC.Resolve<TextLibraryCache.TextLibraryService>();
            }
            return _textLibService;
        }

        /// <summary>
        /// Creating the device service also forces the device tag service into existence, since its
        /// formulas must be loaded before the device service is initialized with it.
        /// </summary>
        public Rules2.IModelHolder GetHmiProjectBuilder()
        {
            if (_deviceService == null)
            {
                _deviceService = Torvoto.Infrastructure.IoC.Resolve<App.Devices.DeviceService>();
                _deviceService.Initialize(ProjectConfigStore.Instance().GetHmiProject(), GetDeviceTagService());
            }
            return _deviceService;
        }

        public ModelHosting.ModelHolder GetProjectSettings()
        {
            if (_projectSettings == null)
            {
                _projectSettings = Torvoto.Infrastructure.IoC.Resolve<HmiConfigurationRules.ConfigurationRuleChecker>();
            }
            return _projectSettings;
        }

        public IMacInfoProvider GetMacroPasswordService()
        {
            if (_macroPasswordService == null)
            {
                _macroPasswordService = Torvoto.Infrastructure.IoC.Resolve<MacroPasswordService>();
                _macroPasswordService.Initialize(ProjectConfigStore.Instance().GetMacros(),
                                                 ProjectConfigStore.Instance().GetMacroPasswordInfo(),
                                                 ProjectConfigStore.Instance().GetSubMacroPasswordInfo());
            }
            return _macroPasswordService;
        }

        /// <summary>
        /// Plain object rather than an IoC resolution; it is kept until Reset.
        /// </summary>
        public ServiceKind.Condition2 GetTempStore()
        {
            if (_tempStore == null)
            {
                _tempStore = new TempStore();
            }
            return _tempStore;
        }

        public FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService GetAddressLabelService()
        {
            if (_addressLabelService == null)
            {
                // The labels are read once when the service is built; ClearAddressLabelService
                // makes the next call read them again.
                _addressLabelService = new AddressLabelLookup.AddressLabelService(ProjectConfigStore.Instance().GetAddressLabelLib().AddressLabels);
            }
            return _addressLabelService;
        }

        public AudioInfoProvider GetAudioLibService()
        {
            if (_audioLibService == null)
            {
                _audioLibService = Torvoto.Infrastructure.IoC.Resolve<AudioLibService>();
                _audioLibService.Initialize(ProjectConfigStore.Instance().GetAudioLib());
            }
            return _audioLibService;
        }

        public FontIdResolver GetHmiLibraryService()
        {
            if (_hmiLibraryService == null)
            {
                _hmiLibraryService = Torvoto.Infrastructure.IoC.Resolve<HmiLibraryService>();
            }
            return _hmiLibraryService;
        }

        /// <summary>
        /// No caching here; each call returns whatever the shared HmiServices property currently
        /// holds, and Reset does not affect it.
        /// </summary>
        public FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService GetDeviceConfigurationService()
        {
            return FenviDor.Hmi.Services.HmiServices.DeviceConfigurationService;
        }

        /// <summary>
        /// Formulas are loaded once on creation; RefreshDeviceTags reloads them into this same
        /// instance.
        /// </summary>
        public IFormulaResolver GetDeviceTagService()
        {
            if (_deviceTagService == null)
            {
                _deviceTagService = Torvoto.Infrastructure.IoC.Resolve<RecipeRuntime.DeviceTagService>();
                _deviceTagService.LoadFormulas(ProjectConfigStore.Instance().GetFormulas());
            }
            return _deviceTagService;
        }

        public ConfigBase.ConfigServiceBase GetLanguageServiceInstance()
        {
            if (_languageConfigService == null)
            {
                _languageConfigService = Torvoto.Infrastructure.IoC.Resolve<LanguageConfiguration.LanguageConfigService>();
                _languageConfigService.LoadLanguages(ProjectConfigStore.Instance().GetLanguageConfig());
            }
            return _languageConfigService;
        }

        public BuildResolvers.GraphIdResolver GetHmiSettingsService()
        {
            if (_hmiSettingsService == null)
            {
                _hmiSettingsService = Torvoto.Infrastructure.IoC.Resolve<HmiSettingsService>();
                _hmiSettingsService.LoadSettings(ProjectConfigStore.Instance().GetHmiSettings());
            }
            return _hmiSettingsService;
        }

        public BuildIds.BuildIdProvider GetSessionState()
        {
            if (_sessionState == null)
            {
                _sessionState = new SessionState();
            }
            return _sessionState;
        }

        public BuildIdProvider GetDataSampleService()
        {
            if (_dataSampleService == null)
            {
                _dataSampleService = Torvoto.Infrastructure.IoC.Resolve<DataSampleService>();
                _dataSampleService.Initialize(ProjectConfigStore.Instance().GetDataSampleConfig());
            }
            return _dataSampleService;
        }

        /// <summary>
        /// One translator instance shared by both text library initialization paths until Reset.
        /// </summary>
        public MirrorTextTranslator GetTextLibraryData()
        {
            if (_textTranslator == null)
            {
                _textTranslator = new MirrorTextTranslator();
            }
            return _textTranslator;
        }

        public IWatchAddressTableBuildService GetWatchAddressTableBuilder()
        {
            if (_watchAddressTableBuildService == null)
            {
                _watchAddressTableBuildService = Torvoto.Infrastructure.IoC.Resolve<WatchAddressTableBuildService>();
                _watchAddressTableBuildService.Inititalize(ProjectConfigStore.Instance().GetWatchAddressTable());
            }
            return _watchAddressTableBuildService;
        }

        public IExtendedPropertyInfoService GetExtendedPropertyService()
        {
            if (_extendedPropertyInfoService == null)
            {
                _extendedPropertyInfoService = Torvoto.Infrastructure.IoC.Resolve<ExtendedPropertyInfoService>();
                _extendedPropertyInfoService.Inititalize(ProjectConfigStore.Instance().GetExtendedPropertyConfig());
            }
            return _extendedPropertyInfoService;
        }

        public DeviceTagContracts.DeviceSettings GetDeviceTagLibraryService()
        {
            if (_deviceTagLibraryService == null)
            {
                _deviceTagLibraryService = Torvoto.Infrastructure.IoC.Resolve<DeviceBuildFlags.DeviceTagLibraryService>();
                _deviceTagLibraryService.SetLibraryData(ProjectConfigStore.Instance().GetDeviceTagLibrary());
            }
            return _deviceTagLibraryService;
        }

        public ControlSource GetTagLibraryUpdater()
        {
            if (_variableTagBuildLibraryService == null)
            {
                _variableTagBuildLibraryService = new VariableTagBuild.VariableTagBuildLibraryService();
            }
            return _variableTagBuildLibraryService;
        }

        public IEmailConfigService GetEmailConfigService()
        {
            if (_emailConfigService == null)
            {
                _emailConfigService = Torvoto.Infrastructure.IoC.Resolve<EmailConfigService>();
                _emailConfigService.Inititalize(ProjectConfigStore.Instance().GetEmailConfig());
            }
            return _emailConfigService;
        }

        public IUserLevelService GetUserLevelService()
        {
            if (_userLevelService == null)
            {
                _userLevelService = Torvoto.Infrastructure.IoC.Resolve<UserLevelService>();
                _userLevelService.Inititalize(ProjectConfigStore.Instance().GetUserLevelConfig());
            }
            return _userLevelService;
        }

        public IUserPermissionService GetUserPermissionService()
        {
            if (_userPermissionService == null)
            {
                _userPermissionService = Torvoto.Infrastructure.IoC.Resolve<UserPermissionService>();
                _userPermissionService.Inititalize(ProjectConfigStore.Instance().GetUserPermissionConfig());
            }
            return _userPermissionService;
        }

        public FenviDor.Hmi.FontStyleLibrary.IReadonlyFontStyleLibraryService GetFontStyleService()
        {
            if (_fontStyleLibraryService == null)
            {
                _fontStyleLibraryService = Torvoto.Infrastructure.IoC.Resolve<FontStyleLibraryService>();
                _fontStyleLibraryService.Initialize(ProjectConfigStore.Instance().GetFontStyleLib());
            }
            return _fontStyleLibraryService;
        }

        /// <summary>
        /// Reset runs once, right after the builder is resolved, and not on later calls.
        /// </summary>
        public Contracts.AddressParser GetAddressParser()
        {
            if (_stringTableBuilder == null)
            {
                _stringTableBuilder = Torvoto.Infrastructure.IoC.Resolve<StringTables.StringTableBuilder>();
                _stringTableBuilder.Reset();
            }
            return _stringTableBuilder;
        }

        /// <summary>
        /// Resolved without any initialization, and neither Reset nor ReleaseServices clears it.
        /// </summary>
        public BundleWriter GetBundleWriter()
        {
            if (_historyDataPartHandler == null)
            {
                _historyDataPartHandler = Torvoto.Infrastructure.IoC.Resolve<HistoryDataHandlers.HistoryDataPartHandler>();
            }
            return _historyDataPartHandler;
        }

        /// <summary>
        /// Runs InitializeFromConfig on every call, creating the service first if needed;
        /// _textLibInitialized is left as it is, so if it is false a later GetTextLibService still
        /// runs Initialize as well.
        /// </summary>
        public void ApplyTextLibConfig()
        {
            if (_textLibService == null)
            {
                _textLibService = Torvoto.Infrastructure.IoC.Resolve<TextLibraryCache.TextLibraryService>();
            }
            _textLibService.InitializeFromConfig(ProjectConfigStore.Instance().GetTextLibConfig(), GetTextLibraryData());
        }

        /// <summary>
        /// The next GetAddressLabelService call rebuilds the service from the address label library
        /// as it stands then.
        /// </summary>
        public void ClearAddressLabelService()
        {
            _addressLabelService = null;
        }

        public void ClearAudioLibService()
        {
            _audioLibService = null;
        }

        /// <summary>
        /// Drops the device service so that the next GetHmiProjectBuilder builds it again, and
        /// reloads formulas into an existing tag service so the rebuilt device service gets the
        /// current formulas.
        /// </summary>
        public void RefreshDeviceTags()
        {
            _deviceService = null;
            // When no tag service exists yet, nothing is loaded here; GetDeviceTagService loads
            // formulas itself when it first creates one.
            if (_deviceTagService != null)
            {
                _deviceTagService.LoadFormulas(ProjectConfigStore.Instance().GetFormulas());
            }
        }

        /// <summary>
        /// Returns the live list, so callers that add to it change the container's state.
        /// </summary>
        public List<OperationRecordModel> GetOperationRecords()
        {
            return _operationRecords;
        }

        public void SetOperationRecords(List<OperationRecordModel> records)
        {
            _operationRecords = records;
        }

        public Dictionary<string, List<RecordComponentInfo>> GetRecordComponents()
        {
            return _recordComponents;
        }

        public void SetRecordComponents(Dictionary<string, List<RecordComponentInfo>> components)
        {
            _recordComponents = components;
        }

        /// <summary>
        /// Replaces the record list and component map, then walks every enabled component and adds
        /// one record per description placeholder that names either a watch address item or a
        /// graphic selected in the component's window. Example with 5 watch items and description
        /// "Set {Speed} to {Mode}", where Speed is watch item index 2: Speed gets Id 3, and Mode,
        /// if its selectId matches a graphic in the window, gets Id 6, the first non-watch Id.
        /// </summary>
        public void LoadOperationRecords(BuildContexts.BuildContext context)
        {
            // Starts from an empty list, so records from an earlier run are discarded rather than
            // appended to.
            SetOperationRecords(new List<OperationRecordModel>());
            SetRecordComponents(OperationRecordDAL.GetAllOperationRecordComponentData());

            List<RecordComponentInfo> components = OperationRecordDAL.GetAllOperationRecordComponentElements();
            // Zero means no non-watch record has been added yet; the counter is shared across all
            // components, so non-watch Ids keep rising over the whole run.
            int recordId = 0;
            int enabledCount = 0;
            foreach (RecordComponentInfo component in components)
            {
                // Disabled components add no records and are not counted in enabledCount.
                if (!component.Enable)
                {
                    continue;
                }

                enabledCount++;
                string description = component.Description;
                // The watch table comes from the container held by the build context, not from
                // this instance; the cast throws InvalidCastException if context.Services is some
                // other type.
                List<IWatchAddressItemModel> watchItems = ((StudioServiceContainer)context.Services).GetWatchAddressTableBuilder().WatchAddressItems.ToList();
                foreach (Match match in PlaceholderRegex.Matches(description))
                {
                    string windowId = component.WindowId;
                    string componentId = component.ComponentId;
                    int languageSn = Convert.ToInt32(component.LanguageSN);
                    string name = match.Groups[1].Value;

                    // Watch items take precedence: a name found in the watch table never falls
                    // through to the component set-data lookup.
                    if (watchItems.FirstOrDefault(item => item.Name == name) != null)
                    {
                        OperationRecordModel watchRecord = new OperationRecordModel();
                        watchRecord.Name = name;
                        watchRecord.windowId = windowId;
                        // The Id is the one-based position of the first watch item with that name;
                        // this record carries no ComponentId.
                        watchRecord.Id = watchItems.FindIndex(item => item.Name == name) + 1;
                        GetOperationRecords().Add(watchRecord);
                        continue;
                    }

                    // Looks up the set data for this window, component, language and placeholder
                    // name; with no rows the placeholder adds no record.
                    DataTable setData = OperationRecordDAL.GetComponentSetDataInfo(windowId, componentId, languageSn, name);
                    if (setData.Rows.Count <= 0)
                    {
                        continue;
                    }

                    // Only the first row is used, and an empty selectId also skips the
                    // placeholder.
                    string selectId = setData.Rows[0]["selectId"].ToString();
                    if (string.IsNullOrEmpty(selectId))
                    {
                        continue;
                    }

                    // Rebuilds _graphics for this window on every matching placeholder; an unknown
                    // window leaves the list empty, so the FindIndex below returns -1 and the
                    // placeholder is skipped.
                    CollectWindowGraphics(context, windowId);
                    // Guid.Parse throws FormatException if selectId is not a valid GUID string.
                    if (GetGraphics().FindIndex(graphic => graphic.UniqueId == Guid.Parse(selectId)) == -1)
                    {
                        continue;
                    }

                    // The first non-watch record takes the Id just past the watch items, so the
                    // two ranges never overlap: with 5 watch items it gets 6.
                    if (recordId == 0)
                    {
                        recordId = watchItems.Count + 1;
                    }

                    OperationRecordModel record = new OperationRecordModel();
                    record.windowId = windowId;
                    record.Name = name;
                    record.Id = recordId;
                    record.ComponentId = selectId;
                    GetOperationRecords().Add(record);
                    // Only non-watch records advance the counter; watch records take their Ids
                    // from table positions instead.
                    recordId++;
                }
            }

            // Passes the number of enabled components, not the number of records built.
            FenviDor.Utility.UsageInfoHelper.UpdateUsageInfoResCount(3, enabledCount);
        }

        /// <summary>
        /// Writes HMI settings back and merges data samples into the project config before anything
        /// is discarded. The HMI settings and data sample services themselves stay cached, the
        /// variable tag service is reset in place, and the other listed services are dropped so
        /// their getters rebuild them.
        /// </summary>
        public void ReleaseServices()
        {
            _macroPasswordService = null;
            _languageConfigService = null;
            if (_hmiSettingsService != null)
            {
                _hmiSettingsService.SaveSettings(ProjectConfigStore.Instance().GetHmiSettings());
            }
            if (_dataSampleService != null)
            {
                _dataSampleService.MergeDataSample(ProjectConfigStore.Instance().GetDataSampleConfig());
            }
            _extendedPropertyInfoService = null;
            _deviceTagLibraryService = null;
            _emailConfigService = null;
            _fontStyleLibraryService = null;
            _watchAddressTableBuildService = null;
            // Kept as the same instance and reset in place rather than dropped.
            if (_variableTagBuildLibraryService != null)
            {
                _variableTagBuildLibraryService.Reset();
            }
        }

        /// <summary>
        /// Drops every cached service so that each getter rebuilds from current config, and clears
        /// the text library flag. The history data handler, operation records, record components
        /// and graphics are not touched.
        /// </summary>
        public void Reset()
        {
            _windowManager = null;
            _textLibService = null;
            _textLibInitialized = false;
            _deviceService = null;
            _projectSettings = null;
            _macroPasswordService = null;
            _tempStore = null;
            _addressLabelService = null;
            _audioLibService = null;
            _hmiLibraryService = null;
            _deviceTagService = null;
            _languageConfigService = null;
            _hmiSettingsService = null;
            _sessionState = null;
            _dataSampleService = null;
            _textTranslator = null;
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

        public void ClearUserPermissionService()
        {
            _userPermissionService = null;
        }

        public void ClearFontStyleService()
        {
            _fontStyleLibraryService = null;
        }

        /// <summary>
        /// Scratch list shared by CollectWindowGraphics, AddGraphics and LoadOperationRecords; it
        /// is null until CollectWindowGraphics first runs.
        /// </summary>
        private List<IGraphicModel> GetGraphics()
        {
            return _graphics;
        }

        private void SetGraphics(List<IGraphicModel> graphics)
        {
            _graphics = graphics;
        }

        /// <summary>
        /// Always starts a new list before the lookup, so a missing window yields an empty list
        /// rather than the previous window's graphics.
        /// </summary>
        private void CollectWindowGraphics(BuildContexts.BuildContext context, string windowId)
        {
            SetGraphics(new List<IGraphicModel>());
            // Guid.Parse throws FormatException on a malformed window id, and the cast throws if
            // the window manager returns some other model type.
            HmiWindowModel window = (HmiWindowModel)((StudioServiceContainer)context.Services).GetWindowManager().GetWindow(Guid.Parse(windowId));
            if (window == null)
            {
                return;
            }
            AddGraphics(window.Graphics.OrderBy(graphic => graphic.ZIndex));
        }

        /// <summary>
        /// Flattens groups depth first: a group's children are added in ZIndex order in place of
        /// the group itself, so only non-group graphics reach the list, and null entries at any
        /// level are skipped.
        /// </summary>
        private void AddGraphics(IEnumerable<IGraphicModel> graphics)
        {
            foreach (IGraphicModel graphic in graphics)
            {
                if (graphic == null)
                {
                    continue;
                }

                GroupGraphicModel group = graphic as GroupGraphicModel;
                if (group != null)
                {
                    AddGraphics(group.Graphics.OrderBy(child => child.ZIndex));
                }
                else
                {
                    GetGraphics().Add(graphic);
                }
            }
        }
    }
}
