/*
 * Turns an XY chart's scale model into device-level records: background brushes, and a data-scale
 * record for each axis with a nested scale record. Each extension method takes untyped arguments.
 * It casts the first to the scale model and the second to an IBuildContext. The context's services
 * supply the local device's colour depth and, for Current-mode limits, the converters that resolve
 * number models. BuildXAxisScale and BuildYAxisScale both go through scale_horzizon. That method
 * sets value-mode bits and limits, then calls scale to fill tick, label and grid details. The two
 * axes differ only in the isHoz flag. Disabled features give null, zero or default values.
 */
using System;
using BuildContexts;
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting;
using FontRecords;
using VariableValueConversion;

namespace ChartStyling
{
    internal static class ChartStyleBuilder
    {
        /// <summary>
        /// Returns null when neither colour is enabled, so callers must handle a missing
        /// background. Otherwise bit 0 of _flag marks a background brush and bit 1 a scale-area
        /// brush; for example, both enabled gives 0x03. Both arguments are cast directly, so an
        /// argument of another type throws InvalidCastException.
        /// </summary>
        public static ChartBkGrdInf BuildChartBackground(this object bkgrd, object s)
        {
            XYChartScaleModel model = (XYChartScaleModel)bkgrd;
            if (!model.IsBackgroundColor && !model.IsScaleAeraColor)
            {
                return null;
            }

            IBuildContext cfg = (IBuildContext)s;
            ILocalDevice hardware = cfg.Services.HmiProjectService().GetLocalDevice();
            ChartBkGrdInf info = new ChartBkGrdInf();
            if (model.IsBackgroundColor)
            {
                info._flag |= 0x01u;
                // Background and pattern colours are the same converted colour. Each conversion
                // uses the device's colour bits and the current model's BGR setting.
                info._bkgrdBrh = new TBrush()
                {
                    _flag = 1,
                    _bk = ColorHelper.ToColor(model.BackgroundColor, hardware.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = ColorHelper.ToColor(model.BackgroundColor, hardware.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                };
            }
            if (model.IsScaleAeraColor)
            {
                info._flag |= 0x02u;
                info._scaleBrh = new TBrush()
                {
                    _flag = 1,
                    _bk = ColorHelper.ToColor(model.ScaleAeraColor, hardware.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = ColorHelper.ToColor(model.ScaleAeraColor, hardware.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                };
            }
            return info;
        }

        public static DataScaleInf BuildXAxisScale(this object mchn, object cfg)
        {
            XYChartScaleModel model = (XYChartScaleModel)mchn;
            // Returns null when the X axis scale is off. The true argument marks the scale as
            // horizontal, which decides bits 4, 8 and 11 in scale.
            return model.UseXAxisScale ? scale_horzizon(model.XAxisSetting, true, cfg) : null;
        }

        public static DataScaleInf BuildYAxisScale(this object mchn, object cfg)
        {
            XYChartScaleModel model = (XYChartScaleModel)mchn;
            // Same as the X axis but with isHoz false, so the vertical orientation bits are set
            // instead.
            return model.UseYAxisScale ? scale_horzizon(model.YAxisSetting, false, cfg) : null;
        }

        /// <param name="isHoz">水平刻度</param>
        private static DataScaleInf scale_horzizon(object setting, bool isHoz, object cfg)
        {
            ScaleSettingModel model = (ScaleSettingModel)setting;
            DataScaleInf info = new DataScaleInf();
            // Mode bits are set only when value marks are shown; otherwise _flag stays 0, which
            // reads the same as ReferenceChannel mode with channel 0.
            if (model.UseMark)
            {
                switch (model.ValueSettingMode)
                {
                    case ValueSettingMode.ReferenceChannel:
                        // Bits 0-2 of _flag hold the value mode (0 for ReferenceChannel, 1 for Current), and
                        // bits 24-31 hold the reference channel index, so that index must fit in 8
                        // bits.
                        BitHelper.SetBits(ref info._flag, 0, 3, 0);
                        BitHelper.SetBits(ref info._flag, 24, 8, model.ReferenceChannelIndex);
                        break;
                    case ValueSettingMode.Current:
                        BitHelper.SetBits(ref info._flag, 0, 3, 1);
                        break;
                    default:
                        throw new InvalidOperationException("未知的类型:" + model.ValueSettingMode.ToString());
                }
            }
            // The nested scale record is built whether or not marks are shown; its own flags carry
            // the per-feature on/off bits.
            info._scl = scale(model, isHoz, cfg);
            // Limits are written only in Current mode; in ReferenceChannel mode _lmts stays at its default.
            if (model.ValueSettingMode == ValueSettingMode.Current)
            {
                // Both limits are converted to Int32 using the context's register-table, project,
                // address-label, tag-library and session-cache services. This runs in Current mode
                // even when UseMark is false, unlike the mode bits above.
                var services = (cfg as IBuildContext).Services;
                // 最小值
                info._lmts[0] = VariableConverter.ConvertNumberModel(model.CurrentMinimum, DataType.Int32,
                    services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(),
                    services.DeviceTagLibraryService(), services.SessionCache());
                // 最大值
                info._lmts[1] = VariableConverter.ConvertNumberModel(model.CurrentMaximum, DataType.Int32,
                    services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(),
                    services.DeviceTagLibraryService(), services.SessionCache());
            }
            return info;
        }

        /// <summary>
        /// Builds the tick, label and grid description for one axis. Bits 0 and 1 are always on;
        /// the other bits follow the model's toggles and the orientation.
        /// </summary>
        private static ScaleInf scale(object stg, bool isHoz, object cfg)
        {
            ScaleSettingModel model = (ScaleSettingModel)stg;
            ILocalDevice hardware = (cfg as IBuildContext).Services.HmiProjectService().GetLocalDevice();
            ScaleInf t = new ScaleInf();
            BitHelper.SetBitOn(ref t._flag, 0);
            BitHelper.SetBitOn(ref t._flag, 1);
            if (model.UseSecScale) BitHelper.SetBitOn(ref t._flag, 2);
            // Bits 4 and 8 are 1 for a vertical axis, and bit 11 is 1 for a horizontal one. For
            // example, a horizontal axis with marks and grid but no secondary scale gets bits 0,
            // 1, 3, 5 and 11, which is 0x82B.
            BitHelper.SetBit(ref t._flag, 4, isHoz ? 0u : 1u);
            if (model.UseMark) BitHelper.SetBitOn(ref t._flag, 3);
            if (model.UseGrid) BitHelper.SetBitOn(ref t._flag, 5);
            BitHelper.SetBit(ref t._flag, 8, isHoz ? 0u : 1u);
            BitHelper.SetBit(ref t._flag, 11, isHoz ? 1u : 0u);
            // The axis pen is always one unit wide, in the scale colour converted for the device's
            // colour depth.
            t._pen = new TPen()
            {
                _c = ColorHelper.ToColor(model.ScaleColor, hardware.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 1,
                _width = 1
            };
            t._nDivs1 = (uint)model.MainScaleDivNumber;
            t._len1 = (uint)model.MainScaleLength;
            // Secondary tick count and length are zero when the secondary scale is off, so the
            // model's values for them are not written.
            t._nDivs2 = (uint)(model.UseSecScale ? (int)model.SecScaleDivNumber : 0);
            t._len2 = (uint)(model.UseSecScale ? (int)model.SecScaleLength : 0);
            // Digit counts and font apply only to value labels; without marks they are zero and a
            // default TFont.
            t._nInts = (uint)(model.UseMark ? (int)model.IntergerDigits : 0);
            t._nDecs = (uint)(model.UseMark ? (int)model.DecimalDigits : 0);
            t._ft = model.UseMark ? FontMapper.BuildTFont(model.Font, cfg) : new TFont();
            // The two grid pens share the line colour and width and differ only in _flag (1 versus
            // 3). Without a grid, both are default TPen values.
            t._gridPens[0] = model.UseGrid ? new TPen()
            {
                _c = ColorHelper.ToColor(model.LineColor, hardware.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 1,
                _width = 1
            } : new TPen();
            t._gridPens[1] = model.UseGrid ? new TPen()
            {
                _c = ColorHelper.ToColor(model.LineColor, hardware.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _flag = 3,
                _width = 1
            } : new TPen();
            return t;
        }
    }
}
