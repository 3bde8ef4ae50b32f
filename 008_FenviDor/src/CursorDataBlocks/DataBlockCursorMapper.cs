/*
 * Builds the cursor, zoom, stop-control and clear-control settings of a data block part from a
 * DataBlockNormalModel and a BuildContext. Each public extension method first reads an enable flag
 * on the model and returns null when it is off. Otherwise it takes the ServiceLocator from the
 * context and hands a model value to AddressMapper.Map, together with the locator's screen store,
 * tag store, address label service and report store, then casts the result to AddressRegister. The
 * internal helpers each cast an object argument to one concrete type and read one member, so an
 * argument of the wrong type throws InvalidCastException at that cast.
 */
namespace CursorDataBlocks
{
	using System.Runtime.CompilerServices;
    using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;
    using ServiceAccess;
    using ofovBd27SUad10T7Cv3;
    using FenviDor.Hmi.Device;
    using nF1FgnxVHoEIwnT2wNb;
    using L6K1gR2y4x32t0H3iG5;
    using pkMuyixn2D8kDtaRiPt;
    using lyI22noo9JAaBVeBdf;
    using DeviceRegisterMapping;
    
    
    internal static class DataBlockCursorMapper
    {
        
        /// <summary>
        /// Returns null when the model's IsUseCursor is false, so a null result means no cursor.
        /// Otherwise both registers and the colour are filled from the same context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CursorSettings CreateCursorSettings(
                    this object model, 
                    object context)
        {
            if (!IsCursorEnabled(model))
            {
                return null;
            }

            object services = GetServices(context);
            // The locator's TagStore serves twice: cast to IReadonlyDeviceService here to reach
            // the local device, and passed as the tag-store argument of every mapping below.
            ILocalDevice localDevice = (ILocalDevice)ResolveLocalDevice(GetDeviceSource(services));

            CursorSettings settings = new CursorSettings();
            // The four helper calls fill ResolveDataValue's parameters in order: GetCursorAddress
            // gives the screen store, GetDeviceSource the tag store, GetCursorLength the address
            // label service and GetCursorOffset the report store.
            settings.Visibility = (AddressRegister)ResolveDataValue(
                GetCursorVisibility(model),
                GetCursorAddress(services),
                GetDeviceSource(services),
                GetCursorLength(services),
                GetCursorOffset(services));
            settings.DataArea = (AddressRegister)ResolveDataValue(
                GetCursorDataArea(model),
                GetCursorAddress(services),
                GetDeviceSource(services),
                GetCursorLength(services),
                GetCursorOffset(services));
            // Only the colour depends on the model and device; Style and Width are fixed at 1. The
            // colour string is converted with the local device's ColorBits and ReverseColor.
            settings.Color =
                new CursorColorInfo
                {
                    Color = ConvertToColor(
                        GetCursorColor(model),
                        GetColorBits(localDevice),
                        GetReverseColor(localDevice)),
                    Style = 1,
                    Width = 1,
                };
            return settings;
        }
        
        /// <summary>
        /// Returns null when IsUseZoom is false. Otherwise Flags gains bit 1 for two-touch zoom and
        /// bit 2 for register-controlled zoom, so with both options on, both bits are set (3 over a
        /// zero start).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZoomSettings CreateZoomSettings(this object model, object context)
        {
            if (!IsZoomEnabled(model))
            {
                return null;
            }

            ZoomSettings zoom = new ZoomSettings();
            if (IsTwoTouchZoomEnabled(model))
            {
                zoom.Flags |= 1u;
            }

            if (IsRegisterZoomEnabled(model))
            {
                // Services are fetched only here, since only register zoom needs an address
                // mapping; without it RegisterZoom is not assigned by this method.
                object services = GetServices(context);
                zoom.Flags |= 2u;
                zoom.RegisterZoom = (AddressRegister)ResolveDataValue(
                    GetRegisterControlZoom(model),
                    GetCursorAddress(services),
                    GetDeviceSource(services),
                    GetCursorLength(services),
                    GetCursorOffset(services));
            }

            return zoom;
        }
        
