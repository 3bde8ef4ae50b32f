/*
 * Turns a recipe transfer switch action into an Oper: a flag code chosen from the transfer type,
 * plus up to three parameter slots. The only method reads the action data and the build context's
 * services, and passes the same six services to the register compiler for each address it
 * compiles. Slot 0 gets a value on both of its branches, either the compiled Address or a numeric
 * formula id. Slot 1 is filled only for the two parameter transfers, and slot 2 only when
 * notification is enabled.
 */
using System;

using BuildContexts;
using BuildServices;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Build.Common.Structs;

namespace RecipeTransferSwitchBuilder
{
    static class RecipeTransferSwitchExtensions
    {
        /// <summary>
        /// selfValue must be a RecipeTransferSwitchActionData and applyParameter an IBuildContext,
        /// or the casts throw.
        /// </summary>
        public static Oper BuildRecipeTransferOper(this Object selfValue, Object applyParameter)
        {
            // A transfer type with no case below leaves _flag as this new Oper has it, and any
            // slot that is not assigned below is also left as it is.
            Oper result = new Oper();
            // The services are fetched once here, and every address compilation and the formula id
            // lookup below use them.
            HmiServiceContainer services = ((IBuildContext)applyParameter).Services;

            // Picks the operation code for the transfer type. Parameter upload and download use
            // the 0x80x range, and every other recipe action uses 0x901 to 0x911 in enum order.
            switch (((RecipeTransferSwitchActionData)selfValue).FormulaTransfer)
            {
                case SwitchFormulaTransferType.FormulaToPLC:
                    result._flag = 0x801;
                    break;
                case SwitchFormulaTransferType.PLCToFormula:
                    result._flag = 0x802;
                    break;
                case SwitchFormulaTransferType.ClearCurrentRecipe:
                    result._flag = 0x901;
                    break;
                case SwitchFormulaTransferType.ClearAllRecipes:
                    result._flag = 0x902;
                    break;
                case SwitchFormulaTransferType.InsertRowAbove:
                    result._flag = 0x903;
                    break;
                case SwitchFormulaTransferType.InsertRowBelow:
                    result._flag = 0x904;
                    break;
                case SwitchFormulaTransferType.Copy:
                    result._flag = 0x905;
                    break;
                case SwitchFormulaTransferType.Shear:
                    result._flag = 0x906;
                    break;
                case SwitchFormulaTransferType.Paste:
                    result._flag = 0x907;
                    break;
                case SwitchFormulaTransferType.CopyNextLine:
                    result._flag = 0x908;
                    break;
                case SwitchFormulaTransferType.SaveInitialValue:
                    result._flag = 0x909;
                    break;
                case SwitchFormulaTransferType.RestoreStartupValue:
                    result._flag = 0x90A;
                    break;
                case SwitchFormulaTransferType.RestoreInitialValue:
                    result._flag = 0x90B;
                    break;
                case SwitchFormulaTransferType.Upload:
                    result._flag = 0x90C;
                    break;
                case SwitchFormulaTransferType.Download:
                    result._flag = 0x90D;
                    break;
                case SwitchFormulaTransferType.DeleteARow:
                    result._flag = 0x90E;
                    break;
                case SwitchFormulaTransferType.DeleteAll:
                    result._flag = 0x90F;
                    break;
                case SwitchFormulaTransferType.Add:
                    result._flag = 0x910;
                    break;
                case SwitchFormulaTransferType.Save:
                    result._flag = 0x911;
                    break;
                // An unmatched transfer type is not an error here: the method still fills the
                // parameter slots and returns the Oper.
                default:
                    break;
            }

            // With no recipe selected (RecipeId equals Guid.Empty), slot 0 holds the compiled
            // Address rather than a recipe identifier.
            if (((RecipeTransferSwitchActionData)selfValue).RecipeId == Guid.Empty)
            {
                result._prm[0] = AddressCompiler.RegisterCompiler.BuildAddressValue(
                                        ((RecipeTransferSwitchActionData)selfValue).Address,
                                        services.RegisterTableService(),
                                        services.HmiProjectService(),
                                        services.AddressLabelService(),
                                        services.DeviceTagLibraryService(),
                                        services.SessionCache(),
                                        false);
            }
            else
            {
                // The project settings map the recipe Guid to a numeric formula id, which is
                // stored as an unsigned var. For example, if GetFormulaId returns 3, slot 0 holds
                // the var form of 3.
                result._prm[0] = Torvoto.Encoding.Conversion.VarFactory.UIntToVar(
                                        services.ProjectSettingsService().GetFormulaId(((RecipeTransferSwitchActionData)selfValue).RecipeId));
            }

            // For FormulaToPLC and PLCToFormula, Address is compiled again into slot 1. With no
            // recipe selected, slots 0 and 1 therefore hold the same compiled address; with a
            // recipe, slot 0 is the formula id and slot 1 the address.
            if (((RecipeTransferSwitchActionData)selfValue).FormulaTransfer == SwitchFormulaTransferType.FormulaToPLC
                || ((RecipeTransferSwitchActionData)selfValue).FormulaTransfer == SwitchFormulaTransferType.PLCToFormula)
            {
                result._prm[1] = AddressCompiler.RegisterCompiler.BuildAddressValue(
                                        ((RecipeTransferSwitchActionData)selfValue).Address,
                                        services.RegisterTableService(),
                                        services.HmiProjectService(),
                                        services.AddressLabelService(),
                                        services.DeviceTagLibraryService(),
                                        services.SessionCache(),
                                        false);
            }

            // The notify address is compiled only when IsNotifyAddress is set, so a NotifyAddress
            // that is filled in but switched off never reaches the register compiler.
            if (((RecipeTransferSwitchActionData)selfValue).IsNotifyAddress)
            {
                result._prm[2] = AddressCompiler.RegisterCompiler.BuildAddressValue(
                                        ((RecipeTransferSwitchActionData)selfValue).NotifyAddress,
                                        services.RegisterTableService(),
                                        services.HmiProjectService(),
                                        services.AddressLabelService(),
                                        services.DeviceTagLibraryService(),
                                        services.SessionCache(),
                                        false);
            }

            return result;
        }
    }
}
