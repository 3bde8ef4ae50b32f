/*
 * Turns one chart channel setting model into the two structs the build emits for that channel: a
 * register struct holding the X address value and an optional Y address value, and a parameter
 * struct holding channel number, mark color, pen, packed style flags and X/Y limits. Both
 * extension methods take their services from the build context and start from a new struct.
 * BuildChannelParameters calls ApplyPointType first, which packs the style bits into prm._flag.
 * The two builders share no state, so they can be called in any order.
 */
using System;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Hmi;
using Object = System.Object;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using AddressCompiler;
using BuildContexts;
using PenStyleConversion;
using VariableValueConversion;
using Common = FenviDor.Build.Common;

namespace ChartChannelBuild
{
    internal static class ChartChannelMapper
    {
        /// <summary>
        /// Shape codes are shifted left by this amount into prm._flag, so code 2 becomes 0x200. The
        /// on/off switches set by SetBitOn use bits 0 to 3 below this range.
        /// </summary>
        private const int DotStyleBitStart = 8;

        /// <summary>
        /// Always resolves XNewAddress into _var1. Only when UseYAddress is true does it set bit 0
        /// of _flag and resolve YNewAddress into _var2.
        /// </summary>
        public static Common.Structs.ChartChnReg BuildChannelRegister(this ChannelSettingModel model, IBuildContext context)
        {
            var services = context.Services;
            Common.Structs.ChartChnReg reg = new Common.Structs.ChartChnReg();

            if (model.UseYAddress)
            {
                BitHelper.SetBitOn(ref reg._flag, 0);   //从_var1,_var2取值
            }
            reg._var1 = RegisterCompiler.BuildAddressValue(model.XNewAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), true);
            // With no Y address, _var2 stays null and flag bit 0 stays clear, so the two fields
            // always agree.
            reg._var2 = model.UseYAddress
                ? RegisterCompiler.BuildAddressValue(model.YNewAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), true)
                : null;

            return reg;
        }

        /// <summary>
        /// Fills the fields of a new parameter struct. Node color and pen are built only when their
        /// features are on; otherwise they stay 0 or an empty TPen. Colors are converted for the
        /// local device's color bits and the current model's BGR setting.
        /// </summary>
        public static Common.Structs.ChartChnPrm BuildChannelParameters(this ChannelSettingModel model, IBuildContext context)
        {
            var services = context.Services;
            var localdev = services.HmiProjectService().GetLocalDevice();
            Common.Structs.ChartChnPrm prm = new Common.Structs.ChartChnPrm();
            // ApplyPointType only ORs bits into _flag. It therefore relies on the fresh struct
            // having every bit clear.
            ChartChannelMapper.ApplyPointType(model, ref prm);
            prm._iChs = (uint)model.ChannelNumber;          //通道号
            prm._nodeColor = model.UseDotMark ? ColorHelper.ToColor(model.DotColor, localdev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()) : 0u;  //标记点颜色
            prm._pen = model.UseDrawLine ? PenExtensions.CreatePenFromStyle(model.LineDashStyle, (ushort)model.LineWidth, ColorHelper.ToColor(model.LineColor, localdev.ColorBits, BuildService.Instance.UseBgrForCurrentModel())) : new Common.Structs.TPen(); //线条
            // X limits go to _lmts1 and Y limits to _lmts2, with index 0 as minimum and index 1 as
            // maximum. All four are converted with the same model.DataType, even when no Y address
            // is used.
            prm._lmts1[0] = VariableConverter.ConvertNumberModel(model.XMinimum, model.DataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());  //两个测点的物理量上下限
            prm._lmts1[1] = VariableConverter.ConvertNumberModel(model.XMaximum, model.DataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());  //两个测点的物理量上下限
            prm._lmts2[0] = VariableConverter.ConvertNumberModel(model.YMinimum, model.DataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());  //两个测点的物理量上下限
            prm._lmts2[1] = VariableConverter.ConvertNumberModel(model.YMaximum, model.DataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());  //两个测点的物理量上下限
            return prm;
        }

        /// <summary>
        /// Packs the marker shape, marker size and the line and projection switches into prm._flag.
        /// When UseDotMark is false, DotType and DotSize are ignored, so an unknown DotType causes
        /// no error.
        /// </summary>
        static void ApplyPointType(ChannelSettingModel model, ref Common.Structs.ChartChnPrm prm)
        {
            if (model.UseDotMark)
            {
                BitHelper.SetBitOn(ref prm._flag, 0);
                // The shape codes do not follow the enum order. For example, Rectangle is 2 and
                // Triangle is 1, and 实心醒目三角形 is 9 << 8 = 0x900. Keep each case tied to its panel
                // code, not to the enum position.
                switch (model.DotType)
                {
                    case PointType.Round:
                        // OR-ing zero changes nothing, so Round leaves the shape bits at 0.
                        prm._flag |= (0u << DotStyleBitStart);
                        break;
                    case PointType.Rectangle:
                        prm._flag |= (2u << DotStyleBitStart);
                        break;
                    case PointType.Triangle:
                        prm._flag |= (1u << DotStyleBitStart);
                        break;
                    case PointType.SolidTriangle:
                        prm._flag |= (3u << DotStyleBitStart);
                        break;
                    case PointType.空心五边形:
                        prm._flag |= (5u << DotStyleBitStart);
                        break;
                    case PointType.空心六边形:
                        prm._flag |= (4u << DotStyleBitStart);
                        break;
                    case PointType.空心星形:
                        prm._flag |= (6u << DotStyleBitStart);
                        break;
                    case PointType.实心醒目三角形:
                        prm._flag |= (9u << DotStyleBitStart);
                        break;
                    case PointType.实心醒目圆形:
                        prm._flag |= (10u << DotStyleBitStart);
                        break;
                    case PointType.实心醒目星形:
                        prm._flag |= (11u << DotStyleBitStart);
                        break;
                    case PointType.实心醒目五边:
                        prm._flag |= (12u << DotStyleBitStart);
                        break;
                    case PointType.实心时钟指针:
                        prm._flag |= (7u << DotStyleBitStart);
                        break;
                    case PointType.实心醒目六边:
                        prm._flag |= (8u << DotStyleBitStart);
                        break;
                    default:
                        // Any PointType value without a case here stops the build, so a new enum
                        // member needs its own panel code added above.
                        throw new InvalidOperationException("未知的标记点类型" + model.DotType.ToString());
                }
                // Writes DotSize into _flag at bit 16, above the shape code, after the shape has
                // been ORed in.
                Torvoto.BitHelper.SetBits(ref prm._flag, 16, 8, (int)model.DotSize);
            }

            // These switches do not depend on the dot mark: bit 1 enables the line, bit 2 the X
            // projection and bit 3 the Y projection.
            if (model.UseDrawLine)
            {
                BitHelper.SetBitOn(ref prm._flag, 1);
            }
            if (model.UseXProjection)
            {
                BitHelper.SetBitOn(ref prm._flag, 2);
            }
            if (model.UseYProjection)
            {
                BitHelper.SetBitOn(ref prm._flag, 3);
            }
        }
    }
}
