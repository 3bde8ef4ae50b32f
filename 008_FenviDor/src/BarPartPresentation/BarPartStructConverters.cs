/*
 * Turns a bar part's extensional model settings into build structs: a background brush, a border
 * pen, an optional alarm range with lower and upper bound brushes, and an optional target area.
 * The public extension methods take the model as their first argument. Their second argument is
 * either a local device or a build context. With a build context, they fetch services from its
 * container, resolve the local device through one of those services, and pass all five services to
 * DataValueConverter.ToVariable for each bound or block variable. Every color goes through
 * ToColorValue, which combines the model's color string, the device's color bits and the
 * BuildService singleton's UseBgrForCurrentModel result. The internal helpers each cast an object
 * argument to one concrete type and read one member, so an argument of the wrong type throws
 * InvalidCastException at the first cast.
 */
using Caliburn.Micro;
using Csla;
using Reversible;
using FenviDor;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.BarPart;
using FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional;
using FenviDor.Hmi.Models.Data;
using Newtonsoft.Json;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;


namespace BarPartPresentation
{
    /// <summary>
    /// Holds no state: every value is read from the arguments or from BuildService.Instance on each
    /// call, and nothing is stored in this class.
    /// </summary>
    internal static class BarPartStructConverters
    {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.TBrush ToBackgroundBrush(this object a, object b)
        {
            // When UseBackground is false the caller gets a default-constructed TBrush, never
            // null, unlike ToAlarmRange and ToTargetArea.
            if (!IsBackgroundUsed(a))
            {
                return new FenviDor.Build.Common.Structs.TBrush();
            }
            // Flag 1 with _bk and _pat both set from the same Background color gives a brush whose
            // pattern and back color match. Here b must be an ILocalDevice, because GetColorBits
            // casts it to one. The color is converted twice, and each conversion reads the build
            // service again.
            return new FenviDor.Build.Common.Structs.TBrush(){_flag = 1u, _bk = ToColorValue(GetBackground(a), GetColorBits(b), IsBuildSessionActive(GetBuildServiceInstance())), _pat = ToColorValue(GetBackground(a), GetColorBits(b), IsBuildSessionActive(GetBuildServiceInstance()))};
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.TPen ToBorderPen(this object a, object b)
        {
            // Follows the same rule as the background: an unused border color yields a default
            // TPen, not null.
            if (!IsBorderColorUsed(a))
            {
                return new FenviDor.Build.Common.Structs.TPen();
            }
            // The pen is fixed at width 1 with flag 1; only its color comes from the model's
            // BorderColor, converted with the device's color bits.
            return new FenviDor.Build.Common.Structs.TPen(){_flag = 1, _width = 1, _c = ToColorValue(GetBorderColor(a), GetColorBits(b), IsBuildSessionActive(GetBuildServiceInstance()))};
        }
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.AlarmRange ToAlarmRange(this object a, object b)
        {
            // Returns null when AlarmAtBound is false, so callers must check for null before
            // reading the range.
            if (!IsAlarmAtBound(a))
            {
                return null;
            }
            FenviDor.Build.Common.Structs.AlarmRange c = new FenviDor.Build.Common.Structs.AlarmRange();
            // Bits of _flag are 1 when the bottom bound blinks and 2 when the top bound blinks; 4
            // and 8 are always set below. For example, BlinkOutBottom true and BlinkOutTop false
            // gives 1|4|8 = 13, both true give 15, and neither gives 12.
            if (IsBlinkOutBottom(a))
            {
                c._flag |= 1u;
            }
            if (IsBlinkOutTop(a))
            {
                c._flag |= 2u;
            }
            c._flag |= 4u;
            c._flag |= 8u;
            // Each bound becomes a Var through DataValueConverter.ToVariable. The data type comes
            // from the bound's Variable, which must be an AddressModel. The five service arguments
            // come from b's service container in this order: register table, HMI project, address
            // label, device tag library, session cache.
            c._lower = (FenviDor.Build.Common.Structs.Var)CreateVariable(GetBottomBound(a), GetDataType(GetVariable(GetBottomBound(a))), GetScaleMin(GetServices(b)), GetScaleMax(GetServices(b)), GetScaleStep(GetServices(b)), GetScaleOffset(GetServices(b)), GetScaleFormat(GetServices(b)));
            c._upper = (FenviDor.Build.Common.Structs.Var)CreateVariable(GetTopBound(a), GetDataType(GetVariable(GetTopBound(a))), GetScaleMin(GetServices(b)), GetScaleMax(GetServices(b)), GetScaleStep(GetServices(b)), GetScaleOffset(GetServices(b)), GetScaleFormat(GetServices(b)));
            // The local device is resolved from the HMI project service, cast to
            // IReadonlyDeviceService. It supplies the color bits for both bound brushes, because b
            // is a build context here and not a device.
            FenviDor.Hmi.Device.ILocalDevice f = (FenviDor.Hmi.Device.ILocalDevice)ResolveLocalDevice(GetScaleMax(GetServices(b)));
            c._lowBrh = (FenviDor.Build.Common.Structs.TBrush)GetBottomBoundBrush(a, f);
            c._upBrh = (FenviDor.Build.Common.Structs.TBrush)GetTopBoundBrush(a, f);
            // Both flash fields get the fixed value 5 whatever the blink bits are.
            c._tmLowFlsh = 5u;
            c._tmUpFlsh = 5u;
            return c;
        }

		/// <summary>
		/// Builds the brush for the lower bound. _flag is copied from the brush that
		/// BrushConverter.CreateBuildBrush makes for the model's GraphicsFill, while _bk and _pat
		/// are recomputed from the bottom bound colors. b is the local device that ToAlarmRange
		/// passes on.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.TBrush CreateBottomBoundBrush(object a, object b)
        {
            // When the fill type differs from the enum's default value, _pat takes the fore color,
            // so pattern and back color can differ. With the default fill type, both _bk and _pat
            // use the back color.
            return new FenviDor.Build.Common.Structs.TBrush(){_flag = GraphicsFillBrushes.BrushConverter.CreateBuildBrush(GetGraphicsFill(a), GetColorBits(b), IsBuildSessionActive(GetBuildServiceInstance()), null)._flag, _bk = ToColorValue(GetBottomBoundBackColor(a), GetColorBits(b), IsBuildSessionActive(GetBuildServiceInstance())), _pat = ToColorValue(GetFillType(GetGraphicsFill(a)) != default(FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType) ? GetBottomBoundForeColor(a) : GetBottomBoundBackColor(a), GetColorBits(b), IsBuildSessionActive(GetBuildServiceInstance()))};
        }
        
		/// <summary>
		/// Mirrors CreateBottomBoundBrush with the top bound colors. The flag still comes from the
		/// shared GraphicsFill, so both bounds use the same fill style.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.TBrush CreateTopBoundBrush(object a, object b)
        {
            return new FenviDor.Build.Common.Structs.TBrush(){_flag = GraphicsFillBrushes.BrushConverter.CreateBuildBrush(GetGraphicsFill(a), GetColorBits(b), IsBuildSessionActive(GetBuildServiceInstance()), null)._flag, _bk = ToColorValue(GetTopBoundBackColor(a), GetColorBits(b), IsBuildSessionActive(GetBuildServiceInstance())), _pat = ToColorValue(GetFillType(GetGraphicsFill(a)) != default(FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType) ? GetTopBoundForeColor(a) : GetTopBoundBackColor(a), GetColorBits(b), IsBuildSessionActive(GetBuildServiceInstance()))};
        }
        
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.TargetArea ToTargetArea(this object a, object b)
        {
            // Returns null unless MarkingBlock is set. The device is resolved the same way as in
            // ToAlarmRange.
            if (!IsMarkingBlock(a)) { return null; }
            FenviDor.Hmi.Device.ILocalDevice c = (FenviDor.Hmi.Device.ILocalDevice)ResolveLocalDevice(GetScaleMax(GetServices(b)));
            // _objVal comes from BlockValue and _delta from BlockErrorValue, each converted with
            // the same five services. The block brush has flag 1 with BlockColor in both _bk and
            // _pat, using the resolved device's color bits.
            return new FenviDor.Build.Common.Structs.TargetArea(){_objVal = (FenviDor.Build.Common.Structs.Var)CreateVariable(GetBlockValue(a), GetDataType(GetVariable(GetBlockValue(a))), GetScaleMin(GetServices(b)), GetScaleMax(GetServices(b)), GetScaleStep(GetServices(b)), GetScaleOffset(GetServices(b)), GetScaleFormat(GetServices(b))), _delta = (FenviDor.Build.Common.Structs.Var)CreateVariable(GetBlockErrorValue(a), GetDataType(GetVariable(GetBlockErrorValue(a))), GetScaleMin(GetServices(b)), GetScaleMax(GetServices(b)), GetScaleStep(GetServices(b)), GetScaleOffset(GetServices(b)), GetScaleFormat(GetServices(b))), _objBrh = new FenviDor.Build.Common.Structs.TBrush(){_flag = 1u, _bk = ToColorValue(GetBlockColor(a), GetColorBits(c), IsBuildSessionActive(GetBuildServiceInstance())), _pat = ToColorValue(GetBlockColor(a), GetColorBits(c), IsBuildSessionActive(GetBuildServiceInstance()))}};
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBackgroundUsed(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).UseBackground;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBackground(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).Background;
        }

		/// <summary>
		/// Accepts only an ILocalDevice: either the second argument of ToBackgroundBrush and
		/// ToBorderPen, or a device resolved from the build context.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object a)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)a).ColorBits;
        }

