/*
 * Runs incremental checks and rebuilds for an HMI project through one lazily created shared
 * instance. That instance holds a main build context, an optional sub-CPU context and a rule
 * context that collects module errors. Init must run first: it attaches the project file to the
 * contexts and creates the sub-CPU context only when the current HMI configuration lists sub-CPUs.
 * BuildItemHandler sends each build item to a handler, which tags the contexts with the item kind
 * and, for windows, the window id, then runs a check or refreshes services. Errors are refreshed
 * and the configuration cache is reset after every non-null item.
 */
using BuildPipeline;
using BuildServices;
using ConfigRules;
using ConfigurationCache;
using ErrorReporting;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Build.Common;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using PathUtilities;
using System;
using System.IO;
using WindowLookups;
using WindowMetadata;

namespace FenviDor.Build
{
    public class BuildService
    {
        private IDependencyResolver _dependencyResolver;
        private ILoggingService _loggingService;
        private FileName _projectFileName;
        /// <summary>
        /// Null until IsSeriesV0Compatible computes it. Reset puts it back to null, so the next
        /// call queries the HMI info again.
        /// </summary>
        private bool? _useColor16Bgr;

        /// <summary>
        /// The answer is cached after the first call. With no HMI info it is false. With 16 colour
        /// bits it is true only when the series name equals "V0" in any letter case. Any other bit
        /// depth gives true. Examples: ColorBits 16 with series "v0" gives true; ColorBits 16 with
        /// a null series gives false; ColorBits 24 gives true.
        /// </summary>
        internal bool IsSeriesV0Compatible()
        {
            if (_useColor16Bgr.HasValue)
            {
                return _useColor16Bgr.Value;
            }

            var info = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]);
            // Setting false before inspecting info caches a null info result as false, so later
            // calls skip the service invocation.
            _useColor16Bgr = false;
            if (info is not null)
            {
                int colorBits = info.ColorBits;
                string seriesName = null;
                // If HMIConfig is null or another type, seriesName stays null and the comparison
                // below yields false.
                if (info.HMIConfig is HMIConfig config)
                {
                    seriesName = config.SeriesName;
                }

                if (colorBits is 16)
                {
                    _useColor16Bgr = string.Equals(seriesName, "V0", StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    _useColor16Bgr = true;
                }
            }
            return _useColor16Bgr.Value;
        }

        private static BuildService _current;
        /// <summary>
        /// Created on first access and reused afterwards. Handlers that touch the contexts need
        /// Init to have been called on it first.
        /// </summary>
        public static BuildService Instance
        {
            get
            {
                if (_current == null)
                    _current = new BuildService();
                return _current;
            }
        }

        /// <summary>
        /// Set by callers. UseBgrForCurrentModel treats it like the sub-CPU build mode, and Reset
        /// clears it.
        /// </summary>
        public bool IsBuildingForSubCPU { get; set; }

        private ProjectBuildContext _hmiContext;
        private ProjectBuildContext _subCpuContext;
        private RuleContext _moduleErrors;

        internal ProjectBuildContext GetHmiContext()
        {
            return _hmiContext;
        }

        private void SetHmiContext(ProjectBuildContext value)
        {
            _hmiContext = value;
        }

        internal ProjectBuildContext GetSubCpuContext()
        {
            return _subCpuContext;
        }

        private void SetSubCpuContext(ProjectBuildContext value)
        {
            _subCpuContext = value;
        }

        internal RuleContext GetModuleErrors()
        {
            return _moduleErrors;
        }

        private void SetModuleErrors(RuleContext value)
        {
            _moduleErrors = value;
        }

