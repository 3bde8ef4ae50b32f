using System;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using DeviceTagAccess;
using VariableTags;
using IAddressInfo = AddressInfos.IAddressInfo;
using RegisterTables;

namespace AddressCompiler
{
    /// <summary>
    /// The members of RegisterCompiler that its callers use: they hand an address, the build's register table
    /// (HmiServiceContainer.RegisterTableService(), as PortModelExtensions passes it) and the device, label, device-tag
    /// and variable-tag services, in the order CreateVarFromAddress takes them.
    /// </summary>
    internal static partial class RegisterCompiler
    {
        /// <summary>
        /// The variable of an address, its register id taken from the register table; o as in <see cref="tLFZMMXjVV"/>.
        /// </summary>
        public static Var BuildAddressValue(this object a, object b, object c, object f, object g, object i, bool o = false)
        {
            return tLFZMMXjVV(a, b, c, f, g, i, o);
        }

        /// <summary>
        /// As <see cref="BuildAddressValue"/>, o passed on as CreateVarFromAddress's last argument (the callers pass false,
        /// as FormulaRecipeBuilder does to CreateVarFromAddress). An address of the newer form (INewAddress: the media
        /// player's, the VNC viewer's, the file browser's output) is built as ImportFileBuilder builds one.
        /// </summary>
        public static Var tLFZMMXjVV(this object a, object b, object c, object f, object g, object i, bool o)
        {
            if (a is INewAddress)
                return CreateVarForNewAddress(a, new Func<IAddressInfo, int>(((IRegisterTable)b).IndexOf), c, f, g, i);
            return CreateVarFromAddress(a, new Func<IAddressInfo, int>(((IRegisterTable)b).IndexOf), c, f, g, i, o);
        }

        /// <summary>
        /// The variable of an address read as a combination of <paramref name="bitCount"/> bits of kind <paramref name="d"/>
        /// (IndicatorBuildHelpers' combined states): as CreateVarForNewAddress, its view model built with combine on.
        /// </summary>
        public static Var CompileCombinedVar(this object a, object b, object c, object f, object g, object i, MultiBitCombineDataType d, int bitCount)
        {
            bool o;
            return BuildVar(new AddressViews.AddressViewModel((INewAddress)a, (IReadonlyDeviceService)c,
                (IReadonlyAddressLabelService)f, (IDeviceTagService)g,
                (IVariableTagService)i, out o, true, d, bitCount, false),
                new Func<IAddressInfo, int>(((IRegisterTable)b).IndexOf), f, i, o);
        }
    }
}
