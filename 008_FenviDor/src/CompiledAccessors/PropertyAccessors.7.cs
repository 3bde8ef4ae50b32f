/*
 * Provides small static stubs, each doing one cast-and-access step on an object argument: reading
 * a model property, calling a library or service method, or writing a string property. Because
 * their results and inputs line up, they chain: GetCurrentAppDomain feeds ReadBaseDirectory and
 * the path helpers, and ReadTableRows feeds ReadCollectionCount, ReadRowAt and ReadRowField. Three
 * nested classes keep state for predicates and key selectors: DelegateCache holds a shared
 * Instance and delegate fields, while OperationRecordFilter and KeySelectionState compare
 * candidates against fields that must be assigned first. Each nested type makes the same two
 * bootstrap calls from its static and instance constructors. Every method is marked NoInlining, so
 * the JIT keeps it as a separate call.
 */
using System;
using ICSharpCode.Core;
using System.IO;
using Torvoto;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Device;
using FenviDor.DAL;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Device;
using FenviDor.Payment;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Hmi.Components;
using FenviDor.Model;
using FenviDor.Models.HMI;
using System.Data;
using FenviDor.Utility;

namespace CompiledAccessors {
	internal partial class PropertyAccessors {
	/// <summary>
	/// The argument must be a GlobalConfigModel: another type throws InvalidCastException, and null
	/// throws NullReferenceException at the property access, as with every cast-and-read stub here.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool ReadBuzzGrade(object a) { return ((GlobalConfigModel)a).IsBuzzGrade; }

	/// <summary>
	/// Returns the enum directly, so unlike the object-returning readers no boxing takes place.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static DisplayType ReadDisplayType(object a) { return ((LocalConnectionModel)a).DisplayType; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static ExtendedPropertyPublicWindowPositionType ReadPublicWindowPosition(object a) { return ((ExtendedPropertyModel)a).PublicWindowPosition; }

	/// <summary>
	/// LineStyle comes back typed as object, so callers must cast it back to use it.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadLineStyle(object a) { return ((ExtendedPropertyModel)a).LineStyle; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool ReadIsLineUsed(object a) { return ((GraphicsDashStyleBaseModel)a).IsLineUsed; }

	/// <summary>
	/// Calls GetLocalDevice on the service each time rather than reading a stored value;
	/// ReadColorBits expects the result to be an ILocalDevice.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadLocalDevice(object a) { return ((IReadonlyDeviceService)a).GetLocalDevice(); }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static int ReadColorBits(object a) { return ((ILocalDevice)a).ColorBits; }

	/// <summary>
	/// Forwards all three arguments unchanged to GraphicPenExtensions.BuildStrokePen and returns
	/// its result as object.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object InvokeWrapped(object a, int b, bool c) { return PenServices.GraphicPenExtensions.BuildStrokePen(a, b, c); }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool ReadIsVectorFont(object a) { return ((ExtendedPropertyModel)a).IsVectorFont; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool ReadIsVectorGraphic(object a) { return ((ExtendedPropertyModel)a).IsVectorGraphic; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool ReadIsUsingHmiCode(object a) { return ((GlobalConfigModel)a).IsUsingHMICode; }

	/// <summary>
	/// Forwards the int and bool unchanged to UsageInfoHelper.UpdateUsageInfoFeatureFlag.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void UpdateUsageFeatureFlag(int a, bool b) { UsageInfoHelper.UpdateUsageInfoFeatureFlag(a, b); }

	/// <summary>
	/// The password read here is returned as object; EncryptWithSha256 needs it to be a string or
	/// null.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadHmiCodePassword(object a) { return ((GlobalConfigModel)a).HMICodePassword; }

	/// <summary>
	/// The string cast lets null through to Sha256Encrypt, while any non-string argument throws
	/// InvalidCastException before the call.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object EncryptWithSha256(object a) { return UsefulExtension.Sha256Encrypt((string)a); }

