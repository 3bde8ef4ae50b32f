/*
 * Fills the mail, LAN and monitoring parts of a system segment from the HMI configuration held in
 * the build services. The mail writer reads the email model, packs its switches into flag bits and
 * copies its strings one character per slot into the mail block, passing the receiver list to the
 * recipient builder. When email is off, the mail block is removed from the segment. The LAN writer
 * stores the local IP as a packed integer, but only when LAN is enabled. The watch writer appends
 * numbered current-value items, first one per watch-table entry and then one per operation record
 * not already named in that table, with ids continuing the same sequence.
 */
using BuildContexts;
using BuildServices;
using LocationState;
using System;
using System.Linq;
using System.Collections.Generic;
using Torvoto;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.WatchAddressTable;
namespace SystemSegmentBuild
{
    /// <summary>
    /// 提供系统段编译服务
    /// </summary>
	internal partial class PropertyAccessors
    {
	    #region private function

        /// <summary>
        ///     构造电子邮件配置
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteMailConfig(SysSeg sysSeg, IBuildContext buildContext)
        {
            // Any failure while reading or copying the email settings is replaced by a location
            // frame that points at the Email tab of the configurations, so the original exception
            // does not reach the caller.
            try
            {
                var mailCtrl = sysSeg._mail;
                // The email model comes from the first service value of the build context; the
                // cast throws if that value is of another type, and the catch below turns this
                // into the location frame.
                var emailConfig = (IEmailConfigModel)GetEmailConfig(UnwrapFirstValue(GetServices(buildContext)));
                if (GetUseEmail(emailConfig))
                {
                    // Bit 4 of the segment's second reserved word marks email as enabled; the LAN
                    // writer uses bit 0 of the same word.
                    BitHelper.SetBitOn(ref sysSeg._res2, 4);

                    // Bit 0 of the mail flag records that the server asks for verification. The
                    // type bits are written only in this branch, so with verification off they
                    // stay 0 whatever type is chosen.
                    if (GetUseServerVerification(emailConfig))
                    {
                        BitHelper.SetBitOn(ref mailCtrl._flag, 0);

                        var serverVerificationType = GetServerVerificationType(emailConfig);


                        switch (serverVerificationType)
                        {
                            //明文口令
                            case ServerVerificationType.SSL:
                                // Bits 8 and 9 hold the verification type: 1 for SSL and 2
                                // for TLS (the member values). None leaves them at 0.
                                BitHelper.SetBits(ref mailCtrl._flag, 8,2,1);
                                break;
                            case ServerVerificationType.TLS:
                                BitHelper.SetBits(ref mailCtrl._flag, 8, 2, 2);
                                break;
                            case ServerVerificationType.None:
                                break;
                            default:
                                break;
                        }
                    }

                    // Each string is copied one character per array slot from index 0. A string
                    // longer than its array makes the indexer throw, and the catch reports the
                    // Email location.
                    for (int i = 0; i < GetStringLength(GetServer(emailConfig)); i++)
                    {
                        mailCtrl._smtpServer[i] = GetCharAt(GetServer(emailConfig), i);
                    }

                    mailCtrl._port = GetPort(emailConfig);

                    for (int i = 0; i < GetStringLength(GetAccount(emailConfig)); i++)
                    {
                        mailCtrl._account[i] = GetCharAt(GetAccount(emailConfig), i);
                    }

                    for (int i = 0; i < GetStringLength(GetPassword(emailConfig)); i++)
                    {
                        mailCtrl._password[i] = GetCharAt(GetPassword(emailConfig), i);
                    }

                    // The sender name is stored as UTF-8 bytes, one byte per char slot, so a
                    // non-ASCII character takes several slots; a name of one three-byte character
                    // fills slots 0 to 2.
                    var senderNameBytes = (byte[])GetEncodedBytes(GetUtf8Encoding(), GetName(emailConfig));
                    for (int i = 0; i < senderNameBytes.Length; i++)
                    {
                        mailCtrl._senderName[i] = (char)senderNameBytes[i];
                    }

                    for (int i = 0; i < GetStringLength(GetSenderMail(emailConfig)); i++)
                    {
                        mailCtrl._senderAddr[i] = GetCharAt(GetSenderMail(emailConfig), i);
                    }

                    // The send and return status variables are built only when output is enabled;
                    // otherwise those fields are not assigned here.
                    if (GetIsOutput(emailConfig))
                    {
                        mailCtrl._state = (Var)CreateVar(GetSendStatus(emailConfig), GetSettingsValue(GetServices(Owner)), GetSecondaryValue(GetServices(Owner)), GetVvgValue(GetServices(Owner)), GetOtValue(GetServices(Owner)), GetEeValue(GetServices(buildContext)));
                        mailCtrl._return = (Var)CreateVar(GetReturnStatus(emailConfig), GetSettingsValue(GetServices(Owner)), GetSecondaryValue(GetServices(Owner)), GetVvgValue(GetServices(Owner)), GetOtValue(GetServices(Owner)), GetEeValue(GetServices(buildContext)));
                    }

                    // Receiver items are read straight from the model, and only the enabled
                    // entries that have an address reach the table.
                    mailCtrl._recipients = BuildRecipients(emailConfig.ReceiverItems);

                }
                else
                {
                    // With email off, the whole mail block is dropped from the segment, and the
                    // local reference taken above is simply discarded.
                    sysSeg._mail = null;
                }

            }
            catch (Exception)
            {
                // The frames are registered with the Email tab first and the configurations root
                // second, and the frame object itself is thrown as the exception.
                var locationFrames = new LocationFrames();
                RegisterTabItemFrame(locationFrames, HmiConfigurationLocationTable.Email);
                RegisterIdentityFrame(locationFrames, RootLocationTable.Configurations);
                throw locationFrames;
            }
            
        }

