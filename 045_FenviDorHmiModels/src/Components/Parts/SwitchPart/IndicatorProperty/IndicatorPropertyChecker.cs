/*
 * Validates every address the indicator settings refer to against the rule context, reporting each
 * one at the location where it was found.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty
{
    public class IndicatorPropertyChecker
    {
        private readonly IIndicatorPropertyModel _model;

        public IndicatorPropertyChecker([NotNull]IIndicatorPropertyModel model)
        {
            if(model==null)throw new System.ArgumentNullException(nameof(model));
            _model = model;
        }

        public void Check(IRuleContext ruleContext,Location parentLocation)
        {
            if(ruleContext==null)throw new System.ArgumentNullException(nameof(ruleContext));
            if(parentLocation==null)throw new System.ArgumentNullException(nameof(parentLocation));

            // Reuses IndicatorAddressProvider, so only addresses that provider reports for the
            // current use, display mode and register type are checked.
            foreach (var result in new IndicatorAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(result.Address, ruleContext, result.Location, false);
            }
        }

    }
}