        /// <summary>
        /// Returns false unless the cached HMI project's adjusted colour is 16. In that case it
        /// reads the first sub-CPU's flag when the build mode id is 2 with a compatible model, or
        /// when IsBuildingForSubCPU is set. Otherwise it reads the main device configuration's
        /// flag. The sub-CPU path relies on Init having created the sub-CPU context and on SubCPUs
        /// holding at least one entry.
        /// </summary>
        internal bool UseBgrForCurrentModel()
        {
            bool useSubCpuConfiguration = FsProjectService.ProjectBuildModeId is 2 && FsProjectService.IsProjectCompatibleModel;

            if (ProjectConfigCache.GetInstance().GetHmiProject().AdjustedColor != 16)
            {
                return false;
            }

            if (useSubCpuConfiguration || IsBuildingForSubCPU)
            {
                var subConfig = GetSubCpuContext().Services.HmiProjectService().GetLocalDevice().TryGetConfiguration();
                return subConfig.SubCPUs[0].UseBgrFor16;
            }

            var config = GetHmiContext().Services.HmiProjectService().GetLocalDevice().TryGetConfiguration();
            return config.UseBgrFor16;
        }

        /// <summary>
        /// Order matters here. The cache directory moves to the project's folder first. The main
        /// context is attached and receives window metadata before the rule context is initialized
        /// from it. Handlers use the logging service resolved here.
        /// </summary>
        public void Init([NotNull] FileName projectFileName)
        {
            _projectFileName = projectFileName;
            ProjectConfigCache.GetInstance().ChangeDirectory(projectFileName.GetParentDirectory());
            _dependencyResolver = IoC.Resolve<IDependencyResolver>();
            _loggingService = IoC.Resolve<ILoggingService>();

            SetHmiContext(IoC.Resolve<ProjectBuildContext>());
            GetHmiContext().AttachProject(projectFileName);
            WindowMetadataManager.GetInstance().ApplyMetadata(GetHmiContext());

            SetModuleErrors(IoC.Resolve<RuleContext>());
            GetModuleErrors().Initialize(GetHmiContext());

            var info = FsProjectService.GetCurrentHMIInfo();
            var config = info != null ? info.HMIConfig : null;

            //SubCPU
            if (config is not null && config.SubCPUs is not null && config.SubCPUs.Count > 0)
            {
                SetSubCpuContext(IoC.Resolve<ProjectBuildContext>());
                GetSubCpuContext().AttachProject(projectFileName);
                GetSubCpuContext().CurrentSubCPUIndex = 0;
            }
            else
            {
                SetSubCpuContext(null);
            }
        }

        /// <summary>
        /// A null item returns at once with nothing reset. For any other item, the cache is reset
        /// before dispatch so handlers read fresh configuration, and again after the error refresh.
        /// The result is true on every path, because showMessageBox is never reassigned.
        /// </summary>
        public bool BuildItemHandler(BuildItem buildItem)
        {
            bool showMessageBox = true;

            if (buildItem == null)
            {
                return showMessageBox;
            }

            ProjectConfigCache.GetInstance().Reset();

            BuildItemType buildItemType = buildItem.BuildItemType;
            switch (buildItemType)
            {
                case BuildItemType.Reset:
                    // Clears cached state and services, then runs Init again with the stored
                    // project file name, which creates new contexts.
                    Reset();
                    break;
                case BuildItemType.ConnectInfo:
                    // Generated metadata and image folders are deleted before the full project
                    // check. That check also resets and re-initializes the contexts.
                    DeleteMetadatasDirectory();
                    DeleteImageDirectories();
                    ProjectCheckBuildHandler();
                    break;
                case BuildItemType.Global:
                    LayoutBuildHandler();
                    break;
                case BuildItemType.ExtendedProperty:
                    AlarmBuildHandler();
                    break;
                case BuildItemType.PlcControl:
                    CommunicationBuildHandler();
                    break;
                case BuildItemType.AlertAndEvent:
                    DeviceBuildHandler();
                    break;
                case BuildItemType.PlanTask:
                    ScriptBuildHandler();
                    break;
                case BuildItemType.DataSample:
                    FormulaBuildHandler();
                    break;
                case BuildItemType.EmailConfigModel:
                    MacroBuildHandler();
                    break;
                case BuildItemType.Windows:
                    // Windows is the only case that uses the item's UniqueId, passing it as the
                    // window to rebuild.
                    WindowUpdateBuildHandler(buildItem.UniqueId);
                    break;
                case BuildItemType.TextLibConfig:
                    TextLibraryBuildHandler();
                    break;
                case BuildItemType.AddressLabelConfig:
                    AddressLabelBuildHandler();
                    break;
                case BuildItemType.AudioConfig:
                    AudioBuildHandler();
                    break;
                case BuildItemType.Formula:
                    ProjectSettingsBuildHandler();
                    break;
                case BuildItemType.StringTableConfigChange:
                    // Only the used-string dictionary is cleared here. No context is marked.
                    UsefulExtension.UsedStringTableDic.Clear();
                    break;
                case BuildItemType.UserPermissionsChange:
                    // The shared service is reset, then the rule context's own permission state,
                    // and finally the public-build flag is set. The font-style case below follows
                    // the same pattern.
                    HmiServiceContainer.Instance().ResetUserPermissionService();
                    ResetRulePermissions();
                    FsProjectService.IsModifyPublicBuild = true;
                    break;
                case BuildItemType.FontStyleChange:
                    HmiServiceContainer.Instance().ResetFontStyleLibrary();
                    ResetRuleFontStyle();
                    FsProjectService.IsModifyPublicBuild = true;
                    break;
                case BuildItemType.AddVariableTagName:
                    FsProjectService.IsModifyPublicBuild = true;
                    break;
                default:
                    break;
            }

            // Runs for every non-null item, including kinds that fall to default.
            GetModuleErrors().RefreshError();
            ProjectConfigCache.GetInstance().Reset();
            return showMessageBox;
        }

