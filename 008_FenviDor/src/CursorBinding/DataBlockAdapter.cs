/*
 * Turns a data block model into the cursor, zoom, stop-control and clear-control settings it needs
 * at build time. Each public extension method first checks a flag on the model, cast to
 * DataBlockNormalModel, and returns null when that flag is off. Otherwise it passes the model's
 * address value, together with four fields of the context's ServiceContainer, to ResolveValue.
 * Each internal reader does one cast and one property read, so a model or context of another type
 * throws InvalidCastException at its first read. No state is kept between calls.
 */
using System.Runtime.CompilerServices;

using FenviDor. Hmi            ;

using FenviDor. Hmi. Models                ;
using FenviDor. Hmi .Models              .Address;
using Torvoto.            Studio.     Hmi         .Models.Components.Parts.        DataBlockPart      .Normal;

using Torvoto.        FenviDor.Hmi .Device        ;
namespace CursorBinding
{
    static class DataBlockAdapter
    {
        /// <summary>
        /// Returns null when IsUseCursor is false, so callers get no cursor info at all. Otherwise
        /// the eOFRmme7yV service field is used as the device service, and its local device
        /// supplies ColorBits and ReverseColor for the cursor colour.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CursorRenderInfo CreateCursorInfo(this object model, object context)
        {
            if (!ReadIsUseCursor(model))
            {
                return null;
            }
            ILocalDevice device = (ILocalDevice)FetchLocalDevice(GetColorFirst(GetServices(context)));
            CursorRenderInfo info = new CursorRenderInfo();
            // Every ResolveValue call in this class passes the service fields in the order
            // sAURuWs56h, eOFRmme7yV, N44RLtleJ0, opYRp7svnD. Keep that order in any new call.
            info.UfbGxOC5WT = ResolveValue(GetCursorVisibility(model), GetColorSecond(GetServices(context)), GetColorFirst(GetServices(context)), GetColorThird(GetServices(context)), GetColorFourth(GetServices(context)));
            info.CwJGvkfsJ0 = ResolveValue(GetCursorDataArea(model), GetColorSecond(GetServices(context)), GetColorFirst(GetServices(context)), GetColorThird(GetServices(context)), GetColorFourth(GetServices(context)));
            // The cursor colour is converted using the local device's colour bits and reverse
            // flag, so the same CursorColor can give different values on different devices.
            info.nLjGQftWwB = new ColorSettings() { K8hQlSpT3J = ToColor(GetCursorColor(model), GetColorBits(device), GetReverseColor(device)), liLQTDv1UI = 1, HmNQ4u1hyv = 1 };
            return info;
        }

        /// <summary>
        /// Returns null when IsUseZoom is false. Otherwise LAjCIVv8Gj collects mode bits: 1 for
        /// two-touch zoom and 2 for register-controlled zoom. A model with both gives 3, and a
        /// model with neither still gets a ZoomInfo, with 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZoomInfo CreateZoomInfo(this object model, object context)
        {
            if (!ReadIsUseZoom(model))
            {
                return null;
            }
            ZoomInfo info = new ZoomInfo();
            if (ReadIsTwoTouchZoom(model))
            {
                info.LAjCIVv8Gj |= 1u;
            }
            if (ReadIsRegisterControlZoom(model))
            {
                info.LAjCIVv8Gj |= 2u;
                // mUlC7pffUu is filled in only when register-controlled zoom is on; otherwise it
                // keeps its ZoomInfo default.
                info.mUlC7pffUu = ResolveValue(ReadRegisterControlZoom(model), GetColorSecond(GetServices(context)), GetColorFirst(GetServices(context)), GetColorThird(GetServices(context)), GetColorFourth(GetServices(context)));
            }
            return info;
        }

