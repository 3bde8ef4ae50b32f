/*
 * Fills a SysSeg record from device and global configuration: printer serial parameters, local IP
 * mode and addresses, upload, UnCompile, developer and download passwords, component display flags
 * with two error-state icons, and backlight and screensaver settings. Each Configure or Apply
 * method writes its own fields and flag bits on the segment passed in. Values are read from
 * DeviceInfo, DataSource or the build context's services. ApplyIpObtainWay calls
 * ApplyNetworkAddresses itself. IP strings are packed into uints with the first octet in the low
 * byte, and passwords are stored as uppercase MD5 hex encoded as ASCII.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Windows.Media;
using BuildContexts;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Components;
using GraphicImages;
using PictureInfos;
using Size = FenviDor.Build.Common.Structs.Size;

namespace SystemSegmentBuild
{
    internal partial class PropertyAccessors
    {
        /// <summary>
        /// 构建打印机
        /// </summary>
        private void ConfigurePrinterPort(SysSeg sysSeg)
        {
            var item = (PrinterModel) GetPrinterInfo(DeviceInfo);
            var port = (IEnumerable<char>) GetPrinterComm(item);
            // The port number is made zero-based: if the trailing digits of the port string are 3,
            // ParseInt gives 3 and _no becomes 2.
            SetSysSegPrinterDriver(sysSeg, new PrtDrvPrm
            {
                _hardware = 0,
                _no = (ushort) (ParseInt(KeyboardComSettings.KeyboardComMapper.TrailingDigits((string)port)) - 1),
                _dataBits = (byte) GetPrinterData(item),
                _checkBits = (byte) (int) GetPrinterParity(item),
                _baud = (uint) GetPrinterBote(item),
                _stopBits = (byte) GetPrinterStopBits(item)
            });

            var printerDriver = (PrtDrvPrm) GetSysSegPrinterDriver(sysSeg);
            var portType = (string) GetPrinterWorkMode(item);
            // Only these three strings set _workMode (RS485-2 gives 2, RS485-4 gives 1, RS232
            // gives 0); any other value leaves the field as it was.
            if (portType == "RS485-2")
            {
                printerDriver._workMode = 2;
            }
            else if (portType == "RS485-4")
            {
                printerDriver._workMode = 1;
            }
            else if (portType == "RS232")
            {
                printerDriver._workMode = 0;
            }

            // Copies the driver name character by character and stops before the first '.', so
            // "abc.drv" gives "abc"; a name with no dot is copied whole.
            for (int i = 0; i < GetStringLength(GetPrinterDriver(item)); i++)
            {
                if (GetCharAt(GetPrinterDriver(item), i) == '.')
                    break;

                printerDriver._name[i] = GetCharAt(GetPrinterDriver(item), i);
            }
        }

        /// <summary>
        /// 构建本机连接模式设置
        /// </summary>
        private void ApplyIpObtainWay(SysSeg sysSeg)
        {
            var localConn = (LocalConnectionModel) GetLocalConnectionInfo(DeviceInfo);
            // Automatic sets bit 22 of _flag and Static clears it; any other enum value throws
            // before any address is written.
            switch (GetLocalIPObtainWay(localConn))
            {
                case IPObtainWay.Automatic:
                    BitHelper.SetBitOn(ref sysSeg._flag, 22);
                    break;
                case IPObtainWay.Static:
                    BitHelper.SetBitOff(ref sysSeg._flag, 22);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            ApplyNetworkAddresses(sysSeg, localConn);
        }


        /// <summary>
        /// 构建本机IP地址
        /// </summary>
        private void ApplyNetworkAddresses(SysSeg sysSeg, LocalConnectionModel localConn)
        {
            // The primary addresses are written only for a Fixed IP type; otherwise _netAddrs
            // keeps its earlier contents. The slot order is IP, gateway, mask, DNS1, DNS2, which
            // differs from the second set below.
            if (GetLocalIPType(localConn) == IPValueType.Fixed)
            {
                sysSeg._netAddrs[0] = IpStringToUInt((string) GetLocalIP(localConn));
                sysSeg._netAddrs[1] = IpStringToUInt((string) GetLocalGateWay(localConn));
                sysSeg._netAddrs[2] = IpStringToUInt((string) GetLocalSubnetMask(localConn));
                sysSeg._netAddrs[3] = IpStringToUInt((string) GetLocalDns1(localConn));
                sysSeg._netAddrs[4] = IpStringToUInt((string) GetLocalDns2(localConn));
            }

            // Bit 13 of _flag2 is set unconditionally, even when every second-address value is
            // empty.
            BitHelper.SetBitOn(ref sysSeg._flag2, 13);

            // The second set is stored as IP, mask, gateway; an empty or null string becomes 0
            // instead of being parsed.
            sysSeg._netAddrs2[0] = IsNullOrEmptyString(GetLocalIp2(localConn))
                                 ? 0u
                                 : IpStringToUInt((string) GetLocalIp2(localConn));

            sysSeg._netAddrs2[1] = IsNullOrEmptyString(GetLocalSubnetMask2(localConn))
                                 ? 0u
                                 : IpStringToUInt((string) GetLocalSubnetMask2(localConn));

            sysSeg._netAddrs2[2] = IsNullOrEmptyString(GetLocalGateWay2(localConn))
                                 ? 0u
                                 : IpStringToUInt((string) GetLocalGateWay2(localConn));

            // The last two slots of the second set are always cleared.
            sysSeg._netAddrs2[3] = 0u;
            sysSeg._netAddrs2[4] = 0u;
        }

        /// <summary>
        /// 将IP地址字符串转换为无符号整数
        /// </summary>
        /// <param name="str">需要转换的字符串</param>
        /// <returns></returns>
        private uint IpStringToUInt(string str)
        {
            uint ret=0;
            var retByte = (byte[]) GetIPAddressBytes(ParseIPAddress(str));
            for (int i = 0; i < retByte.Length; i++)
                ret |= ByteToUInt32(retByte[i]) << i*8;
            return ret;
        }

        private void ApplyUploadPassword(SysSeg sysSeg)
        {
            // When enabled, bit 11 (0x800) of _flag is set and the configured password is stored.
            // When disabled, the flag is left alone and a random password fills the slot instead.
            if (IsUploadEnabled(DataSource))
            {
                sysSeg._flag |= 0x800u;
                var password = new EncryptPassword();
                SetEncryptPasswordValue(password, GetUploadPassword(DataSource));
                SetSysSegUploadPassword(sysSeg, password);
            }
            else
                SetSysSegUploadPassword(sysSeg, GenerateRandomPassword());
        }


        private void ApplyEncryptedPassword(SysSeg sysSeg)
        {
            // Same pattern as the upload password, using bit 19 (0x80000) of _flag and the
            // UnCompile password slot.
            if (IsDecompileEnabled(DataSource))
            {
                sysSeg._flag |= 0x80000u;
                var password = new EncryptPassword();
                SetEncryptPasswordValue(password, GetDecompilePassword(DataSource));
                SetSysSegUnCompilePassword(sysSeg, password);
            }
            else
                SetSysSegUnCompilePassword(sysSeg, GenerateRandomPassword());
        }


        private void ApplyDeveloperSignature(SysSeg sysSeg)
        {
            // When enabled, bit 6 (0x40) of _flag2 is set and _developer receives the 32 ASCII
            // bytes of the password's MD5 hex. When disabled, neither is touched.
            if (IsDeveloperEnabled(DataSource))
            {
                sysSeg._flag2 |= 0x40;
                sysSeg._developer = new Md5String
                {
                    _data = GetAsciiBytes(ComputeMd5Hex((string) GetDeveloperPassword(DataSource)))
                };
            }
        }

        private void ApplyMd5Signature(SysSeg sysSeg)
        {
            if (IsDownloadEnabled(DataSource))
            {
                // Download protection uses bit 1 (value 2) of _res2 instead of a _flag bit, and
                // stores its MD5 hex through SetSysSegDownload.
                sysSeg._res2 |= 2;
                SetSysSegDownload(sysSeg, new Md5String
                {
                    _data = GetAsciiBytes(ComputeMd5Hex((string) GetDownloadPassword(DataSource)))
                });
            }
        }

        private void ApplyComponentDisplaySettings(SysSeg sysSeg, IBuildContext context, ExtendedPropertyModel extendedProperty)
        {
            // Bit 2 of _res2 is set on every call, before any option is checked.
            BitHelper.SetBitOn(ref sysSeg._res2, 2);

            // The first-status and show-zero options each write a field of _globCmpPrm._flag, at
            // offsets 0 and 5; when an option is off, its field is not touched.
            if (IsDisplayFirstStatus(extendedProperty))
                BitHelper.SetBits(ref sysSeg._globCmpPrm._flag, 0, 3, 1);

            if (IsDisplayZero(extendedProperty))
                BitHelper.SetBits(ref sysSeg._globCmpPrm._flag, 5, 3, 1);

            // Returns here when error icons are off. The _res2 bit and the two option fields above
            // have already been applied.
            if (!IsShowErrorIcon(GetExtendedPropertyService(GetServices(context))))
                return;

            BitHelper.SetBitOn(ref sysSeg._globCmpPrm._flag, 4);
            // Bit 4 marks that state icons are present, and the icons are sized 16 by 16.
            sysSeg._globCmpPrm._szState = new Size { _ht = 16, _wd = 16 };

            // Each shared bitmap is encoded as PNG bytes and read for width, height and image
            // type. It is then registered with the picture service, whose build id goes into
            // _ids[0] for the first icon and _ids[1] for the second.
            var firstData = (byte[]) BitmapToBytes(GetSharedInstanceValue(), GetPngImageFormat());
            var firstMetadata = new PictureMetadata(firstData);
            var firstPicture = new PictureInfo(firstData, default(Color?), GetPictureRawWidth(firstMetadata),
                GetPictureRawHeight(firstMetadata), GetPictureImageType(firstMetadata), true);
            sysSeg._globCmpPrm._ids[0] = ((IPictureInfoService) GetPictureService(GetServices(context))).GetBuildId(firstPicture);

            var secondData = (byte[]) BitmapToBytes(GetSharedCesValue(), GetPngImageFormat());
            var secondMetadata = new PictureMetadata(secondData);
            var secondPicture = new PictureInfo(secondData, default(Color?), GetPictureRawWidth(secondMetadata),
                GetPictureRawHeight(secondMetadata), GetPictureImageType(secondMetadata), true);
            sysSeg._globCmpPrm._ids[1] = ((IPictureInfoService) GetPictureService(GetServices(context))).GetBuildId(secondPicture);

            // Both position entries receive identical bit fields, so the two icons are placed the
            // same way.
            BitHelper.SetBits(ref sysSeg._globCmpPrm._pos[0], 0, 3, 2);
            BitHelper.SetBits(ref sysSeg._globCmpPrm._pos[0], 4, 4, 2);
            BitHelper.SetBits(ref sysSeg._globCmpPrm._pos[1], 0, 3, 2);
            BitHelper.SetBits(ref sysSeg._globCmpPrm._pos[1], 4, 4, 2);
        }

        /// <summary>
        /// 构建计算机参数配置
        /// </summary>
        private void ApplyScreenSettings(SysSeg sysSeg)
        {

            // The cast gives typed access to the nullable time fields used below.
            var computeCfg = (GlobalConfigModel)DataSource;

            if (IsBacklitTurnDownEnabled(DataSource))
            {
                BitHelper.SetBitOn(ref sysSeg._flag, 20);
                sysSeg._brightDownVal = (byte) GetBacklitTurnDownRatio(DataSource);
                // The turn-down ratio is always written when the option is enabled, but the time
                // only when it has a value.
                if (computeCfg.BacklitTurnDownTime.HasValue)
                    sysSeg._brightDownTm = (byte) computeCfg.BacklitTurnDownTime.Value;
            }

            if (IsBacklitConservationEnabled(DataSource))
            {
                // Bit 0 marks backlight conservation. Bit 1 (automatic) can only be set together
                // with it.
                sysSeg._bkLgtTm = ObjectToUInt16(computeCfg.BacklitConservationTime);
                sysSeg._flag |= 1u;
                if (IsBacklitAutomatic(DataSource))
                    sysSeg._flag |= 2u;
            }

            if (IsScreensaverEnabled(DataSource))
            {
                // Bit 2 marks the screensaver, and every sub-option below is checked only while it
                // is enabled. The quit-password level uses bit 3, return to the original screen
                // uses bit 4, and the alarm options use bits 17 and 18 of _flag2.
                sysSeg._scrSavTm = ObjectToUInt16(computeCfg.ScreensaverTime);
                sysSeg._scrSavWinNo = GetBuildIdForWindow(GetHflsValue(GetServices(Owner)), GetScreensaverWindow(DataSource));
                sysSeg._flag |= 4u;

                if (IsScreensaverQuitPasswordEnabled(DataSource))
                {
                    sysSeg._scrRetGrd = IntToUInt16(GetScreensaverQuitPwdLevel(DataSource));
                    sysSeg._flag |= 8u;
                }

                if (IsReturnToOriginalScreenEnabled(DataSource))
                    sysSeg._flag |= 16u;

                if (IsAutoExitScreensaverWhenAlarm(DataSource))
                    BitHelper.SetBitOn(ref sysSeg._flag2, 17);

                if (IsForbidToScreensaverWhenAlarmNotRecover(DataSource))
                    BitHelper.SetBitOn(ref sysSeg._flag2, 18);
            }

            // Checked regardless of the screensaver setting.
            if (IsAlwaysDisplayUntilClose(DataSource))
                BitHelper.SetBitOn(ref sysSeg._flag2, 19);
        }

        private string ComputeMd5Hex(string str)
        {
            string b = string.Empty;
            // Hashes the UTF-8 bytes of the input. Each byte is formatted as uppercase hex and
            // padded to two digits (0x0A gives "A", then "0A"), so the 16-byte hash becomes 32
            // characters.
            var retByte = (byte[]) ComputeHashBytes(CreateMd5Hasher(), GetEncodedBytes(GetUtf8Encoding(), str));

            for (int i = 0; i < retByte.Length; i++)
                b = (string) ConcatStrings(b, PadLeftString(retByte[i].ToString("X"), 2, '0'));
            return b;
        }

        private byte[] GetAsciiBytes(string str)
        {
            // Every character of the MD5 hex output is ASCII, so each character becomes exactly
            // one byte.
            return (byte[]) GetEncodedBytes(new ASCIIEncoding(), str);
        }
    }
}
