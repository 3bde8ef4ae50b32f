/*
 * Turns a closed-graph lamp model into render-state objects for the local device. CreateLampState
 * builds one LampState from the lamp's flicker, colour-change and fill settings, and
 * BuildLampColorItems builds one colour item per address/value/colour entry. Both pull the app
 * services out of the context object and fetch the local device from the device service, so
 * colours match its colour depth and reverse-colour setting. They also pass the channel, device,
 * address-label and license services to BindingFactory to make the address binding. The getters
 * cast their object arguments to concrete model or service types, so an argument of the wrong type
 * fails with InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;
using BuildContexts;
using ColorFactories;
using Torvoto.Presentation;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using ServiceHost;
using StartupServices;
using StyleEffects;
namespace Hmi.LampStates
{
    internal static class LampStateHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LampState CreateLampState(this object lamp, object context)
        {
            // A lamp with UseAsLamp off yields null before any service or device lookup, so
            // callers must handle a null state.
            if (!GetUseAsLamp(lamp))
                return null;
            // The device is fetched once and reused for both the main colour and the fill colour,
            // so both conversions use the same colour depth and reverse setting.
            var device = (ILocalDevice)GetLocalDevice3(GetSecondaryValue(GetServices(context)));
            var state = new LampState();
            // Flag bits combine by OR: a flickering lamp with fill in use but no colour change
            // ends with Flags 1 | 4 = 5.
            if (GetIsFlicker(lamp))
                state.Flags |= 1u;
            if (GetIsChangeColor(lamp))
                state.Flags |= 2u;
            if (GetUseFill(GetFill(lamp)))
                state.Flags |= 4u;
            // The control binding is built from ControlAddress and the four services; GetServices
            // is called again for each argument, which casts the context each time but yields the
            // same services object.
            state.ControlBinding = InvokeLampAction(GetControlAddress(lamp),
                                                    GetMosValue(GetServices(context)),
                                                    GetSecondaryValue(GetServices(context)),
                                                    GetQ1Value(GetServices(context)),
                                                    GetW0Value(GetServices(context)));
            // Frequency is copied only when flicker is on and is otherwise 0; Convert.ToUInt32
            // throws OverflowException if the model's Frequency is negative.
            state.Frequency = GetIsFlicker(lamp) ? ToUInt32(GetFrequency(lamp)) : 0u;
            // Without colour change the colour is a default ColorValue; otherwise the lamp's
            // colour string is converted with the device's colour depth and reverse flag, and a
            // Color that is not a string fails the cast inside ToColor.
            state.Color = GetIsChangeColor(lamp)
                ? new ColorValue { Value = ToColor(GetColor(lamp), GetColorBits(device), GetReverseColor(device)) }
                : new ColorValue();
            // FillColor is built from the fill model whatever UseFill says; the UseFill setting is
            // recorded here only through the bit set in Flags.
            state.FillColor = LampValueBuilder.Build(GetFill(lamp),
                                                     GetColorBits(device),
                                                     GetReverseColor(device),
                                                     null);
            return state;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LampColorList BuildLampColorItems(this object lamp, object context, FenviDor.Hmi.DataType dataType = FenviDor.Hmi.DataType.None)
        {
            var device = (ILocalDevice)GetLocalDevice3(GetSecondaryValue(GetServices(context)));
            var list = new LampColorList();
            foreach (var item in ((LampForClosedGraphModel)lamp).AddressValueColors)
            {
                // Each entry's ValueColor is converted three times with the same inputs, so Color,
                // Foreground and Background carry the same value; every item binds to the same
                // ControlWordAddress and differs only in its AddressValue, converted with dataType
                // (None by default).
                var itemState = new ColorItemState
                {
                    Color = new ColorValue { Value = ToColor(GetValueColor(item), GetColorBits(device), GetReverseColor(device)) },
                    Style = new ColorPair { Foreground = ToColor(GetValueColor(item), GetColorBits(device), GetReverseColor(device)),
                                            Background = ToColor(GetValueColor(item), GetColorBits(device), GetReverseColor(device)) },
                    Binding = new ColorBinding { Address = InvokeLampAction(GetControlWordAddress(lamp),
                                                                            GetMosValue(GetServices(context)),
                                                                            GetSecondaryValue(GetServices(context)),
                                                                            GetQ1Value(GetServices(context)),
                                                                            GetW0Value(GetServices(context))),
                                                 Value = ConvertDataValue(dataType, GetAddressValue(item)) }
                };
                // The casts assume Binding and Style still hold the ColorBinding and ColorPair
                // assigned just above; the fixed arguments set bit fields in each Flags value
                // through BitHelper.
                Torvoto.BitHelper.SetBits(ref ((ColorBinding)itemState.Binding).Flags, 8, 4, 5);
                Torvoto.BitHelper.SetBits(ref ((ColorPair)itemState.Style).Flags, 0, 4, 1);
                Torvoto.BitHelper.SetBitOn(ref itemState.Flags, 2);
                list.GetItems().Add(itemState);
            }
            return list;
        }
        /// <summary>
        /// Runs Bootstrap.Run2 once, before the first use of any member of this class; if it
        /// throws, the runtime raises TypeInitializationException and the class stays unusable for
        /// the rest of the process.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LampStateHelper()
        {
            InitializeLibrary();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseAsLamp(object lamp)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)lamp).UseAsLamp;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContexts.ServiceContainer)context).Services;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondaryValue(object services)
        {
            return ((ServiceHost.AppServices)services).DeviceService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalDevice3(object deviceService)
        {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService).GetLocalDevice();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsFlicker(object lamp)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)lamp).IsFlicker;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsChangeColor(object lamp)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)lamp).IsChangeColor;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFill(object lamp)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)lamp).Fill;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseFill(object fill)
        {
            return ((FenviDor.Hmi.Models.Components.GraphicsFillModel)fill).UseFill;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlAddress(object lamp)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)lamp).ControlAddress;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMosValue(object services)
        {
            return ((ServiceHost.AppServices)services).ChannelService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetQ1Value(object services)
        {
            return ((ServiceHost.AppServices)services).AddressLabelService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetW0Value(object services)
        {
            return ((ServiceHost.AppServices)services).LicenseService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeLampAction(object address, object channelService, object deviceService, object addressLabelService, object licenseService)
        {
            return ColorFactories.BindingFactory.Create(address, channelService, deviceService, addressLabelService, licenseService);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetFrequency(object lamp)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)lamp).Frequency;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToUInt32(int value)
        {
            return System.Convert.ToUInt32(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColor(object lamp)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)lamp).Color;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)device).ColorBits;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice)device).ReverseColor;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToColor(object color, int colorBits, bool reverseColor)
        {
            return global::Torvoto.Presentation.ColorHelper.ToColor((string)color, colorBits, reverseColor);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetValueColor(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampAddressValueColorItemModel)item).ValueColor;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlWordAddress(object lamp)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampForClosedGraphModel)lamp).ControlWordAddress;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddressValue(object item)
        {
            return ((FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph.LampAddressValueColorItemModel)item).AddressValue;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertDataValue(FenviDor.Hmi.DataType dataType, object value)
        {
            return ValueConverter.Convert(dataType, value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeLibrary()
        {
            StartupServices.Bootstrap.Run2();
        }
    } // class LampStateHelper
}
// namespace Hmi.LampStates