        /// <summary>
        /// Returns the resolved StopControl value only when IsStopControl is true, and null
        /// otherwise. A null from ResolveValue passes through the cast, but a non-null result that
        /// is not an AddressValueRecord throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Records.AddressValues.AddressValueRecord CreateStopControl(this object model, object context)
        {
            if (ReadIsStopControl(model))
            {
                return (Records.AddressValues.AddressValueRecord)ResolveValue(ReadStopControl(model), GetColorSecond(GetServices(context)), GetColorFirst(GetServices(context)), GetColorThird(GetServices(context)), GetColorFourth(GetServices(context)));
            }
            return null;
        }

        /// <summary>
        /// Follows the same pattern as CreateStopControl, driven by IsClearControl and
        /// ClearControl.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Records.AddressValues.AddressValueRecord CreateClearControl(this object model, object context)
        {
            if (ReadIsClearControl(model))
            {
                return (Records.AddressValues.AddressValueRecord)ResolveValue(ReadClearControl(model), GetColorSecond(GetServices(context)), GetColorFirst(GetServices(context)), GetColorThird(GetServices(context)), GetColorFourth(GetServices(context)));
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsUseCursor(object model)
        {
            return ((DataBlockNormalModel)model).IsUseCursor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContext)context).Services;
        }

        /// <summary>
        /// Returns the eOFRmme7yV field, which CreateCursorInfo also treats as the device service.
        /// The other GetColor readers return the remaining fields that are handed to ResolveValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColorFirst(object services)
        {
            return ((ServiceContainer)services).eOFRmme7yV;
        }

        /// <summary>
        /// Whatever eOFRmme7yV holds must implement IReadonlyDeviceService, or CreateCursorInfo
        /// throws before it builds anything.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FetchLocalDevice(object deviceService)
        {
            return ((IReadonlyDeviceService)deviceService).GetLocalDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorVisibility(object model)
        {
            return ((DataBlockNormalModel)model).CursorVisibility;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColorSecond(object services)
        {
            return ((ServiceContainer)services).sAURuWs56h;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColorThird(object services)
        {
            return ((ServiceContainer)services).N44RLtleJ0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColorFourth(object services)
        {
            return ((ServiceContainer)services).opYRp7svnD;
        }

        /// <summary>
        /// Every address-valued setting in this class goes through here. The five arguments are
        /// forwarded unchanged to RegisterMapper.y5RLu2wKKn, and its result is returned as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveValue(object value, object arg1, object arg2, object arg3, object arg4)
        {
            return RegisterAddressing.RegisterMapper.y5RLu2wKKn(value, arg1, arg2, arg3, arg4);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorDataArea(object model)
        {
            return ((DataBlockNormalModel)model).CursorDataArea;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorColor(object model)
        {
            return ((DataBlockNormalModel)model).CursorColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object device)
        {
            return ((ILocalDevice)device).ColorBits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object device)
        {
            return ((ILocalDevice)device).ReverseColor;
        }

        /// <summary>
        /// The string cast accepts null but throws for any colour value that is not a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToColor(object color, int colorBits, bool reverseColor)
        {
            return Torvoto.Presentation.ColorHelper.ToColor((string)color, colorBits, reverseColor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsUseZoom(object model)
        {
            return ((DataBlockNormalModel)model).IsUseZoom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsTwoTouchZoom(object model)
        {
            return ((DataBlockNormalModel)model).IsTwoTouchZoom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsRegisterControlZoom(object model)
        {
            return ((DataBlockNormalModel)model).IsRegisterControlZoom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadRegisterControlZoom(object model)
        {
            return ((DataBlockNormalModel)model).RegisterControlZoom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsStopControl(object model)
        {
            return ((DataBlockNormalModel)model).IsStopControl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadStopControl(object model)
        {
            return ((DataBlockNormalModel)model).StopControl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadIsClearControl(object model)
        {
            return ((DataBlockNormalModel)model).IsClearControl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadClearControl(object model)
        {
            return ((DataBlockNormalModel)model).ClearControl;
        }
    }
}
