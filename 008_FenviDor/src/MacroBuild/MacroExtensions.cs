/*
 * Converts macro models into MacInf and MacPrm build records. ToMacroInf copies only the unique
 * id. ToMacroPrm copies the id and the binary's file name, then walks the model's address list,
 * numbering each address and resolving it into a register entry through the address compiler. Most
 * of the internal helpers cast an object argument to one concrete type and read or write one
 * property, so passing the wrong type fails with InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Macro;

namespace MacroBuild
{
    static class MacroExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MacInf ToMacroInf(this object a)
        {
            // Only Id is set, and a must be a MacroInfo, because GetMacroInfoId casts it.
            var b = new MacInf();
            SetMacInfId(b, GetMacroInfoId(a));
            return b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MacPrm ToMacroPrm(this object a, object b, object c, object f, object g, object i, object o)
        {
            var p = new MacPrm();
            SetMacPrmId(p, GetMacroModelId(a));
            // b must implement IMacroService. The record stores the binary's file name without
            // its extension.
            SetMacPrmFileName(p, GetFileNameWithoutExtension2(((Macros.IMacroService)b).GetWin32BinaryFileName((MacroModel)a)));

            // Running counter for address numbering. It is incremented before use, so the first
            // address gets index 1, and three addresses get 1, 2 and 3.
            var t = 0;
            foreach (MacroAddressModel x in ((MacroModel)a).AddressCollection)
            {
                // The index is written back onto the model's address, so the source model changes
                // as a side effect. The register entry below reads the same index back as its key.
                SetAddressIndex(x, t = t + 1);
                var y = GetAddressType(x);

                // Bit and word addresses differ only in which address property is resolved. The
                // arguments c, f, g, i and o pass through unchanged to the resolver.
                if (y == AddressType.Bit)
                {
                    ((LibFrm<Var>)GetRegisters(p)).Items.Add(new LibFrmItem<Var>((uint)GetAddressIndex(x), (Var)ResolveVar(GetBitAddress(x), c, f, g, i, o)));
                }
                else if (y == AddressType.Word)
                {
                    ((LibFrm<Var>)GetRegisters(p)).Items.Add(new LibFrmItem<Var>((uint)GetAddressIndex(x), (Var)ResolveVar(GetWordAddress(x), c, f, g, i, o)));
                }
                else
                {
                    // Any other address type aborts the whole conversion. Entries already added
                    // stay in p, but p is never returned.
                    throw new NotSupportedException();
                }
            }
            return p;
        }

        internal static Guid GetMacroInfoId(object a)
        {
            return ((MacroInfo)a).UniqueId;
        }

        internal static void SetMacInfId(object a, Guid b)
        {
            ((MacInf)a).Id = b;
        }

        internal static Guid GetMacroModelId(object a)
        {
            return ((MacroModel)a).UniqueId;
        }

        internal static void SetMacPrmId(object a, Guid b)
        {
            ((MacPrm)a).Id = b;
        }

        internal static object GetFileNameWithoutExtension2(object a)
        {
            return ((FileName)a).GetFileNameWithoutExtension();
        }

        internal static void SetMacPrmFileName(object a, object b)
        {
            ((MacPrm)a).FileName = (string)b;
        }

        internal static void SetAddressIndex(object a, int b)
        {
            ((MacroAddressModel)a).AddressIndex = b;
        }

        internal static AddressType GetAddressType(object a)
        {
            return ((MacroAddressModel)a).AddressType;
        }

        internal static object GetRegisters(object a)
        {
            return ((MacPrm)a).Registers;
        }

        internal static int GetAddressIndex(object a)
        {
            return ((MacroAddressModel)a).AddressIndex;
        }

        internal static object GetBitAddress(object a)
        {
            return ((MacroAddressModel)a).BitAddress;
        }

        internal static object ResolveVar(object a, object b, object c, object f, object g, object i)
        {
            return AddressCompiler.RegisterCompiler.BuildAddressValue(a, b, c, f, g, i);
        }

        internal static object GetWordAddress(object a)
        {
            return ((MacroAddressModel)a).WordAddress;
        }
    }
}