        /// <summary>
        /// Null unless IsStopControl is set; otherwise StopControl goes through the same mapping as
        /// the cursor registers, with the services read from the context once per argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AddressRegister CreateStopControl(this object model, object context)
        {
            return
				IsStopControlEnabled(model)
						? (AddressRegister)ResolveDataValue(
								GetStopControl(model),
								GetCursorAddress(GetServices(context)),
								GetDeviceSource(GetServices(context)),
								GetCursorLength(GetServices(context)),
								GetCursorOffset(GetServices(context)))
						: null;
        }
		
        /// <summary>
        /// Same shape as CreateStopControl, driven by IsClearControl and ClearControl.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AddressRegister CreateClearControl(
                    this object model, 
                    object context)
        {
            return
				IsClearControlEnabled(model)
						? (AddressRegister)ResolveDataValue(
								GetClearControl(model),
								GetCursorAddress(GetServices(context)),
								GetDeviceSource(GetServices(context)),
								GetCursorLength(GetServices(context)),
								GetCursorOffset(GetServices(context)))
						: null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCursorEnabled(object model)
        {
            // Throws InvalidCastException if model is not a DataBlockNormalModel; the other model
            // helpers use the same cast.
            return ((DataBlockNormalModel)model).IsUseCursor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContext)context).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceSource(object services)
        {
            return ((ServiceLocator)services).TagStore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveLocalDevice(object deviceService)
        {
            // The argument must implement IReadonlyDeviceService; CreateCursorSettings passes the
            // tag store here.
            return ((IReadonlyDeviceService)deviceService).GetLocalDevice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorVisibility(object model)
        {
            return ((DataBlockNormalModel)model).CursorVisibility;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorAddress(object services)
        {
            // Returns the screen store, which CreateCursorSettings and the other builders pass as
            // ResolveDataValue's screenStore argument.
            return ((ServiceLocator)services).ScreenStore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorLength(object services)
        {
            // Returns the address label service, passed as the labelService argument.
            return ((ServiceLocator)services).AddressLabelService;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorOffset(object services)
        {
            // Returns the report store, passed as the reportStore argument.
            return ((ServiceLocator)services).ReportStore;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveDataValue(object value, object screenStore, object tagStore, object labelService, object reportStore)
        {
            // Every register in this class is mapped through this one call, so a change to the
            // mapping arguments affects cursor, zoom, stop and clear alike.
            return AddressMapper.Map(value, screenStore, tagStore, labelService, reportStore);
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
        internal static int GetColorBits(object localDevice)
        {
            return ((ILocalDevice)localDevice).ColorBits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object localDevice)
        {
            return ((ILocalDevice)localDevice).ReverseColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ConvertToColor(object color, int colorBits, bool reverseColor)
        {
            // The model's colour must be a string or null; any other type makes the cast throw.
            return Torvoto.Presentation.ColorHelper.ToColor((string)color, colorBits, reverseColor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsZoomEnabled(object model)
        {
            return ((DataBlockNormalModel)model).IsUseZoom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTwoTouchZoomEnabled(object model)
        {
            return ((DataBlockNormalModel)model).IsTwoTouchZoom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsRegisterZoomEnabled(object model)
        {
            return ((DataBlockNormalModel)model).IsRegisterControlZoom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRegisterControlZoom(object model)
        {
            return ((DataBlockNormalModel)model).RegisterControlZoom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsStopControlEnabled(object model)
        {
            return ((DataBlockNormalModel)model).IsStopControl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStopControl(object model)
        {
            return ((DataBlockNormalModel)model).StopControl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsClearControlEnabled(object model)
        {
            return ((DataBlockNormalModel)model).IsClearControl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetClearControl(object model)
        {
            return ((DataBlockNormalModel)model).ClearControl;
        }
    }
}
