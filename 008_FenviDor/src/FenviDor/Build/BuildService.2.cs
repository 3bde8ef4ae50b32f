/*
 * Coordinates project builds for a main controller and, when the HMI configuration lists sub CPUs,
 * a second controller bound to sub CPU index 0. Init must run first: it stores the project file
 * name, resolves both controllers and the shared rule-error context, and Reset reruns it to
 * rebuild that state. BuildItemHandler routes each build item to one step; most steps set the item
 * kind on both controllers, clear the current window, clear module errors and then hand the
 * rule-error context to a project service. A cached colour-compatibility flag and an
 * IsBuildingForSubCPU flag are shared across calls until Reset clears them.
 */
using System;
using System.IO;
using BufferPools;
using ConfigurationLoading;
using Converters4;
using DeviceHosting;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Build.Common;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;
using FenviDor.Project;
using ProjectBuildSupport;
using RuleErrors;

namespace FenviDor.Build
{
    public class BuildService
    {
        #region Fields

        private IDependencyResolver _dependencyResolver;
        private ILoggingService _loggingService;
        /// <summary>
        /// Kept so Reset can call Init again and so the output and image folders can be found next
        /// to the project file.
        /// </summary>
        private FileName _projectFileName = null;
        /// <summary>
        /// Cache for CheckCompatibility; null means not yet computed, and only Reset sets it back
        /// to null.
        /// </summary>
        private bool? _isBW16bits = null;

        private static BuildService _instance;

        private BuildProjectController _mainBuild;
        /// <summary>
        /// Stays null when the current HMI configuration has no sub CPUs, so every use below checks
        /// it first.
        /// </summary>
        private BuildProjectController _subCPUBuild;
        private RuleErrorContext _ruleErrorContext;

        #endregion Fields

