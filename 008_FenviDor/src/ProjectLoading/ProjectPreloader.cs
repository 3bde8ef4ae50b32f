/*
 * Loads the parts of an HMI project from its directory into one holder object, running the loads
 * concurrently. PreLoad gets a list of 24 independent load actions from CreateActions, runs them
 * with Parallel.ForEach, and reports the fraction finished to the progress monitor after each one.
 * Each action writes its own property, so no two threads write the same property. The properties
 * are fully filled only once PreLoad returns, so callers must call PreLoad before reading any of
 * them.
 */
using System;
using System.Collections.Generic;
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
using IO = System.IO;

namespace ProjectLoading
{
	/// <summary>
	/// Holds the loaded project models; until PreLoad has run, the properties marked [NotNull]
	/// below are still null.
	/// </summary>
	internal class ProjectPreloader
	{
        /// <summary>
        /// Each property below has a private setter and is written once, by its own closure in
        /// CreateActions, during PreLoad.
        /// </summary>
        [NotNull]
        public GlobalConfigModel GlobalConfig { get; private set; }

        [NotNull]
        public ExtendedPropertyModel ExtendedPropertyConfig { get; private set; }

        [NotNull]
        public LanguageConfigModel LanguageConfig { get; private set; }

        [NotNull]
        public PLCControlConfigModel PLCControlConfig { get; private set; }

        [NotNull]
        public AlertAndEventConfigModel AlertAndEventConfig { get; private set; }

        [NotNull]
        public PlanTaskConfigModel PlanTaskConfig { get; private set; }

        [NotNull]
        public UserLevelConfigModel UserLevelConfig { get; private set; }

        [NotNull]
        public UserPermissionConfigModel UserPermissionConfig { get; private set; }

        [NotNull]
        public DataSampleConfigModel DataSampleConfig { get; private set; }

        [NotNull]
        public IEnumerable<HmiWindowModel> HmiWindows { get; private set; }

        [NotNull]
        public SplashScreenConfigModel SplashScreenConfig { get; private set; }

        [NotNull]
        public TextLibConfigModel TextLib { get; private set; }

        [NotNull]
        public IEnumerable<FormulaModel> Formulas { get; private set; }

        [NotNull]
        public HMIProjectModel HMI { get; private set; }

        [NotNull]
        public IEnumerable<MacroModel> Macros { get; private set; }

        [NotNull]
        public MacroPasswordInfoDto MacroPassword { get; private set; }

        public MacroPasswordInfoDto SubMacroPassword { get; private set; }

        [NotNull]
        public AudioLibModel AudioLib { get; private set; }

        [NotNull]
        public IEnumerable<GraphModel> Graphs { get; private set; }

        [NotNull]
        public AddressLabelLibModel AddressLabelLib { get; private set; }

        [NotNull]
        public WatchAddressTableModel WatchAddressTable { get; private set; }

        [NotNull]
        public DeviceTagLibraryData DeviceTagLib { get; private set; }

        [NotNull]
        public EmailConfigModel EmailConfig { get; private set; }

        public FontStyleLibData FontStyleLibData { get; private set; }

        /// <summary>
        /// Both arguments are checked before any loading starts, and the call blocks until every
        /// action has finished, because Parallel.ForEach returns only after all iterations
        /// complete.
        /// </summary>
        public void PreLoad([NotNull] DirectoryName projectDirectory, [NotNull] IProgressMonitor progressMonitor)
        {
            if (projectDirectory == null)
            {
                throw new ArgumentNullException("projectDirectory");
            }

            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }
            try
            {
                // This list only supplies the count used as the progress denominator; the loop
                // below runs a second list from CreateActions, which holds the same 24 actions, so
                // the counts match.
                IList<Action> actions = CreateActions(projectDirectory);
                int finished = 0;
                int total = actions.Count;
              
                // Actions run on thread-pool threads in no fixed order, so no action may rely on a
                // property that another action sets.
                Parallel.ForEach(CreateActions(projectDirectory), action =>
                {
                    action();
                    // Interlocked.Increment gives each finished action a distinct count from 1 to
                    // total, so with 24 actions the sixth to finish reports 6 / 24 = 0.25 and the
                    // last reports 1.0; the cast to double keeps the division from truncating to
                    // 0.
                    progressMonitor.Progress = Interlocked.Increment(ref finished) / (double)total;
                });
                        
            }
            catch (Exception exception)
            {
                // Parallel.ForEach wraps failures from actions in an AggregateException, whose
                // InnerException is the first of those failures; that exception is rethrown so the
                // caller sees the original exception type rather than the wrapper.
                if (exception.InnerException != null)
                {
                    throw exception.InnerException;
                }
            }
        }

