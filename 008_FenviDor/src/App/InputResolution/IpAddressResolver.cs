/*
 * Turns an IP address input model into a BitfieldRegister, either from a fixed address string or
 * through a variable binding.
 */
using Addressing;
using Boxing;
using FenviDor.Build.Common;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.IPAddressInput;
using PartLayoutModels;

namespace App.InputResolution
{
    internal static class IpAddressResolver
    {
        public static BitfieldRegister ResolveInputValue(this object input, object context, object scope, object target, object options)
        {
            // A direct cast, so any input that is not an IPAddressInputModel throws
            // InvalidCastException.
            IPAddressInputModel model = (IPAddressInputModel)input;
            // Returned unchanged when the type is neither Fixed nor Variable.
            BitfieldRegister result = new BitfieldRegister();
            IPAddressInputType type = model.Type;

            if (type == IPAddressInputType.Fixed)
            {
                uint ipValue = UsefulExtension.GetIpValue((string)model.Fixed);
                result = (BitfieldRegister)PrimitiveBoxer.MdYFk0RaEu(ipValue);
            }
            else if (type == IPAddressInputType.Variable)
            {
                // Only this branch uses the context, scope, target and options arguments.
                result = (BitfieldRegister)AddressBindingFactory.EydeORtg1x(model.Variable, context, scope, target, options);
            }

            return result;
        }
    }
}
