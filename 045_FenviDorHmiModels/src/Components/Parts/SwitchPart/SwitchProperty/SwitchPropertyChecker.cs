/*
 * Validates a switch's settings against the rule context, but only while its switch function is
 * enabled. First every address gathered by the address provider is checked at its location. Then
 * window, function-key and formula-transfer actions are checked by their own checkers, under the
 * same action-list, index and kind location path that the address provider uses. A static helper
 * supplies the localized message for a switch whose switch function and indicator are both
 * disabled.
 */
using System;
using System.Linq;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty
{
    public class SwitchPropertyChecker : IChecker
    {
        private readonly ISwitchPropertyModel _model;

        public SwitchPropertyChecker([NotNull]ISwitchPropertyModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation) {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            // A disabled switch function produces no findings at all, not even for its addresses.
            if (!_model.SwitchFunctionIsEnabled) return;

            // Address checks are done here once for all action kinds, so the per-action checkers
            // below only cover rules beyond address validity.
            foreach (var address in new SwitchPropertyAddressProvider(_model).GetAddresses(parentLocation)) {
                AddressUtils.Check(address.Address,ruleContext,address.Location);
            }

            var actionList = _model.ActionList.ToList();
            var actionLocation = parentLocation.AppendNew(SwitchPropertyLocationTable.ActionList);

            foreach (var action in actionList) {
                // The index comes from the list snapshot, keeping locations consistent with those
                // produced by the address provider's search.
                var location = actionLocation.AppendNew(SwitchPropertyLocationTable.GetIndexLocationFrame(actionList.IndexOf(action)));
                if (action is ISwitchWindowFuncModel) {
                    new SwitchWindowFunChecker(action as ISwitchWindowFuncModel).Check(ruleContext, location.AppendNew(SwitchPropertyLocationTable.ActionListLocationTable.Window));
                } else if (action is ISwitchFKeyFuncModel) {
                    new SwitchFKeyFuncChecker(action as ISwitchFKeyFuncModel).Check(ruleContext, location.AppendNew(SwitchPropertyLocationTable.ActionListLocationTable.Key));
                } else if (action is ISwitchFormulaTransferModel) {
                    new SwitchFormulaTransferChecker(action as ISwitchFormulaTransferModel).Check(ruleContext, location.AppendNew(SwitchPropertyLocationTable.ActionListLocationTable.FormulaTransfer));
                }
            }
        }

        /// <summary>
        /// Returns the resource-backed text for the error raised when both the switch function and
        /// the indicator are disabled.
        /// </summary>
        public static string GetSwitchAndLampError()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.SwitchFunctionOrIndicatorMustNotBeDisabledBoth}");
        }
    }
}
