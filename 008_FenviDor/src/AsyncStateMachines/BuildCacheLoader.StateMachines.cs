/*
 * Hand-written async state machines and small helpers drive a cached HMI project build.
 * BuildAsyncStateMachine generates project files, awaits the binary build, waits for macro
 * building to finish, and stops with false if rule checking recorded errors; otherwise it exports
 * the address map and records the history data file. Owner supplies the logger, dependency
 * resolver, message service and error pad to these steps. The CheckRulesStateMachine helpers take
 * and return object and cast their arguments to service types before calling them, so a wrong
 * argument type raises InvalidCastException. BuildStarter wraps a synchronous window build in a
 * Task, and two small classes hold a model for driver-matching predicates.
 */
namespace AsyncStateMachines {
	using System;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Threading.Tasks;
	using DeviceHosting;
	using ElapsedTiming;
	using BuildPipeline;
	using ErrorReporting;
	using VariableTagBuildLibrary;
	using Torvoto.Services;
	using FenviDor.Asynchronous;
	using FenviDor.DAL;
	using FenviDor.Hmi.AddressLabel;
	using FenviDor.Hmi.Models.IotPlatformLabel;
	using FenviDor.Hmi.Project;
	using FenviDor.Hmi.Rule;
	using FenviDor.Hmi.Services;
	using FenviDor.Hmi.WatchAddressTable;
	using FenviDor.HMIWizard.Configurations;
	using FenviDor.Locating;

