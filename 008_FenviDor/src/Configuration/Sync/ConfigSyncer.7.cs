/*
 * Static helpers that let callers holding only `object` references read settings from HMI project,
 * global, extended-property, email, watch-address and character-address models, and pass values
 * into configuration, property-flag and watch-row objects. Most methods cast their argument with
 * `as` to one concrete type and touch a single member, so a null or wrongly typed argument shows
 * up as a NullReferenceException at that member rather than an InvalidCastException. Where a
 * second argument is forwarded, it is also converted with `as`, so a mismatched value reaches the
 * callee as null instead of failing here. The methods keep no state and need no call order, and
 * NoInlining stops the JIT from inlining each one into its caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Records.AddressValues;

using HMIProject = FenviDor.Hmi.Models.Device.HMIProjectModel;
using IDeviceService = FenviDor.Hmi.Device.IReadonlyDeviceService;
using LocalDevice = FenviDor.Hmi.Device.ILocalDevice;
using PrinterModel = FenviDor.Hmi.Models.Device.PrinterModel;
using HMIProjectModel = FenviDor.Hmi.Models.Device.HMIProjectModel;
using KeyboardModel = FenviDor.Hmi.Models.Device.KeyboardModel;
using ExtendedPropertyModel = FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel;
using IdentityLocationFrame = FenviDor.Locating.IdentityLocationFrame;
using TabItemLocationFrame = FenviDor.Locating.TabItemLocationFrame;
using GlobalConfigModel = FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigModel;
using HistoryDataSaveTarget = FenviDor.Hmi.HistoryDataSaveTarget;
using IEmailConfigService = FenviDor.Build.Configurations.IEmailConfigService;
using IEmailConfigModel = FenviDor.Hmi.Configurations.Email.IEmailConfigModel;
using ServerVerificationType = FenviDor.Hmi.Configurations.Email.ServerVerificationType;
using LocalConnectionModel = FenviDor.Hmi.Models.Device.LocalConnectionModel;
using IWatchAddressItemModel = FenviDor.Hmi.WatchAddressTable.IWatchAddressItemModel;
using WatchAddressDataType = FenviDor.Hmi.WatchAddressTable.WatchAddressDataType;
using CharAddressModel = FenviDor.Hmi.Models.CharAddress.CharAddressModel;

namespace Configuration.Sync
{
	internal partial class ConfigSyncer
	{
		/// <summary>
		/// Reads AdjustedColor from an HMI project model as an int; any object other than that
		/// model fails at the property read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetAdjustedColor(object a)
		{
			return (int)(a as HMIProject).AdjustedColor;
		}
		/// <summary>
		/// Returns the local device from the read-only device service untyped; that object is the
		/// kind GetReverseColor casts to.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLocalDevice7(object a)
		{
			return (a as IDeviceService).GetLocalDevice();
		}
		/// <summary>
		/// Reads ReverseColor from a local device, such as the one returned by GetLocalDevice7.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetReverseColor(object a)
		{
			return (bool)(a as LocalDevice).ReverseColor;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsGprsEnabled(object a)
		{
			return (bool)(a as HMIProject).IsGprs;
		}
		/// <summary>
		/// Returns the project's PrinterInfo; being a PrinterModel, it is the argument IsPrintUsed
		/// expects.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPrinterInfo(object a)
		{
			return (object)(a as HMIProjectModel).PrinterInfo;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsPrintUsed(object a)
		{
			return (bool)(a as PrinterModel).IsUsePrint;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsFtpEnabled(object a)
		{
			return (bool)(a as HMIProject).IsFtp;
		}
		/// <summary>
		/// Calls tFuhcQ44N8 on a configuration model and hands back its result untyped; nothing
		/// else is read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTargetItem(object a)
		{
			return (object)(a as SegmentTypes.ConfigurationModel).tFuhcQ44N8();
		}
		/// <summary>
		/// Returns FtpPassword from the project model unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFtpPassword(object a)
		{
			return (object)(a as HMIProject).FtpPassword;
		}
		/// <summary>
		/// Uses the string indexer, so valid positions run from 0 to Length - 1: for "AB", index 1
		/// gives 'B', and index 2 or -1 throws IndexOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static char GetCharAt(object a, int b)
		{
			return (char)(a as string)[(int)b];
		}
		/// <summary>
		/// Gives 0 for an empty string, so no index is valid for GetCharAt then; a non-string
		/// argument throws instead of returning 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetStringLength(object a)
		{
			return (int)(a as string).Length;
		}
		/// <summary>
		/// Returns KeyboardInfo, the KeyboardModel that IsKeyboardUsed and IsKeyMappingUsed each
		/// read a separate flag from.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetKeyboardInfo(object a)
		{
			return (object)(a as HMIProjectModel).KeyboardInfo;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsKeyboardUsed(object a)
		{
			return (bool)(a as KeyboardModel).IsUseKeyBoard;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsKeyMappingUsed(object a)
		{
			return (bool)(a as KeyboardModel).IsUseMapping;
		}
		/// <summary>
		/// Hands a GroupFilter to W3lhdquvY1 on a configuration model; a second argument of another
		/// type is passed on as null rather than rejected here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BindItem(object a, object b)
		{
			(a as SegmentTypes.ConfigurationModel).W3lhdquvY1(b as GroupFilter);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ReadDefaultScreenCapture(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsDefaultScreenCapture;
		}
		/// <summary>
		/// Reads FLink from the project model as an int.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetFLinkValue(object a)
		{
			return (int)(a as HMIProjectModel).FLink;
		}
		/// <summary>
		/// Passes an IdentityLocationFrame to PHMwMQsK9N; a tab-item frame passed here would arrive
		/// as null, because the two frame types go to separate methods.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyIdentityLocation(object a, object b)
		{
			(a as BuildException).PHMwMQsK9N(b as IdentityLocationFrame);
		}
		/// <summary>
		/// Counterpart of ApplyIdentityLocation for TabItemLocationFrame, forwarded to H65wvTA4bd.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyTabItemLocation(object a, object b)
		{
			(a as BuildException).H65wvTA4bd(b as TabItemLocationFrame);
		}
		/// <summary>
		/// This and the next flag readers up to IsAlwaysFocus take a GlobalConfigModel, apart from
		/// IsSaveMediumUsed and GetSaveTarget, which read the extended-property model.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsClockDisabled(object a)
		{
			return (bool)(a as GlobalConfigModel).DisableClock;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsBacklightTurnDownEnabled(object a)
		{
			return (bool)(a as GlobalConfigModel).IsEnableCloseBacklitAndTurnDown;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsGifAlwaysReplay(object a)
		{
			return (bool)(a as GlobalConfigModel).IsGifAlawysReplay;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSaveMediumUsed(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsUseSaveMedium;
		}
		/// <summary>
		/// Returns SaveTarget as the HistoryDataSaveTarget enum.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static HistoryDataSaveTarget GetSaveTarget(object a)
		{
			return (HistoryDataSaveTarget)(a as ExtendedPropertyModel).SaveTarget;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsAlwaysFocus(object a)
		{
			return (bool)(a as GlobalConfigModel).IsAlawysFocus;
		}
		/// <summary>
		/// Returns the LYyRMpSTAN member of a service container as it is.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDataSource(object a)
		{
			return (object)(a as ServiceContainer).LYyRMpSTAN;
		}
		/// <summary>
		/// Fetches the email configuration model; the readers from IsEmailUsed through
		/// GetReturnStatus all cast their argument to IEmailConfigModel, so this result can be fed
		/// to each of them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEmailConfig(object a)
		{
			return (object)(a as IEmailConfigService).GetEmailConfigModel();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsEmailUsed(object a)
		{
			return (bool)(a as IEmailConfigModel).UseEmail;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsServerVerificationUsed(object a)
		{
			return (bool)(a as IEmailConfigModel).UseServerVerification;
		}
		/// <summary>
		/// Returns the configured verification kind as the ServerVerificationType enum.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ServerVerificationType GetServerVerificationType(object a)
		{
			return (ServerVerificationType)(a as IEmailConfigModel).ServerVerificationType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMailServer(object a)
		{
			return (object)(a as IEmailConfigModel).Server;
		}
		/// <summary>
		/// Reads the mail server port as an int.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMailPort(object a)
		{
			return (int)(a as IEmailConfigModel).Port;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMailAccount(object a)
		{
			return (object)(a as IEmailConfigModel).Account;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMailPassword(object a)
		{
			return (object)(a as IEmailConfigModel).Password;
		}
		/// <summary>
		/// Returns the shared UTF-8 encoding instance; its GetBytes output carries no byte order
		/// mark.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUtf8Encoding()
		{
			return (object)Encoding.UTF8;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEmailName(object a)
		{
			return (object)(a as IEmailConfigModel).Name;
		}
		/// <summary>
		/// Encodes the string with the given encoding and returns the byte array untyped: "AB"
		/// under UTF-8 yields the two bytes 0x41 and 0x42. A non-string second argument becomes
		/// null and GetBytes throws ArgumentNullException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEncodedBytes(object a, object b)
		{
			return (a as Encoding).GetBytes(b as string);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSenderMail(object a)
		{
			return (object)(a as IEmailConfigModel).SenderMail;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsOutputEnabled(object a)
		{
			return (bool)(a as IEmailConfigModel).IsOutput;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSendStatus(object a)
		{
			return (object)(a as IEmailConfigModel).SendStatus;
		}
		/// <summary>
		/// Forwards five untyped arguments, in the order given, to RegisterMapper.y5RLu2wKKn and
		/// returns its result; no casting happens here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DispatchCall(object a, object b, object e, object g, object i)
		{
			return RegisterAddressing.RegisterMapper.y5RLu2wKKn(a, b, e, g, i);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetReturnStatus(object a)
		{
			return (object)(a as IEmailConfigModel).ReturnStatus;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsLanUsed(object a)
		{
			return (bool)(a as HMIProject).UseLan;
		}
		/// <summary>
		/// Returns LocalConnectionInfo, the LocalConnectionModel that GetLanIp reads LanIP from.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLocalConnectionInfo(object a)
		{
			return (object)(a as HMIProjectModel).LocalConnectionInfo;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLanIp(object a)
		{
			return (object)(a as LocalConnectionModel).LanIP;
		}
		/// <summary>
		/// Returns the R47RoVNYVY member of a service container unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRelatedItems(object a)
		{
			return (object)(a as ServiceContainer).R47RoVNYVY;
		}
		/// <summary>
		/// Returns DecimalValue as a byte; if the property is wider, the default unchecked cast
		/// keeps only the low 8 bits, so 300 would become 44.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static byte GetDecimalValue(object a)
		{
			return (byte)(a as IWatchAddressItemModel).DecimalValue;
		}
		/// <summary>
		/// Returns the item's NewDataType as the WatchAddressDataType enum.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static WatchAddressDataType GetNewDataType(object a)
		{
			return (WatchAddressDataType)(a as IWatchAddressItemModel).NewDataType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUnicodeEnabled(object a)
		{
			return (bool)(a as IWatchAddressItemModel).IsUnicode;
		}
		/// <summary>
		/// Gives a string, or null for any other value, to QgugYU4HYG on a watch address row.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyText(object a, object b)
		{
			(a as WatchAddressRow).QgugYU4HYG(b as string);
		}
		/// <summary>
		/// Reads IsShowPlus from a watch address item.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsPlusShown(object a)
		{
			return (bool)(a as IWatchAddressItemModel).IsShowPlus;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsLeadingZeroShown(object a)
		{
			return (bool)(a as IWatchAddressItemModel).IsShowBeforeZero;
		}
		/// <summary>
		/// Returns IntegerValue as a byte, with the same truncation rule as GetDecimalValue.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static byte GetIntegerValue(object a)
		{
			return (byte)(a as IWatchAddressItemModel).IntegerValue;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAddressInfo(object a)
		{
			return (object)(a as IWatchAddressItemModel).AddressInfo;
		}
		/// <summary>
		/// Only a List&lt;IWatchAddressItemModel&gt; itself passes the cast; a list with another
		/// element type, or any other collection, makes the Count read throw.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetItemCount(object a)
		{
			return (int)(a as List<IWatchAddressItemModel>).Count;
		}
		/// <summary>
		/// Joins the two values with string.Concat: null counts as empty and other values go
		/// through ToString, so ("Item", 3) gives "Item3" and (null, null) gives "".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatText(object a, object b)
		{
			return (object)string.Concat(a, b);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetHistoryDataSaveInfo(object a)
		{
			return (object)(a as ExtendedPropertyModel).HistoryDataSaveInfo;
		}
		/// <summary>
		/// Passes a NodeListener to a1pSEOQAwe on a PropertyFlags object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AttachListener(object a, object b)
		{
			(a as PropertyFlags).a1pSEOQAwe(b as NodeListener);
		}
		/// <summary>
		/// Hands a PropertyFlags object to K4ZhrVXLqB on a configuration model.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RegisterHandler(object a, object b)
		{
			(a as SegmentTypes.ConfigurationModel).K4ZhrVXLqB(b as PropertyFlags);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsValueAndLabelShown(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsShowValueAndLabel;
		}
		/// <summary>
		/// Calls fgkhPVAwK9 on a configuration model and returns the result untyped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentView(object a)
		{
			return (object)(a as SegmentTypes.ConfigurationModel).fgkhPVAwK9();
		}
		/// <summary>
		/// Reads IsRecordUserInfo from the extended-property model.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUserInfoRecorded(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsRecordUserInfo;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUserLevelSuccessRecorded(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsRecordUserLevelSuccess;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsTextLibUsed(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsUseTextLib;
		}
		/// <summary>
		/// Returns the gdNR67EjPp member of a service container unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetLinkedEntry(object a)
		{
			return (object)(a as ServiceContainer).gdNR67EjPp;
		}
		/// <summary>
		/// Returns the MSORSPqa56 member of a service container unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTargetEntry(object a)
		{
			return (object)(a as ServiceContainer).MSORSPqa56;
		}
		/// <summary>
		/// Five user events each have a trio of helpers here: a record flag, a Guid text id and a
		/// PropertyFlags method taking LocalizedText; this is the id for the level-success event.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Guid GetUserLevelSuccessTextId(object a)
		{
			return (System.Guid)(a as ExtendedPropertyModel).UserLevelSuccessTextId;
		}
		/// <summary>
		/// Passes the Guid by value to GetTStr on the localization service and returns its result
		/// untyped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTranslatedText(object a, System.Guid b)
		{
			return (object)(a as LocalizationService).GetTStr(b);
		}
		/// <summary>
		/// Passes a LocalizedText to i1rSHwZ13i; the level-failure, login-success, login-failure
		/// and logout trios go to SatSb8j8si, qN3Sabeb06, XP3Snx0pb2 and xEoSx2EXMl respectively.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RegisterNode(object a, object b)
		{
			(a as PropertyFlags).i1rSHwZ13i(b as LocalizedText);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUserLevelFailureRecorded(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsRecordUserLevelFailed;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Guid GetUserLevelFailedTextId(object a)
		{
			return (System.Guid)(a as ExtendedPropertyModel).UserLevelFailedTextId;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void UnregisterNode(object a, object b)
		{
			(a as PropertyFlags).SatSb8j8si(b as LocalizedText);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUserLoginSuccessRecorded(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsRecordUserLoginSuccess;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Guid GetUserLoginSuccessTextId(object a)
		{
			return (System.Guid)(a as ExtendedPropertyModel).UserLoginSuccessTextId;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SubscribeItem(object a, object b)
		{
			(a as PropertyFlags).qN3Sabeb06(b as LocalizedText);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsUserLoginFailureRecorded(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsRecordUserLoginFailed;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Guid GetUserLoginFailedTextId(object a)
		{
			return (System.Guid)(a as ExtendedPropertyModel).UserLoginFailedTextId;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DetachItem(object a, object b)
		{
			(a as PropertyFlags).XP3Snx0pb2(b as LocalizedText);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsLogoutRecorded(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsRecordLogout;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Guid GetUserLogoutTextId(object a)
		{
			return (System.Guid)(a as ExtendedPropertyModel).UserLogoutTextId;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InsertItem(object a, object b)
		{
			(a as PropertyFlags).xEoSx2EXMl(b as LocalizedText);
		}
		/// <summary>
		/// Reads IsUseSignAddress; GetSignAddress returns the address value itself.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSignAddressUsed(object a)
		{
			return (bool)(a as ExtendedPropertyModel).IsUseSignAddress;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSignAddress(object a)
		{
			return (object)(a as ExtendedPropertyModel).SignAddress;
		}
		/// <summary>
		/// These character-address readers take a CharAddressModel, whose IsUnicode is separate
		/// from the watch-item flag read by IsUnicodeEnabled.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsCharAddressUnicode(object a)
		{
			return (bool)(a as CharAddressModel).IsUnicode;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsHighLowSwapped(object a)
		{
			return (bool)(a as CharAddressModel).IsHighLowExchange;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsGbHighLowSwapped(object a)
		{
			return (bool)(a as CharAddressModel).IsGbHighLowExchange;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCharAddressInfo(object a)
		{
			return (object)(a as CharAddressModel).AddressInfo;
		}
		/// <summary>
		/// Gives an AddressValueRecord to SihSG85cpk on a PropertyFlags object; other types arrive
		/// as null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AssignSource(object a, object b)
		{
			(a as PropertyFlags).SihSG85cpk(b as AddressValueRecord);
		}
		/// <summary>
		/// Calls O2mSQDBmOP on a PropertyFlags object and returns the result untyped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentItem(object a)
		{
			return (object)(a as PropertyFlags).O2mSQDBmOP();
		}
		/// <summary>
		/// Reads HomeWindowId from the global configuration as a Guid.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Guid GetHomeWindowId(object a)
		{
			return (System.Guid)(a as GlobalConfigModel).HomeWindowId;
		}
		/// <summary>
		/// Forwards its three arguments unchanged to QueryHelper.YRDOSv7ETh, with the Guid passed
		/// by value, and returns that method's uint result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint QueryValue(object a, System.Guid b, object e)
		{
			return QueryHelper.YRDOSv7ETh(a, b, e);
		}
	}
}
