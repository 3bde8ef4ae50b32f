/*
 * Turns an IP address input into a Var, either by converting the fixed IP to an unsigned integer
 * Var or by compiling the variable reference with the supplied services.
 */
using AddressCompiler;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.IPAddressInput;

namespace App.Devices.Variables
{
    internal static class VariableResolver
    {
        public static Var ResolveVar(this object input, object deviceBlock, object projectService, object addressLabelService, object tagLibraryService, object sessionCache)
        {
            // Any input type other than Fixed or Variable returns this default Var unchanged.
            var result = new Var();
            var ipInput = (IPAddressInputModel)input;
            var type = ipInput.Type;

            if (type == IPAddressInputType.Fixed)
                result = VarFactory.UIntToVar(UsefulExtension.GetIpValue(ipInput.Fixed));
            else if (type == IPAddressInputType.Variable)
                result = RegisterCompiler.BuildAddressValue(ipInput.Variable, deviceBlock, projectService, addressLabelService, tagLibraryService, sessionCache);

            return result;
        }
    }
}
