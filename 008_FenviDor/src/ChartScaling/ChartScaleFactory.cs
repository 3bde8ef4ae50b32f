/*
 * Converts an XY chart's scale model into build records: a background record with optional brushes
 * and one scale record per axis. The public extension methods check the model's enable switches
 * and return null when a feature is off. The axis methods share CreateAxisScale, which writes the
 * value-mode bits and limits and then calls CreateScaleInfo for ticks, label font and grid pens.
 * Every color goes through ColorHelper.ToColor with the local device's color bits and the build
 * service's BGR setting, so output depends on the current device and model.
 */
using System;
using FenviDor.Build.Common.Structs;
using Torvoto.Presentation;
using BuildContexts;
using FontRecords;
using F = FenviDor.Build;

namespace ChartScaling {
    /// <summary>
    /// XYChartPart扩展。
    /// </summary>
    internal static class ChartScaleFactory {
        /// <summary>
        /// 转换背景坐标信息。
        /// </summary>
        /// <param name="scale">线面坐标。</param>
        /// <param name="context">编译上下文。</param>
        public static ChartBkGrdInf CreateChartBackground(this FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.XYChartScaleModel scale, BuildContext context) {
            // Stays null unless at least one color option is on, so callers must accept a missing
            // background.
            ChartBkGrdInf background = null;
            if (scale.IsBackgroundColor || scale.IsScaleAeraColor) {
                var device = context.Services.GetHmiProjectBuilder().GetLocalDevice();
                background = new ChartBkGrdInf();
                if (scale.IsBackgroundColor)
                    unchecked {
                        // Bit 0 marks the background brush and bit 1 (value 2) the scale-area
                        // brush; with both options on, _flag becomes 3.
                        background._flag |= 1u;
                        // The same converted color fills both _bk and _pat, so the brush has one
                        // solid color.
                        background._bkgrdBrh = new TBrush() {
                            _flag = 1u,
                            _bk = ColorHelper.ToColor(scale.BackgroundColor, device.ColorBits, F.BuildService.Instance.UseBgrForCurrentModel()),
                            _pat = ColorHelper.ToColor(scale.BackgroundColor, device.ColorBits, F.BuildService.Instance.UseBgrForCurrentModel())
                        };
                    }
                if (scale.IsScaleAeraColor)
                    unchecked {
                        background._flag |= 2u;
                        background._scaleBrh = new TBrush() {
                            _flag = 1u,
                            _bk = ColorHelper.ToColor(scale.ScaleAeraColor, device.ColorBits, F.BuildService.Instance.UseBgrForCurrentModel()),
                            _pat = ColorHelper.ToColor(scale.ScaleAeraColor, device.ColorBits, F.BuildService.Instance.UseBgrForCurrentModel())
                        };
                    }
            }
            return background;
        }
        /// <summary>
        /// 转换X轴坐标信息。
        /// </summary>
        /// <param name="scale">线面坐标。</param>
        /// <param name="context">编译上下文。</param>
        public static DataScaleInf CreateXAxisScale(this FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.XYChartScaleModel scale, BuildContext context) {
            // Null when the X axis scale is off; otherwise built with isXAxis true.
            DataScaleInf info = null;
            if (scale.UseXAxisScale)
                info = CreateAxisScale(scale.XAxisSetting, true, context);
            return info;
        }
        /// <summary>
        /// 转换Y轴坐标信息。
        /// </summary>
        /// <param name="scale">线面坐标。</param>
        /// <param name="context">编译上下文。</param>
        public static DataScaleInf CreateYAxisScale(this FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.XYChartScaleModel scale, BuildContext context) {
            DataScaleInf info = null;
            // Passing false makes CreateScaleInfo write the Y-axis orientation bits.
            if (scale.UseYAxisScale)
                info = CreateAxisScale(scale.YAxisSetting, false, context);
            return info;
        }
        /// <summary>
        /// 按照属性转换XY轴的坐标信息。
        /// </summary>
        private static DataScaleInf CreateAxisScale(FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting.ScaleSettingModel setting, bool isXAxis, BuildContext context) {
            unchecked {
                FenviDor.Hmi.Components.Parts.XYChartPart.ValueSettingMode mode;
                var info = new DataScaleInf();
                // Mode bits are written only when marks are on; without marks they keep the new
                // record's values and an unknown mode is not rejected.
                if (setting.UseMark)
                    if ((mode = setting.ValueSettingMode) == FenviDor.Hmi.Components.Parts.XYChartPart.ValueSettingMode.Byd) {
                        // In Byd mode bits 0–2 hold 0 and the top 8 bits (24–31) hold the
                        // reference channel index.
                        Torvoto.BitHelper.SetBits(ref info._flag, 0, 3, 0);
                        Torvoto.BitHelper.SetBits(ref info._flag, 24, 8, setting.ReferenceChannelIndex);
                    }
                    else if (mode == FenviDor.Hmi.Components.Parts.XYChartPart.ValueSettingMode.Mod)
                        Torvoto.BitHelper.SetBits(ref info._flag, 0, 3, 1);
                    else throw new InvalidOperationException("未知的类型:" + setting.ValueSettingMode);
                info._scl = CreateScaleInfo(setting, isXAxis, context);
                // Limits are keyed on the mode alone, not on UseMark, so a Mod axis without marks
                // still gets them.
                if (setting.ValueSettingMode == FenviDor.Hmi.Components.Parts.XYChartPart.ValueSettingMode.Mod) {
                    // Minimum goes to slot 0 and maximum to slot 1, both converted as Float values
                    // through the build context's services.
                    info._lmts[0] = (Var)VariableConverter.ConvertNumberValue(setting.CurrentMinimum, FenviDor.Hmi.DataType.Float, context.Services.GetTempStore(), context.Services.GetHmiProjectBuilder(), context.Services.GetAddressLabelService(), context.Services.GetStepValue(), context.Services.GetTagLibraryUpdater());
                    info._lmts[1] = (Var)VariableConverter.ConvertNumberValue(setting.CurrentMaximum, FenviDor.Hmi.DataType.Float, context.Services.GetTempStore(), context.Services.GetHmiProjectBuilder(), context.Services.GetAddressLabelService(), context.Services.GetStepValue(), context.Services.GetTagLibraryUpdater());
                }
                return info;
            }
        }
        /// <summary>
        /// 转换刻度信息。
        /// </summary>
        private static ScaleInf CreateScaleInfo(FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting.ScaleSettingModel setting, bool isXAxis, BuildContext context) {
            unchecked {
                var device = context.Services.GetHmiProjectBuilder().GetLocalDevice();
                var info = new ScaleInf();
                // Bits 0 and 1 are set for every axis; the optional bits follow.
                Torvoto.BitHelper.SetBitOn(ref info._flag, 0);
                Torvoto.BitHelper.SetBitOn(ref info._flag, 1);
                if (setting.UseSecScale) Torvoto.BitHelper.SetBitOn(ref info._flag, 2);
                // Bits 4 and 8 are 0 for X and 1 for Y, and bit 11 is the reverse. Example: an X
                // axis with marks and grid but no secondary scale, starting from zero, gets bits
                // 0, 1, 3, 5 and 11, which is 0x82B.
                Torvoto.BitHelper.SetBit(ref info._flag, 4, isXAxis ? 0u : 1u);
                if (setting.UseMark) Torvoto.BitHelper.SetBitOn(ref info._flag, 3);
                if (setting.UseGrid) Torvoto.BitHelper.SetBitOn(ref info._flag, 5);
                Torvoto.BitHelper.SetBit(ref info._flag, 8, isXAxis ? 0u : 1u);
                Torvoto.BitHelper.SetBit(ref info._flag, 11, isXAxis ? 1u : 0u);
                // The axis pen has width 1 and the scale color.
                info._pen = new TPen() {
                    _c = ColorHelper.ToColor(setting.ScaleColor, device.ColorBits, F.BuildService.Instance.UseBgrForCurrentModel()),
                    _flag = 1, _width = 1};
                info._nDivs1 = (uint)setting.MainScaleDivNumber;
                info._len1 = (uint)setting.MainScaleLength;
                // With the secondary scale off, its division count and length are both 0.
                info._nDivs2 = setting.UseSecScale ? (uint)setting.SecScaleDivNumber : 0u;
                info._len2 = setting.UseSecScale ? (uint)setting.SecScaleLength : 0;
                // Digit counts and font are only filled when marks are shown; otherwise they are
                // zero and a default TFont.
                info._nInts = setting.UseMark ? (uint)setting.IntergerDigits : 0;
                info._nDecs = setting.UseMark ? (uint)setting.DecimalDigits : 0;
                info._ft = setting.UseMark ? (TFont)ReadonlyFontMapper.ToBuildFont(setting.Font, context) : new TFont();
                // Both grid pens use LineColor and width 1 and differ only in _flag (1 and 3);
                // with the grid off both are default pens.
                info._gridPens[0] = setting.UseGrid ? new TPen() {
                    _c = ColorHelper.ToColor(setting.LineColor, device.ColorBits, F.BuildService.Instance.UseBgrForCurrentModel()),
                    _flag = 1, _width = 1} : new TPen();
                info._gridPens[1] = setting.UseGrid ? new TPen() {
                    _c = ColorHelper.ToColor(setting.LineColor, device.ColorBits, F.BuildService.Instance.UseBgrForCurrentModel()),
                    _flag = 3, _width = 1} : new TPen();
                return info;
            }
        }
    }
}
