/*
 * Runs the rule check on each address a normal switch-change part uses, each at its own location,
 * so findings point at the specific read or write address.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Normal
{
    public class SwitchChangeNormalChecker
    {
        private readonly ISwitchChangeNormalModel _model;
        public SwitchChangeNormalChecker([Torvoto.Annotations.NotNullAttribute] ISwitchChangeNormalModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }
            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) { throw new ArgumentNullException("ruleContext"); }
            if (parentLocation == null) { throw new ArgumentNullException("parentLocation"); }

            // The provider pairs each active address with its location under parentLocation. The
            // selection follows the model's current switch type and flag, so inactive addresses
            // are not checked.
            foreach (var item in new NormalAddressPriovider(_model).GetAddresses(parentLocation))
            {
                item.Address.Check(ruleContext, item.Location);
            }
        }
    }
}
