/*
 * Collects rule-check results (errors, warnings and information) raised during a build, groups
 * them by the build target name that is current when each one is reported, and passes them to an
 * error pad for display. The three public Add methods all go through AddErrorItem, which reads the
 * target name from BuildService.Instance on every call. HasErrors scans every target's list for an
 * item of type ERROR. ClearModuleError drops either the current target's list or all lists, and
 * RefreshError flattens what remains into the pad. SetBuildContext must run before Services is
 * used, because it creates the container and wires each service getter to the given build context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Configurations.UserLevel;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Configurations.UserPermission;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Workbench;
using FenviDor.Locating;
using FenviDor.Hmi.Device;

namespace RuleErrors
{
    internal class RuleErrorContext : IRuleContext
    {
        [Torvoto.Annotations.NotNull]
        private readonly IStringParser _stringParser;
        [Torvoto.Annotations.NotNull]
        private readonly IErrorPad _errorPad;

        private object _buildContext;

        
        #region IRuleContext Implement

        /// <summary>
        /// Maps a build target name to the items recorded while that target was current. It is
        /// created in the constructor, so it is never null after construction, and a key only
        /// appears once an item has been added for it.
        /// </summary>
        private Dictionary<string, List<ErrorItem>> _moduleErrors;

        public RuleServiceContainer Services { get; private set; }

        /// <summary>
        /// True only when some list holds at least one ERROR item. Warnings and information alone
        /// give false. For example, {"A": [WARNING], "B": [INFORMATION, ERROR]} returns true when
        /// it reaches B, and an empty map returns false at once.
        /// </summary>
        public bool HasErrors
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (this._moduleErrors.Count <= 0)
                    return false;

                foreach (var item in this._moduleErrors.Values)
                {
                    // The item.Count > 0 test adds nothing once FirstOrDefault has found an item;
                    // a null list is skipped rather than throwing.
                    if (item != null && item.FirstOrDefault(err => err.ErrorType == ErrorType.ERROR) != null && item.Count > 0)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Null means no sub-CPU index has been set. The property stores whatever it is given, with
        /// no range check.
        /// </summary>
        private int? _currentSubCpuIndex;

        public int? CurrentSubCPUIndex {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _currentSubCpuIndex;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _currentSubCpuIndex = value;}
        }

        private string _outputDir;

        public string OutputDir {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _outputDir;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _outputDir = value;}
        }

        private Guid _currentWindow;

        public Guid CurrentWindow {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _currentWindow;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _currentWindow = value;}
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddErrorResult(string description, Location location)
        {
            // Errors and information are passed canWarning true and warnings false, but
            // AddErrorItem records all three the same way apart from their ErrorType.
            AddErrorItem(ErrorType.ERROR, description, location, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddWarningResult(string description, Location location)
        {
            AddErrorItem(ErrorType.WARNING, description, location, false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddInformationResult(string description, Location location)
        {
            AddErrorItem(ErrorType.INFORMATION, description, location, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClearModuleError(bool clearAll = false)
        {
            if (clearAll)
            {
                this._moduleErrors.Clear();
            }
            else
            {
                // Only the list filed under the target name current at this moment is removed;
                // lists for other targets stay until clearAll is used.
                var key = FenviDor.Build.BuildService.Instance.GetBuildTargetName();
                if (this._moduleErrors.ContainsKey(key))
                {
                    this._moduleErrors.Remove(key);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RefreshError()
        {
            List<ErrorItem> errorItemsList;
            // When nothing has been recorded, the pad receives null rather than an empty list.
            // Otherwise items from all targets are concatenated in the order the dictionary yields
            // its lists.
            if (this._moduleErrors.Count > 0)
            {
                errorItemsList = new List<ErrorItem>();
                this._moduleErrors.Values.ForEach(errList => errorItemsList.AddRange(errList));
            }
            else
            {
                errorItemsList = null;
            }

            this._errorPad.ResetErrors(errorItemsList);
        }
        
        #endregion IRuleContext Implement


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddErrorItem(ErrorType errorType, [Torvoto.Annotations.NotNull] string description, Location location, 
            bool canWarning = true)
        {
            var errItem = new ErrorItem(errorType, description, location);

            // The key is looked up per item, so changing the build target between calls files
            // later items under a different list. Identical descriptions and locations are not
            // merged, so repeated reports appear more than once.
            var key = FenviDor.Build.BuildService.Instance.GetBuildTargetName();
            if (this._moduleErrors.ContainsKey(key))
            {
                this._moduleErrors[key].Add(errItem);
            }
            else
            {
                // The first item for a target creates that target's list, so a stored list always
                // has at least one item until the entry is removed.
                this._moduleErrors.Add(key, new List<ErrorItem> { errItem });
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RuleErrorContext([Torvoto.Annotations.NotNull] IStringParser stringParser, [Torvoto.Annotations.NotNull] IErrorPad errorPad)
        {
            // Both dependencies are checked here, so later code such as RefreshError and the
            // string parser getter can use the fields without null checks.
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");
            if (errorPad == null)
                throw new ArgumentNullException("errorPad");

            this._moduleErrors = new Dictionary<string, List<ErrorItem>>();
            this._stringParser = stringParser;
            this._errorPad = errorPad;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetBuildContext([Torvoto.Annotations.NotNull] BuildContexts.BuildContext buildContext)
        {
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            // A new container is made on each call. A container fetched before a later call keeps
            // lambdas bound to the earlier context, while Services then points at the new one.
            Services = new RuleServiceContainer();
            InitializeServices(buildContext);

            this._buildContext = buildContext;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeServices(BuildContexts.BuildContext a)
        {
            // Each lambda captures the build context and calls its getter each time it is invoked.
            // The result therefore reflects the context's state at call time, not at wiring time.
            // Because the casts are explicit, a getter whose object does not implement the target
            // interface throws InvalidCastException only when the lambda is invoked.
            Services.GetAddressLabelServiceFunc = () => (IReadonlyAddressLabelService)a.Services.GetAddressLabelService();

            Services.GetAudioServiceFunc = () => (IReadonlyAudioService)a.Services.GetAudioLibService();
            Services.GetDataSampleServiceFunc = () => (IReadonlyDataSampleService)a.Services.GetDataSampleService();
            Services.GetDeviceServiceFunc = () => (IReadonlyDeviceService)a.Services.GetHmiProjectBuilder();
            Services.GetDeviceTagLibraryServiceFunc = () => (IReadonlyDeviceTagService)a.Services.GetDeviceTagLibraryService();
            Services.GetFontStyleLibraryServiceFunc = () => (IReadonlyFontStyleLibraryService)a.Services.GetFontStyleService();
            Services.GetFormulaServiceFunc = () => (IReadonlyFormulaService)a.Services.GetDeviceTagService();
            Services.GetGraphLibraryServiceFunc = () => (IReadonlyGraphLibraryService)a.Services.GetHmiSettingsService();
            Services.GetLanguageConfigServiceFunc = () => (IReadonlyLanguageConfigService)a.Services.GetLanguageServiceInstance();
            Services.GetMacroServiceFunc = () => (IReadonlyMacroService)a.Services.GetMacroPasswordService();
            // Unlike the other getters, the string parser comes from the constructor argument, so
            // it stays the same across calls to SetBuildContext.
            Services.GetStringParserFunc = () => (IStringParser)_stringParser;
            Services.GetTextLibraryServiceFunc = () => (IReadonlyTextLibraryService)a.Services.GetTextLibService();
            Services.GetUserLevelServiceFunc = () => (IReadOnlyUserLevelService)a.Services.GetUserLevelService();
            Services.GetUserPermissionServiceFunc = () => (IReadOnlyUserPermissionService)a.Services.GetUserPermissionService();
            Services.GetVariableTagLibraryServiceFunc = () => (IReadonlyVariableTagService)a.Services.GetTagLibraryUpdater();
            Services.GetWindowServiceFunc = () => (IReadonlyWindowService)a.Services.GetWindowManager();
        }
    }
}
