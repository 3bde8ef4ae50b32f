/*
 * Thin static helpers let callers pass values as plain object and get back a property read, a
 * service lookup or a single call on the cast value. Most helpers read data from the current HMI
 * project, its service container or a device core info. Others empty one typed dictionary or list
 * of cached build data through Clear. A value of the wrong runtime type throws
 * InvalidCastException at the cast, and a null one throws NullReferenceException at the member
 * access. A nested context class runs the macro check for a sub-controller build, and a struct
 * holds the fields that an async bool build step keeps across awaits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Services;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Cache;
using FenviDor.Model;
using FenviDor.Services;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;

namespace AsyncStateMachines
{
    internal partial class BuildCacheLoader
    {
        /// <summary>
        /// Returns the current HMI project info from FsProjectService as object. Callers pass it on
        /// to GetHmiConfig2, which casts it back to HMIProjectInfo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentHmiInfo()
        {
            return FsProjectService.GetCurrentHMIInfo();
        }

        /// <summary>
        /// Expects the HMIProjectInfo from GetCurrentHmiInfo and returns its HMIConfig.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiConfig2(object a)
        {
            return ((HMIProjectInfo) a).HMIConfig;
        }

        /// <summary>
        /// Counts through the non-generic ICollection interface, so any collection that implements
        /// it works whatever its element type; an empty collection gives 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetSubCpuCount(object a)
        {
            return ((System.Collections.ICollection) a).Count;
        }

        /// <summary>
        /// Passes through the checked flag that BuildModeTypeDAL keeps for the build mode, with no
        /// caching here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBuildModeChecked()
        {
            return BuildModeTypeDAL.GetBuildModeChecked();
        }

        /// <summary>
        /// Returns the static Fs.ProductInformation. GetOemName expects this value as its argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProductInformation()
        {
            return Fs.ProductInformation;
        }

        /// <summary>
        /// The argument must implement IProductInformation, such as the value from
        /// GetProductInformation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOemName(object a)
        {
            return ((IProductInformation) a).OemName;
        }

        /// <summary>
        /// Returns the build mode type as a raw int from BuildModeTypeDAL; this helper gives no
        /// mapping or range check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBuildModeTypeInfo()
        {
            return BuildModeTypeDAL.GetBuildModeTypeInfo();
        }

        /// <summary>
        /// The first argument is the logging service and the second is the message object, passed
        /// to Error unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void LogError(object a, object b)
        {
            ((ILoggingService) a).Error(b);
        }

        /// <summary>
        /// Reads ProjectContext through the ModelBase&lt;FsProject&gt; base, so any model derived
        /// from it can be passed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProjectContext(object a)
        {
            return ((ModelBase<FsProject>) a).ProjectContext;
        }

        /// <summary>
        /// Returns the Services of an IHmiProject as object; the service getters below cast such a
        /// container to FsServiceContainer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiProjectServices(object a)
        {
            return ((IHmiProject) a).Services;
        }

        /// <summary>
        /// The argument must be an FsProject and not only an IHmiProject, because ProjectDirectory
        /// is read from the concrete class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProjectDirectory(object a)
        {
            return ((FsProject) a).ProjectDirectory;
        }

        /// <summary>
        /// Blocks the calling thread for the given milliseconds. Zero gives up the rest of the time
        /// slice, -1 waits forever, and any other negative value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SleepThread(int a)
        {
            Thread.Sleep(a);
        }

        /// <summary>
        /// Each argument is cast to String before joining, so a non-string throws, while a null
        /// string adds nothing: "a", null, "b", "c" gives "abc".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b, object c, object f)
        {
            return String.Concat((String) a, (String) b, (String) c, (String) f);
        }

        /// <summary>
        /// Empties the name-to-WindowsInfo map in place. Clear sets Count to 0 and keeps the
        /// capacity, so the same dictionary instance can be filled again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearWindowsInfoMap(object a)
        {
            ((Dictionary<String, WindowsInfo>) a).Clear();
        }

        /// <summary>
        /// Registers the cache object under the string key via CacheManager.AddCache; how a
        /// repeated key is handled depends on that method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddCacheObject(object a, object b, object c)
        {
            ((CacheManager) a).AddCache((String) b, (ICacheObject) c);
        }

        /// <summary>
        /// Empties a string-keyed map of nullable ints, where a null value and an absent key are
        /// both removed alike.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearNullableIntValues(object a)
        {
            ((Dictionary<String, System.Nullable<Int32>>) a).Clear();
        }

        /// <summary>
        /// Returns the static HmiServices.ProjectService. GetCurrentProject expects this value as
        /// its argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiProjectService()
        {
            return HmiServices.ProjectService;
        }

        /// <summary>
        /// Reads CurrentProject from the project service passed in, usually the one from
        /// GetHmiProjectService.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentProject(object a)
        {
            return ((IHmiProjectService) a).CurrentProject;
        }

        /// <summary>
        /// This and the other FsServiceContainer getters below fail with InvalidCastException if
        /// handed a container of any other type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceService(object a)
        {
            return ((FsServiceContainer) a).DeviceService;
        }

        /// <summary>
        /// Empties the map from Guid to name string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearGuidNameMap(object a)
        {
            ((Dictionary<Guid, String>) a).Clear();
        }

        /// <summary>
        /// Clears the outer map only; the removed VariableTagItemData lists stay intact for anyone
        /// who still holds them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearVariableTagItemMap(object a)
        {
            ((Dictionary<Guid, List<VariableTagItemData>>) a).Clear();
        }

        /// <summary>
        /// Returns the Guid Id of a device, which differs from the int DeviceId read by
        /// GetDeviceId.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetDeviceGuid(object a)
        {
            return ((IDeviceCoreInfo) a).Id;
        }

        /// <summary>
        /// Returns the numeric DeviceId, as opposed to the Guid from GetDeviceGuid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDeviceId(object a)
        {
            return ((IDeviceCoreInfo) a).DeviceId;
        }

        /// <summary>
        /// Returns the device type enum from the Configuration namespace unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.Configuration.DeviceType GetDeviceType(object a)
        {
            return ((IDeviceCoreInfo) a).DeviceType;
        }

        /// <summary>
        /// Returns the alias as object; callers cast it back as needed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceAlias(object a)
        {
            return ((IDeviceCoreInfo) a).DeviceAlias;
        }

        /// <summary>
        /// Moves a non-generic enumerator one step; it returns false once the sequence is
        /// exhausted, and on an empty sequence the first call already returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AdvanceEnumerator(object a)
        {
            return ((IEnumerator) a).MoveNext();
        }

        /// <summary>
        /// Calls Dispose through IDisposable, typically on the enumerator after AdvanceEnumerator
        /// returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeResource(object a)
        {
            ((IDisposable) a).Dispose();
        }

        /// <summary>
        /// Empties the Guid-keyed map of nullable ints.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearGuidNullableIntMap(object a)
        {
            ((Dictionary<Guid, System.Nullable<Int32>>) a).Clear();
        }

        /// <summary>
        /// Empties the list of ints while keeping its capacity.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearIntList(object a)
        {
            ((List<Int32>) a).Clear();
        }

        /// <summary>
        /// Empties the int-to-int map.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearIntMap(object a)
        {
            ((Dictionary<Int32, Int32>) a).Clear();
        }

        /// <summary>
        /// Empties the map from Guid to GraphicPosition.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearGraphicPositionMap(object a)
        {
            ((Dictionary<Guid, GraphicPosition>) a).Clear();
        }

        /// <summary>
        /// Empties the string-keyed map of ITagStateModel entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearSwitchTagStateMap(object a)
        {
            ((Dictionary<String, ITagStateModel>) a).Clear();
        }

        /// <summary>
        /// Empties the string-keyed map of ITagLanguageTextModel entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearSwitchTagTextMap(object a)
        {
            ((Dictionary<String, ITagLanguageTextModel>) a).Clear();
        }

        /// <summary>
        /// Empties the string-keyed map of TStr values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearTStrMap(object a)
        {
            ((Dictionary<String, TStr>) a).Clear();
        }

        /// <summary>
        /// Drops each key's FontText sequence; the sequences themselves are not enumerated or
        /// touched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearItemSequenceMap(object a)
        {
            ((Dictionary<String, IEnumerable<FontItems.FontText>>) a).Clear();
        }

        /// <summary>
        /// Empties the string-keyed map of IComponentSizeLimt entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearComponentSizeLimitMap(object a)
        {
            ((Dictionary<String, IComponentSizeLimt>) a).Clear();
        }

        /// <summary>
        /// Returns VariableTagLibraryService from the HMI service container.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVariableTagLibraryService(object a)
        {
            return ((FsServiceContainer) a).VariableTagLibraryService;
        }

        /// <summary>
        /// Empties the string-keyed map of UInt32 values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearUintMap(object a)
        {
            ((Dictionary<String, UInt32>) a).Clear();
        }

        /// <summary>
        /// Reads the static Fs.FontFileService, not the one held by a project service container;
        /// that one comes from GetHmiFontFileService.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontFileService()
        {
            return Fs.FontFileService;
        }

        /// <summary>
        /// Returns DeviceTagLibraryService from the HMI service container.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceTagLibraryService(object a)
        {
            return ((FsServiceContainer) a).DeviceTagLibraryService;
        }

        /// <summary>
        /// Returns AddressLabelService from the HMI service container.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddressLabelService(object a)
        {
            return ((FsServiceContainer) a).AddressLabelService;
        }

        /// <summary>
        /// Returns the FontFileService of a given HMI service container, unlike the static one from
        /// GetFontFileService.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiFontFileService(object a)
        {
            return ((FsServiceContainer) a).FontFileService;
        }

        /// <summary>
        /// Empties the map from Guid to IDevice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearDeviceMap(object a)
        {
            ((Dictionary<Guid, IDevice>) a).Clear();
        }

        /// <summary>
        /// Empties the map from string to IDeviceCoreInfo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearDeviceInfoMap(object a)
        {
            ((Dictionary<String, IDeviceCoreInfo>) a).Clear();
        }

        /// <summary>
        /// Returns WindowService from the HMI service container.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWindowService(object a)
        {
            return ((FsServiceContainer) a).WindowService;
        }

        /// <summary>
        /// Empties the string-to-string map.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearStringMap(object a)
        {
            ((Dictionary<String, String>) a).Clear();
        }

        /// <summary>
        /// Empties the map from string to lists of StringTableEntry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearStringListMap(object a)
        {
            ((Dictionary<String, List<TextLibraryService.TextLibraryService2.StringTableEntry>>) a).Clear();
        }

        /// <summary>
        /// Empties the string-keyed map of WndPrm values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ClearWndPrmMap(object a)
        {
            ((Dictionary<String, WndPrm>) a).Clear();
        }

        /// <summary>
        /// Carries the two values that ExecuteAsync needs, so the macro check can run as a method
        /// call with no arguments.
        /// </summary>
        private sealed class BuildCallContext
        {
            /// <summary>
            /// Collects the results of the macro check; it is passed to Check as is.
            /// </summary>
            public ErrorReporting.RuleContext ruleContext;
            /// <summary>
            /// The sub-controller build whose Services supply the service used for the macro check.
            /// </summary>
            public BuildPipeline.ProjectBuildContext subCpuBuildContext;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal async Task ExecuteAsync()
            {
                // The service from the sub-controller build is cast to IMacroService. A service
                // that does not implement it throws InvalidCastException, and a null one throws
                // NullReferenceException before Check runs. The location passed in starts from an
                // empty Location with the Macro root frame appended. Any exception from Check
                // surfaces from the awaited task.
                await ((Macros.IMacroService) GetProjectFromHost(GetServices(subCpuBuildContext))).Check(ruleContext, (FenviDor.Locating.Location) AppendLocation(new FenviDor.Locating.Location(), FenviDor.Hmi.Locating.RootLocationTable.Macro), true, true);
            }

            /// <summary>
            /// Reads Services from the build context as object; GetProjectFromHost casts it to
            /// HmiServiceContainer.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetServices(object a)
            {
                return ((BuildPipeline.ProjectBuildContext) a).Services;
            }

            /// <summary>
            /// Calls MacroPasswordService on the container and returns its result, which
            /// ExecuteAsync then casts to IMacroService.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetProjectFromHost(object a)
            {
                return ((BuildServices.HmiServiceContainer) a).MacroPasswordService();
            }

            /// <summary>
            /// Calls AppendNew on the location with the given frame and returns its result, which
            /// ExecuteAsync passes to Check.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AppendLocation(object a, object b)
            {
                return ((FenviDor.Locating.Location) a).AppendNew((FenviDor.Locating.LocationFrame) b);
            }
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private partial struct BoolAsyncStateMachine
        {
            /// <summary>
            /// Records where the async bool method resumes after each await.
            /// </summary>
            public int state;
            /// <summary>
            /// Builds the Task&lt;bool&gt; that callers await and completes it with the method's
            /// bool result or its exception.
            /// </summary>
            public System.Runtime.CompilerServices.AsyncTaskMethodBuilder<bool> TaskBuilder;
            /// <summary>
            /// The loader instance that the async method runs for.
            /// </summary>
            public BuildCacheLoader owner;
            /// <summary>
            /// The project file the method works on.
            /// </summary>
            public FileName projectFileName;
            /// <summary>
            /// Progress monitor passed in by the caller.
            /// </summary>
            public IProgressMonitor progressMonitor;
            /// <summary>
            /// Context for the macro check, held so its fields stay set across awaits.
            /// </summary>
            private BuildCallContext context;
            /// <summary>
            /// Callback that receives Error values from the caller's side.
            /// </summary>
            public Action<Error> errorCallback;
            /// <summary>
            /// HMI configuration kept between steps.
            /// </summary>
            private HMIConfig hmiConfig;
            /// <summary>
            /// Metadata manager kept between steps.
            /// </summary>
            private ProjectMetadata.ProjectMetadataManager stepTracker;
            /// <summary>
            /// Analytics feature handle kept across awaits.
            /// </summary>
            private IAnalyticsMonitorTrackedFeature analyticsFeature;
            /// <summary>
            /// Holds a value as object between steps.
            /// </summary>
            private object result;
            /// <summary>
            /// Step counter kept across awaits.
            /// </summary>
            private int step;
            /// <summary>
            /// Build context for a sub-controller.
            /// </summary>
            private BuildPipeline.ProjectBuildContext subCpuContext;
            /// <summary>
            /// Error flag kept across awaits.
            /// </summary>
            private bool hasErrors;
            /// <summary>
            /// Source directory kept across awaits.
            /// </summary>
            private DirectoryName sourceDirectory;
            /// <summary>
            /// Target directory kept across awaits.
            /// </summary>
            private DirectoryName targetDirectory;
            /// <summary>
            /// Holds a pending await on a plain Task so that it survives suspension.
            /// </summary>
            private System.Runtime.CompilerServices.TaskAwaiter voidAwaiter;
            /// <summary>
            /// Holds a pending await on a Task&lt;bool&gt; so that it survives suspension.
            /// </summary>
            private System.Runtime.CompilerServices.TaskAwaiter<bool> boolAwaiter;
            /// <summary>
            /// Holds a pending await on a Task&lt;bool?&gt; so that it survives suspension.
            /// </summary>
            private System.Runtime.CompilerServices.TaskAwaiter<bool?> nullableBoolAwaiter;
            /// <summary>
            /// Holds a pending await on a Task&lt;Task&gt; whose result is itself a task.
            /// </summary>
            private System.Runtime.CompilerServices.TaskAwaiter<Task> taskAwaiter;
        }
    }
}
