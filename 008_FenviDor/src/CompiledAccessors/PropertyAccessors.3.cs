using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BuildContexts;
using BuildIds;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Device;
using GraphicImages;

namespace CompiledAccessors
{
    internal partial class PropertyAccessors
    {
        private void ApplyPrinterPort(SysSeg a)
        {
            PrinterModel printer = (PrinterModel)GetPrinterInfo(keyboardSource);
            PrtDrvPrm param = new PrtDrvPrm() { _hardware = 0 };
            // The trailing digits of the port name, 1-based: "COM3" gives 2, "COM12" gives 11.
            string port = KeyboardComSettings.KeyboardComMapper.TrailingDigits((string)GetCommunication(printer));
            // The parsed port number is stored zero-based, so a port number of 3 becomes 2.
            param._no = (ushort)(ParseInt(port) - 1);
            param._dataBits = (byte)GetPrinterData(printer);
            param._checkBits = (byte)(int)GetPrinterParity(printer);
            param._baud = (uint)GetPrinterBote(printer);
            param._stopBits = (byte)GetPrinterStopBits(printer);
            SetPrinterDriverParams(a, param);

            // The work mode is written after SetPrinterDriverParams, onto the params read back
            // from the segment. A null or unrecognised mode leaves _workMode as it already was.
            string workMode = (string)GetPrinterWorkMode(printer);
            if (workMode != null)
            {
                if (AreStringsEqual(workMode, "RS232"))
                {
                    ((PrtDrvPrm)GetPrinterDriverParams(a))._workMode = 0;
                }
                else if (AreStringsEqual(workMode, "RS485-4"))
                {
                    ((PrtDrvPrm)GetPrinterDriverParams(a))._workMode = 1;
                }
                else if (AreStringsEqual(workMode, "RS485-2"))
                {
                    ((PrtDrvPrm)GetPrinterDriverParams(a))._workMode = 2;
                }
            }

            // Copies the driver name up to its first '.', so "abc.drv" gives "abc"; a name with no
            // dot is copied whole.
            for (int g = 0; g < GetStringLength(GetPrinterDriver(printer)); g++)
            {
                if (GetCharAt(GetPrinterDriver(printer), g) == '.')
                {
                    break;
                }
                ((PrtDrvPrm)GetPrinterDriverParams(a))._name[g] = GetCharAt(GetPrinterDriver(printer), g);
            }
        }

