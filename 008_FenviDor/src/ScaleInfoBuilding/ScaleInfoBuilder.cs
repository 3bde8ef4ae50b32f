/*
 * Turns a scale property model into a ScaleInf build record, or into null when the scale is not
 * displayed. CreateScaleInfo packs option bits into _flag through BuildScaleFlag, then fills in
 * the pen, division counts, line lengths, digit counts and font from the model. An unknown
 * ScaleType or ScalePositionType value throws InvalidOperationException.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Device;
using System;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts;
using BuildContexts;
using PenServices;
using FontRecords;

namespace ScaleInfoBuilding
{
    internal static class ScaleInfoBuilder
    {

        /// <summary>
        /// Returns null unless DisplayScale equals true, so callers must handle a missing record.
        /// </summary>
        public static ScaleInf CreateScaleInfo(this ScalePropertyModel prop, BuildContext context, ScaleType reportType, bool isCompressMode = false)
        {
            // The device is fetched even when no scale is built; its ColorBits set the pen's color
            // depth.
            ILocalDevice localDevice = context.Services.GetHmiProjectBuilder().GetLocalDevice();
            ScaleInf scaleInf = null;
            if (prop.DisplayScale == true)
            {
                scaleInf = new ScaleInf();
                BuildScaleFlag(prop, scaleInf, reportType, isCompressMode);
                var lineStyle = prop.LineStyle;
                // The dash pen is built from the line style, the device color depth and the
                // model's BGR color-order setting.
                TPen pen = GraphicPenExtensions.BuildDashPen(lineStyle, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                scaleInf._pen = pen;

                // Convert.ToUInt32 throws OverflowException for negative or too-large values.
                scaleInf._nDivs1 = Convert.ToUInt32(prop.MainScaleParts);             //主刻度分度数
                scaleInf._len1 = Convert.ToUInt32(prop.MainScaleLength);              //主刻度线长度
                // With the sub scale off, _nDivs2 and _len2 keep the values the new ScaleInf
                // starts with.
                if (prop.IsUseSubScale)
                {
                    scaleInf._nDivs2 = Convert.ToUInt32(prop.SubScaleParts);          //辅刻度分度数
                    scaleInf._len2 = Convert.ToUInt32(prop.SubScaleLength);           //辅刻度线长度
                }
                if (prop.IsUseFlag)
                {
                    scaleInf._nInts = Convert.ToUInt32(prop.Interge);                    //刻度文本拉度点数
                    scaleInf._nDecs = Convert.ToUInt32(prop.Decimal);  //刻度数值小数点数
                }
                // Without scale text, a default TFont is stored so that _ft is still set.
                scaleInf._ft = prop.IsUseFlag ? ReadonlyFontMapper.ToBuildFont(prop.FontInfo, context) : new TFont(); //刻度文本字体
            }
            return scaleInf;
        }

        /// <summary>
        /// Every step only ORs bits into _flag, so no bit that is already set is cleared.
        /// </summary>
        private static void BuildScaleFlag(ScalePropertyModel prop, ScaleInf scaleInf, ScaleType reportType, bool isCompressMode = false)
        {
            if (prop.LineStyle.IsLineUsed)
                scaleInf._flag |= 0x1u;               //刻度线是虚线
            if (prop.IsUseAxis)
                scaleInf._flag |= 0x2u;               //画坐标轴
            if (prop.IsUseSubScale)
                scaleInf._flag |= 0x4u;
            if (prop.IsUseFlag)
            {
                scaleInf._flag |= 0x8u;
                if (prop.IsReverse)
                    scaleInf._flag |= 0x10u;          //左右反转
            }
            // This sets bit 0x10 in compress mode even when IsUseFlag is false.
            if (isCompressMode)
                scaleInf._flag |= 0x10u;              //压缩模式 横向基准

            // For example, Meter adds 0x300, which includes RealPosition's 0x100, so a Meter scale
            // with an axis and a sub scale ends with 0x2 | 0x4 | 0x300 = 0x306.
            switch (reportType)
            {
                case ScaleType.Timesaving:
                    break;
                case ScaleType.RealPosition:
                    scaleInf._flag |= 0x100u;
                    break;
                case ScaleType.Meter:
                    scaleInf._flag |= 0x300u;
                    break;
                default:
                    throw new InvalidOperationException("ScaleType数据异常:" + reportType.ToString());
            }

            // ToLine, MiddleFront and OutRight add no bit, OutLine, MiddleBehind and OutTop share
            // 0x800, and only OutBottom sets 0x1000.
            switch (prop.ScalePositionType)
            {
                case ScalePositionType.ToLine:
                    break;
                case ScalePositionType.OutLine:
                    scaleInf._flag |= 0x800u;
                    break;
                case ScalePositionType.MiddleFront:
                    break;
                case ScalePositionType.MiddleBehind:
                    scaleInf._flag |= 0x800u;
                    break;
                case ScalePositionType.OutRight:
                    break;
                case ScalePositionType.OutTop:
                    scaleInf._flag |= 0x800u;
                    break;
                case ScalePositionType.OutBottom:
                    scaleInf._flag |= 0x1000u;
                    break;
                default:
                    throw new InvalidOperationException("ScalePositionType数据异常:" + prop.ScalePositionType.ToString());
            }
        }
    }
}