        /// <summary>
        /// 异常处理
        /// </summary>
        /// <param name="exception"></param>
        public void HandleException(Exception exception)
        {
            // Relies on _loggingService, which Init sets.
            _loggingService.Error(exception.Message, exception);
        }

        /// <summary>
        /// Marks both contexts as window builds and clears module errors before checking all
        /// windows. The cast requires DataLibraryService to return a FontCacheBuilder; any other
        /// type throws InvalidCastException.
        /// </summary>
        public void CheckAndBuildWindow()
        {
            GetHmiContext().CurrentItemKind = BuildItemType.Windows;
            if (GetSubCpuContext() != null)
            {
                GetSubCpuContext().CurrentItemKind = BuildItemType.Windows;
            }
            GetModuleErrors().ClearModuleError(false);
            // The font builder's output folder is set before any window is loaded.
            ((FontCache.FontCacheBuilder)GetHmiContext().Services.DataLibraryService()).BuildResources(GetHmiContext());
            GetWindowLookup().CheckAndBuildAllWindows(IsSeriesV0Compatible(), GetHmiContext(), GetSubCpuContext(), GetModuleErrors());
        }

        /// <summary>
        /// Returns null when there is no main context. For Windows items it returns the window id
        /// as a string; otherwise it returns the enum name. For example, after LayoutBuildHandler
        /// it returns "Global". CheckAndBuildWindow does not set CurrentWindow, so the id shown is
        /// whatever was last marked.
        /// </summary>
        internal string GetBuildItemLabel()
        {
            string description = null;
            Guid guid = default;
            BuildItemType buildItemType = default;

            if (GetHmiContext() is null)
            {
                description = null;
            }
            else if (GetHmiContext().CurrentItemKind is BuildItemType.Windows)
            {
                guid = GetHmiContext().CurrentWindow;
                description = guid.ToString();
            }
            else
            {
                buildItemType = GetHmiContext().CurrentItemKind;
                description = buildItemType.ToString();
            }
            return description;
        }

        /// <summary>
        /// Clears the cached colour decision and the sub-CPU flag and resets the service container.
        /// Init then rebuilds every context. A previous Init must already have set
        /// _projectFileName.
        /// </summary>
        internal void Reset()
        {
            _useColor16Bgr = default;
            IsBuildingForSubCPU = false;
            HmiServiceContainer.Instance().Reset();
            Init(_projectFileName);
        }

