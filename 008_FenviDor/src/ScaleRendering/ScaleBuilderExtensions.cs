/*
 * Turns a data block chart's scale model into the descriptor structures used for rendering:
 * background brushes, a time-axis scale and a data-axis scale. Each public extension casts its
 * untyped model to DataBlockScaleModel and its context to IBuildContext, and returns null when the
 * matching option is off. The time and data scales hand off to private builders that fill a
 * ScaleInf with flag bits, an axis pen, tick counts, a label font and two grid pens. Colors are
 * converted with the local device's color bit depth and the current model's BGR setting from the
 * BuildService singleton. The data scale also chooses where its minimum and maximum come from.
 */
namespace ScaleRendering
{
    using System;
    using BuildContexts;
    using Torvoto;
    using Torvoto.Presentation;
    using FenviDor.Build;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Components.Parts.DataBlockPart;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale;

    /// <summary>
    /// Builds the scale descriptors of a data block chart.
    /// </summary>
    internal static class ScaleBuilderExtensions
    {
        /// <summary>
        /// Returns null when neither background nor scale area color is enabled. Otherwise bit 0 of
        /// _flag marks the background brush and bit 1 the scale area brush. For example, with both
        /// enabled _flag ends as 1 | 2 = 3 and both brushes are filled.
        /// </summary>
        public static ChartBkGrdInf BuildChartBackground(this object model, object context)
        {
            DataBlockScaleModel m = (DataBlockScaleModel)model;
            ILocalDevice device = ((IBuildContext)context).Services.HmiProjectService().GetLocalDevice();
            if (!m.IsBackgroundColor && !m.IsScaleAeraColor)
            {
                return null;
            }

            ChartBkGrdInf v = new ChartBkGrdInf();
            if (m.IsBackgroundColor)
            {
                v._flag |= 1u;
                uint color = ColorHelper.ToColor(m.BackgroundColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                // Each brush is a solid fill: brush flag 1, with the same converted color used for
                // both background and pattern.
                v._bkgrdBrh = new TBrush()
                {
                    _flag = 1u,
                    _bk = color,
                    _pat = color,
                };
            }

            if (m.IsScaleAeraColor)
            {
                v._flag |= 2u;
                uint color = ColorHelper.ToColor(m.ScaleAeraColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                v._scaleBrh = new TBrush()
                {
                    _flag = 1u,
                    _bk = color,
                    _pat = color,
                };
            }

            return v;
        }

        /// <summary>
        /// The time axis is driven entirely by the X-axis settings of the model. It is null when
        /// IsXAxisScale is false, so callers must accept a missing time scale.
        /// </summary>
        public static TimeScaleInf BuildTimeScale(this object model, object context, DataBlockDirectionType direction)
        {
            DataBlockScaleModel m = (DataBlockScaleModel)model;
            if (!m.IsXAxisScale)
            {
                return null;
            }

            TimeScaleInf v = new TimeScaleInf();
            v._scl = BuildXScale(m, context, direction);
            return v;
        }

        public static DataScaleInf BuildDataScale(this object model, object context, DataBlockDirectionType direction)
        {
            DataBlockScaleModel m = (DataBlockScaleModel)model;
            if (!m.IsYAxisScale)
            {
                return null;
            }

            DataScaleInf v = new DataScaleInf();
            // Bit 0 selects the limit source. UseExist clears bit 0 and writes ChannelId into the
            // 8 bits starting at bit 24, so ChannelId 3 gives 0x03000000 in those bits. CustomSet
            // sets bit 0 and leaves the channel bits untouched. Any other value throws, with the
            // value included in the message.
            switch (m.MinMaxType)
            {
                case DataBlockScaleMinMaxType.UseExist:
                    BitHelper.SetBitOff(ref v._flag, 0);
                    BitHelper.SetBits(ref v._flag, 24, 8, (uint)m.ChannelId);
                    break;
                case DataBlockScaleMinMaxType.CustomSet:
                    BitHelper.SetBitOn(ref v._flag, 0);
                    break;
                default:
                    throw new InvalidOperationException("Y轴刻度类型异常" + m.MinMaxType.ToString());
            }

            v._scl = BuildYScale(m, context, direction);
            // Limits are filled only for CustomSet. Index 0 holds the minimum and index 1 the
            // maximum, and each is converted according to its own variable's data type through the
            // context's services. Under UseExist, _lmts keeps whatever ScaleInf's construction
            // left there.
            if (m.MinMaxType == DataBlockScaleMinMaxType.CustomSet)
            {
                var services = ((IBuildContext)context).Services;
                v._lmts[0] = VariableValueConversion.VariableConverter.ConvertNumberModel(
                    m.Minimum,
                    m.Minimum.Variable.DataType,
                    services.RegisterTableService(),
                    services.HmiProjectService(),
                    services.AddressLabelService(),
                    services.DeviceTagLibraryService(),
                    services.SessionCache());
                v._lmts[1] = VariableValueConversion.VariableConverter.ConvertNumberModel(
                    m.Maximum,
                    m.Maximum.Variable.DataType,
                    services.RegisterTableService(),
                    services.HmiProjectService(),
                    services.AddressLabelService(),
                    services.DeviceTagLibraryService(),
                    services.SessionCache());
            }

            return v;
        }

        /// <summary>
        /// Bits 0 and 1 are always set. Bit 2 (4) records the sub scale, bit 3 (8) the labels and
        /// bit 5 (32) the grid. Bits 8 and 11 encode the chart direction for the time axis.
        /// </summary>
        private static ScaleInf BuildXScale(DataBlockScaleModel m, object context, DataBlockDirectionType direct)
        {
            ILocalDevice device = ((IBuildContext)context).Services.HmiProjectService().GetLocalDevice();

            ScaleInf v = new ScaleInf();
            BitHelper.SetBitOn(ref v._flag, 0);
            BitHelper.SetBitOn(ref v._flag, 1);
            if (m.IsXAxisSubScale) v._flag |= 4u;
            if (m.IsXMark) v._flag |= 8u;
            if (m.IsXShowGird) v._flag |= 32u;
            // The pair (bit 8, bit 11) is (0,1) for LeftToRight, (0,0) for RightToLeft, (1,0) for
            // UpToDown and (1,1) for DownToUp. An undefined direction throws rather than producing
            // a partial descriptor.
            switch (direct)
            {
                case DataBlockDirectionType.LeftToRight:
                    BitHelper.SetBit(ref v._flag, 8, 0u);
                    BitHelper.SetBit(ref v._flag, 11, 1u);
                    break;
                case DataBlockDirectionType.RightToLeft:
                    BitHelper.SetBit(ref v._flag, 8, 0u);
                    BitHelper.SetBit(ref v._flag, 11, 0u);
                    break;
                case DataBlockDirectionType.UpToDown:
                    BitHelper.SetBit(ref v._flag, 8, 1u);
                    BitHelper.SetBit(ref v._flag, 11, 0u);
                    break;
                case DataBlockDirectionType.DownToUp:
                    BitHelper.SetBit(ref v._flag, 8, 1u);
                    BitHelper.SetBit(ref v._flag, 11, 1u);
                    break;
                default:
                    throw new InvalidOperationException("方向未定义:" + direct.ToString());
            }
            v._pen = new TPen()
            {
                _c = ColorHelper.ToColor(m.XAxisColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 1,
                _width = 1,
            };
            // When the sub scale is off, its division count and tick length are written as 0, so
            // only the main ticks carry values.
            v._nDivs1 = (uint)(m.XMainScaleBisection);
            v._len1 = (uint)(m.XMainScaleLength);
            v._nDivs2 = (uint)(m.IsXAxisSubScale ? m.XSubScaleBisection : 0);
            v._len2 = (uint)(m.IsXAxisSubScale ? m.XSubScaleLength : 0);
            // X labels use a fixed integer digit count of 10 and leave _nDecs at its default.
            // Without labels, the count is 0 and the font is an empty TFont.
            v._nInts = (uint)(m.IsXMark ? 10 : 0);
            v._ft = m.IsXMark ? FontRecords.FontMapper.BuildTFont(m.XFontInfo, context) : new TFont();
            // Both grid pens use the grid color at width 1 and differ only in pen flag, 1 for the
            // first and 3 for the second. With the grid off, both are default TPen values.
            v._gridPens[0] = m.IsXShowGird ? new TPen()
            {
                _c = ColorHelper.ToColor(m.XGridColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 1,
                _width = 1,
            } : new TPen();
            v._gridPens[1] = m.IsXShowGird ? new TPen()
            {
                _c = ColorHelper.ToColor(m.XGridColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 3,
                _width = 1,
            } : new TPen();
            return v;
        }

        /// <summary>
        /// This builds the same layout as BuildXScale but from the Y settings. Label digit counts
        /// come from the model here instead of being fixed.
        /// </summary>
        private static ScaleInf BuildYScale(DataBlockScaleModel m, object context, DataBlockDirectionType direct)
        {
            ILocalDevice device = ((IBuildContext)context).Services.HmiProjectService().GetLocalDevice();

            var scaleInfo = new ScaleInf();
            BitHelper.SetBitOn(ref scaleInfo._flag, 0);
            BitHelper.SetBitOn(ref scaleInfo._flag, 1);
            if (m.IsYAxisSubScale) scaleInfo._flag |= 4u;
            if (m.IsYMark) scaleInfo._flag |= 8u;
            // Bit 4 is set only when the value axis is built for the LeftToRight direction.
            if (direct == DataBlockDirectionType.LeftToRight) BitHelper.SetBitOn(ref scaleInfo._flag, 4);
            if (m.IsYShowGird) scaleInfo._flag |= 32u;
            // Bit 8 is the inverse of the X axis for every direction, so LeftToRight gives 1 here
            // and 0 there. Bit 11 matches the X axis for the vertical directions but is flipped
            // for the horizontal ones: LeftToRight gives (1,0) and RightToLeft gives (1,1).
            switch (direct)
            {
                case DataBlockDirectionType.LeftToRight:
                    BitHelper.SetBit(ref scaleInfo._flag, 8, 1u);
                    BitHelper.SetBit(ref scaleInfo._flag, 11, 0u);
                    break;
                case DataBlockDirectionType.RightToLeft:
                    BitHelper.SetBit(ref scaleInfo._flag, 8, 1u);
                    BitHelper.SetBit(ref scaleInfo._flag, 11, 1u);
                    break;
                case DataBlockDirectionType.UpToDown:
                    BitHelper.SetBit(ref scaleInfo._flag, 8, 0u);
                    BitHelper.SetBit(ref scaleInfo._flag, 11, 0u);
                    break;
                case DataBlockDirectionType.DownToUp:
                    BitHelper.SetBit(ref scaleInfo._flag, 8, 0u);
                    BitHelper.SetBit(ref scaleInfo._flag, 11, 1u);
                    break;
                default:
                    throw new InvalidOperationException("方向未定义:" + direct.ToString());
            }

            scaleInfo._pen = new TPen()
            {
                _c = ColorHelper.ToColor(m.YAxisColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 1,
                _width = 1,
            };

            scaleInfo._nDivs1 = (uint)m.YMainScaleBisection;
            scaleInfo._len1 = (uint)m.YMainScaleLength;

            scaleInfo._nDivs2 = (uint)(m.IsYAxisSubScale ? m.YSubScaleBisection : 0);
            scaleInfo._len2 = (uint)(m.IsYAxisSubScale ? m.YSubScaleLength : 0);

            // Integer and decimal digit counts are taken from YInteger and YDecimal only when
            // labels are shown. Otherwise both are 0.
            scaleInfo._nInts = (uint)(m.IsYMark ? m.YInteger : 0);
            scaleInfo._nDecs = (uint)(m.IsYMark ? m.YDecimal : 0);

            scaleInfo._ft = m.IsYMark ? FontRecords.FontMapper.BuildTFont(m.YFontInfo, context) : new TFont();
            // The grid pens follow the same scheme as the X axis: flag 1 and flag 3 with the Y
            // grid color, or default pens when the grid is hidden.
            scaleInfo._gridPens[0] = m.IsYShowGird ? new TPen()
            {
                _c = ColorHelper.ToColor(m.YGridColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 1,
                _width = 1,
            } : new TPen();
            scaleInfo._gridPens[1] = m.IsYShowGird ? new TPen()
            {
                _c = ColorHelper.ToColor(m.YGridColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 3,
                _width = 1,
            } : new TPen();
            return scaleInfo;
        }
    }
}
