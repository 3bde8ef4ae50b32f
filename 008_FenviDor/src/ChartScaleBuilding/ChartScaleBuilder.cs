/*
 * Turns a data block's scale settings into the chart records used at build time: a background
 * record, a time scale for the X axis and a data scale for the Y axis. Each public extension
 * method returns null when its feature is switched off in the model. Otherwise it creates the
 * record and fills it. Both axis builders follow the same steps: set option bits, set orientation
 * bits from the direction, then add the axis pen, division counts, tick lengths, label font and
 * two grid pens. Every color is converted with ColorHelper, using the color depth of the local
 * device (taken from the build context's HMI project builder) and the current model's BGR setting.
 */
using System;
using Torvoto;
using Torvoto.Presentation;
using FenviDor;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale;
using FenviDor.Hmi.Models.Number;
using FenviDor.Build.Common.Structs;
using FenviDor.Build;
using BuildContexts;
using FontRecords;

namespace ChartScaleBuilding
{
    internal static class ChartScaleBuilder
    {
        public static ChartBkGrdInf BuildChartBackground(
            this DataBlockScaleModel scaleModel,
            BuildContext projectContext)
        {
            // Stays null when neither the background nor the scale-area color is enabled, so
            // callers get null rather than an empty record.
            ChartBkGrdInf info = null;
            ILocalDevice localDevice = (ILocalDevice)projectContext.Services.GetHmiProjectBuilder().GetLocalDevice();

            if (scaleModel.IsBackgroundColor)
            {
                info = new ChartBkGrdInf();
                // Bit value 1 marks the background brush and bit value 2 marks the scale-area
                // brush, so with both options on _flag ends as 3.
                info._flag |= 1;
                // The background and pattern colors get the same converted value.
                info._bkgrdBrh = new TBrush
                {
                    _flag = 1,
                    _bk = ColorHelper.ToColor(scaleModel.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = ColorHelper.ToColor(scaleModel.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                };
            }

            if (scaleModel.IsScaleAeraColor)
            {
                // Reuses the record made by the background branch so both brushes and both flag
                // bits end up together; a fresh record here would drop the background brush.
                if (info == null)
                {
                    info = new ChartBkGrdInf();
                }
                info._flag |= 2;
                info._scaleBrh = new TBrush
                {
                    _flag = 1,
                    _bk = ColorHelper.ToColor(scaleModel.ScaleAeraColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = ColorHelper.ToColor(scaleModel.ScaleAeraColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                };
            }

            return info;
        }
 
        /// <summary>
        /// Returns null when the X axis scale is off; otherwise it wraps the scale built by
        /// BuildXScale.
        /// </summary>
        public static TimeScaleInf BuildTimeScale(this DataBlockScaleModel scaleModel, BuildContext compilerProjectContext, DataBlockDirectionType directionType)
        {
            TimeScaleInf scaleInf = null;
            if (scaleModel.IsXAxisScale)
            {
                scaleInf = new TimeScaleInf();
                scaleInf._scl = scaleModel.BuildXScale(compilerProjectContext, directionType);
            }
            return scaleInf;
        }

        private static ScaleInf BuildXScale(this DataBlockScaleModel scaleModel, BuildContext compilerProjectContext
               , DataBlockDirectionType directionType)
        {
            ILocalDevice localDevice = (ILocalDevice)compilerProjectContext.Services.GetHmiProjectBuilder().GetLocalDevice();
            var scaleInf = new ScaleInf();
            scaleInf._len1 = (uint)scaleModel.XMainScaleLength;
            // Bits 0 and 1 are always set, and values 4, 8 and 32 follow the sub-scale, mark and
            // grid options. For example, sub-scale and grid on with marks off gives 1|2|4|32 = 39.
            BitHelper.SetBitOn(ref scaleInf._flag, 0);
            BitHelper.SetBitOn(ref scaleInf._flag, 1);
            if (scaleModel.IsXAxisSubScale)
            {
                scaleInf._flag |= 4;
            }
            if (scaleModel.IsXMark)
            {
                scaleInf._flag |= 8;
            }
            if (scaleModel.IsXShowGird)
            {
                scaleInf._flag |= 32;
            }
            // Orientation is stored in bits 8 and 11: Up gives 0,1, Down 0,0, Left 1,0 and Right
            // 1,1. Any other direction value throws before a pen or font is built.
            switch (directionType)
            {
                case DataBlockDirectionType.Up:
                    BitHelper.SetBit(ref scaleInf._flag, 8, 0);
                    BitHelper.SetBit(ref scaleInf._flag, 11, 1);
                    break;
                case DataBlockDirectionType.Down:
                    BitHelper.SetBit(ref scaleInf._flag, 8, 0);
                    BitHelper.SetBit(ref scaleInf._flag, 11, 0);
                    break;
                case DataBlockDirectionType.Left:
                    BitHelper.SetBit(ref scaleInf._flag, 8, 1);
                    BitHelper.SetBit(ref scaleInf._flag, 11, 0);
                    break;
                case DataBlockDirectionType.Right:
                    BitHelper.SetBit(ref scaleInf._flag, 8, 1);
                    BitHelper.SetBit(ref scaleInf._flag, 11, 1);
                    break;
                default:
                    throw new InvalidOperationException("方向未定义:" + directionType);
            }
            scaleInf._pen = new TPen
            {
                _c = ColorHelper.ToColor(scaleModel.XAxisColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 0x00000001,
                _width = 0x0001
            };
            scaleInf._nDivs1 = (uint)scaleModel.XMainScaleBisection;
            // Sub-scale divisions and length drop to zero when the sub-scale is off, so they agree
            // with flag value 4 being unset.
            scaleInf._nDivs2 = (uint)(scaleModel.IsXAxisSubScale ? scaleModel.XSubScaleBisection : 0);
            scaleInf._len2 = (uint)(scaleModel.IsXAxisSubScale ? scaleModel.XSubScaleLength : 0);
            // The X axis uses a fixed 10 here when marks are on, whereas the Y axis takes its
            // count from the model.
            scaleInf._nInts = (uint)(scaleModel.IsXMark ? 10 : 0);
            // Without marks an empty TPont would be wrong; an empty TFont is stored, so the font
            // mapper is only called when labels exist.
            scaleInf._ft = (scaleModel.IsXMark ? ReadonlyFontMapper.ToBuildFont(scaleModel.XFontInfo, compilerProjectContext) : new TFont());
            // Both grid pens use the grid color with width 1. The second pen adds flag bit 0x2 on
            // top of 0x1. With the grid off, both slots hold empty pens.
            scaleInf._gridPens[0] = scaleModel.IsXShowGird ? new TPen
            {
                _c = ColorHelper.ToColor(scaleModel.XGridColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 0x00000001,
                _width = 0x0001
            } : new TPen();
            scaleInf._gridPens[1] = scaleModel.IsXShowGird ? new TPen
            {
                _c = ColorHelper.ToColor(scaleModel.XGridColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 0x0001 | 0x0002,
                _width = 0x0001
            } : new TPen();
            return scaleInf;
        }

        /// <summary>
        /// Returns null when the Y axis scale is off.
        /// </summary>
        public static DataScaleInf BuildDataScale(
            this DataBlockScaleModel scaleModel,
            BuildContext compilerProjectContext,
            DataBlockDirectionType directionType)
        {
            DataScaleInf scaleInf = null;

            if (scaleModel.IsYAxisScale)
            {
                scaleInf = new DataScaleInf();

                switch (scaleModel.MinMaxType)
                {
                    // Manual mode clears bit 0 and stores ChannelId in _flag through SetBits with
                    // the arguments 24 and 8.
                    case DataBlockScaleMinMaxType.Manual:
                        BitHelper.SetBitOff(ref scaleInf._flag, 0);
                        BitHelper.SetBits(ref scaleInf._flag, 24, 8, (uint)scaleModel.ChannelId);
                        break;
                    // Dynamic mode sets bit 0, and only in this mode are the limits filled in
                    // further down.
                    case DataBlockScaleMinMaxType.Dynamic:
                        BitHelper.SetBitOn(ref scaleInf._flag, 0);
                        break;
                    default:
                        throw new InvalidOperationException("Y轴刻度类型异常"
                            + scaleModel.MinMaxType.ToString());
                }

                // The Y scale is built after the mode switch, so an unknown min/max type throws
                // before any scale work is done.
                scaleInf._scl = scaleModel.BuildYScale(compilerProjectContext, directionType);

                // In manual mode _lmts keeps whatever the DataScaleInf constructor gave it.
                if (scaleModel.MinMaxType == DataBlockScaleMinMaxType.Dynamic)
                {
                    // Slot 0 gets the minimum and slot 1 the maximum. Each value is converted
                    // using its own variable's data type and the same set of build services from
                    // the context.
                    scaleInf._lmts[0] = VariableConverter.ConvertNumberValue(
                            scaleModel.Minimum,
                            scaleModel.Minimum.Variable.DataType,
                            compilerProjectContext.Services.GetTempStore(),
                            compilerProjectContext.Services.GetHmiProjectBuilder(),
                            compilerProjectContext.Services.GetAddressLabelService(),
                            compilerProjectContext.Services.GetFormatSource(),
                            compilerProjectContext.Services.GetTagLibraryUpdater()
                            );

                    scaleInf._lmts[1] = VariableConverter.ConvertNumberValue(
                            scaleModel.Maximum,
                            scaleModel.Maximum.Variable.DataType,
                            compilerProjectContext.Services.GetTempStore(),
                            compilerProjectContext.Services.GetHmiProjectBuilder(),
                            compilerProjectContext.Services.GetAddressLabelService(),
                            compilerProjectContext.Services.GetFormatSource(),
                            compilerProjectContext.Services.GetTagLibraryUpdater()
                            );
                }
            }
            return scaleInf;
        }

        /// <summary>
        /// Mirrors BuildXScale, with these differences: the Up direction also sets bit 4, the bit 8
        /// pattern is reversed, and the label digit counts come from the model.
        /// </summary>
        private static ScaleInf BuildYScale(
            this DataBlockScaleModel scaleModel,
            BuildContext compilerProjectContext,
            DataBlockDirectionType directionType)
        {

            ILocalDevice localDevice = (ILocalDevice)compilerProjectContext.
                Services.GetHmiProjectBuilder().GetLocalDevice();

            var scaleInf = new ScaleInf();
            scaleInf._len1 = (uint)scaleModel.YMainScaleLength;
            BitHelper.SetBitOn(ref scaleInf._flag, 0);
            BitHelper.SetBitOn(ref scaleInf._flag, 1);
            if (scaleModel.IsYAxisSubScale)
            {
                scaleInf._flag |= 4;
            }
            if (scaleModel.IsYMark)
            {
                scaleInf._flag |= 8;
            }
            if (scaleModel.IsYShowGird)
            {
                scaleInf._flag |= 32;
            }
            // Bit 8 is the opposite of the X axis for every direction, while bit 11 is the same
            // only for Right. For example, Up gives X bits 8,11 = 0,1 and Y bits 8,11 = 1,0, plus
            // bit 4 on Y.
            switch (directionType)
            {
                case DataBlockDirectionType.Up:
                    BitHelper.SetBitOn(ref scaleInf._flag, 4);
                    BitHelper.SetBit(ref scaleInf._flag, 8, 1);
                    BitHelper.SetBit(ref scaleInf._flag, 11, 0);
                    break;
                case DataBlockDirectionType.Down:
                    BitHelper.SetBit(ref scaleInf._flag, 8, 1);
                    BitHelper.SetBit(ref scaleInf._flag, 11, 1);
                    break;
                case DataBlockDirectionType.Left:
                    BitHelper.SetBit(ref scaleInf._flag, 8, 0);
                    BitHelper.SetBit(ref scaleInf._flag, 11, 0);
                    break;
                case DataBlockDirectionType.Right:
                    BitHelper.SetBit(ref scaleInf._flag, 8, 0);
                    BitHelper.SetBit(ref scaleInf._flag, 11, 1);
                    break;
                default:
                    throw new InvalidOperationException("方向未定义:" + directionType);
            }
            scaleInf._pen = new TPen
            {
                _c = ColorHelper.ToColor(scaleModel.YAxisColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 1,
                _width = 1
            };
            scaleInf._nDivs1 = (uint)scaleModel.YMainScaleBisection;
            scaleInf._nDivs2 = (uint)(scaleModel.IsYAxisSubScale ? scaleModel.YSubScaleBisection : 0);
            scaleInf._len2 = (uint)(scaleModel.IsYAxisSubScale ? scaleModel.YSubScaleLength : 0);
            // The integer and decimal counts come from YInteger and YDecimal, and both are zero
            // when marks are off.
            scaleInf._nInts = (uint)(scaleModel.IsYMark ? scaleModel.YInteger : 0);
            scaleInf._nDecs = (uint)(scaleModel.IsYMark ? scaleModel.YDecimal : 0);
            // The font is mapped only when marks are on; otherwise an empty TFont keeps the field
            // set.
            scaleInf._ft = (scaleModel.IsYMark ? ReadonlyFontMapper.ToBuildFont(scaleModel.YFontInfo, compilerProjectContext) : new TFont());
            scaleInf._gridPens[0] = scaleModel.IsYShowGird ? new TPen
            {
                _c = ColorHelper.ToColor(scaleModel.YGridColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 0x00000001,
                _width = 0x00000001
            } : new TPen();
            // Same as the first grid pen but with the extra flag bit 0x2, the same pattern as the
            // X axis grid pens.
            scaleInf._gridPens[1] = scaleModel.IsYShowGird ? new TPen
            {
                _c = ColorHelper.ToColor(scaleModel.YGridColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 0x00000001 | 0x00000002,
                _width = 0x00000001
            } : new TPen();
            return scaleInf;
        }
    }
}
