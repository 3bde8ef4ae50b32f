/*
 * Builds Oper values for six operation kinds from a source object and a build context. Every
 * method pulls the service container out of the context, passes the source and six of its services
 * to RegisterCompiler.BuildAddressValue with a final false argument, and stores the result in _obj
 * beside a kind code in _flag. The codes run from 1 to 6, one per method, so _flag tells which
 * factory made the Oper. The property and expression variants also carry a numeric argument in the
 * first _prm slot.
 */
using AddressCompiler;
using BuildContexts;
using BuildServices;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using System.Runtime.CompilerServices;

namespace OperationBuilders
{

    internal static class OperFactory
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Oper ConvertOperCreate(object source, object context)
        {
            HmiServiceContainer services = GetServices(context);
            // Kind code 2 with no parameter; the address value is built from the same arguments in
            // all six factories, so only _flag and _prm differ between them.
            return new Oper
            {
                _flag = 2,
                _obj = RegisterCompiler.BuildAddressValue(source, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Oper ConvertOperExpression(object source, double value, object context)
        {
            HmiServiceContainer services = GetServices(context);
            Oper oper = new Oper
            {
                _flag = 6,
                _obj = RegisterCompiler.BuildAddressValue(source, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false)
            };

            // The double is cast to uint before conversion, so the fractional part is dropped
            // toward zero: a value of 3.7 is stored as 3.
            oper._prm[0] = VarFactory.UIntToVar((uint)value);

            return oper;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Oper ConvertOperMethod(object source, object context)
        {
            HmiServiceContainer services = GetServices(context);
            return new Oper
            {
                _flag = 1,
                _obj = RegisterCompiler.BuildAddressValue(source, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Oper ConvertOperProperty(object source, double value, object context)
        {
            HmiServiceContainer services = GetServices(context);
            Oper oper = new Oper
            {
                _flag = 5,
                _obj = RegisterCompiler.BuildAddressValue(source, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false)
            };

            // Same conversion as the expression variant; the two differ only in the kind code set
            // above.
            oper._prm[0] = VarFactory.UIntToVar((uint)value);

            return oper;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Oper ConvertOpenMethod(object source, object context)
        {
            HmiServiceContainer services = GetServices(context);
            return new Oper
            {
                _flag = 4,
                _obj = RegisterCompiler.BuildAddressValue(source, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Oper ConvertOperValueChangedFunction(object source, object context)
        {
            HmiServiceContainer services = GetServices(context);
            return new Oper
            {
                _flag = 3,
                _obj = RegisterCompiler.BuildAddressValue(source, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false)
            };
        }

        /// <summary>
        /// The context must implement IBuildContext. Any other type makes the cast throw
        /// InvalidCastException, and a null context casts to null and then throws
        /// NullReferenceException on the Services access.
        /// </summary>
        private static HmiServiceContainer GetServices(object context)
        {
            return ((IBuildContext)context).Services;
        }

    }

}