        private void ApplyNetworkSettings(SysSeg a)
        {
            LocalConnectionModel connection = (LocalConnectionModel)GetLocalConnectionInfo(keyboardSource);
            IPObtainWay obtainWay = GetLocalIpObtainWay(connection);
            // Bit 22 of _flag records how the IP is obtained: set for Auto, cleared for Manual.
            // Any other value throws before any address is written.
            switch (obtainWay)
            {
                case IPObtainWay.Manual:
                    BitHelper.SetBitOff(ref a._flag, 22);
                    break;
                case IPObtainWay.Auto:
                    BitHelper.SetBitOn(ref a._flag, 22);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            ApplyNetAddresses(a, connection);
        }

        private void ApplyNetAddresses(SysSeg a, LocalConnectionModel b)
        {
            // The primary addresses are filled only for IPv4; otherwise _netAddrs keeps its
            // earlier contents. The slot order is address, gateway, mask, DNS1, DNS2.
            if (GetLocalIpType(b) == IPValueType.IPv4)
            {
                a._netAddrs[0] = ParseIpAddress((string)GetLocalIpAddress(b));
                a._netAddrs[1] = ParseIpAddress((string)GetLocalGateway(b));
                a._netAddrs[2] = ParseIpAddress((string)GetLocalSubnetMask(b));
                a._netAddrs[3] = ParseIpAddress((string)GetLocalDns1(b));
                a._netAddrs[4] = ParseIpAddress((string)GetLocalDns2(b));
            }
            // Bit 13 of _flag2 is always set here. The second address set uses a different order
            // (address, mask, gateway), and an empty entry is stored as 0. Slots 3 and 4 are
            // always 0.
            BitHelper.SetBitOn(ref a._flag2, 13);
            a._netAddrs2[0] = IsTextEmpty(GetLocalIp2(b)) ? 0u : ParseIpAddress((string)GetLocalIp2(b));
            a._netAddrs2[1] = IsTextEmpty(GetLocalSubnetMask2(b)) ? 0u : ParseIpAddress((string)GetLocalSubnetMask2(b));
            a._netAddrs2[2] = IsTextEmpty(GetLocalGateway2(b)) ? 0u : ParseIpAddress((string)GetLocalGateway2(b));
            a._netAddrs2[3] = 0u;
            a._netAddrs2[4] = 0u;
        }

        private uint ParseIpAddress(string a)
        {
            uint result = 0u;
            // Packs the address bytes least significant first: byte f goes to bits 8f and up.
            // Bytes 192,168,1,10 give 0x0A01A8C0.
            byte[] bytes = (byte[])GetIpAddressBytes(ParseIpAddress((object)a));
            for (int f = 0; f < bytes.Length; f++)
            {
                result |= ConvertByteToUInt32(bytes[f]) << f * 8;
            }
            return result;
        }

        private void ApplyAdminPassword(SysSeg a)
        {
            // With upload disabled, a random password is stored and bit 11 (2048) of _flag stays
            // clear. Otherwise that bit is set and the configured password is used.
            if (!IsUploadEnabled(GlobalConfig))
            {
                SetUploadPasswordHolder(a, CreateRandomPassword());
                return;
            }
            a._flag |= 2048u;
            EncryptPassword password = new EncryptPassword();
            SetPasswordValue(password, GetUploadPassword(GlobalConfig));
            SetUploadPasswordHolder(a, password);
        }

        private void ApplyDisplayPictures(SysSeg a, BuildContext b, ExtendedPropertyModel c)
        {
            // Bit 2 of _res2 is set whatever the options are.
            BitHelper.SetBitOn(ref a._res2, 2);
            if (ShouldDisplayFirstStatus(c))
            {
                BitHelper.SetBits(ref a._globCmpPrm._flag, 0, 3, 1);
            }
            if (ShouldDisplayZero(c))
            {
                BitHelper.SetBits(ref a._globCmpPrm._flag, 5, 3, 1);
            }
            // The two state icons and their 16x16 size are written only when the error icon is
            // shown.
            if (!ShowsErrorIcon(InvokeWrappedGetter(GetServices(b))))
            {
                return;
            }
            BitHelper.SetBitOn(ref a._globCmpPrm._flag, 4);
            a._globCmpPrm._szState = new Size() { _ht = 16, _wd = 16 };

            // Each bitmap is PNG-encoded and described by its own metadata. The picture's build id
            // then goes into _ids, first picture at 0 and second at 1.
            object firstBytes = BitmapToBytes(GetSharedInstanceValue(), GetPngImageFormat());
            PictureMetadata firstMetadata = new PictureMetadata((byte[])firstBytes);
            PictureInfo firstPicture = new PictureInfo((byte[])firstBytes, default(System.Windows.Media.Color?), GetPictureRawWidth(firstMetadata), GetPictureRawHeight(firstMetadata), GetPictureImageType(firstMetadata), true);
            a._globCmpPrm._ids[0] = ((BuildIdProvider)InvokeAlternateGetter(GetServices(b))).GetBuildId(firstPicture);

            object secondBytes = BitmapToBytes(GetSharedSecondValue(), GetPngImageFormat());
            PictureMetadata secondMetadata = new PictureMetadata((byte[])secondBytes);
            PictureInfo secondPicture = new PictureInfo((byte[])secondBytes, default(System.Windows.Media.Color?), GetPictureRawWidth(secondMetadata), GetPictureRawHeight(secondMetadata), GetPictureImageType(secondMetadata), true);
            a._globCmpPrm._ids[1] = ((BuildIdProvider)InvokeAlternateGetter(GetServices(b))).GetBuildId(secondPicture);

            BitHelper.SetBits(ref a._globCmpPrm._pos[0], 0, 3, 2);
            BitHelper.SetBits(ref a._globCmpPrm._pos[0], 4, 4, 2);
            BitHelper.SetBits(ref a._globCmpPrm._pos[1], 0, 3, 2);
            BitHelper.SetBits(ref a._globCmpPrm._pos[1], 4, 4, 2);
        }

        private void ApplyUserPasswordHash(SysSeg a)
        {
            // Bit 1 of _res2 marks that a download-password hash is present. With download
            // disabled, no hash is written.
            if (IsDownloadEnabled(GlobalConfig))
            {
                a._res2 |= 2;
                SetDownloadHash(a, new Md5String() { _data = GetAsciiBytes(ComputeMd5Hex((string)GetDownloadPassword(GlobalConfig))) });
            }
        }

        private string ComputeMd5Hex(string a)
        {
            string result = string.Empty;
            // The text is hashed as UTF-8 and each byte becomes two uppercase hex digits. A byte
            // of 0x0A gives "0A", so an MD5 digest always yields 32 characters.
            byte[] hash = (byte[])ComputeHashBytes(CreateMd5Hasher(), EncodeText(GetUtf8Encoding(), a));
            for (int f = 0; f < hash.Length; f++)
            {
                result = (string)ConcatStrings(result, PadLeftText(hash[f].ToString("X"), 2, '0'));
            }
            return result;
        }

        private byte[] GetAsciiBytes(string a)
        {
            // Called only with the hex string, so each character maps to one byte.
            return (byte[])EncodeText(new ASCIIEncoding(), a);
        }

        private void ApplyProtectedPassword(SysSeg a)
        {
            // Same pattern as the upload password, using bit 19 (524288) of _flag.
            if (!IsDecompileEnabled(GlobalConfig))
            {
                SetUnCompilePassword(a, CreateRandomPassword());
                return;
            }
            a._flag |= 524288u;
            EncryptPassword password = new EncryptPassword();
            SetPasswordValue(password, GetDecompilePassword(GlobalConfig));
            SetUnCompilePassword(a, password);
        }

        private void ApplyDeveloperPasswordHash(SysSeg a)
        {
            if (!IsDeveloperEnabled(GlobalConfig))
            {
                return;
            }
            // Bit 6 of _flag2 marks the developer hash. When the option is off, _developer is not
            // touched.
            a._flag2 |= 64u;
            a._developer = new Md5String() { _data = GetAsciiBytes(ComputeMd5Hex((string)GetDeveloperPassword(GlobalConfig))) };
        }

        private void ApplyGlobalDisplaySettings(SysSeg a)
        {
            // Bit 20 of _flag enables backlight dimming. The dim time is written only when the
            // config has a value; otherwise _brightDownTm keeps its earlier value.
            if (IsBacklitTurnDownEnabled(GlobalConfig))
            {
                BitHelper.SetBitOn(ref a._flag, 20);
                a._brightDownVal = (byte)GetBacklitTurnDownRatio(GlobalConfig);
                int? turnDownTime = ((GlobalConfigModel)GlobalConfig).BacklitTurnDownTime;
                if (turnDownTime.HasValue)
                {
                    a._brightDownTm = (byte)turnDownTime.Value;
                }
            }

            if (IsBacklitConservationEnabled(GlobalConfig))
            {
                // Bit 0 of _flag enables backlight saving and bit 1 makes it automatic. Bit 1 is
                // never set unless bit 0 is.
                a._bkLgtTm = ConvertToUInt16((object)((GlobalConfigModel)GlobalConfig).BacklitConservationTime);
                a._flag |= 1u;
                if (IsBacklitAutomatic(GlobalConfig))
                {
                    a._flag |= 2u;
                }
            }

            if (IsScreensaverEnabled(GlobalConfig))
            {
                a._scrSavTm = ConvertToUInt16((object)((GlobalConfigModel)GlobalConfig).ScreensaverTime);
                // The configured window id is mapped to its build id before it is stored.
                a._scrSavWinNo = GetBuildIdForWindow(ReadV6Value(GetServices(BuildContext)), GetScreensaverWindowId(GlobalConfig));
                // Bit 2 of _flag enables the screensaver. The quit-password level (bit 3), the
                // return to the original screen (bit 4) and the alarm behaviour (bits 17 and 18 of
                // _flag2) are written only when it is enabled.
                a._flag |= 4u;
                if (IsScreensaverQuitPasswordEnabled(GlobalConfig))
                {
                    a._scrRetGrd = ConvertIntToUInt16(GetScreensaverQuitPwdLevel(GlobalConfig));
                    a._flag |= 8u;
                }
                if (IsReturnToOriginalScreenEnabled(GlobalConfig))
                {
                    a._flag |= 16u;
                }
                if (ShouldAutoExitScreensaverOnAlarm(GlobalConfig))
                {
                    BitHelper.SetBitOn(ref a._flag2, 17);
                }
                if (ShouldForbidScreensaverWhenAlarmNotRecovered(GlobalConfig))
                {
                    BitHelper.SetBitOn(ref a._flag2, 18);
                }
            }

            // Bit 19 of _flag2 is set independently of the screensaver options.
            if (ShouldAlwaysDisplayUntilClose(GlobalConfig))
            {
                BitHelper.SetBitOn(ref a._flag2, 19);
            }
        }
    }
}
