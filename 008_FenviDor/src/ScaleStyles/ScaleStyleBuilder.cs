/*
 * Builds a ScaleStyle for a scale from its property model, or returns null when the scale is
 * hidden. CreateScaleStyle gets the project's local device for its color settings, then calls
 * SetScalePosition to OR feature and layout bits into ScalePositionType. It then copies the line
 * color, tick counts and lengths, label digit styles and font.
 */
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts;
using System;

namespace ScaleStyles
{
    using ScaleType = FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType;
    using ScalePositionType = FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType;

    /// <summary>
    /// 刻度（带颜色）
    /// </summary>
    internal static class ScaleStyleBuilder
    {
        /// <summary>
        /// Creates scale style.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="hmiProject">The hmi project.</param>
        /// <param name="scaleType">Type of the scale.</param>
        /// <param name="order">The order.</param>
        /// <returns></returns>
        public static ScaleStyle CreateScaleStyle(this object model, object hmiProject, ScaleType scaleType, bool order = false)
        {
#pragma warning disable MVC005 // 结构层之间不正确的调用
            // hmiProject must be a ServiceHost whose Services is BuildServices, or this cast chain
            // throws InvalidCastException. The device lookup runs before the DisplayScale check,
            // so it happens even when null is returned.
            var hmiProjectDevice = (ILocalDevice)((IReadonlyDeviceService)((BuildServices)((ServiceHost)hmiProject).Services).DeviceService).GetLocalDevice();
#pragma warning restore MVC005 // 结构层之间不正确的调用

            var scaleProperty = (ScalePropertyModel)model;
            // A hidden scale yields null instead of an empty style, so callers must check for
            // null.
            if (!scaleProperty.DisplayScale)
            {
                return null;
            }

            var baseScale = new ScaleStyle();
            // SetScalePosition only ORs bits into ScalePositionType, so it relies on the new
            // ScaleStyle's starting value.
            SetScalePosition(model, baseScale, scaleType, order);

            // The line color is converted for the device's color depth and its reverse-color flag.
            baseScale.LineStyle = ColorConverter.TransByColorBits(scaleProperty.LineStyle, hmiProjectDevice.ColorBits, hmiProjectDevice.ReverseColor);
            // A negative count or length makes Convert.ToUInt32 throw OverflowException.
            baseScale.MainScaleParts = Convert.ToUInt32(scaleProperty.MainScaleParts);
            baseScale.MainScaleLength = Convert.ToUInt32(scaleProperty.MainScaleLength);

            // Without a sub-scale, the sub-scale fields keep the ScaleStyle defaults.
            if (scaleProperty.IsUseSubScale)
            {
                baseScale.SubScaleParts = Convert.ToUInt32(scaleProperty.SubScaleParts);
                baseScale.SubScaleLength = Convert.ToUInt32(scaleProperty.SubScaleLength);
            }

            // IsUseFlag gates the digit styles here and also picks the real font over
            // EmptyFontStyle below.
            if (scaleProperty.IsUseFlag)
            {
                baseScale.IntStyle = Convert.ToUInt32(scaleProperty.Interge);
                baseScale.DecStyle = Convert.ToUInt32(scaleProperty.Decimal);
            }

            baseScale.FontInfo = scaleProperty.IsUseFlag
                ? FontResolver.ToFontInfo(scaleProperty.FontInfo, hmiProject)
                : new EmptyFontStyle();

            return baseScale;
        }

        /// <summary>
        /// 设刻度位分布类型
        /// </summary>
        /// <param name="model"></param>
        /// <param name="baseScale"></param>
        /// <param name="scaleType"></param>
        /// <param name="order"></param>
        private static void SetScalePosition(object model, ScaleStyle baseScale, ScaleType scaleType, bool order = false)
        {
            var scaleProperty = (ScalePropertyModel)model;

            // Feature bits: 0x1 for the line, 0x2 for the axis, 0x4 for the sub-scale and 0x8 for
            // labels.
            if (((GraphicsDashStyleBaseModel)scaleProperty.LineStyle).IsLineUsed)
            {
                baseScale.ScalePositionType |= 0x1u;
            }

            if (scaleProperty.IsUseAxis)
            {
                baseScale.ScalePositionType |= 0x2u;
            }

            if (scaleProperty.IsUseSubScale)
            {
                baseScale.ScalePositionType |= 0x4u;
            }

            if (scaleProperty.IsUseFlag)
            {
                baseScale.ScalePositionType |= 0x8u;
                // IsReverse only counts when labels are on.
                if (scaleProperty.IsReverse)
                {
                    baseScale.ScalePositionType |= 0x10u;
                }
            }

            // order sets 0x10 even without labels. Because the bits are ORed, setting 0x10 here
            // and through IsReverse has the same effect.
            if (order)
            {
                baseScale.ScalePositionType |= 0x10u;
            }

            //刻度方向
            switch (scaleType)
            {
                case ScaleType.Horizontal:
                    break;
                case ScaleType.Vertical:
                    // Vertical scales add 0x100, and horizontal scales add nothing.
                    baseScale.ScalePositionType |= 0x100u;
                    break;
                case ScaleType.Triangle:
                    // 0x300 is 0x100 plus 0x200. For example, a triangle scale with reversed
                    // labels gives 0x8 | 0x10 | 0x300 = 0x318.
                    baseScale.ScalePositionType |= 0x300u;
                    break;
                default:
                    throw new InvalidOperationException("ScaleType数据异常:" + scaleType.ToString());
            }

            var positionType = scaleProperty.ScalePositionType;
            // Right, Bottom and Outer all add 0x800, while Left, Top and Inner add nothing. Cross
            // adds 0x1000, so a triangle scale set to Cross goes from 0x318 to 0x1318.
            switch (positionType)
            {
                case ScalePositionType.Left:
                    break;
                case ScalePositionType.Right:
                    baseScale.ScalePositionType |= 0x800u;
                    break;
                case ScalePositionType.Top:
                    break;
                case ScalePositionType.Bottom:
                    baseScale.ScalePositionType |= 0x800u;
                    break;
                case ScalePositionType.Inner:
                    break;
                case ScalePositionType.Outer:
                    baseScale.ScalePositionType |= 0x800u;
                    break;
                case ScalePositionType.Cross:
                    baseScale.ScalePositionType |= 0x1000u;
                    break;
                // Any enum value not listed here throws, so no style is returned.
                default:
                    throw new InvalidOperationException("ScalePositionType数据异常:" + scaleProperty.ScalePositionType.ToString());
            }
        }
    }
}