	/// <summary>
	/// Takes no input; every call goes to PaymentDAL.GetPaymentManage again, with nothing cached
	/// here.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object LoadPaymentManage() { return PaymentDAL.GetPaymentManage(); }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadRuntimeConfig(object a) { return ((HMIConfig)a).Runtime; }

	/// <summary>
	/// DataRowCollection derives from InternalDataCollectionBase, so this result can go straight
	/// into both ReadCollectionCount and ReadRowAt.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadTableRows(object a) { return ((DataTable)a).Rows; }

	/// <summary>
	/// Count bounds ReadRowAt: with 3 rows the valid indexes are 0, 1 and 2.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static int ReadCollectionCount(object a) { return ((InternalDataCollectionBase)a).Count; }

	/// <summary>
	/// An index below zero or at or above Count throws IndexOutOfRangeException from the
	/// DataRowCollection indexer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadRowAt(object a, int b) { return ((DataRowCollection)a)[b]; }

	/// <summary>
	/// Looks the column up by name: an unknown name throws ArgumentException, and a database null
	/// comes back as DBNull.Value rather than null.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadRowField(object a, object b) { return ((DataRow)a)[(string)b]; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool ReadIsEnablePayment(object a) { return ((PaymentDto)a).IsEnablePayment; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadManufacturerCode(object a) { return ((PaymentDto)a).ManufacturerCode; }

	/// <summary>
	/// The value must be a string or null; null is stored unchanged.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void WriteProducerCode(object a, object b) { ((Instalment)a).ProducerCode = (string)b; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadReminderInformation(object a) { return ((PaymentDto)a).ReminderInformation; }

	/// <summary>
	/// Same contract as WriteProducerCode, applied to Tooltip.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void WriteTooltip(object a, object b) { ((Instalment)a).Tooltip = (string)b; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadExpirationTime(object a) { return ((PaymentDto)a).ExpirationTime; }

	/// <summary>
	/// Convert.ToDateTime parses with the current culture, returns DateTime.MinValue for a null
	/// string and throws FormatException for text it cannot parse.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static DateTime ParseDateTime(object a) { return Convert.ToDateTime((string)a); }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool ReadIsStartUpTips(object a) { return ((PaymentDto)a).IsStartUpTips; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool ReadIsAllowedClosed(object a) { return ((PaymentDto)a).IsAllowedClosed; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool ReadIsSystemProtectTime(object a) { return ((PaymentDto)a).IsSystemProtectTime; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool ReadIsStartUpNotice(object a) { return ((PaymentDto)a).IsStartUpNotice; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadNoticeRegisterAddress(object a) { return ((PaymentDto)a).NoticeRegisterAddress; }

	/// <summary>
	/// The argument must be an AddressInfoDto; AddressInfo.FetchAsChild's result is returned as
	/// object.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object FetchAddressInfoAsChild(object a) { return AddressInfo.FetchAsChild((AddressInfoDto)a); }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object GetCurrentAppDomain() { return AppDomain.CurrentDomain; }

	/// <summary>
	/// Takes the AppDomain as input, so GetCurrentAppDomain's result fits here directly.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadBaseDirectory(object a) { return ((AppDomain)a).BaseDirectory; }

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ReadWrappedValue(object a) { return ((BuildContexts.BuildContext)a).AE250eXChu; }

	/// <summary>
	/// Two steps: a cast to PathName, then PathName's conversion to string, so the argument must be
	/// a PathName, not a plain string.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object ToPathString(object a) { return (string)(PathName)a; }

	/// <summary>
	/// Path.Combine throws ArgumentNullException for a null part, and a rooted second part discards
	/// the first: "C:\app" with "data" gives "C:\app\data", but with "D:\data" gives "D:\data".
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object CombinePathPair(object a, object b) { return Path.Combine((string)a, (string)b); }

