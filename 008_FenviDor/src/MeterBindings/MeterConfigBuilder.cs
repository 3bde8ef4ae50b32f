/*
 * Builds the needle settings of a meter from its scale-and-mark model, using the color depth and
 * color-reversal flag of the local device. CreateMeterSettings first walks from the build context
 * to its services, then to the device service and its local device, and fetches that device once.
 * Every color is then resolved against that device. Geometry values are rounded to integers, and
 * the needle color and the needle-axis color each fill one ColorSettings and one FieldSection.
 */
namespace MeterBindings
{
    internal static class MeterConfigBuilder
    {
        public static MeterSettings CreateMeterSettings(this object model, object context)
        {
            // The device is fetched once before the initializer, so all six color conversions
            // below use the same device. Each hop casts its argument and throws
            // InvalidCastException on an unexpected type.
            FenviDor.Hmi.Device.ILocalDevice localDevice = (FenviDor.Hmi.Device.ILocalDevice) GetLocalDevice2 (GetDeviceContextHandle (GetServices (context)));
            // NeedleStyle is cast to uint, and in the default unchecked context a negative style
            // wraps: for example, -1 becomes 4294967295. Each color is converted again for every
            // field it fills, so the needle color and the axis color are each resolved three times
            // with identical arguments. ThirdField and SecondField of each FieldSection get the
            // same conversion as the K8hQlSpT3J value beside them.
            return new MeterSettings() {tGFbiDF9rR = (uint) GetNeedleStyle (model), XEVbgjByHT = RoundToInt (GetNeedleWidth (model)), wuebHexe3j = RoundToInt (GetNeedleLength (model)), b5Hb5Cnc4P = RoundToInt (GetNeedleAxisRadius (model)), oLfbSL00pY = new ColorSettings() {liLQTDv1UI = 1, HmNQ4u1hyv = 1, K8hQlSpT3J = ResolveColor (GetNeedleColor (model), GetColorBits (localDevice), IsReverseColor (localDevice))}, DDhbbUGtfR = new Serialization.Fields.FieldSection() {FirstField = 1u, ThirdField = ResolveColor (GetNeedleColor (model), GetColorBits (localDevice), IsReverseColor (localDevice)), SecondField = ResolveColor (GetNeedleColor (model), GetColorBits (localDevice), IsReverseColor (localDevice))}, oeHboP80bp = new ColorSettings() {liLQTDv1UI = 1, HmNQ4u1hyv = 1, K8hQlSpT3J = ResolveColor (GetNeedleAxisColor (model), GetColorBits (localDevice), IsReverseColor (localDevice))}, xfrb3LpHqU = new Serialization.Fields.FieldSection() {FirstField = 1u, ThirdField = ResolveColor (GetNeedleAxisColor (model), GetColorBits (localDevice), IsReverseColor (localDevice)), SecondField = ResolveColor (GetNeedleAxisColor (model), GetColorBits (localDevice), IsReverseColor (localDevice))}};
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContext) context).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceContextHandle(object services)
        {
            // Returns the container's eOFRmme7yV member, which GetLocalDevice2 then casts to the
            // device service.
            return ((ServiceContainer) services).eOFRmme7yV;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocalDevice2(object deviceService)
        {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService) deviceService).GetLocalDevice ();
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetNeedleStyle(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterScaleAndMarkModel) model).NeedleStyle;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetNeedleWidth(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterScaleAndMarkModel) model).NeedleWidth;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int RoundToInt(double value)
        {
            // Convert.ToInt32 rounds to the nearest integer and sends halves to the even
            // neighbour: 2.5 gives 2, 3.5 gives 4, and -1.5 gives -2. Values outside the int range
            // throw OverflowException.
            return System.Convert.ToInt32 (value);
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetNeedleLength(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterScaleAndMarkModel) model).NeedleLength;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetNeedleAxisRadius(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterScaleAndMarkModel) model).NeedleAxisRadius;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNeedleColor(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterScaleAndMarkModel) model).NeedleColor;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object device)
        {
            // This color depth goes to ToColor together with ReverseColor, and both are read from
            // the same local device for each conversion.
            return ((FenviDor.Hmi.Device.ILocalDevice) device).ColorBits;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsReverseColor(object device)
        {
            return ((FenviDor.Hmi.Device.ILocalDevice) device).ReverseColor;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ResolveColor(object color, int colorBits, bool reverseColor)
        {
            // The (string) cast throws InvalidCastException if the model's color is a non-string
            // object. The uint comes from ToColor using the device's color bits and reverse flag.
            return Torvoto.Presentation.ColorHelper.ToColor ((string) color, colorBits, reverseColor);
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNeedleAxisColor(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterScaleAndMarkModel) model).NeedleAxisColor;
        }
    }
}
