/*
 * Fills a system segment with three kinds of settings: logging, the main window number and a
 * keyboard key map. WriteLogEntry builds a log parameter with a history store and attaches it to
 * the segment. It then sets flag bits and event texts on the log according to the extended
 * property options. BuildTextLibrary turns per-language strings into a text library item when the
 * text library is not used. WriteKeyboardState packs only the non-zero key settings into a compact
 * table.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SystemSegmentBuild
{
	internal partial class PropertyAccessors
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteLogEntry(FenviDor.Build.Common.Structs.SysSeg a)
		{
			// Bit 25 on the segment is set before the log parameter is built.
			Torvoto.BitHelper.SetBitOn(ref a._flag, 25);
			FenviDor.Build.Common.Structs.LogPrm logPrm = new FenviDor.Build.Common.Structs.LogPrm();
			SetLogStore(logPrm, HistoryDataStore.StoreBuilder.BuildHistoryStore((FenviDor.Hmi.Models.HistoryDataSaveModel)GetHistorySaveInfo(extendedProperty), (BuildContexts.IBuildContext)Owner, false));
			SetSysSegLog(a, logPrm);
			// The flags and texts below are set on the log read back from the segment, not on the
			// local logPrm.
			FenviDor.Build.Common.Structs.LogPrm log = (FenviDor.Build.Common.Structs.LogPrm)GetSysSegLog(a);
			object services = GetServices(Owner);
			object sourceItem = GetSourceItem(services);
			if (GetIsShowValueAndLabel(extendedProperty))
			{
				Torvoto.BitHelper.SetBitOn(ref log._flag, 31);
			}
			// Bit 0 gates every user event: the five options below (bits 1 to 5) are only checked
			// when user info is recorded.
			if (GetIsRecordUserInfo(extendedProperty))
			{
				Torvoto.BitHelper.SetBitOn(ref log._flag, 0);
				if (GetIsRecordUserLevelSuccess(extendedProperty))
				{
					Torvoto.BitHelper.SetBitOn(ref log._flag, 1);
					// When the text library is used, the text is looked up by its id. Otherwise
					// the model's per-language strings are converted through BuildTextLibrary and
					// then passed to GetTStr.
					SetSwitchGradeOk(log, GetIsUseTextLib(extendedProperty)
						? GetTextById(sourceItem, GetUserLevelSuccessTextId(extendedProperty))
						: ((TextLibrary.ITextLibraryAccess)sourceItem).GetTStr(BuildTextLibrary(((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)extendedProperty).UserLevelSuccessText, (MirrorText.MirrorCharMap)GetSecondarySource(services))));
				}
				if (GetIsRecordUserLevelFailed(extendedProperty))
				{
					Torvoto.BitHelper.SetBitOn(ref log._flag, 2);
					SetSwitchGradeNg(log, GetIsUseTextLib(extendedProperty)
						? GetTextById(sourceItem, GetUserLevelFailedTextId(extendedProperty))
						: ((TextLibrary.ITextLibraryAccess)sourceItem).GetTStr(BuildTextLibrary(((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)extendedProperty).UserLevelFailedText, (MirrorText.MirrorCharMap)GetSecondarySource(services))));
				}
				if (GetIsRecordUserLoginSuccess(extendedProperty))
				{
					Torvoto.BitHelper.SetBitOn(ref log._flag, 3);
					SetLoginOk(log, GetIsUseTextLib(extendedProperty)
						? GetTextById(sourceItem, GetUserLoginSuccessTextId(extendedProperty))
						: ((TextLibrary.ITextLibraryAccess)sourceItem).GetTStr(BuildTextLibrary(((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)extendedProperty).UserLoginSuccessText, (MirrorText.MirrorCharMap)GetSecondarySource(services))));
				}
				if (GetIsRecordUserLoginFailed(extendedProperty))
				{
					Torvoto.BitHelper.SetBitOn(ref log._flag, 4);
					SetLoginNg(log, GetIsUseTextLib(extendedProperty)
						? GetTextById(sourceItem, GetUserLoginFailedTextId(extendedProperty))
						: ((TextLibrary.ITextLibraryAccess)sourceItem).GetTStr(BuildTextLibrary(((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)extendedProperty).UserLoginFailedText, (MirrorText.MirrorCharMap)GetSecondarySource(services))));
				}
				if (GetIsRecordLogout(extendedProperty))
				{
					Torvoto.BitHelper.SetBitOn(ref log._flag, 5);
					SetLogout(log, GetIsUseTextLib(extendedProperty)
						? GetTextById(sourceItem, GetUserLogoutTextId(extendedProperty))
						: ((TextLibrary.ITextLibraryAccess)sourceItem).GetTStr(BuildTextLibrary(((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)extendedProperty).UserLogoutText, (MirrorText.MirrorCharMap)GetSecondarySource(services))));
				}
			}
			// Bits 27 to 29 copy the encoding options of the sign address. Bit 30 is set whenever
			// a sign address is used.
			if (GetIsUseSignAddress(extendedProperty))
			{
				if (GetCharIsUnicode(GetSignAddress(extendedProperty)))
				{
					Torvoto.BitHelper.SetBitOn(ref log._flag, 27);
				}
				if (GetIsHighLowExchange(GetSignAddress(extendedProperty)))
				{
					Torvoto.BitHelper.SetBitOn(ref log._flag, 28);
				}
				if (GetIsGbHighLowExchange(GetSignAddress(extendedProperty)))
				{
					Torvoto.BitHelper.SetBitOn(ref log._flag, 29);
				}
				Torvoto.BitHelper.SetBitOn(ref log._flag, 30);
				// The address's data type is forced to String before the sign variable is created
				// from it.
				SetDataType(GetCharAddressInfo(GetSignAddress(extendedProperty)), FenviDor.Hmi.DataType.String);
				SetSign(log, CreateVar(GetCharAddressInfo(GetSignAddress(extendedProperty)), GetSettingsValue(services), GetSecondaryValue(services), GetVvgValue(services), GetOtValue(services), GetEeValue(services)));
				// After the sign is created, the bits selected by 12 and 4 in the sign variable's
				// own flags are set to 0.
				Torvoto.BitHelper.SetBits(ref ((FenviDor.Build.Common.Structs.Var)GetSign(log))._flag, 12, 4, 0);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private FenviDor.Build.Common.Structs.TxtLibItm BuildTextLibrary(Dictionary<int, string> a, MirrorText.MirrorCharMap b)
		{
			// _lang is created here so that References.Add below has a table to add to.
			FenviDor.Build.Common.Structs.TxtLibItm txtLibItm = new FenviDor.Build.Common.Structs.TxtLibItm
			{
				_lang = new FenviDor.Build.Common.Structs.TLangStrOffsTab()
			};
			// Only the dictionary values are used, in enumeration order, and the keys are ignored.
			// An empty dictionary gives an item with no references.
			foreach (KeyValuePair<int, string> keyValuePair in a)
			{
				txtLibItm._lang.References.Add(TextBuilding.TextStructBuilder.ToLangStr(keyValuePair.Value, b));
			}
			return txtLibItm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetMainWindow(FenviDor.Build.Common.Structs.SysSeg a)
		{
			Torvoto.BitHelper.SetBitOn(ref a._flag, 24);
			// Bit 24 is set, and the home window id is mapped to its build id through the value
			// taken from the services.
			a._mainWinNo = GetBuildIdForWindow(GetHflsValue(GetServices(Owner)), GetHomeWindowId(DataSource));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteKeyboardState(FenviDor.Build.Common.Structs.SysSeg a)
		{
			FenviDor.Hmi.Models.Device.KeyboardModel keyboard = (FenviDor.Hmi.Models.Device.KeyboardModel)GetKeyboardInfo(DeviceInfo);
			// This counts how many of the six key settings are zero.
			int unused = (GetFirKeySetting(keyboard) == 0 ? 1 : 0)
				+ (GetSecKeySetting(keyboard) == 0 ? 1 : 0)
				+ (GetThirKeySetting(keyboard) == 0 ? 1 : 0)
				+ (GetFouKeySetting(keyboard) == 0 ? 1 : 0)
				+ (GetFifKeySetting(keyboard) == 0 ? 1 : 0)
				+ (GetSixKeySetting(keyboard) == 0 ? 1 : 0);
			// The key map count is the number of key settings that are not zero.
			SetKeyMapN(GetKeyMap(a), 6 - unused);
			// The table has one row per non-zero key setting and two columns.
			SetKeys(GetKeyMap(a), new int[GetKeyMapN(GetKeyMap(a)), 2]);
			// index is the next free row. Keys set to zero are skipped, so they leave no gaps:
			// settings 5,0,7,0,0,0 give a count of 2, with key 0 in row 0 and key 2 in row 1.
			int index = 0;
			// Slots are visited in order 0 to 5, so the rows keep the key order.
			for (int key = 0; key < 6; key++)
			{
				switch (key)
				{
				case 0:
					if (GetFirKeySetting(keyboard) != 0)
					{
						// Column 0 of the row gets the fixed code for this key slot.
						SetKeyCode(GetKeys(GetKeyMap(a)), index, 0, 3223601);
						// The row and this key's setting are passed to HandleKeyPress before index
						// moves on.
						HandleKeyPress(a, index, GetFirKeySetting(keyboard));
						index++;
					}
					break;
				case 1:
					if (GetSecKeySetting(keyboard) != 0)
					{
						SetKeyCode(GetKeys(GetKeyMap(a)), index, 0, 3289137);
						HandleKeyPress(a, index, GetSecKeySetting(keyboard));
						index++;
					}
					break;
				case 2:
					if (GetThirKeySetting(keyboard) != 0)
					{
						SetKeyCode(GetKeys(GetKeyMap(a)), index, 0, 3354673);
						HandleKeyPress(a, index, GetThirKeySetting(keyboard));
						index++;
					}
					break;
				case 3:
					if (GetFouKeySetting(keyboard) != 0)
					{
						SetKeyCode(GetKeys(GetKeyMap(a)), index, 0, 3420209);
						HandleKeyPress(a, index, GetFouKeySetting(keyboard));
						index++;
					}
					break;
				case 4:
					if (GetFifKeySetting(keyboard) != 0)
					{
						SetKeyCode(GetKeys(GetKeyMap(a)), index, 0, 3485745);
						HandleKeyPress(a, index, GetFifKeySetting(keyboard));
						index++;
					}
					break;
				case 5:
					if (GetSixKeySetting(keyboard) != 0)
					{
						SetKeyCode(GetKeys(GetKeyMap(a)), index, 0, 3551281);
						HandleKeyPress(a, index, GetSixKeySetting(keyboard));
						index++;
					}
					break;
				}
			}
		}
	}
}
