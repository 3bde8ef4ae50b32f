/*
 * Turns macro data into the build structures the compiler emits. ToMacInf copies a macro's unique
 * id into a new MacInf, and ToMacPrm builds a MacPrm from a MacroModel. The MacPrm gets the
 * model's id and a file name from the macro service, plus one register entry per address in the
 * model. The register values come from AddressCompiler.RegisterCompiler, and the five trailing
 * ToMacPrm arguments are passed to it unchanged. The small internal helpers each cast an object
 * argument to its concrete model or struct type, so a wrong argument type fails with
 * InvalidCastException.
 */
using System;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Macro;

namespace MacroBuild
{
    static class MacroMapping
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining the method. The attribute binds to ToMacInf, the
        /// next method declaration, even though a region directive sits between them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        #region Converters

		/// <summary>
		/// Converts <see cref="FenviDor.Macro.MacroInfo"/> to MacInf object.
		/// </summary>
		public static FenviDor.Build.Common.Structs.MacInf ToMacInf(this object a)
		{
			// Only the id is carried over; the other MacInf members keep whatever the struct's
			// constructor leaves. The argument must be a FenviDor.Macro.MacroInfo.
			FenviDor.Build.Common.Structs.MacInf b = new FenviDor.Build.Common.Structs.MacInf();
            SetMacInfoId(b, GetMacroInfoId(a));
			return b;
		}

        /// <summary>
        /// This attribute binds to ToMacPrm in the same way.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

		/// <summary>
		/// Converts MacroModel to MacPrm object.
		/// </summary>
		public static FenviDor.Build.Common.Structs.MacPrm ToMacPrm(this object a, object b, object c, object f, object g, object i, object o)//this MacroModel
		{
			FenviDor.Build.Common.Structs.MacPrm p;

			{
				// Argument a must be a MacroModel and b an IMacroService, because both are cast
				// directly below.
				FenviDor.Build.Common.Structs.MacPrm @do = new FenviDor.Build.Common.Structs.MacPrm();
				SetMacPrmId(@do, GetMacroModelId(a));
				// The service supplies the Win32 binary file name for this model, and
				// GetBaseFileName strips the extension before it is stored.
				SetMacPrmFileName(@do, GetBaseFileName(((Macros.IMacroService)b).GetWin32BinaryFileName((FenviDor.Hmi.Models.Macro.MacroModel)a)));
				p = @do;
			}

            // This counter numbers the addresses from 1, since it is incremented before use. A
            // model with three addresses gets indices 1, 2 and 3.
            int t = 0;

			foreach( var x in ((FenviDor.Hmi.Models.Macro.MacroModel)a).AddressCollection)
			{
                // The index is written back onto the address model itself and then read again as
                // the register key. This happens before the type check, so an unsupported address
                // is still renumbered before the exception.
                SetAddressIndex(x, t = t + 1);
                FenviDor.Hmi.Address.AddressType y = GetAddressType(x);

                switch (y)
                {
                    case AddressType.Bit:
                        ((FenviDor.Build.Common.LibFrm<FenviDor.Build.Common.Structs.Var>)GetRegisters(p)).Items.Add(new FenviDor.Build.Common.LibFrmItem<FenviDor.Build.Common.Structs.Var>((uint)GetAddressIndex(x), (FenviDor.Build.Common.Structs.Var)CreateVar(GetBitAddress(x), c, f, g, i, o)));
                        continue;
                    case AddressType.Word:
                        ((FenviDor.Build.Common.LibFrm<FenviDor.Build.Common.Structs.Var>)GetRegisters(p)).Items.Add(new FenviDor.Build.Common.LibFrmItem<FenviDor.Build.Common.Structs.Var>((uint)GetAddressIndex(x), (FenviDor.Build.Common.Structs.Var)CreateVar(GetWordAddress(x), c, f, g, i, o)));
                        continue;
                    default:
                        // Any address type other than Bit or Word ends the conversion. The partly
                        // filled MacPrm is dropped, but earlier addresses keep their new indices.
                        throw new NotSupportedException();
                }
			}

			return p;

		}

		#endregion

        internal static Guid GetMacroInfoId(object a)
        {
            return ((FenviDor.Macro.MacroInfo)a).UniqueId;
        }

        internal static void SetMacInfoId(object a, Guid b)
        {
            ((FenviDor.Build.Common.Structs.MacInf)a).Id = b;
        }

        internal static Guid GetMacroModelId(object a)
        {
            return ((FenviDor.Hmi.Models.Macro.MacroModel)a).UniqueId;
        }

        internal static void SetMacPrmId(object a, Guid b)
        {
            ((FenviDor.Build.Common.Structs.MacPrm)a).Id = b;
        }

        internal static object GetBaseFileName(object a)
        {
            // The macro service's result must be a Torvoto.FileName.
            return ((Torvoto.FileName)a).GetFileNameWithoutExtension();
        }

        internal static void SetMacPrmFileName(object a, object b)
        {
            ((FenviDor.Build.Common.Structs.MacPrm)a).FileName = (string)b;
        }

        internal static void SetAddressIndex(object a, int b)
        {
            ((FenviDor.Hmi.Models.Macro.MacroAddressModel)a).AddressIndex = b;
        }

        internal static FenviDor.Hmi.Address.AddressType GetAddressType(object a)
        {
            return ((FenviDor.Hmi.Models.Macro.MacroAddressModel)a).AddressType;
        }

        internal static object GetRegisters(object a)
        {
            return ((FenviDor.Build.Common.Structs.MacPrm)a).Registers;
        }

        internal static int GetAddressIndex(object a)
        {
            return ((FenviDor.Hmi.Models.Macro.MacroAddressModel)a).AddressIndex;
        }

        internal static object GetBitAddress(object a)
        {
            return ((FenviDor.Hmi.Models.Macro.MacroAddressModel)a).BitAddress;
        }

        internal static object CreateVar(object a, object b, object c, object f, object g, object i)
        {
            // The first argument is the bit or word address. The remaining five are passed through
            // in the same order ToMacPrm received them.
            return AddressCompiler.RegisterCompiler.BuildAddressValue(a, b, c, f, g, i);
        }

        internal static object GetWordAddress(object a)
        {
            return ((FenviDor.Hmi.Models.Macro.MacroAddressModel)a).WordAddress;
        }
    }
}
