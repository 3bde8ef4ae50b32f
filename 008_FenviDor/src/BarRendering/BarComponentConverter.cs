/*
 * Converts a bar component model into the TCmpBar structure used in build output.
 * BuildBarComponent casts the untyped model and context, gets the service container and local
 * device once, and fills each TCmpBar field through helper builders. The private helpers
 * GetBarFlag, ToTArc and ToScale each read the bar's shape, direction and type from the Generic
 * part. GetBarFlag packs these and several on/off options into one bit field, and the same shape
 * and dynamic-graph conditions also decide which other fields are filled. Failures during field
 * building are rethrown as a build exception that points at the component.
 */
#pragma warning disable 1591

using System;
using System.Windows;
using Torvoto;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.BarPart;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarGeneric;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using BarPartRendering;
using BrushFactories;
using BuildContexts;
using BuildErrors;
using ConditionControlBuild;
using DeviceHosting;
using DynamicGraphBuild;
using FontRecords;
using RectHelpers;
using ScaleInfoBuilding;
using VariableConversion;
using VariableFactories;

namespace BarRendering
{
    /// <summary>
    /// BarPart数据创建方法
    /// </summary>
    internal static class BarComponentConverter
    {
        /// <summary>
        /// BarPart贯穿数据创建
        /// </summary>
        /// <param name="src">BarPart模型</param>
        /// <param name="context">编译上下文</param>
        /// <param name="controlRoundTripDirect">动态图形向量</param>
        /// <returns>贯穿数据创建</returns>
        public static TCmpBar BuildBarComponent(this object src, object context, Vector controlRoundTripDirect = new Vector())
        {
            // These two casts run before the try block, so an invalid context or device service
            // throws its own exception instead of the located build exception raised in the catch
            // below.
            var services = (StudioServiceContainer)((BuildContext)context).Services;
            // The device's ColorBits is used for the fill brush, and the device itself is passed
            // to the border pen and background brush builders, so all three follow one device's
            // colour format.
            var useHostDevice = (ILocalDevice)((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();
            try
            {
                // Fields are built in initializer order, so the flag and shape checks in
                // GetBarFlag run first. An unsupported shape, direction or bar type throws there
                // before any address or variable conversion starts. _scale comes from the sector
                // angle model only for sector bars and is 0 for every other shape. Min, max and
                // origin values are converted with the read address's DataType, so they match the
                // type of _read. _orgPos is filled only for BarGenericWithOriginVariable and is
                // null otherwise, which matches bit 8 in GetBarFlag. _ft is mapped only when the
                // percentage is shown and is a default TFont otherwise.
                var rtnVar = new TCmpBar
                {
                    _flag = GetBarFlag(src),
                    _rt = (FenviDor.Build.Common.Structs.Rect)LayoutExtensions.GetBoundsWithOffset(((DisplaySettingsWithConditionModel)((BarModel)src).DisplaySettings).Position, controlRoundTripDirect),
                    _arc = src.ToTArc(),
                    _scale = ((BarGenericModel)((BarModel)src).Generic).BarShape == BarShape.BarSector ? Convert.ToInt32(((BarSecterAngleModel)((BarGenericModel)((BarModel)src).Generic).Angle).Scale) : 0,
                    _frm = (TPen)BarPartConverter.GetBorderPen(((BarModel)src).Extensional, useHostDevice),
                    _bkGrd = (TBrush)BarPartConverter.GetBackgroundBrush(((BarModel)src).Extensional, useHostDevice),
                    _bar = BrushFactory.CreateFillBrush(((BarExtensionalModel)((BarModel)src).Extensional).GraphicsFill, useHostDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), null),
                    _ft = ((BarScaleAndMarkModel)((BarModel)src).BarScaleAndMarkInfo).IsShowPercentage ? (TFont)ReadonlyFontMapper.ToBuildFont(((BarScaleAndMarkModel)((BarModel)src).BarScaleAndMarkInfo).FontInfo, context) : new TFont(),
                    // ReSharper disable PossibleNullReferenceException
                    _read = (Var)RegisterAddressBuilder.BuildVariable(((BarGenericModel)((BarModel)src).Generic).ReadAddress, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetFormatSource(), services.GetTagLibraryUpdater()),
                    _orgPos = ((BarGenericModel)((BarModel)src).Generic).BarType == BarType.BarGenericWithOriginVariable ? (Var)VariableConverter.ConvertNumberValue(((BarGenericModel)((BarModel)src).Generic).OriginVariable, ((BarGenericModel)((BarModel)src).Generic).ReadAddress.DataType, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetFormatSource(), services.GetTagLibraryUpdater()) : null,
                    _minVal = (Var)VariableConverter.ConvertNumberValue(((BarGenericModel)((BarModel)src).Generic).Minimun, ((BarGenericModel)((BarModel)src).Generic).ReadAddress.DataType, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetFormatSource(), services.GetTagLibraryUpdater()),
                    _maxVal = (Var)VariableConverter.ConvertNumberValue(((BarGenericModel)((BarModel)src).Generic).Maximun, ((BarGenericModel)((BarModel)src).Generic).ReadAddress.DataType, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetFormatSource(), services.GetTagLibraryUpdater()),
                    // ReSharper restore PossibleNullReferenceException
                    _alm = (AlarmRange)BarPartConverter.BuildAlarmRange(((BarModel)src).Extensional, context),
                    _obj = (TargetArea)BarPartConverter.BuildTargetArea(((BarModel)src).Extensional, context),
                    _scl = src.ToScale(context),
                    _dspCtrl = (CondCtrl)ConditionControlBuilder.BuildEffectiveCondition(((DisplaySettingsWithConditionModel)((BarModel)src).DisplaySettings).Settings, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetFormatSource(), services.GetTagLibraryUpdater()),
                };
                // The null check comes before the cast of DynamicGraphInfo. When there is no
                // dynamic graph info or UseDynamicGraph is off, _dyna keeps its default.
                // GetBarFlag uses the same condition to set bit 31.
                if (((BarModel)src).DynamicGraphInfo != null && ((DynamicGraphModel)((BarModel)src).DynamicGraphInfo).UseDynamicGraph)
                {
                    rtnVar._dyna = (DynaGraphCtrl)DynamicGraphBuilder.BuildDynamicGraph(((BarModel)src).DynamicGraphInfo, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetFormatSource(), services.GetTagLibraryUpdater());
                }
                rtnVar._dspCtrl = (CondCtrl)ConditionControlBuilder.BuildEffectiveCondition(((DisplaySettingsWithConditionModel)((BarModel)src).DisplaySettings).Settings, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetFormatSource(), services.GetTagLibraryUpdater());
                return rtnVar;
            }
            catch (Exception)    //出错：返回异常
            {
                // Every exception from the field builders ends up here, including the
                // InvalidOperationException from GetBarFlag or ToScale and any conversion
                // overflow. The original exception is not attached. Only the component's location
                // frame and the BarGeneric tab item are recorded on the new exception.
                var e = new LocatedBuildException();
                e.SetLocationFrame(((ComponentBaseModel)src).GetLocationFrame());
                e.SetTabItemLocation(BarPartlocationTable.BarGeneric);
                throw e;
            }
        }

        /// <summary>
        /// Arc属性转换
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        private static Arc ToTArc(this object src)
        {
// ReSharper disable once PossibleNullReferenceException
            if (((BarGenericModel)((BarModel)src).Generic).BarShape == BarShape.BarSector)
            {
                // ReSharper disable PossibleNullReferenceException
                return new Arc()
                {
                    _ang1 =
                        Convert.ToUInt16(
                            ((BarSecterAngleModel)((BarGenericModel)((BarModel)src).Generic).Angle).StartAngle),
                    _ang2 =
                        Convert.ToUInt16(
                            ((BarSecterAngleModel)((BarGenericModel)((BarModel)src).Generic).Angle).EndAngle)
                };
                // ReSharper restore PossibleNullReferenceException
            }
            // Bars that are not sectors get a default Arc with both angles at their default value.
            // Only the sector shape reads StartAngle and EndAngle, and Convert.ToUInt16 throws if
            // an angle falls outside 0 to 65535.
            return new Arc();
        }

        /// <summary>
        /// 从BarPart中获取Scale数据
        /// </summary>
        /// <param name="src">BarPart模型</param>
        /// <param name="context">编译上下文</param>
        /// <returns>Scale数据</returns>
        private static ScaleInf ToScale(this object src, object context)
        {
            // Selects a scale type and a boolean for ScaleInfoBuilder based on shape and
            // direction. Any shape other than clavate or sector throws, and BuildBarComponent then
            // reports that as a located build exception.
            var barShape = ((BarGenericModel)((BarModel)src).Generic).BarShape;
            switch (barShape)
            {
                case BarShape.BarClavate:
                    {
                        var ClavateDirection = ((BarGenericModel)((BarModel)src).Generic).ClavateDirection;
                        // Direction mapping: Up gives TypeUp with false, Left gives TypeLeft with
                        // true, Right gives TypeUp with true, and Down gives TypeLeft with false.
                        // The four directions therefore share two scale types and differ in the
                        // boolean.
                        switch (ClavateDirection)
                        {
                            //上
                            case BarClavateDirection.ClavateDirectionUp:
                                return ScaleInfoBuilder.CreateScaleInfo(((BarScaleAndMarkModel)((BarModel)src).BarScaleAndMarkInfo).ScalePropertyInfo, context, ScaleType.TypeUp, false);
                            //左
                            case BarClavateDirection.ClavateDirectionLeft:
                                return ScaleInfoBuilder.CreateScaleInfo(((BarScaleAndMarkModel)((BarModel)src).BarScaleAndMarkInfo).ScalePropertyInfo, context, ScaleType.TypeLeft, true);
                            //右
                            case BarClavateDirection.ClavateDirectionRight:
                                return ScaleInfoBuilder.CreateScaleInfo(((BarScaleAndMarkModel)((BarModel)src).BarScaleAndMarkInfo).ScalePropertyInfo, context, ScaleType.TypeUp, true);
                            //下
                            case BarClavateDirection.ClavateDirectionDown:
                                return ScaleInfoBuilder.CreateScaleInfo(((BarScaleAndMarkModel)((BarModel)src).BarScaleAndMarkInfo).ScalePropertyInfo, context, ScaleType.TypeLeft, false);
                            default:
                                throw new InvalidOperationException("ClavateDirection方向数据异常:" + ClavateDirection);
                        }
                    }
                case BarShape.BarSector:
                    {
                        // Sector bars use TypeNone. The boolean is true for any SectorDirection
                        // whose numeric value is not zero, so it depends on the enum's underlying
                        // values and not on member names.
                        return ScaleInfoBuilder.CreateScaleInfo(((BarScaleAndMarkModel)((BarModel)src).BarScaleAndMarkInfo).ScalePropertyInfo, context, ScaleType.TypeNone, Convert.ToInt32(((BarGenericModel)((BarModel)src).Generic).SectorDirection) != 0);
                    }
                default:
                    throw new InvalidOperationException("BarShape数据异常:" + ((BarGenericModel)((BarModel)src).Generic).BarType);
            }

        }

        /// <summary>
        /// 转换BarFlag
        /// </summary>
        /// <param name="src">BarPart模型</param>
        /// <returns></returns>
        // ReSharper disable once CyclomaticComplexity
        private static uint GetBarFlag(object src)
        {
            // Starts at zero and ORs in bits section by section, so any bit not listed below stays
            // clear. For example, an upward clavate bar with an origin variable and a border
            // colour gives 0x10 | 0x100 | 0x800 = 0x910.
            uint flag = 0;

            //形状
            switch (((BarGenericModel)((BarModel)src).Generic).BarShape)
            {
                case BarShape.BarClavate:
                    //尺（柱）形图方向:
                    switch (((BarGenericModel)((BarModel)src).Generic).ClavateDirection)
                    {
                        // For clavate bars, bits 4 and 5 encode direction: Right sets neither, Up
                        // sets bit 4 (0x10), Left sets bit 5 (0x20), and Down sets both (0x30).
                        case BarClavateDirection.ClavateDirectionDown:
                            flag = (flag | (1 << 4) | (1 << 5));
                            break;
                        case BarClavateDirection.ClavateDirectionLeft:
                            flag = (flag | (1 << 5));
                            break;
                        case BarClavateDirection.ClavateDirectionRight:
                            flag |= 0x00000000;
                            break;
                        case BarClavateDirection.ClavateDirectionUp:
                            flag = (flag | (1 << 4));
                            break;
                        default:
                            throw new InvalidOperationException("ClavateDirection方向数据异常:" + ((BarGenericModel)((BarModel)src).Generic).ClavateDirection);
                    }
                    break;
                case BarShape.BarSector:
                    // Bit 0 marks a sector. Both sector directions set bit 6, and Clockwise also
                    // sets bit 4. A clockwise sector starts at 0x01 | 0x40 | 0x10 = 0x51, and a
                    // counter-clockwise one at 0x41. Bit 4 therefore means different things
                    // depending on bit 0.
                    flag = (flag | (1 << 0));
                    switch (((BarGenericModel)((BarModel)src).Generic).SectorDirection)
                    {
                        case BarSectorDirection.CounterClockwise:
                            flag = (flag | (1 << 6));
                            break;
                        case BarSectorDirection.Clockwise:
                            flag = (flag | (1 << 6) | (1 << 4));
                            break;
                        default:
                            throw new InvalidOperationException("SectorDirection方向数据异常:" + ((BarGenericModel)((BarModel)src).Generic).SectorDirection);
                    }
                    break;
                default:
                    throw new InvalidOperationException("BarShape数据异常:" + ((BarGenericModel)((BarModel)src).Generic).BarType);
            }

            // ReSharper disable once PossibleNullReferenceException
            switch (((BarGenericModel)((BarModel)src).Generic).BarType)
            {
                case BarType.BarGeneric:
                    flag |= 0x00000000;
                    break;
                case BarType.BarGenericWithOriginVariable:
                    // Bit 8 (0x100) marks a bar with an origin variable. This is the same BarType
                    // test that decides whether BuildBarComponent fills _orgPos.
                    flag = (flag | (1 << 8));
                    break;
                default:
                    throw new InvalidOperationException("BarType数据异常:" + ((BarGenericModel)((BarModel)src).Generic).BarType);
            }

            //边框
            if (((BarExtensionalModel)((BarModel)src).Extensional).UseBorderColor)
            {
                // Bits 11 to 14 come straight from the Extensional model's booleans: border colour
                // 0x800, background 0x1000, alarm at bound 0x2000, and marking block 0x4000.
                flag = (flag | (1 << 11));
            }

            //背景
            if (((BarExtensionalModel)((BarModel)src).Extensional).UseBackground)
            {
                flag = (flag | (1 << 12));
            }

            //近限值报警
            if (((BarExtensionalModel)((BarModel)src).Extensional).AlarmAtBound)
            {
                flag = (flag | (1 << 13));
            }

            //分值尺刻度
            if (((BarExtensionalModel)((BarModel)src).Extensional).MarkingBlock)
            {
                flag = (flag | (1 << 14));
            }

            //百分比
            if (((BarScaleAndMarkModel)((BarModel)src).BarScaleAndMarkInfo).IsShowPercentage)
            {
                // Bit 15 (0x8000) follows IsShowPercentage, the same value that decides whether
                // _ft gets a mapped font or a default one.
                flag = (flag | (1 << 15));
            }

            //刻度
            // ReSharper disable once PossibleNullReferenceException
            if (((ScalePropertyModel)((BarScaleAndMarkModel)((BarModel)src).BarScaleAndMarkInfo).ScalePropertyInfo).DisplayScale)
            {
                // Bit 16 (0x10000) follows DisplayScale in the scale property model, which is also
                // the model passed to ScaleInfoBuilder for _scl.
                flag = (flag | (1 << 16));
            }

            //动态图形
            if (((BarModel)src).DynamicGraphInfo != null && ((DynamicGraphModel)((BarModel)src).DynamicGraphInfo).UseDynamicGraph)
            {
                // flag is passed by reference to BitHelper.SetBitOn with index 31 under the same
                // condition that makes BuildBarComponent build _dyna.
                BitHelper.SetBitOn(ref flag, 31);
            }

            return flag;
        }
    }
}

#pragma warning restore 1591
