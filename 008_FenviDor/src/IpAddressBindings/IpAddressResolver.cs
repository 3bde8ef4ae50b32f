/*
 * Turns an IP address input model into an address value record, choosing the source by the model's
 * input type. A fixed address goes from the model's text through ParseIpAddress into a uint and
 * then through ToIpAddressValue into a record. A variable address is handed, together with the
 * four extra arguments, to ReadVariable. Each helper casts its object argument to the concrete
 * model type, so an argument of the wrong type throws InvalidCastException.
 */
namespace IpAddressBindings
{
    internal static class IpAddressResolver
    {
        public static Records.AddressValues.AddressValueRecord ResolveIpAddress(this object model, object arg1, object arg2, object arg3, object arg4)
        {
            // This freshly constructed, unfilled record is what the caller gets back when the
            // input type is neither Fixed nor Variable.
            Records.AddressValues.AddressValueRecord result = new Records.AddressValues.AddressValueRecord ();
            FenviDor.Hmi.IPAddressInputType inputType = GetInputType (model);
            if (inputType == FenviDor.Hmi.IPAddressInputType.Fixed)
            {
                result = (Records.AddressValues.AddressValueRecord) ToIpAddressValue (ParseIpAddress (GetFixedValue (model)));
            }
            else if (inputType == FenviDor.Hmi.IPAddressInputType.Variable)
            {
                // arg1 to arg4 are passed along untouched, and this method never reads them
                // itself.
                result = (Records.AddressValues.AddressValueRecord) ReadVariable (GetVariable (model), arg1, arg2, arg3, arg4);
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.IPAddressInputType GetInputType(object model)
        {
            return ((FenviDor.Hmi.Models.IPAddressInput.IPAddressInputModel) model).Type;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFixedValue(object model)
        {
            return ((FenviDor.Hmi.Models.IPAddressInput.IPAddressInputModel) model).Fixed;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ParseIpAddress(object address)
        {
            // The (string) cast throws if Fixed holds a non-string object, and GetIpValue then
            // converts the text to its numeric form.
            return FenviDor.Build.Common.UsefulExtension.GetIpValue ((string) address);
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToIpAddressValue(uint value)
        {
            return AddressFactory.JfIK6WLGBt (value);
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVariable(object model)
        {
            return ((FenviDor.Hmi.Models.IPAddressInput.IPAddressInputModel) model).Variable;
        }

        [System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadVariable(object variable, object arg1, object arg2, object arg3, object arg4)
        {
            return RegisterAddressing.RegisterMapper.y5RLu2wKKn (variable, arg1, arg2, arg3, arg4);
        }
    }
}
