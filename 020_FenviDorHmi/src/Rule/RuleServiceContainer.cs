/*
 * Lazily builds and caches the read-only services that rules consult, plus a string parser: text
 * library, devices, address labels, formulas, graphs, macros, audio, windows, language, data
 * samples, device and variable tags, user levels and permissions, and font styles. Each service
 * has a settable factory delegate and a backing field. The getter calls the factory on first use
 * and keeps its result until a refresh or reset method clears the field. Factories must be
 * assigned before the services are read, since a getter with no factory returns whatever is
 * cached, which starts as null. The clearing methods differ in scope, so callers pick one
 * according to which data has changed.
 */
using System;
using System.Windows;
using Torvoto.Services;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.FontStyleLibrary;
using FenviDor.Hmi.Configurations.UserLevel;
using FenviDor.Hmi.Configurations.UserPermission;

namespace FenviDor.Hmi.Rule
{
    public class RuleServiceContainer : ServiceContainerBase
    {
        /// <summary>
        /// Cache fields, one per service. Null means the service was never built or has been
        /// cleared, and the next getter call rebuilds it from the matching factory.
        /// </summary>
        private IStringParser _stringParser;
        private IReadonlyTextLibraryService _textLibraryService;
        private IReadonlyDeviceService _deviceService;
        private IReadonlyAddressLabelService _addressLabelService;
        private IReadonlyFormulaService _formulaService;
        private IReadonlyGraphLibraryService _graphLibraryService;
        private IReadonlyMacroService _macroService;
        private IReadonlyAudioService _audioService;
        private IReadonlyWindowService _windowService;
        private IReadonlyLanguageConfigService _languageConfigService;
        private IReadonlyDataSampleService _dataSampleService;
        private IReadonlyDeviceTagService _deviceTagLibraryService;
        private IReadonlyVariableTagService _variableTagLibraryService;
        private IReadOnlyUserLevelService _userLevelService;
        private IReadOnlyUserPermissionService _userPermissionService;
        private IReadonlyFontStyleLibraryService _fontStyleLibraryService;

        /// <summary>
        /// Assigning a new delegate does not evict a parser that is already cached. None of the
        /// clearing methods touch _stringParser, so once built it stays for the object's lifetime.
        /// </summary>
        public Func<IStringParser> GetStringParserFunc
        {
            get;
            set;
        }

        /// <summary>
        /// Example: with a factory that returns parser P, the first two reads both give P and the
        /// factory runs once.
        /// </summary>
        public IStringParser StringParser
        {
            get
            {
                // The factory runs only while the cache is empty. If it returns null, nothing is
                // cached and the next read calls it again.
                if (_stringParser == null && GetStringParserFunc != null)
                {
                    _stringParser = GetStringParserFunc();
                }

                return _stringParser;
            }
        }

        /// <summary>
        /// The text library cache is cleared only by Reset.
        /// </summary>
        public Func<IReadonlyTextLibraryService> GetTextLibraryServiceFunc
        {
            get;
            set;
        }

        public IReadonlyTextLibraryService TextLibraryService
        {
            get
            {
                if (_textLibraryService == null && GetTextLibraryServiceFunc != null)
                {
                    _textLibraryService = GetTextLibraryServiceFunc();
                }

                return _textLibraryService;
            }
        }

        /// <summary>
        /// The device cache is cleared by both RefreshFormulaService and Reset, so a formula
        /// refresh also rebuilds the device service on its next access.
        /// </summary>
        public Func<IReadonlyDeviceService> GetDeviceServiceFunc
        {
            get;
            set;
        }

        public IReadonlyDeviceService DeviceService
        {
            get
            {
                if (_deviceService == null && GetDeviceServiceFunc != null)
                {
                    _deviceService = GetDeviceServiceFunc();
                }

                return _deviceService;
            }
        }

