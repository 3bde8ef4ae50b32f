/*
 * Static forwarding helpers: each takes loosely typed object arguments, casts them to the type the
 * target API expects, makes one call and hands back the result, boxed as object when it is a
 * reference. A caller builds a chain by feeding one helper's result into the next:
 * GetCurrentProject, GetProjectHmiInfo, GetHmiConfig, then GetMaxStructTag; or
 * GetCurrentApplication, GetDispatcher, then BeginDispatcherInvoke. The class holds no state of
 * its own; shared state comes from global singletons such as BuildService.Instance,
 * PrinterConfigCollection.Instance and FsProjectService.CurrentProject. An argument of the wrong
 * runtime type fails at the cast with InvalidCastException, not inside the target. Every helper is
 * marked NoInlining, so each stays a separate call frame.
 */
using global::System;
using global::System.IO;
using global::System.Runtime.CompilerServices;
using global::System.Windows;
using global::System.Windows.Threading;
using global::System.Xml;
using global::System.Xml.Linq;
using global::Torvoto;
using global::Torvoto.Services;
using global::FenviDor;
using global::FenviDor.Build;
using global::FenviDor.Hmi.Address;
using global::FenviDor.Hmi.Device;
using global::FenviDor.Hmi.Device.Configuration;
using global::FenviDor.Hmi.Models.Configurations.GlobalConfig;
using global::FenviDor.Hmi.Models.Data;
using global::FenviDor.Hmi.Models.Device;
using global::FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using global::FenviDor.Hmi.Models.Device.EthernetService;
using global::FenviDor.Hmi.Models.OPCUA;
using global::FenviDor.Hmi.Services;
using global::FenviDor.HMIWizard;
using global::FenviDor.HMIWizard.Configurations;
using global::FenviDor.Locating;
using global::FenviDor.Project;
using global::FenviDor.Services;
using global::FenviDor.Utility;

