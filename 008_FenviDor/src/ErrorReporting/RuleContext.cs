/*
 * Collects rule-check results (errors, warnings and information) during a build and groups them by
 * the label of the build item that BuildService reports as current when each result arrives.
 * Initialize must run before Services is read, because it builds the RuleServiceContainer whose
 * getters fetch services from the given build context. Results pile up in a dictionary keyed by
 * module label. ClearModuleError drops one module's entries or all of them, RefreshError flattens
 * them into the error pad, and HasErrors says whether any stored item is an actual error.
 */
using System.Windows;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Build;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Workbench;
using System.Linq;
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.GraphLibrary;
using Torvoto.Services;
using BuildContexts;
using Torvoto.Obdetor.Commons.Collections;

namespace ErrorReporting
{
    class RuleContext : IRuleContext
    {
        readonly IStringParser _stringParser;
        readonly IErrorPad _errorPad;
        IBuildContext _buildContext;
        /// <summary>
        /// Maps a build-item label to its results in the order they were added; a label gets an
        /// entry only when its first result arrives, so lists added here start with one item.
        /// </summary>
        Dictionary<string, List<ErrorItem>> _moduleErrors;
        public RuleServiceContainer Services { get; private set; }
        /// <summary>
        /// Only ErrorType.Error items count, so a store holding just warnings and information gives
        /// false; for example, module A with two warnings and module B with one error gives true
        /// once B's list is reached.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                if (_moduleErrors.Count <= 0)
                {
                    return false;
                }
                foreach (var errList in _moduleErrors.Values)
                {
                    if (errList == null || errList.Count <= 0)
                    {
                        continue;
                    }
                    if (errList.FirstOrDefault(err => err.ErrorType == ErrorType.Error) != null)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        public int? CurrentSubCPUIndex { get; set; }
        public string OutputDir { get; set; }
        public Guid CurrentWindow { get; set; }

        /// <summary>
        /// Both dependencies are checked eagerly so a null one fails here rather than at the first
        /// lookup or refresh.
        /// </summary>
        public RuleContext([NotNullAttribute] IStringParser stringParser, [NotNullAttribute] IErrorPad errorPad)
        {
            if (stringParser == null)
            {
                throw new ArgumentNullException(nameof(stringParser));
            }

            if (errorPad == null)
            {
                throw new ArgumentNullException(nameof(errorPad));
            }

            _stringParser = stringParser;
            _errorPad = errorPad;
            _moduleErrors = new Dictionary<string, List<ErrorItem>>();
        }

        /// <summary>
        /// Services stays null until this runs; calling it again replaces the container with one
        /// bound to the new context, and stored results are kept.
        /// </summary>
        public void Initialize([NotNullAttribute] IBuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }

            Services = new RuleServiceContainer();
            InitializeServices(buildContext);
            _buildContext = buildContext;
        }

        /// <summary>
        /// Each getter is a lambda over the buildContext parameter, so the service is looked up on
        /// every call rather than once here; the explicit casts throw InvalidCastException at call
        /// time if the returned object lacks the read-only interface.
        /// </summary>
        void InitializeServices(IBuildContext buildContext)
        {
            Services.GetStringParserFunc =
                () => _stringParser;

            Services.GetTextLibraryServiceFunc =
                () => buildContext.Services.TextLibraryService();
            Services.GetDeviceServiceFunc =
                () => buildContext.Services.HmiProjectService();
            Services.GetFormulaServiceFunc =
                () => (IReadonlyFormulaService) buildContext.Services.ProjectSettingsService();
            Services.GetAddressLabelServiceFunc =
                    () => buildContext.Services.AddressLabelService();
            Services.GetGraphLibraryServiceFunc =
                () => (IReadonlyGraphLibraryService)buildContext.Services.MacroManager();
            Services.GetMacroServiceFunc =
                () => (IReadonlyMacroService)buildContext.Services.MacroPasswordService();
            Services.GetAudioServiceFunc =
                () => (IReadonlyAudioService)buildContext.Services.AudioLibraryService();
            Services.GetWindowServiceFunc =
                () => (IReadonlyWindowService)buildContext.Services.WindowManager();
            Services.GetLanguageConfigServiceFunc =
                () => buildContext.Services.LanguageService();
            Services.GetDataSampleServiceFunc =
                () => (IReadonlyDataSampleService)buildContext.Services.DataSampleService();
            Services.GetDeviceTagLibraryServiceFunc =
                () => (IReadonlyDeviceTagService)buildContext.Services.DeviceTagLibraryService();
            Services.GetUserLevelServiceFunc =
                () => buildContext.Services.UserLevelService();
            Services.GetUserPermissionServiceFunc =
                () => buildContext.Services.UserPermissionService();
            Services.GetFontStyleLibraryServiceFunc =
                () => buildContext.Services.FontStyleLibraryService();
            Services.GetVariableTagLibraryServiceFunc =
                () => (IReadonlyVariableTagService) buildContext.Services.SessionCache();
        }

        public void AddErrorResult(string description, Location location)
        {
            Error(ErrorType.Error, description, location);
        }

        public void AddWarningResult(string description, Location location)
        {
            Error(ErrorType.Warning, description, location, false);
        }

        public void AddInformationResult(string description, Location location)
        {
            Error(ErrorType.Information, description, location);
        }

        /// <summary>
        /// Without clearAll, only the entry for the build item that is current at call time is
        /// removed, and a label with no entry is left alone.
        /// </summary>
        public void ClearModuleError(bool clearAll = false)
        {
            if (clearAll)
            {
                _moduleErrors.Clear();
                return;
            }

            string module = BuildService.Instance.GetBuildItemLabel();

            if (!_moduleErrors.ContainsKey(module))
            {
                return;
            }
            _moduleErrors.Remove(module);
        }

        /// <summary>
        /// When no module has results, null is passed to ResetErrors rather than an empty list;
        /// otherwise every module's list is appended in dictionary enumeration order.
        /// </summary>
        public void RefreshError()
        {
            List<ErrorItem> errList = null;
            if (_moduleErrors.Count > 0)
            {
                errList = new List<ErrorItem>();
                _moduleErrors.Values.ForEach(errList.AddRange);
            }

            _errorPad.ResetErrors(errList);
        }

        /// <summary>
        /// The module label is read from the BuildService singleton on every call, so a result
        /// lands under whichever build item is current at that moment; switching items between
        /// calls splits results across labels.
        /// </summary>
        void Error(ErrorType type, [NotNullAttribute] string description, Location location, bool c = true)
        {
            ErrorItem err = new ErrorItem(type, description, location);
            string module = BuildService.Instance.GetBuildItemLabel();
            // The first result for a label creates its list holding that item; later ones append
            // to it.
            if (!_moduleErrors.ContainsKey(module))
            {
                _moduleErrors.Add(module, new List<ErrorItem>{err});
            }
            else
            {
                _moduleErrors[module].Add(err);
            }
        }
    }
}
