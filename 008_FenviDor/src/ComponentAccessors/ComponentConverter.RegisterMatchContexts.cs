/*
 * Decides whether a formula register belongs to a numeric char part's read or write address. A
 * register matches when its key Id equals the address's RecipeId and its key type is WordIndex.
 * BuildContext reaches the address from its obj field through casting helpers (model, NormalData,
 * address, RecipeId). AddressContext checks a stored ReadAddress the same way.
 */
#pragma warning disable
namespace ComponentAccessors
{
    using System;

    using FenviDor.Hmi.FormulaLibrary;

    using FenviDor.Hmi.Models.Address;

    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;

    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;

    internal static partial class ComponentConverter
    {
        private sealed partial class BuildContext
        {
            internal bool IsReadAddressMatch(IFormulaRegister x)
            {
                // The chain reads obj as NumericCharModel, takes its NormalData as
                // NumericCharNormalData, then ReadAddress as AddressData. If obj is any other
                // type, the cast throws InvalidCastException rather than returning false.
                return GuidEquals(GetRegisterKey(x).Id, GetRecipeId(GetReadAddress(GetNormalData(obj))))
                    && GetRegisterKey(x).RegisterType == FormulaRegisterType.WordIndex;
            }

            internal bool IsWriteAddressMatch(IFormulaRegister x)
            {
                // This follows the same chain through WriteAddress, so a register can match the
                // read side, the write side, or both.
                return GuidEquals(GetRegisterKey(x).Id, GetRecipeId(GetWriteAddress(GetNormalData(obj))))
                    && GetRegisterKey(x).RegisterType == FormulaRegisterType.WordIndex;
            }

            internal bool IsReadAddressRegister(IFormulaRegister x)
            {
                return GuidEquals(GetRegisterKey(x).Id, GetRecipeId(GetReadAddress(GetNormalData(obj))))
                    && GetRegisterKey(x).RegisterType == FormulaRegisterType.WordIndex;
            }

            /// <summary>
            /// Every helper takes object and does a hard cast, so a wrong type throws instead of
            /// yielding null.
            /// </summary>
            internal static FormulaRegisterKey GetRegisterKey(object a)
            {
                return ((IFormulaRegister)a).Key;
            }

            internal static object GetNormalData(object a)
            {
                return ((NumericCharModel)a).NormalData;
            }

            internal static object GetWriteAddress(object a)
            {
                return ((NumericCharNormalData)a).WriteAddress;
            }

            internal static Guid GetRecipeId(object a)
            {
                return ((AddressData)a).RecipeId;
            }

            /// <summary>
            /// Guid equality compares values, so two separately created Guids with the same bytes
            /// count as equal.
            /// </summary>
            internal static bool GuidEquals(Guid a, Guid b)
            {
                return a == b;
            }

            internal static object GetReadAddress(object a)
            {
                return ((NumericCharNormalData)a).ReadAddress;
            }
        }

        private sealed class AddressContext
        {
            /// <summary>
            /// This must be set before MatchesReadAddressRegister is called, because a null address
            /// makes the RecipeId read throw NullReferenceException.
            /// </summary>
            public AddressData ReadAddress;

            internal bool MatchesReadAddressRegister(IFormulaRegister x)
            {
                // The type check follows the Id comparison, so a register whose key type is not
                // WordIndex fails even when its Id equals the RecipeId.
                return GuidsEqual(GetRegisterKeyOf(x).Id, GetReadAddressOf(ReadAddress))
                    && GetRegisterKeyOf(x).RegisterType == FormulaRegisterType.WordIndex;
            }

            internal static FormulaRegisterKey GetRegisterKeyOf(object a)
            {
                return ((IFormulaRegister)a).Key;
            }

            internal static Guid GetReadAddressOf(object a)
            {
                return ((AddressData)a).RecipeId;
            }

            internal static bool GuidsEqual(Guid a, Guid b)
            {
                return a == b;
            }
        }
    }
}
#pragma warning restore
