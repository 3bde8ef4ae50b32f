/*
 * Fills three parts of a SysSeg during a build: the log parameters, the main window number and the
 * key map. WriteLogEntry creates a LogPrm, attaches a history data store and a data record to the
 * segment, and then sets flag bits from the options in ExtendedProperty. For each user event it
 * records, it stores a text taken from the text library by id or built from the model's
 * per-language strings through CreateTextItem. ApplyKeyboardLayout counts the configured keys,
 * sizes the key array to that count and fills it in key order.
 */
using System.Collections.Generic;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Device;
using HistoryDataConversion;
using TextBuild;
using TextLibraries;

namespace CompiledAccessors
{
    internal partial class PropertyAccessors
    {
        private void WriteLogEntry(SysSeg sys)
        {
            // Marks the segment as carrying a log record before the LogPrm is built and attached.
            BitHelper.SetBitOn(ref sys._flag, 25);
            LogPrm log = new LogPrm();
            SetLogStore(log, HistoryDataStoreBuilder.BuildStore(GetHistoryDataSaveInfo(ExtendedProperty), BuildContext, false));
            // Every later step reaches the record through GetLog(sys) and casts it back to LogPrm,
            // so the record has to be attached here before any of those steps run.
            SetLog(sys, log);

            if (GetIsShowValueAndLabel(ExtendedProperty))
            {
                BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 31);
            }

            if (GetIsRecordUserInfo(ExtendedProperty))
            {
                // Bit 0 gates the five user-event checks below. Each enabled event sets its own
                // bit, 1 to 5, and stores one text.
                BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 0);

                if (GetIsRecordUserLevelSuccess(ExtendedProperty))
                {
                    BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 1);
                    // When the text library is in use, the text is looked up by its id. Otherwise
                    // the model's own per-language strings for this event are turned into a
                    // library item and converted with GetTStr. The other four events repeat this
                    // same pattern.
                    SetSwitchGradeOk(GetLog(sys), GetIsUseTextLib(ExtendedProperty)
                        ? GetTextById(ReadProxyUc(GetServices(BuildContext)), GetUserLevelSuccessTextId(ExtendedProperty))
                        : ((TextLibrary2)ReadProxyUc(GetServices(BuildContext))).GetTStr(CreateTextItem(((ExtendedPropertyModel)ExtendedProperty).UserLevelSuccessText, (MirrorTextTranslator)ReadProxyYt(GetServices(BuildContext)))));
                }

