/*
 * Static helpers that let the rest of DriverPackager read project, device, product and build-mode
 * state and empty its lookup tables without naming those types. Getters either read a static
 * accessor (FsProjectService, Fs, HmiServices, BuildModeTypeDAL) or read one property from an
 * object the caller passes in, so they can be chained: one helper returns a project or service
 * container, and the next reads from it. The Clear helpers each empty one collection owned by the
 * caller; they share no state and need no call order. Enumeration is split into AdvanceEnumerator
 * and DisposeResource, so the caller stays responsible for disposing.
 */
using FenviDor;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using FenviDor.Cache;
using FenviDor.DAL;
using FenviDor.Hmi.Services;
using System.Threading;
using Torvoto.Services;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.DBModel;
using FontItems;
using TextLibraryService;

namespace DriverPackaging {

    internal partial class DriverPackager {
        /// <summary>
        /// Every helper here takes and returns object and casts inside, so a caller never names the
        /// Torvoto types; a wrong runtime type throws InvalidCastException at the cast, not at the
        /// call site. NoInlining keeps each helper a distinct call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentHmiInfo() {
            // Reads the current HMI info through a static call on each invocation; nothing is
            // cached here, so repeated calls see whatever FsProjectService holds at that moment.
            return FsProjectService.GetCurrentHMIInfo();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHmiConfig2(object projectInfo) {
            // A null argument passes the cast, since casting null to a reference type succeeds,
            // and then throws NullReferenceException on the property read; the same holds for
            // every getter that takes an object.
            return ((HMIProjectInfo)projectInfo).HMIConfig;
        }
        /// <summary>
        /// The argument must be a Collection&lt;SubCPU&gt; or a subclass of it; a
        /// List&lt;SubCPU&gt; is not a Collection&lt;SubCPU&gt; and fails the cast. An empty
        /// collection gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSubCpuCount(object subCpus) {
            return ((Collection<SubCPU>)subCpus).Count;
        }
        /// <summary>
        /// IsBuildModeChecked and GetBuildModeType each query BuildModeTypeDAL afresh, so a caller
        /// needing both values makes two separate reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsBuildModeChecked() {
            return BuildModeTypeDAL.GetBuildModeChecked();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProductInformation() {
            return Fs.ProductInformation;
        }
        /// <summary>
        /// Pairs with GetProductInformation: pass its result here to get the OEM name, which comes
        /// back untyped and must be cast before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOemName(object productInformation) {
            return ((IProductInformation)productInformation).OemName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBuildModeType() {
            return BuildModeTypeDAL.GetBuildModeTypeInfo();
        }
        /// <summary>
        /// The message is handed to ILoggingService.Error as object without a cast, so any value,
        /// string or not, reaches the logger unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogError(object loggingService, object message) {
            ((ILoggingService)loggingService).Error(message);
        }
        /// <summary>
        /// The generic argument is part of the type: a ModelBase over a project type other than
        /// FsProject fails this cast, even though it exposes a ProjectContext of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProjectContext(object model) {
            return ((ModelBase<FsProject>)model).ProjectContext;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHmiProjectServices(object project) {
            return ((IHmiProject)project).Services;
        }
        /// <summary>
        /// GetHmiProjectServices takes the project as IHmiProject while this helper takes it as
        /// FsProject; one object serves both only if it is both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProjectDirectory(object project) {
            return ((FsProject)project).ProjectDirectory;
        }
        /// <summary>
        /// Blocks the calling thread. A value of 0 gives up the rest of the time slice, -1 waits
        /// forever, and any other negative value throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Pause(int milliseconds) {
            Thread.Sleep(milliseconds);
        }
        /// <summary>
        /// string.Concat treats a null part as empty, so ("a", null, "b", "c") gives "abc".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second, object third, object fourth) {
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }
        /// <summary>
        /// Dictionary.Clear removes every entry but keeps the allocated capacity, and clearing a
        /// map that is already empty does nothing; this applies to each Clear helper below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearWindowsInfoMap(object map) {
            ((Dictionary<string, WindowsInfo>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddCacheEntry(object cacheManager, object key, object cacheObject) {
            ((CacheManager)cacheManager).AddCache((string)key, (ICacheObject)cacheObject);
        }
        /// <summary>
        /// Dictionary&lt;string, int?&gt; and Dictionary&lt;string, uint&gt; (see ClearUintMap) are
        /// distinct types, so each table has to go to its own helper; passing one to the other's
        /// helper throws at the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearOptionalIntTable(object map) {
            ((Dictionary<string, int?>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHmiProjectService() {
            return HmiServices.ProjectService;
        }
        /// <summary>
        /// Reads CurrentProject at call time; the argument has to implement IHmiProjectService,
        /// which is the interface this helper expects the result of GetHmiProjectService to
        /// satisfy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentProject(object projectService) {
            return ((IHmiProjectService)projectService).CurrentProject;
        }
        /// <summary>
        /// The FsServiceContainer getters here (device, variable tag library, device tag library,
        /// address label, font file, window) each read one property from a container, so a single
        /// container object can feed all of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceService(object services) {
            return ((FsServiceContainer)services).DeviceService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearGuidStringMap(object map) {
            ((Dictionary<Guid, string>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearVariableTagItemMap(object map) {
            ((Dictionary<Guid, List<VariableTagItemData>>)map).Clear();
        }
        /// <summary>
        /// A device has two identifiers. Id is a Guid, read here, and DeviceId is an int, read by
        /// GetDeviceNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetDeviceGuid(object deviceInfo) {
            return ((IDeviceCoreInfo)deviceInfo).Id;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDeviceNumber(object deviceInfo) {
            return ((IDeviceCoreInfo)deviceInfo).DeviceId;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DeviceType GetDeviceType(object deviceInfo) {
            return ((IDeviceCoreInfo)deviceInfo).DeviceType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceAlias(object deviceInfo) {
            return ((IDeviceCoreInfo)deviceInfo).DeviceAlias;
        }
        /// <summary>
        /// Current is meaningful only after MoveNext has returned true; false means the sequence is
        /// exhausted. The enumerator is released separately through DisposeResource.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AdvanceEnumerator(object enumerator) {
            return ((IEnumerator)enumerator).MoveNext();
        }
        /// <summary>
        /// Any object that does not implement IDisposable fails the cast, and there is no null
        /// check before Dispose is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeResource(object resource) {
            ((IDisposable)resource).Dispose();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearGuidOptionalIntMap(object map) {
            ((Dictionary<Guid, int?>)map).Clear();
        }
        /// <summary>
        /// Removes the list's elements; as with the dictionaries, Capacity stays unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearIntList(object list) {
            ((List<int>)list).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearIntIntMap(object map) {
            ((Dictionary<int, int>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearGraphicPositionMap(object map) {
            ((Dictionary<Guid, GraphicPosition>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearTagStateModelMap(object map) {
            ((Dictionary<string, ITagStateModel>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearTagLanguageTextMap(object map) {
            ((Dictionary<string, ITagLanguageTextModel>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearTextStructMap(object map) {
            ((Dictionary<string, TStr>)map).Clear();
        }
        /// <summary>
        /// The value type must be exactly IEnumerable&lt;FontText&gt;; a map whose values are
        /// declared as List&lt;FontText&gt; is a different Dictionary type and fails this cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearEnumerableLookup(object map) {
            ((Dictionary<string, IEnumerable<FontText>>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearComponentSizeLimits(object map) {
            ((Dictionary<string, IComponentSizeLimt>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariableTagLibraryService(object services) {
            return ((FsServiceContainer)services).VariableTagLibraryService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearUintMap(object map) {
            ((Dictionary<string, uint>)map).Clear();
        }
        /// <summary>
        /// Reads the font file service from the static Fs, unlike GetFontFileService, which reads
        /// it from a container passed in; nothing here ties the two results together.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGlobalFontFileService() {
            return Fs.FontFileService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceTagLibraryService(object services) {
            return ((FsServiceContainer)services).DeviceTagLibraryService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddressLabelService(object services) {
            return ((FsServiceContainer)services).AddressLabelService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFontFileService(object services) {
            return ((FsServiceContainer)services).FontFileService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearDeviceMap(object map) {
            ((Dictionary<Guid, IDevice>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearDeviceInfoMap(object map) {
            ((Dictionary<string, IDeviceCoreInfo>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindowService(object services) {
            return ((FsServiceContainer)services).WindowService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearStringMap(object map) {
            ((Dictionary<string, string>)map).Clear();
        }
        /// <summary>
        /// The value type is a List of the StringTableEntry nested in TextLibraryService2, and the
        /// cast must match that nested type exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearStringListMap(object map) {
            ((Dictionary<string, List<TextLibraryService2.StringTableEntry>>)map).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearWndPrmMap(object map) {
            ((Dictionary<string, WndPrm>)map).Clear();
        }
    }
}