        /// <summary>
        ///     构造接收者队列
        /// </summary>
        /// <param name="receiverItems"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private TRecipientInfOffsTab BuildRecipients(IEnumerable<IReceiverItemModel> receiverItems)
        {
            //没有允许发送或者邮箱地址为空的则不做编译
            var recipientInfOffsTab=new TRecipientInfOffsTab();
            // Disabled entries and entries with a null address are skipped, so a recipient's table
            // position can differ from its model position. An empty address string still passes
            // and yields an entry with no characters.
            foreach (var receiverItem in receiverItems.Where(o=>o.IsUse&&(o.ReceiverMail!=null)))
            {
                var recipientInf=new TRecipientInf();
                // Group ids are 1-based and split across two 32-bit mask words: id 5 sets bit 4 of
                // word 0, and id 40 sets bit 7 of word 1. Each recipient gets exactly one group
                // bit.
                if (receiverItem.GroupSerialId <= 32)
                {
                    BitHelper.SetBitOn(ref recipientInf._groupMask[0], receiverItem.GroupSerialId-1);
                }
                else
                {
                    BitHelper.SetBitOn(ref recipientInf._groupMask[1], receiverItem.GroupSerialId-33);
                }

                for (int i = 0; i < receiverItem.ReceiverMail.Length; i++)
                {
                    recipientInf._email[i] = receiverItem.ReceiverMail[i];
                }
                recipientInfOffsTab.References.Add(recipientInf);
            }
            return recipientInfOffsTab;
        }

        /// <summary>
        ///     构造LanIp信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteLanIp(SysSeg sysSeg)
        {
            // With LAN disabled, neither the enable bit nor the address is written.
            if (!GetUseLan(DeviceInfo))
            {
                return;
            }

            BitHelper.SetBitOn(ref sysSeg._res2, 0);
            sysSeg._lanIp = IpStringToUInt((string)GetLanIp(GetLocalConnectionInfo(DeviceInfo)));
        }