        /// <summary>
        /// Resets the caches and the rule services but keeps the existing contexts, unlike Reset,
        /// which recreates them.
        /// </summary>
        internal void RefreshBuildContext()
        {
            ProjectConfigCache.GetInstance().Reset();
            HmiServiceContainer.Instance().Reset();
            GetModuleErrors().Services.Reset();
        }

        internal void ResetRulePermissions()
        {
            GetModuleErrors().Services.ResetPermission();
        }

        internal void ResetRuleFontStyle()
        {
            GetModuleErrors().Services.ResetFontStyle();
        }

        #region Build Method
        /// <summary>
        /// Both getters cast the main context's services to concrete types. A different
        /// implementation throws InvalidCastException.
        /// </summary>
        private WindowServices.WindowService GetWindowLookup()
        {
            return (WindowServices.WindowService)GetHmiContext().Services.WindowManager();
        }

        private HmiConfigurationChecks.ConfigurationRuleChecker GetConfigRules()
        {
            return (HmiConfigurationChecks.ConfigurationRuleChecker)GetHmiContext().Services.ConfigurationStore();
        }

        private static void MarkContext(ProjectBuildContext context, BuildItemType itemKind, Guid windowId)
        {
            context.CurrentItemKind = itemKind;
            context.CurrentWindow = windowId;
        }

        /// <summary>
        /// The sub-CPU context is marked only when it exists, so both contexts report the same item
        /// kind and window.
        /// </summary>
        private void MarkContexts(BuildItemType itemKind, Guid windowId)
        {
            MarkContext(GetHmiContext(), itemKind, windowId);
            if (GetSubCpuContext() != null)
            {
                MarkContext(GetSubCpuContext(), itemKind, windowId);
            }
        }

        /// <summary>
        /// Module-level items carry Guid.Empty as the window id. Errors from the previous check are
        /// cleared before the new check adds its own.
        /// </summary>
        private void PrepareModuleCheck(BuildItemType itemKind)
        {
            MarkContexts(itemKind, Guid.Empty);
            GetModuleErrors().ClearModuleError(false);
        }

