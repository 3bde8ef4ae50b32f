/*
 * These methods fill parts of a ConfigurationModel from the syncer's shared description and
 * dataSource fields: printer serial settings, local network addresses, option and status bits,
 * component picture and display registers, and hashed name or VPN identifiers. Each Apply method
 * casts one of those two fields to the model type it expects and writes fields or flag bits on the
 * target, so a cast fails if the field holds another type. Helper methods turn dotted IP strings
 * into packed integers and turn strings into the ASCII bytes of their MD5 hex digest.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using App.Serialization.Mixed;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Components.Library;
using FenviDor.GraphicsDesigners;
using FenviDor.HMI.GraphLibrary.Library.Models;
using FenviDor.HMIConfiguration.Library.Base;
using FenviDor.HMIConfiguration.Library.Interface;
using FenviDor.HMIConfiguration.Library.Logic;
using FenviDor.HMIConfiguration.Library.Logic.Rtmms;
using FenviDor.HMIConfiguration.Library.Models;
using FenviDor.HMIWizard.Library;
using FenviDor.HMIWizard.Library.Base;
using FenviDor.HMIWizard.Library.Component.ExtendedPlugins;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Util;
using FenviDor.HMI.GraphLibrary.Library;
using FenviDor.Macro.Library.Editor.Grammar;
using FenviDor.Macro.Library.Editor.ViewModels;
using FenviDor.HMIConfiguration.Library.Models.Rtmms;
using FenviDor.HMIConfiguration.Library.Models.UserSetScreenPages;
using ConfigurationModel = SegmentTypes.ConfigurationModel;
using ComponentInitDisplayType = FenviDor.Hmi.Configurations.ExtendedProperty.ComponentInitDisplayType;

namespace Configuration.Sync
{
    partial class ConfigSyncer
    {
        /// <summary>
        /// 获取打印机通讯的波特率等通信配置。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ApplySerialPortSettings(ConfigurationModel a)
        {
            // description must be a PrinterModel here, or the cast throws InvalidCastException.
            var pm = (PrinterModel) description;
            var str = pm.BaudRate.ToString();
            // Height is the last character of the baud-rate text read as a number, minus one.
            a.SerialSettings = new MixedRecord
            {
                Width = 0,
                Height = (UInt16)(str.Last().ToString().ToUInt32() - 1),
                Tag = (byte) pm.ElementNum,
                Kind = (byte) pm.DataBits,
                Timestamp = (UInt32) pm.StopBits,
                Mode = (byte) pm.Parity
            };
            // A Com value other than these three leaves Depth unchanged.
            switch (pm.Com)
            {
                case "RS232":
                    {
                        a.SerialSettings.Depth = 0;
                    }
                    break;
                case "RS485-2":
                    {
                        a.SerialSettings.Depth = 2;
                    }
                    break;
                case "RS485-4":
                    {
                        a.SerialSettings.Depth = 1;
                    }
                    break;
            }
            //将波特率小数点前的字符写入
            for (var i = 0; i < str.Length; i++)
            {
                // The copy stops at the first '.', so for "9600" the characters '9','6','0','0' go
                // into Label[0..3]; Label must have room for every character before the dot.
                if (str[i] == '.')
                {
                    break;
                }

                a.SerialSettings.Label[i] = str[i];
            }
        }

        /// <summary>
        /// 获取计算机网口通讯的配置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ApplyLocalConnection(ConfigurationModel a)
        {
            var config = (LocalConnectionModel)description;
            // Both modes write the addresses; they differ only in bit 22 of OptionFlags, which
            // Dynamic sets and Static clears.
            switch (config.IPObtainWay)
            {
                case IPObtainWay.Dynamic:
                    {
                        BitHelper.SetBitOn(ref a.OptionFlags, 22);
                        ApplyAddresses(a, config);
                    }
                    break;
                case IPObtainWay.Static:
                    {
                        BitHelper.SetBitOff(ref a.OptionFlags, 22);
                        ApplyAddresses(a, config); 
                    }
                    break;
                default:
                    // Any IPObtainWay value other than Dynamic or Static throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// 将IP/掩码/网关/DNS地址放入信息中
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ApplyAddresses(ConfigurationModel a, LocalConnectionModel b)
        {
            // Addresses are written only for constant values; otherwise NetworkAddresses keeps
            // whatever it already held.
            if (b.IPValueType == IPValueType.Constant)
            {
                // Slots 0 to 4 hold, in order, the IP address, subnet mask, gateway, primary DNS
                // and secondary DNS.
                a.NetworkAddresses[0] = HexStringToUInt(b.IPAddress);
                a.NetworkAddresses[1] = HexStringToUInt(b.SubnetMask);
                a.NetworkAddresses[2] = HexStringToUInt(b.DefaultGateway);
                a.NetworkAddresses[3] = HexStringToUInt(b.PrimaryDns);
                a.NetworkAddresses[4] = HexStringToUInt(b.SecondaryDns);
            }
        }

        /// <summary>
        /// 将字符串转为UINT
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private UInt32 HexStringToUInt(string a)
        {
            var val = (UInt32)0;
            // IPAddress.Parse throws on null or malformed text, so a bad address fails the whole
            // apply.
            var bytes = IPAddress.Parse(a).GetAddressBytes();
            for (int i = 0; i < bytes.Length; i++)
            {
                val |= Convert.ToUInt32(bytes[i]) << (i * 8);
            }
            return val;
        }

        /// <summary>
        /// 获取用户绘画级设置 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyOptionFlags(ConfigurationModel a)
        {
            if (dataSource != null)
            {
                // 2048 sets bit 11 of OptionFlags, and only when dataSource is present.
                a.OptionFlags |= 2048u;
                a.UserAuthority = new ValueContainer{Value = ((IUserSetScreenPagesModel)dataSource).SystemInput.LoginAuthority}; }
            else
            {
                // Without a dataSource the authority is an empty container, and no flag bit is
                // set.
                a.UserAuthority = new ValueContainer(); }
        }

        /// <summary>
        /// 将元件部分的初始化、图片信息放入信息中
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyPictureSettings(ConfigurationModel a, BuildContext context)
        {
            var tz = new DeviceBuildContext();
            // Register and flag writes below go through tz.SharedSegment, which refers to the
            // target model a.
            tz.SharedSegment = a;
            #region 元件部分
            BitHelper.SetBitOn(ref tz.SharedSegment.DisplayFlags, 2);
            var services = GetServices(context);
            if (services.ExtendedProperty.ComponentInitDisplayType == ComponentInitDisplayType.Inactive)
            {
                // The grey setting is applied before the ShowPicture check, so it takes effect
                // even when no pictures are attached.
                BitHelper.SetBits(ref tz.SharedSegment.Registers.StateBits, 0, 3, 1);   //bit0-2(图形信息)1为置灰显示
            }
            if (!services.ExtendedProperty.ShowPicture)
            {
                // Without pictures, bit 4, the colour range, the picture ids and the display modes
                // are all left untouched.
                return;
            }

            BitHelper.SetBitOn(ref tz.SharedSegment.Registers.StateBits, 4);
            tz.SharedSegment.Registers.ColorRange = new ValueRange()
            {
                Minimum = 0x10,
                Maximum = 0x10,//置灰图标时前后景色设置
            };

            var firstImage = PictureResources.ToBytes(PictureResources.FirstImage, PictureResources.Format);
            var firstMetadata = new PictureMetadata(firstImage);
            var firstPicture = new PictureInfo(firstImage, null, firstMetadata.Width, firstMetadata.Height, firstMetadata.GraphicsType, true);
            // The picture's build id arrives later through the callback, which stores it via
            // tz.SetFirstWord; the delegate keeps tz reachable until then.
            services.Receiver.SetBuildIdWhenReady(firstPicture, new Action<UInt32>(tz.SetFirstWord));

            var secondImage = PictureResources.ToBytes(PictureResources.SecondImage, PictureResources.Format);
            var secondMetadata = new PictureMetadata(secondImage);
            var secondPicture = new PictureInfo(secondImage, null, secondMetadata.Width, secondMetadata.Height, secondMetadata.GraphicsType, true);
            // The second picture follows the same path, and its id is stored through
            // SetSecondWord.
            services.Receiver.SetBuildIdWhenReady(secondPicture, new Action<UInt32>(tz.SetSecondWord));

            BitHelper.SetBits(ref tz.SharedSegment.Registers.DisplayModes[0], 0, 3, 2);                 //bit0-2(图形信息)2为正常显示
            BitHelper.SetBits(ref tz.SharedSegment.Registers.DisplayModes[0], 4, 4, 2);                 //bit4-7(元素信息)2为正常显示
            // Both display-mode entries get the same normal-display values for the graphic and
            // element fields.
            BitHelper.SetBits(ref tz.SharedSegment.Registers.DisplayModes[1], 0, 3, 2);
            BitHelper.SetBits(ref tz.SharedSegment.Registers.DisplayModes[1], 4, 4, 2);
            #endregion
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyEncodedName(ConfigurationModel a)
        {
            if (dataSource != null)
            {
                // This sets bit 1 of DisplayFlags next to the encoded name.
                a.DisplayFlags |= 2;
                // The name is stored as the ASCII bytes of its 32-character MD5 hex digest, so the
                // data is always 32 bytes long.
                a.EncodedName = new EncodedNameHolder { Data = GetAsciiBytes(ToHexString(((INamedModel)dataSource).Name)) };
            }
        }

        /// <summary>
        /// 字符串转为ASCII字节数组
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        byte[] GetAsciiBytes(string a)
        {
            // Characters outside ASCII become '?', but the hex digest input contains only ASCII.
            return new ASCIIEncoding().GetBytes(a);
        }

        /// <summary>
        /// 将字符串的哈希值转为十六进制字符串
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string ToHexString(string a)
        {
            var str = string.Empty;
            // A null input throws from Encoding.UTF8.GetBytes before any hashing.
            var bytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(a));
            for (var i = 0; i < bytes.Length; i++)
            {
                // Each byte becomes two uppercase hex digits; for example, 0x0A formats as "A" and
                // is padded to "0A".
                str += bytes[i].ToString("X").PadLeft(2, '0');
            }

            return str;
        }

        /// <summary>
        /// 单控信息中获取页面通讯模组配置信息。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ApplyMaskFlags(ConfigurationModel a)
        {
            if (dataSource != null)
            {
                // 524288 sets bit 19 of OptionFlags.
                a.OptionFlags |= 524288u;
                a.WirelessSerial = new ValueContainer{Value = (int)((WirelessSerialModel)dataSource).com_wireless_serial}; }
            else
            {
                // Without a dataSource the wireless serial value is an empty container.
                a.WirelessSerial = new ValueContainer(); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ApplyStatusFlags(ConfigurationModel a)
        {
            if (dataSource != null)
            {
                // 64 sets bit 6 of StatusFlags; without a dataSource neither the flag nor
                // VpnIdentity is written.
                a.StatusFlags |= 64u;
                //读取VPN信息
                var vpn = (IVpnWirelessDeviceModel) dataSource;
                // The VPN id is hashed and encoded the same way as the name in ApplyEncodedName.
                a.VpnIdentity = new EncodedNameHolder { Data = GetAsciiBytes(ToHexString(vpn.VpnId)) };
            }
        }
    }
}