                if (GetIsRecordUserLevelFailed(ExtendedProperty))
                {
                    BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 2);
                    SetSwitchGradeNg(GetLog(sys), GetIsUseTextLib(ExtendedProperty)
                        ? GetTextById(ReadProxyUc(GetServices(BuildContext)), GetUserLevelFailedTextId(ExtendedProperty))
                        : ((TextLibrary2)ReadProxyUc(GetServices(BuildContext))).GetTStr(CreateTextItem(((ExtendedPropertyModel)ExtendedProperty).UserLevelFailedText, (MirrorTextTranslator)ReadProxyYt(GetServices(BuildContext)))));
                }

                if (GetIsRecordUserLoginSuccess(ExtendedProperty))
                {
                    BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 3);
                    SetLoginOk(GetLog(sys), GetIsUseTextLib(ExtendedProperty)
                        ? GetTextById(ReadProxyUc(GetServices(BuildContext)), GetUserLoginSuccessTextId(ExtendedProperty))
                        : ((TextLibrary2)ReadProxyUc(GetServices(BuildContext))).GetTStr(CreateTextItem(((ExtendedPropertyModel)ExtendedProperty).UserLoginSuccessText, (MirrorTextTranslator)ReadProxyYt(GetServices(BuildContext)))));
                }

                if (GetIsRecordUserLoginFailed(ExtendedProperty))
                {
                    BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 4);
                    SetLoginNg(GetLog(sys), GetIsUseTextLib(ExtendedProperty)
                        ? GetTextById(ReadProxyUc(GetServices(BuildContext)), GetUserLoginFailedTextId(ExtendedProperty))
                        : ((TextLibrary2)ReadProxyUc(GetServices(BuildContext))).GetTStr(CreateTextItem(((ExtendedPropertyModel)ExtendedProperty).UserLoginFailedText, (MirrorTextTranslator)ReadProxyYt(GetServices(BuildContext)))));
                }

                if (GetIsRecordLogout(ExtendedProperty))
                {
                    BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 5);
                    SetLogout(GetLog(sys), GetIsUseTextLib(ExtendedProperty)
                        ? GetTextById(ReadProxyUc(GetServices(BuildContext)), GetUserLogoutTextId(ExtendedProperty))
                        : ((TextLibrary2)ReadProxyUc(GetServices(BuildContext))).GetTStr(CreateTextItem(((ExtendedPropertyModel)ExtendedProperty).UserLogoutText, (MirrorTextTranslator)ReadProxyYt(GetServices(BuildContext)))));
                }
            }

            if (GetIsUseSign(ExtendedProperty))
            {
                // Bits 27 to 29 copy three encoding options of the sign address, and bit 30 then
                // marks that a sign is present.
                if (IsCharUnicode(GetSignAddress(ExtendedProperty)))
                {
                    BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 27);
                }
                if (GetIsHighLowExchange(GetSignAddress(ExtendedProperty)))
                {
                    BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 28);
                }
                if (GetIsGbHighLowExchange(GetSignAddress(ExtendedProperty)))
                {
                    BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 29);
                }
                BitHelper.SetBitOn(ref ((LogPrm)GetLog(sys))._flag, 30);

                // The data type is written into the address info before InvokeValueFactory reads
                // that same info, so the sign value is built with this type.
                SetDataType(GetCharAddressInfo(GetSignAddress(ExtendedProperty)), (DataType)8);
                SetSign(GetLog(sys), InvokeValueFactory(
                    GetCharAddressInfo(GetSignAddress(ExtendedProperty)),
                    GetSecondaryValue(GetServices(BuildContext)),
                    GetBzValue(GetServices(BuildContext)),
                    GetWlValue(GetServices(BuildContext)),
                    GetPpValue(GetServices(BuildContext)),
                    GetD2Value(GetServices(BuildContext))));
                // Runs after the sign is stored and acts on the flag of the Var that GetSign
                // returns, passing 12, 4 and 0 to SetBits.
                BitHelper.SetBits(ref ((Var)GetSign(GetLog(sys)))._flag, 12, 4, 0);
            }
        }

        /// <summary>
        /// Builds a library item with one language string per dictionary entry. Only the values are
        /// converted, in the dictionary's enumeration order, and the int keys are not written. An
        /// empty dictionary gives an item with an empty reference list.
        /// </summary>
        private TxtLibItm CreateTextItem(Dictionary<int, string> texts, MirrorTextTranslator translator)
        {
            TxtLibItm item = new TxtLibItm() { _lang = new TLangStrOffsTab() };
            foreach (KeyValuePair<int, string> text in texts)
            {
                item._lang.References.Add(TextBuildHelper.ToLangString(text.Value, translator));
            }
            return item;
        }

        private void SetMainWindowNo(SysSeg sys)
        {
            // Sets bit 24 to mark that a main window number is present.
            BitHelper.SetBitOn(ref sys._flag, 24);
            // Converts the home window id from the global configuration into its build id.
            sys._mainWinNo = GetBuildIdForWindow(ReadV6Value(GetServices(BuildContext)), GetHomeWindowId(GlobalConfig));
        }

        private void ApplyKeyboardLayout(SysSeg sys)
        {
            KeyboardModel keyboard = (KeyboardModel)GetKeyboardInfo(keyboardSource);
            // A setting of 0 counts as an unused key.
            int unusedKeys = (GetFirKeySetting(keyboard) == 0 ? 1 : 0)
                + (GetSecKeySetting(keyboard) == 0 ? 1 : 0)
                + (GetThirKeySetting(keyboard) == 0 ? 1 : 0)
                + (GetFouKeySetting(keyboard) == 0 ? 1 : 0)
                + (GetFifKeySetting(keyboard) == 0 ? 1 : 0)
                + (GetSixKeySetting(keyboard) == 0 ? 1 : 0);
            // The count is 6 only when all six keys are set. Each unset key lowers it by one.
            SetKeyCount(GetKeyMap(sys), 6 - unusedKeys);
            // The array gets one row per configured key, and each row has two columns. Its size is
            // read back from the stored count.
            SetKeys(GetKeyMap(sys), new int[GetKeyCount(GetKeyMap(sys)), 2]);

            // Compacts the configured keys into consecutive rows. For example, settings 5, 0, 7,
            // 0, 0, 2 give three unused keys and a count of 3. Row 0 gets the first key's code
            // with action 5, row 1 the third key's code with action 7, and row 2 the sixth key's
            // code with action 2.
            int keyIndex = 0;
            for (int i = 0; i < 6; i++)
            {
                // Each case tests the same nonzero condition used in the count, so the number of
                // rows filled matches the row count of the array.
                switch (i)
                {
                    case 0:
                        if (GetFirKeySetting(keyboard) != 0)
                        {
                            // Column 0 of the row gets the fixed code for this key position. The
                            // action for the key's setting is then handled by DispatchKeyAction at
                            // the same row index.
                            SetKeyCode(GetKeys(GetKeyMap(sys)), keyIndex, 0, 3223601);
                            DispatchKeyAction(sys, keyIndex, GetFirKeySetting(keyboard));
                            keyIndex++;
                        }
                        break;
                    case 1:
                        if (GetSecKeySetting(keyboard) != 0)
                        {
                            SetKeyCode(GetKeys(GetKeyMap(sys)), keyIndex, 0, 3289137);
                            DispatchKeyAction(sys, keyIndex, GetSecKeySetting(keyboard));
                            keyIndex++;
                        }
                        break;
                    case 2:
                        if (GetThirKeySetting(keyboard) != 0)
                        {
                            SetKeyCode(GetKeys(GetKeyMap(sys)), keyIndex, 0, 3354673);
                            DispatchKeyAction(sys, keyIndex, GetThirKeySetting(keyboard));
                            keyIndex++;
                        }
                        break;
                    case 3:
                        if (GetFouKeySetting(keyboard) != 0)
                        {
                            SetKeyCode(GetKeys(GetKeyMap(sys)), keyIndex, 0, 3420209);
                            DispatchKeyAction(sys, keyIndex, GetFouKeySetting(keyboard));
                            keyIndex++;
                        }
                        break;
                    case 4:
                        if (GetFifKeySetting(keyboard) != 0)
                        {
                            SetKeyCode(GetKeys(GetKeyMap(sys)), keyIndex, 0, 3485745);
                            DispatchKeyAction(sys, keyIndex, GetFifKeySetting(keyboard));
                            keyIndex++;
                        }
                        break;
                    case 5:
                        if (GetSixKeySetting(keyboard) != 0)
                        {
                            SetKeyCode(GetKeys(GetKeyMap(sys)), keyIndex, 0, 3551281);
                            DispatchKeyAction(sys, keyIndex, GetSixKeySetting(keyboard));
                            keyIndex++;
                        }
                        break;
                }
            }
        }
    }
}
