/*
 * Builds the LampSettings for a lamp graphic, or null when the graphic is not used as a lamp.
 * BuildLampSettings takes the lamp model as a and a BuildContext as b. The small getters each cast
 * their argument and read one member, reaching through the context's service locator for the local
 * device and for the inputs of the address mapping. Flags, address, flicker frequency and color
 * are filled in that order. The color value depends on the local device's color bits and reverse
 * setting.
 */
using System;
using System.Resources;
using FenviDor;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Device;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using Caliburn.Micro;
using ServiceAccess;

internal static class LampSettingsMapper
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static LampSettings BuildLampSettings(this object a,object b)
    {
        // ret stays null unless the lamp branch runs, and that is the only way this method returns
        // null.
        LampSettings ret = null;
        if (IsUseAsLamp(a))
        {
            // The device is resolved before any flag is checked, so it is fetched even when color
            // change is off. GetWidth returns the locator's TagStore, which ResolveLocalDevice
            // casts to IReadonlyDeviceService before calling GetLocalDevice.
            FenviDor.Hmi.Device.ILocalDevice localDevice = (FenviDor.Hmi.Device.ILocalDevice) ResolveLocalDevice(GetWidth(GetServices(b)));
            ret = new LampSettings();

            // Bit 0x01 marks flicker and bit 0x02 marks color change, so a lamp with both set gets
            // Flags 0x03.
            ret.Flags = 0;
            if(IsFlicker(a))
                ret.Flags |= 0x01;
            if(IsChangeColor(a))
                ret.Flags |= 0x02;
            // The address comes from the lamp's control address, mapped through
            // AddressMapper.MapAddress together with the locator's ScreenStore, TagStore,
            // AddressLabelService and ReportStore, in that order.
            ret.Address = ComputeLampRegion(GetControlAddress(a), GetLeft(GetServices(b)), GetWidth(GetServices(b)), GetTop(GetServices(b)), GetHeight(GetServices(b)));
            // Convert.ToUInt32 throws OverflowException for a negative Frequency. When flicker is
            // off the result is 0 and Frequency is never read.
            ret.FlickerFrequency = (uint)(IsFlicker(a) ? ConvertToUInt(GetFrequency(a)) : 0x00);
            // Without color change the lamp still gets an empty CursorColorInfo rather than null,
            // and the model's Color is not read.
            ret.ColorInfo = IsChangeColor(a)
                                 ? new CursorColorInfo()
                                       {
                                           Color = ToColorValue(GetColor(a), GetColorBits(localDevice), IsReverseColor(localDevice)),
                                       }
                                 : new CursorColorInfo();
            // ColorSettings is always a new default instance, and nothing from the model sets it.
            ret.ColorSettings = new ColorSettings();
        }
        return ret;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsUseAsLamp(object a)
    {
        return ((FenviDor.Hmi.Models.Components.Graphicses.Lamp.LampForUnClosedGraphModel) a).UseAsLamp;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetServices(object a)
    {
        // Requires a to be a BuildContext. Each call reads Services again; the result is not
        // cached.
        return ((BuildContext) a).Services;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetWidth(object a)
    {
        return ((ServiceLocator) a).TagStore;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ResolveLocalDevice(object a)
    {
        return ((FenviDor.Hmi.Device.IReadonlyDeviceService) a).GetLocalDevice();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsFlicker(object a)
    {
        return ((FenviDor.Hmi.Models.Components.Graphicses.Lamp.LampForUnClosedGraphModel) a).IsFlicker;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsChangeColor(object a)
    {
        return ((FenviDor.Hmi.Models.Components.Graphicses.Lamp.LampForUnClosedGraphModel) a).IsChangeColor;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetControlAddress(object a)
    {
        return ((FenviDor.Hmi.Models.Components.Graphicses.Lamp.LampForUnClosedGraphModel) a).ControlAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetLeft(object a)
    {
        return ((ServiceLocator) a).ScreenStore;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTop(object a)
    {
        return ((ServiceLocator) a).AddressLabelService;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetHeight(object a)
    {
        return ((ServiceLocator) a).ReportStore;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ComputeLampRegion(object a,object b,object c,object e,object f)
    {
        return DeviceRegisterMapping.AddressMapper.MapAddress(a,b,c,e,f);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetFrequency(object a)
    {
        return ((FenviDor.Hmi.Models.Components.Graphicses.Lamp.LampForUnClosedGraphModel) a).Frequency;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint ConvertToUInt(int a)
    {
        return Convert.ToUInt32(a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetColor(object a)
    {
        return ((FenviDor.Hmi.Models.Components.Graphicses.Lamp.LampForUnClosedGraphModel) a).Color;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetColorBits(object a)
    {
        return ((FenviDor.Hmi.Device.ILocalDevice) a).ColorBits;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsReverseColor(object a)
    {
        return ((FenviDor.Hmi.Device.ILocalDevice) a).ReverseColor;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint ToColorValue(object a,int b,bool c)
    {
        // The model color is cast to string, so a Color value of another type throws
        // InvalidCastException before ColorHelper.ToColor runs.
        return Torvoto.Presentation.ColorHelper.ToColor((string) a, b, c);
    }
}