	/// <summary>
	/// Same rules with three parts: a rooted later part discards everything before it.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static object CombinePathTriple(object a, object b, object c) { return Path.Combine((string)a, (string)b, (string)c); }

	/// <summary>
	/// File.Exists returns false instead of throwing for null or invalid paths and for files the
	/// caller cannot reach, so false does not prove absence.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool FileExists(object a) { return File.Exists((string)a); }

	/// <summary>
	/// The two-argument File.Copy never overwrites: an existing destination throws IOException and
	/// a missing source throws FileNotFoundException.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void CopyFile(object a, object b) { File.Copy((string)a, (string)b); }

	/// <summary>
	/// Like FileExists, returns false rather than throwing for null or unreachable paths.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static bool DirectoryExists(object a) { return Directory.Exists((string)a); }

	/// <summary>
	/// Passes its argument unchanged to LoggingService.Error.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void LogError(object a) { LoggingService.Error(a); }

	/// <summary>
	/// Calls the same startup method that every nested ShutdownHook calls.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	internal static void RunStartupHook() { Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j(); }
	/// <summary>
	/// Wraps one SysSeg so ApplyStrTab can change its fields in place; the instance constructor
	/// runs InitializeSegment before handing the new instance on.
	/// </summary>
	private sealed class SegmentHolder
			{
			public SysSeg Segment;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public SegmentHolder() { InitializeSegment(); TDZcJ66heoDr3FnKwdpx(this); }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal void ApplyStrTab(StrTab strTab)
					{
					// A null table leaves both the flag and the field untouched, so in this method
					// bit 15 of _flag2 is only set together with a non-null _strTab.
					if (strTab != null)
						{
						// Passes the field by ref, so the bit change lands in Segment itself
						// rather than in a copy.
						BitHelper.SetBitOn(ref Segment._flag2, 15);
						Segment._strTab = strTab;
						}
					}

			/// <summary>
			/// Runs once before first use of the type, calling the same method as RunStartupHook.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			static SegmentHolder() { ShutdownHook(); }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void InitializeSegment() { Startup2.Bootstrapper.T4Z4e2szQkA05(); }

			/// <summary>
			/// Constant results that ignore all state.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool AlwaysTrue() { return true; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool AlwaysFalse() { return false; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void ShutdownHook() { Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j(); }

			}

		/// <summary>
		/// Holds one shared Instance plus three static delegate fields whose signatures match
		/// MatchReceiver, SelectZIndex and SelectZIndexOrdered, so those methods bound to Instance
		/// can be stored and reused.
		/// </summary>
		[Serializable]
		private sealed class DelegateCache {
			public static readonly DelegateCache Instance;
			public static Func<IReceiverItemModel, bool> ReceiverFilter;
			public static Func<GraphicBaseModel, int> ZIndexSortKey;
			public static Func<GraphicBaseModel, int> ZIndexOrderKey;

			/// <summary>
			/// ShutdownHook and PrepareRuntime run before Instance is created, and the instance
			/// constructor calls PrepareRuntime again, so type initialization runs it twice.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			static DelegateCache() {
					ShutdownHook();
					PrepareRuntime();
					Instance = new DelegateCache();
					}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public DelegateCache() { PrepareRuntime(); gOb2F06huO3cSYWxQZjJ(this); }

			/// <summary>
			/// Returns IsUse unchanged, so filtering with it keeps only receivers flagged as in
			/// use.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool MatchReceiver(IReceiverItemModel t) { return ReadIsUse(t); }

			/// <summary>
			/// Returns ZIndex as the key; ordering items with ZIndex 3, 1, 2 ascending by it gives
			/// 1, 2, 3.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal int SelectZIndex(GraphicBaseModel x) { return ReadZIndex(x); }

