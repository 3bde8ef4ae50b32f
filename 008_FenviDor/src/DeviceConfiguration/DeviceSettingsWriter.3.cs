/*
 * Fills a Registers.DeviceRegisters block from the configuration objects held in dataTypeSource,
 * globalConfig and the service context: printer serial port, IP address mode and static addresses,
 * wireless, component pictures, remote-assist key, info text, backlight and screensaver. Each
 * method writes straight into the registers it is given, mostly by setting bits in dwEachFlag or
 * ExtendedFlags and filling the matching fields when an option is enabled. ApplyIpObtainWay goes
 * on to WriteNetworkAddresses, which uses ParseIpAddress. The two component picture ids are not
 * known here; they reach segmentContext later through callbacks once PictureBuilder has built the
 * pictures.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Media;
using Torvoto;
using FenviDor.Hmi.Configurations.ExtendedProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using PictureMetadata = FenviDor.Hmi.Models.Components.PictureMetadata;

namespace DeviceConfiguration
{
    internal partial class DeviceSettingsWriter
    {
        /// <summary>
        /// 打印机属性
        /// </summary>
        /// <param name="registers"></param>
        private void ConfigurePrinterPort(Registers.DeviceRegisters registers)
        {
            // The cast throws InvalidCastException if PrinterInfo holds anything other than a
            // PrinterModel.
            var printer = (PrinterModel)dataTypeSource.PrinterInfo;

            var printerPort = new SerialPortSettings() { Reserved = 0 };
            // The trailing digits of the port name are read, so "COM3" gives index 2 and "COM10"
            // index 9; a name ending in a non-digit makes int.Parse throw.
            var num = int.Parse(KeyboardComSettings.KeyboardComMapper.TrailingDigits(printer.UsedCommPort)) - 1;
            printerPort.UsedCommPort = (ushort)num;
            // These are unchecked narrowing casts: a value above 255 keeps only its low byte, so
            // an interval of 300 is stored as 44.
            printerPort.PrintInterval = (byte)printer.Interval;
            printerPort.PrintTimeHour = (byte)(int)printer.TimeHour;
            printerPort.PrintTimeMin = (uint)printer.TimeMin;
            printerPort.PortUseState = (byte)printer.CommunicationType;
            // The struct is stored before PortMode and the name are set, so those later writes go
            // through registers.PrinterPort rather than the local printerPort.
            registers.PrinterPort = printerPort;

            // Any port type other than these three strings leaves PortMode at whatever value it
            // already had.
            var portType = (string)printer.PortType;
            if (portType == "RS232")
            {
                registers.PrinterPort.PortMode = 0;
            }
            else if (portType == "RS485-4")
            {
                registers.PrinterPort.PortMode = 1;
            }
            else if (portType == "RS485-2")
            {
                registers.PrinterPort.PortMode = 2;
            }

            // Copies characters up to the first '.', so "Model.drv" writes "Model" into
            // PrinterName.
            var name = printer.Name;
            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == '.')
                    break;
                registers.PrinterPort.PrinterName[i] = name[i];
            }
        }

        private void ApplyIpObtainWay(Registers.DeviceRegisters registers)
        {
            var localConnection = (LocalConnectionModel)dataTypeSource.LocalConnection;
            var obtainWay = localConnection.ObtainWay;

            // Bit 22 of dwEachFlag is cleared for user-defined addresses and set for automatic
            // ones; any other enum value throws.
            if (obtainWay == IPObtainWay.SelfDefine)
            {
                BitHelper.SetBitOff(ref registers.dwEachFlag, 22);
            }
            else if (obtainWay == IPObtainWay.AutoObtain)
            {
                BitHelper.SetBitOn(ref registers.dwEachFlag, 22);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

            // This runs for both modes; whether addresses are written depends only on IPValueType.
            WriteNetworkAddresses(registers, localConnection);
        }

        private void WriteNetworkAddresses(Registers.DeviceRegisters registers, LocalConnectionModel localConnection)
        {
            if (localConnection.IPValueType != IPValueType.Constant)
                return;

            registers.aCom[0] = (int)ParseIpAddress(localConnection.IP1);
            registers.aCom[1] = (int)ParseIpAddress(localConnection.SubMaskAddress);
            registers.aCom[2] = (int)ParseIpAddress(localConnection.GateWay);
            registers.aCom[3] = (int)ParseIpAddress(localConnection.IP2);
            registers.aCom[4] = (int)ParseIpAddress(localConnection.IP4);
        }

        private uint ParseIpAddress(string address)
        {
            uint result = 0;
            byte[] bytes = IPAddress.Parse(address).GetAddressBytes();
            for (int i = 0; i < bytes.Length; i++)
            {
                result |= (uint)bytes[i] << i * 8;
            }
            return result;
        }

        private void ApplyNetworkConfig(Registers.DeviceRegisters registers)
        {
            if (globalConfig.IsAutoWireless)
            {
                // 0x800 is bit 11. It marks the wireless setting as in use.
                registers.dwEachFlag |= 0x800u;
                registers.WirelessSetting = new ValueBuffer() { Value = globalConfig.WirelessSetting };
            }
            else
            {
                // When auto wireless is off, the field is cleared to ValueBuffer.Empty, so no
                // earlier value is left behind.
                registers.WirelessSetting = ValueBuffer.Empty;
            }
        }

        private void ApplyComponentPicture(Registers.DeviceRegisters registers, ServiceContext serviceContext)
        {
            // The picture id callbacks below are bound to this segmentContext, so every picture
            // setting is written through segmentContext.sysSeg.
            var segmentContext = new SegmentContext();
            segmentContext.sysSeg = registers;

            // Bit 2 of ExtendedFlags is set on every call, whatever the picture settings are.
            BitHelper.SetBitOn(ref segmentContext.sysSeg.ExtendedFlags, 2);

            if (serviceContext.Services.ExtendedProperty.ComponentInitDisplayType == ComponentInitDisplayType.Picture)
            {
                // This DisplayFlags value stays in place even when the init picture is disabled
                // and the method returns just below.
                BitHelper.SetBits(ref segmentContext.sysSeg.SbcConfigParam.DisplayFlags, 0, 3, 1);
            }

            if (!serviceContext.Services.ExtendedProperty.IsComponentInitPicture)
                return;

            BitHelper.SetBitOn(ref segmentContext.sysSeg.SbcConfigParam.DisplayFlags, 4);
            segmentContext.sysSeg.SbcConfigParam.FlashProperties = new SegmentRange() { Block = 16, Page = 16 };

            // The init picture and the default picture go through the same steps: encode the
            // image, read its width, height and pixel format, wrap it in PictureData and register
            // it with PictureBuilder. The ids come back later through SetInitPictureId and
            // SetDefaultPictureId. The cast to IBuildIdTarget throws if the builder does not
            // implement it.
            var initImage = ImageToBytes(GetComponentInitImage(), GetImageFormat());
            var initMetadata = new PictureMetadata(initImage);
            var initPicture = new PictureData(initImage, default(Color?), initMetadata.Width, initMetadata.Height, initMetadata.PixelFormat, true);
            ((IBuildIdTarget)serviceContext.Services.PictureBuilder).SetBuildIdWhenReady(initPicture, new Action<uint>(segmentContext.SetInitPictureId));

            var defaultImage = ImageToBytes(GetComponentDefaultImage(), GetImageFormat());
            var defaultMetadata = new PictureMetadata(defaultImage);
            var defaultPicture = new PictureData(defaultImage, default(Color?), defaultMetadata.Width, defaultMetadata.Height, defaultMetadata.PixelFormat, true);
            ((IBuildIdTarget)serviceContext.Services.PictureBuilder).SetBuildIdWhenReady(defaultPicture, new Action<uint>(segmentContext.SetDefaultPictureId));

            // The same bit values are written into both splash words, index 0 and index 1.
            BitHelper.SetBits(ref segmentContext.sysSeg.SbcConfigParam.wFlagUseSplashPicture[0], 0, 3, 2);
            BitHelper.SetBits(ref segmentContext.sysSeg.SbcConfigParam.wFlagUseSplashPicture[0], 4, 4, 2);
            BitHelper.SetBits(ref segmentContext.sysSeg.SbcConfigParam.wFlagUseSplashPicture[1], 0, 3, 2);
            BitHelper.SetBits(ref segmentContext.sysSeg.SbcConfigParam.wFlagUseSplashPicture[1], 4, 4, 2);
        }

        private void ApplyEncodedSetting(Registers.DeviceRegisters registers)
        {
            if (globalConfig.IsRemoteAssist)
            {
                // Bit 1 of ExtendedFlags is set. The stored key is the hash of the key text,
                // written as uppercase hex and then encoded as ASCII bytes.
                registers.ExtendedFlags |= 2;
                registers.RemoteServiceKey = new TextPayload()
                {
                    ServiceKey = GetAsciiBytes(BytesToHexString(globalConfig.RemoteAssistKey))
                };
            }
        }

        /// <summary>
        /// Despite its name, this method hashes the string first and then hex-encodes the hash.
        /// Each byte becomes two characters, so 0x0A becomes "0A", and the result is twice the hash
        /// length.
        /// </summary>
        private string BytesToHexString(string key)
        {
            string resultStr = string.Empty;
            byte[] results = GetKeyHashAlgorithm().ComputeHash(GetKeyEncoding().GetBytes(key));
            for (int i = 0; i < results.Length; i++)
            {
                resultStr += results[i].ToString("X").PadLeft(2, '0');
            }
            return resultStr;
        }

        private byte[] GetAsciiBytes(string text)
        {
            return new ASCIIEncoding().GetBytes(text);
        }

        private void ApplyDisplayFlags(Registers.DeviceRegisters registers)
        {
            if (globalConfig.IsShowInfo)
            {
                // 0x80000 is bit 19. It marks the info text as shown.
                registers.dwEachFlag |= 0x80000u;
                registers.TextInfo = new ValueBuffer() { Value = globalConfig.TextInfo };
            }
            else
            {
                registers.TextInfo = ValueBuffer.Empty;
            }
        }

        private void ApplyBacklightSettings(Registers.DeviceRegisters registers)
        {
            // With turn-down on, bit 20 is set and the brightness is stored. The time is written
            // only when it has a value; otherwise BacklightTurnDownTime keeps its previous value.
            if (globalConfig.IsBacklitTurnDown)
            {
                BitHelper.SetBitOn(ref registers.dwEachFlag, 20);
                registers.BacklightTurnDownBrightness = (byte)globalConfig.BacklitTurnDownBrightness;
                if (globalConfig.BacklitTurnDownTime.HasValue)
                {
                    registers.BacklightTurnDownTime = (byte)globalConfig.BacklitTurnDownTime.Value;
                }
            }

            if (globalConfig.IsBackLight)
            {
                // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535, unlike
                // the byte casts above. Bit 0 enables the backlight timeout, and bit 1 adds touch
                // wake-up only inside this branch.
                registers.BackLightTimeoutConservation = Convert.ToUInt16(globalConfig.BacklitConservationTime);
                registers.dwEachFlag |= 0x1u;
                if (globalConfig.IsBacklitTouchWakeUp)
                {
                    registers.dwEachFlag |= 0x2u;
                }
            }

            // The screensaver sets bit 2. Brightness (bit 3) and lock (bit 4) can each be set on
            // their own, but only when the screensaver itself is enabled.
            if (globalConfig.IsScreensaver)
            {
                registers.ScreensaverTime = Convert.ToUInt16(globalConfig.ScreensaverTime);
                registers.ScreensaverScreenId = GetScreenId(buildContext.Services.SourceValue, globalConfig.ScreensaverScreen);
                registers.dwEachFlag |= 0x4u;
                if (globalConfig.IsScreensaverBrightness)
                {
                    registers.ScreensaverBrightness = Convert.ToByte(globalConfig.ScreensaverBrightness);
                    registers.dwEachFlag |= 0x8u;
                }
                if (globalConfig.IsScreensaverLock)
                {
                    registers.dwEachFlag |= 0x10u;
                }
            }
        }
    }
}
