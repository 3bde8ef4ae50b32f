/*
 * Recipe transfer switch action: extends ISwitchAction with a SwitchFormulaTransferType operation,
 * a RecipeId Guid, an address, and a NotifyAddress paired with an IsNotifyAddress flag.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchNew
{
    public interface IRecipeTransferSwitchActionData : ISwitchAction
    {
        SwitchFormulaTransferType FormulaTransfer { get; }

        Guid RecipeId { get; }

        INewAddress Address { get; }

        bool IsNotifyAddress { get; }

        INewAddress NotifyAddress { get; }
    }
}