		/// <summary>
		/// Fetched again on every color conversion rather than stored in this class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBuildServiceInstance()
        {
            return FenviDor.Build.BuildService.Instance;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBuildSessionActive(object a)
        {
            // The returned flag becomes the third argument to ColorHelper.ToColor for each color.
            return ((FenviDor.Build.BuildService)a).UseBgrForCurrentModel();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToColorValue(object a, int b, bool c)
        {
            // a must be a string or null, as the cast shows; any other type throws
            // InvalidCastException.
            return Torvoto.Presentation.ColorHelper.ToColor((string)a, b, c);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBorderColorUsed(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).UseBorderColor;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBorderColor(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).BorderColor;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsAlarmAtBound(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).AlarmAtBound;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBlinkOutBottom(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).BlinkOutBottom;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBlinkOutTop(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).BlinkOutTop;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBottomBound(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).BottomBound;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVariable(object a)
        {
            // Used on bound and block value models, which must derive from DataInfoBaseModel.
            // GetDataType then reads their Variable as an AddressModel.
            return ((FenviDor.Hmi.Models.Data.DataInfoBaseModel)a).Variable;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.DataType GetDataType(object a)
        {
            return ((FenviDor.Hmi.Models.Address.AddressModel)a).DataType;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            // b in ToAlarmRange and ToTargetArea must be an IBuildContext, and its Services must
            // be an HmiServiceContainer for the five getters below.
            return ((BuildContexts.IBuildContext)a).Services;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetScaleMin(object a)
        {
            // Returns the container's register table service, passed as the first of the five
            // service arguments to ToVariable.
            return ((BuildServices.HmiServiceContainer)a).RegisterTableService();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetScaleMax(object a)
        {
            // Returns the HMI project service. Besides feeding ToVariable, this object is what
            // ResolveLocalDevice casts to IReadonlyDeviceService.
            return ((BuildServices.HmiServiceContainer)a).HmiProjectService();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetScaleStep(object a)
        {
            // Returns the address label service, the third service argument to ToVariable.
            return ((BuildServices.HmiServiceContainer)a).AddressLabelService();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetScaleOffset(object a)
        {
            // Returns the device tag library service, the fourth service argument to ToVariable.
            return ((BuildServices.HmiServiceContainer)a).DeviceTagLibraryService();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetScaleFormat(object a)
        {
            // Returns the session cache, the last service argument to ToVariable.
            return ((BuildServices.HmiServiceContainer)a).SessionCache();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVariable(object a, FenviDor.Hmi.DataType b, object c, object f, object g, object i, object o)
        {
            // Argument order matters: the value model, its data type, then the five services in
            // the order the To* methods pass them. Each caller casts the result to Var.
            return DataValueConversion.DataValueConverter.ToVariable(a, b, c, f, g, i, o);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTopBound(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).TopBound;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveLocalDevice(object a)
        {
            // The argument must implement IReadonlyDeviceService or the cast throws.
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)a).GetLocalDevice();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBottomBoundBrush(object a, object b)
        {
            // Returned as object; ToAlarmRange casts it back to TBrush.
            return CreateBottomBoundBrush(a, b);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTopBoundBrush(object a, object b)
        {
            return CreateTopBoundBrush(a, b);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetGraphicsFill(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).GraphicsFill;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBottomBoundBackColor(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).BottomBoundBackColor;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType GetFillType(object a)
        {
            // Used only to compare against the default enum value when choosing the pattern color.
            return ((FenviDor.Hmi.Models.Components.GraphicsFillModel)a).FillType;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBottomBoundForeColor(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).BottomBoundForeColor;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTopBoundBackColor(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).TopBoundBackColor;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTopBoundForeColor(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).TopBoundForeColor;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsMarkingBlock(object a)
        {
            // Gates ToTargetArea: when false, no target area is built.
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).MarkingBlock;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBlockValue(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).BlockValue;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBlockErrorValue(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).BlockErrorValue;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBlockColor(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.BarPart.BarExtensional.BarExtensionalModel)a).BlockColor;
        }
    }
}
