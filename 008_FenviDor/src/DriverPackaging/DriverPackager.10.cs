/*
 * Groups nested helpers of DriverPackager that are used around a project build. There are thin
 * forwarding methods that cast object arguments to HMI services and call them, and a cleaner that
 * clears and re-inserts IoT build tags. Printer and keyboard contexts match a configured driver
 * name against a captured device model, and a hand-written async state machine runs the build
 * step. That machine copies files through TryBuildCore, awaits the binary build, waits until macro
 * building stops, and then either exports the address map and history data path or reports that
 * the build did not finish. Each forwarding helper uses an explicit cast, so an argument of the
 * wrong type throws InvalidCastException at the call.
 */
using System;
using System.Threading.Tasks;

namespace DriverPackaging
{
    internal partial class DriverPackager
    {
        private partial struct BuildChecksStateMachine
        {
            /// <summary>
            /// Casts the container and returns whatever its ProjectSettingsService call yields. The
            /// method takes and returns object, so the caller must cast the result to the service
            /// type it expects.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object InvokeBuildSource(object container)
            {
                return ((BuildServices.HmiServiceContainer)container).ProjectSettingsService();
            }

            /// <summary>
            /// Appends a new frame to a location and returns the result of AppendNew as object. The
            /// arguments must be a Location and a LocationFrame, or the cast throws.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AppendNewLocation(object location, object frame)
            {
                return ((FenviDor.Locating.Location)location).AppendNew((FenviDor.Locating.LocationFrame)frame);
            }

            /// <summary>
            /// Forwards to IFormulaRegistry.Check for one rule context and location. Nothing is
            /// returned here, so any outcome of the check stays with the registry or the context
            /// passed in.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CheckRuleForLocation(object registry, object ruleContext, object location)
            {
                ((FormulaRegistries.IFormulaRegistry)registry).Check((FenviDor.Hmi.Rule.IRuleContext)ruleContext, (FenviDor.Locating.Location)location);
            }

            /// <summary>
            /// Reads the static HmiServices.ProjectService. With GetCurrentProject,
            /// GetProjectServices and GetAddressLabelService it forms a chain from the global
            /// project service down to the address label service, each step taking the previous
            /// step's object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetProjectService()
            {
                return FenviDor.Hmi.Services.HmiServices.ProjectService;
            }

            /// <summary>
            /// Returns the current project of the given service. GetProjectServices then casts this
            /// value to IHmiProject, so a null current project surfaces there when Services is
            /// read.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetCurrentProject(object projectService)
            {
                return ((FenviDor.Hmi.Project.IHmiProjectService)projectService).CurrentProject;
            }

