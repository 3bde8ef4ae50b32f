/*
 * Converts one enabled trend-chart channel model into the ChartChnPrm parameter block used during
 * acquisition. ToChartChannelParams first lets ApplyChannelFlags OR the dot-mark, line, projection
 * and dynamic-colour bits into _flag, then fills the id, colours, limits, pen and addresses. All
 * register addresses and values are compiled through the services of the same build context.
 */
using System;
using Torvoto;
using FenviDor.Build;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Common;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Controls;
using FenviDor.Hmi.Models.Address;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto.Encoding.Conversion;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using DataValueConversion;
using PenStyleConversion;

namespace TrendChartBuilder
{
    internal static class ChartChannelMapper
    {
        /// <summary>
        /// 创建在采集中使用的通道参数实例
        /// </summary>
        /// <param name="model">HMI游标趋势图通道参数对象</param>
        /// <param name="isDrawEnvelope">是否绘制包络</param>
        public static ChartChnPrm ToChartChannelParams(this TrendChartChannelItemModel model, IBuildContext context, bool isDrawEnvelope)
        {

            // Stays null when the channel is not in use, so callers get null rather than an empty
            // parameter block for disabled channels.
            ChartChnPrm result = null;

            if(model.IsUse)
            {
                HmiServiceContainer services = context.Services;
                ILocalDevice localDevice = services.HmiProjectService().GetLocalDevice();

                result = new ChartChnPrm();
                ApplyChannelFlags(settings: model, result: result, isDrawEnvelope: isDrawEnvelope);
                result._iChs = (uint)model.Id;
                // With dot marks off, the node colour is 0. Otherwise the model colour is packed
                // to the local device's colour depth and BGR or RGB order.
                result._nodeColor = model.IsDotMark ? ColorHelper.ToColor(model.DotMarkColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()) : 0;
                // Index 0 holds the lower limit and index 1 the upper limit. Each is converted
                // with its own variable's data type, so the two limits may differ in type.
                result._lmts1[0] = DataValueConverter.ToVariable(model.Minimun, model.Minimun.Variable.DataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                result._lmts1[1] = DataValueConverter.ToVariable(model.Maximun, model.Maximun.Variable.DataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());

                //折线
                if(model.IsLine)
                {
                    //曲线线性类型
                    result._pen = PenExtensions.CreatePenFromStyle(model.LineType, (ushort)model.LineWidth, ColorHelper.ToColor(model.LineColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()));
                }
                else
                {
                    // With the line disabled, a default TPen is stored, so _pen is set on both
                    // branches.
                    result._pen = new TPen();
                }

                if(model.UseDynamicLineColor == true)
                {
                    // The line colour is read at runtime from a compiled address. Otherwise it is
                    // a constant 0 variable.
                    result._penColor = RegisterCompiler.BuildAddressValue(model.DynamicLineColorAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }
                else
                {
                    result._penColor = VarFactory.IntToVar(0);
                }

                if(model.UseStatistics)
                {
                    // This runs after ApplyChannelFlags and adds a further bit to the same _flag,
                    // next to the min and max addresses filled below.
                    BitHelper.SetBitOn(ref result._flag, 6);
                    result._min = RegisterCompiler.BuildAddressValue(model.MinValueAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                    result._max = RegisterCompiler.BuildAddressValue(model.MaxValueAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }
            }
            return result;

        }

        /// <summary>
        /// The flags are accumulated only with OR, so bits already in result._flag are kept. Bit 0
        /// is dot marks, bit 1 is line, 4 or 16 is X-axis projection and 32 is dynamic line colour.
        /// </summary>
        private static void ApplyChannelFlags(TrendChartChannelItemModel settings, ChartChnPrm result, bool isDrawEnvelope)
        {
            if(settings.IsDotMark)
            {
                result._flag |= 1u;
                // The integer value of the mark type selects a code that is a multiple of 256,
                // from 0 up to 3072 (12 × 256). For example, type 4 adds 1280, which is 5 << 8.
                switch((int)settings.DotMarkType)
                {
                    // Type 0 adds nothing, so it is encoded as zero in this field.
                    case 0:
                        result._flag |= 0u;
                        break;
                    case 1:
                        result._flag |= 512u;
                        break;
                    case 2:
                        result._flag |= 256u;
                        break;
                    case 3:
                        result._flag |= 768u;
                        break;
                    case 4:
                        result._flag |= 1280u;
                        break;
                    case 5:
                        result._flag |= 1024u;
                        break;
                    case 6:
                        result._flag |= 1536u;
                        break;
                    case 7:
                        result._flag |= 2304u;
                        break;
                    case 8:
                        result._flag |= 2560u;
                        break;
                    case 9:
                        result._flag |= 2816u;
                        break;
                    case 10:
                        result._flag |= 3072u;
                        break;
                    case 11:
                        result._flag |= 1792u;
                        break;
                    case 12:
                        result._flag |= 2048u;
                        break;
                    default:
                        // Any type outside 0–12 aborts the build with this exception instead of
                        // producing a channel with no mark.
                        throw new InvalidOperationException("未知的标记点类型" + settings.DotMarkType.ToString());
                }

                // The mark size is shifted into bits 16 and up. For example, size 3 adds 3 << 16 =
                // 196608.
                result._flag |= (uint)(settings.DotMarkSize << 16);
            }

            if(settings.IsLine)
            {
                result._flag |= 2u;

                if(settings.IsXAxisProjection)
                {
                    // Projection bits are written only for a drawn line. Envelope drawing picks 16
                    // in place of 4, so at most one of them is set.
                    if(isDrawEnvelope)
                    {
                        result._flag |= 16u;
                    }
                    else
                    {
                        result._flag |= 4u;
                    }
                }

                if(settings.UseDynamicLineColor)
                {
                    // This bit is set only when the line is drawn, while _penColor is filled
                    // whenever UseDynamicLineColor is true.
                    result._flag |= 32u;
                }
            }
        }
    }
}
