/*
 * Runs the address rule checks on a bit-function action's address, under the same Address frame
 * the search code uses.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun
{
    public class SwitchBitFunChecker:IChecker
    {
        private readonly ISwitchBitFuncModel _model;

        public SwitchBitFunChecker([NotNull]ISwitchBitFuncModel model)
        {
            if(model==null)throw new System.ArgumentNullException(nameof(model));
            _model = model;
        }

        public void Check(IRuleContext ruleContext,Location parentLocation)
        {
            // AddressChecker receives the model's Address as is and reports at parentLocation plus
            // the Address frame.
            new AddressChecker(_model.Address).Check(ruleContext, parentLocation.AppendNew(SwitchBitFunLocationTable.Address));
		}
    }
}