        /// <summary>
        /// Cleared by RefreshAddressLabelService and by Reset.
        /// </summary>
        public Func<IReadonlyAddressLabelService> GetAddressLabelServiceFunc
        {
            get;
            set;
        }

        public IReadonlyAddressLabelService AddressLabelService
        {
            get
            {
                if (_addressLabelService == null && GetAddressLabelServiceFunc != null)
                {
                    _addressLabelService = GetAddressLabelServiceFunc();
                }

                return _addressLabelService;
            }
        }

        public Func<IReadonlyFormulaService> GetFormulaServiceFunc
        {
            get;
            set;
        }

        public IReadonlyFormulaService FormulaService
        {
            get
            {
                if (_formulaService == null && GetFormulaServiceFunc != null)
                {
                    _formulaService = GetFormulaServiceFunc();
                }

                return _formulaService;
            }
        }

        /// <summary>
        /// The graph library, macro, device tag, variable tag and font style caches are also
        /// cleared by PrepareForBuild.
        /// </summary>
        public Func<IReadonlyGraphLibraryService> GetGraphLibraryServiceFunc
        {
            get;
            set;
        }


        public IReadonlyGraphLibraryService GraphLibraryService
        {
            get
            {
                if (_graphLibraryService == null && GetGraphLibraryServiceFunc != null)
                {
                    _graphLibraryService = GetGraphLibraryServiceFunc();
                }

                return _graphLibraryService;
            }
        }

        public Func<IReadonlyMacroService> GetMacroServiceFunc
        {
            get;
            set;
        }

        public IReadonlyMacroService MacroService
        {
            get
            {
                if (_macroService == null && GetMacroServiceFunc != null)
                {
                    _macroService = GetMacroServiceFunc();
                }

                return _macroService;
            }
        }

        /// <summary>
        /// Cleared by RefreshAudioService and by Reset.
        /// </summary>
        public Func<IReadonlyAudioService> GetAudioServiceFunc
        {
            get;
            set;
        }

        public IReadonlyAudioService AudioService
        {
            get
            {
                if (_audioService == null && GetAudioServiceFunc != null)
                {
                    _audioService = GetAudioServiceFunc();
                }

                return _audioService;
            }
        }

        /// <summary>
        /// The window, language config, data sample and user level caches are cleared only by
        /// Reset.
        /// </summary>
        public Func<IReadonlyWindowService> GetWindowServiceFunc
        {
            get;
            set;
        }

        public IReadonlyWindowService WindowService
        {
            get
            {
                if (_windowService == null && GetWindowServiceFunc != null)
                {
                    _windowService = GetWindowServiceFunc();
                }

                return _windowService;
            }
        }

        public Func<IReadonlyLanguageConfigService> GetLanguageConfigServiceFunc
        {
            get;
            set;
        }

        public IReadonlyLanguageConfigService LanguageConfigService
        {
            get
            {
                if (_languageConfigService == null && GetLanguageConfigServiceFunc != null)
                {
                    _languageConfigService = GetLanguageConfigServiceFunc();
                }

                return _languageConfigService;
            }
        }

        public Func<IReadonlyDataSampleService> GetDataSampleServiceFunc
        {
            get;
            set;
        }

        public IReadonlyDataSampleService DataSampleService
        {
            get
            {
                if (_dataSampleService == null && GetDataSampleServiceFunc != null)
                {
                    _dataSampleService = GetDataSampleServiceFunc();
                }

                return _dataSampleService;
            }
        }

        public Func<IReadonlyDeviceTagService> GetDeviceTagLibraryServiceFunc
        {
            get;
            set;
        }

        public IReadonlyDeviceTagService DeviceTagLibraryService
        {
            get
            {
                if (_deviceTagLibraryService == null && GetDeviceTagLibraryServiceFunc != null)
                {
                    _deviceTagLibraryService = GetDeviceTagLibraryServiceFunc();
                }

                return _deviceTagLibraryService;
            }
        }

        public Func<IReadonlyVariableTagService> GetVariableTagLibraryServiceFunc
        {
            get;
            set;
        }