namespace BuildCacheTasks
{
	internal partial class BuildCacheLoader
	{
		/// <summary>
		/// Casts the first argument to ControlSource and the third to string, where a null
		/// reference stays null. The Guid, address type and int pass through unchanged, and the
		/// callee's int is returned as is.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int InvokeGenerateVariableTagCsv(object a, Guid b, object c, AddressType f, int g) { return ((kcgt134uLF2iu1nIswP.ControlSource)a).GenerateVariableTagCsv(b, (string)c, f, g); }
		/// <summary>
		/// A null argument casts to a null string, and string.IsNullOrEmpty is true for both null
		/// and "". This gives callers one test for both cases. A non-string object still throws at
		/// the cast instead of returning false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsNullOrEmptyString(object a) { return string.IsNullOrEmpty((string)a); }
		/// <summary>
		/// Goes through the project's IReadOnlyFileSystem with a typed DirectoryName.
		/// IsExistingDirectory further down queries System.IO directly with a raw string, so the
		/// two can disagree if the abstraction maps paths differently.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool InvokeDirectoryExists(object a, object b) { return ((IReadOnlyFileSystem)a).DirectoryExists((DirectoryName)b); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeCopyFile(object a, object b, object c, bool f) { ((IFileSystem)a).CopyFile((FileName)b, (FileName)c, f); }
		/// <summary>
		/// Path.Combine drops every earlier segment when a later one is rooted. For example,
		/// Combine("C:\\a", "b", "C:\\c") yields "C:\\c". A null segment throws
		/// ArgumentNullException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombinePathsThree(object a, object b, object c) { return Path.Combine((string)a, (string)b, (string)c); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool InvokeFileExists(object a, object b) { return ((IReadOnlyFileSystem)a).FileExists((FileName)b); }
		/// <summary>
		/// This overload of CopyFile also takes an IStringParser, such as the one from
		/// GetStringParserService, so the callee gets a parser alongside both file names.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CopyFileWithParser(object a, object b, object c, object f, bool g) { FileSystemExtensionMethods.CopyFile((IFileSystem)a, (FileName)b, (FileName)c, (IStringParser)f, g); }
		/// <summary>
		/// Application.Current is null when no WPF Application object exists in the process.
		/// GetDispatcher would then fail when it reads Dispatcher through the null reference.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentApplication() { return Application.Current; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDispatcher(object a) { return ((DispatcherObject)a).Dispatcher; }
		/// <summary>
		/// BeginInvoke queues the delegate on the dispatcher's thread and returns a
		/// DispatcherOperation at once, before the delegate runs. The object array is used as the
		/// delegate's argument list, so its length and element types must match the delegate's
		/// parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BeginDispatcherInvoke(object a, object b, object c) { return ((Dispatcher)a).BeginInvoke((Delegate)b, (object[])c); }
		/// <summary>
		/// First step of the chain project, HMIInfo, HMIConfig; a null at any step makes the next
		/// getter throw when it dereferences it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentProject() { return FsProjectService.CurrentProject; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetProjectHmiInfo(object a) { return ((FsProject)a).HMIInfo; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHmiConfig(object a) { return ((HMIProjectInfo)a).HMIConfig; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMaxStructTag(object a) { return ((HMIConfig)a).MaxStructTag; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBuildServiceInstance() { return BuildService.Instance; }
		/// <summary>
		/// Reads the HMI services from the BuildService object passed in, normally the one returned
		/// by GetBuildServiceInstance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBuildServiceContext(object a) { return ((BuildService)a).GetHmiServices(); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStringParserService() { return Fs.StringParser; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHmiConfigName(object a) { return ((HMIConfig)a).Name; }
		/// <summary>
		/// Forwards the template and its argument array to the Format extension on IStringParser,
		/// which returns the formatted string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FormatWithParser(object a, object b, object c) { return ServiceExtensions.Format((IStringParser)a, (string)b, (object[])c); }
		/// <summary>
		/// Adds one warning message tied to a Location to the rule-error context. RefreshErrors is
		/// a separate call on the same context object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddWarningResult3(object a, object b, object c) { ((RuleErrors.RuleErrorContext)a).AddWarningResult((string)b, (Location)c); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RefreshErrors(object a) { ((RuleErrors.RuleErrorContext)a).RefreshError(); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsPrintUsed(object a) { return ((PrinterModel)a).IsUsePrint; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPrinterConfigInstance() { return PrinterConfigCollection.Instance; }
		/// <summary>
		/// Both visitors hand a location frame to the same exception object; the tab-item frame and
		/// the identity frame each go to their own method on it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void VisitTabItemLocation(object a, object b) { ((BuildErrors.LocatedBuildException)a).F147ycQrkZ((TabItemLocationFrame)b); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void VisitIdentityLocation(object a, object b) { ((BuildErrors.LocatedBuildException)a).Hid7ELL9gi((IdentityLocationFrame)b); }
		/// <summary>
		/// ResolveHelperA through ResolveHelperG each pass their single argument uncast to a
		/// different member of Converters4.PathResolver and return its result untouched, so any
		/// type check is left to that member.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveHelperA(object a) { return Converters4.PathResolver.ocV0f9eJhs(a); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CreateDirectoryWithParser(object a, object b, object c) { FileSystemExtensionMethods.CreateDirectory((IFileSystem)a, (DirectoryName)b, (IStringParser)c); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLinkDirectory() { return PathManager.LinkDirectory; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPrinterDriver(object a) { return ((PrinterConfig)a).Driver; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveHelperB(object a) { return Converters4.PathResolver.MZW0Bxgee6(a); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDeviceConfigurationService() { return HmiServices.DeviceConfigurationService; }
		/// <summary>
		/// The PLCID read from an Ethernet service model is the key GetEthernetServicePlcConfig
		/// expects, and GetDeviceConfigName reads the Name of the configuration that call returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetEthernetPlcId(object a) { return ((EthernetServiceModel)a).PLCID; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEthernetServicePlcConfig(object a, int b) { return ((IDeviceConfigurationService)a).GetEthernetServicePlcConfiguration(b); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDeviceConfigName(object a) { return ((IDeviceConfiguration)a).Name; }
		/// <summary>
		/// string.Concat treats a null argument as empty, so ConcatTwoStrings(null, "x") gives "x"
		/// rather than throwing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatTwoStrings(object a, object b) { return string.Concat((string)a, (string)b); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombinePathsFour(object a, object b, object c, object f) { return Path.Combine((string)a, (string)b, (string)c, (string)f); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveHelperC(object a) { return Converters4.PathResolver.NH409IKMhC(a); }
		/// <summary>
		/// Directory.Exists returns false instead of throwing for a null, empty or malformed path,
		/// and also when the caller cannot access the directory.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsExistingDirectory(object a) { return Directory.Exists((string)a); }
		/// <summary>
		/// Directory.CreateDirectory also creates any missing parent folders. It does not fail if
		/// the directory already exists, and it returns the DirectoryInfo boxed as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDirectoryAndGet(object a) { return Directory.CreateDirectory((string)a); }
		/// <summary>
		/// With the flag false, Directory.Delete throws IOException on a directory that is not
		/// empty; with true it removes all contents first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DeleteDirectory3(object a, bool b) { Directory.Delete((string)a, b); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLibDirectory() { return PathManager.LibDirectory; }
		/// <summary>
		/// Builds a typed file name by joining a string onto a DirectoryName, for example one from
		/// GetLibDirectory or GetLinkDirectory.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombineFileName(object a, object b) { return ((DirectoryName)a).CombineFile((string)b); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetManufacturerDir(object a) { return ((ManufacturerConfig)a).Dir; }
		/// <summary>
		/// The second argument is a search pattern such as "*.xml". The result is a string array of
		/// full paths, boxed as object. A missing directory throws DirectoryNotFoundException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFilesInDirectory(object a, object b) { return Directory.GetFiles((string)a, (string)b); }
		/// <summary>
		/// LastIndexOf(string) compares with the current culture and returns -1 when the substring
		/// is absent. For example, LastIndexOf("a.b.c", ".") is 3, and SubstringFrom("a.b.c", 3)
		/// then gives ".c". Passing -1 on to SubstringFrom throws ArgumentOutOfRangeException, so
		/// callers must check for it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int LastIndexOfString(object a, object b) { return ((string)a).LastIndexOf((string)b); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SubstringFrom(object a, int b) { return ((string)a).Substring(b); }
		/// <summary>
		/// String == compares values ordinally, and two nulls count as equal.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringsEqual(object a, object b) { return (string)a == (string)b; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LoadXElement(object a)
		{
			// DTDs in the file are parsed instead of rejected; the default Prohibit setting would
			// throw on a DOCTYPE. With XmlResolver null, no external DTD or entity is fetched.
			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
			using (XmlReader reader = XmlReader.Create((string)a, settings))
			{
				// XElement.Load reads the whole tree into memory before the using block disposes
				// the reader, so the returned element does not depend on the closed file.
				return XElement.Load(reader);
			}
		}
		/// <summary>
		/// Reads an Ethernet PLC configuration's EthernetSetting; GetExlibSetting then reads Exlib
		/// from that setting.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEthernetSetting(object a) { return ((EthernetPLCConfig)a).EthernetSetting; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExlibSetting(object a) { return ((EthernetSetting)a).Exlib; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentAppDomain() { return AppDomain.CurrentDomain; }
		/// <summary>
		/// Gives the application domain's base directory, the folder the process probes for its
		/// assemblies.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAppBaseDirectory(object a) { return ((AppDomain)a).BaseDirectory; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsExistingFile(object a) { return File.Exists((string)a); }
		/// <summary>
		/// Path.Combine over an array throws ArgumentNullException if the array or any element is
		/// null, and drops earlier elements when a later one is rooted.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombinePathArray(object a) { return Path.Combine((string[])a); }
		/// <summary>
		/// Returns the text after the last directory separator: "C:\\x\\y.dll" gives "y.dll", and a
		/// path ending in a separator gives "".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileNameOnly(object a) { return Path.GetFileName((string)a); }
		/// <summary>
		/// The account getters and setters each take one field, so a caller can read a plain value,
		/// pass it through EncryptAes and write the result back, on the model itself or on a copy
		/// made by CloneAccountModel.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAccountAndPassword(object a) { return ((InternetPLCModel)a).AccountAndPasswordInfo; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool UsesAccountAndPassword(object a) { return ((AccountAndPasswordModel)a).UseAccountAndPwd; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CloneAccountModel(object a) { return ((AccountAndPasswordModel)a).Clone(); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAccountUserName(object a) { return ((AccountAndPasswordModel)a).UserName; }
		/// <summary>
		/// Both strings go to AESUtils.AESEncrypt in the order received, and the returned string is
		/// passed back unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object EncryptAes(object a, object b) { return AESUtils.AESEncrypt((string)a, (string)b); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAccountUserName(object a, object b) { ((AccountAndPasswordModel)a).UserName = (string)b; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAccountPassword(object a) { return ((AccountAndPasswordModel)a).Password; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAccountPassword(object a, object b) { ((AccountAndPasswordModel)a).Password = (string)b; }
		/// <summary>
		/// The OPC UA path runs InternetPLCModel, UAClientInfo, LoginCredentialInfo; the user name
		/// and password there have the same per-field get and set shape as the account model.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUaClientInfo(object a) { return ((InternetPLCModel)a).UAClientInfo; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLoginCredential(object a) { return ((OPCUAClientModel)a).LoginCredentialInfo; }
		/// <summary>
		/// Authentication is returned as a raw int with no mapping here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetAuthentication(object a) { return ((OPCUALoginCredentialModel)a).Authentication; }
		/// <summary>
		/// Reads the IsBuildingForSubCPU flag from the BuildService object passed in.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsBuildingForSubCpu(object a) { return ((BuildService)a).IsBuildingForSubCPU; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLoginUserName(object a) { return ((OPCUALoginCredentialModel)a).UserName; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLoginUserName(object a, object b) { ((OPCUALoginCredentialModel)a).UserName = (string)b; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLoginPassword(object a) { return ((OPCUALoginCredentialModel)a).Password; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetLoginPassword(object a, object b) { ((OPCUALoginCredentialModel)a).Password = (string)b; }
		/// <summary>
		/// The port helpers read one field each from a PortModel. Its PLCID is the key for
		/// GetSerialPlcConfig and GetSlaveSerialPlcConfig, which both query the same
		/// device-configuration service.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsPortUsed(object a) { return ((PortModel)a).IsUsed; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ModeType GetPortMode(object a) { return ((PortModel)a).Mode; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveHelperD(object a) { return Converters4.PathResolver.ie70UpfA0n(a); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetPortPlcId(object a) { return ((PortModel)a).PLCID; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSerialPlcConfig(object a, int b) { return ((IDeviceConfigurationService)a).GetSerialPlcConfiguration(b); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetPortId4(object a) { return ((PortModel)a).PortID; }
		/// <summary>
		/// Forwards to SetComPortLocation, a static member of this partial class, keeping the int
		/// as the first argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeHelperVoid(int a, object b) { SetComPortLocation(a, b); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveHelperE(object a) { return Converters4.PathResolver.MCq04pu0Qc(a); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSlaveSerialPlcConfig(object a, int b) { return ((IDeviceConfigurationService)a).GetSlaveSerialPlcConfiguration(b); }
		/// <summary>
		/// Two steps: a metadata token is first resolved to a RuntimeTypeHandle, and
		/// GetTypeFromHandle then turns that handle into a Type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle GetTypeHandleFromToken(int token) { return RuntimeTokens.TypeHandleResolver.zM64e2OP6Hf39(token); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type GetTypeFromHandle(RuntimeTypeHandle a) { return Type.GetTypeFromHandle(a); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUploadEnabled(object a) { return ((GlobalConfigModel)a).UploadIsEnabled; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDecompileEnabled(object a) { return ((GlobalConfigModel)a).DecompileIsEnabled; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveHelperF(object a) { return Converters4.PathResolver.fV40gOhRCO(a); }
		/// <summary>
		/// Removes a directory through the project's IFileSystem, passing the flag straight to
		/// DeleteDirectory.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DeleteDirectoryWithFlag(object a, object b, bool c) { ((IFileSystem)a).DeleteDirectory((DirectoryName)b, c); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static KeyboardPortType GetKeyboardPortType(object a) { return ((KeyboardModel)a).PortType; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsKeyboardUsed(object a) { return ((KeyboardModel)a).IsUseKeyBoard; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveHelperG(object a) { return Converters4.PathResolver.ttZ0Qxvw0w(a); }
		/// <summary>
		/// DriverName is read from two sources: KeyboardConfig here and KeyboardModel in
		/// GetKeyboardModelDriverName.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetKeyboardDriverName(object a) { return ((KeyboardConfig)a).DriverName; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetKeyboardComPort(object a) { return ((KeyboardModel)a).ComPort; }
		/// <summary>
		/// The length and range-substring helpers can cut a number out of a string. For example,
		/// for "COM3", SubstringRange(s, 3, GetStringLength(s) - 3) gives "3".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetStringLength(object a) { return ((string)a).Length; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SubstringRange(object a, int b, int c) { return ((string)a).Substring(b, c); }
		/// <summary>
		/// int.Parse uses the current culture. It throws ArgumentNullException on null,
		/// FormatException on text that is not a number, and OverflowException outside the int
		/// range.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ParseInt(object a) { return int.Parse((string)a); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetKeyboardModelDriverName(object a) { return ((KeyboardModel)a).DriverName; }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatThreeStrings(object a, object b, object c) { return string.Concat((string)a, (string)b, (string)c); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CreateDirectoryAt(object a, object b) { ((IFileSystem)a).CreateDirectory((DirectoryName)b); }
		/// <summary>
		/// Copies a directory through the IStringParser overload of CopyDirectory, passing the last
		/// string unchanged to the callee.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CopyDirectoryWithParser(object a, object b, object c, object f, object g) { FileSystemExtensionMethods.CopyDirectory((IFileSystem)a, (DirectoryName)b, (DirectoryName)c, (IStringParser)f, (string)g); }
		/// <summary>
		/// Returns whatever bool ResetSwitchOrderCache yields, so any side effect of that call
		/// happens each time this check runs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsEnabledByBridge() { return BuildCache.BuildCacheChecker.ResetSwitchOrderCache(); }
		/// <summary>
		/// Instance() is a method call, and ResetService then calls Reset on the object it returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServiceInstance() { return ConfigurationLoading.ProjectConfigStore.Instance(); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResetService(object a) { ((ConfigurationLoading.ProjectConfigStore)a).Reset(); }
		/// <summary>
		/// GC.Collect() forces an immediate, blocking collection of all generations on the calling
		/// thread.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CollectGarbage() { GC.Collect(); }
	}
}
