/*
 * Validates a switch's settings by reporting errors to a rule context and handing each action to
 * the checker for its kind. Check does nothing when the switch is off. It reports one error and
 * stops when the action list is null, empty or longer than 32 actions; otherwise it walks the
 * list. For each action it builds a location from the parent location, an index frame for the
 * action's position and an identity frame naming the action kind, so the per-kind checker's errors
 * point at that exact action.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WindowOperSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew
{
    public class SwitchSettingsChecker : IChecker
    {
        private readonly ISwitchSettingsData _model;

        public SwitchSettingsChecker([NotNull] ISwitchSettingsData model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// Both arguments are null-checked before the model is read, so a null argument throws even
        /// when the switch is off.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            // A switch that is turned off has no actions to validate, so no error is reported even
            // if its list is null or empty.
            if (!_model.UseSwitch)
                return;
            if (_model.ActionList == null || !_model.ActionList.Any())
            {
                ruleContext.AddErrorResult(StringParser.Parse("${res:Switch_ActionsCannotBeNull}"),
                    parentLocation.AppendNew(SwitchSettingsLocationTable.Actions));
                return;
            }

            // The limit is 32 actions: a list of 33 gives one error on the Actions location, and
            // none of the individual actions is checked.
            if (_model.ActionList.ToList().Count > 32)
            {
                ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.ActionCount}"),
                    parentLocation.AppendNew(SwitchSettingsLocationTable.Actions));
                return;
            }
            // index is advanced for every action, so the index frame always equals the action's
            // position in the list; the third action gets index 2.
            var index = 0;
            foreach (var action in _model.ActionList)
            {
                // The kinds are tested in this order, and only the first matching branch runs for
                // an action.
                if (action is IBitSwitchActionData)
                {
                    new BitSwitchActionChecker(action as BitSwitchActionData).Check(ruleContext, parentLocation.AppendNew(SwitchSettingsLocationTable.GetIndexLocationFrame(index)).AppendNew(SwitchSettingsLocationTable.Bit));
                }
                else if (action is IWordSwitchActionData)
                {
                    new WordSwitchActionChecker(action as WordSwitchActionData).Check(ruleContext, parentLocation.AppendNew(SwitchSettingsLocationTable.GetIndexLocationFrame(index)).AppendNew(SwitchSettingsLocationTable.Word));
                }
                else if (action is IDataTransferSwitchActionData)
                {
                    new DataTransferSwitchActionChecker(action as DataTransferSwitchActionData).Check(ruleContext, parentLocation.AppendNew(SwitchSettingsLocationTable.GetIndexLocationFrame(index)).AppendNew(SwitchSettingsLocationTable.DataTransfer));
                }
                else if (action is IRecipeTransferSwitchActionData)
                {
                    // Recipe transfer actions go under the FormulaTransfer frame, the same frame
                    // the location manager resolves back to this kind.
                    new RecipeTransferSwitchActionChecker(action as RecipeTransferSwitchActionData).Check(ruleContext, parentLocation.AppendNew(SwitchSettingsLocationTable.GetIndexLocationFrame(index)).AppendNew(SwitchSettingsLocationTable.FormulaTransfer));
                }
                else if (action is IFunctionKeySwitchActionData)
                {
                    new FunctionKeySwitchActionChecker(action as IFunctionKeySwitchActionData).Check(ruleContext, parentLocation.AppendNew(SwitchSettingsLocationTable.GetIndexLocationFrame(index)).AppendNew(SwitchSettingsLocationTable.Key));
                }
                else if (action is IWindowOperSwitchActionData)
                {
                    new WindowOperSwitchActionChecker(action as WindowOperSwitchActionData).Check(ruleContext, parentLocation.AppendNew(SwitchSettingsLocationTable.GetIndexLocationFrame(index)).AppendNew(SwitchSettingsLocationTable.Window));
                }
                // An action matching none of the kinds above gets no check but still advances the
                // index, so later actions keep their true positions.
                index++;
            }
        }
    }
}