        /// <summary>
        /// Computes the flag once and returns the cached value after that. With no HMI info the
        /// result is false. With ColorBits 16 it is true only when SeriesName equals "V0" ignoring
        /// case (e.g. "v0" gives true, "V1" false); any other colour depth, such as 8, gives true.
        /// </summary>
        internal bool CheckCompatibility()
        {
            if (_isBW16bits.HasValue)
            {
                return _isBW16bits.Value;
            }

            var current = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo", new object[0]);
            // Set before the null check so that missing HMI info is cached as false rather than
            // looked up again.
            _isBW16bits = false;
            if (current != null)
            {
                var colorBits = current.ColorBits;
                var config = current.HMIConfig;
                var model = config != null ? (string)config.SeriesName : null;
                if (colorBits == 16)
                {
                    _isBW16bits = string.Equals(model, "V0", StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    _isBW16bits = true;
                }
            }
            return _isBW16bits.Value;
        }

        #region Properties

        /// <summary>
        /// Gets singleton instance
        /// </summary>
        public static BuildService Instance
        {
            // Creates the instance on first access and returns that same object afterwards.
            get { return _instance ?? (_instance = new BuildService()); }
        }

        public bool IsBuildingForSubCPU { get; set; } = false;

        /// <summary>
        /// Gets main build
        /// </summary>
        internal BuildProjectController GetPrimaryContainer()
        {
            return _mainBuild;
        }

        /// <summary>
        /// Gets subcpu build
        /// </summary>
        internal BuildProjectController GetSecondaryContainer()
        {
            return _subCPUBuild;
        }

        internal RuleErrorContext GetHmiServices()
        {
            return _ruleErrorContext;
        }

        #endregion Properties

        /// <summary>
        /// In build mode 2 with a compatible model, the sub CPU configuration decides even if
        /// IsBuildingForSubCPU is false. Otherwise IsBuildingForSubCPU picks between the sub CPU
        /// and main configuration. In both branches a project colour other than 16 returns false
        /// before any configuration is read.
        /// </summary>
        internal bool UseBgrForCurrentModel()
        {
            if (FsProjectService.ProjectBuildModeId == 2 && FsProjectService.IsProjectCompatibleModel)
            {
                if (ProjectConfigStore.Instance().GetHmiProject().AdjustedColor != 16)
                {
                    return false;
                }
                // Needs _subCPUBuild from Init and reads only the first entry of SubCPUs.
                return ((IHmiConfiguration)_subCPUBuild.Services.GetHmiProjectBuilder().GetLocalDevice().TryGetConfiguration()).SubCPUs[0].UseBgrFor16;
            }

            if (ProjectConfigStore.Instance().GetHmiProject().AdjustedColor != 16)
            {
                return false;
            }
            if (IsBuildingForSubCPU)
            {
                return ((IHmiConfiguration)_subCPUBuild.Services.GetHmiProjectBuilder().GetLocalDevice().TryGetConfiguration()).SubCPUs[0].UseBgrFor16;
            }
            return ((IHmiConfiguration)_mainBuild.Services.GetHmiProjectBuilder().GetLocalDevice().TryGetConfiguration()).UseBgrFor16;
        }

        #region Public Methods

        /// <summary>
        /// Initialize services
        /// </summary>
        /// <param name="projectFileName"></param>
        public void Init([NotNull] FileName projectFileName)
        {
            _projectFileName = projectFileName;
            // The project directory is switched before any controller is resolved.
            ProjectConfigStore.Instance().ChangeProjectDirectory(projectFileName.GetParentDirectory());
            _dependencyResolver = IoC.Resolve<IDependencyResolver>();
            _loggingService = IoC.Resolve<ILoggingService>();
            _mainBuild = IoC.Resolve<BuildProjectController>();
            // The main controller is initialized before the rule-error context is bound to it, so
            // the context always sees a prepared build.
            _mainBuild.Initialize(projectFileName);
            AudioRegistry.GetInstance().LockRemainedWindows(_mainBuild);
            _ruleErrorContext = IoC.Resolve<RuleErrorContext>();
            _ruleErrorContext.SetBuildContext(_mainBuild);
            var info = FsProjectService.GetCurrentHMIInfo();
            var config = info != null ? info.HMIConfig : null;
            // A null info, null config, null SubCPUs or an empty list all leave the build without
            // a sub CPU controller.
            if (config == null || config.SubCPUs == null || config.SubCPUs.Count <= 0)
            {
                _subCPUBuild = null;
                return;
            }
            _subCPUBuild = IoC.Resolve<BuildProjectController>();
            _subCPUBuild.Initialize(projectFileName);
            // Only sub CPU 0 is built, even when more are configured.
            _subCPUBuild.CurrentSubCPUIndex = 0;
        }

        /// <summary>
        /// Build
        /// </summary>
        /// <param name="buildItem"></param>
        /// <returns></returns>
        public bool BuildItemHandler(BuildItem buildItem)
        {
            var result = true;

            if (buildItem == null)
            {
                return result;
            }

            // The configuration store is reset both before and after the step, so each step starts
            // from a fresh store and leaves no cached data behind.
            ProjectConfigStore.Instance().Reset();

            #region BuildItems

            var buildItemType = buildItem.BuildItemType;

            switch (buildItemType)
            {
                case BuildItemType.BuildReset:
                    Reset();
                    break;
                case BuildItemType.Project:
                    // Folders are deleted before PrepareProject calls Reset, so DeleteImages tests
                    // the sub CPU controller left by the previous Init.
                    ClearOutputDirectory();
                    DeleteImages();
                    PrepareProject();
                    break;
                case BuildItemType.ErrorCheck:
                    PerformErrorCheck();
                    break;
                case BuildItemType.FontRules:
                    PerformFontRules();
                    break;
                case BuildItemType.StyleRules:
                    PerformStyleRules();
                    break;
                case BuildItemType.BuildRules:
                    PerformBuildRules();
                    break;
                case BuildItemType.AddressRules:
                    PerformAddressRules();
                    break;
                case BuildItemType.ExtraRules:
                    PerformExtraRules();
                    break;
                case BuildItemType.DefaultRules:
                    PerformDefaultRules();
                    break;
                case BuildItemType.Window:
                    BuildWindow(buildItem.UniqueId);
                    break;
                case BuildItemType.TextLibrary:
                    PerformTextLibrary();
                    break;
                case BuildItemType.AddressLabel:
                    PerformAddressLabel();
                    break;
                case BuildItemType.AudioLibrary:
                    PerformAudioLibrary();
                    break;
                case BuildItemType.DeviceTags:
                    PerformDeviceTags();
                    break;
                case BuildItemType.UsedStringTable:
                    // Clearing the table is the whole step; no controller state changes.
                    UsefulExtension.UsedStringTableDic.Clear();
                    break;
                case BuildItemType.UserPermission:
                    StudioServiceContainer.GetInstance().ClearUserPermissionService();
                    ResetPermissions();
                    FsProjectService.IsModifyPublicBuild = true;
                    break;
                case BuildItemType.FontStyle:
                    StudioServiceContainer.GetInstance().ClearFontStyleService();
                    ResetFontStyles();
                    FsProjectService.IsModifyPublicBuild = true;
                    break;
                case BuildItemType.PublicBuild:
                    FsProjectService.IsModifyPublicBuild = true;
                    break;
            }

            #endregion BuildItems

            // Runs for every non-null item, including item types that match no case.
            _ruleErrorContext.RefreshError();
            ProjectConfigStore.Instance().Reset();

            return result;
        }

        /// <summary>
        /// Handle exception
        /// </summary>
        /// <param name="exception"></param>
        public void HandleException(Exception exception)
        {
            // Logs the message and the exception and does not rethrow.
            _loggingService.Error(exception.Message, exception);
        }

        /// <summary>
        /// Check and builds all windows
        /// </summary>
        public void CheckAndBuildWindow()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.Window);
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.Window);
            }
            _ruleErrorContext.ClearModuleError(false);

            _mainBuild.Services.GetWindowManager().CheckAndBuildAllWindows(CheckCompatibility(), _mainBuild, _subCPUBuild, _ruleErrorContext);
        }

        #endregion Public Methods

        /// <summary>
        /// Returns null before Init. For a Window item it returns the current window id as text;
        /// for any other kind it returns the enum name, e.g. "FontRules".
        /// </summary>
        internal string GetBuildTargetName()
        {
            string result = null;

            if (_mainBuild == null)
            {
                return result;
            }

            if (_mainBuild.BuildItemKind() == BuildItemType.Window)
            {
                result = _mainBuild.CurrentWindow.ToString();
            }
            else
            {
                result = _mainBuild.BuildItemKind().ToString();
            }
            return result;
        }

        /// <summary>
        /// Clears the cached flag and the sub CPU flag before Init, so CheckCompatibility reads the
        /// HMI info again and the controllers are resolved and initialized again.
        /// </summary>
        internal void Reset()
        {
            _isBW16bits = null;
            IsBuildingForSubCPU = false;
            StudioServiceContainer.GetInstance().Reset();

            Init(_projectFileName);
        }

        internal void RefreshRuleServices()
        {
            // Resets the configuration store, the studio container and the rule-error services;
            // unlike Reset it does not rebuild the controllers.
            ProjectConfigStore.Instance().Reset();
            StudioServiceContainer.GetInstance().Reset();
            _ruleErrorContext.Services.Reset();
        }

        internal void ResetPermissions()
        {
            _ruleErrorContext.Services.ResetPermission();
        }

        internal void ResetFontStyles()
        {
            _ruleErrorContext.Services.ResetFontStyle();
        }

        private void ClearOutputDirectory()
        {
            // The parent directory is passed through PathResolver, so the folder deleted is
            // whatever that resolver maps it to.
            var outputDirectory = (DirectoryName)PathResolver.Resolve((string)_projectFileName.GetParentDirectory());
            if (Directory.Exists((string)outputDirectory))
            {
                try
                {
                    // Deletes recursively; a failure is logged and the build continues.
                    Directory.Delete((string)outputDirectory, true);
                }
                catch (Exception exception)
                {
                    _loggingService.Error(exception.Message, exception);
                }
            }
        }

        private void DeleteImages()
        {
            // These deletes are not wrapped in try/catch, so an IO error here stops the Project
            // step before PrepareProject runs.
            var result1 = Path.Combine((string)_projectFileName.GetParentDirectory(), "Bin\\Images");
            if (Directory.Exists(result1))
            {
                Directory.Delete(result1, true);
            }

            if (_subCPUBuild == null)
            {
                return;
            }

            // The sub CPU image folder is removed only when a sub CPU controller exists.
            var result2 = Path.Combine((string)_projectFileName.GetParentDirectory(), "Subbin\\Images");
            if (Directory.Exists(result2))
            {
                Directory.Delete(result2, true);
            }
        }

        /// <summary>
        /// Both controllers get the same window id, so the window manager can build it for the main
        /// and the sub CPU targets in one call.
        /// </summary>
        private void BuildWindow(Guid windowId)
        {
            _mainBuild.SetBuildItemKind(BuildItemType.Window);
            _mainBuild.CurrentWindow = windowId;
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.Window);
                _subCPUBuild.CurrentWindow = windowId;
            }
            _ruleErrorContext.ClearModuleError(false);

            _mainBuild.Services.GetWindowManager().CheckAndBuildWindow(windowId, CheckCompatibility(), _mainBuild, _subCPUBuild, _ruleErrorContext);
        }

        private void PrepareProject()
        {
            // Reset calls Init again, so the controllers used below are the ones that call
            // produced.
            Reset();
            _mainBuild.SetBuildItemKind(BuildItemType.Project);
            _mainBuild.CurrentWindow = Guid.Empty;
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.Project);
                _subCPUBuild.CurrentWindow = Guid.Empty;
            }
            // Only the main controller's project builder runs the check; the sub CPU controller
            // only gets its kind and window set.
            _mainBuild.Services.GetHmiProjectBuilder().Check(_ruleErrorContext);
        }

        /// <summary>
        /// Like each rule step below, it sets the item kind and clears the window on both
        /// controllers, then clears module errors so the step's results replace earlier ones.
        /// </summary>
        private void PerformErrorCheck()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.ErrorCheck);
            _mainBuild.CurrentWindow = Guid.Empty;
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.ErrorCheck);
                _subCPUBuild.CurrentWindow = Guid.Empty;
            }
            _ruleErrorContext.ClearModuleError(false);
            _mainBuild.Services.GetProjectSettings().ValidateRules(_ruleErrorContext);
        }

        /// <summary>
        /// Font rules run through the main controller's project settings only.
        /// </summary>
        private void PerformFontRules()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.FontRules);
            _mainBuild.CurrentWindow = Guid.Empty;
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.FontRules);
                _subCPUBuild.CurrentWindow = Guid.Empty;
            }
            _ruleErrorContext.ClearModuleError(false);
            _mainBuild.Services.GetProjectSettings().ApplyFontRules(_ruleErrorContext);
        }

        /// <summary>
        /// Address rules run through the main controller's project settings only.
        /// </summary>
        private void PerformAddressRules()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.AddressRules);
            _mainBuild.CurrentWindow = Guid.Empty;
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.AddressRules);
                _subCPUBuild.CurrentWindow = Guid.Empty;
            }
            _ruleErrorContext.ClearModuleError(false);
            _mainBuild.Services.GetProjectSettings().ApplyAddressRules(_ruleErrorContext);
        }

        /// <summary>
        /// Extra rules run through the main controller's project settings only.
        /// </summary>
        private void PerformExtraRules()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.ExtraRules);
            _mainBuild.CurrentWindow = Guid.Empty;
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.ExtraRules);
                _subCPUBuild.CurrentWindow = Guid.Empty;
            }
            _ruleErrorContext.ClearModuleError(false);
            _mainBuild.Services.GetProjectSettings().ApplyExtraRules(_ruleErrorContext);
        }

        /// <summary>
        /// Style rules run through the main controller's project settings only.
        /// </summary>
        private void PerformStyleRules()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.StyleRules);
            _mainBuild.CurrentWindow = Guid.Empty;
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.StyleRules);
                _subCPUBuild.CurrentWindow = Guid.Empty;
            }
            _ruleErrorContext.ClearModuleError(false);
            _mainBuild.Services.GetProjectSettings().ApplyStyleRules(_ruleErrorContext);
        }

        private void PerformBuildRules()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.BuildRules);
            _mainBuild.CurrentWindow = Guid.Empty;
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.BuildRules);
                _subCPUBuild.CurrentWindow = Guid.Empty;
            }
            _ruleErrorContext.ClearModuleError(false);
            // The only rule step that passes both controllers, so build rules can check the sub
            // CPU build too; null is passed when there is none.
            _mainBuild.Services.GetProjectSettings().ApplyBuildRules(_mainBuild, _subCPUBuild, _ruleErrorContext);
        }

        /// <summary>
        /// Default rules run through the main controller's project settings only.
        /// </summary>
        private void PerformDefaultRules()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.DefaultRules);
            _mainBuild.CurrentWindow = Guid.Empty;
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.DefaultRules);
                _subCPUBuild.CurrentWindow = Guid.Empty;
            }
            _ruleErrorContext.ClearModuleError(false);
            _mainBuild.Services.GetProjectSettings().ApplyDefaultRules(_ruleErrorContext);
        }

        /// <summary>
        /// Unlike the rule steps, this one does not clear module errors, and it applies the text
        /// library config to each controller separately.
        /// </summary>
        private void PerformTextLibrary()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.TextLibrary);
            _mainBuild.CurrentWindow = Guid.Empty;
            _mainBuild.Services.ApplyTextLibConfig();
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.TextLibrary);
                _subCPUBuild.CurrentWindow = Guid.Empty;
                _subCPUBuild.Services.ApplyTextLibConfig();
            }
        }

        private void PerformAddressLabel()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.AddressLabel);
            _mainBuild.CurrentWindow = Guid.Empty;
            _mainBuild.Services.ClearAddressLabelService();
            // The rule-error services are refreshed once, after the main controller; the sub CPU
            // controller only clears its own address label service.
            _ruleErrorContext.Services.RefreshAddressLabelService();
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.AddressLabel);
                _subCPUBuild.CurrentWindow = Guid.Empty;
                _subCPUBuild.Services.ClearAddressLabelService();
            }
        }

        private void PerformAudioLibrary()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.AudioLibrary);
            _mainBuild.CurrentWindow = Guid.Empty;
            _mainBuild.Services.ClearAudioLibService();
            // The audio service in the rule-error context is refreshed once; each controller
            // clears its own audio library service.
            _ruleErrorContext.Services.RefreshAudioService();
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.AudioLibrary);
                _subCPUBuild.CurrentWindow = Guid.Empty;
                _subCPUBuild.Services.ClearAudioLibService();
            }
        }

        private void PerformDeviceTags()
        {
            _mainBuild.SetBuildItemKind(BuildItemType.DeviceTags);
            _mainBuild.CurrentWindow = Guid.Empty;
            _mainBuild.Services.RefreshDeviceTags();
            // The formula service is refreshed after the main device tags and before the sub CPU
            // controller's tags are refreshed.
            _ruleErrorContext.Services.RefreshFormulaService();
            if (_subCPUBuild != null)
            {
                _subCPUBuild.SetBuildItemKind(BuildItemType.DeviceTags);
                _subCPUBuild.CurrentWindow = Guid.Empty;
                _subCPUBuild.Services.RefreshDeviceTags();
            }
        }
    }
}
