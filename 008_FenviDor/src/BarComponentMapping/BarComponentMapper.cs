/*
 * Converts a bar-chart model into the TCmpBar build struct. It packs shape, direction, type and
 * option switches into one flag word, then fills the bounds, arc, pens, brushes, font, read
 * address, value range, alarm and target ranges, scale, display control and optional dynamic
 * graph. The helpers below are each called from ToBarStruct and throw InvalidOperationException on
 * an unknown shape, direction or type. Any exception raised inside the try block is rethrown as a
 * LocationFrames that points at the component and its generic tab.
 */
using System;
using System.Windows;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Components.Parts.BarPart;
using AddressCompiler;
using BarPartPresentation;
using BuildContexts;
using ConditionControls;
using DynaGraphs;
using FontRecords;
using GraphicsFillBrushes;
using GraphicsLayout;
using LocationState;
using ScaleDrawing;
using VariableValueConversion;
using Arc = FenviDor.Build.Common.Structs.Arc;

namespace BarComponentMapping
{
    /// <summary>
    /// 棒图生成类
    /// </summary>
    internal static class BarComponentMapper
    {
        /// <summary>
        /// 生成ITEM BAR
        /// </summary>
        /// <param name="barModel"></param>
        /// <returns></returns>
        public static TCmpBar ToBarStruct(this BarModel barModel, IBuildContext context, Vector offset = new Vector())
        {
            // These lookups sit outside the try block, so a failure here surfaces as its own
            // exception rather than as a LocationFrames.
            var services = context.Services;
            var localDevice = services.HmiProjectService().GetLocalDevice();

            try
            {
                TCmpBar bar = new TCmpBar();

                // The flag is built first, so an unknown shape, direction or bar type aborts the
                // build here and is rethrown by the catch with location data.
                bar._flag = FlagFromBarModel(barModel);

                //  设定零位置
                bar._rt = PositionExtensions.GetBoundsOffset(barModel.DisplaySettings.Position, offset);

                // The arc stays at its default unless the shape is a sector. For a sector,
                // Convert.ToUInt16 throws OverflowException for a negative angle or one above
                // 65535, and the catch turns that into a LocationFrames.
                bar._arc = barModel.BuildArc();

                //  棒图形状为圆弧的时候，旋转角度为圆弧角度范围（整数），否者为0
                bar._scale = barModel.Generic.BarShape == BarShape.Sector ? Convert.ToInt32(barModel.Generic.Angle.Scale) : 0;

                //  棒图框边颜色
                bar._frm = BarPartStructConverters.ToBorderPen(barModel.Extensional, localDevice);

                // 棒图背景色
                bar._bkGrd = BarPartStructConverters.ToBackgroundBrush(barModel.Extensional, localDevice);

                //  棒图框规格
                bar._bar = BrushConverter.CreateBuildBrush(barModel.Extensional.GraphicsFill, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), null);

                // IsShowPercentage drives both this font choice and bit 0x8000 in the flag word,
                // so the two always agree.
                bar._ft = barModel.BarScaleAndMarkInfo.IsShowPercentage ? FontMapper.BuildTFont(barModel.BarScaleAndMarkInfo.FontInfo, context) : new TFont(); // 若是不显示标尺刻度单位，标尺刻度属性中的“字体选择”属性不编译，使用默认值进行编译
                bar._read = RegisterCompiler.BuildAddressValue(barModel.Generic.ReadAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());

                // 原点值{整数/实数}[读取数据变量]
                bar._orgPos = barModel.Generic.BarType == BarType.Declinational ? VariableConverter.ConvertNumberModel(barModel.Generic.OriginVariable, barModel.Generic.ReadAddress.DataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache()) : null;

                // 值域下限值{整数/实数}[读取数据变量]
                bar._minVal = VariableConverter.ConvertNumberModel(barModel.Generic.Minimun, barModel.Generic.ReadAddress.DataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());

                // 值域最大值{整数/实数}[读取数据变量]
                bar._maxVal = VariableConverter.ConvertNumberModel(barModel.Generic.Maximun, barModel.Generic.ReadAddress.DataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());

                // Alm
                bar._alm = BarPartStructConverters.ToAlarmRange(barModel.Extensional, context);

                // Obj
                bar._obj = BarPartStructConverters.ToTargetArea(barModel.Extensional, context);

                // The scale layout depends on shape and direction. An unknown value throws inside
                // BuildScaleInf and ends up in the catch.
                bar._scl = barModel.BuildScaleInf(context);

                // 显示/闪烁控制
                bar._dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(barModel.DisplaySettings.Settings, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());

                // Dynamic_Graph_Control
                if (barModel.DynamicGraphInfo != null && barModel.DynamicGraphInfo.UseDynamicGraph)
                {
                    // When DynamicGraphInfo is null or unused, _dyna keeps its default. This test
                    // matches the one that sets bit 31 in the flag word.
                    bar._dyna = DynaGraphBuilder.BuildDynaGraph(barModel.DynamicGraphInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }

                bar._dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(barModel.DisplaySettings.Settings, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());

                return bar;
            }
            catch (Exception)
            {
                // The catch accepts every exception type, and the shown code does not pass the
                // caught exception to the new LocationFrames. Callers therefore get only the
                // component frame and the BarGeneric tab, never the original message.
                LocationFrames exception = new LocationFrames();
                exception.ComponentLocationFrame = barModel.GetLocationFrame();
                exception.TabItemLocationFrame = BarPartlocationTable.BarGeneric;
                throw exception;
            }
        }

