/*
 * Builds the cursor settings of an XYChartNormalModel. BuildCursorSettings returns null unless
 * UseCursor is set. Otherwise it reads the local device from the Rgf1MADah6 service of the
 * BuildContext's ServiceContainer. It then creates bindings for the cursor visibility and
 * coordinate addresses through AddressBindingFactory.EydeORtg1x, and converts the cursor color
 * string to a device color using the device's ColorBits and ReverseColor. Each helper casts its
 * argument and reads one member.
 */
namespace Hmi.CursorBindings {
    using System.Runtime.CompilerServices;
    
    
    internal static class CursorBindingExtensions {
        
        /// <summary>
        /// Callers must handle a null result, which stands for a chart without a cursor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static mSAFTb5mtyJwePyiVYm.hkCLC25yx7O2g8s7wZV 
 BuildCursorSettings(this object model, object context) {
            mSAFTb5mtyJwePyiVYm.hkCLC25yx7O2g8s7wZV settings;
            FenviDor.Hmi.Device.ILocalDevice device;
            // The check comes before any service lookup, so a chart without a cursor never touches
            // the context's services.
            if (!IsCursorUsed(model)) {
                return null;
            }
            // The Rgf1MADah6 service must implement IReadonlyDeviceService, and the device it
            // returns must be an ILocalDevice, or the casts throw.
            device = ((FenviDor.Hmi.Device.ILocalDevice)(GetLocalDeviceOf(GetDeviceService(GetCursorServices(context)))));
            settings = new mSAFTb5mtyJwePyiVYm.hkCLC25yx7O2g8s7wZV();
            // Both bindings get the same service values and differ only in the model address:
            // visibility here and coordinate next.
            settings.cG49j2qqa2 = CreateCursorBinding(GetCursorVisibilityAddress(model), GetPrimaryAddress(GetCursorServices(context)), GetDeviceService(GetCursorServices(context)), GetSecondaryAddress(GetCursorServices(context)), GetTertiaryAddress(GetCursorServices(context)));
            settings.vor9cD2sBb = CreateCursorBinding(GetCursorCoordinateAddress(model), GetPrimaryAddress(GetCursorServices(context)), GetDeviceService(GetCursorServices(context)), GetSecondaryAddress(GetCursorServices(context)), GetTertiaryAddress(GetCursorServices(context)));
            // The color depends on the device, so the same CursorColor string can give different
            // values on devices with other ColorBits or ReverseColor.
            settings.Tyd9v3208I = new AkuqNl5V1wuJxOJA6Vv.ComponentOptions { PsTkec0Te6 = ToDeviceColor(GetCursorColor(model), GetColorBits(device), IsReverseColor(device)), NNnkPhIpIF = 1, cNGktCmldS = 1, };
            return settings;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCursorUsed(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalModel)(model)).UseCursor;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorServices(object context) {
            return ((BuildContextModels.BuildContext)(context)).Services;
        }
        
        /// <summary>
        /// Reads the same Rgf1MADah6 member that the browse-mode code passes as its third binding
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeviceService(object services) {
            return ((BindingSourceModels.ServiceContainer)(services)).Rgf1MADah6;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalDeviceOf(object deviceService) {
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)(deviceService)).GetLocalDevice();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorVisibilityAddress(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalModel)(model)).CursorVisibilityAddress;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrimaryAddress(object services) {
            return ((BindingSourceModels.ServiceContainer)(services)).O5N1rFN8Pw;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSecondaryAddress(object services) {
            return ((BindingSourceModels.ServiceContainer)(services)).Y6i1DgRi6H;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTertiaryAddress(object services) {
            return ((BindingSourceModels.ServiceContainer)(services)).MR01u5XruZ;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateCursorBinding(object address, object primary, object deviceService, object secondary, object tertiary) {
            return Addressing.AddressBindingFactory.EydeORtg1x(address, primary, deviceService, secondary, tertiary);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorCoordinateAddress(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalModel)(model)).CursorCoordinateAddress;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCursorColor(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYChartNormalModel)(model)).CursorColor;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object device) {
            return ((FenviDor.Hmi.Device.ILocalDevice)(device)).ColorBits;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsReverseColor(object device) {
            return ((FenviDor.Hmi.Device.ILocalDevice)(device)).ReverseColor;
        }
        
        /// <summary>
        /// The color must be a string or null; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToDeviceColor(object color, int colorBits, bool reverseColor) {
            return Torvoto.Presentation.ColorHelper.ToColor((string)color, colorBits, reverseColor);
        }
    }
}
