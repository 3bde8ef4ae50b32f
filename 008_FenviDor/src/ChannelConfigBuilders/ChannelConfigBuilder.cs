/*
 * Turns an XY-chart channel's designer settings into two build structs. The first is a register
 * record holding the X address and an optional Y address. The second is a parameter record holding
 * a packed flag word, the channel number, the dot color, the pen and the X/Y limits. Both builders
 * are extension methods on ChannelSettingModel and get addresses, value conversion and device data
 * through the BuildContext services. BuildChannelParams fills the flag word through
 * ProvideChnPrmMarkType right after it creates the struct, so the OR-based shape codes land on
 * bits that are still clear.
 */
using System;
using BuildContexts;
using VariableValueConversion;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting;
using PenServices;
using VariableFactories;

namespace ChannelConfigBuilders
{
    static class ChannelConfigBuilder
    {
        public static ChartChnReg BuildChannelRegister(
            this ChannelSettingModel setting,
            BuildContext context)
        {
            var chartChnReg = new ChartChnReg();
            // Bit 0 of the register flag records that a Y address is present, so it is set exactly
            // when _var2 below is non-null.
            if (setting.UseYAddress)
            {
                BitHelper.SetBitOn(ref chartChnReg._flag, 0);
            }
            // The X address is always built, and the Y address uses the same services, so both
            // resolve against one context.
            chartChnReg._var1 = RegisterAddressBuilder.TQXmrQZSqM(
                setting.XNewAddress, context.Services.GetTempStore(), context.Services.GetHmiProjectBuilder(),
                context.Services.GetAddressLabelService(), context.Services.PPgnCCAGGI(),
                context.Services.GetTagLibraryUpdater(), true);
            chartChnReg._var2 = setting.UseYAddress
                                    ? RegisterAddressBuilder.TQXmrQZSqM(
                                        setting.YNewAddress, context.Services.GetTempStore(),
                                        context.Services.GetHmiProjectBuilder(),
                                        context.Services.GetAddressLabelService(), context.Services.PPgnCCAGGI(),
                                        context.Services.GetTagLibraryUpdater(), true)
                                    : null;
            return chartChnReg;
        }

