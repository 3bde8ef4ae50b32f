/*
 * Fills the email, LAN and watch-address parts of a system segment (SysSeg) from the configuration
 * models during a build. WriteMailConfig checks whether email is used, then sets flag bits and
 * copies the server, account, password and sender strings into fixed buffers. It binds the status
 * addresses when output is on, and builds the recipient table through BuildRecipients.
 * WriteWatchAddresses turns each watch-address item into a numbered value entry, getting its
 * format string from GetDisplayFormat. It then adds widget-update entries for operation records
 * that match no watch address, numbering them after the signals. A failure while writing mail is
 * rethrown as a LocatedBuildException pointing at the email tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BuildContexts;
using BuildErrors;
using DeviceHosting;
using Torvoto;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.WatchAddressTable;

namespace CompiledAccessors
{
    internal partial class PropertyAccessors
    {
        /// <summary>
        ///     电子邮件编译
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteMailConfig(SysSeg sourceMailCtrl, BuildContext context)
        {
            try
            {
                // Read before the use-email check, because when email is disabled the segment's
                // _mail is cleared instead of filled.
                var mailctrl = sourceMailCtrl._mail;

                var mail = (IEmailConfigModel) GetEmailConfig(ReadProxyYip(GetServices(context)));
                if (!GetUseEmail(mail))
                {
                    // With email off, no mail block is written and bit 4 of _res2 is left as it
                    // was.
                    sourceMailCtrl._mail = null;
                    return;
                }

                // Bit 4 of _res2 marks email as enabled, so it is set only after the check above
                // passes.
                BitHelper.SetBitOn(ref sourceMailCtrl._res2, 4);

                //邮件服务器设置
                if (GetUseServerVerification(mail))
                {
                    // Bit 0 of _flag marks server verification as on. SetBits with 8 and 2 then
                    // writes the code 1 for PopBeforeSmtp or 2 for EsmtpAuthentication, and any
                    // other type leaves those bits untouched.
                    BitHelper.SetBitOn(ref mailctrl._flag, 0);
                    switch (GetServerVerificationType(mail))
                    {
                        case ServerVerificationType.PopBeforeSmtp:
                            BitHelper.SetBits(ref mailctrl._flag, 8, 2, 1);
                            break;
                        case ServerVerificationType.EsmtpAuthentication:
                            BitHelper.SetBits(ref mailctrl._flag, 8, 2, 2);
                            break;
                    }
                }

                // Characters are copied one by one up to the string length, so the fixed
                // _smtpServer buffer must be at least that long; the same holds for the account,
                // password and sender address loops below.
                for (var i = 0; i < GetStringLength(GetServer(mail)); i++)
                {
                    mailctrl._smtpServer[i] = GetCharAt(GetServer(mail), i);
                }

                mailctrl._port = GetPort(mail);

                for (var i = 0; i < GetStringLength(GetAccount(mail)); i++)
                {
                    mailctrl._account[i] = GetCharAt(GetAccount(mail), i);
                }

                for (var i = 0; i < GetStringLength(GetPassword(mail)); i++)
                {
                    mailctrl._password[i] = GetCharAt(GetPassword(mail), i);
                }

                // The sender name is UTF-8 encoded and each byte is stored as one char, so a
                // three-byte UTF-8 character fills three slots of _senderName.
                var senderNameBytes = (byte[]) EncodeText(GetUtf8Encoding(), GetEmailName(mail));
                for (var i = 0; i < senderNameBytes.Length; i++)
                {
                    mailctrl._senderName[i] = (char) senderNameBytes[i];
                }

                for (var i = 0; i < GetStringLength(GetSenderMail(mail)); i++)
                {
                    mailctrl._senderAddr[i] = GetCharAt(GetSenderMail(mail), i);
                }

                // Send and return status addresses are bound only when output is enabled; each
                // resolves its address model through InvokeValueFactory with the values read from
                // the services.
                if (GetIsOutput(mail))
                {
                    mailctrl._state = (Var) InvokeValueFactory(GetSendStatus(mail),
                        GetSecondaryValue(GetServices(BuildContext)), GetBzValue(GetServices(BuildContext)),
                        GetWlValue(GetServices(BuildContext)), GetPpValue(GetServices(BuildContext)),
                        GetD2Value(GetServices(context)));

                    mailctrl._return = (Var) InvokeValueFactory(GetReturnStatus(mail),
                        GetSecondaryValue(GetServices(BuildContext)), GetBzValue(GetServices(BuildContext)),
                        GetWlValue(GetServices(BuildContext)), GetPpValue(GetServices(BuildContext)),
                        GetD2Value(GetServices(context)));
                }

                // Recipients are built whether or not output is enabled.
                mailctrl._recipients = BuildRecipients(mail.ReceiverItems);
            }
            catch (Exception)
            {
                // The thrown exception is located at the Email tab under the Configurations root,
                // so the error points the user at the email settings.
                var newEx = new LocatedBuildException();
                AddTabItemLocation(newEx, HmiConfigurationLocationTable.Email);
                AddIdentityLocation(newEx, RootLocationTable.Configurations);
                throw newEx;
            }
        }

        /// <summary>
        ///     群发收件人列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TRecipientInfOffsTab BuildRecipients(
            IEnumerable<IReceiverItemModel> items)
        {
            var tRecipientInfOffsTab = new TRecipientInfOffsTab();

            // Only group IDs 1 to 64 are kept; other items are skipped and produce no entry.
            foreach (var item in items.Where(pv => pv.GroupSerialId > 0 && pv.GroupSerialId <= 64))
            {
                var tRecipientInf = new TRecipientInf();
                // Two 32-bit masks cover the 64 groups: IDs 1 to 32 set bit ID-1 of mask[0], and
                // IDs 33 to 64 set bit ID-33 of mask[1], so group 40 sets bit 7 of mask[1].
                if (item.GroupSerialId <= 32)
                {
                    BitHelper.SetBitOn(ref tRecipientInf._groupMask[0], item.GroupSerialId - 1);
                }
                else
                {
                    BitHelper.SetBitOn(ref tRecipientInf._groupMask[1], item.GroupSerialId - 33);
                }

                // The address is copied char by char, so _email must be at least as long as
                // ReceiverMail.
                for (var i = 0; i < item.ReceiverMail.Length; i++)
                {
                    tRecipientInf._email[i] = item.ReceiverMail[i];
                }

                tRecipientInfOffsTab.References.Add(tRecipientInf);
            }

            return tRecipientInfOffsTab;
        }

        /// <summary>
        ///     组网编译
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteLanAddress(SysSeg sourceSysSeg)
        {
            // When LAN is not used, the segment is left untouched.
            if (!GetUseLan(keyboardSource))
            {
                return;
            }

            // Bit 0 of _res2 marks the LAN address as present.
            BitHelper.SetBitOn(ref sourceSysSeg._res2, 0);

            sourceSysSeg._lanIp = ParseIpAddress((string) GetLanIP(GetLocalConnectionInfo(keyboardSource)));
        }

        /// <summary>
        ///     信号编译
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteWatchAddresses(SysSeg sourceSegment, BuildContext context)
        {
            // Bit 23 of _flag is set even when the watch-address list is empty.
            BitHelper.SetBitOn(ref sourceSegment._flag, 23);

            // ToList fixes one snapshot, so the indexes used here and the name search over records
            // below see the same items.
            var signals = ((IWatchAddressTableBuildService) ReadProxyBb(GetServices(context))).WatchAddressItems.ToList();
            for (var i = 0; i < signals.Count; i++)
            {
                var df = new DataFmt {_nDecs = GetDecimalValue(signals[i])};
                SetDataFormat(df, GetDisplayFormat(GetNewDataType(signals[i]), GetIsUnicode(signals[i])));

                // The sign flag, the leading-zero flag and the integer width apply only to
                // non-string types.
                if (GetNewDataType(signals[i]) != WatchAddressDataType.String)
                {
                    if (GetIsShowPlus(signals[i]))
                    {
                        BitHelper.SetBitOn(ref df._datFlg, 2);
                    }

                    if (GetIsShowBeforeZero(signals[i]))
                    {
                        BitHelper.SetBitOn(ref df._datFlg, 3);
                    }

                    var dataType = GetNewDataType(signals[i]);
                    // For Int32, Int64, Float and Double, the stored integer width is one more
                    // than configured, so 5 becomes 6; other numeric types keep the value.
                    if (dataType == WatchAddressDataType.Int32 || dataType == WatchAddressDataType.Int64 ||
                        dataType == WatchAddressDataType.Float || dataType == WatchAddressDataType.Double)
                    {
                        df._nInts = GetIntegerValue(signals[i]) + 1;
                    }
                    else
                    {
                        df._nInts = GetIntegerValue(signals[i]);
                    }
                }

                var item = new EvtCurVal
                {
                    _dat = (Var) InvokeValueFactory((AddressModel) GetAddressInfo(signals[i]),
                        GetSecondaryValue(GetServices(BuildContext)), GetBzValue(GetServices(BuildContext)),
                        GetWlValue(GetServices(BuildContext)), GetPpValue(GetServices(context)),
                        GetD2Value(GetServices(context))),
                    _fmt = df
                };

                // For strings, SetBits with 12 and 4 clears that field of the value's _flag to 0.
                if (GetNewDataType(signals[i]) == WatchAddressDataType.String)
                {
                    BitHelper.SetBits(ref item._dat._flag, 12, 4, 0);
                }

                // Value entries are numbered from 1 in list order: signal i gets ID i+1.
                sourceSegment._libCurVal.Items.Add(new LibFrmItem<EvtCurVal>((uint) (i + 1), item));
            }

            var records = ((StudioServiceContainer) GetServices(context)).GetOperationRecords();
            // Widget IDs continue after the signals, so with 3 signals the first added record gets
            // ID 4.
            var widgetIndex = signals.Count;
            foreach (var record in records)
            {
                var filter = new OperationRecordFilter();
                filter.item = record;
                // A record whose watch-address name matches a signal is skipped and uses no ID.
                if (signals.FirstOrDefault(filter.MatchWatchAddressName) != null)
                {
                    continue;
                }

                //更新值文件的widget值，一条一条添加
                widgetIndex++;
                // The record's window graphics are loaded first so that the following FindIndex
                // searches that window's components.
                LoadWindowGraphics(context, (string) GetWindowId(filter.item), WindowModels);
                // If no component matches, FindIndex returns -1, which becomes 65535 after the
                // ushort cast below.
                var graphicIndex = GetGraphicModels().FindIndex(filter.MatchGraphicComponent);
                var windowBuildId = GetBuildIdForWindow(ReadV6Value(GetServices(BuildContext)),
                    ParseGuid(GetWindowId(filter.item)));

                // A widget entry carries no data address: _widget holds the window build ID and
                // the graphic index, and _flag 1 marks the entry.
                var updateWidget = new EvtCurVal();
                var fmt = new DataFmt {_nDecs = 0};
                // Widget entries use an empty format string with no decimals.
                SetDataFormat(fmt, "");
                updateWidget._fmt = fmt;
                updateWidget._widget = new ushort[2];
                updateWidget._widget[0] = (ushort) windowBuildId;
                updateWidget._widget[1] = (ushort) graphicIndex;
                updateWidget._flag = 1;

                sourceSegment._libCurVal.Items.Add(new LibFrmItem<EvtCurVal>((uint) widgetIndex, updateWidget));
            }
        }

        /// <summary>
        /// Maps a watch-address type to a printf-style format: signed types use %d, unsigned %u,
        /// hex %x, binary %b, Float %f and Double %lf; strings use %S when Unicode and %s
        /// otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetDisplayFormat(WatchAddressDataType watchAddressDataType, bool isUnicode)
        {
            switch (watchAddressDataType)
            {
                case WatchAddressDataType.Int32:
                    return "%d";
                case WatchAddressDataType.UInt32:
                    return "%u";
                case WatchAddressDataType.Int64:
                    return "%d";
                case WatchAddressDataType.UInt64:
                    return "%u";
                case WatchAddressDataType.Int16:
                    return "%d";
                case WatchAddressDataType.UInt16:
                    return "%u";
                case WatchAddressDataType.Hex16:
                    return "%x";
                case WatchAddressDataType.Hex32:
                    return "%x";
                case WatchAddressDataType.Bin16:
                    return "%b";
                case WatchAddressDataType.Bin32:
                    return "%b";
                case WatchAddressDataType.Float:
                    return "%f";
                case WatchAddressDataType.Double:
                    return "%lf";
                case WatchAddressDataType.String:
                    return isUnicode ? "%S" : "%s";
                default:
                    // Any unlisted type throws, with the type name appended to the message.
                    throw new InvalidOperationException((string) ConcatStrings("WatchAddressDataType数据异常", watchAddressDataType.ToString()));
            }
        }
    }
}