        private static Arc BuildArc(this BarModel barModel)
        {
            // For a sector, the start and end angles are copied straight into the arc. Every other
            // shape returns a zeroed Arc.
            if (barModel.Generic.BarShape == BarShape.Sector)
            {
                return new Arc()
                {
                    _ang1 = Convert.ToUInt16(barModel.Generic.Angle.StartAngle),
                    _ang2 = Convert.ToUInt16(barModel.Generic.Angle.EndAngle)
                };
            }
            else
            {
                return new Arc();
            }
        }

        /// <summary>
        /// 標尺目盛り情報生成
        /// </summary>
        /// <param name="barModel"></param>
        /// <returns></returns>
        private static ScaleInf BuildScaleInf(this BarModel barModel, IBuildContext context)
        {
            BarShape barShape = barModel.Generic.BarShape;
            // Clavate bars map Right to Horizontal/false, Left to Horizontal/true, Down to
            // Vertical/false and Up to Vertical/true, so the last argument is true for Left and
            // Up. A sector uses the Arc scale type, with the last argument true for any direction
            // other than Clockwise; Anticlockwise, for example, gives true.
            switch (barShape)
            {
                case BarShape.Clavate:
                    {
                        BarClavateDirection clavateDirection = barModel.Generic.ClavateDirection;

                        switch (clavateDirection)
                        {
                            case BarClavateDirection.Right:

                                return ScaleHelper.BuildScaleInfo(barModel.BarScaleAndMarkInfo.ScalePropertyInfo, context, ScaleType.Horizontal, false);

                            case BarClavateDirection.Left:

                                return ScaleHelper.BuildScaleInfo(barModel.BarScaleAndMarkInfo.ScalePropertyInfo, context, ScaleType.Horizontal, true);

                            case BarClavateDirection.Down:

                                return ScaleHelper.BuildScaleInfo(barModel.BarScaleAndMarkInfo.ScalePropertyInfo, context, ScaleType.Vertical, false);

                            case BarClavateDirection.Up:

                                return ScaleHelper.BuildScaleInfo(barModel.BarScaleAndMarkInfo.ScalePropertyInfo, context, ScaleType.Vertical, true);
                            default:

                                throw new InvalidOperationException("ClavateDirection方向数据异常:" + barModel.Generic.ClavateDirection.ToString());
                        }
                    }
                case BarShape.Sector:
                    {
                        return ScaleHelper.BuildScaleInfo(barModel.BarScaleAndMarkInfo.ScalePropertyInfo, context, ScaleType.Arc, barModel.Generic.SectorDirection != BarSectorDirection.Clockwise);
                    }
                default:
                    throw new InvalidOperationException("BarShape数据异常:" + barModel.Generic.BarType.ToString());
            }

        }

