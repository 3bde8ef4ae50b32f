/*
 * Validates a recipe-transfer switch action and adds error results to the rule context. It first
 * runs the address check on each address that the action's address provider yields. It then
 * reports an error at the RecipeId location if no recipe is chosen or if the FormulaService does
 * not know the chosen id. Last, it looks up the device of the action's Address in the current
 * project and adds an error at the PlcAddress location when that device is a tag device. The early
 * returns only skip this last check.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions {
    public class RecipeTransferSwitchActionChecker : IChecker {
        private readonly IRecipeTransferSwitchActionData _model;

        public RecipeTransferSwitchActionChecker([NotNull] IRecipeTransferSwitchActionData model) {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public void Check(IRuleContext ruleContext, Location parentLocation) {
            foreach (var addressSearchResult in new RecipeTransferSwitchActionAddressProvider(_model).GetAddresses(parentLocation)) {
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
            }
            // Guid.Empty means no recipe was picked. The else branch makes sure only one of the
            // two recipe errors can be reported.
            if (_model.RecipeId == Guid.Empty) {
                ruleContext.AddErrorResult(
                    StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectRecipeSource}"),
                    parentLocation.AppendNew(SwitchSettingsLocationTable.RecipeId));
            } else if (!ruleContext.Services.FormulaService.Exists(_model.RecipeId)) {
                ruleContext.AddErrorResult(
                    StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.RecipeSourceNotExist}"),
                    parentLocation.AppendNew(SwitchSettingsLocationTable.RecipeId));
            }

            // When there is no current project, services is null, so isTag is null and the method
            // returns before the tag-device test.
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            // Finds the device whose Id equals the DeviceId of the Address's Raw value and takes
            // that device's nullable DeviceId. If no device matches, the result is null.
            var isTag = services?.DeviceService.GetDeviceCoreInfos().FirstOrDefault(t => t.Id == _model.Address.Raw?.DeviceId)?.DeviceId;
            if (isTag == null) {
                return;
            }

            // Reports an error only when the device is a tag device. Any other device ends the
            // check without an error.
            if (!services.DeviceTagLibraryService.IsTagDevice(isTag.Value)) {
                return;
            }

            ruleContext.AddErrorResult(
                StringParser.Parse("${res:Hmi.Main.PlcAddress}"),
                parentLocation.AppendNew(SwitchSettingsLocationTable.PlcAddress));
        }
    }
}
