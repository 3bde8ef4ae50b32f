/*
 * Converts a meter part model into the render state, angle range and min/max scale registers used
 * to draw the meter. Each public method casts its first argument to MeterNormalModel. Where
 * needed, it also casts its second argument to a build context, whose service locator supplies the
 * tag store and lookup services. Every scale bound goes through ToScaleValue, always using the
 * data type of the model's read address. Colors are converted using the local device's color depth
 * and reverse-color setting.
 */
namespace MeterPartMapping
{
    using System;
    using System.Runtime.CompilerServices;
    using DeviceRegisterMapping;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal;
    using ServiceAccess;

    internal static class MeterNormalExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CDJ45oYeR5hrcM2bk3u.MeterRenderState
         ToMeterRenderState(
          this object a,
          object b)
        {
            // Both arguments are untyped, so a wrong model or context type fails here with
            // InvalidCastException.
            var model = (MeterNormalModel)a;
            var services = (ServiceLocator)((lyI22noo9JAaBVeBdf.BuildContext)b).Services;
            var device = (ILocalDevice)((IReadonlyDeviceService)services.TagStore).GetLocalDevice();

            var state = new CDJ45oYeR5hrcM2bk3u.MeterRenderState();
            // Bit 1 of the flag field marks gradient coloring and bit 2 is always set, so the
            // flags end up as 3 with gradients and 2 without.
            if (model.ColorGradients)
            {
                state.HrjWYk6LY2 |= 1u;
            }
            state.HrjWYk6LY2 |= 2u;

            var dataType = ((AddressModel)model.ReadAddress).DataType;
            // When the scale range is not displayed, the lower and upper bounds stay null and are
            // never resolved, so no address mapping runs for them.
            state.xyFWsEF6Qj = model.DisplayRangeOfScale
                ? ToScaleValue(model.LowerValue, dataType, model.LowerConstantValue, model.LowerVariablesValue, b)
                : null;
            state.jSrWlFVl8N = model.DisplayRangeOfScale
                ? ToScaleValue(model.UpperValue, dataType, model.UpperConstantValue, model.UpperVariablesValue, b)
                : null;

            state.aqXWmM1L3c = ToColorSettings(model.LowerColor, device);
            state.V64WUNNtQt = ToColorSettings(model.UpperColor, device);
            state.rkDW6XugUX = ToColorSettings(model.NormalZoneColor, device);
            state.TvxWMelM9E = model.PartialWidth;
            state.kGZWzujXYG = Convert.ToInt32(model.PartialOutRadius);
            return state;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Axw3XKpMGMI7NRqdhSK.AngleRange
         ToAngleRange(
          this object a)
        {
            var model = (MeterNormalModel)a;
            // Convert.ToUInt16 throws OverflowException for numeric angles below 0 or above 65535,
            // which aborts the conversion.
            return new Axw3XKpMGMI7NRqdhSK.AngleRange
            {
                lDdNoIEvAo = Convert.ToUInt16(model.StartingAngle),
                WA1NxSyWMX = Convert.ToUInt16(model.EndAngle)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static pkMuyixn2D8kDtaRiPt.AddressRegister
         ToMinScaleValue(
          this object a,
          object b)
        {
            var model = (MeterNormalModel)a;
            // The minimum and maximum are always resolved, unlike the lower and upper bounds,
            // which depend on DisplayRangeOfScale.
            return ToScaleValue(model.MinValue, ((AddressModel)model.ReadAddress).DataType, model.MinConstantValue, model.MinVariablesValue, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static pkMuyixn2D8kDtaRiPt.AddressRegister
         ToMaxScaleValue(
          this object a,
          object b)
        {
            var model = (MeterNormalModel)a;
            return ToScaleValue(model.MaxValue, ((AddressModel)model.ReadAddress).DataType, model.MaxConstantValue, model.MaxVariablesValue, b);
        }

        private static gsMj2cGLFrrIQTjyp2o.ColorSettings ToColorSettings(object color, ILocalDevice device)
        {
            // The same converted color fills both color fields, and the flag is fixed at 1.
            var value = ColorHelper.ToColor((string)color, device.ColorBits, device.ReverseColor);
            return new gsMj2cGLFrrIQTjyp2o.ColorSettings
            {
                TRckvN1Hj4 = 1u,
                YL0kVGuRk9 = value,
                uA8kBKNX4H = value
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static pkMuyixn2D8kDtaRiPt.AddressRegister
         ToScaleValue(
          ValuesType a,
          DataType b,
          double c,
          object e,
          object f)
        {
            // A constant bound is converted to a register value of the read address's data type. A
            // variable bound is mapped to an address through the screen, tag, label and report
            // services. Any other value type throws InvalidOperationException naming that type.
            switch (a)
            {
                case ValuesType.Constant:
                    return (pkMuyixn2D8kDtaRiPt.AddressRegister)SHbRl8SXlQjEga4hJp.DataValueConverter.obZosvfRqE(b, c);
                case ValuesType.Variable:
                    var services = (ServiceLocator)((lyI22noo9JAaBVeBdf.BuildContext)f).Services;
                    return (pkMuyixn2D8kDtaRiPt.AddressRegister)AddressMapper.Fpn7w7eJ8y(e, services.ScreenStore, services.TagStore, services.AddressLabelService, services.ReportStore);
                default:
                    throw new InvalidOperationException("仪表最大/最小数值类型数据异常：" + a.ToString());
            }
        }
    }
}