        /// <summary>
        /// Flagを取得
        /// </summary>
        /// <param name="barModel"></param>
        /// <returns></returns>
        private static uint FlagFromBarModel(BarModel barModel)
        {
            // Flags start at zero and each section ORs in its own bits. Since no two sections
            // share a bit, the order of the sections does not change the result.
            uint flags = 0;

            // Bit 0 marks a sector. Clavate direction goes into bits 4–5: Left 00, Right 01
            // (0x10), Up 10 (0x20), Down 11 (0x30).
            switch (barModel.Generic.BarShape)
            {
                case BarShape.Clavate:
                    switch (barModel.Generic.ClavateDirection)
                    {
                        case BarClavateDirection.Left:
                            flags |= 0b00000000000000000000000000000000;
                            break;
                        case BarClavateDirection.Right:
                            flags |= 0b00000000000000000000000000010000;
                            break;
                        case BarClavateDirection.Up:
                            flags |= 0b00000000000000000000000000100000;
                            break;
                        case BarClavateDirection.Down:
                            flags |= 0b00000000000000000000000000110000;
                            break;
                        default:
                            throw new InvalidOperationException("ClavateDirection方向数据异常:" + barModel.Generic.ClavateDirection.ToString());
                    }
                    break;
                case BarShape.Sector:
                    flags |= 0b00000000000000000000000000000001;

                    // Both sector directions set bit 6, and Anticlockwise also sets bit 4. A
                    // clockwise sector gives 0x01|0x40 = 0x41; an anticlockwise one gives
                    // 0x01|0x50 = 0x51.
                    switch (barModel.Generic.SectorDirection)
                    {
                        case BarSectorDirection.Clockwise:
                            flags |= 0x0040;
                            break;
                        case BarSectorDirection.Anticlockwise:
                            flags |= 0x0050;
                            break;
                        default:
                            throw new InvalidOperationException("SectorDirection方向数据异常:" + barModel.Generic.SectorDirection.ToString());
                    }
                    break;
                default:
                    throw new InvalidOperationException("BarShape数据异常:" + barModel.Generic.BarType.ToString());
            }

            // Bit 8 (0x0100) is set only for Declinational. Standard adds nothing, and any other
            // value throws.
            switch (barModel.Generic.BarType)
            {
                case FenviDor.GraphicsDesigner.Presentation.Shapes.BarType.Standard:
                    flags |= 0b00000000000000000000000000000000;
                    break;
                case FenviDor.GraphicsDesigner.Presentation.Shapes.BarType.Declinational:
                    flags |= 0x0100;
                    break;
                default:
                    throw new InvalidOperationException("BarType数据异常:" + barModel.Generic.BarType.ToString());
            }

            // 棒图框边颜色
            if (barModel.Extensional.UseBorderColor)
            {
                flags |= 0x0800;
            }

            // 棒図単位に背景ON
            if (barModel.Extensional.UseBackground)
            {
                flags |= 0x1000;
            }

            // 開始側アラーム
            if (barModel.Extensional.AlarmAtBound)
            {
                flags |= 0x2000;
            }

            // 目盛りブロック
            if (barModel.Extensional.MarkingBlock)
            {
                flags |= 0x4000;
            }

            // 显示百分比
            if (barModel.BarScaleAndMarkInfo.IsShowPercentage)
            {
                flags |= 0x8000;
            }

            // 標尺スケール軸
            if (barModel.BarScaleAndMarkInfo.ScalePropertyInfo.DisplayScale)
            {
                // 0x10000 is bit 16, the highest option bit below the dynamic-graph bit.
                flags |= 0x10000;
            }

            // Dynamic_Graph_Control
            if (barModel.DynamicGraphInfo != null && barModel.DynamicGraphInfo.UseDynamicGraph)
            {
                // Bit 31 marks dynamic-graph use. A null DynamicGraphInfo leaves the bit off, as
                // in ToBarStruct.
                Torvoto.BitHelper.SetBitOn(ref flags, 31);
            }

            // Worked example: a Standard clavate bar pointing Down, with border colour and
            // percentage on and no dynamic graph, gives 0x30 | 0x0800 | 0x8000 = 0x8830.
            return flags;
        }
    }
}
