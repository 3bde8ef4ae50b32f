/*
 * Forwards calls used in driver packaging, each as a static helper that takes loosely typed object
 * arguments, casts them to the concrete type it needs and makes exactly one call, property read or
 * property write. The targets are file-system services, path providers, WPF dispatching, project
 * and HMI configuration lookups, device, port and keyboard models, account and OPC UA credential
 * models, and a few cleanup calls. None of the helpers reads or writes a field of the class, so
 * they can be called in any order, and chains such as project to HMI info to HMI config rely only
 * on each result being passed into the next helper. A wrong argument type fails with
 * InvalidCastException at the cast, before the target call runs. Every helper is marked
 * NoInlining, so each call keeps its own frame.
 */
using System;

namespace DriverPackaging {
    internal partial class DriverPackager {
        /// <summary>
        /// Casts a to IVariableTagService and passes the guid, the string c, the address type f and
        /// the int g through unchanged, returning the service's int result as is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GenerateTagCsv(object a, System.Guid b, object c, FenviDor.Hmi.Address.AddressType f, int g) { return ((VariableTags.IVariableTagService)a).GenerateVariableTagCsv(b, (string)c, f, g);}
        /// <summary>
        /// Returns true for null and for "", but false for whitespace such as " ", so blank-looking
        /// names still count as present.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsNullOrEmptyString(object a) { return string.IsNullOrEmpty((string)a);}
        /// <summary>
        /// Asks the read-only file-system abstraction about a DirectoryName; DirectoryExistsOnDisk
        /// below checks a raw string through System.IO instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists2(object a, object b) { return ((Torvoto.Services.IReadOnlyFileSystem)a).DirectoryExists((Torvoto.DirectoryName)b);}
        /// <summary>
        /// Copies b to c through the IFileSystem abstraction; the meaning of the flag f is set by
        /// that interface and is passed through untouched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CopyFileOnFileSystem(object a, object b, object c, bool f){((Torvoto.Services.IFileSystem)a).CopyFile((Torvoto.FileName)b, (Torvoto.FileName)c, f);}
        /// <summary>
        /// Path.Combine drops earlier parts when a later part is rooted, so "C:\a", "b", "C:\c"
        /// yields "C:\c"; a null part throws ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombinePathThree(object a, object b, object c) { return System.IO.Path.Combine((string)a, (string)b, (string)c);}
        /// <summary>
        /// Same check as DirectoryExists2, but for a FileName on the read-only abstraction.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool FileExists2(object a, object b) { return ((Torvoto.Services.IReadOnlyFileSystem)a).FileExists((Torvoto.FileName)b);}
        /// <summary>
        /// Calls the CopyFile extension with an IStringParser, the same kind of parser that
        /// GetStringParser returns, together with the flag g.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CopyFileWithParser(object a, object b, object c, object f, bool g){Torvoto.Services.FileSystemExtensionMethods.CopyFile((Torvoto.Services.IFileSystem)a, (Torvoto.FileName)b, (Torvoto.FileName)c, (Torvoto.Services.IStringParser)f, g);}
        /// <summary>
        /// Application.Current is null when the process hosts no WPF Application, and GetDispatcher
        /// would then throw NullReferenceException on it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentApplication() { return System.Windows.Application.Current;}
        /// <summary>
        /// Returns the dispatcher that owns a, which BeginInvokeOnDispatcher needs to queue work on
        /// that object's thread.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDispatcher(object a) { return ((System.Windows.Threading.DispatcherObject)a).Dispatcher;}
        /// <summary>
        /// Queues delegate b with argument array c and returns the DispatcherOperation at once
        /// without waiting for it to run; c must be an object[], not a single value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BeginInvokeOnDispatcher(object a, object b, object c) { return ((System.Windows.Threading.Dispatcher)a).BeginInvoke((System.Delegate)b, (object[])c);}
        /// <summary>
        /// Start of a lookup chain: the current project feeds GetHmiInfo, whose result feeds
        /// GetHmiConfig; a null at any step throws NullReferenceException in the next helper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentProject() { return FenviDor.Project.FsProjectService.CurrentProject;}
        /// <summary>
        /// Reads HMIInfo from an FsProject, normally the value from GetCurrentProject.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiInfo(object a) { return ((FenviDor.Project.FsProject)a).HMIInfo;}
        /// <summary>
        /// Reads HMIConfig from the HMI project info, which GetMaxStructTag and GetHmiConfigName
        /// then read from.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiConfig(object a) { return ((FenviDor.HMIWizard.HMIProjectInfo)a).HMIConfig;}
        /// <summary>
        /// Returns MaxStructTag from the HMI config as a plain int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetMaxStructTag(object a) { return ((FenviDor.HMIWizard.Configurations.HMIConfig)a).MaxStructTag;}
        /// <summary>
        /// Shared BuildService instance, used by InvokeBuildServiceQuery and IsBuildingForSubCpu.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBuildServiceInstance() { return FenviDor.Build.BuildService.Instance;}
        /// <summary>
        /// Returns whatever GetModuleErrors reports on the given build service, typed as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeBuildServiceQuery(object a) { return ((FenviDor.Build.BuildService)a).GetModuleErrors();}
        /// <summary>
        /// Static string parser passed into the parser-taking helpers: CopyFileWithParser,
        /// CreateDirectoryWithParser, CopyDirectoryWithParser and FormatWithParser.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStringParser() { return FenviDor.Fs.StringParser;}
        /// <summary>
        /// Reads the Name of an HMI config, for example to place in a formatted message.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiConfigName(object a) { return ((FenviDor.HMIWizard.Configurations.HMIConfig)a).Name;}
        /// <summary>
        /// Formats string b with the parser a using argument array c; c must be an object[], and a
        /// lone string would fail the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatWithParser(object a, object b, object c) { return Torvoto.Services.ServiceExtensions.Format((Torvoto.Services.IStringParser)a, (string)b, (object[])c);}
        /// <summary>
        /// Records warning text b against location c in the rule context a.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddWarningResult2(object a, object b, object c) { ((ErrorReporting.RuleContext)a).AddWarningResult((string)b, (FenviDor.Locating.Location)c);}
        /// <summary>
        /// Calls RefreshError on the rule context, typically after results have been added through
        /// AddWarningResult2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RefreshErrorResult(object a) {((ErrorReporting.RuleContext)a).RefreshError();}
        /// <summary>
        /// Reads IsUsePrint from a printer model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsPrintEnabled(object a) { return ((FenviDor.Hmi.Models.Device.PrinterModel)a).IsUsePrint;}
        /// <summary>
        /// Returns the shared printer config collection, whose entries expose Driver through
        /// GetPrinterDriver.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrinterConfigCollection() { return FenviDor.HMIWizard.Configurations.PrinterConfigCollection.Instance;}
        /// <summary>
        /// Sets the tab-item frame on a LocationFrames; a null b passes the cast and is stored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyTabItemLocation(object a, object b) { ((LocationState.LocationFrames)a).TabItemLocationFrame = (FenviDor.Locating.TabItemLocationFrame)b;}
        /// <summary>
        /// Same as ApplyTabItemLocation, but for the identity frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyIdentityLocation(object a, object b) { ((LocationState.LocationFrames)a).IdentityLocationFrame = (FenviDor.Locating.IdentityLocationFrame)b;}
        /// <summary>
        /// Returns PathProvider.PrinterDirectory for a; a is not cast here, so the accepted type is
        /// whatever PathProvider defines.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveObject(object a) { return PathUtilities.PathProvider.PrinterDirectory(a);}
        /// <summary>
        /// Creates directory b through the IFileSystem abstraction, using parser c.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CreateDirectoryWithParser(object a, object b, object c){Torvoto.Services.FileSystemExtensionMethods.CreateDirectory((Torvoto.Services.IFileSystem)a, (Torvoto.DirectoryName)b, (Torvoto.Services.IStringParser)c);}
        /// <summary>
        /// Static link directory from PathManager.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLinkDirectory() { return FenviDor.PathManager.LinkDirectory;}
        /// <summary>
        /// Reads Driver from one printer config.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrinterDriver(object a) { return ((FenviDor.HMIWizard.Configurations.PrinterConfig)a).Driver;}
        /// <summary>
        /// Returns PathProvider.EthernetServiceDirectory for a, passed through uncast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveConfigValue(object a) { return PathUtilities.PathProvider.EthernetServiceDirectory(a); }
        /// <summary>
        /// The device configuration service returned here is the a argument of
        /// GetEthernetServicePlcConfiguration2, GetSerialPlcConfiguration2 and
        /// GetSlaveSerialPlcConfiguration2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceConfigurationService() { return FenviDor.Hmi.Services.HmiServices.DeviceConfigurationService;}
        /// <summary>
        /// PLC id of an Ethernet service model, the int key for
        /// GetEthernetServicePlcConfiguration2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetEthernetPlcId(object a) { return ((FenviDor.Hmi.Models.Device.EthernetService.EthernetServiceModel)a).PLCID;}
        /// <summary>
        /// Looks up the Ethernet service PLC configuration for id b; the result's Name is read by
        /// GetDeviceConfigurationName.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEthernetServicePlcConfiguration2(object a, int b) { return ((FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)a).GetEthernetServicePlcConfiguration(b);}
        /// <summary>
        /// Reads Name from any IDeviceConfiguration, Ethernet or serial.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceConfigurationName(object a) { return ((FenviDor.Hmi.Device.Configuration.IDeviceConfiguration)a).Name;}
        /// <summary>
        /// string.Concat treats null as empty, so null and "x" give "x" rather than throwing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b) { return string.Concat((string)a, (string)b);}
        /// <summary>
        /// Four-part Path.Combine, with the same rooted-part rule as CombinePathThree.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombinePathFour(object a, object b, object c, object f) { return System.IO.Path.Combine((string)a, (string)b, (string)c, (string)f);}
        /// <summary>
        /// Returns PathProvider.BinDirectory for a.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveHelperName(object a) { return PathUtilities.PathProvider.BinDirectory(a);}
        /// <summary>
        /// Directory.Exists returns false, without throwing, for null, empty, malformed or
        /// inaccessible paths.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool DirectoryExistsOnDisk(object a) { return System.IO.Directory.Exists((string)a);}
        /// <summary>
        /// Creates every missing parent of a and returns a DirectoryInfo; a directory that already
        /// exists is not an error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDirectoryOnDisk(object a) { return System.IO.Directory.CreateDirectory((string)a);}
        /// <summary>
        /// With b true, the directory and all its contents are removed; with b false, a non-empty
        /// directory throws IOException; a missing directory throws DirectoryNotFoundException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DeleteDirectoryOnDisk(object a, bool b){System.IO.Directory.Delete((string)a, b);}
        /// <summary>
        /// Static library directory from PathManager.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLibDirectory() { return FenviDor.PathManager.LibDirectory;}
        /// <summary>
        /// Joins file name b onto DirectoryName a and returns the combined file name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombineFileName(object a, object b) { return ((Torvoto.DirectoryName)a).CombineFile((string)b);}
        /// <summary>
        /// Reads Dir from a manufacturer config, a string usable with GetFilesInDirectory.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetManufacturerDirectory(object a) { return ((FenviDor.HMIWizard.Configurations.ManufacturerConfig)a).Dir;}
        /// <summary>
        /// Returns full paths of files in a that match pattern b, for example "*.xml", searching
        /// the top directory only; a missing directory throws DirectoryNotFoundException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFilesInDirectory(object a, object b) { return System.IO.Directory.GetFiles((string)a, (string)b);}
        /// <summary>
        /// LastIndexOf returns -1 when b is absent; for "a\b\c.dll" and "\" it returns 3.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int LastIndexOfString(object a, object b) { return ((string)a).LastIndexOf((string)b);}
        /// <summary>
        /// Substring from b: "a\b\c.dll" from 4 gives "c.dll"; passing a -1 straight from
        /// LastIndexOfString throws ArgumentOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SubstringFrom(object a, int b) { return ((string)a).Substring(b);}
        /// <summary>
        /// String == compares ordinal content: two nulls are equal, and null never equals "".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object a, object b) { return (string)a == (string)b;}
        /// <summary>
        /// Loads the whole XML file at path a into memory; malformed XML throws XmlException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LoadXElement(object a) { return System.Xml.Linq.XElement.Load((string)a);}
        /// <summary>
        /// First step of a two-step read: the PLC config's EthernetSetting, whose Exlib
        /// GetEthernetExlibValue returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEthernetSetting(object a) { return ((FenviDor.HMIWizard.Configurations.EthernetPLCConfig)a).EthernetSetting;}
        /// <summary>
        /// Reads Exlib from an EthernetSetting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEthernetExlibValue(object a) { return ((FenviDor.HMIWizard.Configurations.EthernetSetting)a).Exlib;}
        /// <summary>
        /// Current AppDomain, whose BaseDirectory GetAppBaseDirectory reads.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentAppDomain() { return System.AppDomain.CurrentDomain;}
        /// <summary>
        /// Application base directory of the given AppDomain.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAppBaseDirectory(object a) { return ((System.AppDomain)a).BaseDirectory;}
        /// <summary>
        /// File.Exists returns false for null, for directories and for paths it cannot access,
        /// instead of throwing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool FileExistsOnDisk(object a) { return System.IO.File.Exists((string)a);}
        /// <summary>
        /// Combines a string[] in order; a must be an array of strings, and a null element throws
        /// ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombinePathArray(object a) { return System.IO.Path.Combine((string[])a);}
        /// <summary>
        /// Returns the text after the last separator, so "C:\x\y.dll" gives "y.dll", while a path
        /// ending in a separator gives "".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileNameOfPath(object a) { return System.IO.Path.GetFileName((string)a);}
        /// <summary>
        /// Account and password model of an internet PLC model; the helpers down to
        /// SetAccountPassword read and write its fields.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAccountAndPasswordInfo(object a) { return ((FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC.InternetPLCModel)a).AccountAndPasswordInfo;}
        /// <summary>
        /// Reads UseAccountAndPwd from the account model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsUseAccountAndPassword(object a) { return ((FenviDor.Hmi.Models.Data.AccountAndPasswordModel)a).UseAccountAndPwd;}
        /// <summary>
        /// Returns the model's Clone() result, so later writes through SetAccountUserName or
        /// SetAccountPassword can target the copy instead of the source.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CloneAccountAndPassword(object a) { return ((FenviDor.Hmi.Models.Data.AccountAndPasswordModel)a).Clone();}
        /// <summary>
        /// Reads UserName from the account model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAccountUserName(object a) { return ((FenviDor.Hmi.Models.Data.AccountAndPasswordModel)a).UserName;}
        /// <summary>
        /// Passes two strings to AESUtils.AESEncrypt and returns its string result; the role of
        /// each argument is set by AESUtils.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object EncryptAes(object a, object b) { return FenviDor.Utility.AESUtils.AESEncrypt((string)a, (string)b);}
        /// <summary>
        /// Writes string b as UserName on the account model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAccountUserName(object a, object b) { ((FenviDor.Hmi.Models.Data.AccountAndPasswordModel)a).UserName = (string)b;}
        /// <summary>
        /// Reads Password from the account model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAccountPassword(object a) { return ((FenviDor.Hmi.Models.Data.AccountAndPasswordModel)a).Password;}
        /// <summary>
        /// Writes string b as Password on the account model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAccountPassword(object a, object b) { ((FenviDor.Hmi.Models.Data.AccountAndPasswordModel)a).Password = (string)b;}
        /// <summary>
        /// OPC UA client model of an internet PLC, whose LoginCredentialInfo is read next.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUaClientInfo(object a) { return ((FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC.InternetPLCModel)a).UAClientInfo;}
        /// <summary>
        /// Login credential model, read by GetAuthenticationMode and the OPC UA user-name and
        /// password helpers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLoginCredentialInfo(object a) { return ((FenviDor.Hmi.Models.OPCUA.OPCUAClientModel)a).LoginCredentialInfo;}
        /// <summary>
        /// Authentication mode as a raw int; its meaning is set by the credential model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetAuthenticationMode(object a) { return ((FenviDor.Hmi.Models.OPCUA.OPCUALoginCredentialModel)a).Authentication;}
        /// <summary>
        /// Reads IsBuildingForSubCPU from the build service.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBuildingForSubCpu(object a) { return ((FenviDor.Build.BuildService)a).IsBuildingForSubCPU;}
        /// <summary>
        /// Reads UserName from the OPC UA credential model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOpcUaUserName(object a) { return ((FenviDor.Hmi.Models.OPCUA.OPCUALoginCredentialModel)a).UserName;}
        /// <summary>
        /// Writes string b as the OPC UA user name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetOpcUaUserName(object a, object b) { ((FenviDor.Hmi.Models.OPCUA.OPCUALoginCredentialModel)a).UserName = (string)b;}
        /// <summary>
        /// Reads the OPC UA password.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOpcUaPassword(object a) { return ((FenviDor.Hmi.Models.OPCUA.OPCUALoginCredentialModel)a).Password;}
        /// <summary>
        /// Writes string b as the OPC UA password.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetOpcUaPassword(object a, object b) { ((FenviDor.Hmi.Models.OPCUA.OPCUALoginCredentialModel)a).Password = (string)b;}
        /// <summary>
        /// Reads IsUsed from a port model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsPortUsed(object a) { return ((FenviDor.Hmi.Models.Device.PortModel)a).IsUsed;}
        /// <summary>
        /// Mode of the port as a ModeType.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.ModeType GetPortMode(object a) { return ((FenviDor.Hmi.Models.Device.PortModel)a).Mode;}
        /// <summary>
        /// Returns PathProvider.SerialDeviceDirectory for a.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveSystemValue(object a) { return PathUtilities.PathProvider.SerialDeviceDirectory(a);}
        /// <summary>
        /// PLC id of a port, the int key for GetSerialPlcConfiguration2 and
        /// GetSlaveSerialPlcConfiguration2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPortPlcId(object a) { return ((FenviDor.Hmi.Models.Device.PortModel)a).PLCID;}
        /// <summary>
        /// Serial PLC configuration for id b from the device configuration service.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSerialPlcConfiguration2(object a, int b) { return ((FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)a).GetSerialPlcConfiguration(b);}
        /// <summary>
        /// Reads PortID from a port model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPortId3(object a) { return ((FenviDor.Hmi.Models.Device.PortModel)a).PortID;}
        /// <summary>
        /// Passes int a and object b to SetComPortLocation unchanged and in that order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ForwardHelperCall(int a, object b) { SetComPortLocation(a, b); }
        /// <summary>
        /// Returns PathProvider.SerialServiceDirectoryAlt for a.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveHelperObject(object a) { return PathUtilities.PathProvider.SerialServiceDirectoryAlt(a);}
        /// <summary>
        /// Slave serial PLC configuration for id b.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSlaveSerialPlcConfiguration2(object a, int b) { return ((FenviDor.Hmi.Device.Configuration.IDeviceConfigurationService)a).GetSlaveSerialPlcConfiguration(b); }
        /// <summary>
        /// Resolves a metadata token to a RuntimeTypeHandle through MetadataTokenResolver;
        /// GetTypeFromHandle then turns it into a Type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandleFromToken(int token){ return MetadataResolution.MetadataTokenResolver.GetTypeHandle(token);}
        /// <summary>
        /// Type.GetTypeFromHandle returns null for a default handle.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle a){ return System.Type.GetTypeFromHandle(a);}
        /// <summary>
        /// Reads UploadIsEnabled from the global config model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsUploadEnabled(object a){ return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)a).UploadIsEnabled;}
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDecompileEnabled(object a){ return ((FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel)a).DecompileIsEnabled;}
        /// <summary>
        /// Returns PathProvider.UploadDirectory for a.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveGlobalValue(object a) { return PathUtilities.PathProvider.UploadDirectory(a);}
        /// <summary>
        /// Deletes directory b through the IFileSystem abstraction; the flag c is passed through as
        /// the interface defines it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DeleteDirectoryFromFileSystem(object a, object b, bool c) { ((Torvoto.Services.IFileSystem)a).DeleteDirectory((Torvoto.DirectoryName)b, c);}
        /// <summary>
        /// Port type of a keyboard model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.KeyboardPortType GetKeyboardPortType(object a) { return ((FenviDor.Hmi.Models.Device.KeyboardModel)a).PortType;}
        /// <summary>
        /// Reads IsUseKeyBoard from a keyboard model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsKeyboardUsed(object a) { return ((FenviDor.Hmi.Models.Device.KeyboardModel)a).IsUseKeyBoard;}
        /// <summary>
        /// Returns PathProvider.SerialServiceDirectory for a.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveKeyboardValue(object a) { return PathUtilities.PathProvider.SerialServiceDirectory(a);}
        /// <summary>
        /// DriverName from a keyboard config; GetKeyboardModelDriverName reads the same-named
        /// property on the keyboard model instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetKeyboardDriverName(object a) { return ((FenviDor.HMIWizard.Configurations.KeyboardConfig)a).DriverName;}
        /// <summary>
        /// COM port string of a keyboard model, such as "COM12".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetKeyboardComPort(object a) { return ((FenviDor.Hmi.Models.Device.KeyboardModel)a).ComPort;}
        /// <summary>
        /// Length of string a; a null a throws NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object a) { return ((string)a).Length;}
        /// <summary>
        /// Substring of c characters from b: "COM12" from 3 for 2 gives "12"; running past the end
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SubstringRange(object a, int b, int c) { return ((string)a).Substring(b, c);}
        /// <summary>
        /// int.Parse uses the current culture: "12" gives 12, "" or "12a" throws FormatException, a
        /// value above int.MaxValue throws OverflowException, and null throws
        /// ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ParseInt(object a) { return int.Parse((string)a); }
        /// <summary>
        /// Reads DriverName from the keyboard model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetKeyboardModelDriverName(object a) { return ((FenviDor.Hmi.Models.Device.KeyboardModel)a).DriverName;}
        /// <summary>
        /// Three-part string.Concat, with nulls treated as empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatThreeStrings(object a, object b, object c) { return string.Concat((string)a, (string)b, (string)c);}
        /// <summary>
        /// Creates directory b through IFileSystem, without a parser.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CreateDirectoryOnFileSystem(object a, object b){((Torvoto.Services.IFileSystem)a).CreateDirectory((Torvoto.DirectoryName)b);}
        /// <summary>
        /// Copies directory b to c through the extension method with parser f, passing string g
        /// through as is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CopyDirectoryWithParser(object a, object b, object c, object f, object g) { Torvoto.Services.FileSystemExtensionMethods.CopyDirectory((Torvoto.Services.IFileSystem)a, (Torvoto.DirectoryName)b, (Torvoto.DirectoryName)c, (Torvoto.Services.IStringParser)f, (string)g);}
        /// <summary>
        /// Returns the bool from ProjectChangeDetector.ResetOrderIdChanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsServiceReady() { return BuildMetadataChanges.ProjectChangeDetector.ResetOrderIdChanged();}
        /// <summary>
        /// Shared project config cache instance, which ResetInstance clears.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSharedInstance() { return ConfigurationCache.ProjectConfigCache.GetInstance();}
        /// <summary>
        /// Calls Reset on the project config cache.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResetInstance(object a) { ((ConfigurationCache.ProjectConfigCache)a).Reset();}
        /// <summary>
        /// Forces a blocking collection of all generations; its cost grows with heap size.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CollectGarbage() { System.GC.Collect();}
    }
}
