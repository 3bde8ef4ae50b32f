/*
 * Turns a normal meter model's settings into build-time drawing data: a scale-range record, a
 * start/end angle arc, and minimum and maximum values. The scale range gets flag bits, optional
 * lower and upper limits, three solid brushes whose colors are converted for the local device's
 * color bits and the current model's BGR setting, and the ring width and radius. The limits and
 * the min/max values all go through the private BuildVar. BuildVar either converts a constant to
 * the read address's data type or compiles a variable address through the build context's
 * services.
 */
namespace MeterGeometry
{
    using System;
    using AddressCompiler;
    using BuildContexts;
    using Torvoto.Encoding.Conversion;
    using Torvoto.Presentation;
    using FenviDor.Build;
    using FenviDor.Build.Common.Structs;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal;
    using Arc = FenviDor.Build.Common.Structs.Arc;

    /// <summary>
    /// <see cref="MeterNormalModel"/>相关组件的帮助类。
    /// </summary>
    internal static class MeterShapeBuilder
    {
        /// <summary>
        /// 转换为表针范围的绘制数据，含背景。
        /// </summary>
        /// <param name="that">The to scale range.</param>
        /// <param name="data">数据集。</param>
        /// <remarks>绘制范围的半径为部分半径。</remarks>
        /// <returns>表针范围的绘制数据。</returns>
        public static ScaleRange CreateScaleRange(this MeterNormalModel that, IBuildContext data)
        {
            var svc  = data.Services;
            var fDev = svc.HmiProjectService().GetLocalDevice();
            var sr = new ScaleRange();
            // Bit 1 is set only when color gradients are enabled, while bit 2 is set on every
            // call.
            if (that.ColorGradients)
            {
                sr._flag |= 1u;
            }

            sr._flag |= 2u;
            // When DisplayRangeOfScale is false, both limits stay null and BuildVar is never
            // called. An invalid value type for the limits therefore raises no exception in that
            // case.
            sr._lower = that.DisplayRangeOfScale ? that.LowerValue.BuildVar(that.ReadAddress.DataType, that.LowerConstantValue, that.LowerVariablesValue, data) : null;
            sr._upper = that.DisplayRangeOfScale ? that.UpperValue.BuildVar(that.ReadAddress.DataType, that.UpperConstantValue, that.UpperVariablesValue, data) : null;

            // Each brush uses flag 1 and the same converted color for both background and pattern,
            // so the lower, upper and normal zones each draw as one solid color.
            sr._lowBrh = new TBrush
            {
                _flag   = 1u,
                _bk  = ColorHelper.ToColor(that.LowerColor, fDev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _pat = ColorHelper.ToColor(that.LowerColor, fDev.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
            };
            sr._upBrh = new TBrush
            {
                _flag   = 1u,
                _bk  = ColorHelper.ToColor(that.UpperColor, fDev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _pat = ColorHelper.ToColor(that.UpperColor, fDev.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
            };
            sr._normBrh = new TBrush
            {
                _flag   = 1u,
                _bk  = ColorHelper.ToColor(that.NormalZoneColor, fDev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _pat = ColorHelper.ToColor(that.NormalZoneColor, fDev.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
            };

            sr._ringWidth  = that.PartialWidth;
            // If the radius is fractional, Convert.ToInt32 rounds to nearest with ties to even, so
            // 10.5 becomes 10 and 11.5 becomes 12.
            sr._ringRadius = Convert.ToInt32(that.PartialOutRadius);
            return sr;
        }

        ///  <summary>
        /// 转换为表盘范围的绘制数据，含背景。
        /// </summary> 
        /// <param name="that">The to arc.</param>
        public static Arc ToArc(this MeterNormalModel that)
        {
            // Convert.ToUInt16 throws OverflowException for a negative angle or one above 65535.
            return new Arc
            {
                _ang1 = Convert.ToUInt16(that.StartingAngle),
                _ang2 = Convert.ToUInt16(that.EndAngle)
            };
        }

        /// <summary>
        /// Converts to var.
        /// </summary>
        /// <param name="that">The to var.</param>
        /// <param name="data">The data.</param>
        public static Var CreateMinValue(this MeterNormalModel that, IBuildContext data)
        {
            // Min and max, like the range limits, are typed by the read address's data type, so
            // they match the value being displayed.
            return that.MinValue.BuildVar(that.ReadAddress.DataType, that.MinConstantValue, that.MinVariablesValue, data);
        }

        /// <summary>
        /// Converts to var.
        /// </summary>
        /// <param name="that">The to var.</param>
        /// <param name="data">The data.</param>
        public static Var CreateMaxValue(this MeterNormalModel that, IBuildContext data)
        {
            return that.MaxValue.BuildVar(that.ReadAddress.DataType, that.MaxConstantValue, that.MaxVariablesValue, data);
        }

        #region private methods

        /// <summary>
        /// Only one source is used per call: the constant is ignored for Variables and the variable
        /// object is ignored for Constant. Any other value type throws InvalidOperationException
        /// naming that type.
        /// </summary>
        private static Var BuildVar(this ValuesType valueType, DataType dataType, double constantValue, object vars, IBuildContext data)
        {
            switch (valueType)
            {
                case ValuesType.Constant:
                    return VarFactory.ObjectToVar(dataType, constantValue);
                case ValuesType.Variables:
                    // The services are fetched from the build context on each call and handed to
                    // the register compiler, which resolves the variable address.
                    return RegisterCompiler.BuildAddressValue(vars, data.Services.RegisterTableService(), data.Services.HmiProjectService(), data.Services.AddressLabelService(), data.Services.DeviceTagLibraryService(), data.Services.SessionCache());
                default:
                    throw new InvalidOperationException("仪表最大/最小数值类型数据异常：" + valueType);
            }
        }

        #endregion
    }
}
