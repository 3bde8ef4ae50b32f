/*
 * Caches the configuration and model objects read from one project directory. Each object is
 * loaded on its first request through its getter and then kept until Reset clears it. The
 * directory is set through ChangeProjectDirectory and read by each loader only when that loader
 * runs, so changing the directory leaves already cached objects in place; Reset is what makes the
 * getters reload. LoadAll fills every cache at once by running the list from GetLoadActions in
 * parallel while reporting the fraction done to a progress monitor. Getters and load actions
 * assign the same fields, so either route leaves the same object behind for later calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.Email;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Models.FontStyleLibrary;
using FenviDor.Hmi.Models.WatchAddressTable;
using FenviDor.Hmi.Models.Window;
using FenviDor.Macro;
using FenviDor.Utility;
using MacroModel = FenviDor.Hmi.Models.Macro.MacroModel;

namespace ConfigurationLoading
{
    /// <summary>
    /// Holds one field per cached object; a null field means the object has not been loaded yet or
    /// was cleared by Reset.
    /// </summary>
    internal class ProjectConfigStore
    {
        /// <summary>
        /// Stays unset until ChangeProjectDirectory is called, and every getter and load action
        /// reads it at load time rather than when the store is created.
        /// </summary>
        private DirectoryName projectDirectory;

        private static ProjectConfigStore instance;

        /// <summary>
        /// Creates the single store on first access and returns that same object on later calls.
        /// </summary>
        public static ProjectConfigStore Instance
        {
            get
            {
                if (ProjectConfigStore.instance == null)
                {
                    ProjectConfigStore.instance = new ProjectConfigStore();
                }
                return ProjectConfigStore.instance;
            }
        }

        public DirectoryName GetProjectDirectory()
        {
            return this.projectDirectory;
        }

        /// <summary>
        /// Only ChangeProjectDirectory calls this within the class, and it changes nothing but the
        /// directory field.
        /// </summary>
        private void SetProjectDirectory(DirectoryName value)
        {
            this.projectDirectory = value;
        }

		/// <summary>
		/// The global config is exposed as a property while the other objects use getter methods,
		/// but it follows the same load-once pattern from the global config file.
		/// </summary>
		public GlobalConfigModel Global
		{
			get
			{
                // Null is the only marker for "not loaded", so a Load call that returns null
                // leaves the field empty and the file is read again on the next access.
                bool flag = this.global == null;
				if (flag)
				{
					this.global = GlobalConfigModel.Load(HmiPathManager.Configurations.GetGlobalConfigFileName(this.GetProjectDirectory()));
				}
				return this.global;
			}
		}

		private GlobalConfigModel global;

		/// <summary>
		/// Loads the extended property config on first call, and returns the cached object on later
		/// calls until Reset.
		/// </summary>
		public ExtendedPropertyModel GetExtendedPropertyConfig()
		{
                bool flag = this.extendConfig == null;
				if (flag)
				{
					this.extendConfig = ExtendedPropertyModel.Load(HmiPathManager.Configurations.GetExtendedPropertyConfigFileName(this.GetProjectDirectory()));
				}
				return this.extendConfig;
		}

		private ExtendedPropertyModel extendConfig;

		public LanguageConfigModel GetLanguageConfig()
		{
                bool flag = this.language == null;
				if (flag)
				{
					this.language = LanguageConfigModel.Load(HmiPathManager.Configurations.GetLanguageConfigFileName(this.GetProjectDirectory()));
				}
				return this.language;
		}

		private LanguageConfigModel language;

		/// <summary>
		/// Like the other getters, the path is built from the current project directory only when
		/// the field is still null.
		/// </summary>
		public PLCControlConfigModel GetPlcControlConfig()
		{
                bool flag = this.plcControlConfig == null;
				if (flag)
				{
					this.plcControlConfig = PLCControlConfigModel.Load(HmiPathManager.Configurations.GetPlcControlConfigFileName(this.GetProjectDirectory()));
				}
				return this.plcControlConfig;
		}

		private PLCControlConfigModel plcControlConfig;

		public AlertAndEventConfigModel GetAlertAndEventConfig()
		{
                bool flag = this.alertAndEventConfig == null;
				if (flag)
				{
					this.alertAndEventConfig = AlertAndEventConfigModel.Load(HmiPathManager.Configurations.GetAlertAndEventConfigFileName(this.GetProjectDirectory()));
				}
				return this.alertAndEventConfig;
		}

		private AlertAndEventConfigModel alertAndEventConfig;

		public PlanTaskConfigModel GetPlanTaskConfig()
		{
                bool flag = this.planTaskConfig == null;
				if (flag)
				{
					this.planTaskConfig = PlanTaskConfigModel.Load(HmiPathManager.Configurations.GetPlanTaskConfigFileName(this.GetProjectDirectory()));
				}
				return this.planTaskConfig;
		}

		private PlanTaskConfigModel planTaskConfig;

		public UserLevelConfigModel GetUserLevelConfig()
		{
                bool flag = this.userLevelConfig == null;
				if (flag)
				{
					this.userLevelConfig = UserLevelConfigModel.Load(HmiPathManager.Configurations.GetUserLevelConfigFileName(this.GetProjectDirectory()));
				}
				return this.userLevelConfig;
		}

		private UserLevelConfigModel userLevelConfig;

		public UserPermissionConfigModel GetUserPermissionConfig()
		{
                bool flag = this.userPermissionConfig == null;
				if (flag)
				{
					this.userPermissionConfig = UserPermissionConfigModel.Load(HmiPathManager.Configurations.GetUserPermissionConfigFileName(this.GetProjectDirectory()));
				}
				return this.userPermissionConfig;
		}

		private UserPermissionConfigModel userPermissionConfig;

		public DataSampleConfigModel GetDataSampleConfig()
		{
                bool flag = this.datasampleConfig == null;
				if (flag)
				{
					this.datasampleConfig = DataSampleConfigModel.Load(HmiPathManager.Configurations.GetDataSampleConfigFileName(this.GetProjectDirectory()));
				}
				return this.datasampleConfig;
		}

		private DataSampleConfigModel datasampleConfig;

		/// <summary>
		/// Unlike most configs, the splash screen path comes from the window path group's startup
		/// file name, not from the configurations group.
		/// </summary>
		public SplashScreenConfigModel GetSplashScreenConfig()
		{
                bool flag = this.splashScreenConfig == null;
				if (flag)
				{
					this.splashScreenConfig = SplashScreenConfigModel.Load(HmiPathManager.Windows.GetStartupFileName(this.GetProjectDirectory()));
				}
				return this.splashScreenConfig;
		}

		private SplashScreenConfigModel splashScreenConfig;

		/// <summary>
		/// The text library path is built directly by HmiPathManager rather than through one of its
		/// nested path groups.
		/// </summary>
		public TextLibConfigModel GetTextLibConfig()
		{
                bool flag = this.textLibConfig == null;
				if (flag)
				{
					this.textLibConfig = TextLibConfigModel.Load(HmiPathManager.GetTextLibraryFileName(this.GetProjectDirectory()));
				}
				return this.textLibConfig;
		}

		private TextLibConfigModel textLibConfig;

        /// <summary>
        /// Formulas are loaded as a whole set from the project directory, not from one file, and
        /// the enumerable returned is cached; an empty set is not null, so it stays cached like any
        /// other result.
        /// </summary>
        public IEnumerable<FormulaModel> GetFormulas()
		{
                bool flag = this.formulas == null;
				if (flag)
				{
                    this.formulas = FormulaModel.ParallelLoadFormulas(this.GetProjectDirectory());
				}
				return this.formulas;
		}

        private IEnumerable<FormulaModel> formulas;
        
		/// <summary>
		/// The HMI project model is read from the file named by the connection file path helper.
		/// </summary>
		public HMIProjectModel GetHmiProject()
		{
                bool flag = this.hmiProjectModel == null;
				if (flag)
				{
					this.hmiProjectModel = HMIProjectModel.Load(HmiPathManager.GetConnectionFileName(this.GetProjectDirectory()));
				}
				return this.hmiProjectModel;
		}

		private HMIProjectModel hmiProjectModel;

        /// <summary>
        /// Macros are loaded as a set from the project directory in the same way as formulas, and
        /// the returned enumerable is cached as is.
        /// </summary>
        public IEnumerable<MacroModel> GetMacros()
		{
                bool flag = this.macroModel == null;
				if (flag)
				{
                    this.macroModel = MacroModel.ParallelLoadMacros(this.GetProjectDirectory());
				}
				return this.macroModel;
		}

        private IEnumerable<MacroModel> macroModel;

        /// <summary>
        /// A missing protection file does not cause an error; a new empty info object is cached
        /// instead, so later calls do not check the disk again.
        /// </summary>
        public MacroPasswordInfoDto GetMacroPasswordInfo()
        {
                bool flag = this.macroPasswordInfo == null;
                if (flag)
                {
                    // The path helper's result is cast to string because File.Exists and LoadDto
                    // take the path as a string.
                    string fileName = (string)HmiPathManager.Macro.GetMacroProtectingFileName(this.GetProjectDirectory());
                    this.macroPasswordInfo = File.Exists(fileName)
                        ? DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>(fileName)
                        : new MacroPasswordInfoDto();
                }
                return this.macroPasswordInfo;
        }

		private MacroPasswordInfoDto macroPasswordInfo;

        /// <summary>
        /// Works like GetMacroPasswordInfo but reads the sub-macro protection file and caches the
        /// result in its own field.
        /// </summary>
        public MacroPasswordInfoDto GetSubMacroPasswordInfo()
        {
                bool flag = this.subMacroPasswordInfo == null;
                if (flag)
                {
                    string fileName = (string)HmiPathManager.Macro.GetSubMacroProtectingFileName(this.GetProjectDirectory());
                    this.subMacroPasswordInfo = File.Exists(fileName)
                        ? DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>(fileName)
                        : new MacroPasswordInfoDto();
                }
                return this.subMacroPasswordInfo;
        }

		private MacroPasswordInfoDto subMacroPasswordInfo;

		public AudioLibModel GetAudioLib()
		{
                bool flag = this.audioLibModel == null;
				if (flag)
				{
					this.audioLibModel = AudioLibModel.Load(HmiPathManager.Audio.GetAudioConfigFileName(this.GetProjectDirectory()));
				}
				return this.audioLibModel;
		}

		private AudioLibModel audioLibModel;

        /// <summary>
        /// Graphs are loaded as a set from the project directory, like formulas and macros.
        /// </summary>
        public IEnumerable<GraphModel> GetGraphs()
        {
                bool flag = this.graphModel == null;
                if (flag)
                {
                    this.graphModel = GraphModel.ParallelLoadGraphs(this.GetProjectDirectory());
                }
                return this.graphModel;
        }

        private IEnumerable<GraphModel> graphModel;

		public AddressLabelLibModel GetAddressLabelLib()
		{
                bool flag = this.addressLabelLibModel == null;
				if (flag)
				{
					this.addressLabelLibModel = AddressLabelLibModel.Load(HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(this.GetProjectDirectory()));
				}
				return this.addressLabelLibModel;
		}

		private AddressLabelLibModel addressLabelLibModel;

		public WatchAddressTableModel GetWatchAddressTable()
		{
                bool flag = this.watchAddressTableModel == null;
				if (flag)
				{
					this.watchAddressTableModel = WatchAddressTableModel.Load(HmiPathManager.WatchAddressTable.GetWatchAddressTableConfigFileName(this.GetProjectDirectory()));
				}
				return this.watchAddressTableModel;
		}

		private WatchAddressTableModel watchAddressTableModel;

		/// <summary>
		/// A new empty library object is created only to call LoadFromFile on it, and the value
		/// that call returns is what gets cached.
		/// </summary>
		public DeviceTagLibraryData GetDeviceTagLibrary()
		{
                bool flag = this.DeviceTag == null;
				if (flag)
				{
					this.DeviceTag = new DeviceTagLibraryData().LoadFromFile((string)HmiPathManager.DeviceTagLibTable.GetDeviceTagLibTableConfigFileName(this.GetProjectDirectory()));
				}
				return this.DeviceTag;
		}

		private DeviceTagLibraryData DeviceTag;

		public EmailConfigModel GetEmailConfig()
		{
                bool flag = this.emailConfigModel == null;
				if (flag)
				{
					this.emailConfigModel = EmailConfigModel.Load(HmiPathManager.Configurations.GetEmailConfigFileName(this.GetProjectDirectory()));
				}
				return this.emailConfigModel;
		}

		private EmailConfigModel emailConfigModel;

		/// <summary>
		/// Unlike the device tag library, the font style library is loaded through a static
		/// LoadFromFile on the type itself.
		/// </summary>
		public FontStyleLibData GetFontStyleLib()
		{
                bool flag = this.fontstyleLibData == null;
				if (flag)
				{
					this.fontstyleLibData = FontStyleLibData.LoadFromFile((string)HmiPathManager.Configurations.GetFontStyleLibFileName(this.GetProjectDirectory()));
				}
				return this.fontstyleLibData;
		}

		private FontStyleLibData fontstyleLibData;

        /// <summary>
        /// Only replaces the directory; objects cached for the previous directory remain until
        /// Reset, and LoadAll after a change reloads every object from the new directory.
        /// </summary>
        public void ChangeProjectDirectory(DirectoryName projectDirectory)
        {
            this.SetProjectDirectory(projectDirectory);
        }

        /// <summary>
        /// Loads every cached object at once, overwriting any already cached ones, and reports
        /// progress as a fraction from 0 to 1.
        /// </summary>
        public void LoadAll([NotNull] IProgressMonitor progressMonitor)
        {
            // The monitor is checked before any loading starts, so a null monitor fails without
            // touching the cache.
            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }
            try
            {
                // The first list is used only for its count; Parallel.ForEach runs a second list
                // built by another GetLoadActions call, which has the same 23 entries, so the
                // total still matches.
                IList<Action> actionList = this.GetLoadActions();
                int finished = 0;
                int total = actionList.Count;
                // Actions may run in any order and at the same time; each one writes a different
                // field, so they do not overwrite each other.
                Parallel.ForEach(this.GetLoadActions(), action =>
                    {
                        action();
                        // Interlocked.Increment gives each finished action a distinct count, and
                        // the cast to double avoids integer division, which would report 0 until
                        // the last action. With 23 actions, the fifth one to finish sets 5/23,
                        // about 0.217.
                        progressMonitor.Progress = (double) Interlocked.Increment(ref finished)/total;
                    });
            }
            catch (Exception e)
            {
                // Parallel.ForEach wraps failures from the actions in an AggregateException, and
                // only its first inner exception is rethrown here; an exception without an inner
                // exception ends the catch, so LoadAll then returns normally.
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
            }
        }

        /// <summary>
        /// Each action assigns the same field as the matching getter and builds the same path, so
        /// after LoadAll the getters return the loaded objects without reading files again. The
        /// lambdas read the project directory when they run, not when the list is built.
        /// </summary>
        private IList<Action> GetLoadActions()
        {
            return new List<Action>
                {
                    () => this.splashScreenConfig = SplashScreenConfigModel.Load(HmiPathManager.Windows.GetStartupFileName(this.GetProjectDirectory())),
                    () => this.global = GlobalConfigModel.Load(HmiPathManager.Configurations.GetGlobalConfigFileName(this.GetProjectDirectory())),
                    () => this.extendConfig = ExtendedPropertyModel.Load(HmiPathManager.Configurations.GetExtendedPropertyConfigFileName(this.GetProjectDirectory())),
                    () => this.language = LanguageConfigModel.Load(HmiPathManager.Configurations.GetLanguageConfigFileName(this.GetProjectDirectory())),
                    () => this.userLevelConfig = UserLevelConfigModel.Load(HmiPathManager.Configurations.GetUserLevelConfigFileName(this.GetProjectDirectory())),
                    () => this.userPermissionConfig = UserPermissionConfigModel.Load(HmiPathManager.Configurations.GetUserPermissionConfigFileName(this.GetProjectDirectory())),
                    () => this.planTaskConfig = PlanTaskConfigModel.Load(HmiPathManager.Configurations.GetPlanTaskConfigFileName(this.GetProjectDirectory())),
                    () => this.datasampleConfig = DataSampleConfigModel.Load(HmiPathManager.Configurations.GetDataSampleConfigFileName(this.GetProjectDirectory())),
                    () => this.plcControlConfig = PLCControlConfigModel.Load(HmiPathManager.Configurations.GetPlcControlConfigFileName(this.GetProjectDirectory())),
                    () => this.alertAndEventConfig = AlertAndEventConfigModel.Load(HmiPathManager.Configurations.GetAlertAndEventConfigFileName(this.GetProjectDirectory())),
                    () => this.textLibConfig = TextLibConfigModel.Load(HmiPathManager.GetTextLibraryFileName(this.GetProjectDirectory())),
                    () => this.hmiProjectModel = HMIProjectModel.Load(HmiPathManager.GetConnectionFileName(this.GetProjectDirectory())),
                    () =>
                        {
                            // Same logic as GetMacroPasswordInfo: a missing protection file yields
                            // a new empty info object rather than an error.
                            var fileName = (string)HmiPathManager.Macro.GetMacroProtectingFileName(this.GetProjectDirectory());
                            this.macroPasswordInfo = File.Exists(fileName)
                                                         ? DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>(fileName)
                                                         : new MacroPasswordInfoDto();    
                        },
                    () =>
                        {
                            // Mirrors GetSubMacroPasswordInfo, falling back to an empty info
                            // object when the sub-macro protection file is absent.
                            var fileName = (string)HmiPathManager.Macro.GetSubMacroProtectingFileName(this.GetProjectDirectory());
                            this.subMacroPasswordInfo = File.Exists(fileName)
                                                         ? DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>(fileName)
                                                         : new MacroPasswordInfoDto();
                        }, 
                    () => this.audioLibModel = AudioLibModel.Load(HmiPathManager.Audio.GetAudioConfigFileName(this.GetProjectDirectory())), 
                    () => this.addressLabelLibModel = AddressLabelLibModel.Load(HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(this.GetProjectDirectory())), 
                    () => this.formulas = FormulaModel.ParallelLoadFormulas(this.GetProjectDirectory()),
                    () => this.macroModel = MacroModel.ParallelLoadMacros(this.GetProjectDirectory()), 
                    () => this.graphModel = GraphModel.ParallelLoadGraphs(this.GetProjectDirectory()), 
                    () => this.watchAddressTableModel = WatchAddressTableModel.Load(HmiPathManager.WatchAddressTable.GetWatchAddressTableConfigFileName(this.GetProjectDirectory())), 
                    () => this.DeviceTag = new DeviceTagLibraryData().LoadFromFile((string)HmiPathManager.DeviceTagLibTable.GetDeviceTagLibTableConfigFileName(this.GetProjectDirectory())), 
                    () => this.emailConfigModel = EmailConfigModel.Load(HmiPathManager.Configurations.GetEmailConfigFileName(this.GetProjectDirectory())), 
                    () => this.fontstyleLibData = FontStyleLibData.LoadFromFile((string)HmiPathManager.Configurations.GetFontStyleLibFileName(this.GetProjectDirectory())),
                };
        }

        /// <summary>
        /// Clears all 23 cached objects so the next getter call or LoadAll reloads them from disk;
        /// the project directory and the singleton itself are left unchanged.
        /// </summary>
        public void Reset()
        {
            this.global = null;
            this.extendConfig = null;
            this.language = null;
            this.plcControlConfig = null;
            this.alertAndEventConfig = null;
            this.planTaskConfig = null;
            this.userLevelConfig = null;
            this.userPermissionConfig = null;
            this.datasampleConfig = null;
            this.splashScreenConfig = null;
            this.textLibConfig = null;
            this.formulas = null;
            this.hmiProjectModel = null;
            this.macroModel = null;
            this.macroPasswordInfo = null;
            this.subMacroPasswordInfo = null;
            this.audioLibModel = null;
            this.graphModel = null;
            this.addressLabelLibModel = null;
            this.watchAddressTableModel = null;
            this.DeviceTag = null;
            this.emailConfigModel = null;
            this.fontstyleLibData = null;
        }
    }
}