        /// <summary>
        /// Builds one closure per project part. Each closure captures projectDirectory, resolves
        /// its file path through HmiPathManager and assigns the loaded model to one property of
        /// this instance. Adding a part means adding a property and a closure here; the progress
        /// total follows from the list length.
        /// </summary>
        private IList<Action> CreateActions(DirectoryName projectDirectory)
        {
            return new List<Action>
            {   ()=>
                {
                    this.SplashScreenConfig = SplashScreenConfigModel.Load(HmiPathManager.Windows.GetStartupFileName(projectDirectory));
                },
            	()=> 
                {
                    this.GlobalConfig = GlobalConfigModel.Load(HmiPathManager.Configurations.GetGlobalConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    this.ExtendedPropertyConfig = ExtendedPropertyModel.Load(HmiPathManager.Configurations.GetExtendedPropertyConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    this.LanguageConfig = LanguageConfigModel.Load(HmiPathManager.Configurations.GetLanguageConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    this.UserLevelConfig = UserLevelConfigModel.Load(HmiPathManager.Configurations.GetUserLevelConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    this.UserPermissionConfig = UserPermissionConfigModel.Load(HmiPathManager.Configurations.GetUserPermissionConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    this.PlanTaskConfig = PlanTaskConfigModel.Load(HmiPathManager.Configurations.GetPlanTaskConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    this.DataSampleConfig = DataSampleConfigModel.Load(HmiPathManager.Configurations.GetDataSampleConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    this.PLCControlConfig = PLCControlConfigModel.Load(HmiPathManager.Configurations.GetPlcControlConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    this.AlertAndEventConfig = AlertAndEventConfigModel.Load(HmiPathManager.Configurations.GetAlertAndEventConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    this.TextLib = TextLibConfigModel.Load(HmiPathManager.GetTextLibraryFileName(projectDirectory));
                },
                ()=> 
                {
                    this.HMI = HMIProjectModel.Load(HmiPathManager.GetConnectionFileName(projectDirectory));
                },

                ()=>
                {
                    // The macro protecting file is optional: when it does not exist, MacroPassword
                    // gets a new default MacroPasswordInfoDto rather than staying null.
                    FileName fileName = HmiPathManager.Macro.GetMacroProtectingFileName(projectDirectory);
                    this.MacroPassword = IO.File.Exists((string) fileName) ? DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>((string) fileName) : new MacroPasswordInfoDto();
                },
                () =>
                {
                    // The sub-macro protecting file gets the same fallback to a new default DTO
                    // when it is absent.
                    FileName fileName = HmiPathManager.Macro.GetSubMacroProtectingFileName(projectDirectory);
                    this.SubMacroPassword = IO.File.Exists((string) fileName) ? DataContractSerializerHelper.LoadDto<MacroPasswordInfoDto>((string) fileName) :  new MacroPasswordInfoDto();
                },
                ()=>
                {
                    this.AudioLib = AudioLibModel.Load(HmiPathManager.Audio.GetAudioConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    this.AddressLabelLib = AddressLabelLibModel.Load(HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    // Windows, formulas, macros and graphs are loaded as collections from the
                    // project directory itself, not from a single file name.
                    this.HmiWindows = HmiWindowModel.ParallelLoadWindows(projectDirectory);
                },
                ()=> 
                {
                    this.Formulas = FormulaModel.ParallelLoadFormulas(projectDirectory);
                },
                ()=> 
                {
                    this.Macros = MacroModel.ParallelLoadMacros(projectDirectory);
                },
                ()=> 
                {
                    this.Graphs = GraphModel.ParallelLoadGraphs(projectDirectory);
                },
                ()=> 
                {
                    this.WatchAddressTable = WatchAddressTableModel.Load(HmiPathManager.WatchAddressTable.GetWatchAddressTableConfigFileName(projectDirectory));
                },
                ()=> 
                {
                    // The device tag and font style libraries load through LoadFromFile, which
                    // takes the path as a string, hence the casts from the path type returned by
                    // HmiPathManager.
                    this.DeviceTagLib = new DeviceTagLibraryData().LoadFromFile(((string)HmiPathManager.DeviceTagLibTable.GetDeviceTagLibTableConfigFileName(projectDirectory)));
                },
                () =>
                {
                    this.EmailConfig = EmailConfigModel.Load(HmiPathManager.Configurations.GetEmailConfigFileName(projectDirectory));
                },
                () =>
                {
                    this.FontStyleLibData = FontStyleLibData.LoadFromFile((string)HmiPathManager.Configurations.GetFontStyleLibFileName(projectDirectory));
                }
            };
        }
	}
}
