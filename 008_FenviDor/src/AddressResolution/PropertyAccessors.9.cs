/*
 * Predicates that decide whether a formula register refers to a given address: a register matches
 * when its key's Id equals the address's RecipeId and its key's RegisterType is Address.
 * AddressContext2 tests against its own ReadAddress field. AddressContext tests against the read
 * or write address held in obj's NormalData.
 */
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;

namespace AddressResolution
{
    static partial class PropertyAccessors 
    {

        /// <summary>
        /// Matches against its own ReadAddress, so the result depends only on what the caller
        /// assigns to that field before calling IsReadAddressMatch.
        /// </summary>
        sealed class AddressContext2 
        {
            public FenviDor.Hmi.Models.Address.AddressData ReadAddress;

            /// <summary>
            /// NoInlining keeps this predicate a separate method that the JIT does not fold into
            /// its callers.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsReadAddressMatch(FenviDor.Hmi.FormulaLibrary.IFormulaRegister x) {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey a = x.Key;
                // The Id test runs first, so a key whose Id differs from RecipeId fails whatever
                // its type; Id 7 against RecipeId 7 passes only if the type is Address.
                if (a.Id != ReadAddress.RecipeId)
                {
                    return false;
                }
                return a.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.Address;
            }
        }
        
        sealed partial class AddressContext 
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsReadAddressRegister(FenviDor.Hmi.FormulaLibrary.IFormulaRegister x) {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey a = x.Key;
                // The recipe id is read through obj on every call, so a change to obj's read
                // address affects the next test.
                if (a.Id != obj.NormalData.ReadAddress.RecipeId)
                {
                    return false;
                }
                return a.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.Address;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsWriteAddressRegister(FenviDor.Hmi.FormulaLibrary.IFormulaRegister x) {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey a = x.Key;
                // Same rule as the read check, but compared with the write address's RecipeId.
                if (a.Id != obj.NormalData.WriteAddress.RecipeId)
                {
                    return false;
                }
                return a.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.Address;
            }

            /// <summary>
            /// Performs exactly the same comparison as IsReadAddressRegister.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsReadAddressRegisterChecked(FenviDor.Hmi.FormulaLibrary.IFormulaRegister x) {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey a = x.Key;
                if (a.Id != obj.NormalData.ReadAddress.RecipeId)
                {
                    return false;
                }
                return a.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.Address;
            }
        }

    }
}