        /// <summary>
        /// 提供通道参数属性
        /// </summary>
        public static ChartChnPrm BuildChannelParams(
            this ChannelSettingModel setting,
            BuildContext context)
        {
            // The hard cast throws InvalidCastException if the project builder does not implement
            // IReadonlyDeviceService. The local device supplies the color depth used for both
            // colors below.
            ILocalDevice local =
                ((IReadonlyDeviceService) context.Services.GetHmiProjectBuilder()).GetLocalDevice();
            var prm = new ChartChnPrm();
            // This runs first on the fresh struct because it ORs shape codes into _flag, which
            // only works if those bits start out zero.
            ProvideChnPrmMarkType(setting, prm);
            prm._iChs = (uint) setting.ChannelNumber;
            // A dot color is stored only when a dot mark is used, and 0 otherwise. Both colors are
            // converted with the local device's bit depth and the current model's BGR or RGB
            // ordering.
            prm._nodeColor =
                (uint)
                    (setting.UseDotMark
                         ? setting.DotColor.ToColor(local.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                         : 0x0);
            // Without line drawing, a default TPen is stored instead of a pen built from the dash
            // style, width and color.
            prm._pen = setting.UseDrawLine
                           ? GraphicPenExtensions.CreatePenFromDashStyle(
                                 setting.LineDashStyle, (ushort) setting.LineWidth,
                                 setting.LineColor.ToColor(local.ColorBits, BuildService.Instance.UseBgrForCurrentModel()))
                           : new TPen();
            // Index 0 holds the minimum and index 1 the maximum. _lmts1 is the X range and _lmts2
            // the Y range, and all four values are converted with the channel's single DataType.
            prm._lmts1[0] = VariableConverter.ConvertNumberValue(
                setting.XMinimum, setting.DataType, context.Services.GetTempStore(),
                context.Services.GetHmiProjectBuilder(), context.Services.GetAddressLabelService(),
                context.Services.PPgnCCAGGI(), context.Services.GetTagLibraryUpdater());

            prm._lmts1[1] = VariableConverter.ConvertNumberValue(
                setting.XMaximum, setting.DataType, context.Services.GetTempStore(),
                context.Services.GetHmiProjectBuilder(), context.Services.GetAddressLabelService(),
                context.Services.PPgnCCAGGI(), context.Services.GetTagLibraryUpdater());

            prm._lmts2[0] = VariableConverter.ConvertNumberValue(
                setting.YMinimum, setting.DataType, context.Services.GetTempStore(),
                context.Services.GetHmiProjectBuilder(), context.Services.GetAddressLabelService(),
                context.Services.PPgnCCAGGI(), context.Services.GetTagLibraryUpdater());

            prm._lmts2[1] = VariableConverter.ConvertNumberValue(
                setting.YMaximum, setting.DataType, context.Services.GetTempStore(),
                context.Services.GetHmiProjectBuilder(), context.Services.GetAddressLabelService(),
                context.Services.PPgnCCAGGI(), context.Services.GetTagLibraryUpdater());

            return prm;
        }

        /// <summary>
        /// 设计器提供通道设置的标记点类型属性
        /// </summary>
        static void ProvideChnPrmMarkType(
            ChannelSettingModel setting,
            ChartChnPrm prm)
        {
            // Bit 0 marks dot display. The shape code and size are written only in this branch, so
            // with no dot mark those fields stay zero.
            if (setting.UseDotMark)
            {
                BitHelper.SetBitOn(ref prm._flag, 0);
                // Each shape maps to a code in steps of 0x100, filling bits 8 to 11 (0x000 to
                // 0xC00), and Rectangle adds nothing. For example, Diamond with line drawing gives
                // 0x1 | 0x300 | 0x2 = 0x303 before the size bits.
                switch (setting.DotType)
                {
                    case PointType.Rectangle:
                        prm._flag |= 0x0;
                        break;
                    case PointType.Ellipse:
                        prm._flag |= 0x100;
                        break;
                    case PointType.RoundedRectangle:
                        prm._flag |= 0x200;
                        break;
                    case PointType.Diamond:
                        prm._flag |= 0x300;
                        break;
                    case PointType.RightTriangle:
                        prm._flag |= 0x400;
                        break;
                    case PointType.ObtuseTriangle:
                        prm._flag |= 0x500;
                        break;
                    case PointType.Pentagram:
                        prm._flag |= 0x600;
                        break;
                    case PointType.Pentagon:
                        prm._flag |= 0x700;
                        break;
                    case PointType.Hexagon:
                        prm._flag |= 0x800;
                        break;
                    case PointType.Cross:
                        prm._flag |= 0x900;
                        break;
                    case PointType.Hash:
                        prm._flag |= 0xA00;
                        break;
                    case PointType.InvertedTriangle:
                        prm._flag |= 0xB00;
                        break;
                    case PointType.Asterisk:
                        prm._flag |= 0xC00;
                        break;
                    default:
                        // Any DotType not listed here aborts the build by throwing, so the line
                        // and projection bits below are never set.
                        throw new InvalidOperationException("未知的标记点类型" + setting.DotType);
                }

                // DotSize is cast to int and written into the flag through BitHelper.SetBits with
                // arguments 16 and 8.
                BitHelper.SetBits(ref prm._flag, 16, 8, (int) setting.DotSize);
            }

            // Bits 1, 2 and 3 mark line drawing, X projection and Y projection, and they are set
            // whether or not a dot mark is used.
            if (setting.UseDrawLine)
            {
                BitHelper.SetBitOn(ref prm._flag, 1);
            }
            if (setting.UseXProjection)
            {
                BitHelper.SetBitOn(ref prm._flag, 2);
            }
            if (setting.UseYProjection)
            {
                BitHelper.SetBitOn(ref prm._flag, 3);
            }
        }
    }
}
