/*
 * Applies the address rules to the addresses of a scale section. It reuses
 * DataBlockScaleAddressProvider, so Minimum and Maximum are checked only under the Y-axis custom
 * min/max condition; otherwise nothing is reported.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale
{
    public class DataBlockScaleChecker : IChecker
    {
        private readonly IDataBlockScaleModel _model;

        public DataBlockScaleChecker(
            [NotNull] IDataBlockScaleModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        #region IChecker Members

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            var dataBlockScaleAddressProvider = new DataBlockScaleAddressProvider(_model);
            // This overload yields each address paired with its location under parentLocation, so
            // AddressUtils can report a problem at the exact number.
            var addresses = dataBlockScaleAddressProvider.GetAddresses(parentLocation);
            foreach (var address in addresses)
            {
                AddressUtils.Check(address.Address, ruleContext, address.Location);
            }
        }

        #endregion
    }
}