        public IReadonlyVariableTagService VariableTagLibraryService
        {
            get
            {
                if (_variableTagLibraryService == null && GetVariableTagLibraryServiceFunc != null)
                {
                    _variableTagLibraryService = GetVariableTagLibraryServiceFunc();
                }

                return _variableTagLibraryService;
            }
        }

        public Func<IReadOnlyUserLevelService> GetUserLevelServiceFunc
        {
            get;
            set;
        }

        public IReadOnlyUserLevelService UserLevelService
        {
            get
            {
                if (_userLevelService == null && GetUserLevelServiceFunc != null)
                {
                    _userLevelService = GetUserLevelServiceFunc();
                }

                return _userLevelService;
            }
        }

        /// <summary>
        /// Cleared by ResetPermission and by Reset.
        /// </summary>
        public Func<IReadOnlyUserPermissionService> GetUserPermissionServiceFunc
        {
            get;
            set;
        }

        public IReadOnlyUserPermissionService UserPermissionService
        {
            get
            {
                if (_userPermissionService == null && GetUserPermissionServiceFunc != null)
                {
                    _userPermissionService = GetUserPermissionServiceFunc();
                }

                return _userPermissionService;
            }
        }

        /// <summary>
        /// Cleared by ResetFontStyle, PrepareForBuild and Reset.
        /// </summary>
        public Func<IReadonlyFontStyleLibraryService> GetFontStyleLibraryServiceFunc
        {
            get;
            set;
        }

        public IReadonlyFontStyleLibraryService FontStyleLibraryService
        {
            get
            {
                if (_fontStyleLibraryService == null && GetFontStyleLibraryServiceFunc != null)
                {
                    _fontStyleLibraryService = GetFontStyleLibraryServiceFunc();
                }

                return _fontStyleLibraryService;
            }
        }

        /// <summary>
        /// Drops only the cached address label service, so the next AddressLabelService read calls
        /// the factory again. The factory itself is kept.
        /// </summary>
        public void RefreshAddressLabelService()
        {
            _addressLabelService = null;
        }

        public void RefreshAudioService()
        {
            _audioService = null;
        }

        /// <summary>
        /// Clears the device and formula caches together. The next reads of DeviceService and
        /// FormulaService each rerun their factories, although the method name mentions formulas
        /// only.
        /// </summary>
        public void RefreshFormulaService()
        {
            _deviceService = null;
            _formulaService = null;
        }

        /// <summary>
        /// Drops five caches: graphs, macros, device tags, variable tags and font styles. Devices,
        /// the text library and all other services stay cached.
        /// </summary>
        public void PrepareForBuild()
        {
            _graphLibraryService = null;
            _macroService = null;
            _deviceTagLibraryService = null;
            _variableTagLibraryService = null;
            _fontStyleLibraryService = null;
        }

        /// <summary>
        /// Clears every service cache except the string parser. Factories stay assigned, so each
        /// service is rebuilt lazily on its next read.
        /// </summary>
        public void Reset()
        {
            _textLibraryService = null;
            _deviceService = null;
            _addressLabelService = null;
            _formulaService = null;
            _graphLibraryService = null;
            _macroService = null;
            _audioService = null;
            _windowService = null;
            _languageConfigService = null;
            _dataSampleService = null;
            _deviceTagLibraryService = null;
            _variableTagLibraryService = null;
            _userLevelService = null;
            _userPermissionService = null;
            _fontStyleLibraryService = null;
        }

        /// <summary>
        /// Forces the permission service to be rebuilt on its next access and leaves all other
        /// caches intact.
        /// </summary>
        public void ResetPermission()
        {
            _userPermissionService = null;
        }

        /// <summary>
        /// Forces only the font style service to be rebuilt on its next access.
        /// </summary>
        public void ResetFontStyle()
        {
            _fontStyleLibraryService = null;
        }
    }
}