        /// <summary>
        ///     构造事件监控和动画可见度监控
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteWatchAddresses(SysSeg sysSeg, IBuildContext buildContext)
        {
            // Bit 23 of the segment flag is set even when the watch table and the operation
            // records are both empty.
            BitHelper.SetBitOn(ref sysSeg._flag, 23);

            // The watch items are copied into a list once, so the index loop below and the name
            // lookup in the second loop work on the same snapshot.
            var watchAddressList = ((IWatchAddressTableBuildService)GetRecordKey(GetServices(buildContext))).WatchAddressItems.ToList();

            for (int i = 0; i < GetListCount(watchAddressList); i++)
            {
                var watchAddressItem = watchAddressList[i];
                // Decimal places come straight from the item. The format string follows from its
                // data type and, for strings, from its Unicode setting.
                var dataFmt = new DataFmt { _nDecs = GetDecimalValue(watchAddressItem) };
                SetFormat(dataFmt, getTextFormat(GetNewDataType(watchAddressItem), GetIsUnicode(watchAddressItem)));

                // Sign, leading-zero and integer-digit settings apply only to non-string types.
                if (GetNewDataType(watchAddressItem) != WatchAddressDataType.String)
                {
                    if (GetIsShowPlus(watchAddressItem))
                    {
                        // Bit 2 of the display flag asks for a plus sign, and bit 3 asks for
                        // leading zeros.
                        BitHelper.SetBitOn(ref dataFmt._datFlg, 2);
                    }

                    if (GetIsShowBeforeZero(watchAddressItem))
                    {
                        BitHelper.SetBitOn(ref dataFmt._datFlg, 3);
                    }

                    var dataType = GetNewDataType(watchAddressItem);
                    // For Int16, Int32, Float and Double the stored integer-digit count is one
                    // more than configured, so 5 becomes 6. Unsigned, BCD, hex and binary types
                    // keep the configured count.
                    if (dataType == WatchAddressDataType.Int16 || dataType == WatchAddressDataType.Int32 ||
                        dataType == WatchAddressDataType.Float || dataType == WatchAddressDataType.Double)
                    {
                        dataFmt._nInts = GetIntegerValue(watchAddressItem) + 1u;
                    }
                    else
                    {
                        dataFmt._nInts = GetIntegerValue(watchAddressItem);
                    }
                }

                var currAddress = new EvtCurVal
                                  {
                                      _dat = (Var)CreateVar((AddressModel)GetAddressInfo(watchAddressItem), GetSettingsValue(GetServices(Owner)), GetSecondaryValue(GetServices(Owner)), GetVvgValue(GetServices(Owner)), GetOtValue(GetServices(buildContext)), GetEeValue(GetServices(buildContext))),
                                      _fmt = dataFmt
                                  };

                if (GetNewDataType(watchAddressItem) == WatchAddressDataType.String)
                {
                    // For strings, bits 12 to 15 of the variable flag are cleared after the
                    // variable is built, overriding what CreateVar set there.
                    BitHelper.SetBits(ref currAddress._dat._flag, 12, 4, 0);
                }

                // Ids are 1-based positions in the watch list, so the third item gets id 3.
                sysSeg._libCurVal.Items.Add(new LibFrmItem<EvtCurVal>((uint)(i + 1), currAddress));
            }

            var operationRecords = ((HmiServiceContainer)GetServices(buildContext)).OperationRecords();
            // Operation-record items continue numbering after the watch items: with three watch
            // items, the first added record gets id 4.
            var itemCount = GetListCount(watchAddressList);

            // A record whose Name equals any watch item's Name is skipped without using an id, so
            // ids stay contiguous.
            foreach (var operationRecord in operationRecords)
            {
                //已在监控表中的跳过
                if (watchAddressList.FirstOrDefault(o => o.Name == operationRecord.Name) != null)
                {
                    continue;
                }

                itemCount++;

                //设定监控可见度
                LoadWindowGraphics(buildContext, (string)GetWindowId(operationRecord), windowModels);
                // The widget value is the position in the graphic list of the component whose id
                // matches the record's component id. That id is parsed from GUID text, and the
                // parse throws if the text is not a GUID.
                var widget = GetGraphicModels().FindIndex(o => o.UniqueId == Guid.Parse(operationRecord.ComponentId));
                var windowBuildId = GetBuildIdForWindow(GetHflsValue(GetServices(Owner)), ParseGuid(GetWindowId(operationRecord)));

                // Record items carry no value variable. They hold an empty format with zero
                // decimals, the window build id and widget index as two 16-bit values, and flag 1.
                var evtCurVal = new EvtCurVal();
                var recordFmt = new DataFmt { _nDecs = 0u };
                SetFormat(recordFmt, "");
                evtCurVal._fmt = recordFmt;
                evtCurVal._widget = new ushort[2];
                evtCurVal._widget[0] = (ushort)windowBuildId;
                evtCurVal._widget[1] = (ushort)widget;
                evtCurVal._flag = 1u;

                sysSeg._libCurVal.Items.Add(new LibFrmItem<EvtCurVal>((uint)itemCount, evtCurVal));
            }
        }

        /// <summary>
        /// Maps a watch data type to its printf-style conversion: signed integers to %d, unsigned
        /// and BCD to %u, hex to %x, binary to %b, float to %f and double to %lf. Strings map to %S
        /// when the flag is set, otherwise %s, and the caller passes the item's Unicode setting as
        /// that flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string getTextFormat(WatchAddressDataType dataType, bool isPaged)
        {
            switch (dataType)
            {
                case WatchAddressDataType.Int16:
                    return "%d";
                case WatchAddressDataType.Uint16:
                    return "%u";
                case WatchAddressDataType.Int32:
                    return "%d";
                case WatchAddressDataType.Uint32:
                    return "%u";
                case WatchAddressDataType.BCD16:
                    return "%u";
                case WatchAddressDataType.BCD32:
                    return "%u";
                case WatchAddressDataType.Hex16:
                    return "%x";
                case WatchAddressDataType.Hex32:
                    return "%x";
                case WatchAddressDataType.Binary16:
                    return "%b";
                case WatchAddressDataType.Binary32:
                    return "%b";
                case WatchAddressDataType.Float:
                    return "%f";
                case WatchAddressDataType.Double:
                    return "%lf";
                case WatchAddressDataType.String:
                    if (isPaged)
                    {
                        return "%S";
                    }

                    return "%s";
                default:
                    // Any other type value throws, with the type name appended to the message.
                    throw new InvalidOperationException(("WatchAddressDataType数据异常") + dataType.ToString());
            }
        }
        #endregion

    }
}
