/*
 * Turns a chart channel item model into the two records a chart build needs: a register record
 * that holds the sample-count and start-address variables, and a parameter record that holds flag
 * bits, the channel number, the marker color, the pen and the min/max limits. Both extension
 * methods take their services from the BuildContext. BuildChannelParams fills the flag bits
 * through ApplyChannelFlags before it sets the other fields. Colors are converted using the local
 * device's color bit depth and the current model's BGR setting.
 */
using System;

using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem;
using BuildContexts;
using PenServices;
using VariableFactories;

namespace ChartBuilding
{
    internal static class ChartChannelBuilder
    {
        /// <summary>
        /// Shift that puts the marker-shape code in the parameter flag starting at bit 8; the codes
        /// used run from 0 to 12, so they fit below the dot-size field at bit 16.
        /// </summary>
        private const int DASH_STYLE_START_BIT = 8;

        /// <summary>
        /// Always turns on bit 0 of the register flag, then resolves the item's sample count and
        /// start address into variables with the same set of services.
        /// </summary>
        public static ChartChnReg BuildChannelRegister(this DataBlockChannelItemModel item, BuildContext context)
        {
            ChartChnReg chartChnReg = new ChartChnReg();
            var services = context.Services;

            BitHelper.SetBitOn(ref chartChnReg._flag, 0);

            chartChnReg._var1 = (Var)RegisterAddressBuilder.BuildVariable(item.SamplesCount, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetDataFormatService(), services.GetTagLibraryUpdater());
            chartChnReg._var2 = (Var)RegisterAddressBuilder.BuildVariable(item.StartAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetDataFormatService(), services.GetTagLibraryUpdater());

            return chartChnReg;
        }

        public static ChartChnPrm BuildChannelParams(this DataBlockChannelItemModel item, BuildContext context)
        {
            ChartChnPrm chartChnPrm = new ChartChnPrm();
            var services = context.Services;

            // The local device comes from the project builder cast to a device service; its
            // ColorBits value controls both color conversions below.
            var localDevice = (ILocalDevice)((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();
            ApplyChannelFlags(item, chartChnPrm);
            chartChnPrm._iChs = (uint)item.ChannelNumber;

            // When dot marks are off the marker color stays 0, and when lines are off the pen is a
            // default TPen.
            chartChnPrm._nodeColor = item.IsUseDotMark ? ColorHelper.ToColor(item.DotColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()) : 0;
            chartChnPrm._pen = item.IsUseLine ? (TPen)GraphicPenExtensions.CreatePenFromDashStyle(item.LineDashStyle, (ushort)item.LineWidth, ColorHelper.ToColor(item.LineColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())) : new TPen();
            // Index 0 holds the minimum and index 1 the maximum, both converted according to the
            // item's DataType.
            chartChnPrm._lmts1[0] = (Var)VariableConverter.ConvertNumberValue(item.Minimum, item.DataType, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetDataFormatService(), services.GetTagLibraryUpdater());
            chartChnPrm._lmts1[1] = (Var)VariableConverter.ConvertNumberValue(item.Maximum, item.DataType, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetDataFormatService(), services.GetTagLibraryUpdater());

            return chartChnPrm;
        }

        /// <summary>
        /// Flag layout written here: bit 0 means dot marks on, bits from 8 hold the marker code,
        /// the field at bit 16 holds the dot size, bit 1 means line on, and bit 2 means X
        /// projection.
        /// </summary>
        private static void ApplyChannelFlags(DataBlockChannelItemModel item, ChartChnPrm chartChnPrm)
        {
            if (item.IsUseDotMark)
            {
                BitHelper.SetBitOn(ref chartChnPrm._flag, 0);

                // The codes do not follow the enum's order; for example PointTriangle maps to 1
                // and PointTTriangle to 2, and PointCross gives 11u << 8 = 0xB00.
                switch (item.DotType)
                {
                    case PointType.PointLt:
                        // ORing in zero leaves the code bits unchanged, so this type is encoded by
                        // those bits staying clear.
                        chartChnPrm._flag |= 0u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointTTriangle:
                        chartChnPrm._flag |= 2u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointTriangle:
                        chartChnPrm._flag |= 1u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointTriangleUp:
                        chartChnPrm._flag |= 3u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointTriangleDown:
                        chartChnPrm._flag |= 5u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointArrow:
                        chartChnPrm._flag |= 4u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointMArrow:
                        chartChnPrm._flag |= 6u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointForkArrow:
                        chartChnPrm._flag |= 9u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointDashedLine:
                        chartChnPrm._flag |= 10u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointCross:
                        chartChnPrm._flag |= 11u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointSolidRoundness:
                        chartChnPrm._flag |= 12u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointSolidEllipse:
                        chartChnPrm._flag |= 7u << DASH_STYLE_START_BIT;
                        break;
                    case PointType.PointSolidSquare:
                        chartChnPrm._flag |= 8u << DASH_STYLE_START_BIT;
                        break;
                    default:
                        // A marker type without a mapping stops the build instead of writing some
                        // default code.
                        throw new InvalidOperationException("未知的标记点类型" + item.DotType.ToString());
                }

                // The dot size goes into the field that starts at bit 16 with width 8, the
                // arguments passed to SetBits.
                BitHelper.SetBits(ref chartChnPrm._flag, 16, 8, (uint)item.DotSize);
            }

            if (item.IsUseLine)
            {
                BitHelper.SetBitOn(ref chartChnPrm._flag, 1);

                // X projection is only checked when line drawing is enabled.
                if (item.IsUseXProjection)
                {
                    BitHelper.SetBitOn(ref chartChnPrm._flag, 2);
                }
            }
        }
    }
}