	internal partial class BuildCacheLoader {
	    private partial struct CheckRulesStateMachine {
            internal static object GetContextServices(object a) {
                return ((ProjectBuildContext) a).Services;
            }
            internal static object GetRelatedLocation(object a) {
                return ((BuildServices.HmiServiceContainer) a).HmiProjectService();
            }
            internal static object GetCurrentLocation(object a) {
                return ((BuildServices.HmiServiceContainer) a).ProjectSettingsService();
            }
            /// <summary>
            /// The Location to extend is the first argument and the frame the second, and the value
            /// AppendNew returns is handed back as object.
            /// </summary>
            internal static object AppendNewLocation(object a, object b) {
                return ((Location) a).AppendNew((LocationFrame) b);
            }
            /// <summary>
            /// The Check helpers here and below share one argument order: service first, rule
            /// context second, location third.
            /// </summary>
            internal static void CheckLocationRule(object a, object b, object c) {
                ((FormulaRegistries.IFormulaRegistry) a).Check((IRuleContext) b, (Location) c);
            }
            internal static object GetProjectService() {
                return FenviDor.Hmi.Services.HmiServices.ProjectService;
            }
            internal static object GetCurrentProject(object a) {
                return ((FenviDor.Hmi.Project.IHmiProjectService) a).CurrentProject;
            }
            internal static object GetProjectServices(object a) {
                return ((FenviDor.Hmi.Project.IHmiProject) a).Services;
            }
            internal static object GetAddressLabelService(object a) {
                return ((FsServiceContainer) a).AddressLabelService;
            }
            internal static void CheckAddressLabels(object a, object b, object c) {
                ((IReadonlyAddressLabelService) a).Check((IRuleContext) b, (Location) c);
            }
            internal static object GetRegisteredNames(object a) {
                return ((BuildServices.HmiServiceContainer) a).WatchAddressTableBuilder();
            }
            internal static void CheckWatchAddressTable(object a, object b, object c) {
                ((IWatchAddressTableBuildService) a).Check((IRuleContext) b, (Location) c);
            }
            internal static object GetActiveItems(object a) {
                return ((BuildServices.HmiServiceContainer) a).ConfigurationStore();
            }
            internal static void CheckIotPlatformLabel(object a, object b, object c) {
                ((IotPlatformLabelChecker) a).Check((IRuleContext) b, (Location) c);
            }
            internal static object GetPendingItems(object a) {
                return ((BuildServices.HmiServiceContainer) a).MacroPasswordService();
            }
            /// <summary>
            /// The message is passed to Error as object without a cast, while the third argument
            /// must be an Exception.
            /// </summary>
            internal static void LogError(object a, object b, object c) {
                ((ILoggingService) a).Error(b, (Exception) c);
            }
        }
        [Serializable]
        private sealed class BuildStarter {
            /// <summary>
            /// The one shared instance is created by the static constructor; the static delegate
            /// fields are separate from it and start as null.
            /// </summary>
            public static readonly BuildStarter Instance;
            public static Action OnBuildCompleted;
            public static Func<Task> BuildTask;
            static BuildStarter() {
                Instance = new BuildStarter();
            }
            /// <summary>
            /// Runs the delete before the bulk insert, which takes the two static tag maps held by
            /// VariableTagBuildLibraryService.
            /// </summary>
            internal void RemoveBuildTags() {
                IotPlatformVariableInfoDAL.DelIotPlatformVariableInfo();
                IotPlatformVariableInfoDAL.BulkInsertBuildTagNeedToRemoveSql(VariableTagBuildLibraryService.tagItemsByDevice, VariableTagBuildLibraryService.tagNamesByPosition);
            }
            [AsyncStateMachine(typeof(BuildStarterStateMachine))]
            internal Task BuildWindowAsync() {
                // State -1 marks not started; Start runs MoveNext synchronously, so
                // CheckAndBuildWindow has finished before the Task is returned.
                BuildStarterStateMachine stateMachine = default(BuildStarterStateMachine);
                stateMachine.Builder = AsyncTaskMethodBuilder.Create();
                stateMachine.State = -1;
                AsyncTaskMethodBuilder builder = stateMachine.Builder;
                builder.Start<BuildStarterStateMachine>(ref stateMachine);
                return stateMachine.Builder.Task;
            }
            [StructLayout(LayoutKind.Auto)]
            private struct BuildStarterStateMachine : IAsyncStateMachine {
                public int State;
                public AsyncTaskMethodBuilder Builder;
                /// <summary>
                /// With no await point, MoveNext runs once; an exception from the window build is
                /// stored in the Task instead of reaching the caller, and -2 marks completion.
                /// </summary>
                void IAsyncStateMachine.MoveNext() {
                    try {
                        FenviDor.Build.BuildService.Instance.CheckAndBuildWindow();
                    } catch(Exception exception) {
                        State = -2;
                        Builder.SetException(exception);
                        return;
                    }
                    State = -2;
                    Builder.SetResult();
                }
                [DebuggerHidden]
                void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine) {
                    Builder.SetStateMachine(stateMachine);
                }
            }
        }
        private sealed class PrinterExportState {
            public FenviDor.Hmi.Models.Device.PrinterModel printer;
            /// <summary>
            /// Predicate comparing a PrinterConfig's driver with the captured printer's; the
            /// printer field must be set before the predicate is used.
            /// </summary>
            internal bool IsSamePrinterDriver(PrinterConfig t) {
                return t.Driver == printer.Driver;
            }
        }
        private sealed class KeyboardFilter {
            public FenviDor.Hmi.Models.Device.KeyboardModel keyboardModel;
            /// <summary>
            /// Same shape as the printer predicate, matching on DriverName of the captured keyboard
            /// model.
            /// </summary>
            internal bool IsSameKeyboardDriver(KeyboardConfig t) {
                return t.DriverName == keyboardModel.DriverName;
            }
        }
	    [StructLayout(LayoutKind.Auto)]
	    private partial struct BuildAsyncStateMachine : IAsyncStateMachine {
	        public int State;
	        /// <summary>
	        /// The nullable result has only two outcomes: false when a step fails, null when every
	        /// step finishes; true is never set here.
	        /// </summary>
	        public AsyncTaskMethodBuilder<bool?> Builder;
	        public BuildCacheLoader Owner;
	        public Action<FenviDor.Asynchronous.Error> errorCallback;
	        public ProjectBuildContext buildContext;
	        public IProgressMonitor progressMonitor;
	        public bool isConnectInfoMetadatChanged;
	        public RuleContext ruleContext;
            /// <summary>
            /// Holds the pending awaiter across the suspension at state 0 and is cleared on resume.
            /// </summary>
            private System.Runtime.CompilerServices.TaskAwaiter Awaiter;
	        /// <summary>
	        /// RunSteps returns false only after registering a continuation, so the task must stay
	        /// pending; any other return completes it with result.
	        /// </summary>
	        void IAsyncStateMachine.MoveNext() {
	            int state = State;
	            BuildCacheLoader owner = Owner;
	            bool? result = null;
	            try {
	                if (!RunSteps(state, owner, ref result)) {
	                    return;
	                }
	            } catch(Exception exception) {
	                State = -2;
	                Builder.SetException(exception);
	                return;
	            }
	            State = -2;
	            Builder.SetResult(result);
	        }
	        /// <summary>
	        /// A nonzero state starts from the beginning; state 0 resumes right after the binary
	        /// build await.
	        /// </summary>
	        private bool RunSteps(int state, BuildCacheLoader owner, ref bool? result) {
	            System.Runtime.CompilerServices.TaskAwaiter awaiter;
	            if (state != 0) {
	                ElapsedTimer timer = new ElapsedTimer(owner.logger, "Copy files finished.");
	                try {
	                    LogPerfStart("CopyFiles_4", 0);
	                    // If file generation fails the build ends with false before the binary
	                    // build starts, and the matching EndPerfLog is skipped.
	                    if (!owner.TryGenerateProject(errorCallback, buildContext)) {
	                        result = new bool?(false);
	                        return true;
	                    }
	                    EndPerfLog("CopyFiles_4");
	                } finally {
	                    // The timer is disposed only when state is negative, as on the initial -1
	                    // pass, so it closes before the await can suspend.
	                    if (state < 0 && timer != null) {
	                        DisposeObject(timer);
	                    }
	                }
	                LogPerfStart("be.StartAsync_5", 0);
	                HmiBinaryBuild.ProjectBinaryBuilder binFileBuilder = owner.dependencyResolver.Resolve<HmiBinaryBuild.ProjectBinaryBuilder>();
	                Torvoto.FileName projectFile = (Torvoto.FileName) ReturnLookupValue(ConvertToPathString(InvokeServiceHost(buildContext)));
	                awaiter = GetTaskAwaiter(binFileBuilder.BuildAsync(buildContext, (string) ConvertToPathString(projectFile), (IProgressMonitor) CreateSubTask4(progressMonitor, 0.6), isConnectInfoMetadatChanged));
	                // If the build task is still running, the awaiter is saved, State becomes 0
	                // and the continuation is registered; returning false leaves the builder's
	                // task incomplete until MoveNext runs again.
	                if (!awaiter.IsCompleted) {
	                    State = 0;
	                    Awaiter = awaiter;
	                    Builder.AwaitUnsafeOnCompleted<System.Runtime.CompilerServices.TaskAwaiter, BuildAsyncStateMachine>(ref awaiter, ref this);
	                    return false;
	                }
	            } else {
	                // On resume the saved awaiter is taken and the field reset so it no longer
	                // references the finished task; both local and field state become -1.
	                awaiter = Awaiter;
	                Awaiter = default(System.Runtime.CompilerServices.TaskAwaiter);
	                state = -1;
	                State = -1;
	            }
	            // GetResult rethrows any exception from BuildAsync, which MoveNext then stores as
	            // the task's fault.
	            awaiter.GetResult();
	            EndPerfLog("be.StartAsync_5");
	            RunInitialization();
	            IProgressMonitor waitMonitor = (IProgressMonitor) ShowWaitDialog4(GetAsynchronousWaitDialog(), ParseString(GetStringParser(), "${res:Macro_MacroPreBuildProcessing}"), false, false);
	            try {
	                LogPerfStart("AddrMapService().Export_6", 0);
	                SetProgress(waitMonitor, double.NaN);
	                // Blocks this thread, polling once per second, for as long as the macro
	                // building flag stays true; there is no timeout.
	                while (GetMacroBuildingState(GetHostServices(GetServices(buildContext)))) {
	                    SleepThread(1000);
	                }
	                // Rule errors recorded earlier stop the build after the binary build but
	                // before the address map export, writing the not-finished message and bringing
	                // the error pad forward.
	                if (GetHasErrors(ruleContext)) {
	                    owner.buildMessageService.AppendLine((string) ParseString(owner.configTemplate, "${res:Build.Output.NotFinish}"));
	                    BringErrorPadToFront(owner.errorPad);
	                    result = new bool?(false);
	                    return true;
	                }
	                new FenviDor.Build.AddrMapService().Export(buildContext);
	                EndPerfLog("AddrMapService().Export_6");
	            } finally {
	                // Disposed whenever state is negative, which covers the resumed path reset to
	                // -1 and the early return for rule errors.
	                if (state < 0 && waitMonitor != null) {
	                    DisposeObject(waitMonitor);
	                }
	            }
	            // Builds the HistoryDataInfo.xml path by combining it with a directory obtained
	            // from the build context, and passes it to AddEntry together with the build status
	            // object.
	            AddEntry(GetBuildStatus(GetServices(buildContext)), CombinePaths(ConvertToPathString(ResolveSelectedItem(ConvertToPathString(InvokeServiceHost(buildContext)))), "HistoryDataInfo.xml"));
	            // Returning true makes MoveNext complete the task, here with a null result.
	            result = default(bool?);
	            return true;
	        }
            [DebuggerHidden]
	        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine) {
	            // Lets the builder keep its reference to the boxed state machine.
	            Builder.SetStateMachine(stateMachine);
	        }
            /// <summary>
            /// Casts the name argument to string before starting the performance log entry and
            /// passes the int through unchanged.
            /// </summary>
            internal static void LogPerfStart(object a, int b) {
                FenviDor.Utility.PerfLog.StartPerfLog((string) a, b);
            }
	    }
	}
}
