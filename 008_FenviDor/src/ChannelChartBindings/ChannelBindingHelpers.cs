/*
 * Turns one chart channel's settings into two runtime forms. One is a ChannelBinding with the X
 * value and an optional Y value. The other is a ChannelBlock for the device, holding style flags,
 * colors, line style and the X/Y minimum and maximum readings. Both extension methods get the four
 * data sources from the host's services. ToDeviceBinding first has ApplyDotStyle fill the flag
 * bits, then fills the remaining fields.
 */
using System;
using AddressBuilding;
using AddressRanges;
using BrushFactories;
using ChannelBindingModels;
using ChannelModels;
using ChannelSourceModels;
using EmptyAddresses;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting;
using ServiceHosting;

namespace ChannelChartBindings
{
    internal static class ChannelBindingHelpers
    {
        /// <summary>
        /// Indexed by the integer value of the setting's DotType, giving the code written from bit
        /// 8 of the flags. For example, a DotType whose value is 2 maps to code 1, which adds 1
        /// &lt;&lt; 8 = 256 to Flags.
        /// </summary>
        private static readonly uint[] DotTypeCodes = { 0, 2, 1, 3, 5, 4, 6, 9, 10, 11, 12, 7, 8 };

        /// <summary>
        /// Bit 0 of the binding flags records whether a Y value is present, so readers of YValue
        /// can tell a deliberate null from a missing one.
        /// </summary>
        public static ChannelBinding ToChannelBinding(this ChannelSettingModel a_setting, ServiceHost a_host)
        {
            var services = a_host.Services;
            var binding = new ChannelBinding();
            if (a_setting.UseYAddress)
            {
                BitHelper.SetBitOn(ref binding.Flags, 0);
            }

            binding.XValue = ValueFactory.Create(a_setting.XAddress, services.PrimarySource, services.SecondarySource,
                services.TertiarySource, services.QuaternarySource);
            binding.YValue = a_setting.UseYAddress
                ? ValueFactory.Create(a_setting.YAddress, services.PrimarySource, services.SecondarySource,
                    services.TertiarySource, services.QuaternarySource)
                : null;
            return binding;
        }

        public static ChannelBlock ToDeviceBinding(this ChannelSettingModel a_setting, ServiceHost a_host)
        {
            var services = a_host.Services;
            // The cast throws InvalidCastException if the secondary source does not implement
            // IReadonlyDeviceService. The local device supplies the color depth and reverse
            // setting used for every color conversion below.
            var localDevice = ((IReadonlyDeviceService)services.SecondarySource).GetLocalDevice();
            var block = new ChannelBlock();

            ApplyDotStyle(a_setting, block);
            block.ChannelNumber = (uint)a_setting.ChannelNumber;
            // With dot marks off, the color stays 0.
            block.DotColor = a_setting.UseDotMark
                ? ColorHelper.ToColor(a_setting.DotColor, localDevice.ColorBits, localDevice.ReverseColor)
                : 0u;
            // With line drawing off, the block keeps a default CursorColorSpec.
            block.LineStyle = a_setting.UseDrawLine
                ? BrushFactory.CreateLineStyle(a_setting.LineDashStyle, (ushort)a_setting.LineWidth,
                    ColorHelper.ToColor(a_setting.LineColor, localDevice.ColorBits, localDevice.ReverseColor))
                : new CursorColorSpec();

            // All four range ends are read with the same DataType, so each minimum and maximum is
            // interpreted alike.
            block.XRange[0] = AddressBuilder.CreateReading(a_setting.XMinimum, a_setting.DataType, services.PrimarySource,
                services.SecondarySource, services.TertiarySource, services.QuaternarySource);
            block.XRange[1] = AddressBuilder.CreateReading(a_setting.XMaximum, a_setting.DataType, services.PrimarySource,
                services.SecondarySource, services.TertiarySource, services.QuaternarySource);
            block.YRange[0] = AddressBuilder.CreateReading(a_setting.YMinimum, a_setting.DataType, services.PrimarySource,
                services.SecondarySource, services.TertiarySource, services.QuaternarySource);
            block.YRange[1] = AddressBuilder.CreateReading(a_setting.YMaximum, a_setting.DataType, services.PrimarySource,
                services.SecondarySource, services.TertiarySource, services.QuaternarySource);
            return block;
        }

        /// <summary>
        /// Sets flag bit 0 for dot marks, 1 for lines, 2 for X projection and 3 for Y projection.
        /// The dot type code and dot size are written only when dot marks are on.
        /// </summary>
        private static void ApplyDotStyle(ChannelSettingModel a_setting, ChannelBlock a_block)
        {
            if (a_setting.UseDotMark)
            {
                BitHelper.SetBitOn(ref a_block.Flags, 0);

                var dotType = a_setting.DotType;
                var index = (int)dotType;
                // A DotType outside the table stops the conversion with an exception rather than
                // writing an unknown code.
                if (index < 0 || index >= DotTypeCodes.Length)
                {
                    throw new InvalidOperationException("未知的标记点类型" + dotType);
                }

                a_block.Flags |= DotTypeCodes[index] << 8;
                BitHelper.SetBits(ref a_block.Flags, 16, 8, (int)a_setting.DotSize);
            }

            if (a_setting.UseDrawLine)
            {
                BitHelper.SetBitOn(ref a_block.Flags, 1);
            }

            if (a_setting.UseXProjection)
            {
                BitHelper.SetBitOn(ref a_block.Flags, 2);
            }

            if (a_setting.UseYProjection)
            {
                BitHelper.SetBitOn(ref a_block.Flags, 3);
            }
        }
    }
}
