/*
 * Keeps one in-memory copy of each configuration model of an HMI project, read from files under a
 * single project directory. Each public getter loads its model on first use through the path
 * helpers and a model loader, stores it in a field and returns that field afterwards. PreloadAll
 * instead runs a matching private Load method for every model in parallel, overwriting the fields
 * and reporting a completion fraction to a progress monitor. The directory has to be set with
 * ChangeDirectory before anything is loaded, and Reset clears every cached model so the next
 * getter reads the files again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.Email;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Models.FontStyleLibrary;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Hmi.Models.WatchAddressTable;
using FenviDor.Hmi.Models.Window;
using FenviDor.Macro;
using FenviDor.Utility;

namespace ConfigurationCache
{
	/// <summary>
	/// Callers normally reach the cache through GetInstance. Its model fields are written both by
	/// the lazy getters on the caller's thread and by the Load methods that PreloadAll runs on
	/// worker threads.
	/// </summary>
	internal class ProjectConfigCache
	{
		/// <summary>
		/// Project root handed to every path lookup below; it stays null until ChangeDirectory sets
		/// it, so a getter called earlier passes null to the path helpers.
		/// </summary>
		private DirectoryName directoryName;
		/// <summary>
		/// Created by the first GetInstance call; nothing here replaces it afterwards.
		/// </summary>
		private static ProjectConfigCache instance;
		/// <summary>
		/// Each cached model from here down is null until its getter or PreloadAll loads it, and
		/// Reset sets them all back to null. Null is the only "not loaded" marker, so a loader that
		/// yields null is simply run again on the next call.
		/// </summary>
		private GlobalConfigModel globalConfig;
		private ExtendedPropertyModel extendedPropertyConfig;
		private LanguageConfigModel languageConfig;
		private PLCControlConfigModel plcControlConfig;
		private AlertAndEventConfigModel alertAndEventConfig;
		private PlanTaskConfigModel planTaskConfig;
		private UserLevelConfigModel userLevelConfig;
		private UserPermissionConfigModel userPermissionConfig;
		private DataSampleConfigModel dataSampleConfig;
		private SplashScreenConfigModel splashScreenConfig;
		private TextLibConfigModel textLibConfig;
		private IEnumerable<FormulaModel> formulas;
		private HMIProjectModel hmiProject;
		private IEnumerable<MacroModel> macros;
		private MacroPasswordInfoDto macroPasswordInfo;
		private MacroPasswordInfoDto subMacroPasswordInfo;
		private AudioLibModel audioLib;
		private IEnumerable<GraphModel> graphs;
		private AddressLabelLibModel addressLabelLib;
		private WatchAddressTableModel watchAddressTable;
		private DeviceTagLibraryData deviceTagLibrary;
		private EmailConfigModel emailConfig;
		private FontStyleLibData fontStyleLib;

		/// <summary>
		/// Read by every loader at the moment it runs, so a cached model reflects the directory
		/// that was current when it was first fetched, not any later one.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DirectoryName GetDirectoryName()
		{
			return directoryName;
		}

		/// <summary>
		/// Private; outside code changes the directory through ChangeDirectory.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetDirectoryName(DirectoryName a)
		{
			directoryName = a;
		}

		/// <summary>
		/// Lazily creates the single instance on the first call; later calls return the same
		/// object, so every caller shares one set of cached models.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ProjectConfigCache GetInstance()
		{
			if (instance == null)
			{
				instance = new ProjectConfigCache();
			}

			return instance;
		}

		/// <summary>
		/// Exposed as a property rather than a Get method, but it follows the same load-once
		/// pattern as the getters below.
		/// </summary>
		public GlobalConfigModel Global
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// The first read loads the global configuration file for the current directory;
				// later reads skip the file even if it changed on disk, until Reset clears the
				// field.
				if (globalConfig == null)
				{
					globalConfig = GlobalConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetGlobalConfigFileName(GetDirectoryName()));
				}

				return globalConfig;
			}
		}

		/// <summary>
		/// Same load-once rule as Global: the field is filled from the extended property file on
		/// the first call and returned unchanged afterwards.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ExtendedPropertyModel GetExtendedPropertyConfig()
		{
			if (extendedPropertyConfig == null)
			{
				extendedPropertyConfig = ExtendedPropertyModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetExtendedPropertyConfigFileName(GetDirectoryName()));
			}

			return extendedPropertyConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LanguageConfigModel GetLanguageConfig()
		{
			if (languageConfig == null)
			{
				languageConfig = LanguageConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetLanguageConfigFileName(GetDirectoryName()));
			}

			return languageConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PLCControlConfigModel GetPlcControlConfig()
		{
			if (plcControlConfig == null)
			{
				plcControlConfig = PLCControlConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetPlcControlConfigFileName(GetDirectoryName()));
			}

			return plcControlConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AlertAndEventConfigModel GetAlertAndEventConfig()
		{
			if (alertAndEventConfig == null)
			{
				alertAndEventConfig = AlertAndEventConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetAlertAndEventConfigFileName(GetDirectoryName()));
			}

			return alertAndEventConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PlanTaskConfigModel GetPlanTaskConfig()
		{
			if (planTaskConfig == null)
			{
				planTaskConfig = PlanTaskConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetPlanTaskConfigFileName(GetDirectoryName()));
			}

			return planTaskConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public UserLevelConfigModel GetUserLevelConfig()
		{
			if (userLevelConfig == null)
			{
				userLevelConfig = UserLevelConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetUserLevelConfigFileName(GetDirectoryName()));
			}

			return userLevelConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public UserPermissionConfigModel GetUserPermissionConfig()
		{
			if (userPermissionConfig == null)
			{
				userPermissionConfig = UserPermissionConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetUserPermissionConfigFileName(GetDirectoryName()));
			}

			return userPermissionConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DataSampleConfigModel GetDataSampleConfig()
		{
			if (dataSampleConfig == null)
			{
				dataSampleConfig = DataSampleConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetDataSampleConfigFileName(GetDirectoryName()));
			}

			return dataSampleConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public SplashScreenConfigModel GetSplashScreenConfig()
		{
			if (splashScreenConfig == null)
			{
				// The splash screen model is read from the startup file path of the window
				// helpers, not from the configuration folder helpers; LoadSplashScreenConfig uses
				// the same path.
				splashScreenConfig = SplashScreenConfigModel.Load(FenviDor.Hmi.HmiPathManager.Windows.GetStartupFileName(GetDirectoryName()));
			}

			return splashScreenConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public TextLibConfigModel GetTextLibConfig()
		{
			if (textLibConfig == null)
			{
				textLibConfig = TextLibConfigModel.Load(FenviDor.Hmi.HmiPathManager.GetTextLibraryFileName(GetDirectoryName()));
			}

			return textLibConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerable<FormulaModel> GetFormulas()
		{
			if (formulas == null)
			{
				// The formula loader takes the directory itself rather than a single file name,
				// and the sequence it returns is cached as given.
				formulas = FormulaModel.ParallelLoadFormulas(GetDirectoryName());
			}

			return formulas;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public HMIProjectModel GetHmiProject()
		{
			if (hmiProject == null)
			{
				hmiProject = HMIProjectModel.Load(FenviDor.Hmi.HmiPathManager.GetConnectionFileName(GetDirectoryName()));
			}

			return hmiProject;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerable<MacroModel> GetMacros()
		{
			if (macros == null)
			{
				// Like formulas, macros come from a loader that takes the whole directory, and the
				// returned sequence is what later calls receive.
				macros = MacroModel.ParallelLoadMacros(GetDirectoryName());
			}

			return macros;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public MacroPasswordInfoDto GetMacroPasswordInfo()
		{
			if (macroPasswordInfo == null)
			{
				// The path is cast to string both for the existence check and for the
				// deserializer.
				var path = FenviDor.Hmi.HmiPathManager.Macro.GetMacroProtectingFileName(GetDirectoryName());
				// When the protecting file does not exist, a new empty DTO is cached instead, so
				// this getter never returns null after a missing file. A file created later is not
				// read until Reset clears the field.
				macroPasswordInfo = File.Exists((string)path) ? DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>((string)path) : new MacroPasswordInfoDto();
			}

			return macroPasswordInfo;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public MacroPasswordInfoDto GetSubMacroPasswordInfo()
		{
			if (subMacroPasswordInfo == null)
			{
				var path = FenviDor.Hmi.HmiPathManager.Macro.GetSubMacroProtectingFileName(GetDirectoryName());
				// Same missing-file fallback as the macro password info, but against the sub-macro
				// protecting file; the two DTOs are cached independently.
				subMacroPasswordInfo = File.Exists((string)path) ? DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>((string)path) : new MacroPasswordInfoDto();
			}

			return subMacroPasswordInfo;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AudioLibModel GetAudioLib()
		{
			if (audioLib == null)
			{
				audioLib = AudioLibModel.Load(FenviDor.Hmi.HmiPathManager.Audio.GetAudioConfigFileName(GetDirectoryName()));
			}

			return audioLib;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerable<GraphModel> GetGraphs()
		{
			if (graphs == null)
			{
				// Graphs are loaded by a directory-wide loader, as with formulas and macros.
				graphs = GraphModel.ParallelLoadGraphs(GetDirectoryName());
			}

			return graphs;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AddressLabelLibModel GetAddressLabelLib()
		{
			if (addressLabelLib == null)
			{
				addressLabelLib = AddressLabelLibModel.Load(FenviDor.Hmi.HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(GetDirectoryName()));
			}

			return addressLabelLib;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public WatchAddressTableModel GetWatchAddressTable()
		{
			if (watchAddressTable == null)
			{
				watchAddressTable = WatchAddressTableModel.Load(FenviDor.Hmi.HmiPathManager.WatchAddressTable.GetWatchAddressTableConfigFileName(GetDirectoryName()));
			}

			return watchAddressTable;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DeviceTagLibraryData GetDeviceTagLibrary()
		{
			if (deviceTagLibrary == null)
			{
				// The library is loaded through an instance method on a freshly created object;
				// the cached value is whatever LoadFromFile returns.
				deviceTagLibrary = (new DeviceTagLibraryData()).LoadFromFile((string)FenviDor.Hmi.HmiPathManager.DeviceTagLibTable.GetDeviceTagLibTableConfigFileName(GetDirectoryName()));
			}

			return deviceTagLibrary;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public EmailConfigModel GetEmailConfig()
		{
			if (emailConfig == null)
			{
				emailConfig = EmailConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetEmailConfigFileName(GetDirectoryName()));
			}

			return emailConfig;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FontStyleLibData GetFontStyleLib()
		{
			if (fontStyleLib == null)
			{
				// Unlike the device tag library, the font style library uses a static
				// LoadFromFile.
				fontStyleLib = FontStyleLibData.LoadFromFile((string)FenviDor.Hmi.HmiPathManager.Configurations.GetFontStyleLibFileName(GetDirectoryName()));
			}

			return fontStyleLib;
		}

		/// <summary>
		/// Only replaces the directory. Models already cached stay those of the old directory, so
		/// switching projects needs ChangeDirectory followed by Reset, or PreloadAll, which
		/// overwrites every field.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ChangeDirectory(DirectoryName a)
		{
			SetDirectoryName(a);
		}

		/// <summary>
		/// Loads every model in parallel, overwriting cached values even if present, and returns
		/// once all loaders have finished or a failure has stopped the loop. Progress is the
		/// fraction of loaders finished so far; for example, with 23 loaders, after 5 complete the
		/// monitor shows 5/23 ≈ 0.217.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PreloadAll([NotNull] IProgressMonitor progressMonitor)
		{
			ProgressContext context = new ProgressContext();
			context.progressMonitor = progressMonitor;
			// The check runs after the monitor is stored but before any loader starts, so a null
			// monitor throws without touching the cache.
			if (context.progressMonitor == null)
			{
				throw new ArgumentNullException(nameof(progressMonitor));
			}
			try
			{
				// The count comes from this list, while ForEach gets a second list built by the
				// same method. Both hold the same 23 entries, so total matches the number of
				// actions that run.
				IList<Action> loadActions = GetLoadActions();
				context.total = loadActions.Count;
				context.finished = 0;
				// Actions complete in any order, so fields fill in an unpredictable order and
				// progress counts completions rather than list positions.
				Parallel.ForEach(GetLoadActions(), context.RunAction);
			}
			catch (Exception ex)
			{
				// Parallel.ForEach reports loader failures wrapped in an AggregateException.
				// Rethrowing its inner exception lets callers catch the loader's own exception
				// type; any further failures held in the aggregate are not passed on.
				if (ex.InnerException != null)
					throw ex.InnerException;
			}
		}

		/// <summary>
		/// Names each private Load method once, 23 in all, matching the 23 cached fields. A new
		/// cached model needs its Load method added here, or PreloadAll will not fill it. List
		/// order does not set load order, because all entries run in parallel.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IList<Action> GetLoadActions()
		{
			return new List<Action>()
			{
				LoadSplashScreenConfig,
				LoadGlobalConfig,
				LoadExtendedPropertyConfig,
				LoadLanguageConfig,
				LoadUserLevelConfig,
				LoadUserPermissionConfig,
				LoadPlanTaskConfig,
				LoadDataSampleConfig,
				LoadPlcControlConfig,
				LoadAlertAndEventConfig,
				LoadTextLibConfig,
				LoadHmiProject,
				LoadMacroPasswordInfo,
				LoadSubMacroPasswordInfo,
				LoadAudioLib,
				LoadAddressLabelLib,
				LoadFormulas,
				LoadMacros,
				LoadGraphs,
				LoadWatchAddressTable,
				LoadDeviceTagLibrary,
				LoadEmailConfig,
				LoadFontStyleLib
			};
		}

		/// <summary>
		/// Clears all 23 cached models but keeps the directory and the instance, so the next getter
		/// call reads from disk again.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Reset()
		{
			globalConfig = null;
			extendedPropertyConfig = null;
			languageConfig = null;
			plcControlConfig = null;
			alertAndEventConfig = null;
			planTaskConfig = null;
			userLevelConfig = null;
			userPermissionConfig = null;
			dataSampleConfig = null;
			splashScreenConfig = null;
			textLibConfig = null;
			formulas = null;
			hmiProject = null;
			macros = null;
			macroPasswordInfo = null;
			subMacroPasswordInfo = null;
			audioLib = null;
			graphs = null;
			addressLabelLib = null;
			watchAddressTable = null;
			deviceTagLibrary = null;
			emailConfig = null;
			fontStyleLib = null;
		}

		/// <summary>
		/// Each Load method repeats its getter's load expression without the null check, so it
		/// always reloads. These methods serve as Action targets for PreloadAll and run on worker
		/// threads.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadSplashScreenConfig()
		{
			splashScreenConfig = SplashScreenConfigModel.Load(FenviDor.Hmi.HmiPathManager.Windows.GetStartupFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadGlobalConfig()
		{
			globalConfig = GlobalConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetGlobalConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadExtendedPropertyConfig()
		{
			extendedPropertyConfig = ExtendedPropertyModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetExtendedPropertyConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadLanguageConfig()
		{
			languageConfig = LanguageConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetLanguageConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadUserLevelConfig()
		{
			userLevelConfig = UserLevelConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetUserLevelConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadUserPermissionConfig()
		{
			userPermissionConfig = UserPermissionConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetUserPermissionConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadPlanTaskConfig()
		{
			planTaskConfig = PlanTaskConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetPlanTaskConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadDataSampleConfig()
		{
			dataSampleConfig = DataSampleConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetDataSampleConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadPlcControlConfig()
		{
			plcControlConfig = PLCControlConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetPlcControlConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadAlertAndEventConfig()
		{
			alertAndEventConfig = AlertAndEventConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetAlertAndEventConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadTextLibConfig()
		{
			textLibConfig = TextLibConfigModel.Load(FenviDor.Hmi.HmiPathManager.GetTextLibraryFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadHmiProject()
		{
			hmiProject = HMIProjectModel.Load(FenviDor.Hmi.HmiPathManager.GetConnectionFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadMacroPasswordInfo()
		{
			// Same missing-file fallback as GetMacroPasswordInfo: an absent file yields a new
			// empty DTO.
			var path = FenviDor.Hmi.HmiPathManager.Macro.GetMacroProtectingFileName(GetDirectoryName());
			macroPasswordInfo = File.Exists((string)path) ? DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>((string)path) : new MacroPasswordInfoDto();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadSubMacroPasswordInfo()
		{
			// Same fallback for the sub-macro protecting file.
			var path = FenviDor.Hmi.HmiPathManager.Macro.GetSubMacroProtectingFileName(GetDirectoryName());
			subMacroPasswordInfo = File.Exists((string)path) ? DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>((string)path) : new MacroPasswordInfoDto();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadAudioLib()
		{
			audioLib = AudioLibModel.Load(FenviDor.Hmi.HmiPathManager.Audio.GetAudioConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadAddressLabelLib()
		{
			addressLabelLib = AddressLabelLibModel.Load(FenviDor.Hmi.HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadFormulas()
		{
			// Replaces any cached formula sequence with a fresh one from the directory-wide
			// loader.
			formulas = FormulaModel.ParallelLoadFormulas(GetDirectoryName());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadMacros()
		{
			macros = MacroModel.ParallelLoadMacros(GetDirectoryName());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadGraphs()
		{
			graphs = GraphModel.ParallelLoadGraphs(GetDirectoryName());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadWatchAddressTable()
		{
			watchAddressTable = WatchAddressTableModel.Load(FenviDor.Hmi.HmiPathManager.WatchAddressTable.GetWatchAddressTableConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadDeviceTagLibrary()
		{
			// Builds a new DeviceTagLibraryData and caches the result of its LoadFromFile, as
			// GetDeviceTagLibrary does.
			deviceTagLibrary = (new DeviceTagLibraryData()).LoadFromFile((string)FenviDor.Hmi.HmiPathManager.DeviceTagLibTable.GetDeviceTagLibTableConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadEmailConfig()
		{
			emailConfig = EmailConfigModel.Load(FenviDor.Hmi.HmiPathManager.Configurations.GetEmailConfigFileName(GetDirectoryName()));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadFontStyleLib()
		{
			fontStyleLib = FontStyleLibData.LoadFromFile((string)FenviDor.Hmi.HmiPathManager.Configurations.GetFontStyleLibFileName(GetDirectoryName()));
		}

		/// <summary>
		/// Shared by all parallel workers of one PreloadAll call. Total is fixed before the loop
		/// starts, and finished changes only through Interlocked.
		/// </summary>
		private sealed class ProgressContext
		{
			public IProgressMonitor progressMonitor;
			public int finished, total;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void RunAction(Action action)
			{
				// The action runs before the count rises, so a loader that throws never advances
				// the progress value.
				action.Invoke();
				// Interlocked.Increment returns the new count atomically, so two loaders that
				// finish together report distinct values such as 6/23 and 7/23. The cast to double
				// keeps the division from truncating to 0 until the last loader completes.
				progressMonitor.Progress = (double)Interlocked.Increment(ref finished) / total;
			}
		}
	}
}
