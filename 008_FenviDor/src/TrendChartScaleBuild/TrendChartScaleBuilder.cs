/*
 * Turns a trend chart's scale settings into the structures the build emits: background brushes, an
 * X (time or point) axis block and a Y (data) axis block. The three public extension methods take
 * the model and build context as plain objects and cast them, so arguments of the wrong type fail
 * with a cast exception. MakeTimeScaleInf and MakeDataScaleInf each hand the shared ScaleInf
 * layout to a private per-axis helper. The X side also adds a TimeFmt and a label width, both
 * derived from the same time and date settings. Every colour goes through ColorHelper with the
 * local device's colour depth and the BGR choice for the current model, and each public builder
 * returns null when its feature is switched off.
 */
#region

using System;
using BuildContexts;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FontRecords;
using VariableValueConversion;

#endregion

namespace TrendChartScaleBuild
{
    /// <summary>
    /// Stateless: every method reads only its arguments, the build context's services and
    /// BuildService.Instance, so the calls can run in any order.
    /// </summary>
    internal static class TrendChartScaleBuilder
    {
        /// <summary>
        /// 配置背景色
        /// </summary>
        /// <param name="scaleModel"></param>
        /// <param name="buildContext"></param>
        public static ChartBkGrdInf MakeBkGround(this object scaleModel, object buildContext)
        {
            // A direct cast, so a model of any other type throws here before anything is built.
            var trendChartScaleModel = (TrendChartScaleModel)scaleModel;
            ChartBkGrdInf chartBkGrdInf = null;
            // With neither colour option set the result stays null and the local device is never
            // looked up.
            if (trendChartScaleModel.IsBackgroundColor || trendChartScaleModel.IsScaleAeraColor)
            {
                ILocalDevice device = ((IBuildContext)buildContext).Services.HmiProjectService().GetLocalDevice();
                chartBkGrdInf = new ChartBkGrdInf();
                if (trendChartScaleModel.IsBackgroundColor)
                {
                    //绘图区颜色
                    chartBkGrdInf._flag |= 1;
                    // Both _bk and _pat receive the same converted colour. A model with both
                    // options set ends with _flag 1 | 2 = 3 and both brushes filled.
                    chartBkGrdInf._bkgrdBrh = new TBrush()
                    {
                        _flag = 1,
                        _bk = ColorHelper.ToColor(trendChartScaleModel.BackgroundColor,
                            device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                        _pat = ColorHelper.ToColor(trendChartScaleModel.BackgroundColor,
                            device.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                    };
                }
                if (trendChartScaleModel.IsScaleAeraColor)
                {
                    // Bit value 2 marks the scale-area brush independently of bit value 1, so
                    // either brush can be present alone.
                    chartBkGrdInf._flag |= 2;
                    chartBkGrdInf._scaleBrh = new TBrush()
                    {
                        _flag = 1,
                        _bk = ColorHelper.ToColor(trendChartScaleModel.ScaleAeraColor,
                            device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                        _pat = ColorHelper.ToColor(trendChartScaleModel.ScaleAeraColor,
                            device.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                    };
                }
            }

            // Null means no background information at all, not a default fill.
            return chartBkGrdInf;
        }

        /// <summary>
        /// 配置X轴刻度结构信息
        /// </summary>
        /// <param name="scaleModel"></param>
        /// <param name="buildContext"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public static TimeScaleInf MakeTimeScaleInf(this object scaleModel, object buildContext, TrendChartDirectionType direction)
        {
            var trendChartScaleModel = (TrendChartScaleModel)scaleModel;
            TimeScaleInf timeScaleInf = null;

            // When the X scale is off, no time scale block is built and null is returned.
            if (trendChartScaleModel.IsScaleX)
            {
                timeScaleInf = new TimeScaleInf();
                // The value type is only checked when labels are on. With labels off, _flag stays
                // 0 and even an unknown XScaleValueType passes through.
                if (trendChartScaleModel.IsUseFlagX)
                {
                    var xScaleValueType = trendChartScaleModel.XScaleValueType;
                    switch (xScaleValueType)
                    {
                        case TrendChartXScaleValueType.UseTime:
                            timeScaleInf._flag |= 1;
                            break;
                        case TrendChartXScaleValueType.UsePoint:
                            // UsePoint deliberately leaves bit value 1 clear, which is what tells
                            // point labels from time labels in _flag.
                            break;
                        default:
                            // Thrown before MakeXScaleInf runs, so that helper and
                            // GetXScaleTextLength never see an unknown type while labels are on.
                            throw new InvalidOperationException("未知的X轴刻度类型" + trendChartScaleModel.XScaleValueType);
                    }
                }

                //  刻度信息
                timeScaleInf._scl = MakeXScaleInf(trendChartScaleModel, buildContext, direction);

                //  时间信息
                timeScaleInf._time = MakeTimeFmt(trendChartScaleModel);
            }

            // Holds the scale block from MakeXScaleInf and a TimeFmt, which is null for point
            // labels or when labels are off.
            return timeScaleInf;
        }

        /// <summary>
        /// Returns null unless labels are on and the X values are times. A UseTime model with
        /// neither ShowTime nor ShowDate still gets a TimeFmt whose _flag is 0.
        /// </summary>
        private static TimeFmt MakeTimeFmt(TrendChartScaleModel tRendModel)
        {
            TimeFmt timeFmt = null;
            if (tRendModel.IsUseFlagX && tRendModel.XScaleValueType == TrendChartXScaleValueType.UseTime)
            {
                timeFmt = new TimeFmt();

                // Exactly one time prefix bit is chosen: Hour_Min_Sec 16, Hour_Min 32, Min_Sec 64.
                // Any other format throws instead of emitting a flag with no prefix.
                if (tRendModel.ShowTime)
                {
                    var timeType = tRendModel.TimeScaleFormat;
                    // 时间格式前缀
                    switch (timeType)
                    {
                        case TrendChartTimeFormat.Hour_Min_Sec:
                            timeFmt._flag |= 16;
                            break;
                        case TrendChartTimeFormat.Min_Sec:
                            timeFmt._flag |= 64;
                            break;
                        case TrendChartTimeFormat.Hour_Min:
                            timeFmt._flag |= 32;
                            break;
                        default:
                            throw new InvalidOperationException("时间格式异常:" + tRendModel.TimeScaleFormat);
                    }
                }
                // Unlike the time switch, the date switch below has no default, so an unlisted
                // date format adds no date bits and does not throw.
                if (tRendModel.ShowDate)
                {
                    // Stays '\0' if the separator is not Line, Slash or Dot, and that value is
                    // then written to _sepChar.
                    char sepChar = '\0';
                    var dateType = tRendModel.DateFormat;
                    // 年月日具体显示
                    switch (dateType)
                    {
                        case DateFormatType.MMDD:
                            // The date codes 1 to 7 sit in the low three bits and are ORed onto
                            // the time prefix bits 16, 32 or 64, so the two never overlap; MMDD
                            // with Hour_Min_Sec gives 16 | 5 = 21.
                            timeFmt._flag |= 5;
                            break;
                        case DateFormatType.DDMM:
                            timeFmt._flag |= 4;
                            break;
                        case DateFormatType.DD:
                            timeFmt._flag |= 6;
                            break;
                        case DateFormatType.MMDDYY:
                            timeFmt._flag |= 1;
                            break;
                        case DateFormatType.DDMMYY:
                            timeFmt._flag |= 2;
                            break;
                        case DateFormatType.YYMMDD:
                            timeFmt._flag |= 3;
                            break;
                        case DateFormatType.YYYYMMDD:
                            timeFmt._flag |= 7;
                            break;
                    }

                    // Positions 12 and 13 are set only when date and time are both shown.
                    // MakeXScaleInf marks the same date-plus-time case on the scale flag.
                    if (tRendModel.ShowTime)
                    {
                        BitHelper.SetBitOn(ref timeFmt._flag, 12);
                        BitHelper.SetBitOn(ref timeFmt._flag, 13);
                    }

                    var dateSp = tRendModel.DateSeparator;
                    switch (dateSp)
                    {
                        case DateSeparator.Line:
                            sepChar = '-';
                            break;
                        case DateSeparator.Slash:
                            sepChar = '/';
                            break;
                        case DateSeparator.Dot:
                            sepChar = '.';
                            break;
                    }
                    // The separator is written only inside the ShowDate branch. A time-only
                    // TimeFmt keeps whatever _sepChar the TimeFmt constructor leaves.
                    timeFmt._sepChar = sepChar;
                }

            }

            return timeFmt;
        }

        /// <summary>
        /// Computes the label width in characters that MakeXScaleInf stores in _nInts. The value
        /// depends only on the label settings, never on the font.
        /// </summary>
        private static uint GetXScaleTextLength(TrendChartScaleModel model)
        {
            uint textLen = 0;
            if (model.IsUseFlagX)
            {
                if (model.XScaleValueType == TrendChartXScaleValueType.UsePoint)
                {
                    // Point labels use a fixed width of 10 whatever the other time or date
                    // settings are.
                    textLen = 10;
                }
                else if (model.XScaleValueType == TrendChartXScaleValueType.UseTime)
                {
                    // Starts at 0, so UseTime with neither time nor date shown yields a width of
                    // 0.
                    uint timeLen = 0;
                    if (model.ShowTime)
                    {
                        // Hour_Min and Min_Sec both give 5, and Hour_Min_Sec gives 8.
                        switch (model.TimeScaleFormat)
                        {
                            case TrendChartTimeFormat.Hour_Min:
                                timeLen = 5;
                                break;
                            case TrendChartTimeFormat.Hour_Min_Sec:
                                timeLen = 8;
                                break;
                            case TrendChartTimeFormat.Min_Sec:
                                timeLen = 5;
                                break;
                            default:
                                throw new InvalidOperationException("未知时间类型" + model.TimeScaleFormat);
                        }
                    }
                    // The date case only raises timeLen to a minimum and keeps any larger time
                    // width. A date-only YYMMDD label gives max(0, 8) = 8.
                    if (model.ShowDate)
                    {
                        switch (model.DateFormat)
                        {
                            case DateFormatType.MMDD:
                            case DateFormatType.DDMM:
                            case DateFormatType.DD:
                                // When a date is shown, the label width is raised to a floor for
                                // its date format but never lowered below the time width; Hour_Min (5)
                                // with MMDDYY becomes 8, Hour_Min_Sec (8) with MMDD stays 8.
                                timeLen = timeLen < 5 ? 5 : timeLen;
                                break;

                            case DateFormatType.MMDDYY:
                            case DateFormatType.DDMMYY:
                            case DateFormatType.YYMMDD:
                                timeLen = timeLen < 8 ? 8 : timeLen;
                                break;

                            case DateFormatType.YYYYMMDD:
                                // YYYYMMDD has the largest floor: alone it gives 10, and with
                                // Hour_Min_Sec it gives max(8, 10) = 10.
                                timeLen = timeLen < 10 ? 10 : timeLen;
                                break;
                        }
                    }
                    // An unlisted date format leaves timeLen at the time width, matching
                    // MakeTimeFmt, which adds no date bits in that case.
                    textLen = timeLen;
                }
                else
                {
                    throw new InvalidOperationException("未知的X轴刻度类型" + model.XScaleValueType);
                }
            }

            // Returns 0 when X labels are off, so no label width is reserved.
            return textLen;
        }

        /// <summary>
        /// 配置X轴刻度结构信息
        /// </summary>
        /// <param name="trendChartScaleModel"></param>
        /// <param name="buildContext"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private static ScaleInf MakeXScaleInf(TrendChartScaleModel trendChartScaleModel, object buildContext, TrendChartDirectionType direction)
        {
            // The device is looked up on every call so that the pen and grid colours use its
            // ColorBits.
            ILocalDevice device = ((IBuildContext)buildContext).Services.HmiProjectService().GetLocalDevice();
            ScaleInf scaleInf = new ScaleInf();

            // Positions 0 and 1 are set on every axis regardless of the model. The ORs that follow
            // use bit values 4, 8 and 32, that is, bits 2, 3 and 5.
            BitHelper.SetBitOn(ref scaleInf._flag, 0);
            BitHelper.SetBitOn(ref scaleInf._flag, 1);
            if (trendChartScaleModel.IsUseSubScaleX)
                scaleInf._flag |= 4;
            if (trendChartScaleModel.IsUseFlagX)
                scaleInf._flag |= 8;
            if (trendChartScaleModel.IsXShowGrid)
                scaleInf._flag |= 32;

            // Bits 8 and 11 are written as a pair for every direction, so no earlier value
            // survives. The X axis takes (0, 1) for Vertical or LeftToRight and (1, 0) for
            // Horizontal or RightToLeft.
            if (direction == TrendChartDirectionType.Vertical || direction == TrendChartDirectionType.LeftToRight)
            {
                BitHelper.SetBit(ref scaleInf._flag, 8, 0);
                BitHelper.SetBit(ref scaleInf._flag, 11, 1);
            }
            else if (direction == TrendChartDirectionType.Horizontal || direction == TrendChartDirectionType.RightToLeft)
            {
                BitHelper.SetBit(ref scaleInf._flag, 8, 1);
                BitHelper.SetBit(ref scaleInf._flag, 11, 0);
            }
            else
                throw new InvalidOperationException("方向未定义:" + direction);

            // The axis pen always has _flag 1 and width 1; only its colour comes from the model.
            scaleInf._pen = new TPen() { _c = ColorHelper.ToColor(trendChartScaleModel.ScaleXColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()), _flag = 1, _width = 1 };

            // The model values are cast straight to uint. When the sub scale is off, the
            // sub-division count and length are forced to 0 rather than taken from the model.
            scaleInf._nDivs1 = (uint)trendChartScaleModel.MainScaleBisectionX;
            scaleInf._len1 = (uint)trendChartScaleModel.MainScaleLengthX;
            scaleInf._nDivs2 = (uint)(trendChartScaleModel.IsUseSubScaleX ? trendChartScaleModel.SubScaleBitsectionX : 0);
            scaleInf._len2 = (uint)(trendChartScaleModel.IsUseSubScaleX ? trendChartScaleModel.SubScaleLengthX : 0);
            // X labels have no integer or decimal digits. _nInts carries the character width from
            // GetXScaleTextLength, and _nDecs is not set here.
            scaleInf._nInts = GetXScaleTextLength(trendChartScaleModel);

            // 设置对应的字体和颜色

            scaleInf._ft = trendChartScaleModel.IsUseFlagX ? FontMapper.BuildTFont(trendChartScaleModel.FontInfoX, buildContext) : new TFont();

            // Both grid pens share the grid colour and differ only in _flag (1 and 3). With the
            // grid off, both slots hold default pens so that neither slot is left unassigned.
            scaleInf._gridPens[0] = trendChartScaleModel.IsXShowGrid ? new TPen() { _c = ColorHelper.ToColor(trendChartScaleModel.XGridColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()), _flag = 1, _width = 1 } : new TPen();
            scaleInf._gridPens[1] = trendChartScaleModel.IsXShowGrid ? new TPen() { _c = ColorHelper.ToColor(trendChartScaleModel.XGridColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()), _flag = 3, _width = 1 } : new TPen();

            // Unlike MakeTimeFmt, this check does not test IsUseFlagX. The date-plus-time setting
            // is written to the scale flag even when X labels are hidden.
            if (trendChartScaleModel.XScaleValueType == TrendChartXScaleValueType.UseTime && trendChartScaleModel.ShowTime && trendChartScaleModel.ShowDate)
                BitHelper.SetBits(ref scaleInf._flag, 16, 2, 1);

            return scaleInf;
        }

        /// <summary>
        /// 配置Y轴刻度结构信息
        /// </summary>
        /// <param name="scaleModel"></param>
        /// <param name="buildContext"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public static DataScaleInf MakeDataScaleInf(this object scaleModel, object buildContext, TrendChartDirectionType direction)
        {
            // Same cast rule as the other public builders. The services are taken once here and
            // reused for the limit conversions.
            var trendChartScaleModel = (TrendChartScaleModel)scaleModel;
            var services = ((IBuildContext)buildContext).Services;
            DataScaleInf dataScaleInf = null;

            // A disabled Y scale returns null, so neither the scale block nor the limits are
            // built.
            if (trendChartScaleModel.IsScaleY)
            {
                dataScaleInf = new DataScaleInf();
                var yScaleValueType = trendChartScaleModel.YScaleValueType;
                switch (yScaleValueType)
                {
                    // Channel mode stores ChannelValue in the top byte of _flag; for example, 3
                    // gives 3 << 24 = 50331648. Custom instead sets bit value 1 and leaves the top
                    // byte 0.
                    case TrendChartYScaleValueType.Channel:
                        //  通道数量
                        dataScaleInf._flag |= (uint)(trendChartScaleModel.ChannelValue << 24);
                        break;
                    case TrendChartYScaleValueType.Custom:
                        dataScaleInf._flag |= 1;
                        break;
                    default:
                        throw new InvalidOperationException("Y轴刻度类型异常" + trendChartScaleModel.YScaleValueType);
                }

                //  刻度信息
                dataScaleInf._scl = MakeYScaleInf(trendChartScaleModel, buildContext, direction);

                // Only Custom mode fills the limits: index 0 is the minimum and index 1 is the
                // maximum, both converted as Double through the project's register, address, tag
                // and session services. Channel mode leaves _lmts as the constructor left it.
                if (trendChartScaleModel.YScaleValueType == TrendChartYScaleValueType.Custom)
                {
                    //  上下限
                    dataScaleInf._lmts[0] = VariableConverter.ConvertNumberModel(trendChartScaleModel.Minimum, DataType.Double, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                    dataScaleInf._lmts[1] = VariableConverter.ConvertNumberModel(trendChartScaleModel.Maximum, DataType.Double, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }
            }

            return dataScaleInf;
        }

        /// <summary>
        /// 配置Y轴刻度结构信息
        /// </summary>
        /// <param name="trendChartScaleModel"></param>
        /// <param name="buildContext"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private static ScaleInf MakeYScaleInf(TrendChartScaleModel trendChartScaleModel, object buildContext, TrendChartDirectionType direction)
        {
            // Mirrors MakeXScaleInf for the Y axis, with two differences: the direction bits
            // differ, and the labels hold integer and decimal digit counts instead of a character
            // width.
            ScaleInf scaleInf = new ScaleInf();

            BitHelper.SetBitOn(ref scaleInf._flag, 0);
            BitHelper.SetBitOn(ref scaleInf._flag, 1);
            if (trendChartScaleModel.IsUseSubScaleY)
                scaleInf._flag |= 4;
            if (trendChartScaleModel.IsUseFlagY)
                scaleInf._flag |= 8;
            // Bit 4 (value 16) is set only on the Y axis and only for Vertical or LeftToRight.
            if (direction == TrendChartDirectionType.Vertical || direction == TrendChartDirectionType.LeftToRight)
                BitHelper.SetBitOn(ref scaleInf._flag, 4);
            if (trendChartScaleModel.IsYShowGrid)
                scaleInf._flag |= 32;

            // The Y axis uses bit 8 opposite to the X axis: it is 1 for Vertical or LeftToRight
            // and 0 for Horizontal or RightToLeft. Bit 11 is 0 for every direction here.
            if (direction == TrendChartDirectionType.Vertical || direction == TrendChartDirectionType.LeftToRight)
            {
                BitHelper.SetBit(ref scaleInf._flag, 8, 1);
                BitHelper.SetBit(ref scaleInf._flag, 11, 0);
            }
            else if (direction == TrendChartDirectionType.Horizontal || direction == TrendChartDirectionType.RightToLeft)
            {
                BitHelper.SetBit(ref scaleInf._flag, 8, 0);
                BitHelper.SetBit(ref scaleInf._flag, 11, 0);
            }
            else
            {
                throw new InvalidOperationException("方向未定义:" + direction);
            }

            // Looked up after direction validation, so an undefined direction throws before any
            // service is called.
            ILocalDevice device = ((IBuildContext)buildContext).Services.HmiProjectService().GetLocalDevice();

            scaleInf._pen = new TPen() { _c = ColorHelper.ToColor(trendChartScaleModel.ScaleYColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()), _flag = 1, _width = 1 };

            scaleInf._nDivs1 = (uint)trendChartScaleModel.MainScaleBisectionY;
            scaleInf._len1 = (uint)trendChartScaleModel.MainScaleLengthY;

            scaleInf._nDivs2 = (uint)(trendChartScaleModel.IsUseSubScaleY ? trendChartScaleModel.SubScaleBitsectionY : 0);
            scaleInf._len2 = (uint)(trendChartScaleModel.IsUseSubScaleY ? trendChartScaleModel.SubScaleLengthY : 0);

            // With labels off, both digit counts are 0. Interge and Decimal are cast to uint
            // without a range check.
            scaleInf._nInts = (uint)(trendChartScaleModel.IsUseFlagY ? trendChartScaleModel.Interge : 0);
            scaleInf._nDecs = (uint)(trendChartScaleModel.IsUseFlagY ? trendChartScaleModel.Decimal : 0);

            // 设置对应的字体和颜色
            scaleInf._ft = trendChartScaleModel.IsUseFlagY ? FontMapper.BuildTFont(trendChartScaleModel.FontInfoY, buildContext) : new TFont();

            // Same pen pair as the X grid: shared colour, _flag 1 and 3, and default pens when the
            // grid is hidden.
            scaleInf._gridPens[0] = trendChartScaleModel.IsYShowGrid ? new TPen() { _c = ColorHelper.ToColor(trendChartScaleModel.YGridColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()), _flag = 1, _width = 1 } : new TPen();
            scaleInf._gridPens[1] = trendChartScaleModel.IsYShowGrid ? new TPen() { _c = ColorHelper.ToColor(trendChartScaleModel.YGridColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()), _flag = 3, _width = 1 } : new TPen();

            return scaleInf;
        }
    }
}