			/// <summary>
			/// Yields the same key as SelectZIndex.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal int SelectZIndexOrdered(GraphicBaseModel x) { return ReadZIndex(x); }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void ShutdownHook() { Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j(); }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void PrepareRuntime() { Startup2.Bootstrapper.T4Z4e2szQkA05(); }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool AlwaysTrue() { return true; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool AlwaysFalse() { return false; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool ReadIsUse(object a) { return ((IReceiverItemModel)a).IsUse; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ReadZIndex(object a) { return ((GraphicBaseModel)a).ZIndex; }

			}

		/// <summary>
		/// Carries one OperationRecordModel for its two predicates; item must be assigned first,
		/// since a null item throws NullReferenceException when Name or ComponentId is read.
		/// </summary>
		private sealed class OperationRecordFilter {
			public OperationRecordModel item;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public OperationRecordFilter() { PrepareRuntime(); BDtNeP6hbl0tWau58s7x(this); }

			/// <summary>
			/// Matches on exact, case-sensitive name equality; two null names count as a match.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool MatchWatchAddressName(IWatchAddressItemModel x) { return NamesEqual(ReadWatchItemName(x), ReadRecordName(item)); }

			/// <summary>
			/// Parses ComponentId again on each call: null throws ArgumentNullException, malformed
			/// text throws FormatException, and braced, hyphenated or plain-hex forms of one GUID
			/// all match the same UniqueId.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool MatchGraphicComponent(IGraphicModel x) { return GuidsEqual(ReadGraphicUniqueId(x), ParseGuid(ReadComponentId(item))); }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			static OperationRecordFilter() { ShutdownHook(); }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void PrepareRuntime() { Startup2.Bootstrapper.T4Z4e2szQkA05(); }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool AlwaysTrue() { return true; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool AlwaysFalse() { return false; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ReadWatchItemName(object a) { return ((IWatchAddressItemModel)a).Name; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ReadRecordName(object a) { return ((OperationRecordModel)a).Name; }

			/// <summary>
			/// The string == operator compares contents, not references.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool NamesEqual(object a, object b) { return (string)a == (string)b; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static Guid ReadGraphicUniqueId(object a) { return ((IGraphicModel)a).UniqueId; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static object ReadComponentId(object a) { return ((OperationRecordModel)a).ComponentId; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static Guid ParseGuid(object a) { return Guid.Parse((string)a); }

			/// <summary>
			/// Guid equality compares all 16 bytes.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool GuidsEqual(Guid a, Guid b) { return a == b; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void ShutdownHook() { Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j(); }

			}

		/// <summary>
		/// Holds the keyboard and selected key id that its two predicates compare against; both
		/// must be set first, since a null keyboard throws NullReferenceException in
		/// MatchKeyboardConfig.
		/// </summary>
		private sealed class KeySelectionState {
			public KeyboardModel keyboard;
			public int selectedKeyId;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public KeySelectionState() { PrepareRuntime(); rsvj366hsiP1wjXJEx0Q(this); }

			/// <summary>
			/// A config with ID 4 matches a keyboard whose KeyboardID is 4, and no other.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool MatchKeyboardConfig(KeyboardConfig t) { return ReadKeyboardConfigId(t) == ReadKeyboardModelId(keyboard); }

			/// <summary>
			/// With selectedKeyId 7 only keys whose Id is 7 match; before assignment the field's
			/// default 0 matches keys with Id 0.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal bool MatchSelectedKey(KeyInfo t) { return ReadKeyInfoId(t) == selectedKeyId; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			static KeySelectionState() { ShutdownHook(); }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void PrepareRuntime() { Startup2.Bootstrapper.T4Z4e2szQkA05(); }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool AlwaysTrue() { return true; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static bool AlwaysFalse() { return false; }

			/// <summary>
			/// All three id readers return int, so both predicates are plain integer equality.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ReadKeyboardConfigId(object a) { return ((KeyboardConfig)a).ID; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ReadKeyboardModelId(object a) { return ((KeyboardModel)a).KeyboardID; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static int ReadKeyInfoId(object a) { return ((KeyInfo)a).Id; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal static void ShutdownHook() { Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j(); }

			}
	}
}