            /// <summary>
            /// Returns the project's Services object, which GetAddressLabelService expects to be an
            /// FsServiceContainer.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetProjectServices(object project)
            {
                return ((FenviDor.Hmi.Project.IHmiProject)project).Services;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetAddressLabelService(object services)
            {
                return ((FenviDor.Hmi.Services.FsServiceContainer)services).AddressLabelService;
            }

            /// <summary>
            /// Runs the address label check through the read-only address label service for the
            /// given context and location.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CheckAddressLabel(object service, object ruleContext, object location)
            {
                ((FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService)service).Check((FenviDor.Hmi.Rule.IRuleContext)ruleContext, (FenviDor.Locating.Location)location);
            }

            /// <summary>
            /// Returns the container's WatchAddressTableBuilder(), the object that
            /// CheckWatchAddressTableBuild casts to IWatchAddressTableBuildService.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSourceItems(object container)
            {
                return ((BuildServices.HmiServiceContainer)container).WatchAddressTableBuilder();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CheckWatchAddressTableBuild(object service, object ruleContext, object location)
            {
                ((FenviDor.Hmi.WatchAddressTable.IWatchAddressTableBuildService)service).Check((FenviDor.Hmi.Rule.IRuleContext)ruleContext, (FenviDor.Locating.Location)location);
            }

            /// <summary>
            /// Returns the container's ConfigurationStore() as an untyped object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSourceTag(object container)
            {
                return ((BuildServices.HmiServiceContainer)container).ConfigurationStore();
            }

            /// <summary>
            /// Casts the checker to IotPlatformLabelChecker and runs its check for the given
            /// context and location.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CheckIotPlatformLabel(object checker, object ruleContext, object location)
            {
                ((FenviDor.Hmi.Models.IotPlatformLabel.IotPlatformLabelChecker)checker).Check((FenviDor.Hmi.Rule.IRuleContext)ruleContext, (FenviDor.Locating.Location)location);
            }

            /// <summary>
            /// Returns the container's MacroPasswordService() as an untyped object.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetMacroPasswordService(object container)
            {
                return ((BuildServices.HmiServiceContainer)container).MacroPasswordService();
            }

            /// <summary>
            /// Logs at error level. The message is passed through as object without a cast, while
            /// the exception must be a System.Exception or null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void LogError(object logger, object message, object exception)
            {
                ((Torvoto.Services.ILoggingService)logger).Error(message, (System.Exception)exception);
            }

            /// <summary>
            /// Always returns true, so a condition built on it takes the same branch on every call.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool GuardAlwaysTrue()
            {
                return true;
            }

            /// <summary>
            /// Always returns false, the counterpart of GuardAlwaysTrue.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool GuardAlwaysFalse()
            {
                return false;
            }

            /// <summary>
            /// Its whole body is a call to EmbeddedResourceLoader.EnsureHooked.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseUnreachableFault()
            {
                EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
            }
        }

        /// <summary>
        /// Holds the build-tag cleanup operations, with a single shared Instance created when the
        /// type is first used. ClearBuildTags works on the IoT variable info store, while
        /// ExecuteBuildTagCleanupAsync runs the build service's check-and-build window.
        /// </summary>
        [System.Serializable]
        private sealed class BuildTagCleaner
        {
            /// <summary>
            /// Assigned once in the static constructor after the hook and warmup calls, so the
            /// first read of it triggers that setup.
            /// </summary>
            public static readonly DriverPackager.BuildTagCleaner Instance;

            /// <summary>
            /// This delegate and CleanupTaskFactory are public mutable statics. Nothing in this
            /// class assigns or invokes them, so they stay null unless set from outside.
            /// </summary>
            public static System.Action CleanupAction;

            public static System.Func<System.Threading.Tasks.Task> CleanupTaskFactory;

            /// <summary>
            /// Runs EnsureHooked, then StartupHelper.Warmup, then builds Instance. Because the
            /// instance constructor also calls Warmup, the first use of the type runs Warmup twice.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static BuildTagCleaner()
            {
                MarkUnreachableBranch();
                InitializeRuntime();
                Instance = new DriverPackager.BuildTagCleaner();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public BuildTagCleaner()
            {
                // Each new instance repeats the warmup, including the one created for Instance.
                InitializeRuntime();
            }

            /// <summary>
            /// Deletes the stored IoT platform variable info first, then bulk-inserts the tags to
            /// remove, taken from two static collections of VariableTagBuildLibraryService. The
            /// delete's boolean result is discarded, so the insert runs even when the delete
            /// reports false.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void ClearBuildTags()
            {
                RemoveIotVariableInfo();
                FenviDor.DAL.IotPlatformVariableInfoDAL.BulkInsertBuildTagNeedToRemoveSql(VariableTagBuildLibrary.VariableTagBuildLibraryService.tagItemsByDevice, VariableTagBuildLibrary.VariableTagBuildLibraryService.tagNamesByPosition);
            }

            /// <summary>
            /// Creates the state machine at state -1 and starts it. Its MoveNext has no await, so
            /// CheckAndBuildWindow runs synchronously on the calling thread. The returned Task is
            /// already complete, or faulted with whatever CheckAndBuildWindow threw, rather than
            /// the call itself throwing.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.Runtime.CompilerServices.AsyncStateMachine(typeof(DriverPackager.BuildTagCleaner.BuildTagCleanerStateMachine))]
            internal System.Threading.Tasks.Task ExecuteBuildTagCleanupAsync()
            {
                DriverPackager.BuildTagCleaner.BuildTagCleanerStateMachine stateMachine = default(DriverPackager.BuildTagCleaner.BuildTagCleanerStateMachine);
                stateMachine.builder = CreateAsyncBuilder();
                stateMachine.state = -1;
                System.Runtime.CompilerServices.AsyncTaskMethodBuilder taskBuilder = stateMachine.builder;
                // Start invokes MoveNext immediately. The Task is then read from the state
                // machine's own builder field, which is where MoveNext stored the result or
                // exception.
                taskBuilder.Start<DriverPackager.BuildTagCleaner.BuildTagCleanerStateMachine>(ref stateMachine);
                return stateMachine.builder.Task;
            }

            /// <summary>
            /// Only calls EnsureHooked. The static constructor runs it before the warmup.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void MarkUnreachableBranch()
            {
                EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
            }

            /// <summary>
            /// Calls StartupHelper.Warmup, and both constructors use it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeRuntime()
            {
                Startup.StartupHelper.Warmup();
            }

            /// <summary>
            /// Returns the result of DelIotPlatformVariableInfo, which ClearBuildTags ignores.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool RemoveIotVariableInfo()
            {
                return FenviDor.DAL.IotPlatformVariableInfoDAL.DelIotPlatformVariableInfo();
            }

            /// <summary>
            /// Creates a fresh builder for each call to ExecuteBuildTagCleanupAsync, so no builder
            /// is shared between calls.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static System.Runtime.CompilerServices.AsyncTaskMethodBuilder CreateAsyncBuilder()
            {
                return System.Runtime.CompilerServices.AsyncTaskMethodBuilder.Create();
            }

            /// <summary>
            /// Single-step state machine for ExecuteBuildTagCleanupAsync. It never suspends, so
            /// state only moves from -1 to -2.
            /// </summary>
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
            private struct BuildTagCleanerStateMachine : System.Runtime.CompilerServices.IAsyncStateMachine
            {
                public int state;

                public System.Runtime.CompilerServices.AsyncTaskMethodBuilder builder;

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                void System.Runtime.CompilerServices.IAsyncStateMachine.MoveNext()
                {
                    try
                    {
                        // Looks up the BuildService singleton and runs CheckAndBuildWindow. Any
                        // exception is caught below and stored in the Task instead of propagating.
                        InvokeCheckAndBuildWindow(GetBuildServiceInstance());
                    }
                    catch (System.Exception exception)
                    {
                        // State -2 marks the machine as finished, whether it faulted or completed.
                        state = -2;
                        builder.SetException(exception);
                        return;
                    }

                    state = -2;
                    builder.SetResult();
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                [System.Diagnostics.DebuggerHidden]
                void System.Runtime.CompilerServices.IAsyncStateMachine.SetStateMachine(System.Runtime.CompilerServices.IAsyncStateMachine stateMachine)
                {
                    // Forwards to the builder, as the IAsyncStateMachine interface requires.
                    builder.SetStateMachine(stateMachine);
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                static BuildTagCleanerStateMachine()
                {
                    // The type initializer runs EnsureHooked once, when the struct type is first
                    // initialized.
                    TriggerBuildTrap();
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetBuildServiceInstance()
                {
                    return FenviDor.Build.BuildService.Instance;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void InvokeCheckAndBuildWindow(object buildService)
                {
                    ((FenviDor.Build.BuildService)buildService).CheckAndBuildWindow();
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void TriggerBuildTrap()
                {
                    EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
                }
            }
        }

        /// <summary>
        /// Captures a printer model so MatchPrinterDriver can test printer configurations against
        /// it. The printer field must be set before matching, because reading Driver from a null
        /// model throws.
        /// </summary>
        private sealed class PrinterContext
        {
            public FenviDor.Hmi.Models.Device.PrinterModel printer;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public PrinterContext()
            {
                InitializePrinterRuntime();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchPrinterDriver(FenviDor.HMIWizard.Configurations.PrinterConfig config)
            {
                // Compares config.Driver with printer.Driver as strings using ==, which is ordinal
                // and case-sensitive. For example, "A" and "a" do not match, while two null
                // drivers do.
                return CompareDriverNames(GetPrinterConfigDriver(config), GetPrinterModelDriver(printer));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static PrinterContext()
            {
                TriggerPrinterTrap();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializePrinterRuntime()
            {
                Startup.StartupHelper.Warmup();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetPrinterConfigDriver(object config)
            {
                return ((FenviDor.HMIWizard.Configurations.PrinterConfig)config).Driver;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetPrinterModelDriver(object model)
            {
                return ((FenviDor.Hmi.Models.Device.PrinterModel)model).Driver;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool CompareDriverNames(object left, object right)
            {
                // Both values are cast to string, so a Driver value of another type throws
                // InvalidCastException. A null value casts without error.
                return (string)left == (string)right;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void TriggerPrinterTrap()
            {
                EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
            }
        }

        /// <summary>
        /// Same shape as PrinterContext, but it matches the DriverName of a keyboard configuration
        /// against the captured keyboard model, which must be set before matching.
        /// </summary>
        private sealed class KeyboardContext
        {
            public FenviDor.Hmi.Models.Device.KeyboardModel keyboardModel;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public KeyboardContext()
            {
                InitializeKeyboardRuntime();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchKeyboardDriver(FenviDor.HMIWizard.Configurations.KeyboardConfig config)
            {
                // Uses ordinal, case-sensitive string equality, so names differing only in case do
                // not match, and two null names do.
                return CompareKeyboardDriverNames(GetKeyboardConfigDriverName(config), GetKeyboardModelDriverName(keyboardModel));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static KeyboardContext()
            {
                TriggerKeyboardTrap();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeKeyboardRuntime()
            {
                Startup.StartupHelper.Warmup();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetKeyboardConfigDriverName(object config)
            {
                return ((FenviDor.HMIWizard.Configurations.KeyboardConfig)config).DriverName;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetKeyboardModelDriverName(object model)
            {
                return ((FenviDor.Hmi.Models.Device.KeyboardModel)model).DriverName;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool CompareKeyboardDriverNames(object left, object right)
            {
                return (string)left == (string)right;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void TriggerKeyboardTrap()
            {
                EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
            }
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private partial struct BuildExecutionStateMachine : System.Runtime.CompilerServices.IAsyncStateMachine
        {
            /// <summary>
            /// State is 0 while suspended on the binary build's awaiter, is reset to -1 on resume,
            /// and is -2 once the result or exception is set.
            /// </summary>
            public int state;

            /// <summary>
            /// Produces a bool?: false when copying fails or the rule context has errors, and null
            /// when the export path runs. This machine never sets true.
            /// </summary>
            public System.Runtime.CompilerServices.AsyncTaskMethodBuilder<bool?> methodBuilder;

            /// <summary>
            /// The packager whose logger, dependency resolver, build message service, options and
            /// error pad the build uses.
            /// </summary>
            public DriverPackager owner;

            public System.Action<FenviDor.Asynchronous.Error> errorCallback;

            public BuildPipeline.ProjectBuildContext buildContext;

            public FenviDor.Asynchronous.IProgressMonitor progressMonitor;

            /// <summary>
            /// Passed unchanged to BuildAsync.
            /// </summary>
            public bool isConnectInfoMetadatChanged;

            /// <summary>
            /// Checked for errors after macro building ends. Any error skips the address map export
            /// and the history data path.
            /// </summary>
            public ErrorReporting.RuleContext ruleContext;

            /// <summary>
            /// Holds the pending binary-build awaiter between suspension and resume, and is cleared
            /// on resume.
            /// </summary>
            private System.Runtime.CompilerServices.TaskAwaiter awaiter;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            void System.Runtime.CompilerServices.IAsyncStateMachine.MoveNext()
            {
                // The state local chooses the entry path and also gates disposal in both finally
                // blocks.
                int currentState = state;
                DriverPackager packager = owner;
                bool? result = null;
                try
                {
                    System.Runtime.CompilerServices.TaskAwaiter taskAwaiter = default(System.Runtime.CompilerServices.TaskAwaiter);
                    bool proceed = true;
                    // Any state other than 0 means a fresh start: copy the files, then start the
                    // binary build. State 0 means resuming after that build was awaited.
                    if (currentState != 0)
                    {
                        bool copied;
                        // The timer covers TryBuildCore and is disposed in the finally block
                        // below.
                        ElapsedTiming.ElapsedTimer copyTimer = new ElapsedTiming.ElapsedTimer((Torvoto.Services.ILoggingService)packager.logger, "Copy files finished.");
                        try
                        {
                            // The CopyFiles_4 entry is ended only when copying succeeds. A false
                            // result or an exception leaves it without an end call here.
                            StartPerfLog("CopyFiles_4", 0);
                            copied = packager.TryBuildCore(errorCallback, buildContext);
                            if (copied)
                            {
                                EndPerfLog("CopyFiles_4");
                            }
                        }
                        finally
                        {
                            // The timer is disposed only when currentState is negative. On this
                            // path it has not yet been set to 0, because suspension happens after
                            // this block.
                            if (currentState < 0 && copyTimer != null)
                            {
                                DisposeResource(copyTimer);
                            }
                        }

                        // A failed copy ends the machine with false and skips the binary build,
                        // the wait loop and the export.
                        if (!copied)
                        {
                            result = false;
                            proceed = false;
                        }
                        else
                        {
                            StartPerfLog("be.StartAsync_5", 0);
                            // The binary builder is resolved on each run from the packager's
                            // dependency resolver.
                            HmiBinaryBuild.ProjectBinaryBuilder binaryBuilder = ((Torvoto.Infrastructure.IDependencyResolver)packager.dependencyResolver).Resolve<HmiBinaryBuild.ProjectBinaryBuilder>();
                            // The output directory is derived from the context's project directory
                            // and converted through the path helpers into a FileName. It is turned
                            // back into a string for BuildAsync.
                            Torvoto.FileName outputDirectory = (Torvoto.FileName)UnwrapHostObject(CastToPathName(GetBuildContextOutput(buildContext)));
                            // The binary build receives a sub-task of the progress monitor
                            // weighted 0.6, plus the connect-info metadata flag.
                            taskAwaiter = GetTaskAwaiter(binaryBuilder.BuildAsync(buildContext, (string)CastToPathName(outputDirectory), (FenviDor.Asynchronous.IProgressMonitor)CreateProgressSubTask(progressMonitor, 0.6), isConnectInfoMetadatChanged));
                            // If the build is still running, the machine saves the awaiter,
                            // records state 0 and returns. The builder calls MoveNext again on
                            // completion, which then takes the else branch below.
                            if (!taskAwaiter.IsCompleted)
                            {
                                currentState = 0;
                                state = 0;
                                awaiter = taskAwaiter;
                                methodBuilder.AwaitUnsafeOnCompleted<System.Runtime.CompilerServices.TaskAwaiter, DriverPackager.BuildExecutionStateMachine>(ref taskAwaiter, ref this);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // On resume, the saved awaiter is restored, the field is cleared and the
                        // state goes back to -1 before the result is read.
                        taskAwaiter = awaiter;
                        awaiter = default(System.Runtime.CompilerServices.TaskAwaiter);
                        currentState = -1;
                        state = -1;
                    }

                    // proceed is false only after a failed copy. A build that finished
                    // synchronously and a resumed one both reach this point with taskAwaiter set.
                    if (proceed)
                    {
                        // Rethrows any failure from BuildAsync, which the outer catch turns into a
                        // faulted task.
                        taskAwaiter.GetResult();
                        EndPerfLog("be.StartAsync_5");
                        InvokePackageStart();
                        // Shows a wait dialog titled by the parsed macro pre-build resource
                        // string. Its monitor is disposed in the finally block below.
                        FenviDor.Asynchronous.IProgressMonitor waitMonitor = (FenviDor.Asynchronous.IProgressMonitor)InvokeShowWaitDialog(GetWaitDialogService(), ParseString(GetStringParserService(), "${res:Macro_MacroPreBuildProcessing}"), false, false);
                        bool exported;
                        try
                        {
                            StartPerfLog("AddrMapService().Export_6", 0);
                            // Sets the progress value to NaN rather than a fraction before the
                            // wait loop starts.
                            SetProgressValue(waitMonitor, double.NaN);
                            // Polls the model items once per second while macro building is
                            // reported. There is no timeout, and the sleep blocks the thread that
                            // runs MoveNext.
                            while (CheckMacroBuilding(GetModelItems(GetHostServices(buildContext))))
                            {
                                SleepFor(1000);
                            }

                            // The export proceeds only when the rule context reports no errors.
                            exported = !CheckHasErrors(ruleContext);
                            if (exported)
                            {
                                new FenviDor.Build.AddrMapService().Export(buildContext);
                                EndPerfLog("AddrMapService().Export_6");
                            }
                            else
                            {
                                ((FenviDor.Build.IBuildMessageService)packager.buildMessageService).AppendLine((string)ParseString(packager.buildOptions, "${res:Build.Output.NotFinish}"));
                                // On errors, the parsed not-finished message goes to the build
                                // output and the error pad is brought to the front. The result
                                // becomes false below.
                                BringErrorPadToFront(packager.errorPad);
                            }
                        }
                        finally
                        {
                            // The wait monitor is disposed only when currentState is negative,
                            // which holds after a resume because the state was reset to -1. This
                            // applies whether the loop and export finished or threw.
                            if (currentState < 0 && (object)waitMonitor != null)
                            {
                                DisposeResource(waitMonitor);
                            }
                        }

                        if (exported)
                        {
                            // Gives the model list the path of HistoryDataInfo.xml inside the
                            // directory resolved from the project directory, for example
                            // dir/HistoryDataInfo.xml.
                            ApplyPath(GetModelList(GetHostServices(buildContext)), CombinePath(CastToPathName(ResolveFromHost(CastToPathName(GetBuildContextOutput(buildContext)))), "HistoryDataInfo.xml"));
                            // Success is reported as null, not true. Callers see false only for a
                            // failed copy or rule errors.
                            result = null;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    // Any exception from TryBuildCore, BuildAsync, the wait loop or the export
                    // faults the task, after the finally blocks have run.
                    state = -2;
                    methodBuilder.SetException(exception);
                    return;
                }

                // Finished: the state becomes -2 and the bool? result is published to the awaiting
                // caller.
                state = -2;
                methodBuilder.SetResult(result);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.Diagnostics.DebuggerHidden]
            void System.Runtime.CompilerServices.IAsyncStateMachine.SetStateMachine(System.Runtime.CompilerServices.IAsyncStateMachine stateMachine)
            {
                methodBuilder.SetStateMachine(stateMachine);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static BuildExecutionStateMachine()
            {
                // Runs InitializeAdapters once, when the type is first initialized.
                InitializeAdapters();
            }

            /// <summary>
            /// Opens a PerfLog entry by key and level. EndPerfLog closes it by the same key, so the
            /// keys must match exactly, such as "be.StartAsync_5" for both calls.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void StartPerfLog(object key, int level)
            {
                FenviDor.Utility.PerfLog.StartPerfLog((string)key, level);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void EndPerfLog(object key)
            {
                FenviDor.Utility.PerfLog.EndPerfLog((string)key);
            }

            /// <summary>
            /// Casts to IDisposable before disposing. It is used for both the copy timer and the
            /// wait dialog monitor.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeResource(object resource)
            {
                ((System.IDisposable)resource).Dispose();
            }

            /// <summary>
            /// Returns the context's project directory. Both the binary build's output directory
            /// and the HistoryDataInfo.xml location are derived from it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetBuildContextOutput(object context)
            {
                return ((BuildPipeline.ProjectBuildContext)context).GetProjectDirectory();
            }
        }
    }
}