        /// <summary>
        /// Returns early when the folder is missing. Deletion failures are logged and not rethrown.
        /// </summary>
        private void DeleteMetadatasDirectory()
        {
            var metadatasDirectory = PathProvider.MetadatasDirectory((string)_projectFileName.GetParentDirectory());
            if (!Directory.Exists((string)metadatasDirectory))
            {
                return;
            }

            try
            {
                Directory.Delete((string)metadatasDirectory, true);
            }
            catch (Exception e)
            {
                _loggingService.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Unlike the metadata deletion, exceptions here propagate to the caller. The sub-CPU image
        /// folder is removed only when a sub-CPU context exists.
        /// </summary>
        private void DeleteImageDirectories()
        {
            string imagesDirectory = Path.Combine((string)_projectFileName.GetParentDirectory(), "Bin\\Images");
            if (Directory.Exists(imagesDirectory))
            {
                Directory.Delete(imagesDirectory, true);
            }

            if (GetSubCpuContext() == null)
            {
                return;
            }

            string subImagesDirectory = Path.Combine((string)_projectFileName.GetParentDirectory(), "Subbin\\Images");
            if (Directory.Exists(subImagesDirectory))
            {
                Directory.Delete(subImagesDirectory, true);
            }
        }

        private void ProjectCheckBuildHandler()
        {
            // Reset must come first. Init replaces the contexts, so marking before it would tag
            // contexts that are then discarded.
            Reset();
            MarkContexts(BuildItemType.ConnectInfo, Guid.Empty);
            GetHmiContext().Services.HmiProjectService().Check(GetModuleErrors());
        }

        private void WindowUpdateBuildHandler(Guid windowId)
        {
            // Records the specific window id so GetBuildItemLabel can report it during the
            // rebuild.
            MarkContexts(BuildItemType.Windows, windowId);
            GetModuleErrors().ClearModuleError(false);
            GetWindowLookup().CheckAndBuildWindow(windowId, IsSeriesV0Compatible(), GetHmiContext(), GetSubCpuContext(), GetModuleErrors());
        }

        private void LayoutBuildHandler()
        {
            PrepareModuleCheck(BuildItemType.Global);
            GetConfigRules().CheckLayout(GetModuleErrors());
        }

        private void AlarmBuildHandler()
        {
            PrepareModuleCheck(BuildItemType.ExtendedProperty);
            GetConfigRules().CheckAlarm(GetModuleErrors());
        }

        private void CommunicationBuildHandler()
        {
            PrepareModuleCheck(BuildItemType.PlcControl);
            GetConfigRules().CheckCommunication(GetModuleErrors());
        }

        private void DeviceBuildHandler()
        {
            PrepareModuleCheck(BuildItemType.AlertAndEvent);
            // Receives both contexts. The sub-CPU one may be null when no sub-CPU is configured.
            GetConfigRules().CheckContexts(GetHmiContext(), GetSubCpuContext(), GetModuleErrors());
        }

        private void ScriptBuildHandler()
        {
            PrepareModuleCheck(BuildItemType.PlanTask);
            GetConfigRules().CheckScript(GetModuleErrors());
        }

        private void FormulaBuildHandler()
        {
            PrepareModuleCheck(BuildItemType.DataSample);
            GetConfigRules().CheckFormula(GetModuleErrors());
        }

        private void MacroBuildHandler()
        {
            PrepareModuleCheck(BuildItemType.EmailConfigModel);
            GetConfigRules().CheckMacros(GetModuleErrors());
        }

        /// <summary>
        /// Unlike the PrepareModuleCheck handlers, the text, address-label, audio and
        /// project-settings handlers do not clear module errors.
        /// </summary>
        private void TextLibraryBuildHandler()
        {
            MarkContext(GetHmiContext(), BuildItemType.TextLibConfig, Guid.Empty);
            GetHmiContext().Services.RefreshTextLibrary();

            if (GetSubCpuContext() != null)
            {
                MarkContext(GetSubCpuContext(), BuildItemType.TextLibConfig, Guid.Empty);
                GetSubCpuContext().Services.RefreshTextLibrary();
            }
        }

        private void AddressLabelBuildHandler()
        {
            MarkContext(GetHmiContext(), BuildItemType.AddressLabelConfig, Guid.Empty);
            GetHmiContext().Services.ResetAddressLabelService();
            // The rule context's service is refreshed once, alongside the main context. The
            // sub-CPU context is reset separately below.
            GetModuleErrors().Services.RefreshAddressLabelService();

            if (GetSubCpuContext() != null)
            {
                MarkContext(GetSubCpuContext(), BuildItemType.AddressLabelConfig, Guid.Empty);
                GetSubCpuContext().Services.ResetAddressLabelService();
            }
        }

        private void AudioBuildHandler()
        {
            MarkContext(GetHmiContext(), BuildItemType.AudioConfig, Guid.Empty);
            GetHmiContext().Services.ResetAudioLibraryService();
            GetModuleErrors().Services.RefreshAudioService();

            if (GetSubCpuContext() != null)
            {
                MarkContext(GetSubCpuContext(), BuildItemType.AudioConfig, Guid.Empty);
                GetSubCpuContext().Services.ResetAudioLibraryService();
            }
        }

        /// <summary>
        /// The Formula item kind maps to a project settings refresh here, together with a refresh
        /// of the rule context's formula service.
        /// </summary>
        private void ProjectSettingsBuildHandler()
        {
            MarkContext(GetHmiContext(), BuildItemType.Formula, Guid.Empty);
            GetHmiContext().Services.RefreshProjectSettings();
            GetModuleErrors().Services.RefreshFormulaService();

            if (GetSubCpuContext() != null)
            {
                MarkContext(GetSubCpuContext(), BuildItemType.Formula, Guid.Empty);
                GetSubCpuContext().Services.RefreshProjectSettings();
            }
        }
        #endregion
    }
}
