/*
 * Gives build code typed access to HMI project settings through static helpers that take and
 * return object. Each helper casts its arguments to a concrete model, service or build-structure
 * type and then reads or writes one member. Getters cover global display options, extended logging
 * and history options, email settings, the LAN connection, watch-address formatting, character
 * addresses, keyboard keys and printer values. Setters fill LogPrm, KeyMapTab, DataFmt and
 * AddressModel fields, and SetSysSegLog attaches a LogPrm to a SysSeg. Several helpers feed each
 * other: a service container yields the email service, which yields the email config that the
 * email getters read, and GetSysSegLog and GetKeyMap return the objects that the LogPrm and
 * KeyMapTab setters change. Every method is marked NoInlining, so the JIT keeps each one a
 * separate call, and an argument of the wrong runtime type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using BuildServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Configurations;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.CharAddress;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Model;
using FenviDor.Services;
using TextLibrary;
using WindowLookups;

namespace SystemSegmentBuild
{
    internal partial class PropertyAccessors
    {
        /// <summary>
        /// Reads the history save target. The argument must be an ExtendedPropertyModel, the same
        /// type that GetDbSavedEveryDay, GetHistorySaveInfo and the user-record getters further
        /// down read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static HistoryDataSaveTarget GetHistorySaveTarget(object model)
        {
            return ((ExtendedPropertyModel)model).SaveTarget;
        }

        /// <summary>
        /// The GlobalConfigModel getters here and below (row display, focus, clock source, time
        /// sync, keyboard value, cursor, anti-aliasing, home window) each return one property
        /// unchanged, and a null model throws NullReferenceException instead of yielding a default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetShowAllRow(object model)
        {
            return ((GlobalConfigModel)model).IsShowAllRow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetAlwaysFocus(object model)
        {
            return ((GlobalConfigModel)model).IsAlawysFocus;
        }

        /// <summary>
        /// Returns the enum as stored, and nothing here checks that its numeric value is a defined
        /// member.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ClockSourceType GetClockSource(object model)
        {
            return ((GlobalConfigModel)model).ClockSource;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetAutoSyncTime(object model)
        {
            return ((GlobalConfigModel)model).IsAutoSyncTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDbSavedEveryDay(object model)
        {
            return ((ExtendedPropertyModel)model).IsDbSavedEveryDay;
        }

        /// <summary>
        /// Returns LocalConnectionInfo typed as object. GetEthernet2Checked and GetLanIp cast their
        /// argument to LocalConnectionModel, so a different runtime type fails there with
        /// InvalidCastException, not here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalConnectionInfo(object project)
        {
            return ((HMIProjectModel)project).LocalConnectionInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetEthernet2Checked(object connection)
        {
            return ((LocalConnectionModel)connection).Ethernet2Checked;
        }

        /// <summary>
        /// Casts to UserPermissionConfigModel, a different type from the GlobalConfigModel read by
        /// the neighbouring getters, so passing the global config here throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetEnableCommandOperation(object model)
        {
            return ((UserPermissionConfigModel)model).EnableCommandOperation;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetShowKeyboardValue(object model)
        {
            return ((GlobalConfigModel)model).IsShowKeyboardValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseSelectedCursor(object model)
        {
            return ((GlobalConfigModel)model).UseSelectedCursor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetAntiAliasing(object model)
        {
            return ((GlobalConfigModel)model).IsAntiAliasing;
        }

        /// <summary>
        /// Calls EmailSettingsService on the HmiServiceContainer and returns its result as object.
        /// GetEmailConfig casts that kind of argument to IEmailConfigService.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object UnwrapFirstValue(object container)
        {
            return ((HmiServiceContainer)container).EmailSettingsService();
        }

        /// <summary>
        /// Returns the email config model. The getters from GetUseEmail to GetReturnStatus all cast
        /// their argument to IEmailConfigModel, so this call is the step that produces their input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEmailConfig(object service)
        {
            return ((IEmailConfigService)service).GetEmailConfigModel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseEmail(object config)
        {
            return ((IEmailConfigModel)config).UseEmail;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseServerVerification(object config)
        {
            return ((IEmailConfigModel)config).UseServerVerification;
        }

        /// <summary>
        /// Returns the stored verification type whether or not UseServerVerification is set, so the
        /// flag has to be read separately through GetUseServerVerification.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ServerVerificationType GetServerVerificationType(object config)
        {
            return ((IEmailConfigModel)config).ServerVerificationType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServer(object config)
        {
            return ((IEmailConfigModel)config).Server;
        }

        /// <summary>
        /// Returns the port as stored with no range check, so 0 or a negative value reaches the
        /// caller unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPort(object config)
        {
            return ((IEmailConfigModel)config).Port;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAccount(object config)
        {
            return ((IEmailConfigModel)config).Account;
        }

        /// <summary>
        /// Returns the stored Password value as object, with no transformation applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPassword(object config)
        {
            return ((IEmailConfigModel)config).Password;
        }

        /// <summary>
        /// Returns the shared Encoding.UTF8 instance. Its GetBytes output carries no byte-order
        /// mark, so GetEncodedBytes yields only the encoded characters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUtf8Encoding()
        {
            return Encoding.UTF8;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetName(object config)
        {
            return ((IEmailConfigModel)config).Name;
        }

        /// <summary>
        /// Encodes the text with the given Encoding and returns a byte array. With UTF-8, "ab"
        /// gives 2 bytes and "é" also gives 2 bytes (0xC3 0xA9), so the byte length can exceed the
        /// character count. A null text throws ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEncodedBytes(object encoding, object text)
        {
            return ((Encoding)encoding).GetBytes((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSenderMail(object config)
        {
            return ((IEmailConfigModel)config).SenderMail;
        }

        /// <summary>
        /// IsOutput, SendStatus and ReturnStatus are read from the same IEmailConfigModel as the
        /// server, account and sender fields above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsOutput(object config)
        {
            return ((IEmailConfigModel)config).IsOutput;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSendStatus(object config)
        {
            return ((IEmailConfigModel)config).SendStatus;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReturnStatus(object config)
        {
            return ((IEmailConfigModel)config).ReturnStatus;
        }

        /// <summary>
        /// UseLan is read from the HMIProjectModel, whereas GetLanIp needs a LocalConnectionModel,
        /// so the two helpers take different arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseLan(object project)
        {
            return ((HMIProjectModel)project).UseLan;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanIp(object connection)
        {
            return ((LocalConnectionModel)connection).LanIP;
        }

        /// <summary>
        /// Calls WatchAddressTableBuilder on the container and returns the object it produces,
        /// typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRecordKey(object container)
        {
            return ((HmiServiceContainer)container).WatchAddressTableBuilder();
        }

        /// <summary>
        /// DecimalValue and IntegerValue are bytes, so each lies in 0 to 255. They come from the
        /// same IWatchAddressItemModel as the data type, Unicode and sign flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte GetDecimalValue(object item)
        {
            return ((IWatchAddressItemModel)item).DecimalValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static WatchAddressDataType GetNewDataType(object item)
        {
            return ((IWatchAddressItemModel)item).NewDataType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUnicode(object item)
        {
            return ((IWatchAddressItemModel)item).IsUnicode;
        }

        /// <summary>
        /// DataFmt is a class (the assignment through the cast would not compile on an unboxed
        /// struct), so this overwrites Fmt on the caller's object. A null format is stored as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormat(object dataFormat, object format)
        {
            ((DataFmt)dataFormat).Fmt = (string)format;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsShowPlus(object item)
        {
            return ((IWatchAddressItemModel)item).IsShowPlus;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsShowBeforeZero(object item)
        {
            return ((IWatchAddressItemModel)item).IsShowBeforeZero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte GetIntegerValue(object item)
        {
            return ((IWatchAddressItemModel)item).IntegerValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddressInfo(object item)
        {
            return ((IWatchAddressItemModel)item).AddressInfo;
        }

        /// <summary>
        /// The cast needs the exact List&lt;IWatchAddressItemModel&gt; type. An array, or a list of
        /// another element type, throws InvalidCastException even if it holds the same items. An
        /// empty list gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetListCount(object items)
        {
            return ((List<IWatchAddressItemModel>)items).Count;
        }

        /// <summary>
        /// Reads the lower-case windowId field as object. ParseGuid casts its argument to string,
        /// so the two combine only when that field holds a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWindowId(object record)
        {
            return ((OperationRecordModel)record).windowId;
        }

        /// <summary>
        /// Guid.Parse accepts the standard text forms, such as 32 hex digits with or without
        /// hyphens or braces. Malformed text throws FormatException, and null throws
        /// ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid ParseGuid(object text)
        {
            return Guid.Parse((string)text);
        }

        /// <summary>
        /// Asks the IWindowLookup for the window's uint build id. What comes back for an id it does
        /// not know depends on that lookup's implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetBuildIdForWindow(object lookup, Guid windowId)
        {
            return ((IWindowLookup)lookup).GetWindowBuildId(windowId);
        }

        /// <summary>
        /// string.Concat treats null as empty, so ("Log", null) gives "Log" and two nulls give the
        /// empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHistorySaveInfo(object model)
        {
            return ((ExtendedPropertyModel)model).HistoryDataSaveInfo;
        }

        /// <summary>
        /// Stores the TExStore into the LogPrm in place, so every holder of that LogPrm reference
        /// sees the new store.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLogStore(object logParameters, object store)
        {
            ((LogPrm)logParameters)._store = (TExStore)store;
        }

        /// <summary>
        /// Attaches the LogPrm to the SysSeg, replacing any earlier one. GetSysSegLog reads the
        /// same field back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSysSegLog(object systemSegment, object logParameters)
        {
            ((SysSeg)systemSegment)._log = (LogPrm)logParameters;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsShowValueAndLabel(object model)
        {
            return ((ExtendedPropertyModel)model).IsShowValueAndLabel;
        }

        /// <summary>
        /// Returns the LogPrm last set by SetSysSegLog, or the field's initial value if
        /// SetSysSegLog has not been called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSysSegLog(object systemSegment)
        {
            return ((SysSeg)systemSegment)._log;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsRecordUserInfo(object model)
        {
            return ((ExtendedPropertyModel)model).IsRecordUserInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsRecordUserLevelSuccess(object model)
        {
            return ((ExtendedPropertyModel)model).IsRecordUserLevelSuccess;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseTextLib(object model)
        {
            return ((ExtendedPropertyModel)model).IsUseTextLib;
        }

        /// <summary>
        /// GetSourceItem and GetSecondarySource call two different methods on the same container,
        /// TextLibraryService and TextLibraryContext, and return each result as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSourceItem(object container)
        {
            return ((HmiServiceContainer)container).TextLibraryService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondarySource(object container)
        {
            return ((HmiServiceContainer)container).TextLibraryContext();
        }

        /// <summary>
        /// Each user-event text id (level success, level failure, login success, login failure,
        /// logout) sits beside an IsRecord flag on ExtendedPropertyModel. The id is returned even
        /// when its flag is off.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetUserLevelSuccessTextId(object model)
        {
            return ((ExtendedPropertyModel)model).UserLevelSuccessTextId;
        }

        /// <summary>
        /// Looks up text by Guid through ITextLibraryAccess.GetTStr. SetSwitchGradeOk,
        /// SetSwitchGradeNg, SetLoginOk, SetLoginNg and SetLogout all cast their text argument to
        /// TStr.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTextById(object textLibrary, Guid textId)
        {
            return ((ITextLibraryAccess)textLibrary).GetTStr(textId);
        }

        /// <summary>
        /// Fills one LogPrm text slot. The similar setters below each write a different field, so
        /// text passed to the wrong setter is stored under that setter's event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchGradeOk(object logParameters, object text)
        {
            ((LogPrm)logParameters)._switchGradeOk = (TStr)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsRecordUserLevelFailed(object model)
        {
            return ((ExtendedPropertyModel)model).IsRecordUserLevelFailed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetUserLevelFailedTextId(object model)
        {
            return ((ExtendedPropertyModel)model).UserLevelFailedTextId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSwitchGradeNg(object logParameters, object text)
        {
            ((LogPrm)logParameters)._switchGradeNg = (TStr)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsRecordUserLoginSuccess(object model)
        {
            return ((ExtendedPropertyModel)model).IsRecordUserLoginSuccess;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetUserLoginSuccessTextId(object model)
        {
            return ((ExtendedPropertyModel)model).UserLoginSuccessTextId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoginOk(object logParameters, object text)
        {
            ((LogPrm)logParameters)._loginOk = (TStr)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsRecordUserLoginFailed(object model)
        {
            return ((ExtendedPropertyModel)model).IsRecordUserLoginFailed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetUserLoginFailedTextId(object model)
        {
            return ((ExtendedPropertyModel)model).UserLoginFailedTextId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoginNg(object logParameters, object text)
        {
            ((LogPrm)logParameters)._loginNg = (TStr)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsRecordLogout(object model)
        {
            return ((ExtendedPropertyModel)model).IsRecordLogout;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetUserLogoutTextId(object model)
        {
            return ((ExtendedPropertyModel)model).UserLogoutTextId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLogout(object logParameters, object text)
        {
            ((LogPrm)logParameters)._logout = (TStr)text;
        }

        /// <summary>
        /// The sign flag and the sign address come from ExtendedPropertyModel, while the
        /// character-address getters below need a CharAddressModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsUseSignAddress(object model)
        {
            return ((ExtendedPropertyModel)model).IsUseSignAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSignAddress(object model)
        {
            return ((ExtendedPropertyModel)model).SignAddress;
        }

        /// <summary>
        /// Returns the CharAddressModel flag as stored. IsHighLowExchange and IsGbHighLowExchange
        /// are separate properties, and nothing here relates them to each other or to IsUnicode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetCharIsUnicode(object charAddress)
        {
            return ((CharAddressModel)charAddress).IsUnicode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsHighLowExchange(object charAddress)
        {
            return ((CharAddressModel)charAddress).IsHighLowExchange;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsGbHighLowExchange(object charAddress)
        {
            return ((CharAddressModel)charAddress).IsGbHighLowExchange;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCharAddressInfo(object charAddress)
        {
            return ((CharAddressModel)charAddress).AddressInfo;
        }

        /// <summary>
        /// Sets DataType on the AddressModel in place, so other holders of the same object see the
        /// new type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDataType(object address, FenviDor.Hmi.DataType dataType)
        {
            ((AddressModel)address).DataType = dataType;
        }

        /// <summary>
        /// Writes the Var into _sign. GetSign reads that same field back, so calling GetSign before
        /// this returns whatever the field held earlier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSign(object logParameters, object sign)
        {
            ((LogPrm)logParameters)._sign = (Var)sign;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSign(object logParameters)
        {
            return ((LogPrm)logParameters)._sign;
        }

        /// <summary>
        /// Returns the home window Guid as stored, and Guid.Empty passes through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetHomeWindowId(object model)
        {
            return ((GlobalConfigModel)model).HomeWindowId;
        }

        /// <summary>
        /// The six key-setting getters, Fir through Six, return ints from the same KeyboardModel
        /// with no range checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFirKeySetting(object keyboard)
        {
            return ((KeyboardModel)keyboard).FirKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSecKeySetting(object keyboard)
        {
            return ((KeyboardModel)keyboard).SecKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetThirKeySetting(object keyboard)
        {
            return ((KeyboardModel)keyboard).ThirKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFouKeySetting(object keyboard)
        {
            return ((KeyboardModel)keyboard).FouKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFifKeySetting(object keyboard)
        {
            return ((KeyboardModel)keyboard).FifKeySetting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSixKeySetting(object keyboard)
        {
            return ((KeyboardModel)keyboard).SixKeySetting;
        }

        /// <summary>
        /// Returns the SysSeg's KeyMapTab. SetKeyMapN and SetKeys change that same object in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKeyMap(object systemSegment)
        {
            return ((SysSeg)systemSegment)._keyMap;
        }

        /// <summary>
        /// Stores the int into _n unchecked. Nothing here compares it with the dimensions of the
        /// array that SetKeys stores.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetKeyMapN(object keyMap, int count)
        {
            ((KeyMapTab)keyMap)._n = count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKeyMapN(object keyMap)
        {
            return ((KeyMapTab)keyMap)._n;
        }

        /// <summary>
        /// Needs a rectangular int[,]; a jagged int[][] or a one-dimensional int[] throws
        /// InvalidCastException. The array reference is stored, so later writes to the caller's
        /// array show through the map.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetKeys(object keyMap, object keys)
        {
            ((KeyMapTab)keyMap)._keys = (int[,])keys;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKeys(object keyMap)
        {
            return ((KeyMapTab)keyMap)._keys;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetKeyInfoText(object keyInfo)
        {
            return ((KeyInfo)keyInfo).Text;
        }

        /// <summary>
        /// Uses string equality, which is ordinal and case-sensitive. "Key" and "key" differ, two
        /// nulls are equal, and null compared with "" is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsStringEqual(object first, object second)
        {
            return (string)first == (string)second;
        }

        /// <summary>
        /// Returns the static StringParser member of FenviDor.Fs as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStringParser()
        {
            return FenviDor.Fs.StringParser;
        }

        /// <summary>
        /// Tongxun and Data are read from the same PrinterModel, and Data is an int returned as
        /// stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrinterComm(object printer)
        {
            return ((PrinterModel)printer).Tongxun;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPrinterData(object printer)
        {
            return ((PrinterModel)printer).Data;
        }
    }
}
