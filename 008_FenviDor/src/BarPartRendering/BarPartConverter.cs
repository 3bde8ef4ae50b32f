/*
 * Turns a bar extension model into the structures the build emits: a background brush, a border
 * pen, an optional alarm range and an optional target area. Each public extension method takes the
 * model as an untyped sender and casts it to BarExtensionalModel, so any other type throws
 * InvalidCastException. Every color goes through ColorHelper.ToColor with the local device's
 * ColorBits and the BGR setting from BuildService. Alarm range and target area get the device and
 * their constant conversions from the StudioServiceContainer held by the BuildContext.
 */
using BuildContexts;
using DataValueConversion;
using DeviceHosting;
using BrushFactories;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional;
using System.Runtime.CompilerServices;

namespace BarPartRendering
{
    /// <summary>
    /// 条形图扩展组件的编译转换
    /// </summary>
    internal static class BarPartConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TBrush GetBackgroundBrush(this object sender, object device)
        {
            var model = (BarExtensionalModel)sender;
            if (!model.UseBackground)
            {
                // With the background turned off, a default brush value is returned rather than
                // null, so callers always receive a brush.
                return new TBrush();
            }
            var colorBits = ((ILocalDevice)device).ColorBits;
            var useBgr = BuildService.Instance.UseBgrForCurrentModel();
            // Background and pattern are given the same color from model.Background.
            return new TBrush
            {
                _flag = 1,
                _bk = ColorHelper.ToColor(model.Background, colorBits, useBgr),
                _pat = ColorHelper.ToColor(model.Background, colorBits, useBgr)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TPen GetBorderPen(this object sender, object device)
        {
            var model = (BarExtensionalModel)sender;
            if (!model.UseBorderColor)
            {
                // Same rule as the brush: a disabled border still yields a default pen.
                return new TPen();
            }
            return new TPen
            {
                _flag = 1,
                _width = 1,
                _c = ColorHelper.ToColor(model.BorderColor, ((ILocalDevice)device).ColorBits, BuildService.Instance.UseBgrForCurrentModel())
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AlarmRange BuildAlarmRange(this object sender, object context)
        {
            var model = (BarExtensionalModel)sender;
            // Unlike the brush and pen, this returns null when bound alarms are off, so callers
            // must handle a missing range.
            if (!model.AlarmAtBound)
            {
                return null;
            }
            var services = (StudioServiceContainer)((BuildContext)context).Services;
            var r = new AlarmRange();
            // Bits 1 and 2 come from the blink options and bits 4 and 8 are always set: both
            // options on gives 15, only BlinkOutBottom gives 13, neither gives 12.
            if (model.BlinkOutBottom) r._flag |= 1u;
            if (model.BlinkOutTop) r._flag |= 2u;
            r._flag |= 4u;
            r._flag |= 8u;
            // Each bound is converted with its own variable's DataType, so a bound whose Variable
            // is null throws here.
            r._lower = ConvertToVar(model.BottomBound, model.BottomBound.Variable.DataType, services);
            r._upper = ConvertToVar(model.TopBound, model.TopBound.Variable.DataType, services);
            var device = (ILocalDevice)((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();
            r._lowBrh = GetLowerBoundBrush(model, device);
            r._upBrh = GetUpperBoundBrush(model, device);
            // Both flash times are fixed at 5, whatever the model holds.
            r._tmLowFlsh = 5u;
            r._tmUpFlsh = 5u;

            return r;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TargetArea BuildTargetArea(this object sender, object context)
        {
            var model = (BarExtensionalModel)sender;
            if (!model.MarkingBlock)
            {
                // A disabled marking block yields null, as in BuildAlarmRange.
                return null;
            }
            var services = (StudioServiceContainer)((BuildContext)context).Services;
            var device = (ILocalDevice)((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();
            var useBgr = BuildService.Instance.UseBgrForCurrentModel();
            // Target value and tolerance go through the same constant conversion, and the block
            // color fills both brush colors.
            return new TargetArea
            {
                _objVal = ConvertToVar(model.BlockValue, model.BlockValue.Variable.DataType, services),
                _delta = ConvertToVar(model.BlockErrorValue, model.BlockErrorValue.Variable.DataType, services),
                _objBrh = new TBrush
                {
                    _flag = 1,
                    _bk = ColorHelper.ToColor(model.BlockColor, device.ColorBits, useBgr),
                    _pat = ColorHelper.ToColor(model.BlockColor, device.ColorBits, useBgr)
                }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static TBrush GetLowerBoundBrush(BarExtensionalModel model, ILocalDevice device)
        {
            var useBgr = BuildService.Instance.UseBgrForCurrentModel();
            // Only _flag is taken from the fill brush built from GraphicsFill. The pattern uses
            // the foreground color only when FillType is not the default, so a default fill gives
            // equal background and pattern colors.
            return new TBrush
            {
                _flag = BrushFactory.CreateFillBrush(model.GraphicsFill, device.ColorBits, useBgr, null)._flag,
                _bk = ColorHelper.ToColor(model.BottomBoundBackColor, device.ColorBits, useBgr),
                _pat = ColorHelper.ToColor(model.GraphicsFill.FillType != default(BackgroundFillType) ? model.BottomBoundForeColor : model.BottomBoundBackColor, device.ColorBits, useBgr)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static TBrush GetUpperBoundBrush(BarExtensionalModel model, ILocalDevice device)
        {
            var useBgr = BuildService.Instance.UseBgrForCurrentModel();
            // Mirrors GetLowerBoundBrush, using the top-bound colors.
            return new TBrush
            {
                _flag = BrushFactory.CreateFillBrush(model.GraphicsFill, device.ColorBits, useBgr, null)._flag,
                _bk = ColorHelper.ToColor(model.TopBoundBackColor, device.ColorBits, useBgr),
                _pat = ColorHelper.ToColor(model.GraphicsFill.FillType != default(BackgroundFillType) ? model.TopBoundForeColor : model.TopBoundBackColor, device.ColorBits, useBgr)
            };
        }

        private static Var ConvertToVar(object value, FenviDor.Hmi.DataType dataType, StudioServiceContainer services)
        {
            // Gathers the services the converter needs from the container and casts its result to
            // Var.
            return (Var)DataValueConverter.ConvertConstantToVar(value, dataType, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetConversionService(), services.GetTagLibraryUpdater());
        }
    }
}
