/*
 * Checks a meter's normal settings by asking MeterNormalAddressProvider for its addresses, each
 * paired with a location under parentLocation, then letting each address run its own rule check at
 * that location. Because the provider decides which addresses are included, an address whose value
 * type is not Variables, or that is hidden with the scale range, is not checked.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.MeterPart.MeterNormal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal
{
    public class MeterNormalChecker : IChecker
    {
        private readonly IMeterNormalModel _model;

        public MeterNormalChecker([NotNull]IMeterNormalModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            _model = model;
        }

        #region IChecker メンバ

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) { throw new ArgumentNullException("ruleContext"); }
            if (parentLocation == null) { throw new ArgumentNullException("parentLocation"); }

            var adapter = new MeterNormalAddressProvider(_model);

            foreach (var root in adapter.GetAddresses(parentLocation))
            {
                root.Address.Check(ruleContext, root.Location);
            }
        }

        #endregion
    }
}
